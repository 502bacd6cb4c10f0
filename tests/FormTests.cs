using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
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
        private readonly Form1 f = new Form1();
        private readonly string folder = Drawing.newFolder("source");

        public FormTests()
        {
            f.jobRunner = job => job(null);
        }

        private Results_1N results => f.mainMenuToAPI.script.results_1N;

        /// <summary>
        /// A folder of two pictures: a square (a.png) and a blank one (b.png); the key is the
        /// square picture.
        /// </summary>
        private void squareSource()
        {
            Drawing.save(Drawing.square(400, 400, 100, 120, 80), folder, "a.png");
            Drawing.save(Drawing.square(400, 400, 0, 0, 0), folder, "b.png");
            Assert.True(f.gui.Button_Key(Path.Combine(folder, "a.png")));
            f.gui.Button_Source(new[] { folder }, 0);
        }

        /// <summary>
        /// A folder of one square picture (big.png) beside a key cropped from it.
        /// </summary>
        private void cropSource(int x, int y, int w, int h)
        {
            var big = Drawing.square(400, 400, 100, 120, 80);
            Drawing.save(big, folder, "big.png");
            Drawing.save(big.Clone(new System.Drawing.Rectangle(x, y, w, h), big.PixelFormat), folder, "key.png");
            f.gui.Button_Key(Path.Combine(folder, "key.png"));
            f.gui.Button_Source(new[] { folder }, 0);
        }

        private static void waitFor(Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (!done() && watch.Elapsed < TimeSpan.FromSeconds(60))
                Thread.Sleep(50);
        }

        [Fact]
        public void StartLoadsThePatternsAndShowsTheKeyOrSaysWhyNot()
        {
            Assert.NotNull(f.bungyVariables.calsaVo);
            Assert.NotNull(f.bungyVariables.renviLin);
            Assert.True(f.gui.Button_Key(Drawing.save(Drawing.square(400, 400, 100, 120, 80), folder, "key.png")));
            Assert.Same(f.gui.bTrain, f.pictureBox1.Image);
            Assert.False(f.gui.Button_Key(Path.Combine(folder, "missing.png")));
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
            Assert.Equal("71", library[1]);
            Assert.Contains("a.png", library[2]);

            f.match1N(0);
            Assert.True(results != null && results.getStatus(), f.richTextBox1.Text);
            Assert.Equal("a.png", results.getImageName(0));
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
            f.signatureOfKey(false);
            Assert.NotEmpty(f.bungyVariables.thread_IxmeTorSignature.theList);
            f.signatureOfKey(true);
            Assert.NotEmpty(f.bungyVariables.thread_IxmeTorSignatureOCR.theList);
        }

        [Fact]
        public void SmallSegmentFindsTheKeyWindowWithEachFilter()
        {
            cropSource(100, 120, 80, 80);
            for (int filter = 0; filter < 3; filter++)
            {
                f.mainMenuToAPI.script.results_1N = null;
                f.smallSegment11(filter);
                Assert.True(results.getStatus());
                Assert.Equal("100", results.getX(0));
                Assert.Equal("120", results.getY(0));
            }
            f.smallSegment1N();
            Assert.Equal("big.png", results.getImageName(0));
        }

        [Fact]
        public void HaarSegmentFindsTheKeyInTheSource()
        {
            squareSource();
            f.haarSegment11();
            Assert.True(results.getStatus());
            Assert.StartsWith("a.png_", results.getImageID(0));
            f.haarSegment1N();
            Assert.Equal("a.png", results.getImageName(0));
        }

        [Fact]
        public void NeuralNetFindsACropOfTheSourceAndSearchesTheSource()
        {
            cropSource(90, 110, 100, 100);
            f.neuralNetTrain();
            f.neuralNet11(0);
            Assert.Equal("90", f.textBox3.Text);
            Assert.Equal("110", f.textBox4.Text);
            f.neuralNet11(1);
            Assert.True(results.getStatus());

            f.mainMenuToAPI.script.results_1N = null;
            f.neuralNet1N(false);
            waitFor(() => results != null && results.getStatus());
            Assert.Equal("big.png", results.getImageName(0));
        }

        [Fact]
        public void TrainingFromTheWindowSaysWhyAMissingFileFails()
        {
            Assert.False(f.trainFilter(false, Path.Combine(folder, "none.txt"), Path.Combine(folder, "none.txt")));
            Assert.Contains("Neural Filter Training Fails!", f.richTextBox1.Text);
        }
    }
}
