using System;
using System.Drawing;
using Peldador.ImageProcessings80;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.NeuralFilters80
{
    /// <summary>
    /// Learns a key image and finds where it stands in a search image, by the brightness of every
    /// pixel of the key.
    /// </summary>
    public class NeuralNetFilter
    {
        /// <summary>
        /// A place of this score (0 to 100) or more is a match of the ROI search.
        /// </summary>
        internal int threshold = 90;

        private int autoSegment = 0;
        private int[] key;
        private int keyW, keyH;
        private int segmentX, segmentY, segmentW, segmentH;

        public int getAutoSegment()
        {
            return autoSegment;
        }

        /// <summary>
        /// Learns the whole image as the key of a W x H search image.
        /// </summary>
        public bool train(Bitmap b, int W, int H)
        {
            return train(b, 0, 0, b.Width, b.Height, W, H);
        }

        /// <summary>
        /// Learns the segment x, y, w, h of the image; a key larger than the W x H search image is
        /// scaled down to fit in it.
        /// </summary>
        public bool train(Bitmap b, int x, int y, int w, int h, int W, int H)
        {
            x = Math.Max(0, x);
            y = Math.Max(0, y);
            w = Math.Min(w, b.Width - x);
            h = Math.Min(h, b.Height - y);
            if (w <= 0 || h <= 0 || W <= 0 || H <= 0)
                return false;
            double scale = Math.Min(1.0, Math.Min((double)W / w, (double)H / h));
            keyW = Math.Max(1, (int)(w * scale));
            keyH = Math.Max(1, (int)(h * scale));
            using (Bitmap crop = b.Clone(new Rectangle(x, y, w, h), b.PixelFormat))
            using (Bitmap scaled = GrayImage.resize(crop, keyW, keyH))
                key = GrayImage.getGray(scaled, out keyW, out keyH);
            return true;
        }

        public int getSegmentX() { return segmentX; }
        public int getSegmentY() { return segmentY; }
        public int getSegmentW() { return segmentW; }
        public int getSegmentH() { return segmentH; }

        /// <summary>
        /// The best place of the key: one row.
        /// </summary>
        public Results_1N findMatch11(Bitmap b, int fCode)
        {
            return find(b, false);
        }

        /// <summary>
        /// Every place that passes the threshold, best first.
        /// </summary>
        public Results_1N findMatch11ROI(Bitmap b, int fCode)
        {
            return find(b, true);
        }

        private Results_1N find(Bitmap b, bool roi)
        {
            if (key == null || keyW > b.Width || keyH > b.Height)
                return null;
            int width, height;
            int[] gray = GrayImage.getGray(b, out width, out height);
            // Searches every place of images shrunk so that the key is about 16 pixels across,
            // then the best place pixel by pixel around it.
            int f = Math.Max(1, Math.Min(keyW, keyH) / 16);
            int sw, sh, skw, skh;
            int[] small = shrink(gray, width, height, f, out sw, out sh);
            int[] smallKey = shrink(key, keyW, keyH, f, out skw, out skh);
            Results_1N r = new Results_1N();
            int bestX = 0, bestY = 0, best = -1;
            for (int y = 0; y + skh <= sh; y++)
                for (int x = 0; x + skw <= sw; x++)
                {
                    int s = score(small, sw, smallKey, skw, skh, x, y);
                    if (roi && s >= threshold)
                        addRow(r, x * f, y * f, s);
                    if (s > best) { best = s; bestX = x * f; bestY = y * f; }
                }
            int cx = bestX, cy = bestY;
            best = -1;
            for (int y = Math.Max(0, cy - f); y <= Math.Min(height - keyH, cy + f); y++)
                for (int x = Math.Max(0, cx - f); x <= Math.Min(width - keyW, cx + f); x++)
                {
                    int s = score(gray, width, key, keyW, keyH, x, y);
                    if (s > best) { best = s; bestX = x; bestY = y; }
                }
            segmentX = bestX; segmentY = bestY; segmentW = keyW; segmentH = keyH;
            if (!roi)
                addRow(r, bestX, bestY, best);
            return r.sortWithKeys();
        }

        /// <summary>
        /// The mean of each f x f block.
        /// </summary>
        private static int[] shrink(int[] a, int w, int h, int f, out int sw, out int sh)
        {
            sw = w / f;
            sh = h / f;
            int[] s = new int[sw * sh];
            for (int y = 0; y < sh * f; y++)
                for (int x = 0; x < sw * f; x++)
                    s[x / f + y / f * sw] += a[x + y * w];
            for (int k = 0; k < s.Length; k++)
                s[k] /= f * f;
            return s;
        }

        /// <summary>
        /// 100 less the mean brightness difference in percent of 255.
        /// </summary>
        private static int score(int[] gray, int width, int[] k, int kw, int kh, int x, int y)
        {
            long dif = 0;
            for (int j = 0; j < kh; j++)
                for (int i = 0; i < kw; i++)
                    dif += Math.Abs(gray[x + i + (y + j) * width] - k[i + j * kw]);
            return (int)(100 - dif * 100 / (255L * kw * kh));
        }

        private void addRow(Results_1N r, int x, int y, int s)
        {
            r.addImageID(""); r.addImageName(""); r.addImagePath("");
            r.addX(x + ""); r.addY(y + ""); r.addW(keyW + ""); r.addH(keyH + "");
            r.addR("0"); r.addScore(s + "");
            r.addKey0(""); r.addKey1(""); r.addKey2(""); r.addKey3(""); r.addKey4("");
            r.addKey5(""); r.addKey6(""); r.addKey7(""); r.addKey8(""); r.addKey9("");
        }
    }
}
