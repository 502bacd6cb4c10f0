using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.Results_1N80;

namespace Peldador.TransApplet80.HarrSegment
{
    /// <summary>
    /// The segment matcher with the sample patterns of data/sample/: finds the key in each
    /// segment of a source image.
    /// </summary>
    public class HarrSegment : IxmeTorSegment1.IxmeTorSegment1
    {
        public HarrSegment(RichTextBox r)
            : base(r, Directory.GetFiles(Path.Combine(Application.StartupPath, "data", "sample")), null, null, null, null)
        {
        }

        public Results_1N match11(Bitmap bKey, Bitmap bSource, String ID, String path, String name, PictureBox p)
        {
            return match11_pre_made_Key(bKey, bSource, ID, path, name, p);
        }
    }
}
