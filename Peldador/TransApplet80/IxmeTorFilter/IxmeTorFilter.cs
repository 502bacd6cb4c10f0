using System.Drawing;
using System.Windows.Forms;
using Peldador.ImageProcessings80;

namespace Peldador.TransApplet80.IxmeTorFilter
{
    /// <summary>
    /// Brings an image to 200 x 200 and turns it into its edges, so that an object's outline is
    /// what the sample patterns see; a value above 48 is a set pixel.
    /// </summary>
    public class IxmeTorFilter
    {
        internal const int Size = 200;

        private readonly Helper80.Helper80 h80;
        private Bitmap image;
        private int[] pixelArray;

        public IxmeTorFilter(RichTextBox r)
        {
            h80 = new Helper80.Helper80(r);
        }

        public void setImage(Bitmap b)
        {
            image = b;
        }

        public bool process()
        {
            if (image == null)
            {
                h80.appendText("Please set image!\n");
                return false;
            }
            int w, h;
            int[] gray = GrayImage.getGray(GrayImage.resize(image, Size, Size), out w, out h);
            // Thickened, so that a pattern finds an outline a pixel or two off its place.
            pixelArray = GrayImage.dilate(GrayImage.getEdges(gray, w, h), w, h);
            return true;
        }

        public int[] getPixelArray()
        {
            return pixelArray;
        }

        /// <summary>
        /// The sum of each column.
        /// </summary>
        public int[] getArrayX()
        {
            int[] sums = new int[Size];
            for (int k = 0; k < pixelArray.Length; k++)
                sums[k % Size] += pixelArray[k];
            return sums;
        }

        /// <summary>
        /// The sum of each row.
        /// </summary>
        public int[] getArrayY()
        {
            int[] sums = new int[Size];
            for (int k = 0; k < pixelArray.Length; k++)
                sums[k / Size] += pixelArray[k];
            return sums;
        }

        public Bitmap getMiddleImage()
        {
            return GrayImage.toBitmap(pixelArray, Size, Size);
        }
    }
}
