namespace Peldador.TransApplet80.MatchingEngineTrainingBF80
{
    /// <summary>
    /// The bounds that training learns: for each of the M attributes, the largest difference
    /// (radius) and relative difference in percent (relativeRadius) of a known matching pair, and
    /// the bound type.
    /// </summary>
    public class abmBioLayerSW
    {
        public int M;
        public int[] radius;
        public int[] relativeRadius;
        public int[] type;
    }

    public class MatchingEngineTrainingBF80
    {
        private readonly abmBioLayerSW abmbilsw = new abmBioLayerSW();

        public abmBioLayerSW getAbmbilsw()
        {
            return abmbilsw;
        }
    }
}
