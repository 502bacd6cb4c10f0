/*
 * Finds matches for a key image. The public CalsaVo copies its current settings into one
 * CalsaVoLayer, which cuts a segment out of the image, turns that segment into a signature and
 * asks a neural filter for 1:N matches. The raw matches are copied into a fresh result set. When
 * more than one match is left, a greedy pass drops any match whose box overlaps a kept box of the
 * same image name by more than 60 percent, as measured by Overlap. The three layer classes form
 * one inheritance chain that shares a single set of fields, so each step reads what the step
 * before it left there. Each failed step makes the match return null, most of them after writing a
 * message to the RichTextBox.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.IO;

using Peldador.TransApplet80.IxmeTorSegment1;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.IxmeTor
{
    /// <summary>
    /// Exposes only the matching call that passes the two data files to the neural filter; the
    /// other match method is reachable only through the CalsaVo class itself.
    /// </summary>
    internal interface I_CalsaVo 
    {
        Results_1N match1N_noPreLoadLib(Bitmap b);
    }

    #region class CalsaVoLayerData
    /// <summary>
    /// Shared state for the layers. Fields are set from the CalsaVo facade and read by the
    /// matching code.
    /// </summary>
    class CalsaVoLayerData
    {
        /// <summary>
        /// Output target handed to Helper80, through which every message in these classes is
        /// written.
        /// </summary>
        RichTextBox richTextBox1 = null;

        /// <summary>
        /// Segmenter that must be set before matching; if it is still null, the call on it throws,
        /// and the match method catches this and returns null.
        /// </summary>
        internal IxmeTorSegment1.IxmeTorSegment1 ixmeTorSegment1 = null;

        internal ImageSignatureFilter sigFilter = null;
        internal NeuralFilter nnf = null;

        /// <summary>
        /// Final result set that the match methods return; it is rebuilt from scratch by loopResult
        /// and again by getRidOffOverlaps.
        /// </summary>
        internal Results_1N results_1N = null;
        /// <summary>
        /// Raw output of the neural filter, which loopResult reads.
        /// </summary>
        internal Results_1N temp_1N = null;   //temp results

        internal Helper80.Helper80 h80 = null;

        /// <summary>
        /// Startup folder with a trailing backslash; keySignature0 needs a temp subfolder under it.
        /// </summary>
        internal string softwareDir = Application.StartupPath + '\\';
        internal PictureBox pictureBox1 = null;

        /// <summary>
        /// When true, signatures and every overlap comparison are also logged, which can be
        /// verbose.
        /// </summary>
        internal bool canPrint = false;

        /// <summary>
        /// Data file paths, set only through the CalsaVo setters after a file-exists check, and
        /// passed to the filter by match1N_noPreLoadLib.
        /// </summary>
        internal string a1_File = "";
        internal string c1_File = "";

        /// <summary>
        /// One shared Overlap whose box state is overwritten on every comparison, so it holds
        /// nothing between pairs.
        /// </summary>
        internal Overlap ov = new Overlap();

        public CalsaVoLayerData(RichTextBox r)
        {
            richTextBox1 = r;
            h80 = new Helper80.Helper80(richTextBox1);
        }
        public void appendText(string s)
        {
            h80.appendText(s);
        }

    }

    #endregion class CalsaVoLayerData

    #region class CalsaVoLayerLow
    class CalsaVoLayerLow : CalsaVoLayerData
    {
        /// <summary>
        /// Signature produced by the last successful keySignature call; the match methods read it
        /// right after that call succeeds.
        /// </summary>
        internal ImageSignature80.ImageSignature80 sig1 = null;

        /// <summary>
        /// Copied from the CalsaVo fields before each match; theName is passed twice to
        /// getSignature.
        /// </summary>
        public string abspath = "";
        public string theName = "";
        public string thePath = "";

        private Bitmap bTemp = null;
        /// <summary>
        /// aJpg is disposed by its using block. bJpg outlives the method and is disposed at the
        /// start of the next keySignature0 call.
        /// </summary>
        private Bitmap aJpg = null;
        private Bitmap bJpg = null;

        public CalsaVoLayerLow(System.Windows.Forms.RichTextBox r) : base(r) { }

        #region methods

        /// <summary>
        /// Picks how the signature is built from thisCode: 1 uses the given region, and 0 or any
        /// other value goes through the JPEG round trip, which ignores x, y, w and h.
        /// </summary>
        internal bool keySignature(Bitmap bKey, int x, int y, int w, int h, int thisCode)
        {
            if (thisCode == 0)
            {
                return keySignature0(bKey);
            }
            else if (thisCode == 1)
            {
                return keySignature1(bKey, x, y, w, h, thisCode);
            }
            else
            {
                return keySignature0(bKey);
            }
        }
        /// <summary>
        /// Builds the signature directly from the bitmap and the region passed in, with no file on
        /// disk.
        /// </summary>
        internal bool keySignature1(Bitmap bKey, int x, int y, int w, int h, int thisCode)
        {
            if (sigFilter == null)
            {
                appendText("Please set the Signature filter!\n");
                return false;
            }
            else
            {
                try
                {
                    // A throw from the filter is caught below, logged and turned into false,
                    // leaving sig1 as it was before the call.
                    sig1 = sigFilter.getSignature(bKey, thePath, theName, theName, x, y, w, h);
                    if (canPrint == true)
                    {
                        appendText(sig1.toString() + "\n");
                    }
                    return true;
                }
                catch(Exception e1)
                {
                    appendText(e1.ToString() + "\n");
                    return false;
                }
            }
        }
        /// <summary>
        /// Builds the signature from the key image after it has been saved as JPEG and read back,
        /// so the filter sees the JPEG-compressed pixels rather than the in-memory ones.
        /// </summary>
        internal bool keySignature0(Bitmap bKey)
        {
            string s = "";

            if (sigFilter == null)
            {
                appendText("Please set the Signature filter!\n");
                return false;
            }
            else
            {
                // The file path s is reset before the try so that the catch block can log
                // whichever path was reached.
                bTemp = null;
                s = "";
                try
                {
                    s = getKeyString();
                    // Only the temp folder is checked here; the message prints the full file path
                    // held in s.
                    if (!Directory.Exists(softwareDir + "temp\\"))
                    {
                        appendText("Folder, " + s + " does not exist!\n");
                        return false;
                    }
                    if (canPrint == true) appendText("Save to " + s + "\n");

                    if (bKey == null)
                    {
                        appendText("Key image is invalid!\n");
                        return false;
                    }

                    // The name holds hour, minute, second and a number from 0 to 99, so two calls
                    // in the same second can collide; this loop keeps drawing names until it finds
                    // one that is not on disk.
                    while (File.Exists(s))
                    {
                        s = getKeyString();
                    }
                    // Each call leaves a new JPEG in the temp folder; nothing here deletes it.
                    bKey.Save(s, System.Drawing.Imaging.ImageFormat.Jpeg);
                    System.Threading.Thread.Sleep(500);  // wait here half second

                    aJpg = null;
                    bJpg?.Dispose();
                    bJpg = null;
                    // A Bitmap opened from a file keeps that file locked, so a copy is taken and
                    // the file-backed image is disposed when the block ends.
                    using (aJpg = new Bitmap(s))  //jpg
                    {
                        bJpg = new Bitmap(aJpg);
                    }
      
                    // The zero region is passed because keySignature0 has no region of its own.
                    sig1 = sigFilter.getSignature(bJpg, thePath, theName, theName, 0, 0, 0, 0);

                    if (canPrint == true) 
                    {
                        appendText(sig1.toString() + "\n");
                    }

                    return true;
                }
                catch(Exception e1)
                {
                    appendText(e1.ToString() + "\n" + s + "\n");
                    return false;
                }
            }
        }

        private string getKeyString()
        {
            Random r = new Random();
            string s;

            // Example: at 14:05:09 with a draw of 42, this gives temp\key_14_5_9_42.jpg; the parts
            // are not zero-padded.
            s = softwareDir + "temp\\key_" + DateTime.Now.Hour + "_" + DateTime.Now.Minute + "_" + DateTime.Now.Second + "_" + r.Next(0,100) + ".jpg";

            return s;
        }

        #endregion methods
    }

    #endregion class CalsaVoLayerLow

    #region class CalsaVoLayer

    class CalsaVoLayer : CalsaVoLayerLow
    {
        /// <summary>
        /// Segment from the last match. It stays assigned to pictureBox1.Image after the method
        /// returns, so it is not disposed here.
        /// </summary>
        private Bitmap bSegment = null;
        /// <summary>
        /// Sorted copy of results_1N used while getRidOffOverlaps rebuilds the set.
        /// </summary>
        internal Results_1N tempSort = null;

        public CalsaVoLayer(System.Windows.Forms.RichTextBox r) : base(r) { }

        #region methods

        /// <summary>
        /// Steps in order: segment the input, show the segment, build a signature with code 0,
        /// query the filter with the two data files, copy the results, then drop overlapping boxes
        /// when there are at least two. Any exception is logged and returns null.
        /// </summary>
        public Results_1N match1N_noPreLoadLib(Bitmap bInput)
        {
            try
            {
                if (nnf == null)
                {
                    appendText("0. No NeuralFilter Filter!\n");
                    return null;
                }

                bSegment = null;
                // Each match segments the input again; no state from the previous segment is
                // reused.
                bSegment = ixmeTorSegment1.getImageSegment(bInput);
                if (bSegment == null)
                {
                    appendText("1. Cannot find a segment in the Key Image!!\n");
                    return null; 
                }

                pictureBox1.Image = bSegment;

                int x = 0;
                int y = 0;
                int w = 0;
                int h = 0;

                int thisCode = 0;

                // The clone is what keySignature gets and what is disposed afterwards, so the
                // bitmap shown in pictureBox1 stays valid.
                Bitmap bClone = (Bitmap)bSegment.Clone();
                bool flag = keySignature(
                        bClone,
                        x,
                        y,
                        w,
                        h,
                        thisCode
                    );
                bClone.Dispose();

                if (flag == false)
                {
                    appendText("2. Key signature Fails!\n");
                    return null;
                }
                appendText(sig1.toString() + "\n");

                // Both file paths may still be empty strings if their setters were never called or
                // failed.
                temp_1N = nnf.findMatch1N(sig1, a1_File, c1_File);
                if (temp_1N == null) 
                {
                    appendText("Null Results!\n");
                    return null;
                }

                // A false status returns null without writing a message.
                if (temp_1N.getStatus() == false) { return null; }
                
                loopResult();

                // With zero or one match there is nothing to compare, so the overlap pass is
                // skipped.
                if (results_1N == null) 
                    return results_1N;
                if (results_1N.getNumberOfMatches() == 0) 
                    return results_1N;
                if (results_1N.getNumberOfMatches() == 1) 
                    return results_1N;

                // A later match is dropped only when more than 60 percent of the larger of the two
                // boxes is shared; exactly 60 keeps it.
                int percentCut = 60;

                // A failed overlap pass leaves results_1N half rebuilt, so it gives null.
                flag = getRidOffOverlaps(percentCut);
                if (flag == false) return null;

                return results_1N;
            }
            catch (Exception e1)
            {
                appendText(e1.ToString() + "\n");
                return null;
            }

        }

        /// <summary>
        /// Works the same as match1N_noPreLoadLib, except that the filter is queried with the
        /// signature alone and the two data files are not passed.
        /// </summary>
        public Results_1N match1N_preLoadLib(Bitmap bInput)
        {
            try
            {
                if (nnf == null)
                {
                    appendText("0. No NeuralFilter Filter!\n");
                    return null;
                }

                bSegment = null;
                bSegment = ixmeTorSegment1.getImageSegment(bInput);
                if (bSegment == null)
                {
                    appendText("1. Cannot find a segment in the Key Image!!\n");
                    return null; 
                }

                pictureBox1.Image = bSegment;

                int x = 0;
                int y = 0;
                int w = 0;
                int h = 0;

                int thisCode = 0;

                Bitmap bClone = (Bitmap)bSegment.Clone();
                bool flag = keySignature(
                        bClone,
                        x,
                        y,
                        w,
                        h,
                        thisCode
                    );
                bClone.Dispose();

                if (flag == false)
                {
                    appendText("2. Key signature Fails!\n");
                    return null;
                }
                appendText(sig1.toString() + "\n");

                temp_1N = nnf.findMatch1N(sig1);
                if (temp_1N == null) 
                {
                    appendText("Null Results!\n");
                    return null;
                }

                if (temp_1N.getStatus() == false) { return null; }
                
                loopResult();

                if (results_1N == null) 
                    return results_1N;
                if (results_1N.getNumberOfMatches() == 0) 
                    return results_1N;
                if (results_1N.getNumberOfMatches() == 1) 
                    return results_1N;

                int percentCut = 60;

                flag = getRidOffOverlaps(percentCut);
                if (flag == false) return null;

                return results_1N;
            }
            catch (Exception e1)
            {
                appendText(e1.ToString() + "\n");
                return null;
            }

        }

        /// <summary>
        /// Greedy de-duplication. The first entry in sorted order is always kept, and each later
        /// entry is kept only if no entry already kept has the same image name and an overlap above
        /// percentCut. Example: kept box 0,0,10,10 and candidate 2,0,10,10 in the same image share
        /// 8 by 10, which is 80 percent, so the candidate is dropped. Candidate 5,0,10,10 shares 50
        /// percent and is kept.
        /// </summary>
        private bool getRidOffOverlaps(int percentCut)
        {
            try
            {
                tempSort = null;
                // The sort order comes from sortWithKeys; which entries win depends entirely on
                // that order.
                tempSort = results_1N.sortWithKeys();
                // results_1N is replaced before copying, so an exception after this point leaves
                // it only partly rebuilt.
                results_1N = new Results_1N();

                int i = 0;

                // Seeds the kept set with entry 0; i is still 0, so the key getters below also
                // read entry 0.
                results_1N.addScore(tempSort.getScore(0));
                results_1N.addX(tempSort.getX(0));
                results_1N.addY(tempSort.getY(0));
                results_1N.addW(tempSort.getW(0));
                results_1N.addH(tempSort.getH(0));
                results_1N.addImageID(tempSort.getImageID(0));
                results_1N.addImagePath(tempSort.getImagePath(0));
                results_1N.addImageName(tempSort.getImageName(0));
                results_1N.addR(tempSort.getR(0));
                results_1N.addKey0(tempSort.getKey0(i));
                results_1N.addKey1(tempSort.getKey1(i));
                results_1N.addKey2(tempSort.getKey2(i));
                results_1N.addKey3(tempSort.getKey3(i));
                results_1N.addKey4(tempSort.getKey4(i));
                results_1N.addKey5(tempSort.getKey5(i));
                results_1N.addKey6(tempSort.getKey6(i));
                results_1N.addKey7(tempSort.getKey7(i));
                results_1N.addKey8(tempSort.getKey8(i));
                results_1N.addKey9(tempSort.getKey9(i));

                // Boxes from different image names never remove each other, however they overlap.
                for (i = 1; i < tempSort.getNumberOfMatches(); i++)
                {
                    bool flag = true;
                    for (int j = 0; j < results_1N.getNumberOfMatches(); j++)
                    {
                        if (canPrint == true)
                        {
                            appendText(tempSort.getImageName(i) + " " + results_1N.getImageName(j) + " " + tempSort.getImageName(i).Equals(results_1N.getImageName(j)) + " \n");
                        }

                        // Coordinates are strings here, so the string overload of getPercentage is
                        // used. The empty strings that loopResult puts in place of null values
                        // make int.Parse throw, which ends this method with false.
                        if (tempSort.getImageName(i).Equals(results_1N.getImageName(j)))
                        {
                            int flag1 = ov.getPercentage(
                                tempSort.getX(i), tempSort.getY(i), tempSort.getW(i), tempSort.getH(i),
                                results_1N.getX(j), results_1N.getY(j), results_1N.getW(j), results_1N.getH(j)
                                );
                            // The inner loop keeps going after a rejection, which matters only for
                            // the logging.
                            if (flag1 > percentCut) flag = false;
                            if (canPrint == true)
                            {
                                appendText(tempSort.getX(i) + " " + tempSort.getY(i) + " " + tempSort.getW(i) + " " + tempSort.getH(i) + " " +
                                    results_1N.getX(j) + " " + results_1N.getY(j) + " " + results_1N.getW(j) + " " + results_1N.getH(j) + " "
                                    + flag + " " + flag1 + "\n"
                                    );
                            }
                        }
                    }
                    if (flag == true)
                    {
                        results_1N.addScore(tempSort.getScore(i));
                        results_1N.addX(tempSort.getX(i));
                        results_1N.addY(tempSort.getY(i));
                        results_1N.addW(tempSort.getW(i));
                        results_1N.addH(tempSort.getH(i));
                        results_1N.addImageID(tempSort.getImageID(i));
                        results_1N.addImagePath(tempSort.getImagePath(i));
                        results_1N.addImageName(tempSort.getImageName(i));
                        results_1N.addR(tempSort.getR(i));
                        results_1N.addKey0(tempSort.getKey0(i));
                        results_1N.addKey1(tempSort.getKey1(i));
                        results_1N.addKey2(tempSort.getKey2(i));
                        results_1N.addKey3(tempSort.getKey3(i));
                        results_1N.addKey4(tempSort.getKey4(i));
                        results_1N.addKey5(tempSort.getKey5(i));
                        results_1N.addKey6(tempSort.getKey6(i));
                        results_1N.addKey7(tempSort.getKey7(i));
                        results_1N.addKey8(tempSort.getKey8(i));
                        results_1N.addKey9(tempSort.getKey9(i));
                    }
                }
                return true;
            }
            catch (Exception e1)
            {
                appendText(e1.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Copies every raw match into a new results_1N, putting an empty string in place of a null
        /// score or coordinate. R is set to 0 and the ten keys are set to the fixed strings key0 to
        /// key9. The entries from temp_1N are not kept.
        /// </summary>
        internal bool loopResult()
        {
            results_1N = new Results_1N();

            for (int i = 0; i < temp_1N.getNumberOfMatches(); i++)
            {
                results_1N.addScore(temp_1N.getScore(i) ?? "");
                results_1N.addX(temp_1N.getX(i) ?? "");
                results_1N.addY(temp_1N.getY(i) ?? "");
                results_1N.addW(temp_1N.getW(i) ?? "");
                results_1N.addH(temp_1N.getH(i) ?? "");

                results_1N.addImageID(temp_1N.getImageID(i));
                results_1N.addImagePath(temp_1N.getImagePath(i));
                results_1N.addImageName(temp_1N.getImageName(i));

                // Every copied entry gets these same R and key values, so the key values read
                // later by getRidOffOverlaps carry no per-match information.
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
        #endregion methods
    }

    #endregion class CalsaVoLayer

    /// <summary>
    /// Public entry point. It holds one CalsaVoLayer, which carries the filters, the file paths
    /// and the last results. Before each match it copies the current public fields into that layer,
    /// so changes made between calls take effect on the next call.
    /// </summary>
    public class CalsaVo : I_CalsaVo
    {
        #region member_variables

        /// <summary>
        /// The only layer instance; it keeps the filters, files, last signature and results from
        /// one call to the next.
        /// </summary>
        private CalsaVoLayer hLayer = null;

        /// <summary>
        /// Public settings that are pushed into hLayer at the start of every match call, so changes
        /// made between calls take effect on the next call.
        /// </summary>
        public string abspath = "";
        public string theName = "";
        public string thePath = "";

        public PictureBox pictureBox1 = null;

        #endregion member_variables

        #region methods

        /// <summary>
        /// The RichTextBox is handed down to Helper80 and receives every message.
        /// </summary>
        public CalsaVo(System.Windows.Forms.RichTextBox r)
        {
            hLayer = new CalsaVoLayer(r);
        }

        /// <summary>
        /// Each setter rejects a null or missing input with false and keeps the previous value in
        /// that case.
        /// </summary>
        public bool setImageSignatureFilter(ImageSignatureFilter sigF1)
        {
            if (sigF1 == null) return false;
            else
            {
                hLayer.sigFilter = sigF1;
                return true;
            }
        }
        public bool setNeuralFilter(NeuralFilter nnf1)
        {
            if (nnf1 == null) return false;
            else
            {
                hLayer.nnf = nnf1;
                return true;
            }
        }
        public bool setIxmeTorSegment1(IxmeTorSegment1.IxmeTorSegment1 bns1)
        {
            if (bns1 == null) return false;
            else
            {
                hLayer.ixmeTorSegment1 = bns1;
                return true;
            }
        }
        /// <summary>
        /// Only existence is checked; the content of the file is first read when the filter uses
        /// it.
        /// </summary>
        public bool setA1File(string s)
        {
            if (!File.Exists(s)) return false;
            hLayer.a1_File = s;
            return true;
        }
        public bool setC1File(string s)
        {
            if (!File.Exists(s)) return false;
            hLayer.c1_File = s;
            return true;
        }
        /// <summary>
        /// pictureBox1 must be set before matching; a null one makes the layer throw while showing
        /// the segment, which ends in a null result.
        /// </summary>
        public Results_1N match1N_preLoadLib(Bitmap b)
        {
            hLayer.pictureBox1 = pictureBox1;
            hLayer.abspath = abspath;
            hLayer.theName = theName;
            hLayer.thePath = thePath;

            return hLayer.match1N_preLoadLib(b);
        }
        public Results_1N match1N_noPreLoadLib(Bitmap b)
        {
            hLayer.pictureBox1 = pictureBox1;
            hLayer.abspath = abspath;
            hLayer.theName = theName;
            hLayer.thePath = thePath;

            return hLayer.match1N_noPreLoadLib(b);
        }
        #endregion methods
    }

    #region class Overlap

    /// <summary>
    /// Measures how much two axis-aligned boxes overlap. Each box is stored as its left, right, top
    /// and bottom edges, set by setBox1 and setBox2.
    /// </summary>
    public class Overlap
    {
        /// <summary>
        /// Box 1 spans x1 to x2 horizontally and y1 to y2 vertically.
        /// </summary>
        private int x1 = 0;
        private int x2 = 0;
        private int y1 = 0;
        private int y2 = 0;

        /// <summary>
        /// Box 2 spans a1 to a2 horizontally and b1 to b2 vertically.
        /// </summary>
        private int a1 = 0;
        private int a2 = 0;
        private int b1 = 0;
        private int b2 = 0;

        /// <summary>
        /// Set once the matching box has been stored, and never reset afterwards.
        /// </summary>
        bool flag1 = false;
        bool flag2 = false;

        public Overlap()
        {
        }

        /// <summary>
        /// Negative origin or size is refused with false and leaves the earlier box in place.
        /// </summary>
        public bool setBox1(int xx, int yy, int ww, int hh)
        {
            if (xx < 0) return false;
            if (yy < 0) return false;
            if (ww < 0) return false;
            if (hh < 0) return false;

            x1 = xx;
            // Right and bottom edges are origin plus size, so 3,4,10,5 becomes x 3 to 13 and y 4
            // to 9.
            x2 = xx + ww;
            y1 = yy;
            y2 = yy + hh;

            flag1 = true;
            return flag1;
        }
        public bool setBox2(int xx, int yy, int ww, int hh)
        {
            if (xx < 0) return false;
            if (yy < 0) return false;
            if (ww < 0) return false;
            if (hh < 0) return false;

            a1 = xx;
            a2 = xx + ww;
            b1 = yy;
            b2 = yy + hh;

            flag2 = true;
            return flag2;
        }
        /// <summary>
        /// Length of the horizontal overlap: zero if the spans are apart, otherwise the smaller
        /// right edge minus the larger left edge. Example: spans 0 to 10 and 5 to 15 give 10 minus
        /// 5, which is 5.
        /// </summary>
        private int getLx()
        {
            int h2 = 0;
            int h3 = 0;

            if (x2 < a1)
            {
                return 0;
            }
            if (a2 < x1)
            {
                return 0;
            }

            // h2 ends as the larger left edge and h3 as the smaller right edge.
            if (a1 >= x1)
            {
                h2 = a1;
            }
            else h2 = x1;

            if (a2 >= x2)
            {
                h3 = x2;
            }
            else h3 = a2;

            // Edges that only touch give h2 equal to h3, which is a length of 0.
            if (h2 > h3) return 0;

            return Math.Abs(h3 - h2);
        }
        private int getLy()
        {
            int h2 = 0;
            int h3 = 0;

            if (y2 < b1)
            {
                return 0;
            }
            if (b2 < y1)
            {
                return 0;
            }

            if (b1 >= y1)
            {
                h2 = b1;
            }
            else h2 = y1;

            if (b2 >= y2)
            {
                h3 = y2;
            }
            else h3 = b2;

            if (h2 > h3) return 0;

            return Math.Abs(h3 - h2);
        }
        /// <summary>
        /// Area of the overlap: the horizontal overlap times the vertical one.
        /// </summary>
        public int getVolume()
        {
            return getLx() * getLy();
        }

        /// <summary>
        /// Overlap area as a whole percentage of the larger box, using integer division. A small
        /// box fully inside a big one scores low: 0,0,10,10 inside 0,0,20,20 gives 100 times 100
        /// divided by 400, which is 25.
        /// </summary>
        public int getPercentage()
        {
            if (flag1 == false) return 0;
            if (flag2 == false) return 0;

            int xy = getVolume();

            if (xy == 0) return 0;

            int ii1 = (x2 - x1) * (y2 - y1);
            int ii2 = (a2 - a1) * (b2 - b1);
            // Dividing by the larger area keeps the result within 0 to 100.
            int ii = Math.Max(ii1, ii2);

            if (ii == 0) return 0;

            // The multiplication happens before the division, so 33.3 percent comes out as 33.
            return 100 * xy / ii;
        }

        /// <summary>
        /// Any negative input gives 0, so in getRidOffOverlaps such a pair counts as not
        /// overlapping and the candidate is kept.
        /// </summary>
        public int getPercentage(int xx1, int yy1, int ww1, int hh1,
            int aa1, int bb1, int cc1, int dd1)
        {
            bool flag = setBox1(xx1, yy1, ww1, hh1);

            if (flag == false) return 0;

            flag = setBox2(aa1, bb1, cc1, dd1);

            if (flag == false) return 0;            

            return getPercentage();
        }

        /// <summary>
        /// Parses each string with int.Parse; an empty or non-numeric string throws to the caller.
        /// </summary>
        public int getPercentage(
            string xx1, string yy1, string ww1, string hh1,
            string aa1, string bb1, string cc1, string dd1
            )
        {
            return
            getPercentage(
            int.Parse(xx1), 
            int.Parse(yy1), 
            int.Parse(ww1), 
            int.Parse(hh1), 
            int.Parse(aa1), 
            int.Parse(bb1), 
            int.Parse(cc1), 
            int.Parse(dd1)
            );
        }
    }

    #endregion class Overlap
}
