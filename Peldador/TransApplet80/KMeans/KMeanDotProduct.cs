/*
 * Scores how two integers match under one of two selectable rules.
 */
namespace Peldador.TransApplet80.KMeans
{
    public class KMeanDotProduct
    {
    public int dot(int x, int y, int dotCode)
    {
        if (dotCode == 0) return dot0(x, y);
        if (dotCode == 1) return dot1(x, y);
        // Codes other than 0 and 1 fall back to dot0.
        return dot0(x, y);
    }
    private int dot1(int x, int y)
    {
            int total = 0;
            // Both positive gives 4, both zero gives 0, and any other pair, such as (3, 0), gives
            // -1.
            if ((x > 0) && (y > 0)) total += 4;
            else if ((x == 0) && (y == 0)) total = total;
    else total--;

            return total;
    }

    private int dot0(int x, int y)
    {
            int total = 0;
            if ((x > 0) && (y > 0)) total++;

            return total;
    }

    }
}
