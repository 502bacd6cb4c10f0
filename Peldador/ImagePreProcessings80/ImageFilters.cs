using System.Drawing;

namespace Peldador.ImagePreProcessings80
{
    public class ImagePreProcessingFilter
    {
        internal const int Threshold = 128;

        /// <summary>
        /// A black-and-white copy: each pixel black or white by its brightness.
        /// </summary>
        public Bitmap getPreProcessingImageBW(Bitmap b)
        {
            int w, h;
            int[] gray = Peldador.ImageProcessings80.GrayImage.getGray(b, out w, out h);
            for (int i = 0; i < gray.Length; i++)
                gray[i] = gray[i] < Threshold ? 0 : 255;
            return Peldador.ImageProcessings80.GrayImage.toBitmap(gray, w, h);
        }
    }
}

namespace Peldador.ImageProcessings80
{
    public class ImageProcessingFilter
    {
        private Bitmap image;

        public void setImage(Bitmap b)
        {
            image = b;
        }

        /// <summary>
        /// Turns the set bitmap, in place, into its edges: white on black.
        /// </summary>
        public bool imageProcess()
        {
            if (image == null)
                return false;
            int w, h;
            int[] edges = GrayImage.getEdges(GrayImage.getGray(image, out w, out h), w, h);
            using (Bitmap e = GrayImage.toBitmap(edges, w, h))
            using (Graphics g = Graphics.FromImage(image))
                g.DrawImage(e, new Rectangle(0, 0, w, h));
            return true;
        }
    }
}
