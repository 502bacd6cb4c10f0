/*
 * Adds getN, an int getter, to the compute-from-W-by-H-array and int-array-getter pair.
 */
namespace Peldador.TransApplet80.HarrFilter.Feature0
{
    interface I_HaarFeatures
    {
        bool computeFeature(int[] imgArray, int W, int H);

        int[] getFeature();

        int getN();
    }
}
