/*
 * Builds and holds the objects used for image signature matching and OCR, and wires them to the
 * main form's directories, picture boxes, script filters and text output. ixmeTorInit lists the
 * files in the data folder's sample subfolder and gives each one a default region of (0, 0,
 * IxmeTorFilter.Size, IxmeTorFilter.Size). It passes that list to a manual segment, a folder
 * signature filter configured through quaneNor, a segment object, and a calsaVo matcher that is
 * tied to a1.txt and c1.txt. ixmeTorOCRInit does the same with the sampleOCR subfolder for the OCR
 * filter and renviLin, and it reuses the manual segment that ixmeTorInit creates. Both methods
 * write any exception to the form's text output and return false.
 */
using Peldador.TransApplet80.IxmeTor;
using Peldador.TransApplet80.IxmeTorFilter;
using Peldador.TransApplet80.IxmeTorSegment1;
using Peldador.TransApplet80.IxmeTorSingleManualSegment;
using System;
using System.IO;

namespace ImageFinder80
{
    internal class BungyVariables
    {
        /// <summary>
        /// The form that every setup step reads its directories, controls and script filters from,
        /// and that receives error text.
        /// </summary>
        private Form1 f;

        /// <summary>
        /// Built from the sample file list in ixmeTorInit, then shared with both quaneNor and the
        /// OCR filter.
        /// </summary>
        internal IxmeTorSingleManualSegment ixmeTorSingleManualSegment_source;

        /// <summary>
        /// Full paths of the files in the sample folder; index i here matches index i in each of
        /// the four default region arrays below.
        /// </summary>
        internal String[] inputFile;

        /// <summary>
        /// The four region arrays are all sized to inputFile.Length and filled by initIxmeTorSample
        /// with x = y = 0 and w = h = IxmeTorFilter.Size.
        /// </summary>
        internal int[] defaultXArray;

        internal int[] defaultYArray;

        internal int[] defaultWArray;

        internal int[] defaultHArray;

        internal IxmeTorImageFolderSignatureFilter ixmeTorImageFolderSignatureFilter;

        internal Thread_IxmeTorSignature thread_IxmeTorSignature;

        public IxmeTorSegment1 ixmeTorSegment1;
        internal CalsaVo calsaVo;

        internal Thread_IxmeTorSignatureMatching thread_IxmeTorSignatureMatching;

        /// <summary>
        /// Set true at the end of a successful ixmeTorInit or ixmeTorOCRInit and false on
        /// exceptions, so it reflects the last init that ran.
        /// </summary>
        private Boolean bInitIxmeTorThreadObject;

        private IxmeTorSegment1 ixmeTorSegment1_OCR;

        /// <summary>
        /// OCR counterparts of the file list and region arrays above, filled from the sampleOCR
        /// folder with the same defaults.
        /// </summary>
        internal String[] inputFile_OCR;

        internal int[] defaultXArray_OCR;

        internal int[] defaultYArray_OCR;

        internal int[] defaultWArray_OCR;

        internal int[] defaultHArray_OCR;

        internal Thread_IxmeTorSignatureOCR thread_IxmeTorSignatureOCR;

        internal RenviLin renviLin;

        /// <summary>
        /// Created with this object, so ixmeTorInit only sets its properties before handing it to
        /// the folder signature filter.
        /// </summary>
        internal QuaneNor quaneNor = new QuaneNor();

        /// <summary>
        /// Created with this object; ixmeTorOCRInit fills its properties before wrapping it in
        /// renviLin.
        /// </summary>
        internal IxmeTorImageSignatureOCRFilter ixmeTorImageSignatureOCRFilter = new IxmeTorImageSignatureOCRFilter();

        public BungyVariables(Form1 f1) {
            f = f1;
        }

        /// <summary>
        /// Returns true only when every object below was created; after a false result, later
        /// fields may still hold null or objects from an earlier run.
        /// </summary>
        internal Boolean ixmeTorInit()
        {
          try {

            // initIxmeTorSample always returns true as written, so failure here can only come
            // from an exception such as a missing sample folder.
            Boolean success = initIxmeTorSample();

            if (!success)
            {
                bInitIxmeTorThreadObject = false;
                return false;
            }

            ixmeTorSingleManualSegment_source = new IxmeTorSingleManualSegment();

            // The manual segment receives the same file list; if it rejects the list, its own
            // message is shown and nothing after this point is built.
            success = ixmeTorSingleManualSegment_source.setSampleDataStructure(inputFile);

            // Unlike the other failure paths, this one leaves bInitIxmeTorThreadObject
            // unchanged.
            if (!success)
            {
                f.appendText(ixmeTorSingleManualSegment_source.getMessage());
                return false;
            }

            // quaneNor is fully configured before it is handed to the folder signature filter
            // below.
            quaneNor.softwareDir = f.softwareDir;

            quaneNor.mainPictureBox1 = f.pictureBox2;
            quaneNor.segmentPictureBox1 = f.pictureBox4;
            quaneNor.segmentPictureBox2 = f.pictureBox6;

            quaneNor.sigFilter = f.mainMenuToAPI.script.signatureFilter;

            quaneNor.h80 = f.h80;

            quaneNor.ixmeTorSingleManualSegment_source = ixmeTorSingleManualSegment_source;

            ixmeTorImageFolderSignatureFilter = new IxmeTorImageFolderSignatureFilter(quaneNor);

            ixmeTorImageFolderSignatureFilter.h80 = f.h80;

            thread_IxmeTorSignature = new Thread_IxmeTorSignature(f);

            // The segment takes the file list and the four region arrays in matching index order,
            // and calsaVo receives it below, so it must exist before setIxmeTorSegment1 is called.
            ixmeTorSegment1 = new IxmeTorSegment1(f.richTextBox1, inputFile, defaultXArray, defaultYArray, defaultWArray, defaultHArray);

            calsaVo = new CalsaVo(f.richTextBox1);

            calsaVo.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);

            calsaVo.setNeuralFilter(f.mainMenuToAPI.script.neuralFilter);

            calsaVo.setIxmeTorSegment1(ixmeTorSegment1);

            // File names are appended directly to dataDir, so dataDir must already end with a path
            // separator, as the @"sample\" concatenation also assumes.
            calsaVo.setA1File(f.dataDir + "a1.txt");

            calsaVo.setC1File(f.dataDir + "c1.txt");

            calsaVo.pictureBox1 = f.pictureBox4;


            // The matching thread object reads calsaVo back through the form, so it only works
            // after the steps above have set calsaVo.
            thread_IxmeTorSignatureMatching = new Thread_IxmeTorSignatureMatching(f);
            bInitIxmeTorThreadObject = true;

            return true;
            }
	        catch(Exception ex) {
		      // ex.ToString includes the stack trace; clearing the flag keeps it from staying true
		      // after an earlier successful run.
		      f.appendText(ex.ToString()+"\n");
                bInitIxmeTorThreadObject = false;
                return false;

	        }
     }

