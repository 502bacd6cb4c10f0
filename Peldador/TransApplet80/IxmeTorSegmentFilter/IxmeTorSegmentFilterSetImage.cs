/*
 * Turns a key image into a binary PixelDataStructure for matching. setImage(string) loads the file
 * into a private copy and passes it to setImage(Bitmap). That overload runs the filter and keeps
 * its gray, x and y arrays. It then maps each gray value to 0 or 1 with the cut at 48, keeps the
 * filter's middle image and rebuilds imagePattern from the binary array. Both overloads report
 * failure by returning false with text in message instead of throwing. The print methods read
 * whatever the last setImage left in the arrays and imagePattern.
 */
using System;
using System.Text;
using System.Windows.Forms; // Rich textbox
using System.IO;
using System.Drawing;
using Peldador.TransApplet80.IxmeTorFilter;
using Peldador.TransApplet80.DalteviaDirectMatching;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    /// <summary>
    /// Runs the key image through IxmeTorFilter and turns its pixel output into a binary grid
    /// wrapped as imagePattern for matching.
    /// </summary>
    internal class IxmeTorSegmentFilterSetImage
    {
        bool canPrint = false;

        /// <summary>
        /// Pattern width and height are fixed to the filter's Size, not taken from the image; the
        /// binary array's length follows whatever the filter returns.
        /// </summary>
        public int W = IxmeTorFilter.IxmeTorFilter.Size;
        public int H = IxmeTorFilter.IxmeTorFilter.Size;
        public int[] theGrayArray;
        public int[] xGrayArray;
        public int[] yGrayArray;
        public int[] theBinaryArray;
        public int theSum;
        public PixelDataStructure imagePattern;

        Bitmap aJpg;
        Bitmap bTrain;
        Bitmap bPreprocessed;
        IxmeTorFilter.IxmeTorFilter ixmeTorFilter;
        public string message = "";

        public IxmeTorSegmentFilterSetImage()
        {
            // The filter is built with a new RichTextBox that this class does not keep.
            RichTextBox pt = new RichTextBox();
            ixmeTorFilter = new IxmeTorFilter.IxmeTorFilter(pt);
        }

        public bool setImage(string fileName) // jpg full name
        {
            // Only the path overload clears message; calling setImage(Bitmap) directly appends to
            // earlier text.
            message = "";
            try {
                // A missing file returns false with no message text.
                if (!File.Exists(fileName))
                    return false;

                aJpg = null;
                // bTrain is copied while aJpg is open, and the using block then disposes aJpg, so
                // later steps touch only the copy. The previous bTrain is disposed before being
                // replaced.
                using (aJpg = new Bitmap(fileName)) {
                    bTrain?.Dispose();
                    bTrain = null;
                    bTrain = new Bitmap(aJpg);
                }
                appendText("Display Key Segment:\n " + fileName + "\n");
                // A failure in this overload is reported through message and returned.
                if (!setImage(bTrain))
                    return false;
            }
            catch {
                appendText("Invalid key image !");
                return false;
            }
            return true;
        }


        public bool setImage(Bitmap image)
        {
            try {
                ixmeTorFilter.setImage(image);
                // A filter rejection and a thrown exception both give the same "Invalid key image
                // !" text.
                if (!ixmeTorFilter.process()) {
                    appendText("Invalid key image !");
                    return false;
                }

                theGrayArray = ixmeTorFilter.getPixelArray();
                xGrayArray = ixmeTorFilter.getArrayX();
                yGrayArray = ixmeTorFilter.getArrayY();

                // Fills theBinaryArray, which generateUnknownPattern reads below, so this call
                // must come first.
                getArrayBinary(theGrayArray, W, H);
                if (canPrint)
                    printArrayBinary(theGrayArray, W, H);
                // The earlier middle image is disposed here, so a bitmap obtained from
                // getProcessedImage before this call can no longer be used after it.
                bPreprocessed?.Dispose();
                bPreprocessed = ixmeTorFilter.getMiddleImage();
                // Passes the current field values; imagePattern becomes a new object on each call,
                // always with threshold 81.
                generateUnknownPattern(W, H, theBinaryArray, theSum);
            }
            catch {
                appendText("Invalid key image !");
                return false;
            }
            return true;
        }

        void getArrayBinary(int[] aImg, int W, int H)
        {
            theBinaryArray = new int[aImg.Length];
            for (int i = 0; i < theBinaryArray.Length; i ++) {
                // Only values strictly above 48 become 1: a gray value of 49 maps to 1, and 48
                // maps to 0.
                int index = (aImg[i] > 48) ? 1 : 0;
                theBinaryArray[i] = index;
            }
        }
        /// <summary>
        /// Rebuilds imagePattern from the current fields without rerunning the filter.
        /// </summary>
        PixelDataStructure generateUnknownPattern()
        {
            return generateUnknownPattern(W, H, theBinaryArray, theSum);
        }
        PixelDataStructure generateUnknownPattern(int W1, int H1, int[] data1, int S1)
        {
            imagePattern = new PixelDataStructure();

            imagePattern.W = W1;
            imagePattern.H = H1;
            imagePattern.data = data1;
            imagePattern.S = S1;
            imagePattern.threshold = 81;
            imagePattern.message = "";

            return imagePattern;
        }

        public int[] getBinaryPixelArray()
        {
            return theBinaryArray;
        }

        public bool printImagePixelArray_ConvertToBinary()
        {
            return printArrayBinary_ConvertToBinary(theGrayArray, W, H);
        }

        public Bitmap getProcessedImage()
        {
            return bPreprocessed;
        }

        /// <summary>
        /// Prints the gray array as space-separated values, showing values of 48 or below as 0 and
        /// larger ones as they are. On an exception, message is replaced by the exception text,
        /// dropping earlier output, and false is returned.
        /// </summary>
        public bool printArrayGray(int[] aImg, int W, int H)
        {
            try {
                int index, x;

                for (int j = 0; j < H; j ++) {
                    for (x = 0; x < W; x ++) {
                        index = aImg[x + j * W];
                        index = (index > 48) ? index : 0;
                        appendText(" " + index);
                    }
                    appendText("\n");
                }
                appendText("\n");
                return true;
            }
            catch (System.Exception e) {
                message = (e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Same layout and error handling, but each value is printed without separators as the 0 or
        /// 1 that getArrayBinary would give it.
        /// </summary>
        public bool printArrayBinary_ConvertToBinary(int[] aImg, int W, int H)
        {
            try {
                int index, x;
                for (int j = 0; j < H; j ++) {
                    for (x = 0; x < W; x ++) {
                        index = aImg[x + j * W];
                        index = (index > 48) ? 1 : 0;
                        appendText("" + index);
                    }
                    appendText("\n");
                }
                appendText("\n");
                return true;
            }
            catch (System.Exception e) {
                message = e.ToString();
                return false;
            }
        }

        internal bool printUnknownPattern()
        {
            return printTrainPattern(imagePattern);
        }

        internal bool printDataStructure()
        {
            return printDataStructure(imagePattern);
        }

        void printArrayBinary(int[] aImg, int W, int H)
        {
            try {
                StringBuilder sbf = new StringBuilder();
                int index, x, y;

                for (y = 0; y < H; y ++) {
                    for (x = 0; x < W; x ++) {
                        index = aImg[x + y * W];
                        sbf.Append("" + index);
                    }
                    sbf.Append("\n");
                }
                appendText(sbf.ToString());
            }
            catch (System.Exception e) {
                appendText(e.ToString());
            }
        }

        /// <summary>
        /// Clears message, then prints a header from this object's W and H while the grid uses p.W
        /// and p.H. The labelled sum, weights, threshold and bad-spot count follow. A pattern
        /// without data returns false with "Null Array".
        /// </summary>
        bool printTrainPattern(PixelDataStructure p)
        {
            message = "";
            if (p.data == null) {
                appendText("Null Array");
                return false;
            }
            appendText("W = " + W + "\nH = " + H + "\n");
            printArrayBinary(p.data, p.W, p.H);
            appendText("Sum = " + p.S + "\n");
            appendText("Weight sample1_current1 = " + p.weight_sample1_current1 + "\n");
            appendText("Weight weight_sample0_current1 = " + p.weight_sample0_current1 + "\n");
            appendText("Weight sample1_current0 = " + p.weight_sample1_current0 + "\n");
            appendText("Weight weight_sample0_current0 = " + p.weight_sample0_current0 + "\n");
            appendText("Threshold = " + p.threshold + "\n");
            appendText("NumberOfbadSpots = " + p.NumberOfbadSpots + "\n");
            return true;
        }

        /// <summary>
        /// Same sequence as printTrainPattern without labels or the sum line, giving one bare value
        /// per line.
        /// </summary>
        bool printDataStructure(PixelDataStructure p)
        {
            message = "";
            if (p.data == null) {
                appendText("Null Array");
                return false;
            }
            appendText(W + "\n" + H + "\n");
            printArrayBinary(p.data, p.W, p.H);
            appendText(p.weight_sample1_current1 + "\n");
            appendText(p.weight_sample0_current1 + "\n");
            appendText(p.weight_sample1_current0 + "\n");
            appendText(p.weight_sample0_current0 + "\n");
            appendText(p.threshold + "\n");
            appendText(p.NumberOfbadSpots + "\n");
            return true;
        }

        void appendText(string s)
        {
            message += s;
        }
    } // end class
} // end namespace 
