using System.Collections.Generic;
using System.Drawing;
using System.Text;
using Peldador.ImageProcessings80;
using Peldador.ImageSignatures80.ImageNNSignatureGenerators80;

namespace Peldador.TransApplet80.ImageSignature80
{
    /// <summary>
    /// M integer attributes of an image region, with where the region comes from.
    /// </summary>
    public class ImageSignature80
    {
        private int[] attributes;
        private string imagePath = "", imageName = "", ID = "", imageX = "0", imageY = "0", imageW = "0", imageH = "0";
        private string[] keyWords = new string[10];

        public ImageSignature80(int M)
        {
            attributes = new int[M];
        }

        /// <summary>
        /// A copy, so that a list may keep a signature while its reader reuses the original.
        /// </summary>
        internal ImageSignature80 copy()
        {
            ImageSignature80 c = (ImageSignature80)MemberwiseClone();
            c.attributes = (int[])attributes.Clone();
            c.keyWords = (string[])keyWords.Clone();
            return c;
        }

        public int getNumberOfAttributes() { return attributes.Length; }
        public int getSignatureAttributes(int k) { return attributes[k]; }
        public void setSignature_Element_Index(int value, int k) { attributes[k] = value; }
        public void setID(string s) { ID = s; }
        public string getID() { return ID; }
        public void setImagePath(string s) { imagePath = s; }
        public string getImagePath() { return imagePath; }
        public void setImageName(string s) { imageName = s; }
        public string getImageName() { return imageName; }
        public void setImageX(string s) { imageX = s; }
        public void setImageY(string s) { imageY = s; }
        public void setImageW(string s) { imageW = s; }
        public void setImageH(string s) { imageH = s; }
        public string getImageX() { return imageX; }
        public string getImageY() { return imageY; }
        public string getImageW() { return imageW; }
        public string getImageH() { return imageH; }
        public void setKeyWords(int i, string s) { keyWords[i] = s; }

        /// <summary>
        /// The line of a signature file: the attributes, then path, name, ID, X, Y, W and H, each
        /// ended by a tab.
        /// </summary>
        public string toString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (int a in attributes)
                sb.Append(a + "\t");
            foreach (string s in new[] { imagePath, imageName, ID, imageX, imageY, imageW, imageH })
                sb.Append(s + "\t");
            return sb.ToString();
        }
    }
}

namespace Peldador.TransApplet80.ImageSignaturList80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    /// <summary>
    /// A list of signatures with a cursor.
    /// </summary>
    public class ImageSignatureList
    {
        private readonly int M;
        private readonly List<ImageSignature80> list = new List<ImageSignature80>();
        private int current = -1;

        public ImageSignatureList(int M1)
        {
            M = M1;
        }

        public void Reset() { current = 0; }
        public bool EndOfList() { return current < 0 || current >= list.Count; }
        public ImageSignature80 CurrentItem() { return list[current]; }
        public void Advance() { current++; }
        public long getN() { return list.Count; }
        public int getM() { return M; }
        public void clearRAM() { list.Clear(); current = -1; }

        /// <summary>
        /// Inserts a copy of the signature after the current one, which it then becomes.
        /// </summary>
        public void InsertAfter(ImageSignature80 sig)
        {
            list.Insert(++current, sig.copy());
        }
    }
}

namespace Peldador.ImageSignatures80.ImageNNSignatureGenerators80
{
    /// <summary>
    /// Splits a region into a fixed grid of cells; a signature holds one attribute per cell.
    /// </summary>
    public class ImageNNSignatureGenerator
    {
        internal const int Grid = 8;

        public int getSignatureFilterSize()
        {
            return Grid * Grid;
        }

        /// <summary>
        /// The mean brightness (0 to 255) of each cell of the region, row by row, from the
        /// summed-area table of the image (GrayImage.getSums).
        /// </summary>
        internal int[] getAttributes(long[] sums, int width, int x, int y, int w, int h)
        {
            int s = width + 1;
            int[] a = new int[Grid * Grid];
            for (int cy = 0; cy < Grid; cy++)
                for (int cx = 0; cx < Grid; cx++)
                {
                    int x0 = x + cx * w / Grid, x1 = x + System.Math.Max((cx + 1) * w / Grid, cx * w / Grid + 1);
                    int y0 = y + cy * h / Grid, y1 = y + System.Math.Max((cy + 1) * h / Grid, cy * h / Grid + 1);
                    long sum = sums[x1 + y1 * s] - sums[x0 + y1 * s] - sums[x1 + y0 * s] + sums[x0 + y0 * s];
                    a[cx + cy * Grid] = (int)(sum / ((x1 - x0) * (y1 - y0)));
                }
            return a;
        }
    }
}

namespace Peldador.TransApplet80.ImageSignatureFilter80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    public class ImageSignatureFilter
    {
        private readonly ImageNNSignatureGenerator generator = new ImageNNSignatureGenerator();

        public ImageNNSignatureGenerator getGenerator()
        {
            return generator;
        }

        /// <summary>
        /// The signature of the region x, y, w, h of b, or of the whole of b where w or h is 0; a
        /// region reaching past the image is cut at its edge.
        /// </summary>
        public ImageSignature80 getSignature(Bitmap b, string path, string name, string ID, int x, int y, int w, int h)
        {
            int width, height;
            int[] gray = GrayImage.getGray(b, out width, out height);
            return getSignature(GrayImage.getSums(gray, width, height), width, height, path, name, ID, x, y, w, h);
        }

        /// <summary>
        /// The same, from the summed-area table of an image, so that one image converted once
        /// gives the signatures of many regions.
        /// </summary>
        internal ImageSignature80 getSignature(long[] sums, int width, int height, string path, string name, string ID, int x, int y, int w, int h)
        {
            if (w <= 0 || h <= 0)
            {
                x = 0; y = 0; w = width; h = height;
            }
            x = System.Math.Max(0, System.Math.Min(x, width - 1));
            y = System.Math.Max(0, System.Math.Min(y, height - 1));
            w = System.Math.Min(w, width - x);
            h = System.Math.Min(h, height - y);

            int[] a = generator.getAttributes(sums, width, x, y, w, h);
            ImageSignature80 sig = new ImageSignature80(a.Length);
            for (int k = 0; k < a.Length; k++)
                sig.setSignature_Element_Index(a[k], k);
            sig.setImagePath(path);
            sig.setImageName(name);
            sig.setID(ID);
            sig.setImageX(x + "");
            sig.setImageY(y + "");
            sig.setImageW(w + "");
            sig.setImageH(h + "");
            return sig;
        }
    }
}
