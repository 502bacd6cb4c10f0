using System.Windows.Forms;
using Peldador.Chengdu.HarrySegment80;
using Peldador.ImagePreProcessings80;
using Peldador.ImageProcessings80;
using Peldador.NeuralFilters80;
using Peldador.TransApplet80.BioFilter80;
using Peldador.TransApplet80.ImageSignatureFilter80;
using Peldador.TransApplet80.InputList80;
using Peldador.TransApplet80.NeuralFilter80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.UnsupervisedFilter80;

namespace Peldador.TransApplet80.EntryPoint80
{
    /// <summary>
    /// The program's way into the library: one object for each filter, source and result.
    /// </summary>
    public class EntryPoint80
    {
        public ImageSignatureFilter signatureFilter = new ImageSignatureFilter();

        /// <summary>
        /// The neural and bio filters each under two names: trained by the second, matched by the first.
        /// </summary>
        public NeuralFilter neuralFilter;
        public NeuralFilter neuralFilter2;
        public BioFilter bioFilter;
        public BioFilter bioFilter2;
        public UnsupervisedFilter unsupervisedFilter;

        /// <summary>
        /// One NeuralNet filter under two names: trained by one, matched by the other.
        /// </summary>
        public NeuralNetFilter neuralNetFilter = new NeuralNetFilter();
        public NeuralNetFilter neuralnet2;

        public SmallSegment smallSegment = new SmallSegment();
        public ImagePreProcessingFilter imagePreProcessingFilter = new ImagePreProcessingFilter();
        public ImageProcessingFilter imageProcessingFilter = new ImageProcessingFilter();

        /// <summary>
        /// One input module under two names.
        /// </summary>
        public InputModule inputModule = new InputModule();
        public InputModule input;

        public AviVideo70.AviVideo70 aviVideo70 = new AviVideo70.AviVideo70();
        public Results_1N results_1N;

        public EntryPoint80(RichTextBox r)
        {
            neuralFilter = new NeuralFilter(r);
            neuralFilter2 = neuralFilter;
            bioFilter = new BioFilter(r);
            bioFilter2 = bioFilter;
            unsupervisedFilter = new UnsupervisedFilter(r);
            neuralnet2 = neuralNetFilter;
            input = inputModule;
        }
    }
}
