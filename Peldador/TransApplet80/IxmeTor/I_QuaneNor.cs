/*
 * Declares the contract for turning one bitmap into a list of image signatures.
 */
using System.Collections.Generic;
using Peldador.TransApplet80.ImageSignature80;
using System.Drawing;

namespace Peldador.TransApplet80.IxmeTor
{
     interface I_QuaneNor
    {
        List<ImageSignature80.ImageSignature80> getImageSignatureList(Bitmap b);
    }
}
