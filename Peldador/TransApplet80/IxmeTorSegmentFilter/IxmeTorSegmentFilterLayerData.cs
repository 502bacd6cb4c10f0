/*
 * Groups a training loader, a key-image processor and a matcher with a shared message string. Each
 * of the three is created once in the constructor and exposed as a field. The Low subclass
 * inherits that setup and adds no members.
 */
namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    internal class IxmeTorSegmentFilterLayerData
    {
        internal IxmeTorSegmentFilterTrain ixmeTorSegmentFilterTrain;
        internal IxmeTorSegmentFilterSetImage ixmeTorSegmentFilterSetImage;
        internal IxmeTorSegmentFilterMatch ixmeTorSegmentFilterMatch;

        internal string message = "";

        public IxmeTorSegmentFilterLayerData()
        {
            ixmeTorSegmentFilterTrain = new IxmeTorSegmentFilterTrain();
            ixmeTorSegmentFilterSetImage = new IxmeTorSegmentFilterSetImage();
            ixmeTorSegmentFilterMatch = new IxmeTorSegmentFilterMatch();
        }
    } // end class

    internal class IxmeTorSegmentFilterLayerLow : IxmeTorSegmentFilterLayerData
    {
        public IxmeTorSegmentFilterLayerLow()
        {
        }
    } // end class
} // end namespace 