     /// <summary>
     /// An empty folder gives zero-length arrays and still returns true; for example, three sample
     /// files give three entries of (0, 0, Size, Size).
     /// </summary>
     private Boolean initIxmeTorSample()
        {
            // read input folder;
            inputFile = Directory.GetFiles(f.dataDir + @"sample\");

            int num = inputFile.Length;

            // default x, y, w, h each file; input x array, y array, w array, h array;
            defaultXArray = new int[num];
            defaultYArray = new int[num];
            defaultWArray = new int[num];
            defaultHArray = new int[num];

            for (int i = 0; i < num; i++)
            {
                defaultXArray[i] = 0;
                defaultYArray[i] = 0;
                defaultWArray[i] = IxmeTorFilter.Size;
                defaultHArray[i] = IxmeTorFilter.Size;
            }

            return true;
        }

     private Boolean initIxmeTorSample_OCR()
        {
            // read input folder;
            inputFile_OCR = Directory.GetFiles(f.dataDir + @"sampleOCR\");

            int num = inputFile_OCR.Length;

            // default x, y, w, h each file; input x array, y array, w array, h array;
            defaultXArray_OCR = new int[num];
            defaultYArray_OCR = new int[num];
            defaultWArray_OCR = new int[num];
            defaultHArray_OCR = new int[num];

            for (int i = 0; i < num; i++)
            {
                defaultXArray_OCR[i] = 0;
                defaultYArray_OCR[i] = 0;
                defaultWArray_OCR[i] = IxmeTorFilter.Size;
                defaultHArray_OCR[i] = IxmeTorFilter.Size;
            }

            return true;
        }

     /// <summary>
     /// Sets up the OCR path; apart from the reused manual segment, it shares no objects with
     /// ixmeTorInit, but it does overwrite bInitIxmeTorThreadObject.
     /// </summary>
     internal Boolean ixmeTorOCRInit()
        {
          try {

            Boolean success = initIxmeTorSample_OCR();

            if (!success)
            {
                bInitIxmeTorThreadObject = false;
                return false;
            }
                      
            
            // This is a separate segment for the OCR samples, kept private here and reached
            // through the OCR filter.
            ixmeTorSegment1_OCR = new IxmeTorSegment1(f.richTextBox1, inputFile_OCR, defaultXArray_OCR, defaultYArray_OCR, defaultWArray_OCR, defaultHArray_OCR);


            ixmeTorImageSignatureOCRFilter.softwareDir = f.softwareDir;

            ixmeTorImageSignatureOCRFilter.mainPictureBox1 = f.pictureBox2;
            ixmeTorImageSignatureOCRFilter.segmentPictureBox1 = f.pictureBox4;
            ixmeTorImageSignatureOCRFilter.segmentPictureBox2 = f.pictureBox6;

            ixmeTorImageSignatureOCRFilter.sigFilter = f.mainMenuToAPI.script.signatureFilter;

            ixmeTorImageSignatureOCRFilter.h80 = f.h80;

            // This reuses the manual segment made by ixmeTorInit, so it is null unless that
            // method already ran.
            ixmeTorImageSignatureOCRFilter.ixmeTorSingleManualSegment_source = ixmeTorSingleManualSegment_source;

            ixmeTorImageSignatureOCRFilter.ixmeTorSegment1 = ixmeTorSegment1_OCR;

            // OCR text goes to textBox10, and ocrPath is given the same directory as softwareDir.
            ixmeTorImageSignatureOCRFilter.textBoxOCR = f.textBox10;

            ixmeTorImageSignatureOCRFilter.ocrPath = f.softwareDir;
          
            // renviLin wraps the filter only after all of its properties are set.
            renviLin = new RenviLin(ixmeTorImageSignatureOCRFilter);

            renviLin.h80 = f.h80;

            thread_IxmeTorSignatureOCR = new Thread_IxmeTorSignatureOCR(f);
            bInitIxmeTorThreadObject = true;
            return true;
            }
	        catch(Exception ex) {
		        f.appendText(ex.ToString()+"\n");
                bInitIxmeTorThreadObject = false;
                return false;
	        }
        }

    }
}
