using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Peldador.ImageProcessings80;
using Peldador.NeuralFilters80;
using Peldador.TransApplet80.BioFilter80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.UnsupervisedFilter80;
using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

namespace Peldador.Chengdu.HarrySegment80
{
    /// <summary>
    /// Finds a small key image in a large one: windows of the key's size, from a start point on,
    /// are signed and matched against the key's signature with the filter that was set.
    /// </summary>
    public class SmallSegment
    {
        private int windowW, windowH, startX, startY;
        private ImageSignatureFilter sigFilter;
        private NeuralFilter nnf;
        private BioFilter bioFilter;
        private UnsupervisedFilter unsupervisedFilter;
        private readonly Peldador.TransApplet80.PictureBoxHelper.PictureBoxHelper ph80 = new Peldador.TransApplet80.PictureBoxHelper.PictureBoxHelper();

        public void setWindow(int w, int h) { windowW = w; windowH = h; }
        public void setData(int x, int y) { startX = Math.Max(0, x); startY = Math.Max(0, y); }
        public void setImageSignatureFilter(ImageSignatureFilter f) { sigFilter = f; }
        public void setNeuralFilter(NeuralFilter f) { nnf = f; }
        public void setBioFilter(BioFilter f) { bioFilter = f; }
        public void setUnsupervisedFilter(UnsupervisedFilter f) { unsupervisedFilter = f; }

        public Results_1N findmatch11_NeuralFilter_LargeImage(Bitmap b1, Bitmap b2, string ID, string path, string name, PictureBox p)
        {
            return scan(nnf, b1, b2, ID, path, name, p);
        }

        public Results_1N findmatch11_BioFilter(Bitmap b1, Bitmap b2, string ID, string path, string name)
        {
            return scan(bioFilter, b1, b2, ID, path, name, null);
        }

        public Results_1N findmatch11_Unsupervised(Bitmap b1, Bitmap b2, string ID, string path, string name)
        {
            return scan(unsupervisedFilter, b1, b2, ID, path, name, null);
        }

        /// <summary>
        /// Null when a filter or the window is missing. Otherwise every place from the start point
        /// on is matched, on one conversion of the search image: the best place first when it
        /// passes, then the passing places a quarter of the window apart.
        /// </summary>
        private Results_1N scan(SignatureMatchFilter filter, Bitmap b1, Bitmap b2, string ID, string path, string name, PictureBox p)
        {
            if (filter == null || sigFilter == null || windowW <= 0 || windowH <= 0)
                return null;
            var key = sigFilter.getSignature(b1, path, name, ID, 0, 0, 0, 0);
            int width, height;
            long[] sums = GrayImage.getSums(GrayImage.getGray(b2, out width, out height), width, height);
            var passed = new List<ImageSignature80>();
            ImageSignature80 best = null;
            long bestRank = long.MinValue;
            int stepX = Math.Max(1, windowW / 4), stepY = Math.Max(1, windowH / 4);
            for (int y = startY; y + windowH <= height; y++)
                for (int x = startX; x + windowW <= width; x++)
                {
                    var window = sigFilter.getSignature(sums, width, height, path, name, ID, x, y, windowW, windowH);
                    int s = filter.score(window, key);
                    long k = rank(s, window, key);
                    if (k > bestRank) { bestRank = k; best = window; }
                    if ((x - startX) % stepX != 0 || (y - startY) % stepY != 0)
                        continue;
                    if (p != null)
                        ph80.setPictureBox(b2.Clone(new Rectangle(x, y, windowW, windowH), b2.PixelFormat), p);
                    if (s >= filter.threshold)
                        passed.Add(window);
                }
            Results_1N r = new Results_1N();
            if (best != null && filter.score(best, key) >= filter.threshold)
                SignatureMatchFilter.addRow(r, best, filter.score(best, key));
            foreach (var window in passed)
                if (window.getImageX() != best.getImageX() || window.getImageY() != best.getImageY())
                    SignatureMatchFilter.addRow(r, window, filter.score(window, key));
            return r;
        }

        /// <summary>
        /// The score, and among equal scores the smaller sum of attribute differences.
        /// </summary>
        private static long rank(int score, ImageSignature80 window, ImageSignature80 key)
        {
            long dif = 0;
            for (int k = 0; k < key.getNumberOfAttributes(); k++)
                dif += Math.Abs(window.getSignatureAttributes(k) - key.getSignatureAttributes(k));
            return score * 1000000L - dif;
        }
    }
}
