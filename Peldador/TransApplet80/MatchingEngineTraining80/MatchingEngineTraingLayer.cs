/*
 * Keeps the neural filter's training state and delegates the work to three helpers: a trainer, a
 * loader and a post-processing writer, each built with a reference back to this layer.
 * Construction loads the four stored data structures from disk and then marks the layer trained.
 * Training and retraining read the current filter ID and opening size from the inherited settings
 * and turn the ID into a neuron count. They pass the files and numbers to the trainer, and its
 * outcome becomes the shared trained flag. Failures are printed through the owner's appendText and
 * are not thrown.
 */
namespace Peldador.TransApplet80.MatchingEngineTraining80;

using System;
using System.Windows.Forms;

public class MatchingEngineTraingLayer : MatchingEngineTraingLayerData {

    internal MatchingEngineTrainingObject trainObject;
    
    internal QuickLoad quickLoad;
    internal PostProcessing postPro;
    /// <summary>
    /// The load runs before trained is set, so the flag reads true even if the load printed errors;
    /// isTrained still returns false while either unscaled structure is null.
    /// </summary>
    public MatchingEngineTraingLayer(MatchingEngineTraining80 a1) : base(a1) {
        trainObject = new MatchingEngineTrainingObject(this);
        quickLoad = new QuickLoad(this);
        postPro = new PostProcessing(this);
        quickLoad.loadDataStructure();
        trained = true;
    }

    /// <summary>
    /// A null argument leaves the current bf63 in place and returns false.
    /// </summary>
    public bool setBFTrain (Peldador.TransApplet80.MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf63_1) {
		if ( bf63_1 == null ) {
			return false;
		}
		else {
			bf63 = bf63_1;
			return true;
		}
	}

    /// <summary>
    /// Both unscaled structures must exist before the trained flag is consulted; a missing one
    /// prints the retrain notice and returns false whatever the flag holds.
    /// </summary>
    internal bool isTrained()
    {
        if (abmtga == null)
        {
            a.appendText("Your setting requires Neural Filter training (Again)! \n");
            return false;
        }
        else if (abmtga1 == null)
        {
            a.appendText("Your setting requires Neural Filter training (Again)! \n");
            return false;
        }
        else
        {
            return trained;
        }
    }

    /// <summary>
    /// -1 is checked first, so it is returned when both scaled structures are null; -2 means only
    /// the second is missing.
    /// </summary>
    internal int check()
    {
        if (abmtga_Scaled == null)
        {
            return -1;
        }
        else if (abmtga1_Scaled == null)
        {
            return -2;
        }
        else
        {
            return 0;
        }
    }

    /// <summary>
    /// Adds a failure line on top of training, which has already updated trained and printed any
    /// exception, so a thrown error yields two messages.
    /// </summary>
    internal bool train(string templateFile, string matchFile)
    {
        bool b = training(templateFile, matchFile);
        if (!b)
        {
            a.appendText("NeuralFilter: NeuralFilter Training Fail!\n");
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Differs from the two-file overload only in passing tCode on to the trainer.
    /// </summary>
    internal bool train(string templateFile, string matchFile, int tCode)
    {
        bool b = training(templateFile, matchFile, tCode);
        if (!b)
        {
            a.appendText("NeuralFilter: NeuralFilter Training Fail!\n");
            return false;
        }
        else
        {
            return true;
        }
    }

    /* Neural Filter Re-Training */
    internal bool retrain(string templateFile, string matchFile)
    {
        bool b = retraining(templateFile, matchFile);
        if (!b)
        {
            a.appendText("NeuralFilter: NeuralFilter Training Fail!\n");
            return false;
        }
        else
        {
            return true;
        }
    }

    public bool DeleteTrainAndSave()
    {
        bool b;
        b = trainObject.DeleteTrainAndSave();

        if (!b)
        {
            a.appendText("NeuralFilter: Delete Training & Save Fail!\n");
            return false;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// Maps a filter ID to a neuron count; for example, ID 1 gives 200 and ID 5 gives 10. IDs 0 and
    /// 3 give 50, as does any ID outside 0 to 5, which only a direct write to the public
    /// iNeuralFilter can produce.
    /// </summary>
    public int idToNeurons(int iInput)
    {
        switch (iInput)
        {
            case 0:
                return 50;
            case 1:
                return 200;
            case 2:
                return 100;
            case 3:
                return 50;
            case 4:
                return 25;
            case 5:
                return 10;

            default:
                return 50;
        }
    }

    /// <summary>
    /// The neuron count and opening size are read at call time, so the ID and size setters must run
    /// before training for new values to apply.
    /// </summary>
    public bool training(string templateFile, string matchFile)
    {
        bool b = true;
        int tt = idToNeurons(getNeuralFilterID());
        int size_t = iNeuralFilterSize;

        try
        {
            b = trainObject.run(templateFile, matchFile, tt, size_t);
        }
        catch (Exception e)
        {
            a.appendText(e.ToString() + "\n");
            trained = false;
            return false;
        }
        trained = b;
        return b;
    }

    /* Neural Filter Re-Training */
    public bool retraining(string templateFile, string matchFile)
    {
        bool b = true;
        int tt = idToNeurons(getNeuralFilterID());
        int size_r = iNeuralFilterSize;

        try
        {
            b = trainObject.runRetrain(templateFile, matchFile, tt, size_r);
        }
        catch (Exception e)
        {
            a.appendText(e.ToString() + "\n");
            // A failed retrain also clears trained, so isTrained reports false until a later
            // training succeeds.
            trained = false;
            return false;
        }
        trained = b;
        return b;
    }

    public bool training(string templateFile, string matchFile, int tCode)
    {
        bool b = true;
        int tt = idToNeurons(getNeuralFilterID());
        int size_t = iNeuralFilterSize;
        try
        {
            b = trainObject.run(templateFile, matchFile, tt, size_t, tCode);
        }
        catch (Exception e)
        {
            a.appendText(e.ToString() + "\n");
            trained = false;
            return false;
        }
        trained = b;
        return b;
    }
}
