/*
 * Defines integer codes that select a matching mode, with every value distinct. The ten-thousands
 * digit picks the prefix group, the thousands digit the filter kind and the last digits the
 * matching variant, so 22004 reads as group 2, filter 2, variant 4.
 */
using System.Windows.Forms;

namespace ImageFinder80
{
    public class Constant
    {

        /// <summary>
        /// Unprefixed codes fill 1001 to 4002, below 10000. This keeps the ten-thousands digit free
        /// for the prefixed groups further down.
        /// </summary>
        internal const int Unsupervised_Matching1N = 1001;
        internal const int Unsupervised_MatchingNN = 1002;
        internal const int Unsupervised_MatchingNM2 = 1003;

        internal const int BioFilter_Matching1N = 2001;
        internal const int BioFilter_MatchingNN = 2002;
        internal const int BioFilter_MatchingNM2 = 2003;
        internal const int BioFilter_MatchingNM3 = 2004;
        internal const int BioFilter_MatchingNM4 = 2005;

        internal const int NeuralFilter_Matching1N = 3001;
        internal const int NeuralFilter_MatchingNN = 3002;
        internal const int NeuralFilter_MatchingNM2 = 3003;
        internal const int NeuralFilter_MatchingNM3 = 3004;
        internal const int NeuralFilter_MatchingNM4 = 3005;
        /// <summary>
        /// This 1NSort code, 3006, is the only sixth variant, and no TwoLayer or SmallSegment code
        /// is derived from it.
        /// </summary>
        internal const int NeuralFilter_Matching1NSort = 3006;

        /// <summary>
        /// The NeuralNet codes have only two variants, and neither prefixed group below has a
        /// NeuralNet counterpart.
        /// </summary>
        internal const int NeuralNet_Matching1N = 4001;
        internal const int NeuralNet_MatchingNN = 4002;


        /// <summary>
        /// Each TwoLayer code is its unprefixed code plus 10000. For example, BioFilter_MatchingNM3
        /// is 2004 and TwoLayer_BioFilter_MatchingNM3 is 12004.
        /// </summary>
        internal const int TwoLayer_Unsupervised_Matching1N = 11001;
        internal const int TwoLayer_Unsupervised_MatchingNN = 11002;
        internal const int TwoLayer_Unsupervised_MatchingNM2 = 11003;


        internal const int TwoLayer_BioFilter_Matching1N = 12001;
        internal const int TwoLayer_BioFilter_MatchingNN = 12002;
        internal const int TwoLayer_BioFilter_MatchingNM2 = 12003;
        internal const int TwoLayer_BioFilter_MatchingNM3 = 12004;
        internal const int TwoLayer_BioFilter_MatchingNM4 = 12005;


        internal const int TwoLayer_NeuralFilter_Matching1N = 13001;
        internal const int TwoLayer_NeuralFilter_MatchingNN = 13002;
        internal const int TwoLayer_NeuralFilter_MatchingNM2 = 13003;
        internal const int TwoLayer_NeuralFilter_MatchingNM3 = 13004;
        internal const int TwoLayer_NeuralFilter_MatchingNM4 = 13005;



        /// <summary>
        /// Each SmallSegment code is its unprefixed code plus 20000, so 3005 becomes 23005.
        /// </summary>
        internal const int SmallSegment_Unsupervised_Matching1N = 21001;
        internal const int SmallSegment_Unsupervised_MatchingNN = 21002;
        internal const int SmallSegment_Unsupervised_MatchingNM2 = 21003;


        internal const int SmallSegment_BioFilter_Matching1N = 22001;
        internal const int SmallSegment_BioFilter_MatchingNN = 22002;
        internal const int SmallSegment_BioFilter_MatchingNM2 = 22003;
        internal const int SmallSegment_BioFilter_MatchingNM3 = 22004;
        internal const int SmallSegment_BioFilter_MatchingNM4 = 22005;


        internal const int SmallSegment_NeuralFilter_Matching1N = 23001;
        internal const int SmallSegment_NeuralFilter_MatchingNN = 23002;
        internal const int SmallSegment_NeuralFilter_MatchingNM2 = 23003;
        internal const int SmallSegment_NeuralFilter_MatchingNM3 = 23004;
        internal const int SmallSegment_NeuralFilter_MatchingNM4 = 23005;

    }
}
