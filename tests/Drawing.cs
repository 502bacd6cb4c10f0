using System.Drawing;
using System.IO;

namespace ImageFinder80.Tests
{
    /// <summary>
    /// Pictures that the tests draw.
    /// </summary>
    internal static class Drawing
    {
        /// <summary>
        /// A white picture with a square outline, black or of the gray shade given, or blank where
        /// size is 0.
        /// </summary>
        internal static Bitmap square(int width, int height, int x, int y, int size, int pen = 6, int shade = 0)
        {
            Bitmap b = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.White);
                if (size > 0)
                    using (Pen p = new Pen(Color.FromArgb(shade, shade, shade), pen))
                        g.DrawRectangle(p, x + pen / 2, y + pen / 2, size - pen, size - pen);
            }
            return b;
        }

        internal static string save(Bitmap b, string folder, string name)
        {
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name);
            b.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            return file;
        }

        internal static string newFolder(string name)
        {
            string folder = Path.Combine(Path.GetTempPath(), "if80_" + name);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);
            Directory.CreateDirectory(folder);
            return folder;
        }
    }
}
