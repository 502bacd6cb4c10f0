using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.IxmeTorSingleManualSegment;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.IxmeTorSegmentFilter;

namespace Peldador.TransApplet80.IxmeTorSegment1
{
    /// <summary>
    /// Holds shared state: two separate segmenters, one for the source and one for the key, plus
    /// the filters and the result set.
    /// </summary>
    class IxmeTorSegment1LayerData
    {
        internal string[] sampleTextFiles = null;

        internal int[] default_X_Array = null;
        internal int[] default_Y_Array = null;
        internal int[] default_W_Array = null;
        internal int[] default_H_Array = null;

        internal IxmeTorSingleManualSegment.IxmeTorSingleManualSegment ixmeTorSingleManualSegment_source = null;
        internal IxmeTorSingleManualSegment.IxmeTorSingleManualSegment ixmeTorSingleManualSegment_key = null;
        internal bool ixmeTorSingleManualSegment_Initialization = false;

        private RichTextBox richTextBox1 = null;
        internal bool canPrint = false;

        internal ImageSignatureFilter80.ImageSignatureFilter sigFilter = null;

        internal NeuralFilter nnf = null;
        internal Results_1N results_1N = null;
        internal Results_1N temp_1N = null;
        internal Helper80.Helper80 h80 = null;

        internal Overlap ov = new Overlap();

        internal PictureBox pictureBox1 = null;

        public IxmeTorSegment1LayerData(RichTextBox r, string[] sampleTextFiles1)
        {
            richTextBox1 = r;
            sampleTextFiles = sampleTextFiles1;

            h80 = new Helper80.Helper80(richTextBox1);

           ixmeTorSingleManualSegment_source = new IxmeTorSingleManualSegment.IxmeTorSingleManualSegment();
           ixmeTorSingleManualSegment_key = new IxmeTorSingleManualSegment.IxmeTorSingleManualSegment();

            // Both segmenters load the same sample files. The key segmenter is configured only if
            // the source one succeeds, and the flag reflects the last step attempted.
            ixmeTorSingleManualSegment_Initialization = ixmeTorSingleManualSegment_source.setSampleDataStructure(sampleTextFiles1);
            if (!ixmeTorSingleManualSegment_Initialization)
            {
                appendText(ixmeTorSingleManualSegment_source.getMessage());
            }
            else
            {
                appendText(sampleTextFiles1.Length + " patterns.\n");

                // canPrint is always false at this point, so the diagnostic dump never runs during
                // construction.
                if (canPrint)
                {
                    bool bTemp = ixmeTorSingleManualSegment_source.printSampleDataStructure(0);
                    appendText(ixmeTorSingleManualSegment_source.getMessage());
                    appendText("\n");
                    bTemp = ixmeTorSingleManualSegment_source.printSampleDataStructure(1);
                    appendText(ixmeTorSingleManualSegment_source.getMessage());
                }

                ixmeTorSingleManualSegment_Initialization = ixmeTorSingleManualSegment_key.setSampleDataStructure(sampleTextFiles1);
                if (!ixmeTorSingleManualSegment_Initialization)
                {
                    appendText(ixmeTorSingleManualSegment_key.getMessage());
                }
                else
                {
                    appendText(sampleTextFiles1.Length + " patterns.\n");

                    if (canPrint)
                    {
                        bool bTemp = ixmeTorSingleManualSegment_key.printSampleDataStructure(0);
                        appendText(ixmeTorSingleManualSegment_key.getMessage());
                        appendText("\n");
                        bTemp = ixmeTorSingleManualSegment_key.printSampleDataStructure(1);
                        appendText(ixmeTorSingleManualSegment_key.getMessage());
                    }
                }
            }
        }

        public void appendText(string s)
        {
            h80.appendText(s);
        }
    }
    
