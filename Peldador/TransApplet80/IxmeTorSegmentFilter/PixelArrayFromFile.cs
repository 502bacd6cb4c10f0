/*
 * Builds pattern objects in three ways: a PixelDataStructure from a pattern text file through
 * ReadPattern, a two-pattern PixelDataStructure2 through ReadPattern2, or a PixelDataStructure
 * straight from a size, a data array and a sum. Each call stores its new result in aPattern or
 * aPattern2 as well as returning it, so the field always holds the latest result. The two readers
 * are fields reused across calls and keep their values between reads, which matters when a read
 * fails.
 */
using System.Windows.Forms;              // Rich textbox
using Peldador.TransApplet80.DalteviaDirectMatching;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    internal class PixelArrayFromFile
    {
        ReadPattern readPattern = new ReadPattern();
        ReadPattern2 readPattern2 = new ReadPattern2();
        public PixelDataStructure aPattern;
        public PixelDataStructure2 aPattern2;
        public string message = "";

        public PixelDataStructure generatePattern(string textFile)
        {
            aPattern = new PixelDataStructure();

            aPattern.data = null;

            // When getArray returns null, the object still comes back, with null data. W, H, S,
            // weights, threshold and bad-spot count are then whatever the reader held before, and
            // for a missing file message is also left from an earlier read.
            aPattern.data = readPattern.getArray(textFile);
            aPattern.W = readPattern.W;
            aPattern.H = readPattern.H;
            aPattern.S = readPattern.S;
            aPattern.weight_sample1_current1 = readPattern.weight_sample1_current1;
            aPattern.weight_sample0_current1 = readPattern.weight_sample0_current1;
            aPattern.weight_sample1_current0 = readPattern.weight_sample1_current0;
            aPattern.weight_sample0_current0 = readPattern.weight_sample0_current0;
            aPattern.threshold = readPattern.threshold;
            aPattern.NumberOfbadSpots = readPattern.NumberOfbadSpots;
            aPattern.message = readPattern.message;

            return aPattern;
        }

        public PixelDataStructure2 generatePattern2(string textFile)
        {
            aPattern2 = new PixelDataStructure2();

            aPattern2.data = null;

            // Unlike generatePattern, a failed read here returns null and copies the reader's
            // message into this object's message.
            bool rf = readPattern2.getArray(textFile);

            if (!rf) {
                message = readPattern2.message;
                return null;
            }

            aPattern2.data = readPattern2.a;
            aPattern2.W = readPattern2.W;
            aPattern2.H = readPattern2.H;
            aPattern2.S = readPattern2.S;
            aPattern2.weight_sample1_current1 = readPattern2.weight_sample1_current1;
            aPattern2.weight_sample0_current1 = readPattern2.weight_sample0_current1;
            aPattern2.weight_sample1_current0 = readPattern2.weight_sample1_current0;
            aPattern2.weight_sample0_current0 = readPattern2.weight_sample0_current0;
            aPattern2.threshold = readPattern2.threshold;
            aPattern2.NumberOfbadSpots = readPattern2.NumberOfbadSpots;

            // Fields of the file's second pattern, copied the same way as the first.
            aPattern2.W1 = readPattern2.W1;
            aPattern2.H1 = readPattern2.H1;
            aPattern2.data1 = readPattern2.a1;
            aPattern2.S1 = readPattern2.S1;
            aPattern2.weight1_sample1_current1 = readPattern2.weight1_sample1_current1;
            aPattern2.weight1_sample0_current1 = readPattern2.weight1_sample0_current1;
            aPattern2.weight1_sample1_current0 = readPattern2.weight1_sample1_current0;
            aPattern2.weight1_sample0_current0 = readPattern2.weight1_sample0_current0;
            aPattern2.threshold1 = readPattern2.threshold1;
            aPattern2.NumberOfbadSpots1 = readPattern2.NumberOfbadSpots1;

            aPattern2.message = readPattern2.message;

            return aPattern2;
        }

        /// <summary>
        /// Sets only size, data, sum, threshold 81 and an empty message; the weights and bad-spot
        /// count are not set here.
        /// </summary>
        public PixelDataStructure generatePattern(int W1, int H1, int[] data1, int S1)
        {
            aPattern = new PixelDataStructure();

            aPattern.W = W1;
            aPattern.H = H1;
            aPattern.data = data1;
            aPattern.S = S1;
            aPattern.threshold = 81;
            aPattern.message = "";

            return aPattern;
        }

        /// <summary>
        /// Same as the previous overload, with the threshold taken from t1.
        /// </summary>
        public PixelDataStructure generatePattern(int W1, int H1, int[] data1, int S1, int t1)
        {
            aPattern = new PixelDataStructure();

            aPattern.W = W1;
            aPattern.H = H1;
            aPattern.data = data1;
            aPattern.S = S1;
            aPattern.threshold = t1;
            aPattern.message = "";

            return aPattern;
        }

        public PixelDataStructure generatePattern(string textFile, int x1, int y1, int w1, int h1)
        {
            aPattern = new PixelDataStructure();

            aPattern.data = null;
            // The reader returns only the w1 by h1 window, and the W and H copied below are the
            // window's size, not the file's grid size.
            aPattern.data = readPattern.getArray(textFile, x1, y1, w1, h1);
            aPattern.W = readPattern.W;
            aPattern.H = readPattern.H;
            aPattern.S = readPattern.S;
            aPattern.weight_sample1_current1 = readPattern.weight_sample1_current1;
            aPattern.weight_sample0_current1 = readPattern.weight_sample0_current1;
            aPattern.weight_sample1_current0 = readPattern.weight_sample1_current0;
            aPattern.weight_sample0_current0 = readPattern.weight_sample0_current0;
            aPattern.threshold = readPattern.threshold;
            aPattern.NumberOfbadSpots = readPattern.NumberOfbadSpots;
            aPattern.message = readPattern.message;

            return aPattern;
        }
    } // end class
} // end namespace 
