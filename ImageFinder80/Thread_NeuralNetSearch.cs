/*
 * Runs a NeuralNet search over a list of image files and gathers every match into the script's
 * results. Each existing file is loaded, optionally used to retrain on the key, and then matched.
 * Each row found is copied with the file's ID, name and folder. When anything matched, the key is
 * written to c1_txt, and the results are sorted, loaded into the GUI lists and the first one is
 * shown.
 */
using System;
using System.Drawing;
using System.IO;
using Peldador.TransApplet80.Results_1N80;

namespace ImageFinder80
{
    /// <summary>
    /// The 1:N NeuralNet search on a worker thread: the trained key's place in each image.
    /// </summary>
    class Thread_NeuralNetSearch
    {
        private readonly Form1 f;
        public string c1_txt = "";
        public string key = "";
        public int matchingCode;
        /// <summary>
        /// 0 uses findMatch11, and any other value uses findMatch11ROI.
        /// </summary>
        public int Max_is_0_ROI_is_1;
        public string[] imageAbsoultePath;

        public Thread_NeuralNetSearch(Form1 f1)
        {
            f = f1;
        }

        /// <summary>
        /// Searches the GUI's current source list with the key trained once before.
        /// </summary>
        public void start(object o)
        {
            // The object argument is ignored; this path never retrains, so the NeuralNet must
            // already be trained.
            search(f.gui.inputList?.imageAbsoultePath, false);
        }

        /// <summary>
        /// Searches imageAbsoultePath, training the key on each image's size.
        /// </summary>
        public void start_DiffSize(object o)
        {
            search(imageAbsoultePath, true);
        }

        private void search(string[] paths, bool trainEach)
        {
            try
            {
                var script = f.mainMenuToAPI.script;
                var fast = new MainMenuToAPIFast(f);
                // A fresh result set replaces the last one before any image is read.
                script.results_1N = new Results_1N(f.richTextBox1);
                for (int i = 0; paths != null && i < paths.Length; i++)
                {
                    // The count is printed before the existence check, so skipped files still show
                    // up in it.
                    f.appendText("image " + i + " of " + paths.Length + "!\n");
                    if (!File.Exists(paths[i]))
                        continue;
                    Bitmap right;
                    using (Bitmap b = new Bitmap(paths[i]))
                        right = new Bitmap(b);
                    // A file whose training fails is skipped, not matched.
                    if (trainEach && !fast.neuralNet_Training(f.gui.bTrain, right))
                        continue;
                    Results_1N r = Max_is_0_ROI_is_1 == 0
                        ? script.neuralnet2.findMatch11(right, matchingCode)
                        : script.neuralnet2.findMatch11ROI(right, matchingCode);
                    for (int k = 0; r != null && k < r.getN(); k++)
                    {
                        // For C:\a\cat.jpg this adds ID cat, name cat.jpg and path C:\a.
                        script.results_1N.addImageID(Path.GetFileNameWithoutExtension(paths[i]));
                        script.results_1N.addImageName(Path.GetFileName(paths[i]));
                        script.results_1N.addImagePath(Path.GetDirectoryName(paths[i]));
                        script.results_1N.addX(r.getX(k));
                        script.results_1N.addY(r.getY(k));
                        script.results_1N.addW(r.getW(k));
                        script.results_1N.addH(r.getH(k));
                        script.results_1N.addR(r.getR(k));
                        script.results_1N.addScore(r.getScore(k));
                    }
                }
                // With no rows, nothing is written, sorted or shown.
                if (!script.results_1N.getStatus())
                {
                    f.appendText("No Match!\n");
                    return;
                }
                f.appendText(script.results_1N.toString() + "\n");
                f.appendText(script.results_1N.getNumberOfMatches() + " matches!\n");
                f.mainMenuToAPI.createFileNN(key, c1_txt);
                // Sorting comes before setListsOutput, so the lists and the first result shown
                // follow the sorted order.
                f.mainMenuToAPI.outputResults();
                f.gui.setListsOutput();
                f.gui.Button_First_Results(false);
            }
            catch (Exception e)
            {
                f.appendText(e.ToString() + "\n");
            }
        }
    }
}
