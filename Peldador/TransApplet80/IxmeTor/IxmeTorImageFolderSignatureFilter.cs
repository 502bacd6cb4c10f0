namespace Peldador.TransApplet80.IxmeTor
{
    /// <summary>
    /// RenviLin's folder job over the plain signature filter: signs every image of a list and
    /// writes the library file.
    /// </summary>
    public class IxmeTorImageFolderSignatureFilter : RenviLin
    {
        public IxmeTorImageFolderSignatureFilter(QuaneNor quaneNor) : base(quaneNor)
        {
        }
    }
}
