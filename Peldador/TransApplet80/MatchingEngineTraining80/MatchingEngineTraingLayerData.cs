/*
 * Holds the neural filter's settings, the four data structures used in training, a set of link
 * labels and paths, and the owning object that prints messages. Each setter for ID, mode, opening
 * size and fault scale forces its value into a fixed range. The mode, size and scale setters then
 * print the stored value through appendText. The subclass reads these fields during training, and
 * the loader and writers fill and save the four structures.
 */
namespace Peldador.TransApplet80.MatchingEngineTraining80;


public class MatchingEngineTraingLayerData {
    /// <summary>
    /// Number of filter IDs: valid IDs run from 0 to 5, and idToNeurons has one case for each.
    /// </summary>
    internal const int NumberOfNeuralFilter = 6;

    internal MatchingEngineTraining80 a;

    internal Peldador.TransApplet80.MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf63 = null;

    public int iNeuralFilter;
    private bool canPrint = true;

    private bool abmNeuralFilterStatus = true;
	
    public bool trained = false;
    public bool bNeuralFilterTrained = false;
    public int iNeuralFilterPercent = 20;
    public int iNeuralFilterMode = 2;
    public int iNeuralFilterSize = (int) NeuralFilterSizeEnum.NORM;

    // Data for training
    internal DataStructureNF abmtga;
    /// <summary>
    /// abmtga and abmtga1 are stored in p1.txt and p2.txt, and the scaled pair in p3.txt and
    /// p4.txt. isTrained tests the first pair and check tests the scaled pair.
    /// </summary>
    internal DataStructureNF abmtga1;
    internal DataStructureNF abmtga_Scaled;
    internal DataStructureNF abmtga1_Scaled;

    internal bool useLinkLabel;

    // Linklabel
    internal string linkLabel = "linkLabel",
    linkPath = "linkPath",
    linkLabel1 = "linkLabel1",
    linkPath1 = "linkPath1",
    linkLabel2 = "Search Again",
    linkPath2 = "http://peldador.com",
    linkLabel3 = "Home",
    linkPath3 = "http://peldador.com";

    public MatchingEngineTraingLayerData(MatchingEngineTraining80 a1){
        a = a1;
    }

    public int getNeuralFilterID() {
        return iNeuralFilter;
    }

    /// <summary>
    /// Clamps to 0..5; for example, -3 becomes 0 and 9 becomes 5.
    /// </summary>
    public void setNeuralFilterID(int iCode) {
		if (iCode < 0) {
			iNeuralFilter = 0;
		}
		else if (iCode >= NumberOfNeuralFilter) {
			iNeuralFilter = NumberOfNeuralFilter - 1;
		}
		else {
			iNeuralFilter = iCode;
		}
	}

    public void setNeuralFilterStatus(bool b) {
		abmNeuralFilterStatus = b;
	}

    public bool getNeuralFilterStatus() {
		return abmNeuralFilterStatus;
	}

    /// <summary>
    /// An out-of-range value falls back to E_BYPASS, not to the field's initial value, and either
    /// way the resulting mode is printed.
    /// </summary>
    public void setNeuralFilterMode(int x) {
		if (x >= (int) NeuralFilterModeEnum.E_BYPASS && x <= (int) NeuralFilterModeEnum.E_USED) {
			iNeuralFilterMode = x;
		}
		else {
            iNeuralFilterMode = (int) NeuralFilterModeEnum.E_BYPASS;
		}

		com_mode();
	}
	
	public int getNeuralFilterMode() {
		return iNeuralFilterMode;
	}
	
	/// <summary>
	/// Any mode other than E_USED prints as Bypass.
	/// </summary>
	private void com_mode () {
		if (iNeuralFilterMode == (int) NeuralFilterModeEnum.E_BYPASS) {
			a.appendText("NeuralFilter Mode: Bypass\n");
		}
		else if (iNeuralFilterMode == (int) NeuralFilterModeEnum.E_USED) {
			a.appendText("NeuralFilter Mode: Used\n");
		}
		else {
			a.appendText("NeuralFilter Mode: Bypass\n");
		}
	}
	
