/*
 * Runs the signature, matching and training path on generated pictures. Drawing.square builds the
 * bitmaps, and sign turns them into signatures through one shared ImageSignatureFilter that writes
 * into folder. library writes those signatures into folder/a1.txt, which ReadSignatures, the 1:N
 * matcher, the trainer and CalsaVo then read. Other tests cover sorting of results, text appended
 * from a worker thread, saving and loading the training structure, clamping of engine settings,
 * region signing by QuaneNor and the overlap pass in CalsaVo.
 */
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.IxmeTor;
using Peldador.TransApplet80.MatchingEngineTraining80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Results_1N80;
using Xunit;

namespace ImageFinder80.Tests
{
    public class SignatureTests
    {
        /// <summary>
        /// One filter instance serves every sign call and is also handed directly to QuaneNor and
        /// CalsaVo.
        /// </summary>
        private readonly ImageSignatureFilter sigFilter = new ImageSignatureFilter();
        private readonly string folder = Drawing.newFolder("signatures");
        /// <summary>
        /// Read once when the class loads, so data/sample must exist under the startup path before
        /// any test runs.
        /// </summary>
        private static readonly string[] samples = Directory.GetFiles(Path.Combine(Application.StartupPath, "data", "sample"));

        private Peldador.TransApplet80.ImageSignature80.ImageSignature80 sign(Bitmap b, string name)
        {
            // The name without its extension goes in beside the full name; every call passes the
            // same four zeros as the last arguments.
            return sigFilter.getSignature(b, folder, name, Path.GetFileNameWithoutExtension(name), 0, 0, 0, 0);
        }

        private string library(params Peldador.TransApplet80.ImageSignature80.ImageSignature80[] sigs)
        {
            string file = Path.Combine(folder, "a1.txt");
            // The first line holds the signature count and the second holds 71, followed by one
            // toString line per signature, each ending in CRLF. The file is always folder/a1.txt,
            // so each call replaces the previous library.
            File.WriteAllText(file, sigs.Length + "\r\n71\r\n" + string.Join("", System.Array.ConvertAll(sigs, s => s.toString() + "\r\n")));
            return file;
        }

        [Fact]
        public void SortKeepsRowsTogetherAndOrdersByNumber()
        {
            // getStatus is false while the results are empty and true once rows have been added.
            var r = new Results_1N();
            Assert.False(r.getStatus());
            foreach (var (id, score) in new[] { ("a", "9"), ("b", "10"), ("c", "85") })
            {
                r.addImageID(id); r.addScore(score); r.addX(id + "x"); r.addKey9(id + "k");
            }
            Assert.True(r.getStatus());
            // Compared as strings, "9" would sort above "85". The order c, b, a shows a descending
            // numeric sort, and getX(1) = "bx" and getKey9(2) = "ak" show that each side column
            // moves with its row.
            var s = r.sortWithKeys();
            Assert.Equal(new[] { "c", "b", "a" }, new[] { s.getImageID(0), s.getImageID(1), s.getImageID(2) });
            Assert.Equal("bx", s.getX(1));
            Assert.Equal("ak", s.getKey9(2));
        }

