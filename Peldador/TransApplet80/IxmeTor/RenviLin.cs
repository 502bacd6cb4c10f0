using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageSignature80;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace Peldador.TransApplet80.IxmeTor
{
    /// <summary>
    /// Process images in folder and generate a signature file for all images.
    /// </summary>
    public class RenviLin
    {
        /// <summary>
        /// OCR basic filter. 
        /// </summary>
        public QuaneNor ixmeTorImageSignatureOCRFilter = null;

        /// <summary>
        /// The helper80.
        /// </summary>
        public Helper80.Helper80 h80;

        /// <summary>
        /// The can print.
        /// </summary>
        private bool canPrint = false;


        /// <summary>
        /// The basic.
        /// </summary>
        private BasicFunction basic = new BasicFunction();

        /// <summary>
        /// The sb.
        /// </summary>
        private System.Text.StringBuilder sb = null;

        /// <summary>
        /// The local list length.
        /// </summary>
        private int localListLength = 0;

        /// <summary>
        /// The paging.
        /// </summary>
        protected bool paging = true;

        /// <summary>
        /// The img sig list.
        /// </summary>
        private List<ImageSignature80.ImageSignature80> imgSigList = null;

        /// <summary>
        /// The a jpg.
        /// </summary>
        private Bitmap aJpg = null;

        /// <summary>
        /// The b train.
        /// </summary>
        private Bitmap bTrain = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="RenviLin"/> class.
        /// </summary>
        /// <param name="ixmeTorImageSignatureOCRFilter1"> The ixmetor image signature ocr filter 1. </param>
        public RenviLin(QuaneNor ixmeTorImageSignatureOCRFilter1)
        {
            this.ixmeTorImageSignatureOCRFilter = ixmeTorImageSignatureOCRFilter1;
        }

        /// <summary>
        /// Extract every signature of each character of the source picture
        /// and save them to the file.
        /// </summary>
        /// <param name="imageAbsolutePath">
        /// </param>
        /// <param name="fileName">
        /// Save the signature to this file 
        /// </param>
        public bool getLibrary(string[] imageAbsolutePath, string fileName)
        {


            // h80 must be assigned before any getLibrary call, because every path writes to it.
            if (imageAbsolutePath == null)
            {
                h80.setText("No data available!\n");
                return false;

            }
            return getLibrary1(imageAbsolutePath, fileName);

        }

        /// <summary>
        /// The get library 1.
        /// </summary>
        /// <param name="imageAbsolutePath">
        /// The image absolute path.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        public bool getLibrary1(string[] imageAbsolutePath, string fileName)
        {
            int locallist = imageAbsolutePath.Length;

            string[] IDs = new string[locallist];
            for (int i = 0; i < locallist; i++)
            {
                string absolutePath = imageAbsolutePath[i];
                string originalFile = basic.getFileName(absolutePath);
                // IDs computed here are passed down, but saveSignature_1_N_Segmented works out its
                // own ID from the path and ignores blocksID.
                string ID1 = basic.getIDFromFileName(originalFile);
                IDs[i] = ID1;

            }



            return getLibrary2(imageAbsolutePath, IDs, fileName);
        }

        /// <summary>
        /// The get library 2.
        /// </summary>
        /// <param name="imageAbsolutePath">
        /// The image absolute path.
        /// </param>
        /// <param name="IDs">
        /// The i ds.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        public bool getLibrary2(string[] imageAbsolutePath, string[] IDs, string fileName)
        {


            int localListLength = imageAbsolutePath.Length;







            int[] xs = new int[localListLength];
            int[] ys = new int[localListLength];
            int[] ws = new int[localListLength];
            int[] hs = new int[localListLength];

            // Every region is zero, so each whole image is segmented. The region arrays are only
            // printed in the progress log and never limit the filter.
            for (int i = 0; i < localListLength; i++)
            {
                int xx = 0;
                int yy = 0;
                int ww = 0;
                int hh = 0;
                xs[i] = xx;
                ys[i] = yy;
                ws[i] = ww;
                hs[i] = hh;
            }


            return getSegmentLibrary(imageAbsolutePath, IDs, xs, ys, ws, hs, fileName);

        }

        /// <summary>
        /// The get segment library.
        /// </summary>
        /// <param name="imageAbsolutePath">
        /// The image absolute path.
        /// </param>
        /// <param name="IDs">
        /// The i ds.
        /// </param>
        /// <param name="xs">
        /// The xs.
        /// </param>
        /// <param name="ys">
        /// The ys.
        /// </param>
        /// <param name="ws">
        /// The ws.
        /// </param>
        /// <param name="hs">
        /// The hs.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        private bool getSegmentLibrary(string[] imageAbsolutePath, string[] IDs, int[] xs, int[] ys, int[] ws, int[] hs, string fileName)
        {
            string[] localList_ = imageAbsolutePath;
            if (localList_ == null) return false;

            string[] bLocalID = IDs;
            int[] bx = xs;
            int[] by = ys;
            int[] bw = ws;
            int[] bh = hs;



            bool hasData = this.saveSignature_1_N_Segmented(localList_, bLocalID, bx, by, bw, bh);

            // Return false when the list is null or the file cannot be written. An input list with
            // no segments still saves a file with a count of 0.
            if (!hasData) return false;


            // Header is two CRLF-terminated lines before the signature lines. Line one is
            // localListLength, which saveSignature_1_N_Segmented has just set to the count of
            // signatures written, not the count of images. Line two is the filter size plus 5, and
            // save adds 2 more. For a filter size of 100 the header reads "N" then "107".
            if (!save(fileName, localListLength, 5 + this.ixmeTorImageSignatureOCRFilter.sigFilter.getGenerator().getSignatureFilterSize()))
                return false;


            this.h80.appendText("Save templates to file : " + fileName + "\n");
            return true;
        }

        /// <summary>
        /// The save signature 1_ n_ segmented.
        /// </summary>
        /// <param name="localList">
        /// The local list.
        /// </param>
        /// <param name="blocksID">
        /// The blocks id.
        /// </param>
        /// <param name="blocksX">
        /// The blocks x.
        /// </param>
        /// <param name="blocksY">
        /// The blocks y.
        /// </param>
        /// <param name="blocksW">
        /// The blocks w.
        /// </param>
        /// <param name="blocksH">
        /// The blocks h.
        /// </param>
        public bool saveSignature_1_N_Segmented(string[] localList, string[] blocksID, int[] blocksX, int[] blocksY, int[] blocksW, int[] blocksH)
        {

            if (canPrint) h80.appendText("Run throu segment list. \n");

            if (localList == null)
            {

                h80.appendText("Please enter a valid image list! \n");
                return false;

            }





            string bTargetPath = "";

            // The output text is cleared here, so the "No data available" message from getLibrary
            // never lives alongside scan progress.
            h80.setText("");

            // The buffer is rebuilt on every run and save writes whatever it holds. Calling save
            // before this method has run uses a null sb; the catch block turns that into a false
            // return.
            sb = new System.Text.StringBuilder();

            localListLength = localList.Length;

            String sigstr = "";
            int sigCnt = 0;
            for (int i = 0; i < localListLength; i++)
            {
                this.searchPaging(i);
                this.h80.appendText(i + ". ");
                bTargetPath = localList[i];

                string fileordir = basic.getDirectory(bTargetPath);
                string originalFile = basic.getFileName(bTargetPath);
                string ID1 = basic.getIDFromFileName(originalFile);





                h80.appendText(bTargetPath + "\t" + blocksX[i] + "\t" + blocksY[i] + "\t" + blocksW[i] + "\t" + blocksH[i] + "\n");


                // The bitmap is copied into bTrain before the using block disposes aJpg, so the
                // signature filter works on a copy and not on the source image; the copy of the
                // image before is disposed first. aJpg is left disposed after the loop and must
                // not be used.
                using (this.aJpg = new Bitmap(bTargetPath))
                {
                    this.bTrain?.Dispose();
                    this.bTrain = new Bitmap(this.aJpg);
                }

                imgSigList = null;

                imgSigList = this.ixmeTorImageSignatureOCRFilter.getImageSignatureList(this.bTrain);

                // An image that yields a null or empty list adds no lines but still counts toward
                // the loop index i, so slot 9 values can skip numbers.
                if (imgSigList != null)
                {
                    if (imgSigList.Count > 0)
                    {
                        for (int ii = 0; ii < imgSigList.Count; ii++)
                        {
                            // IDs take the form fileID_index, where the index counts segments
                            // within one image and restarts at 0 for each image. Two files that
                            // give the same ID from getIDFromFileName produce duplicate IDs.
                            imgSigList[ii].setID(ID1 + "_" + ii);
                            imgSigList[ii].setImagePath(fileordir);
                            imgSigList[ii].setImageName(originalFile);
                            // Keyword slot 9 holds the position of the image in the input list, so
                            // a signature can be traced back to its source file.
                            imgSigList[ii].setKeyWords(9, "" + i);
                            sigstr = imgSigList[ii].toString();
                            sigCnt++;
                            sb.Append(sigstr + '\r' + '\n');

                        }
                    }
                }
            }



            if (canPrint) h80.appendText(sb.ToString());



            // After this line the field holds the total signature count across all images, which
            // save writes as the first header line. Callers that read localListLength after this
            // method get signatures, not images.
            localListLength = sigCnt;

            return true;

        }


        /// <summary>
        /// The save.
        /// </summary>
        /// <param name="s">
        /// The s.
        /// </param>
        /// <param name="i1">
        /// The i 1.
        /// </param>
        /// <param name="i2">
        /// The i 2.
        /// </param>
        public bool save(string s, int i1, int i2)
        {

            try
            {

                // The second argument false overwrites any existing file. The writer is closed
                // when the block is left, also when Write throws.
                using System.IO.StreamWriter myFile = new System.IO.StreamWriter(s, false);
                char a = '\r';
                // Each header line ends with CRLF to match the signature lines appended from sb.
                string ss = i1 + "" + a + '\n' + (i2 + 2) + a + '\n';
                myFile.Write(ss + sb.ToString());
                myFile.Close();
            }
            catch
            {
                this.h80.appendText("Cannot write to file: " + s + "\n");
                return false;

            }




            return true;
        }

        /// <summary>
        /// The search paging.
        /// </summary>
        /// <param name="tempi">
        /// The tempi.
        /// </param>
        public void searchPaging(int tempi)
        {
            if (this.paging)
            {
                // Indices 9, 19, 29 and so on reset the text box, which keeps the progress log to
                // about ten entries.
                if ((tempi % 10) == 9)
                    this.h80.setText("Scanning ...\n");
            }
        }

    }

    /// <summary>
    /// The i_ ixmetor image folder sig ocr filter.
    /// </summary>
    internal interface I_RenviLin
    {

        /// <summary>
        /// The get library ocr.
        /// </summary>
        /// <param name="imageAbsolutePath">
        /// The image absolute path.
        /// </param>
        /// <param name="fileName">
        /// The file name.
        /// </param>
        /// <returns>
        /// </returns>
        bool getLibraryOCR(string[] imageAbsolutePath, string fileName);




    }
}
