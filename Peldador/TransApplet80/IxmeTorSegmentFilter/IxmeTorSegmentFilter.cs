/*
 * Finds a trained binary pattern inside an image by sliding a window over the image and scoring
 * each position. IxmeTorSegmentFilter is the public entry point and passes each call to
 * IxmeTorSegmentFilterLayer. The layer hands the work to the train, set-image and match components
 * it inherits, then copies that component's message back so getMessage reports the latest step.
 * The calls are meant to run in order: train or cutPattern, then setImage, then match11 or
 * match11_List. Matching reads the current training structures and image arrays through setData
 * each time it runs. XYScore holds one hit's position, size, score and identifiers, and sorts by
 * descending score.
 */
using Peldador.TransApplet80.DalteviaDirectMatching;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    /// <summary>
    /// Equality and ordering look only at score, so two hits at different places with the same
    /// score are Equal and CompareTo gives 0. List.Sort puts the highest score first: scores 40, 90
    /// and 70 sort to 90, 70, 40.
    /// </summary>
    public class XYScore : IEquatable<XYScore>, IComparable<XYScore>
        {
        public int x, y,score,w,h,ID_Sample, ID_Position;

        /// <summary>
        /// The fields appear in the order x y w h score ID_Sample ID_Position, not in declaration
        /// order. For example, x=3, y=4, w=20, h=10, score=85, ID_Sample=0 and ID_Position=2 give
        /// "3 4 20 10 85 0 2".
        /// </summary>
        public string toString()
        {
            return x + " " + y + " " + w + " " + h + " " + score + " " + ID_Sample + " " + ID_Position;
        }
        public override string ToString()
        {
            return toString();
        }

        /// <summary>
        /// Null and objects that are not XYScore give false; any other object goes to the
        /// score-only Equals below.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            XYScore objAsPart = obj as XYScore;
            if (objAsPart == null)
                return false;
            else
                return Equals(objAsPart);
        }


        /// <summary>
        /// A null argument returns 1, so this instance ranks after a null entry when sorting.
        /// </summary>
        public int CompareTo(XYScore comparePart)
        {
            if (comparePart == null)
                return 1;

            if (this.score > comparePart.score)
                return -1;
            else if (this.score == comparePart.score)
                return 0;
            else
                return 1;
        }


        public bool Equals(XYScore other)
        {
            if (other == null)
                return false;
            return (this.score.Equals(other.score));
        }
    }
    /// <summary>
    /// Each method forwards to one component and copies that component's message into the shared
    /// message field. As a result, the text always comes from the last component used.
    /// </summary>
    internal class IxmeTorSegmentFilterLayer : IxmeTorSegmentFilterLayerLow
    {

        /// <summary>
        /// Holds the list returned by the most recent match11_List call.
        /// </summary>
        public List<XYScore> resultsList;

        public bool train(string[] inputFiles)
        {
            bool result = ixmeTorSegmentFilterTrain.getSampleArrayFromFile(inputFiles);
            message = ixmeTorSegmentFilterTrain.message;
            return result;
        }

        public bool printTrainPattern(int i)
        {
            bool result = ixmeTorSegmentFilterTrain.printTrainPattern(i);
            message = ixmeTorSegmentFilterTrain.message;
            return result;
        }

        public bool printTrainDataStructure(int i)
        {
            bool result = ixmeTorSegmentFilterTrain.printTrainDataStructure(i);
            message = ixmeTorSegmentFilterTrain.message;
            return result;
        }

        /// <summary>
        /// Uses the same loader as train, but passes the rectangle x1, y1, w1, h1 along with the
        /// files.
        /// </summary>
        public bool cutPattern(string[] inputFiles,int x1, int y1, int w1, int h1)
        {
            bool result = ixmeTorSegmentFilterTrain.getSampleArrayFromFile(inputFiles, x1, y1, w1, h1);
            message = ixmeTorSegmentFilterTrain.message;
            return result;
        }

        public bool setImage(string fileName)
        {
            bool result = ixmeTorSegmentFilterSetImage.setImage(fileName);
            message = ixmeTorSegmentFilterSetImage.message;
            return result;
        }
        public bool setImage(System.Drawing.Bitmap image)
        {
            bool result = ixmeTorSegmentFilterSetImage.setImage(image);
            message = ixmeTorSegmentFilterSetImage.message;
            return result;
        }

        public System.Drawing.Bitmap getProcessedImage()
        {
            return ixmeTorSegmentFilterSetImage.getProcessedImage();
        }

        public bool printImagePixelArrayBinary()
        {
            bool result = ixmeTorSegmentFilterSetImage.printImagePixelArray_ConvertToBinary();
            message = ixmeTorSegmentFilterSetImage.message;
            return result;
        }

        public bool printUnknownPattern()
        {
            bool result = ixmeTorSegmentFilterSetImage.printUnknownPattern();
            message = ixmeTorSegmentFilterSetImage.message;
            return result;
        }

        public bool printDataStructure()
        {
            bool result = ixmeTorSegmentFilterSetImage.printDataStructure();
            message = ixmeTorSegmentFilterSetImage.message;
            return result;
        }

        /// <summary>
        /// Before each count, it reloads the match object's inputs from the current image and
        /// training data. A train or setImage between calls therefore takes effect on the next call
        /// with no extra setup. The result is the count for the first accepted sample, 0 if none is
        /// accepted, or -1 when data is missing or an exception occurs.
        /// </summary>
        public int match11()
        {
            ixmeTorSegmentFilterMatch.setData(ixmeTorSegmentFilterSetImage.imagePattern, ixmeTorSegmentFilterTrain.trainDataStructure, ixmeTorSegmentFilterSetImage.theBinaryArray,
                ixmeTorSegmentFilterSetImage.xGrayArray, ixmeTorSegmentFilterSetImage.yGrayArray, ixmeTorSegmentFilterSetImage.W,ixmeTorSegmentFilterSetImage.H, ixmeTorSegmentFilterSetImage.theSum);
            int result = ixmeTorSegmentFilterMatch.match11_returnCount();
            message = ixmeTorSegmentFilterMatch.message;
            return result;
        }


        public List<XYScore> match11_List()
        {
            // Refreshes the match inputs the same way as match11, so the list reflects the current
            // image and training data.
            ixmeTorSegmentFilterMatch.setData(ixmeTorSegmentFilterSetImage.imagePattern, ixmeTorSegmentFilterTrain.trainDataStructure, ixmeTorSegmentFilterSetImage.theBinaryArray,
                ixmeTorSegmentFilterSetImage.xGrayArray, ixmeTorSegmentFilterSetImage.yGrayArray, ixmeTorSegmentFilterSetImage.W, ixmeTorSegmentFilterSetImage.H, ixmeTorSegmentFilterSetImage.theSum);
            resultsList = null;
            resultsList = ixmeTorSegmentFilterMatch.match11_x_y_w_h_Percent_MultipleSample();
            message = ixmeTorSegmentFilterMatch.message;
            return resultsList;
        }


        /// <summary>
        /// The right and bottom margins are measured back from the window's far edge. With Window_W
        /// 640 and x2 600, x2_cut is 40, and y works the same way. Both axes use the smaller
        /// increment, so 4 and 2 give 2. These values stay on the match object and also apply to
        /// later match11() count scans.
        /// </summary>
        public List<XYScore> match11_List(int x1, int y1, int x2, int y2, int x_increment, int y_increment, int Window_W, int Window_H)
        {
            ixmeTorSegmentFilterMatch.x1_cut = x1;
            ixmeTorSegmentFilterMatch.x2_cut = Window_W - x2;
            ixmeTorSegmentFilterMatch.y1_cut = y1;
            ixmeTorSegmentFilterMatch.y2_cut = Window_H - y2;
            ixmeTorSegmentFilterMatch.increament = Math.Min(x_increment, y_increment);
            return match11_List();
        }

        public Bitmap getSegment()
        {
            return ixmeTorSegmentFilterMatch.getSegment();
        }

        public int[] getArray()
        {
            return ixmeTorSegmentFilterMatch.getArray();
        }

        public int getX()
        {
            return ixmeTorSegmentFilterMatch.getX();
        }

        public int getY()
        {
            return ixmeTorSegmentFilterMatch.getY();
        }

        public int getW()
        {
            return ixmeTorSegmentFilterMatch.getW();
        }

        public int getH()
        {
            return ixmeTorSegmentFilterMatch.getH();
        }
    }
    /// <summary>
    /// One layer lives for the lifetime of this object, so trained data and the set image carry
    /// over between calls.
    /// </summary>
    public class IxmeTorSegmentFilter : I_IxmeTorSegmentFilter
    {

        IxmeTorSegmentFilterLayer myLayer;
        public IxmeTorSegmentFilter()
        {
            myLayer = new IxmeTorSegmentFilterLayer();
        }

        /// <summary>
        /// Returns whatever text the last forwarded call left in the layer.
        /// </summary>
        public string getMessage()
        {
            return myLayer.message;
        }

        public bool train(string[] inputFiles)
        {
            return myLayer.train(inputFiles);
        }

        public bool printTrainPattern(int i)
        {
            return myLayer.printTrainPattern(i);
        }

        public bool printTrainDataStructure(int i)
        {
            return myLayer.printTrainDataStructure(i);
        }

        public bool cutPattern(string[] inputFiles, int x1, int y1, int w1, int h1)
        {
            return myLayer.cutPattern(inputFiles, x1, y1, w1, h1);
        }

        public bool setImage(string fileName)
        {
            return myLayer.setImage(fileName);
        }

        public bool setImage(System.Drawing.Bitmap image)
        {
            return myLayer.setImage(image);
        }

        public System.Drawing.Bitmap getProcessedImage()
        {
            return myLayer.getProcessedImage();
        }

        public bool printImagePixelArrayBinary()
        {
            return myLayer.printImagePixelArrayBinary();
        }

        public bool printUnknownPattern()
        {
            return myLayer.printUnknownPattern();
        }

        public bool printDataStructure()
        {
            return myLayer.printDataStructure();
        }

        public int match11()
        {
            return myLayer.match11();
        }
        public List<XYScore> match11_List(int x1, int y1, int x2, int y2, int x_increment, int y_increment, int Window_W, int Window_H)
        {
            return myLayer.match11_List( x1,  y1,  x2,  y2,  x_increment,  y_increment,  Window_W,  Window_H);
        }
         public List<XYScore> match11_List()
        {
            return myLayer.match11_List();
        }
        public Bitmap getSegment()
        {
            return myLayer.getSegment();
        }

        public int[] getArray()
        {
            return myLayer.getArray();
        }

        public int getX()
        {
            return myLayer.getX();
        }

        public int getY()
        {
            return myLayer.getY();
        }

        public int getW()
        {
            return myLayer.getW();
        }

        public int getH()
        {
            return myLayer.getH();
        }

        /// <summary>
        /// Returns the training array itself, not a copy, so any change the caller makes shows up
        /// in later matches.
        /// </summary>
        public PixelDataStructure[] getTrainDataStructure()
        {
            return myLayer.ixmeTorSegmentFilterTrain.trainDataStructure;
        }
    }
    /// <summary>
    /// Covers only part of IxmeTorSegmentFilter. Code that holds just this interface cannot reach
    /// match11_List, cutPattern or the print methods.
    /// </summary>
    public interface I_IxmeTorSegmentFilter
    {
        bool train(string[] inputFiles);

        bool setImage(string fileName);

        int match11();

        Bitmap getSegment();

        int[] getArray();

        int getX();

        int getY();

        int getW();

        int getH();
    }
    /// <summary>
    /// setData supplies the inputs. theFilter and secondaryscore keep the outcome of the last count
    /// run until the next one.
    /// </summary>
    internal class IxmeTorSegmentFilterMatch : IxmeTorSegmentFilterMatchLow
    {
        /// <summary>
        /// secondaryscore adds up, over each sample tried, count*10/NumberOfbadSpots, or the raw
        /// count when NumberOfbadSpots is not positive. theFilter is the index of the sample that
        /// was accepted.
        /// </summary>
        public int secondaryscore, theFilter;

        List<XYScore> xyscoreListMultiple, xyscoreListTemp;

        public IxmeTorSegmentFilterMatch()
        {

        }

        /// <summary>
        /// Stores the references exactly as passed, without copying the arrays, and always returns
        /// true.
        /// </summary>
        public bool setData(PixelDataStructure unknownDataStructure1, PixelDataStructure[] sampleDataStructure1, int[] aImgOriginal1,
            int[] xArray1, int[] yArray1, int W1, int H1, int sum1)
        {
            unknownDataStructure = unknownDataStructure1;
            sampleDataStructure = sampleDataStructure1;
            aImgOriginal = aImgOriginal1;
            xArray = xArray1;
            yArray = yArray1;
            W = W1;
            H = H1;
            sum = sum1;
            return true;
        }

        /// <summary>
        /// Clears message and secondaryscore so results from an earlier run do not mix in. Any
        /// exception is appended to message as text and reported as -1.
        /// </summary>
        public int match11_returnCount()
        {
            try
            {
                message = "";
                secondaryscore = 0;
                return match11(sampleDataStructure, unknownDataStructure);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return -1;
            }
        }

        /// <summary>
        /// Matches only the first sample. A null or empty training array throws inside the try and
        /// yields null.
        /// </summary>
        public List<XYScore> match11_x_y_w_h_Percent_SingleSample()
        {
            try
            {
                message = "";
                secondaryscore = 0;
                xyscoreList = new List<XYScore>();
                return match11_x_y_w_h_Percent(sampleDataStructure[0], unknownDataStructure,0);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Clears message but not secondaryscore, which only the count path uses. An exception is
        /// appended to message and gives null.
        /// </summary>
        public List<XYScore> match11_x_y_w_h_Percent_MultipleSample()
        {
            try
            {
                message = "";
                xyscoreList = new List<XYScore>();
                return match11_Mutiple(sampleDataStructure, unknownDataStructure);
            }
            catch (Exception e)
            {
                appendText(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Tries the samples in array order and stops at the first one whose hit count reaches its
        /// NumberOfbadSpots. An empty array skips the loop and returns 0.
        /// </summary>
        private int match11(PixelDataStructure[] sample, PixelDataStructure unknown)
        {
            if (sample == null)
            {
                appendLine("Please train!");
                return -1;
            }
            // try each sample
            theFilter = 0;
            for (int i = 0; i < sample.Length; i++)
            {
                // Scans the unknown structure stored by setData. A -1 from any sample ends the
                // whole run with -1.
                int secondary = match11(sample[i], unknownDataStructure);
                if (secondary == -1)
                    return -1;
                appendLine("Filter: " + i + " results = " + secondary + " vs " + sample[i].NumberOfbadSpots);
                // Example: 3 hits against 6 bad spots adds 3*10/6 = 5, with integer division.
                if (sample[i].NumberOfbadSpots > 0)
                    secondaryscore += secondary * 10 / sample[i].NumberOfbadSpots;
                else
                    secondaryscore += secondary;
                // A sample with zero or negative NumberOfbadSpots is always accepted, even with 0
                // hits. That returns 0, the same value as no match, but it sets theFilter.
                if (secondary >= sample[i].NumberOfbadSpots)
                {
                    theFilter = i;
                    return secondary;
                }
            }

            // none matches
            return 0;
        }

        /// <summary>
        /// Collects the hits from every sample into one fresh list. Null or empty training gives
        /// null with a "Please train!" line. Otherwise the result is a list, which may be empty.
        /// </summary>
        public List<XYScore> match11_Mutiple(PixelDataStructure[] sample, PixelDataStructure unknown)
        {
            xyscoreListMultiple = new List<XYScore>();
            if (sample == null)
            {
                appendLine("Please train!");
                return null;
            }
            if (sample.Length == 0)
            {
                appendLine("Please train!");
                return null;
            }
            // try each sample
            theFilter = 0;
            for (int i = 0; i < sample.Length; i++)
            {
                xyscoreListTemp = null;
                // Passes i so each hit can be traced back to the sample that produced it.
                xyscoreListTemp = match11_x_y_w_h_Percent(sample[i], unknownDataStructure,i);
                if (xyscoreListTemp!=null)
                {
                    if (xyscoreListTemp.Count > 0)
                    {
                        appendLine("Filter: " + i + " Number of matches  = " + xyscoreListTemp.Count);
                        // Hits are appended in sample order and, within each sample, in the order
                        // they were returned. Nothing here sorts them.
                        for(int j=0; j<xyscoreListTemp.Count;j++)
                            xyscoreListMultiple.Add(xyscoreListTemp[j]);
                    }
                }
            }
            return xyscoreListMultiple;
        }

        /// <summary>
        /// Slides the sample window over the unknown structure in steps of increament, inside the
        /// cut margins. It counts the positions whose normalised score reaches the sample's
        /// threshold and returns -1 if any input or its data is null.
        /// </summary>
        private int match11(PixelDataStructure sample, PixelDataStructure unknown)
        {
            if (unknown == null)
                return -1;
            if (unknown.data == null)
                return -1;
            if (sample == null)
                return -1;
            if (sample.data == null)
                return -1;

            currentBlock = null;
            sampleBlock1 = null;
            sampleBlock0 = null;

            // The one and zero blocks are built once per sample and reused at every window
            // position.
            sampleBlock1 = dalteviaMatchingObject.getSampleBlockOne(sample);
            sampleBlock0 = dalteviaMatchingObject.getSampleBlockZero(sample);

            if (canPrint)
            {
                appendLine(unknown.H + " " + sample.H);
                appendLine(unknown.W + " " + sample.W);
            }

            int numberOfmatches = 0;
            // The scan runs while the window still fits with the right and bottom cut margins, the
            // last fitting place included; an increament of zero or less never advances and the
            // loop does not end.
            for (int j = y1_cut; j <= unknown.H - sample.H - y2_cut; j += increament)
            {
                // i and j are the window's top-left corner. With unknown.W 100, sample.W 20,
                // x1_cut 0, x2_cut 10 and increament 5, i takes the values 0, 5, …, 70.
                for (int i = x1_cut; i <= unknown.W - sample.W - x2_cut; i += increament)
                {
                    currentBlock = dalteviaMatchingObject.getCurrentBlock(sample, i, j, unknown);

                    int currentsum = dalteviaMatchingObject.getSum(currentBlock);

                    // A window whose sum is more than twice the sample's S is skipped before the
                    // costlier block matching.
                    if (currentsum > (2 * sample.S))
                    {
                        if (canPrint)
                            appendText("0");
                        continue;
                    }
                    // Gives a second upper limit as a percentage of the window area. A 20x10
                    // sample with ignorePercent 30 gives 20*10*30/100 = 60, so windows summing
                    // above 60 are skipped.
                    int ignore = sample.W * sample.H * ignorePercent / 100;

                    if (currentsum > ignore)
                    {
                        if (canPrint)
                            appendText("0");
                        continue;
                    }

                    int matchScore1 = dalteviaMatchingObject.match11(sampleBlock1, currentBlock);

                    int matchScore0 = dalteviaMatchingObject.match11(sampleBlock0, currentBlock);

                    // Misses are clamped at zero, so a match count larger than the block length
                    // cannot become a negative penalty.
                    int missScore1 = sampleBlock1.Length - matchScore1;

                    if (missScore1 < 0)
                        missScore1 = 0;

                    int missScore0 = sampleBlock0.Length - matchScore0;

                    if (missScore0 < 0)
                        missScore0 = 0;


                    // Matches on the sample's one block and misses on its zero block raise the
                    // score. Matches on the zero block and misses on the one block lower it. The
                    // sample supplies each weight, and the cast truncates toward zero.
                    int weightedScore = (int)(sample.weight_sample1_current1 * matchScore1 - sample.weight_sample0_current1 * matchScore0 - sample.weight_sample1_current0 * missScore1 + sample.weight_sample0_current0 * missScore0);

                    // Normalises the score to a percentage of S; e.g. weightedScore 45 with S 50
                    // gives 90. S of zero throws here, and the caller's catch turns it into -1 or
                    // null.
                    int score = weightedScore * 100 / sample.S;

                    // The threshold is compared with the percentage score, not with the raw
                    // weighted value.
                    if (score >= sample.threshold)
                        numberOfmatches++;

                    // In print mode, each row of positions is drawn as a grid: "0" for a rejected
                    // or low window and the score for a hit, with a line break after each row.
                    if (canPrint)
                    {
                        if (score >= sample.threshold)
                            appendText(" " + score + " ");
                        else
                            appendText("0");
                    }
                    // Outside print mode, one line with the coordinates and score is written for
                    // each hit.
                    if(!canPrint)
                        if (score >= sample.threshold)
                        {
                            appendText("(i,j), score = " + i + " " + j + " " + score + "\n");
                        }
                }
                if (canPrint)
                    appendLine("");
            }
            // The final count is added to message whether or not print mode is on.
            appendLine("" + numberOfmatches);
            return numberOfmatches;
        }

        public Bitmap getSegment()
        {
            return null;
        }

        public int[] getArray()
        {
            return null;
        }

        public int getX()
        {
            return 0;
        }

        public int getY()
        {
            return 0;
        }

        public int getW()
        {
            return 0;
        }

        public int getH()
        {
            return 0;
        }
    }

}
