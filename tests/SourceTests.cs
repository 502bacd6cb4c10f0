/*
 * Checks the inputs and image tools that feed the matcher. InputModule builds parallel path, ID,
 * name and box arrays from folders, text lists and SQLite queries. The other tests cover
 * ImageList80 wrap-around, video frames, single manual segmentation, the segment filter and its
 * pattern files, the black-and-white and edge filters, and the small-segment search. One
 * InputModule is reused by successive setters, so each assertion reads the list built by the call
 * just above it.
 */
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Peldador.TransApplet80.ImageList80;
using Peldador.TransApplet80.InputList80;
using Peldador.TransApplet80.IxmeTorSingleManualSegment;
using Xunit;

namespace ImageFinder80.Tests
{
    public class SourceTests
    {
        private readonly string folder = Drawing.newFolder("sources");
        private readonly InputModule input = new InputModule();
        private static readonly string[] samples = Directory.GetFiles(Path.Combine(Application.StartupPath, "data", "sample"));

        [Fact]
        public void FolderSubfolderAndFileListsGiveTheirImages()
        {
            string a = Drawing.save(Drawing.square(40, 40, 0, 0, 0), folder, "a.png");
            string b = Drawing.save(Drawing.square(40, 40, 0, 0, 0), Path.Combine(folder, "sub"), "b.jpg");
            // notes.txt is not an image and must not appear in the folder list.
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "");

            input.setDirList(folder);
            Assert.Equal(new[] { a }, input.getList().imageAbsoultePath);
            // The ID is the file name without extension, and X defaults to "0" when the source
            // gives no box.
            Assert.Equal(new[] { "a" }, input.getID());
            Assert.Equal(new[] { "0" }, input.getX());
            // Including subfolders adds b.jpg, and the second path is its own folder. key0 stays
            // null for a plain folder listing.
            input.setSubDirList(folder);
            Assert.Equal(new[] { a, b }, input.getList().imageAbsoultePath);
            Assert.Equal(Path.Combine(folder, "sub"), input.getPath()[1]);
            Assert.Null(input.getList().key0);

            string list = Path.Combine(folder, "list.txt");
            // The blank line between entries is skipped, and names keep the list's order, b before
            // a.
            File.WriteAllText(list, b + "\n\n" + a + "\n");
            input.setFileList(list);
            Assert.Equal(new[] { "b.jpg", "a.png" }, input.getName());

            // The four tab fields after the path become X, Y, W and H.
            File.WriteAllText(list, a + "\t1\t2\t3\t4\n");
            input.setFileSegmentList(list);
            Assert.Equal(new[] { "1", "2", "3", "4" }, new[] { input.getX()[0], input.getY()[0], input.getW()[0], input.getH()[0] });

            // The two words after the box fill the key columns; key1 is "dog", and key9, which the
            // line does not give, is an empty string.
            File.WriteAllText(list, a + "\t1\t2\t3\t4\tcat\tdog\n");
            input.setFileSegmentKeyList(list);
            Assert.Equal("dog", input.getList().key1[0]);
            Assert.Equal("", input.getList().key9[0]);

            // A missing folder leaves the path list null.
            input.setDirList(Path.Combine(folder, "none"));
            Assert.Null(input.getList().imageAbsoultePath);
        }

        [Fact]
        public void ImageListWrapsAtBothEnds()
        {
            var l = new ImageList80();
            Assert.False(l.getStatus());
            l.setList(new[] { "a", "b", "c" });
            Assert.True(l.getStatus());
            // From the start, getPrevious wraps back to the last item and getNext then returns to
            // the first.
            Assert.Equal("c", l.getPrevious());
            Assert.Equal("a", l.getNext());
            Assert.Equal("a", l.getFirst());
            // After b and c, the next call wraps to a again.
            l.getNext();
            l.getNext();
            Assert.Equal("a", l.getNext());
        }

