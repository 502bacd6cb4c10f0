using System;
using System.Windows.Forms;

namespace Peldador.TransApplet80.Helper80
{
    /// <summary>
    /// Writes progress text to one RichTextBox, from the window's thread or from a worker thread,
    /// and splits file paths.
    /// </summary>
    public class Helper80
    {
        private readonly RichTextBox richTextBox1;

        public Helper80(RichTextBox r)
        {
            richTextBox1 = r;
        }

        public void appendText(string s)
        {
            runOn(richTextBox1, () => richTextBox1.AppendText(s));
        }

        public void setText(string s)
        {
            runOn(richTextBox1, () => richTextBox1.Text = s);
        }

        /// <summary>
        /// Runs a change of a control on the thread that owns the control; a worker thread waits
        /// until it is done, so texts keep their order.
        /// </summary>
        internal static void runOn(Control c, Action a)
        {
            if (c == null || c.IsDisposed)
                return;
            if (c.InvokeRequired)
                c.Invoke(a);
            else
                a();
        }

        /// <summary>
        /// Both separators count, since paths may come from lists written on Windows.
        /// </summary>
        public string getFileName(string path)
        {
            return path.Substring(lastSeparator(path) + 1);
        }

        public string getDirectory(string path)
        {
            int i = lastSeparator(path);
            return i < 0 ? "" : path.Substring(0, i);
        }

        private static int lastSeparator(string path)
        {
            return Math.Max(path.LastIndexOf('/'), path.LastIndexOf('\\'));
        }
    }

    /// <summary>
    /// The output window of the training classes.
    /// </summary>
    public class MessageWindow : Helper80
    {
        public MessageWindow(RichTextBox r) : base(r)
        {
        }

        public bool IsWindowsVersion { get; set; } = true;
    }
}

namespace Peldador.TransApplet80.IxmeTor
{
    public class BasicFunction : Helper80.Helper80
    {
        public BasicFunction() : base(null)
        {
        }

        /// <summary>
        /// The file name without its extension, e.g. "cat.jpg" gives "cat".
        /// </summary>
        public string getIDFromFileName(string fileName)
        {
            return System.IO.Path.GetFileNameWithoutExtension(fileName);
        }
    }
}

namespace Peldador.TransApplet80.PictureBoxHelper
{
    public class PictureBoxHelper
    {
        public void setPictureBox(System.Drawing.Bitmap b, PictureBox p)
        {
            Helper80.Helper80.runOn(p, () => p.Image = b);
        }
    }
}
