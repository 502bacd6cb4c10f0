/*
 * Turns bitmaps into flat brightness arrays indexed x + y * width and back, and derives arrays
 * from them: a summed-area table, edge strengths and a 3 x 3 maximum. getGray brings any pixel
 * format to 32-bit ARGB before reading, and toBitmap writes opaque gray pixels in that format. So
 * an array from getGray, getEdges or dilate goes back through toBitmap with the width and height
 * that getGray returned.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Peldador.ImageProcessings80
{
    /// <summary>
    /// Brightness arrays of bitmaps, row by row, 0 (black) to 255 (white).
    /// </summary>
    internal static class GrayImage
    {
        internal static int[] getGray(Bitmap b, out int width, out int height)
        {
            width = b.Width;
            height = b.Height;
            int[] argb = new int[width * height];
            // LockBits gives one int per pixel only in 32-bit ARGB, so any other format is read
            // from a redrawn copy.
            Bitmap b32 = b.PixelFormat == PixelFormat.Format32bppArgb ? b : copy32(b);
            BitmapData d = b32.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                // Stride is the byte distance between rows in the locked buffer, so each row is
                // copied on its own into its width ints.
                for (int j = 0; j < height; j++)
                    Marshal.Copy(d.Scan0 + j * d.Stride, argb, j * width, width);
            }
            finally
            {
                b32.UnlockBits(d);
            }
            for (int i = 0; i < argb.Length; i++)
            {
                int p = argb[i];
                // Red, green and blue weigh 299, 587 and 114 per thousand and alpha is ignored;
                // the weights sum to 1000, so white stays 255, and pure red gives 255 * 299 / 1000
                // = 76.
                argb[i] = (((p >> 16) & 255) * 299 + ((p >> 8) & 255) * 587 + (p & 255) * 114) / 1000;
            }
            return argb;
        }

        /// <summary>
        /// The summed-area table: entry i + j * (width + 1) is the sum of the values above and to
        /// the left of pixel (i, j), so that the sum of any rectangle takes four entries.
        /// </summary>
        internal static long[] getSums(int[] gray, int width, int height)
        {
            // The table has an extra zero row and column, so the left and upper lookups need no
            // bounds checks; a 2 x 2 image of ones gives 4 at sums[2 + 2 * 3]. Entries are long,
            // since 255 times a large pixel count overflows an int.
            int s = width + 1;
            long[] sums = new long[s * (height + 1)];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                    sums[i + 1 + (j + 1) * s] = gray[i + j * width] + sums[i + (j + 1) * s] + sums[i + 1 + j * s] - sums[i + j * s];
            return sums;
        }

        private static Bitmap copy32(Bitmap b)
        {
            Bitmap c = new Bitmap(b.Width, b.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(c))
                g.DrawImage(b, new Rectangle(0, 0, b.Width, b.Height));
            return c;
        }

        internal static Bitmap toBitmap(int[] gray, int width, int height)
        {
            int[] argb = new int[gray.Length];
            for (int i = 0; i < gray.Length; i++)
            {
                // Clamping keeps a value from spilling into the neighbouring channel; 300 becomes
                // 255 and -5 becomes 0.
                int v = System.Math.Max(0, System.Math.Min(255, gray[i]));
                // The top byte is an opaque alpha, and the same value fills red, green and blue.
                argb[i] = unchecked((int)0xFF000000) | (v << 16) | (v << 8) | v;
            }
            Bitmap b = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData d = b.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int j = 0; j < height; j++)
                Marshal.Copy(argb, j * width, d.Scan0 + j * d.Stride, width);
            b.UnlockBits(d);
            return b;
        }

        /// <summary>
        /// The image drawn at width x height.
        /// </summary>
        internal static Bitmap resize(Bitmap b, int width, int height)
        {
            Bitmap c = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(c))
                g.DrawImage(b, new Rectangle(0, 0, width, height));
            return c;
        }

        /// <summary>
        /// Edge strength: the brightness step to the right-hand and to the lower neighbour.
        /// </summary>
        internal static int[] getEdges(int[] gray, int width, int height)
        {
            int[] e = new int[gray.Length];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    int k = i + j * width;
                    // The last column has no right neighbour and the last row has no lower
                    // neighbour, so those steps count as 0. Steps of 200 and 100 sum to 300, which
                    // is capped at 255.
                    int dx = i + 1 < width ? System.Math.Abs(gray[k + 1] - gray[k]) : 0;
                    int dy = j + 1 < height ? System.Math.Abs(gray[k + width] - gray[k]) : 0;
                    e[k] = System.Math.Min(255, dx + dy);
                }
            return e;
        }
    
        /// <summary>
        /// Each value becomes the largest of its 3 x 3 neighbourhood, so thin lines grow thicker.
        /// </summary>
        internal static int[] dilate(int[] a, int width, int height)
        {
            int[] d = new int[a.Length];
            for (int j = 0; j < height; j++)
                for (int i = 0; i < width; i++)
                {
                    // The window is clipped at the borders, so a corner takes the largest of only
                    // 4 values.
                    int m = 0;
                    for (int y = System.Math.Max(0, j - 1); y <= System.Math.Min(height - 1, j + 1); y++)
                        for (int x = System.Math.Max(0, i - 1); x <= System.Math.Min(width - 1, i + 1); x++)
                            m = System.Math.Max(m, a[x + y * width]);
                    d[i + j * width] = m;
                }
            return d;
        }
    }
}
