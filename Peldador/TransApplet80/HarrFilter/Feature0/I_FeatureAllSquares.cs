/*
 * Contract taking an int image array sized W by H, returning bool, plus an int-array getter.
 */
namespace Peldador.TransApplet80.HarrFilter.Feature0
{
    interface I_FeatureAllSquares
    {
        bool computeFeature(int[] imgArray, int W, int H);

        int[] getFeature();

    }
}
