/*
 * Cuts a source bitmap into up to ten segments found by a manual-segment component and builds one
 * image signature per segment. getImageSignatureList first calls init_IxmeTor_source, which fills
 * four parallel arrays with pixel rectangles. It then calls getCurrentSignatures once per index;
 * that method crops the segment with getCurrentImage, shows it, writes it to a rotating temp JPEG
 * and has sigFilter sign the saved file. The steps pass data through fields (the arrays,
 * sArrayImage, sig2), so they only work in this order. Any failure is logged through h80 and makes
 * the whole call return null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.Helper80;
using System.Windows.Forms;
using System.Drawing;
using Peldador.TransApplet80.IxmeTor;

using Peldador.TransApplet80.PictureBoxHelper;
using Peldador.TransApplet80.IxmeTorSingleManualSegment;
using Peldador.TransApplet80.IxmeTorSegmentFilter;


namespace Peldador.TransApplet80.IxmeTor
{
    public class QuaneNor: I_QuaneNor
    {
        /// <summary>
        /// sigFilter, the picture boxes, h80 and ixmeTorSingleManualSegment_source are used without
        /// null checks, so the caller must assign them before getImageSignatureList runs.
        /// </summary>
        public ImageSignatureFilter sigFilter;
        public PictureBox mainPictureBox1;
        public PictureBox segmentPictureBox1;
        public PictureBox segmentPictureBox2;
        public Helper80.Helper80 h80;

        /// <summary>
        /// Stays false unless changed, so the diagnostic output branches below are skipped.
        /// </summary>
        bool canPrint = false;
        /// <summary>
        /// Ends in a backslash so getTempString can append "temp\\" directly.
        /// </summary>
        public string softwareDir = Application.StartupPath + '\\';

        public IxmeTorSingleManualSegment.IxmeTorSingleManualSegment ixmeTorSingleManualSegment_source = null;
        protected PictureBoxHelper.PictureBoxHelper ph80 = new PictureBoxHelper.PictureBoxHelper();
        internal List<XYScore> tempList = null;

        int[] xArray = null;
        int[] yArray = null;
        int[] wArray = null;
        int[] hArray = null;

        internal ImageSignature80.ImageSignature80 sig2 = null;
        internal Bitmap sArrayImage = null;
        public Bitmap maxSegment = null;
        List<ImageSignature80.ImageSignature80> theList = null;


        private Graphics g = null;
        private int tempFileCount = 0;

        public QuaneNor()
        {
        }

        public List<ImageSignature80.ImageSignature80> getImageSignatureList(Bitmap bSource)
        {
            // Shows a clone in the main picture box, so bSource itself is never handed to the
            // display helper.
            ph80.setPictureBox((Bitmap) bSource.Clone(), mainPictureBox1);
            theList = new List<ImageSignature80.ImageSignature80>();

            if (!init_IxmeTor_source(bSource))
            {
                h80.appendText("Cannot find a segment in the Source Image!\n");
                return null;
            }

            maxSegment = null;

            // If no segments were found, the arrays are empty and an empty list is returned rather
            // than null.
            for (int i = 0; i < xArray.Length; i++)
            {
                // One failed segment discards every signature already collected.
                if (!getCurrentSignatures(i, segmentPictureBox1, bSource))
                {
                    h80.appendText("4. NeuralFilter Signature " + i + " of " + xArray.Length + " Fails!\n");
                    return null;
                }
                theList.Add(sig2);
            }
            return theList;
        }







        internal bool init_IxmeTor_source(Bitmap bTrain)
        {
            try
            {
                bool result = false;

                result = ixmeTorSingleManualSegment_source.setImage(bTrain);
                if (!result)
                {
                    h80.appendText(ixmeTorSingleManualSegment_source.getMessage());
                    return false;
                }

                if (canPrint)
                {
                    result = ixmeTorSingleManualSegment_source.printImagePixelArray();
                    h80.appendText(ixmeTorSingleManualSegment_source.getMessage());
                }

                result = ixmeTorSingleManualSegment_source.process();
                if (!result)
                {
                    h80.appendText(ixmeTorSingleManualSegment_source.getMessage() + "\n");
                    return false;
                }

                h80.appendText(ixmeTorSingleManualSegment_source.getMessage() + "\n");

                tempList = ixmeTorSingleManualSegment_source.getList();
                // Sorting uses XYScore's own comparison, so that ordering decides which ten
                // segments are kept and which one becomes index 0.
                tempList.Sort();

                // Keeps at most ten segments. An empty list gives zero-length arrays and still
                // returns true.
                int tempMax=Math.Min(10, tempList.Count);

                xArray = new int[tempMax];
                yArray = new int[tempMax];
                wArray = new int[tempMax];
                hArray = new int[tempMax];

                for (int i = 0; i < tempMax; i++)
                {
                    // Coordinates come on a grid of IxmeTorFilter.Size cells and are scaled to
                    // image pixels. Multiplying before the integer division keeps precision; for
                    // example, with Size 100 and width 640, x 25 becomes 25*640/100 = 160.
                    xArray[i] = tempList[i].x * bTrain.Width / IxmeTorFilter.IxmeTorFilter.Size;
                    yArray[i] = tempList[i].y * bTrain.Height / IxmeTorFilter.IxmeTorFilter.Size;
                    wArray[i] = tempList[i].w * bTrain.Width / IxmeTorFilter.IxmeTorFilter.Size;
                    hArray[i] = tempList[i].h * bTrain.Height / IxmeTorFilter.IxmeTorFilter.Size;
                    if (canPrint)
                        h80.appendText(" " + xArray[i] + " " + yArray[i] + " " + wArray[i] + " " + hArray[i] + "\n");
                }

               return true;
            }
            catch (Exception ee)
            {
                h80.appendText(ee.ToString() + "\n");
                return false;
            }
        }


        internal bool getCurrentSignatures(int i, PictureBox pictureBox1, Bitmap bSource)
        {
            try
            {
                // Clearing both fields first stops a failed call from leaving the previous
                // segment's image or signature behind.
                sig2 = null;
                sArrayImage = null;

                int xStart = xArray[i];
                int yStart = yArray[i];
                int xLength = wArray[i];
                int yLength = hArray[i];



                if (canPrint)
                    h80.appendText(" " + xStart + "   " + yStart + "   " + xLength + "   " + yLength + "\n");

                getCurrentImage(i, xStart, yStart, xLength, yLength, bSource);
                
                if (sArrayImage == null)
                    return false;

                ph80.setPictureBox((Bitmap)sArrayImage.Clone(), pictureBox1);
                
                string fileName = getTempString(i);
                
                sArrayImage.Save(fileName, System.Drawing.Imaging.ImageFormat.Jpeg);

                // The signature is read back from the saved JPEG, so it reflects the compressed
                // pixels, not sArrayImage; the bitmap read is disposed, which frees the file.
                using (Bitmap savedImage = new Bitmap(fileName))
                    sig2 = sigFilter.getSignature(savedImage, xArray.Length + "", i + "", i + "", 0, 0, 0, 0);

                // Records the segment's pixel rectangle on the signature as strings.
                sig2.setImageX(xStart + "");
                sig2.setImageY(yStart + "");
                sig2.setImageW(xLength + "");
                sig2.setImageH(yLength + "");
                // After the sort, index 0 is the first segment, so a clone of it is kept in
                // maxSegment.
                if (i == 0)
                    maxSegment = (Bitmap)sArrayImage.Clone();

                return true;
              }
            catch (Exception ee)
            {
                h80.appendText(ee.ToString() + "\n");
                return false;
            }
        }

        private bool getCurrentImage(int index, int xStart, int yStart, int xLength, int yLength, Bitmap bSource)
        {
            Rectangle rectSrc, rectDest;
            // When a segment covers the whole image, the image is cloned instead of being redrawn.
            if (xLength == bSource.Width && yLength == bSource.Height)
            {
                sArrayImage = (Bitmap)bSource.Clone();
                return true;
            }
            if (canPrint)
                h80.appendText(" " + xStart + "   " + yStart + "   " + xLength + "   " + yLength + "\n");

            // A new bitmap starts fully transparent, so any part of rectSrc outside bSource stays
            // empty in the crop.
            sArrayImage = new Bitmap(xLength, yLength);

            g = Graphics.FromImage(sArrayImage);
            if (g == null)
            {
                h80.appendText("Graphics fails!\n");
                return false;
            }
            rectDest = new Rectangle(0, 0, xLength, yLength);
            rectSrc = new Rectangle(xStart, yStart, xLength, yLength);

            // Copies the source rectangle onto the new bitmap starting at its origin, pixel for
            // pixel, with no scaling because both rectangles have the same size.
            g.DrawImage(bSource, rectDest, rectSrc, GraphicsUnit.Pixel);
            g.Dispose();

            return true;
        }


        private string getTempString(int i)
        {
            // The counter runs 1, 2, … 9, 0 and continues across calls, so only ten temp files are
            // ever used and older ones are overwritten.
            tempFileCount = ++tempFileCount % 10;
            string tempString = softwareDir + "temp\\" + "temp_" + tempFileCount + ".jpg";
            return tempString;
        }

    

    }






}
