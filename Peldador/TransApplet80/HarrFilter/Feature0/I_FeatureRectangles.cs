/*
 * Same two-method contract: compute from a W-by-H int array, and return an int array.
 */
namespace Peldador.TransApplet80.HarrFilter.Feature0
{
    interface I_FeatureRectangles
    {
        bool computeFeature(int[] imgArray, int W, int H);

        int[] getFeature();

    }
}