        [Fact]
        public void AnSqliteFileGivesTheRowsOfBothQueries()
        {
            string db = Path.Combine(folder, "images.db");
            using (var c = new SqliteConnection("Data Source=" + db))
            {
                c.Open();
                // The path is bound as a parameter; the row gives x 5, y 6, w 7 and h 8.
                using (var cmd = new SqliteCommand("CREATE TABLE segments (path TEXT, x INT, y INT, w INT, h INT); INSERT INTO segments VALUES (@p, 5, 6, 7, 8)", c))
                {
                    cmd.Parameters.AddWithValue("@p", Path.Combine(folder, "a.png"));
                    cmd.ExecuteNonQuery();
                }
            }
            input.setAccessList(db, "SELECT path FROM segments");
            Assert.Equal(new[] { Path.Combine(folder, "a.png") }, input.getList().imageAbsoultePath);
            // A one-column query gives no box, so W is "0"; the segment query reads w as "7".
            Assert.Equal(new[] { "0" }, input.getW());
            input.setAccessSegmentList(db, "SELECT path, x, y, w, h FROM segments");
            Assert.Equal(new[] { "7" }, input.getW());
        }

        [Fact]
        public void AVideoGivesOneImagePerSecondAndAFileThatIsNoVideoSaysSo()
        {
            string avi = Path.Combine(folder, "clip.avi");
            // Makes a 3-second, 64 by 48 test clip at 5 frames a second, which matches the
            // asserted 3 seconds and width 64.
            Process.Start(new ProcessStartInfo("ffmpeg", "-v error -y -f lavfi -i testsrc=size=64x48:rate=5 -t 3 \"" + avi + "\"") { UseShellExecute = false }).WaitForExit();
            var f = new Form1();
            var video = f.mainMenuToAPI.script.aviVideo70;
            video.setVideoFile(avi);
            Assert.True(video.getVideoFileStatus(), video.getMessage());
            Assert.True(video.setVideoToImagesDir(f.gui.videoLiveParameters.imageOutputFolder));
            Assert.Equal(3, video.getNumberOfSeconds());
            Assert.Equal(64, video.getBitmap(0).Width);

            // With iMode 6, Previous from the start wraps to Frame 2, the last of the three
            // seconds, and Next then returns to Frame 0.
            f.gui.iMode = 6;
            Assert.True(f.gui.Button_Previous_source());
            Assert.Equal("Frame 2\n", f.richTextBox1.Text);
            Assert.True(f.gui.Button_Next_source());
            Assert.Equal("Frame 0\n", f.richTextBox1.Text);

            // A missing file and a text file both fail; the text file's message starts with "Not a
            // readable video".
            video.setVideoFile(Path.Combine(folder, "clip.avi.txt"));
            Assert.False(video.getVideoFileStatus());
            File.WriteAllText(Path.Combine(folder, "clip.avi.txt"), "no video");
            video.setVideoFile(Path.Combine(folder, "clip.avi.txt"));
            Assert.False(video.getVideoFileStatus());
            Assert.StartsWith("Not a readable video", video.getMessage());
        }

        [Fact]
        public void ManualSegmentFindsTheDrawnSquareAndSaysWhatIsMissing()
        {
            var s = new IxmeTorSingleManualSegment();
            // Messages come in order: the sample structure is required first, then the image.
            Assert.False(s.process());
            Assert.Equal("Please set sample data structure!", s.getMessage());
            Assert.True(s.setSampleDataStructure(samples));
            Assert.False(s.process());
            Assert.Equal("Please set image!", s.getMessage());

            Assert.True(s.setImage(Drawing.square(400, 400, 100, 120, 80)));
            Assert.True(s.process());
            // For the square at 100, 120 with side 80, the expected result is x in 46..54, y in
            // 56..64 and width 42.
            Assert.InRange(s.getX(), 46, 54);
            Assert.InRange(s.getY(), 56, 64);
            Assert.Equal(42, s.getW());
            Assert.NotEmpty(s.getList());

            // A blank picture fails with "Empty List" in the message.
            Assert.True(s.setImage(Drawing.square(400, 400, 0, 0, 0)));
            Assert.False(s.process());
            Assert.Contains("Empty List", s.getMessage());
        }