        [Fact]
        public void AppendTextFromAWorkerThreadReachesTheBox()
        {
            // The box is created on its own STA thread that runs a message loop, so the worker
            // below is not the thread that owns it. ready is set from Form.Load, so box is
            // assigned before Helper80 receives it.
            RichTextBox box = null;
            var ready = new ManualResetEvent(false);
            var ui = new Thread(() =>
            {
                var form = new Form();
                box = new RichTextBox();
                form.Controls.Add(box);
                form.Load += (s, e) => ready.Set();
                Application.Run(form);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.WaitOne();
            var h80 = new Peldador.TransApplet80.Helper80.Helper80(box);
            var worker = new Thread(() => h80.appendText("from a worker"));
            worker.Start();
            worker.Join();
            // Both the read and the close go through Invoke because the box belongs to the UI
            // thread. Closing the form ends Application.Run, and doing it before the assert means
            // a failed assert cannot leave that loop running.
            string text = (string)box.Invoke(new System.Func<string>(() => box.Text));
            box.Invoke(new MethodInvoker(() => box.FindForm().Close()));
            Assert.Equal("from a worker", text);
        }

        [Fact]
        public void ASignatureMatchesItselfAndNotAVeryDifferentPicture()
        {
            var nf = new NeuralFilter(null);
            var square = sign(Drawing.square(400, 400, 100, 120, 80), "a.png");
            var black = new Bitmap(400, 400);
            using (var g = Graphics.FromImage(black)) g.Clear(Color.Black);
            // Identical signatures score the string "100"; against an all-black picture no match
            // is found, so status is false.
            Assert.Equal("100", nf.findMatch11(square, square).getScore(0));
            Assert.False(nf.findMatch11(square, sign(black, "b.png")).getStatus());
        }

        [Fact]
        public void TheSignatureLineReadsBackThroughReadSignatures()
        {
            var sig = sign(Drawing.square(400, 400, 100, 120, 80), "a.png");
            var reader = new ReadSignatures(new Peldador.TransApplet80.Helper80.MessageWindow(null));
            // getSWStart returns true for a readable library. After Reset, CurrentItem gives the
            // first entry, which must carry all 64 attributes, the folder and the image name
            // unchanged.
            Assert.True(reader.getSWStart(library(sig)));
            var list = reader.getArray();
            list.Reset();
            var back = list.CurrentItem();
            Assert.Equal(64, list.getM());
            for (int k = 0; k < 64; k++)
                Assert.Equal(sig.getSignatureAttributes(k), back.getSignatureAttributes(k));
            Assert.Equal(folder, back.getImagePath());
            Assert.Equal("a.png", back.getImageName());

            string bad = Path.Combine(folder, "bad.txt");
            // A count line that is not a number makes getSWStart return false.
            File.WriteAllText(bad, "x\r\n71\r\n");
            Assert.False(new ReadSignatures(new Peldador.TransApplet80.Helper80.MessageWindow(null)).getSWStart(bad));

            string output = Path.Combine(folder, "pairs_out.txt");
            // Two copies of one signature give exactly one reported match. A missing library then
            // leaves the output file empty, so start1 rewrites the file even when it reads
            // nothing.
            new ReadSignatures(new Peldador.TransApplet80.Helper80.MessageWindow(null)).start1(library(sig, sig), output);
            Assert.Contains("Total Number of Matches = 1", File.ReadAllText(output));
            new ReadSignatures(new Peldador.TransApplet80.Helper80.MessageWindow(null)).start1(Path.Combine(folder, "none.txt"), output);
            Assert.Empty(File.ReadAllText(output));
        }

        [Fact]
        public void OneToNReturnsTheNearEntryAndLeavesOutTheFarOne()
        {
            // The near square is shifted by 2 and 1 from the key's 100, 120. The library lists the
            // black picture first, and only the near entry is returned.
            var near = sign(Drawing.square(400, 400, 102, 121, 80), "near.png");
            var black = new Bitmap(400, 400);
            using (var g = Graphics.FromImage(black)) g.Clear(Color.Black);
            var r = new NeuralFilter(null).findMatch1N(sign(Drawing.square(400, 400, 100, 120, 80), "key.png"), library(sign(black, "far.png"), near), "");
            Assert.Equal(1, r.getNumberOfMatches());
            Assert.Equal("near.png", r.getImageName(0));
        }

        [Fact]
        public void TrainingLearnsBoundsThatMatchThePairAndNotTheFarPicture()
        {
            var box = new RichTextBox();
            var a = sign(Drawing.square(400, 400, 100, 120, 80), "near1.png");
            // The second square is shifted by 4 and 2 and takes an extra argument, 8, so the pair
            // is similar but not identical.
            var b = sign(Drawing.square(400, 400, 104, 122, 80, 8), "near2.png");
            var black = new Bitmap(400, 400);
            using (var g = Graphics.FromImage(black)) g.Clear(Color.Black);
            var far = sign(black, "far.png");
            string pairs = Path.Combine(folder, "match.txt");
            // The first line holds a count of 1; the next line is a tab-separated entry that names
            // the pair by image name.
            File.WriteAllText(pairs, "1\n0\tnear1.png\tnear2.png\n");
            var nf = new NeuralFilter(box);
            // box.Text is passed as the failure message, so a failed assert shows the training
            // log.
            Assert.True(nf.training(library(a, b, far), pairs), box.Text);
            Assert.Contains("Total Number of Matches = 1", box.Text);
            // After training, the pair must score at or above the learned threshold and the far
            // picture below it.
            Assert.True(nf.score(a, b) >= nf.threshold, "pair " + nf.score(a, b));
            Assert.True(nf.score(a, far) < nf.threshold, "far " + nf.score(a, far));

            // A missing library makes training return false and log "Cannot open file" to the same
            // box.
            Assert.False(nf.training(Path.Combine(folder, "none.txt"), pairs));
            Assert.Contains("Cannot open file", box.Text);
        }

        [Fact]
        public void QuickLoadSavesAndLoadsBackTheSameStructure()
        {
            var engine = new MatchingEngineTraining80(null);
            var layer = engine.abmbln;
            // Entry 0 of abmtga gets XMax 77 and a DataY of 42. XMax is zeroed after saving, so
            // the values read after loading can only have come from the saved file.
            layer.abmtga.setXMax(0, 77);
            ((DataStructureNFBasicCell)layer.abmtga.getGap(0).getMax()).setDataY(new[] { 42 });
            // dataDir is given a trailing separator, here and for the missing folder below.
            layer.quickLoad.dataDir = folder + Path.DirectorySeparatorChar;
            Assert.True(layer.quickLoad.saveDataStructure());
            layer.abmtga.setXMax(0, 0);
            Assert.True(layer.quickLoad.loadDataStructure());
            Assert.Equal(77, layer.abmtga.getXMax(0));
            Assert.Equal(42, ((DataStructureNFBasicCell)layer.abmtga.getGap(0).getMax()).getDataY()[0]);

            layer.quickLoad.dataDir = Path.Combine(folder, "none") + Path.DirectorySeparatorChar;
            // Loading from a folder that does not exist still returns true and leaves the
            // structure with no entries.
            Assert.True(layer.quickLoad.loadDataStructure());
            Assert.Equal(0, layer.abmtga.getN());
        }

        [Fact]
        public void FilterIdAndScaleAreClamped()
        {
            var engine = new MatchingEngineTraining80(null);
            // The filter id is clamped to 0..5, so -3 becomes 0 and 9 becomes 5. The scale is
            // clamped to 0..100, so 150 becomes 100 and -5 becomes 0.
            engine.setNeuralFilter(-3);
            Assert.Equal(0, engine.getNeuralFilter());
            engine.setNeuralFilter(9);
            Assert.Equal(5, engine.getNeuralFilter());
            engine.setNeuralFilterScale(150);
            Assert.Equal(100, engine.getNeuralFilterScale());
            engine.setNeuralFilterScale(-5);
            Assert.Equal(0, engine.getNeuralFilterScale());
        }

        [Fact]
        public void QuaneNorSignsEachFoundRegionWithItsPixelBox()
        {
            var manual = new Peldador.TransApplet80.IxmeTorSingleManualSegment.IxmeTorSingleManualSegment();
            Assert.True(manual.setSampleDataStructure(samples));
            // QuaneNor gets every dependency through its initializer: the shared filter, a
            // Helper80 with no box, the manual segmenter and the startup folder with a trailing
            // separator.
            var q = new QuaneNor { sigFilter = sigFilter, h80 = new Peldador.TransApplet80.Helper80.Helper80(null), ixmeTorSingleManualSegment_source = manual, softwareDir = Application.StartupPath + Path.DirectorySeparatorChar };
            var list = q.getImageSignatureList(Drawing.square(400, 400, 100, 120, 80));
            Assert.NotEmpty(list);
            // The first region must lie near the drawn square at x 100 with side 80, within the
            // ranges given.
            Assert.InRange(int.Parse(list[0].getImageX()), 90, 110);
            Assert.InRange(int.Parse(list[0].getImageW()), 76, 92);
        }

        [Fact]
        public void LibraryOfNothingAndMatchWithoutAFilterSayWhy()
        {
            var box = new RichTextBox();
            // RenviLin wraps an unconfigured QuaneNor. A null input makes getLibrary return false
            // and log why.
            var renviLin = new RenviLin(new QuaneNor()) { h80 = new Peldador.TransApplet80.Helper80.Helper80(box) };
            Assert.False(renviLin.getLibrary(null, Path.Combine(folder, "a1.txt")));
            Assert.Contains("No data available!", box.Text);
            var calsaVo = new CalsaVo(box);
            // CalsaVo without a NeuralFilter returns null and logs "0. No NeuralFilter Filter!".
            Assert.Null(calsaVo.match1N_noPreLoadLib(Drawing.square(400, 400, 100, 120, 80)));
            Assert.Contains("0. No NeuralFilter Filter!", box.Text);
        }

        [Fact]
        public void TheOverlapPassKeepsTheBetterOfTwoOverlappingBoxes()
        {
            var segment1 = new Peldador.TransApplet80.IxmeTorSegment1.IxmeTorSegment1(null, samples, null, null, null, null);
            var key = Drawing.square(400, 400, 100, 120, 80);
            string jpg = Path.Combine(folder, "key.jpg");
            // The key goes through segmentation and a JPEG round trip before signing, so the
            // signature comes from the image as CalsaVo's own path produces it.
            segment1.getImageSegment(key).Save(jpg, System.Drawing.Imaging.ImageFormat.Jpeg);
            var sig = sign(new Bitmap(jpg), "a.png");
            string line = sig.toString();
            string[] fields = line.Split('\t');
            for (int k = 27; k < 37; k++)
                fields[k] = (int.Parse(fields[k]) + 60) + "";
            string worse = string.Join("\t", fields);
            string file = Path.Combine(folder, "a1.txt");
            // a_0 at 0, 0 and a_1 at 10, 0 are both 100 by 100 and share 90 by 100, that is 90
            // percent; a_2 at 250, 250 overlaps neither.
            string boxA = "a_0\t0\t0\t100\t100\t", boxB = "a_1\t10\t0\t100\t100\t", boxC = "a_2\t250\t250\t100\t100\t";
            // Only the first 66 fields of each signature are kept; each line then ends with a
            // hand-written id and box.
            string prefix = string.Join("\t", line.Split('\t'), 0, 66) + "\t";
            string prefixWorse = string.Join("\t", worse.Split('\t'), 0, 66) + "\t";
            // Only a_0 uses the worse fields, so the overlap pass should drop a_0 and keep a_1.
            File.WriteAllText(file, "3\r\n71\r\n" + prefixWorse + boxA + "\r\n" + prefix + boxB + "\r\n" + prefix + boxC + "\r\n");


            // CalsaVo needs a PictureBox and each part set through its setter before
            // match1N_noPreLoadLib; setA1File points it at the hand-written library.
            var calsaVo = new CalsaVo(null) { pictureBox1 = new PictureBox() };
            calsaVo.setImageSignatureFilter(sigFilter);
            calsaVo.setNeuralFilter(new NeuralFilter(null));
            calsaVo.setIxmeTorSegment1(segment1);
            calsaVo.setA1File(file);
            var r = calsaVo.match1N_noPreLoadLib(key);
            Assert.True(2 == r.getNumberOfMatches(), r.toString());
            Assert.Equal(new[] { "a_1", "a_2" }, new[] { r.getImageID(0), r.getImageID(1) });
        }
    }
}