    /// <summary>
    /// Segments the source and key images, crops regions, takes signatures through JPEG temp files
    /// under softwareDir\temp, and accumulates positive neural-filter matches.
    /// </summary>
    class IxmeTorSegment1LayerLow: IxmeTorSegment1LayerData
    {
        internal string[] sArray;

        internal Bitmap bTemp = null;
        private List<Rectangle> resultRectangle = null;
        private List<int> resultScore = null;
        internal Bitmap sArrayImage = null;

        internal int[] xArray = null;
        internal int[] yArray = null;
        internal int[] wArray = null;
        internal int[] hArray = null;

        internal int[] xArray_key = null;
        internal int[] yArray_key = null;
        internal int[] wArray_key = null;
        internal int[] hArray_key = null;

        internal ImageSignature80.ImageSignature80 sig1 = null;
        internal ImageSignature80.ImageSignature80 sig2 = null;

        /// <summary>
        /// Temp files are written to a temp folder under the application's start-up directory.
        /// keySignature checks that this folder exists.
        /// </summary>
        internal string softwareDir = Application.StartupPath + '\\';

        internal List<XYScore> tempList = null;
        internal List<XYScore> tempList_Key = null;

        private int tempFileCount = 0;

        private Graphics g = null;

        public IxmeTorSegment1LayerLow(RichTextBox r, string[] sampleTextFiles1):
            base(r, sampleTextFiles1)
        {
        }

        internal bool useDefaulArrays_Source()
        {
            return true;
        }

        /// <summary>
        /// Builds sig1 from the whole key image. It returns false, leaving sig1 unchanged, when the
        /// filter, the temp folder or the image is missing.
        /// </summary>
        internal bool keySignature(Bitmap bKey)
        {
            if (sigFilter == null)
            {
                appendText("Please set the Signature filter!\n");
                return false;
            }

            bTemp = null;
            string fileName = "";
            try
            {
                int mode = 0;

                // mode is always 0 here, so the file round-trip branch is the one that runs.
                if (mode == 0)
                {
                    fileName = getKeyString();

                    if (!Directory.Exists(softwareDir + "temp\\"))
                    {
                        appendText("Folder, " + fileName + " does not exist!\n");

                        return false;
                    }
                    if (canPrint) appendText("Save to " + fileName + "\n");

                    if (bKey == null)
                    {
                        appendText("Key image is invalid!\n");
                        return false;
                    }

                    // This busy-waits until the clock reaches a second with no existing key file,
                    // so an older key is never overwritten.
                    while (File.Exists(fileName))
                    {
                        fileName = getKeyString();
                    }

                    // The key is written to disk as JPEG and read back, so the signature is taken
                    // from the recompressed image, just as source regions are in
                    // getCurrentSignaturesLarge.
                    bKey.Save(fileName, ImageFormat.Jpeg);

                    // sig1 must be set before any matching, because
                    // matchCurrentSegment_NeuralFilter and loopResult both compare against it.
                    using (Bitmap savedKey = new Bitmap(fileName))
                        sig1 = sigFilter.getSignature(savedKey, "key", "key", "key", 0, 0, 0, 0);
                }
                else if (mode == 1)
                {
                    sig1 = sigFilter.getSignature(new Bitmap(bKey), "key", "key", "key", 0, 0, 0, 0);
                }

                if (canPrint)
                {
                    appendText(sig1.toString() + "\n");
                }

                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n" + fileName + "\n");

                return false;
            }
        }

        private string getKeyString()
        {
            // The name only has second resolution, so two keys saved within the same second get
            // the same name. The caller loops until it finds a name that does not exist.
            string file = softwareDir + "temp\\key_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + ".jpg";
            return file;
        }

        internal bool loopInit(int i)
        {
            // The progress box is cleared every tenth iteration, starting at i = 0, which keeps
            // the log short.
            if (i % 10 == 0) h80.setText("");
            return true;
        }

