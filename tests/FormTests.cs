/*
 * These tests drive the main window end to end on small drawn pictures. Each test builds a source
 * folder, sets a key through the window's own handlers, runs one job and checks the result set,
 * log text, status label or shown image. Matching tests follow a fixed order: set the source and
 * key, step to the picture to search, then search. Parallel runs are disabled for the assembly
 * because the tests reuse fixed temporary folder names that are deleted and recreated.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Peldador.TransApplet80.Results_1N80;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ImageFinder80.Tests
{
    /// <summary>
    /// The jobs, through the main window as the program builds it, on pictures drawn here.
    /// </summary>
    public class FormTests
    {
        /// <summary>
        /// xUnit creates a new instance per test, so each test gets a fresh window, a freshly
        /// emptied source folder and the black square picture.
        /// </summary>
        private readonly Form1 f = new Form1();
        private readonly string folder = Drawing.newFolder("source");
        private readonly Bitmap picture = Drawing.square(400, 300, 100, 120, 80);

        public FormTests()
        {
            // Runs each job at once on the test thread with a null argument, so a job's results
            // exist when the call that starts it returns.
            f.jobRunner = job => job(null);
        }

        /// <summary>
        /// Read anew on each access, since a job can store a new set in the script.
        /// </summary>
        private Results_1N results => f.mainMenuToAPI.script.results_1N;

        /// <summary>
        /// A folder of two pictures of one square outline, gray in a.png and black in b.png; the
        /// key is b.png.
        /// </summary>
        private void squareSource()
        {
            // Shade 70 draws the same outline in gray, so a.png differs from the key only in
            // brightness.
            Drawing.save(Drawing.square(400, 300, 100, 120, 80, 6, 70), folder, "a.png");
            Drawing.save(picture, folder, "b.png");
            Assert.True(f.gui.Button_Key(Path.Combine(folder, "b.png")));
            f.gui.Button_Source(new[] { folder }, 0);
        }

        /// <summary>
        /// The same source, with the part x, y, w, h of b.png as the key, saved in another folder.
        /// </summary>
        private void cropSource(int x, int y, int w, int h)
        {
            squareSource();
            // The crop is saved in its own folder so that it is not picked up as a source picture;
            // it replaces the b.png key set just before.
            f.gui.Button_Key(Drawing.save(picture.Clone(new Rectangle(x, y, w, h), picture.PixelFormat), Drawing.newFolder("key"), "key.png"));
        }

        private static void waitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            // Gives up silently after 60 seconds, leaving the assertion that follows to report the
            // failure.
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(50);
        }

        [Fact]
        public void StartLoadsThePatternsAndShowsTheKeyOrSaysWhyNot()
        {
            Assert.NotNull(f.bungyVariables.calsaVo);
            Assert.NotNull(f.bungyVariables.renviLin);
            Assert.True(f.gui.Button_Key(Drawing.save(picture, folder, "key.png")));
            Assert.Same(f.gui.bTrain, f.pictureBox1.Image);

            // OnKeyDown is protected, so reflection delivers an Enter press to the text box as a
            // user would.
            var enter = typeof(Control).GetMethod("OnKeyDown", BindingFlags.NonPublic | BindingFlags.Instance);
            f.textBox1.Text = Drawing.save(Drawing.square(200, 100, 0, 0, 0), folder, "typed.png");
            enter.Invoke(f.textBox1, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.Equal(200, f.gui.bTrain.Width);
            Assert.Same(f.gui.bTrain, f.pictureBox1.Image);
            f.textBox1.Text = Path.Combine(folder, "missing.png");
            enter.Invoke(f.textBox1, new object[] { new KeyEventArgs(Keys.Enter) });
            Assert.Equal("Invalid key image !", f.toolStripStatusLabel1.Text);
        }

        [Fact]
        public void FolderSourceStepsThroughItsImagesBothWays()
        {
            squareSource();
            Assert.Equal("a", f.gui.theID);
            Assert.True(f.gui.Button_Next_source());
            Assert.Equal("b", f.gui.theID);
            Assert.True(f.gui.Button_Next_source());
            Assert.Equal("a", f.gui.theID);
            Assert.True(f.gui.Button_Previous_source());
            Assert.Equal("b.png", f.gui.theName);
            Assert.Equal(folder, f.gui.thePath);

            f.gui.Button_Source(new[] { Path.Combine(folder, "none") }, 0);
            Assert.Contains("Data Source fails!", f.richTextBox1.Text);
        }

        [Fact]
        public void ModeCyclesThroughTheNineSourcesAndWraps()
        {
            Assert.Equal("Sub Dir", f.button3.Text);
            for (int i = 0; i < 7; i++)
                f.gui.Button_Mode();
            Assert.Equal("0", f.gui.iMode.ToString());
            Assert.Equal("Dir", f.button3.Text);
        }

        [Fact]
        public void LiveModeStartsAndStopsAndAModeChangeResetsTheLiveButton()
        {
            f.gui.iMode = 7;
            f.gui.Button_Source(7);
            Assert.True(f.gui.Button_Live());
            Assert.Equal("Live Stop", f.button6.Text);
            f.gui.Button_Mode();
            Assert.Equal("Live Start", f.button6.Text);
        }

        [Fact]
        public void FilteredShowsAProcessedBlackAndWhiteKey()
        {
            squareSource();
            var key = f.gui.bTrain;
            Assert.True(f.gui.Button_Filtered());
            Assert.NotSame(key, f.pictureBox1.Image);
            Assert.Contains("Display Filtered Image", f.richTextBox1.Text);
        }

        [Fact]
        public void LibraryOfTheSourceThenMatchesTheKeyOneToN()
        {
            squareSource();
            f.libraryOfSource(false);
            string[] library = File.ReadAllLines(f.dataDir + "a1.txt");
            Assert.True(int.Parse(library[0]) > 0);
            // The test expects the second library line to read 71, the same header line that the
            // training test writes by hand.
            Assert.Equal("71", library[1]);
            Assert.Contains("a.png", library[2]);

            f.match1N(0);
            Assert.True(results != null && results.getStatus(), f.richTextBox1.Text);
            Assert.Equal("b.png", results.getImageName(0));
            Assert.NotNull(f.pictureBox3.Image);

            f.match1N(1);
            Assert.True(results.getStatus());
        }

        [Fact]
        public void OcrLibraryAndKeySignaturesAreWritten()
        {
            squareSource();
            f.libraryOfSource(true);
            Assert.Contains("Save templates to file", f.richTextBox1.Text);
            // The path lies in a folder that does not exist; the test expects false and no save
            // message left in the log.
            Assert.False(f.bungyVariables.renviLin.getLibrary(f.gui.inputList.imageAbsoultePath, Path.Combine(folder, "none", "a1.txt")));
            Assert.DoesNotContain("Save templates to file", f.richTextBox1.Text);
            f.signatureOfKey(false);
            Assert.NotEmpty(f.bungyVariables.thread_IxmeTorSignature.theList);
            f.signatureOfKey(true);
            Assert.NotEmpty(f.bungyVariables.thread_IxmeTorSignatureOCR.theList);
        }

        [Fact]
        public void SmallSegmentFindsTheKeyWindowWithEachFilter()
        {
            cropSource(90, 70, 100, 100);
            // Moves the search to b.png, the picture the crop was cut from, so the window should
            // be found at the crop's corner 90, 70.
            f.gui.Button_Next_source();
            for (int filter = 0; filter < 3; filter++)
            {
                // Clearing the result set before each filter keeps a set left by the previous
                // filter from passing the checks.
                f.mainMenuToAPI.script.results_1N = null;
                f.smallSegment11(filter);
                Assert.True(results.getStatus());
                Assert.Equal("90", results.getX(0));
                Assert.Equal("70", results.getY(0));
            }
            f.smallSegment1N();
            Assert.Equal("b.png", results.getImageName(0));
        }

        [Fact]
        public void HaarSegmentFindsTheKeyOnlyInThePictureThatHoldsIt()
        {
            // An 88 by 88 crop at 96, 116 encloses the 80-pixel outline drawn at 100, 120 with a
            // 4-pixel margin on each side.
            cropSource(96, 116, 88, 88);
            f.haarSegment11();
            // The search picture is still a.png, whose outline is gray, so no match is expected
            // before stepping to b.png.
            Assert.False(results.getStatus());
            Assert.Contains("No Match!", f.richTextBox1.Text);
            f.gui.Button_Next_source();
            f.haarSegment11();
            Assert.Equal(1, results.getNumberOfMatches());
            Assert.StartsWith("b.png_", results.getImageID(0));
            f.haarSegment1N();
            Assert.Equal("b.png", results.getImageName(0));
        }

        [Fact]
        public void NeuralNetFindsACropOfTheSourceAndSearchesTheSource()
        {
            cropSource(90, 110, 100, 100);
            f.gui.Button_Next_source();
            f.neuralNetTrain();
            f.neuralNet11(0);
            Assert.Equal("90", f.textBox3.Text);
            Assert.Equal("110", f.textBox4.Text);
            f.neuralNet11(1);
            Assert.True(results.getStatus());

            f.setText("");
            f.neuralNet1N(false);
            // The test waits for this log line, so the result set is read only once the 1:N search
            // has reported its first result.
            waitFor(() => f.richTextBox1.Text.Contains("First result"));
            Assert.Equal("b.png", results.getImageName(0));
        }

        [Fact]
        public void TrainingReachesTheFiltersThatTheSmallSegmentSearchUses()
        {
            cropSource(96, 116, 88, 88);
            var sigFilter = f.mainMenuToAPI.script.signatureFilter;
            string a1 = Path.Combine(folder, "a1.txt"), pairs = Path.Combine(folder, "pairs.txt");
            // A library of two signatures: the key's, and that of the window 96, 116, 88, 88 of
            // the current search picture.
            File.WriteAllText(a1, "2\r\n71\r\n" + sigFilter.getSignature(f.gui.bTrain, folder, "k.png", "k", 0, 0, 0, 0).toString() + "\r\n"
                + sigFilter.getSignature(f.gui.bSearch, folder, "g.png", "g", 96, 116, 88, 88).toString() + "\r\n");
            // One pair whose second and third tab fields name the two signatures, so training
            // learns its bounds from this pair alone.
            File.WriteAllText(pairs, "1\n0\tk.png\tg.png\n");
            // Each filter must report no match before its training and a match after it, which
            // shows that training reaches the filter the search uses.
            for (int filter = 1; filter >= 0; filter--)
            {
                f.setText("");
                f.smallSegment11(filter);
                Assert.Contains("No Match!", f.richTextBox1.Text);
                Assert.True(f.trainFilter(filter == 1, a1, pairs));
                f.smallSegment11(filter);
                Assert.True(results.getStatus(), f.richTextBox1.Text);
            }
        }

        [Fact]
        public void TrainingFromTheWindowSaysWhyAMissingFileFails()
        {
            // A library or pairs file that does not exist must make training return false and log
            // why.
            Assert.False(f.trainFilter(false, Path.Combine(folder, "none.txt"), Path.Combine(folder, "none.txt")));
            Assert.Contains("Neural Filter Training Fails!", f.richTextBox1.Text);
        }
    }
}
