/*
 * Finds where a key image appears inside a source image and cuts image segments out of bitmaps.
 * Both match methods run the same pipeline: check that a neural filter is set, split the source
 * into segments, build a key signature, then score each source segment against the key and collect
 * hits into results_1N. When two or more hits come back, getRidOffOverlaps rebuilds results_1N so
 * that same-image hits overlapping by more than percentCut are dropped. The public IxmeTorSegment1
 * wrapper forwards every call to one IxmeTorSegment1Layer, and the filters must be set on it
 * before any match runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

// Peldador Image SignatureFilter

using Peldador.TransApplet80.ImageSignatureFilter80;

// Peldador NeuralFilter

using Peldador.TransApplet80.NeuralFilter80;

// Peldador Return 1N Result Set

using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.IxmeTorSegment1
{
    /// <summary>
    /// Peldador.IxmeTorSegment1 would allow the system to get the segment images.
    /// 
    /// It would capture a specific part of the target image. 
    /// </summary>
    class IxmeTorSegment1Layer : IxmeTorSegment1LayerLow
    {
        /// <summary>
        /// Holds the sorted copy of the hits made by the last getRidOffOverlaps call, and stays
        /// readable by other types in the assembly after that call returns.
        /// </summary>
        internal Results_1N tempSort = null;
        /// <summary>
        /// Overlap threshold for getRidOffOverlaps: a hit is dropped only when its overlap value
        /// with a kept same-image hit is strictly greater than 80, so a value of 85 drops it and a
        /// value of exactly 80 keeps it.
        /// </summary>
        private Int32 percentCut = 80;
        /// <summary>
        /// Drawing surface for getCroppedImage, created fresh and disposed on each crop.
        /// </summary>
        private Graphics g1 = null;
        /// <summary>
        /// Last bitmap made by getCroppedImage; it is handed to the caller, and the next crop
        /// replaces this reference without disposing the earlier bitmap.
        /// </summary>
        private Bitmap bCropped = null;

        public IxmeTorSegment1Layer(RichTextBox r, String[] sampleTextFiles1) : base(r, sampleTextFiles1) { }

        internal Results_1N match11_pre_made_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name)
        {
            // Passes a new, unattached PictureBox so callers that have no display control can
            // still run the full match.
            return match11_pre_made_Key(bKey, bSource, ID, path, name, new PictureBox());
        }

        internal Results_1N match11_pre_made_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name, PictureBox p)
        {
            try
            {
                Boolean flag1 = false;
                // Without a neural filter (set through setNeuralFilter) no segment can be scored,
                // so the match stops before any other work is done.
                flag1 = (nnf == null);
                if (flag1) { appendText("0. No NeuralFilter Filter!\n"); return null; }

                // Source segmentation must come first, because the loop below runs once for each
                // index of xArray.
                flag1 = init_IxmeTor_source(bSource);
                if (!flag1) { appendText("Cannot find a segment in the Source Image!\n"); return null; }

                // first time only, key Signature
                flag1 = keySignature(bKey);
                if (!flag1) { appendText("2. Key signature Fails!\n"); return null; }

                // Each pass builds the signature of source segment i1, matches it against the key,
                // and records the hit through loopResult only when temp_1N reports a positive
                // status. Any failing step returns null, which discards every hit already
                // gathered.
                for (Int32 i1 = 0; i1 < xArray.Length; i1 = (i1 + 1))
                {
                    if (!flag1) { appendText("3. Loop Initialization Fails!\n"); return null; }

                    flag1 = getCurrentSignaturesLarge(i1, p, bSource);
                    if (!flag1) { appendText("4. NeuralFilter Signature " + i1 + " of " + xArray.Length + " Fails!\n"); return null; }

                    flag1 = matchCurrentSegment_NeuralFilter(i1);
                    if (!flag1) { appendText("4. Match segment " + i1 + " Fails!\n"); return null; }

                    // A null temp_1N is logged and skipped, so the loop goes on to the next
                    // segment instead of stopping.
                    if (temp_1N == null)
                    { appendText("Null Results!\n"); }
                    else
                    {
                        if (temp_1N.getStatus())
                        {
                            flag1 = loopResult(i1, ID, path, name);
                            if (!flag1) { appendText("5. Loop Result Fails!\n"); return null; }
                        }
                    }
                }

                // Overlap removal needs at least two hits to compare, so null, empty and
                // single-hit results are returned as they are.
                if (results_1N == null) return results_1N;
                if (results_1N.getNumberOfMatches() == 0) return results_1N;
                if (results_1N.getNumberOfMatches() == 1) return results_1N;
                // get rid of nearly entire overlaps
                flag1 = getRidOffOverlaps();

                return results_1N;
            }
            catch (Exception f1) { appendText(f1.ToString() + "\n"); return null; }
        }


        private Boolean getRidOffOverlaps()
        {
            try
            {
                // Rebuilds results_1N by greedy selection. Hits are taken in the order
                // sortWithKeys returns; the first is always kept, and each later hit is kept
                // unless it shares an image name with an already kept hit and overlaps it by more
                // than percentCut. Example: sorted hits A, B and C all come from one image; B
                // overlaps A by 90 and is dropped, while C overlaps A by 30 and is kept. Callers
                // only run this with two or more matches, so reading index 0 is valid.
                tempSort = null;
                tempSort = results_1N.sortWithKeys();
                
                // From here on results_1N holds only the kept hits; if an exception is thrown
                // partway, the method returns false and the list stays partly filled.
                results_1N = new Results_1N();

                Int32 score = 0;

                results_1N.addScore(tempSort.getScore(0));
                results_1N.addX(tempSort.getX(0));
                results_1N.addY(tempSort.getY(0));
                results_1N.addW(tempSort.getW(0));
                results_1N.addH(tempSort.getH(0));
                results_1N.addImageID(tempSort.getImageID(0));
                results_1N.addImagePath(tempSort.getImagePath(0));
                results_1N.addImageName(tempSort.getImageName(0));
                results_1N.addR(tempSort.getR(0));

                // score stays 0 here, so these key fields come from the same first sorted hit as
                // the fields above.
                results_1N.addKey0(tempSort.getKey0(score));
                results_1N.addKey1(tempSort.getKey1(score));
                results_1N.addKey2(tempSort.getKey2(score));
                results_1N.addKey3(tempSort.getKey3(score));
                results_1N.addKey4(tempSort.getKey4(score));
                results_1N.addKey5(tempSort.getKey5(score));
                results_1N.addKey6(tempSort.getKey6(score));
                results_1N.addKey7(tempSort.getKey7(score));
                results_1N.addKey8(tempSort.getKey8(score));
                results_1N.addKey9(tempSort.getKey9(score));

                Boolean flagAdd = false;

                for (Int32 i1 = 1; i1 < tempSort.getNumberOfMatches(); i1=(i1+1))
                {
                    // A candidate starts as accepted and is compared against every hit kept so
                    // far, including ones added earlier in this same loop.
                    flagAdd = true;
                    for (Int32 i2 = 0; i2 < results_1N.getNumberOfMatches(); i2=(i2+1))
                    {
                        if (canPrint) {
                            appendText(
                                tempSort.getImageName(i1) + " " + results_1N.getImageName(i2) + " " +
                                tempSort.getImageName(i1).Equals(results_1N.getImageName(i2)) + " \n");
                        }
                            
                        // Hits from different images never suppress each other, however much their
                        // rectangles overlap.
                        if (tempSort.getImageName(i1).Equals(results_1N.getImageName(i2)))
                        {
                            Int32 a1 = ov.getPercentage(
                                tempSort.getX(i1),
                                tempSort.getY(i1),
                                tempSort.getW(i1),
                                tempSort.getH(i1),
                                results_1N.getX(i2),
                                results_1N.getY(i2),
                                results_1N.getW(i2),
                                results_1N.getH(i2));

                            // Once one kept hit overlaps too much, the flag stays false for the
                            // rest of the inner loop, because later comparisons only ever set it
                            // to false.
                            if (a1 > percentCut) { flagAdd = false; }

                            if (canPrint)
                            {
                                appendText(tempSort.getX(i1) + " " + tempSort.getY(i1) + " " + tempSort.getW(i1) + " " + tempSort.getH(i1) + " " +
                                    results_1N.getX(i2) + " " + results_1N.getY(i2) + " " + results_1N.getW(i2) + " " + results_1N.getH(i2) + " " +
                                    flagAdd + " " + a1 + "\n");
                            }
                        }
                    }

                    // All fields of a kept hit, its keys included, are copied at the same index so
                    // the parallel lists inside results_1N stay aligned.
                    if (flagAdd)
                    {
                        results_1N.addScore(tempSort.getScore(i1));
                        results_1N.addX(tempSort.getX(i1));
                        results_1N.addY(tempSort.getY(i1));
                        results_1N.addW(tempSort.getW(i1));
                        results_1N.addH(tempSort.getH(i1));
                        results_1N.addImageID(tempSort.getImageID(i1));
                        results_1N.addImagePath(tempSort.getImagePath(i1));
                        results_1N.addImageName(tempSort.getImageName(i1));
                        results_1N.addR(tempSort.getR(i1));

                        results_1N.addKey0(tempSort.getKey0(i1));
                        results_1N.addKey1(tempSort.getKey1(i1));
                        results_1N.addKey2(tempSort.getKey2(i1));
                        results_1N.addKey3(tempSort.getKey3(i1));
                        results_1N.addKey4(tempSort.getKey4(i1));
                        results_1N.addKey5(tempSort.getKey5(i1));
                        results_1N.addKey6(tempSort.getKey6(i1));
                        results_1N.addKey7(tempSort.getKey7(i1));
                        results_1N.addKey8(tempSort.getKey8(i1));
                        results_1N.addKey9(tempSort.getKey9(i1));
                    }
                }
                
                return true;
            }
            catch (Exception e1) { appendText(e1.ToString() + "\n"); return false; }
        }

        internal Results_1N match11_normal_image_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name, PictureBox p)
        {
            try
            {
                Boolean flag1 = false;
                flag1 = (nnf == null);
                if (flag1) { appendText("0. No NeuralFilter Filter!\n"); return null; }

                // Unlike the pre-made path, the key is also segmented, because here the key is an
                // ordinary image that needs its object located first.
                flag1 = init_IxmeTor_source(bSource);
                if (!flag1) { appendText("Cannot find a segment in the Source Image!\n"); return null; }

                flag1 = init_IxmeTor_Key(bKey);
                if (!flag1) { appendText("Cannot find a segment in the Key Image!!\n"); return null; }

                // Index 0 is the first segment found by init_IxmeTor_Key.
                flag1 = keySignature(bKey, xArray_key[0], yArray_key[0], wArray_key[0], hArray_key[0]);
                if (!flag1) { appendText("2. Key signature Fails!\n"); return null; }

                for (Int32 i1 = 0; i1 < xArray.Length; i1++)
                {
                    if (!flag1) { appendText("3. Loop Initialization Fails!\n"); return null; }

                    flag1 = getCurrentSignaturesLarge(i1, p, bSource);
                    if (!flag1) { appendText("4. NeuralFilter Signature " + i1 + " of " + xArray.Length + " Fails!\n"); return null; }

                    flag1 = matchCurrentSegment_NeuralFilter(i1);
                    if (!flag1) { appendText("4. Match segment " + i1 + " Fails!\n"); return null; }

                    if (temp_1N == null)
                    { appendText("Null Results!\n"); }
                    else
                    {
                        if (temp_1N.getStatus())
                        {
                            // ID, path and name are stored with every hit so that
                            // getRidOffOverlaps can group overlaps by image name later.
                            flag1 = loopResult(i1, ID, path, name);
                            if (!flag1) { appendText("5. Loop Result Fails!\n"); return null; }
                        }
                    }
                }

                if (results_1N == null) return results_1N;
                if (results_1N.getNumberOfMatches() == 0) return results_1N;
                if (results_1N.getNumberOfMatches() == 1) return results_1N;
                // get rid of nearly entire overlaps
                flag1 = getRidOffOverlaps();

                return results_1N;
            }
            catch (Exception e1) { appendText(e1.ToString() + "\n"); return null; }
        }

        /// <summary>
        /// Find a single image segment
        /// </summary>
        public Bitmap getImageSegment(Bitmap inputImage)
        {
            Boolean flag1 = false;
            // setImage must succeed before process, because process works on the image loaded
            // here; on failure the segmenter's own message is logged.
            flag1 = ixmeTorSingleManualSegment_key.setImage(inputImage);
            if (!flag1) { appendText(ixmeTorSingleManualSegment_key.getMessage()); return null; }
            if (canPrint) {
                flag1 = ixmeTorSingleManualSegment_key.printImagePixelArray();
                appendText(ixmeTorSingleManualSegment_key.getMessage());
            }
            flag1 = ixmeTorSingleManualSegment_key.process();
            if (!flag1) { appendText(ixmeTorSingleManualSegment_key.getMessage() + "\n"); return null; }
            appendText(ixmeTorSingleManualSegment_key.getMessage() + "\n");

            // Segment coordinates come back on a grid of IxmeTorFilter.Size units and are scaled
            // to pixels. Multiplying before dividing keeps integer precision: if Size were 100, a
            // grid x of 3 on a 250-pixel-wide image gives 3*250/100 = 7, whereas dividing first
            // would give 0.
            Int32 xx = ixmeTorSingleManualSegment_key.getX() * inputImage.Width / IxmeTorFilter.IxmeTorFilter.Size;
            Int32 yy = ixmeTorSingleManualSegment_key.getY() * inputImage.Height / IxmeTorFilter.IxmeTorFilter.Size;
            Int32 ww = ixmeTorSingleManualSegment_key.getW() * inputImage.Width / IxmeTorFilter.IxmeTorFilter.Size;
            Int32 hh = ixmeTorSingleManualSegment_key.getH() * inputImage.Height / IxmeTorFilter.IxmeTorFilter.Size;

            appendText(xx + " " + yy + " " + ww + " " + hh + " \n");

            // The pixel rectangle is cut from the input image, and sArrayImage is returned as the
            // result only when that cut succeeds.
            flag1 = getCurrentImageKey(xx, yy, ww, hh, inputImage);
            if (!flag1) return null;
            return sArrayImage;
        }

        public Bitmap getImageSegment(Bitmap inputImage, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Int32 x_increment, Int32 y_increment,
            Int32 Window_W, Int32 Window_H)
        {
            Boolean flag1 = false;
            flag1 = ixmeTorSingleManualSegment_key.setImage(inputImage);
            if (!flag1) { appendText(ixmeTorSingleManualSegment_key.getMessage()); return null; }
            if (canPrint)
            {
                flag1 = ixmeTorSingleManualSegment_key.printImagePixelArray();
                appendText(ixmeTorSingleManualSegment_key.getMessage());
            }
            // Same steps as the overload above, except that the segmenter scans within the given
            // bounds using the given step sizes and window size.
            flag1 = ixmeTorSingleManualSegment_key.process(
                x1, y1, x2, y2, x_increment, y_increment, Window_W, Window_H
                );
            if (!flag1) { appendText(ixmeTorSingleManualSegment_key.getMessage() + "\n"); return null; }
            appendText(ixmeTorSingleManualSegment_key.getMessage() + "\n");

            Int32 xx = ixmeTorSingleManualSegment_key.getX() * inputImage.Width / IxmeTorFilter.IxmeTorFilter.Size;
            Int32 yy = ixmeTorSingleManualSegment_key.getY() * inputImage.Height / IxmeTorFilter.IxmeTorFilter.Size;
            Int32 ww = ixmeTorSingleManualSegment_key.getW() * inputImage.Width / IxmeTorFilter.IxmeTorFilter.Size;
            Int32 hh = ixmeTorSingleManualSegment_key.getH() * inputImage.Height / IxmeTorFilter.IxmeTorFilter.Size;

            appendText(xx + " " + yy + " " + ww + " " + hh + " \n");

            flag1 = getCurrentImageKey(xx, yy, ww, hh, inputImage);
            if (!flag1) return null;
            return sArrayImage;
        }

        internal Bitmap getCroppedImage(Int32 xStart, Int32 yStart, Int32 xLength, Int32 yLength, Bitmap bKey)
        {
            // No crop if identical
            if ((xLength == bKey.Width) && (yLength == bKey.Height))
            {
                return (Bitmap)bKey.Clone();
            }

            if (canPrint) { appendText(" " + xStart + "   " + yStart + "   " + xLength + "   " + yLength + "\n"); }

            bCropped = null;
            bCropped = new Bitmap(xLength, yLength);
            // The Graphics object is disposed once drawn.
            g1 = Graphics.FromImage(bCropped);
            if (g1 == null) { appendText("Graphics fails!\n"); return null; }

            // The destination r1 and the source r2 have the same size, so DrawImage copies the
            // pixels one to one with no scaling.
            Rectangle r1 = new Rectangle(0, 0, xLength, yLength);
            Rectangle r2 = new Rectangle(xStart, yStart, xLength, yLength);
            g1.DrawImage(bKey, r1, r2, GraphicsUnit.Pixel);
            g1.Dispose();
            return bCropped;
        }
    } // End Of IxmeTorSegment1Layer Class

    /// <summary>
    /// 
    /// Wrapper interface for the IxmeTorSegment1Layer
    /// 
    /// </summary>
    public class IxmeTorSegment1 : I_IxmeTorSegment1
    {
        /// <summary>
        /// The single layer that every wrapper call uses, so filters and default arrays set through
        /// this wrapper apply to all later matches.
        /// </summary>
        IxmeTorSegment1Layer hLayer;

        public IxmeTorSegment1(RichTextBox r, String[] sampleTextFiles1, Int32[] default_X_Array, Int32[] default_Y_Array, Int32[] default_W_Array, Int32[] default_H_Array)
        {
            hLayer = new IxmeTorSegment1Layer(r, sampleTextFiles1);
            // The arrays are assigned by reference, so later changes the caller makes to them are
            // seen by the layer.
            hLayer.default_X_Array = default_X_Array;
            hLayer.default_Y_Array = default_Y_Array;
            hLayer.default_W_Array = default_W_Array;
            hLayer.default_H_Array = default_H_Array;
        }

        public Results_1N match11_pre_made_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name)
        { return hLayer.match11_pre_made_Key(bKey, bSource, ID, path, name); }

        public Results_1N match11_pre_made_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name, PictureBox p)
        { return hLayer.match11_pre_made_Key(bKey, bSource, ID, path, name, p); }

        /// <summary>
        /// set Filter, interface to the main application, pasing by the ImageSignatureFilter object.
        /// </summary>
        public Boolean setImageSignatureFilter(ImageSignatureFilter sigF1)
        {
            // A null filter is rejected and any filter set earlier stays in place.
            if (sigF1 == null) return false;
            hLayer.sigFilter = sigF1;
            return true;
        }

        /// <summary>
        /// set Filter, interface to the main application, pasing by the NeuralFilter object.
        /// </summary>
        public Boolean setNeuralFilter(NeuralFilter nnf1)
        {
            // Setting this is a precondition for both match methods, which return null while no
            // neural filter has been set.
            if (nnf1 == null) return false;
            hLayer.nnf = nnf1;
            return true;
        }

        public Results_1N match11_normal_image_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name, PictureBox p)
        { return hLayer.match11_normal_image_Key(bKey, bSource, ID, path, name, p); }

        /// <summary>
        /// Find the segment from the Complete Image.
        /// </summary>
        public Bitmap getImageSegment(Bitmap inputImage)
        { return hLayer.getImageSegment(inputImage); }


        public Bitmap getImageSegment(Bitmap inputImage, Int32 x1, Int32 y1, Int32 x2, Int32 y2, Int32 x_increment, Int32 y_increment,
            Int32 Window_W, Int32 Window_H)
        {
            return hLayer.getImageSegment(inputImage, x1, y1, x2, y2, x_increment, y_increment,
                Window_W, Window_H);
        }

        /// <summary>
        /// The caller takes ownership of the returned bitmap, and may dispose it.
        /// </summary>
        public Bitmap getCroppedImage(Int32 xStart, Int32 yStart, Int32 xLength, Int32 yLength, Bitmap bKey)
        {return hLayer.getCroppedImage(xStart, yStart, xLength, yLength, bKey); }
    } // End Of IxmeTorSegment1 Class
}