	/// <summary>
	/// Out-of-range values fall back to NORM rather than to the nearest bound.
	/// </summary>
	public void setNeuralFilterSize(int x) {
		if (x >= (int) NeuralFilterSizeEnum.VERY_SMALL && x <= (int) NeuralFilterSizeEnum.VERY_LARGE) {
			iNeuralFilterSize = x;
		}
		else {
			iNeuralFilterSize = (int) NeuralFilterSizeEnum.NORM;
		}

		com_size();
    }
	
	public int getNeuralFilterSize() {
		return iNeuralFilterSize;
	}
	
    /// <summary>
    /// VERY_SMALL has no branch of its own, so it and any other unmatched value print as Very
    /// Small.
    /// </summary>
    private void com_size () {
		if (iNeuralFilterSize == (int) NeuralFilterSizeEnum.SMALL) {
			a.appendText("NeuralFilter Opening: Small\n");
		}
		else if (iNeuralFilterSize == (int) NeuralFilterSizeEnum.NORM) {
			a.appendText("NeuralFilter Opening: Normal\n");
		}
		else if (iNeuralFilterSize == (int) NeuralFilterSizeEnum.LARGE) {
			a.appendText("NeuralFilter Opening: Large\n");
		}
		else if (iNeuralFilterSize == (int) NeuralFilterSizeEnum.VERY_LARGE) {
			a.appendText("NeuralFilter Opening: Very Large\n");
		}
		else {
			a.appendText("NeuralFilter Opening: Very Small\n");
		}
	}
	
	/// <summary>
	/// Clamps to 0..100; for example, 150 stores 100 and -5 stores 0, and the stored value is then
	/// printed.
	/// </summary>
	public void setNeuralFilterScale(int x) {
		if (x < 0) {
			iNeuralFilterPercent = 0;
		}
		else if (x > 100) {
			iNeuralFilterPercent = 100;
		}
		else {
			iNeuralFilterPercent = x;
		}

		com_scale();
	}
	
	public int getNeuralFilterScale() {
		return iNeuralFilterPercent;
	}
	
	private void com_scale () {
        string NL = "\n";
		a.appendText("NeuralFilter Fault Scale: " + iNeuralFilterPercent + NL);
	}
	
	internal void setUseLinkLabel ( bool x) {
		useLinkLabel = x;
	}
	
	internal bool getUseLinkLabel () {
		return useLinkLabel;
	}
	
	internal void setLinkLabel ( string x) {
		linkLabel = x;
	}
	
	internal string getLinkLabel () {
		return linkLabel;
	}
	
	internal void setLinkPath ( string x) {
		linkPath = x;
	}
	
	internal string getLinkPath () {
		return linkPath;
	}
	
	internal void setLinkLabel1 ( string x1) {
		linkLabel1 = x1;
	}
	
	internal string getLinkLabel1 () {
		return linkLabel1;
	}
	
	internal void setLinkPath1 ( string x1) {
		linkPath1 = x1;
	}
	
	internal string getLinkPath1 () {
		return linkPath1;
	}
	
	internal void setLinkLabel2 ( string x2) {
		linkLabel2 = x2;
	}
	
	internal string getLinkLabel2 () {
		return linkLabel2;
	}
	
	internal void setLinkPath2 ( string x2) {
		linkPath2 = x2;
	}
	
	internal string getLinkPath2 () {
		return linkPath2;
	}
	
	internal void setLinkLabel3 ( string x3) {
		linkLabel3 = x3;
	}
	
	internal string getLinkLabel3 () {
		return linkLabel3;
	}
	
	internal void setLinkPath3 ( string x3) {
		linkPath3 = x3;
	}
	
	internal string getLinkPath3 () {
		return linkPath3;
	}

       
}
