/*
 * Declares calls to load an image and sample files, run processing, and read back a matched
 * region's x, y, width and height.
 */
namespace Peldador.TransApplet80.IxmeTorSingleManualSegment
{
    public interface I_IxmeTorSingleManualSegment
    {
        bool setImage(string fileName);
        bool setSampleDataStructure(string[] inputFiles);
        bool process();
        int getX();
        int getY();
        int getW();
        int getH();
    }

}
