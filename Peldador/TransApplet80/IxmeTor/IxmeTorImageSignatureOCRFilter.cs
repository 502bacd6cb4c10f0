using System.Windows.Forms;

namespace Peldador.TransApplet80.IxmeTor
{
    /// <summary>
    /// The signature filter of the OCR pipeline: QuaneNor's segments and signatures, with the OCR
    /// segmenter, the text box for the text and the OCR folder.
    /// </summary>
    public class IxmeTorImageSignatureOCRFilter : QuaneNor
    {
        public IxmeTorSegment1.IxmeTorSegment1 ixmeTorSegment1;

        public TextBox textBoxOCR;

        public string ocrPath;
    }
}
