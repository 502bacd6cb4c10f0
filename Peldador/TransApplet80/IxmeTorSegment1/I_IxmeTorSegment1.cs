/*
 * Declares an internal contract whose members take a key bitmap and a source bitmap with ID, path
 * and name strings and return a Results_1N, and map a bitmap to a segment bitmap.
 */
using System;

using System.Drawing;

// Peldador Image SignatureFilter

using Peldador.TransApplet80.ImageSignatureFilter80;

// Peldador NeuralFilter

using Peldador.TransApplet80.NeuralFilter80;

// Peldador Return 1N Result Set

using Peldador.TransApplet80.Results_1N80;

using System.Windows.Forms;

namespace Peldador.TransApplet80.IxmeTorSegment1
{
    internal interface I_IxmeTorSegment1
    {
        Results_1N match11_pre_made_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name);
        /// <summary>
        /// Differs from the overload above only by the added PictureBox parameter.
        /// </summary>
        Results_1N match11_pre_made_Key(Bitmap bKey, Bitmap bSource, String ID, String path, String name, PictureBox p);
        Bitmap getImageSegment(Bitmap inputImage);
    }
}
