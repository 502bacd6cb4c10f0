/*
 * Loads an array of sample pattern files into trainDataStructure through one shared
 * PixelArrayFromFile, either whole or cropped to a rectangle. Index-based printers write a stored
 * pattern's grid, weights and threshold into message. Each load replaces the whole array, so the
 * indexes printTrainPattern(int) takes refer to the last load.
 */
using System.Text;          // String Builder
using System.Windows.Forms; // Rich textbox
using Peldador.TransApplet80.DalteviaDirectMatching;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    internal class IxmeTorSegmentFilterTrain
    {
        public string message = "";
        bool canPrint = false;
        /// <summary>
        /// One reader object is reused for every file, so each entry is built from that reader's
        /// state right after it reads its own file.
        /// </summary>
        internal PixelArrayFromFile pixelArrayFromFile = new PixelArrayFromFile();
        public PixelDataStructure[] trainDataStructure;
        int N_trainDataStructure;

        public bool getSampleArrayFromFile(string[] sampleArrayFile)
        {
            try {
                message = "";
                // A null file list throws here; the exception is caught, its text goes to message
                // and false is returned.
                N_trainDataStructure = sampleArrayFile.Length;
                trainDataStructure = new PixelDataStructure[N_trainDataStructure];

                for (int i = 0; i < sampleArrayFile.Length; i++) {
                    // A missing file does not throw. Its entry gets null data, while W, H and the
                    // weights carry over from the reader's previous read.
                    trainDataStructure[i] = pixelArrayFromFile.generatePattern(sampleArrayFile[i]);
                    // With canPrint on, only the first two samples are printed. Each print clears
                    // message first, and the count line below then replaces it.
                    if (canPrint && i < 2)
                        printTrainPattern(trainDataStructure[i]);
                }

                // Only this overload reports the sample count; the cropping overload leaves
                // message empty on success.
                message = N_trainDataStructure + " samples\n";
                return true;
            }
            catch (System.Exception e) {
                appendText(e.ToString());
                return false;
            }
        }

        public bool getSampleArrayFromFile(string[] sampleArrayFile, int x1, int y1, int w1, int h1)
        {
            try {
                message = "";
                N_trainDataStructure = sampleArrayFile.Length;
                trainDataStructure = new PixelDataStructure[N_trainDataStructure];

                for (int i = 0; i < sampleArrayFile.Length; i++) {
                    // Each file's grid is cut to the window starting at x1, y1 with size w1 by h1,
                    // so all entries share that size.
                    trainDataStructure[i] = pixelArrayFromFile.generatePattern(sampleArrayFile[i], x1, y1, w1, h1);
                    if (canPrint && i < 2)
                        printTrainPattern(trainDataStructure[i]);
                }
                return true;
            }
            catch (System.Exception e) {
                appendText(e.ToString());
                return false;
            }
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
        /// The header uses the pattern's own width and height and is written before the null-data
        /// check, so "Null Array" follows it.
        /// </summary>
        bool printTrainPattern(PixelDataStructure p)
        {
            message = "";
            appendText("W = " + p.W + "\nH = " + p.H + "\n");
            if (p.data == null) {
                appendText("Null Array");
                return false;
            }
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

        bool printTrainDataStructure(PixelDataStructure p)
        {
            message = "";
            appendText(p.W + "\n" + p.H + "\n");
            if (p.data == null) {
                appendText("Null Array");
                return false;
            }
            printArrayBinary(p.data, p.W, p.H);
            appendText(p.weight_sample1_current1 + "\n");
            appendText(p.weight_sample0_current1 + "\n");
            appendText(p.weight_sample1_current0 + "\n");
            appendText(p.weight_sample0_current0 + "\n");
            appendText(p.threshold + "\n");
            appendText(p.NumberOfbadSpots + "\n");
            return true;
        }

        /// <summary>
        /// Only indexes past the end are rejected with false.
        /// </summary>
        public bool printTrainPattern(int i)
        {
            message = "";
            if (i > trainDataStructure.Length - 1)
                return false;
            else
                return printTrainPattern(trainDataStructure[i]);
        }

        /// <summary>
        /// Does not clear message itself; the overload it calls does.
        /// </summary>
        public bool printTrainDataStructure(int i)
        {
            if (i > trainDataStructure.Length - 1)
                return false;
            else
                return printTrainDataStructure(trainDataStructure[i]);
        }

        void appendText(string s)
        {
            message += s;
        }
    } // end class
} // end namespace 