        [Fact]
        public void SegmentFilterCountsMatchesOfTheFirstFittingSample()
        {
            var filter = new Peldador.TransApplet80.IxmeTorSegmentFilter.IxmeTorSegmentFilter();
            // Trained on the single box42.txt sample: the drawn square must give a positive match
            // count and a blank picture zero.
            Assert.True(filter.train(new[] { Path.Combine(Application.StartupPath, "data", "sample", "box42.txt") }));
            Assert.True(filter.setImage(Drawing.square(400, 400, 100, 120, 80)));
            Assert.True(filter.match11() > 0);
            Assert.True(filter.setImage(Drawing.square(400, 400, 0, 0, 0)));
            Assert.Equal(0, filter.match11());
        }

        [Fact]
        public void ReadPattern2ReadsBothPatternsAndRefusesAFileWithOne()
        {
            // one holds a single pattern; two adds a second pattern after it.
            string one = LibraryTests.writePattern("pattern_one.txt", "2", "1", "10", "1", "0", "0", "1", "60", "1");
            string two = LibraryTests.writePattern("pattern_two.txt", "2", "1", "10", "1", "0", "0", "1", "60", "1", "1", "2", "1", "1", "1", "0.5", "0.5", "0", "70", "3");
            var reader = new Peldador.TransApplet80.IxmeTorSegmentFilter.PixelArrayFromFile();
            var p = reader.generatePattern2(two);
            // data {1, 0} comes from the first pattern's row "10", while S1, the weight and the 3
            // bad spots come from the second pattern.
            Assert.Equal(new[] { 1, 0 }, p.data);
            Assert.Equal(2, p.S1);
            Assert.Equal(0.5, p.weight1_sample0_current1);
            Assert.Equal(3, p.NumberOfbadSpots1);
            // A file with only one pattern gives null and a non-empty message.
            Assert.Null(reader.generatePattern2(one));
            Assert.NotEqual("", reader.message);
        }

        [Fact]
        public void TheTwoImageFiltersGiveBlackAndWhiteThenEdges()
        {
            var bw = new Peldador.ImagePreProcessings80.ImagePreProcessingFilter().getPreProcessingImageBW(Drawing.square(60, 60, 10, 10, 30));
            for (int x = 0; x < 60; x++)
                Assert.Contains(bw.GetPixel(x, 15).R, new byte[] { 0, 255 });
            var p = new Peldador.ImageProcessings80.ImageProcessingFilter();
            // imageProcess returns false until an image is set.
            Assert.False(p.imageProcess());
            p.setImage(bw);
            Assert.True(p.imageProcess());
            // The asserts read bw itself, so the test expects imageProcess to change the given
            // bitmap: 0 inside the square at 30, 30 and 255 just left of it at x 9.
            Assert.Equal(0, bw.GetPixel(30, 30).R);
            Assert.Equal(255, bw.GetPixel(9, 30).R);
        }

        [Fact]
        public void SmallSegmentFindsNothingInABlankPicture()
        {
            var script = new Peldador.TransApplet80.EntryPoint80.EntryPoint80(null);
            var s = script.smallSegment;
            // The small segment uses an 80 by 80 window and shares the script's signature and bio
            // filters.
            s.setWindow(80, 80);
            s.setImageSignatureFilter(script.signatureFilter);
            s.setBioFilter(script.bioFilter);
            var key = Drawing.square(80, 80, 0, 0, 80);
            // Against a blank 400 by 400 picture, the bio filter finds nothing (status false) and
            // the unsupervised search returns null.
            Assert.False(s.findmatch11_BioFilter(key, Drawing.square(400, 400, 0, 0, 0), "b", folder, "b.png").getStatus());
            Assert.Null(s.findmatch11_Unsupervised(key, key, "b", folder, "b.png"));
        }
    }
}