        /// <summary>
        /// Crops region i from bSource, shows it in p, and builds sig2 from it. It returns false on
        /// any exception, including an index outside the region arrays.
        /// </summary>
        internal bool getCurrentSignaturesLarge(int i, PictureBox p, Bitmap bSource)
        {
            try
            {
                sig2 = null;
                sArrayImage = null;

                int x = xArray[i];
                int y = yArray[i];
                int w = wArray[i];
                int h = hArray[i];

                if (canPrint)
                {
                    appendText(" " + x + "   " + y + "   " + w + "   " + h + "\n");
                }

                getCurrentImage(i, x, y, w, h, bSource);
                // sArrayImage was cleared above, so a null here means no crop was produced for
                // index i.
                if (sArrayImage == null) return false;


                p.Image = null;
                // The picture box gets a clone so that it never shares the bitmap that is saved
                // and reassigned later.
                p.Image = (Bitmap)sArrayImage.Clone();


                string file = getTempString(i);
                sArrayImage.Save(file, ImageFormat.Jpeg);

                // The region count and the index are passed as the signature's identifying
                // strings.
                using (Bitmap savedImage = new Bitmap(file))
                    sig2 = sigFilter.getSignature(savedImage, xArray.Length + "", i + "", i + "", 0, 0, 0, 0);

                if (canPrint)
                {
                    appendText(sig1.toString() + "\n");
                    appendText(sig2.toString() + "\n");
                }

                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }

        private string getTempString(int i)
        {
            // The counter cycles through 1..9 and then 0, so at most ten temp files are reused in
            // turn. A file written eleven calls earlier is overwritten.
            tempFileCount = (tempFileCount + 1) % 10;
            string file = softwareDir + "temp\\temp_" + tempFileCount + ".jpg";
            return file;
        }

        private bool getCurrentImage(int index, int xStart, int yStart, int xLength, int yLength, Bitmap bSource)
        {
            // A region covering the whole image is cloned instead of redrawn.
            if (xLength == bSource.Width && yLength == bSource.Height)
            {
                sArrayImage = (Bitmap)bSource.Clone();
                return true;
            }

            if (canPrint)
            {
                appendText(" " + xStart + "   " + yStart + "   " + xLength + "   " + yLength + "\n");
            }

            sArrayImage = new Bitmap(xLength, yLength);
            g = Graphics.FromImage(sArrayImage);
            if (g == null)
            {
                appendText("Graphics fails!\n");
                return false;
            }

            Rectangle r1 = new Rectangle(0, 0, xLength, yLength);
            // Source rectangle in bSource pixels. DrawImage copies it one-to-one into r1 at the
            // origin of the new bitmap, so the crop has the same size as the region.
            Rectangle r2 = new Rectangle(xStart, yStart, xLength, yLength);
            g.DrawImage(bSource, r1, r2, GraphicsUnit.Pixel);
            g.Dispose();

            return true;
        }

        /// <summary>
        /// Requires sig1 (from keySignature) and sig2 (from getCurrentSignaturesLarge for the same
        /// i). The result goes into temp_1N, which loopResult reads.
        /// </summary>
        internal bool matchCurrentSegment_NeuralFilter(int i)
        {
            nnf.setSignatureType(1);
            temp_1N = nnf.findMatch11(sig2, sig1);

            return true;
        }

        internal bool loopResult(int i, string ID, string path, string name)
        {
            // The first score from the 1:1 match is parsed as an integer. Int32.Parse throws if
            // the score is not numeric.
            int score = Int32.Parse(temp_1N.getScore(0));

            // Only positive scores are recorded. Each add call appends one entry, so all the
            // parallel result lists keep the same length.
            if (score > 0)
            {
                results_1N.addScore(score + "");
                results_1N.addX(xArray[i] + "");
                results_1N.addY(yArray[i] + "");
                results_1N.addW(wArray[i] + "");
                results_1N.addH(hArray[i] + "");
                // Region index i is appended to the image ID to tell apart regions of the same
                // image.
                results_1N.addImageID(ID + "_" + i);
                results_1N.addImagePath(path);
                results_1N.addImageName(name);
                results_1N.addR("0");
                results_1N.addKey0("key0");
                results_1N.addKey1("key1");
                results_1N.addKey2("key2");
                results_1N.addKey3("key3");
                results_1N.addKey4("key4");
                results_1N.addKey5("key5");
                results_1N.addKey6("key6");
                results_1N.addKey7("key7");
                results_1N.addKey8("key8");
                results_1N.addKey9("key9");
            }


            return true;
        }

        internal bool init_IxmeTor_source(Bitmap bTrain)
        {
            // Setting the image and processing it must run in this order. Each step reports
            // through the segmenter's message, and a failure stops the method before any arrays
            // are replaced.
            try
            {
                bool bGray = false;

                bGray = ixmeTorSingleManualSegment_source.setImage(bTrain);
                if (!bGray)
                {
                    appendText(ixmeTorSingleManualSegment_source.getMessage());
                    return false;
                }

                if (canPrint)
                {
                    bGray = ixmeTorSingleManualSegment_source.printImagePixelArray();
                    appendText(ixmeTorSingleManualSegment_source.getMessage());
                }

                bGray = ixmeTorSingleManualSegment_source.process();
                if (!bGray)
                {
                    appendText(ixmeTorSingleManualSegment_source.getMessage() + "\n");
                    return false;
                }

                appendText(ixmeTorSingleManualSegment_source.getMessage() + "\n");

                tempList = ixmeTorSingleManualSegment_source.getList();
                // The sort uses XYScore's own ordering, and that ordering decides which ten
                // segments are kept.
                tempList.Sort();

                // Only the first ten segments after sorting are used, so every later loop index
                // must stay below xArray.Length, which is at most 10 and is 0 when segmentation
                // returns no segments.
                int xLength = Math.Min(10, tempList.Count);
                xArray = new int[xLength];
                yArray = new int[xLength];
                wArray = new int[xLength];
                hArray = new int[xLength];

                for (int i = 0; i < xLength; i++)
                {
                    // Segment coordinates are on a 200-unit grid and are scaled to source pixels
                    // here; e.g. x = 50 on a 400-pixel-wide image gives 50 * 400 / 200 = 100.
                    // Multiplying before dividing keeps precision, and the integer division
                    // truncates.
                    xArray[i] = tempList[i].x * bTrain.Width / IxmeTorFilter.IxmeTorFilter.Size;
                    yArray[i] = tempList[i].y * bTrain.Height / IxmeTorFilter.IxmeTorFilter.Size;
                    wArray[i] = tempList[i].w * bTrain.Width / IxmeTorFilter.IxmeTorFilter.Size;
                    hArray[i] = tempList[i].h * bTrain.Height / IxmeTorFilter.IxmeTorFilter.Size;

                    if (canPrint)
                    {
                        appendText(" " + xArray[i] + " " + yArray[i] + " " + wArray[i] + " " + hArray[i] + "\n");
                    }
                }

                // A fresh result set is created for each new segmentation, so earlier matches are
                // discarded.
                results_1N = new Results_1N();

                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }

        internal bool init_IxmeTor_Key(Bitmap bTrain)
        {
            try
            {
                bool bGray = false;

                bGray = ixmeTorSingleManualSegment_key.setImage(bTrain);
                if (!bGray)
                {
                    appendText(ixmeTorSingleManualSegment_key.getMessage());
                    return false;
                }

                if (canPrint)
                {
                    bGray = ixmeTorSingleManualSegment_key.printImagePixelArray();
                    appendText(ixmeTorSingleManualSegment_key.getMessage());
                }

                bGray = ixmeTorSingleManualSegment_key.process();
                if (!bGray)
                {
                    appendText(ixmeTorSingleManualSegment_key.getMessage() + "\n");
                    return false;
                }

                appendText(ixmeTorSingleManualSegment_key.getMessage() + "\n");

                tempList_Key = ixmeTorSingleManualSegment_key.getList();
                tempList_Key.Sort();

                int xLength = Math.Min(10, tempList_Key.Count);
                xArray_key = new int[xLength];
                yArray_key = new int[xLength];
                wArray_key = new int[xLength];
                hArray_key = new int[xLength];

                for (int i = 0; i < xLength; i++)
                {
                    xArray_key[i] = tempList_Key[i].x * bTrain.Width / IxmeTorFilter.IxmeTorFilter.Size;
                    yArray_key[i] = tempList_Key[i].y * bTrain.Height / IxmeTorFilter.IxmeTorFilter.Size;
                    wArray_key[i] = tempList_Key[i].w * bTrain.Width / IxmeTorFilter.IxmeTorFilter.Size;
                    hArray_key[i] = tempList_Key[i].h * bTrain.Height / IxmeTorFilter.IxmeTorFilter.Size;

                    if (canPrint)
                    {
                        appendText(" " + xArray_key[i] + " " + yArray_key[i] + " " + wArray_key[i] + " " + hArray_key[i] + "\n");
                    }
                }


                // Key initialisation also resets results_1N. Calling it after
                // init_IxmeTor_source wipes the source run's results.
                results_1N = new Results_1N();

                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same as the whole-image overload, but takes the signature from the sub-rectangle (x, y,
        /// w, h) of bKey.
        /// </summary>
        internal bool keySignature(Bitmap bKey, int x, int y, int w, int h)
        {
            if (sigFilter == null)
            {
                appendText("Please set the Signature filter!\n");
                return false;
            }

            bTemp = null;
            string fileName = "";
            try
            {
                int mode = 0;

                if (mode == 0)
                {
                    fileName = getKeyString();

                    if (!Directory.Exists(softwareDir + "temp\\"))
                    {
                        appendText("Folder, " + fileName + " does not exist!\n");
                        return false;
                    }
                    if (canPrint) appendText("Save to " + fileName + "\n");

                    if (bKey == null)
                    {
                        appendText("Key image is invalid!\n");
                        return false;
                    }

                    while (File.Exists(fileName))
                    {
                        fileName = getKeyString();
                    }

                    // The key sub-rectangle is cropped into sArrayImage, the same field source
                    // crops use. Any source crop held there is replaced.
                    getCurrentImageKey(x, y, w, h, bKey);
                    sArrayImage.Save(fileName, ImageFormat.Jpeg);

                    using (Bitmap savedKey = new Bitmap(fileName))
                        sig1 = sigFilter.getSignature(savedKey, "key", "key", "key", 0, 0, 0, 0);
                }
                else if (mode == 1)
                {
                    sig1 = sigFilter.getSignature(new Bitmap(bKey), "key", "key", "key", x, y, w, h);
                }

                if (canPrint)
                {
                    appendText(sig1.toString() + "\n");
                }

                return true;
            }
            catch (Exception e)
            {
                appendText(e.ToString() + "\n" + fileName + "\n");

                return false;
            }
        }

        internal bool getCurrentImageKey(int xStart, int yStart, int xLength, int yLength, Bitmap bKey)
        {
            if (xLength == bKey.Width && yLength == bKey.Height)
            {
                sArrayImage = (Bitmap)bKey.Clone();
                return true;
            }

            if (canPrint)
            {
                appendText(" " + xStart + "   " + yStart + "   " + xLength + "   " + yLength + "\n");
            }

            sArrayImage = null;
            sArrayImage = new Bitmap(xLength, yLength);
            g = Graphics.FromImage(sArrayImage);
            if (g == null)
            {
                appendText("Graphics fails!\n");
                return false;
            }

            Rectangle r1 = new Rectangle(0, 0, xLength, yLength);
            Rectangle r2 = new Rectangle(xStart, yStart, xLength, yLength);
            g.DrawImage(bKey, r1, r2, GraphicsUnit.Pixel);
            g.Dispose();

            return true;
        }
    }
}
