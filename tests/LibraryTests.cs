/*
 * Checks three small library pieces with fixed inputs: the k-means dot scoring, the box overlap
 * percentage and the pattern-file reader. The pattern test writes its inputs to the system temp
 * folder through writePattern, which SourceTests also calls. It then reads them with one
 * ReadPattern instance, so S, threshold and the other properties checked reflect the last
 * successful getArray call.
 */
using System.IO;
using Peldador.TransApplet80.KMeans;
using Xunit;

namespace ImageFinder80.Tests
{
    public class LibraryTests
    {
        [Fact]
        public void DotScoresEachCodeAndFallsBackToCodeZero()
        {
            var k = new KMeanDotProduct();
            Assert.Equal(1, k.dot(3, 5, 0));
            Assert.Equal(0, k.dot(0, 5, 0));
            Assert.Equal(4, k.dot(3, 5, 1));
            Assert.Equal(0, k.dot(0, 0, 1));
            Assert.Equal(-1, k.dot(-2, -3, 1));
            // Code 7 gives the same results as code 0 here: a positive first argument scores 1 and
            // a negative one scores 0, whatever the second argument is.
            Assert.Equal(1, k.dot(3, 5, 7));
            Assert.Equal(0, k.dot(-3, 5, 7));
        }

        [Fact]
        public void OverlapIsAPercentOfTheLargerBox()
        {
            var ov = new Peldador.TransApplet80.IxmeTorSegment1.Overlap();
            // Two 10 by 10 boxes offset by 5 share a 5 by 10 strip, 50 of 100 units, so 50. At
            // offset 10 they only touch, which gives 0. The test also expects 0 for a negative
            // coordinate and for zero-size boxes.
            Assert.Equal(50, ov.getPercentage(0, 0, 10, 10, 5, 0, 10, 10));
            Assert.Equal(0, ov.getPercentage(0, 0, 10, 10, 10, 0, 10, 10));
            Assert.Equal(0, ov.getPercentage(-1, 0, 10, 10, 0, 0, 10, 10));
            Assert.Equal(0, ov.getPercentage(0, 0, 0, 0, 0, 0, 0, 0));
            // The string overload parses its arguments. A 10 by 10 box inside a 20 by 20 one
            // covers 100 of 400 units, so 25: the percentage is taken of the larger box.
            Assert.Equal(25, ov.getPercentage("0", "0", "20", "20", "0", "0", "10", "10"));
            Assert.Equal(100, ov.getPercentage(0, 0, 5000, 5000, 0, 0, 5000, 5000));
        }

        /// <summary>
        /// The file name is fixed per call, so any test that reuses a name overwrites the same temp
        /// file.
        /// </summary>
        internal static string writePattern(string name, params string[] lines)
        {
            string file = Path.Combine(Path.GetTempPath(), name);
            File.WriteAllLines(file, lines);
            return file;
        }

        [Fact]
        public void ReadPatternReadsTheGridWeightsAndThresholdAndFailsOnAShortRow()
        {
            var r = new Peldador.TransApplet80.IxmeTorSegmentFilter.ReadPattern();
            // The second grid row "0x0" comes back as 0, 1, 0. The lines after the grid give the
            // values asserted below: S 3, weight 0.5, threshold 70 and 2 bad spots.
            string good = writePattern("pattern_good.txt", "3", "2", "101", "0x0", "1", "0.5", "0.5", "0", "70", "2");
            Assert.Equal(new[] { 1, 0, 1, 0, 1, 0 }, r.getArray(good));
            Assert.Equal(3, r.S);
            Assert.Equal(0.5, r.weight_sample0_current1);
            Assert.Equal(70, r.threshold);
            Assert.Equal(2, r.NumberOfbadSpots);
            // The five-argument overload returns a sub-region; {0, 1} matches columns 1 and 2 of
            // the first row "101".
            Assert.Equal(new[] { 0, 1 }, r.getArray(good, 1, 0, 2, 1));

            // Here the second row "0" is shorter than the width of 3. getArray returns null and
            // leaves the exception name in message; a missing file also gives null.
            string shortRow = writePattern("pattern_short.txt", "3", "2", "101", "0", "1", "0", "0", "1", "70", "2");
            Assert.Null(r.getArray(shortRow));
            Assert.Contains("IndexOutOfRange", r.message);
            Assert.Null(r.getArray(Path.Combine(Path.GetTempPath(), "no_such_pattern.txt")));
        }
    }
}
