/*
 * Scans a sample binary pattern across an unknown binary pattern and collects each position whose
 * weighted agreement score reaches the sample's threshold. match11_x_y_w_h_Percent fetches the
 * sample's one- and zero-blocks once. Then, for each grid position inside the cut margins, it
 * pulls the current block, drops blocks that are too full and scores the rest. Hits go into
 * xyscoreList as XYScore records. The margins, step and fill limit are plain fields with get/set
 * pairs, read afresh on each call, and diagnostic text builds up in message, which only the
 * constructor clears.
 */
using System.Collections.Generic;       // for X and Y's List 
using System.Text;                      // String Builder
using System.Windows.Forms;             // for Rich textbox
using Peldador.TransApplet80.DalteviaDirectMatching;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    internal class IxmeTorSegmentFilterMatchLow
    {
        internal string message = "";

        /// <summary>
        /// Replaced by a new list on each call that gets past the null checks, so a list returned
        /// earlier is not changed by later scans.
        /// </summary>
        public List<XYScore> xyscoreList = new List<XYScore>();
        /// <summary>
        /// Reassigned to a fresh XYScore for every hit, so entries already added to the list are
        /// never shared or overwritten.
        /// </summary>
        XYScore xyScore = new XYScore();

        internal bool canPrint = false;
        internal PixelDataStructure unknownDataStructure;
        internal PixelDataStructure[] sampleDataStructure;

        internal int[] aImgOriginal;
        internal int[] xArray;
        internal int[] yArray;
        internal int W;
        internal int H;
        internal int sum;
        internal int[] currentBlock;
        internal int[] sampleBlock1;
        internal int[] sampleBlock0;
        internal DalteviaMatchingObject dalteviaMatchingObject;

        /// <summary>
        /// Fill limit as a percentage of the sample area. The default cuts trim 4 columns on the
        /// left, 10 on the right, 24 rows on top and 4 at the bottom, and the scan moves 2 pixels
        /// per step.
        /// </summary>
        internal int ignorePercent = 85;
        internal int x1_cut = 4;
        internal int x2_cut = 10;
        internal int y1_cut = 24;
        internal int y2_cut = 4;
        public int increament = 2;

        public IxmeTorSegmentFilterMatchLow()
        {
            message = "";
            dalteviaMatchingObject = new DalteviaMatchingObject();
        }

        public List<XYScore> match11_x_y_w_h_Percent(
            PixelDataStructure sample,
            PixelDataStructure unknown,
            int ID_Sample)
        {
            // A null pattern or null data returns the list from the previous call unchanged (empty
            // before the first scan) and writes nothing to message.
            if (unknown == null)
                return xyscoreList;
            if (unknown.data == null)
                return xyscoreList;
            if (sample == null)
                return xyscoreList;
            if (sample.data == null)
                return xyscoreList;

            currentBlock = null;
            sampleBlock1 = null;
            sampleBlock0 = null;

            // Both sample blocks depend only on the sample, so they are fetched once here rather
            // than at every position.
            sampleBlock1 = dalteviaMatchingObject.getSampleBlockOne(sample);
            sampleBlock0 = dalteviaMatchingObject.getSampleBlockZero(sample);

            if (canPrint) {
                appendLine(unknown.H + " " + sample.H );    // to test whether they are equal
                appendLine(unknown.W + " " + sample.W);     // to test whether they are equal
            }

            xyscoreList = new List<XYScore>();

            int num = 0;
            int ID_pos = 0;

            // Upper bounds are the last places where the sample still fits. With a 200 x 200
            // image, a 30 x 30 sample and the default cuts, j runs 24, 26 ... 166 and i runs
            // 4, 6 ... 160.
            for (int j = y1_cut; j <= unknown.H - sample.H - y2_cut; j += increament)
            {
                for (int i = x1_cut; i <= unknown.W - sample.W - x2_cut; i += increament) {

                    currentBlock = dalteviaMatchingObject.getCurrentBlock(sample, i, j, unknown);
                    int sumBlock1 = dalteviaMatchingObject.getSum(currentBlock);

                    // First skip: the current block holds more than twice the sample's count of
                    // ones. A skipped position is not scored and does not advance ID_pos.
                    if (sumBlock1 > sample.S * 2) {
                        if (canPrint)
                            appendText("0");
                        continue;
                    }
                    // Second skip, by area. With a 30 x 30 sample and ignorePercent 85, threshold
                    // = 900 * 85 / 100 = 765, so a block summing above 765 is dropped; integer
                    // division truncates.
                    int threshold = sample.W * sample.H * ignorePercent / 100;
                    if (sumBlock1 > threshold) {
                        if (canPrint)
                            appendText("0");
                        continue;
                    }
                    int m1 = dalteviaMatchingObject.match11(sampleBlock1, currentBlock);
                    int m0 = dalteviaMatchingObject.match11(sampleBlock0, currentBlock);
                    int sum1, sum0;

                    // Each sample block's length minus its match count, clamped so it never goes
                    // negative.
                    sum1 = (sampleBlock1.Length - m1);
                    if (sum1 < 0)
                        sum1 = 0;
                    sum0 = (sampleBlock0.Length - m0);
                    if (sum0 < 0)
                        sum0 = 0;

                    // The weighted sum is cast to int, which truncates toward zero. With weights
                    // 1, 0, 0, 1, m1 = 45, m0 = 10 and a zero-block of length 100, sum0 = 90 and
                    // tempScore = 45 + 90 = 135.
                    int tempScore = (int)(sample.weight_sample1_current1 * m1 - sample.weight_sample0_current1 * m0
                                          - sample.weight_sample1_current0 * sum1 + sample.weight_sample0_current0 * sum0);

                    // Normalised by the sample's count of ones. Continuing the example with S =
                    // 50, score = 135 * 100 / 50 = 270, which is then compared with
                    // sample.threshold.
                    int score = (tempScore) * 100 / sample.S;

                    if (score >= sample.threshold) {
                        xyScore = new XYScore();
                        xyScore.x = i;
                        xyScore.y = j;
                        xyScore.score = score;
                        xyScore.w = sample.W;
                        xyScore.h = sample.H;
                        xyScore.ID_Sample = ID_Sample;
                        // ID_Position counts only positions that passed both skips, not every grid
                        // position.
                        xyScore.ID_Position = ID_pos;
                        xyscoreList.Add(xyScore);
                        num ++;
                    }

                    if (canPrint) {
                        if (score >= sample.threshold)
                            appendText("(" + m1 + ", " + m0 + ", " + sumBlock1 + ")" 
                                + " " + score + " ");
                        else
                            appendText("0");
                    }

                    if (score >= sample.threshold)
                        if (canPrint) {
                            appendText("(i,j), score = " + i + " " + j + " " + score + "\n");
                            appendText("sum1, sum0, block 1's, sample 1's " + m1 + ", "
                                + m0 + ", " + sumBlock1 + ", " + sample.S + "\n");
                        }
                    ID_pos ++;
                }
                if (canPrint)
                    appendLine("");
            }

            // Written whether or not canPrint is set, so every scan adds one line with the hit
            // count to message.
            appendLine(num + "");
            return xyscoreList;
        }

        /// <summary>
        /// Writes W and H, then the array row by row as digits with no separators. If the array is
        /// shorter than W * H, the exception is caught and its text is appended to message instead
        /// of being thrown.
        /// </summary>
        public void printArrayBinary(int[] aImg, int W, int H)   // length = W*H for the segment image
        {
            try {
                StringBuilder sbf = new StringBuilder();
                int index, x, y;

                sbf.Append("W = " + W + "\nH = " + H + "\n");
                for (y = 0; y < H; y ++) {
                    for (x = 0; x < W; x ++) {
                        index = aImg[x + y * W];
                        sbf.Append("" + index);
                    }
                    sbf.Append("\n");
                }
                sbf.Append("\n");
                appendText(sbf.ToString());
            }
            catch (System.Exception e) {
                appendText(e.ToString());
            }
        }

        // Set by user
        public int getIgnorePercent()
        {
            return ignorePercent;
        }

        public void setIgnorePercent(int x)
        {
            ignorePercent = x;
        }

        public int getX1Cut()
        {
            return x1_cut;
        }

        public void setX1Cut(int x)
        {
            x1_cut = x;
        }

        public int getX2Cut()
        {
            return x2_cut;
        }

        public void setX2Cut(int x)
        {
            x2_cut = x;
        }

        public int getY1Cut()
        {
            return y1_cut;
        }

        public void setY1Cut(int x)
        {
            y1_cut = x;
        }

        public int getY2Cut()
        {
            return y2_cut;
        }

        public void setY2Cut(int x)
        {
            y2_cut = x;
        }

        public int getIncreament()
        {
            return increament;
        }

        /// <summary>
        /// The step must be positive for the scan loops to advance.
        /// </summary>
        public void setIncreament(int x)
        {
            increament = x;
        }

        /// <summary>
        /// Both helpers only append; nothing here clears message.
        /// </summary>
        internal void appendLine(string s)
        {
            message = message + s + "\n";
        }

        internal void appendText(string s)
        {
            message += s;
        }
    } // end class
} // end namespace
