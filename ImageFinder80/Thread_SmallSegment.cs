/*
 * Runs small segment matching by configuring the script's shared smallSegment matcher, with
 * starters whose single-Object signature fits thread start delegates. Inputs come first from
 * setInput (two bitmaps and an x, y pair) or setInput1N (one bitmap, a list of file paths and the
 * pair). Each starter sets the matcher's window to b1's size, passes the pair through setData,
 * attaches the signature filter plus a neural, bio or unsupervised filter, and stores the outcome
 * in the script's results_1N. On a match a starter writes c1.txt, outputs results and refreshes
 * the GUI lists, and only then sets completed true.
 */
using System;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.ImageSignature80;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ImageFinder80
{
    class Thread_SmallSegment
    {
        Form1 f;
        /// <summary>
        /// Cleared when a run begins and set true only after the output steps, so a failure, no
        /// match or exception leaves it false.
        /// </summary>
        public bool completed;
        Bitmap b1 = null;
        Bitmap b2 = null;
         
        /// <summary>
        /// x1 and y1 are handed to smallSegment.setData by every starter.
        /// </summary>
        int x1 = 0;
        int y1 = 0;
        string[] imageAbsoultePath = null;
        int matchingCode = -1;
        
        /// <summary>
        /// Inputs for the one-to-one starters start, start_bioFilter and start_unsupervised; only
        /// references to the bitmaps are kept.
        /// </summary>
        public bool setInput(Bitmap b1, Bitmap b2, int x1, int y1, string outputFolder)
        {
            this.b1 = b1;
            this.b2 = b2;
            this.x1 = x1;
            this.y1 = y1;
            this.outputFolder = outputFolder;

            return true;
        }

        /// <summary>
        /// Inputs for start_NeuralFilter1N; b2 is not set because that starter loads each target
        /// from disk.
        /// </summary>
        public bool setInput1N(Bitmap b1,  string[] imageAbsoultePath1, int x1, int y1, string outputFolder, string c1_txt1, int matchingCode1)
        {
            this.b1 = b1;
            this.x1 = x1;
            this.y1 = y1;
            this.outputFolder = outputFolder;
            this.imageAbsoultePath = imageAbsoultePath1;
            this.c1_txt = c1_txt1;
            this.matchingCode = matchingCode1;
            return true;
        }

        public string key = "";
        public string c1_txt = "";
        private string outputFolder = "";

        /// <summary>
        /// No matcher is built here; every starter configures smallSegment held by the form's
        /// script, so that matcher is shared with anything else using the same script.
        /// </summary>
        public Thread_SmallSegment(Form1 f1)
        {
            f = f1;
            completed = false;
        }


        
        /// <summary>
        /// Neural-filter one-to-one match of b1 against b2; setInput must have run, as b1's size is
        /// read at once.
        /// </summary>
        public void start(Object o)
        {
            completed = false;
            int x = x1;
            int y = y1;
         
            // The window always comes from b1's size, e.g. a 64 by 48 b1 gives setWindow(64, 48).
            f.mainMenuToAPI.script.smallSegment.setWindow(b1.Width, b1.Height);
            f.mainMenuToAPI.script.smallSegment.setData(x, y);

            // Filters are read from the script at call time, so the matcher uses whatever filter
            // objects the script holds now.
            f.mainMenuToAPI.script.smallSegment.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);
            f.mainMenuToAPI.script.smallSegment.setNeuralFilter(f.mainMenuToAPI.script.neuralFilter);

            string theName = f.gui.theName;
            string thePath = f.gui.thePath;

            // The GUI's current name is passed twice, with its path between, and pictureBox4 is
            // handed to the matcher.
            f.mainMenuToAPI.script.results_1N = f.mainMenuToAPI.script.smallSegment.findmatch11_NeuralFilter_LargeImage(b1, b2, theName, thePath, theName, f.pictureBox4);

            // A null result means the match call failed, reported apart from a result whose status
            // says no match.
            if (f.mainMenuToAPI.script.results_1N == null)
            {
                f.appendText("Small Segment 1:1 Matching fails!\n");
                return;
            }

            if (f.mainMenuToAPI.script.results_1N.getStatus())
            {
                // With isFinal set the text box is cleared so only this result's report remains.
                if (f.isFinal)
                {
                    f.setText("");
                }
                f.appendText(f.mainMenuToAPI.script.results_1N.toString() + "\n");
                f.appendText(f.mainMenuToAPI.script.results_1N.getNumberOfMatches() + " matches!\n");
            }
            else
            {
                f.appendText("No Match!\n");
                return;
            }

            // The text of textBox1 is saved as c1.txt under dataDir before results are output and
            // the lists refreshed.
            string c1_text = f.textBox1.Text;
            string c1_path = f.dataDir + "c1.txt";
            f.mainMenuToAPI.createFileNN(c1_text, c1_path);
            f.mainMenuToAPI.outputResults();
            f.gui.setListsOutput();

          
                f.gui.Button_First_Results(false);
                f.gui.Button_current_source();
            
            completed = true;
        }

        /// <summary>
        /// Same flow as start but with the bio filter and findmatch11_BioFilter; it never clears
        /// the text for isFinal, passes no picture box, and skips the two button steps after
        /// output.
        /// </summary>
        public void start_bioFilter(Object o)
        {
            completed = false;
            int x = x1;
            int y = y1;

            f.mainMenuToAPI.script.smallSegment.setWindow(b1.Width, b1.Height);
            f.mainMenuToAPI.script.smallSegment.setData(x, y);

            f.mainMenuToAPI.script.smallSegment.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);
            // The bio filter is attached in place of the neural filter that start attaches.
            f.mainMenuToAPI.script.smallSegment.setBioFilter(f.mainMenuToAPI.script.bioFilter);

            string theName = f.gui.theName;
            string thePath = f.gui.thePath;

            f.mainMenuToAPI.script.results_1N = f.mainMenuToAPI.script.smallSegment.findmatch11_BioFilter(b1, b2, theName, thePath, theName);

            if (f.mainMenuToAPI.script.results_1N == null)
            {
                f.appendText("Small Segment 1:1 Matching fails!\n");
                return;
            }

            if (f.mainMenuToAPI.script.results_1N.getStatus())
            {
                f.appendText(f.mainMenuToAPI.script.results_1N.toString() + "\n");
                f.appendText(f.mainMenuToAPI.script.results_1N.getNumberOfMatches() + " matches!\n");
            }
            else
            {
                f.appendText("No Match!\n");
                return;
            }

            string c1_text = f.textBox1.Text;
            string c1_path = f.dataDir + "c1.txt";
            f.mainMenuToAPI.createFileNN(c1_text, c1_path);
            f.mainMenuToAPI.outputResults();
            f.gui.setListsOutput();
            // completed is set straight after the lists are refreshed, as this path has no button
            // steps.
            completed = true;


        }
        /// <summary>
        /// Same steps as start_bioFilter, but with the script's unsupervised filter and
        /// findmatch11_Unsupervised.
        /// </summary>
        public void start_unsupervised(Object o)
        {
            completed = false;
            int x = x1;
            int y = y1;

           
                f.mainMenuToAPI.script.smallSegment.setWindow(b1.Width, b1.Height);
                f.mainMenuToAPI.script.smallSegment.setData(x, y);

                f.mainMenuToAPI.script.smallSegment.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);
                // The unsupervised filter is attached where the other one-to-one starters attach a
                // neural or bio filter.
                f.mainMenuToAPI.script.smallSegment.setUnsupervisedFilter(f.mainMenuToAPI.script.unsupervisedFilter);


                string theName = f.gui.theName;
                string thePath = f.gui.thePath;

                // A null return here is reported with the same failure message the other
                // one-to-one starters use.
                f.mainMenuToAPI.script.results_1N = f.mainMenuToAPI.script.smallSegment.findmatch11_Unsupervised(b1, b2, theName, thePath, theName);

                if (f.mainMenuToAPI.script.results_1N == null)
                {
                    f.appendText("Small Segment 1:1 Matching fails!\n");
                    return;
                }

                if (f.mainMenuToAPI.script.results_1N.getStatus())
                {
                    f.appendText(f.mainMenuToAPI.script.results_1N.toString() + "\n");
                    f.appendText(f.mainMenuToAPI.script.results_1N.getNumberOfMatches() + " matches!\n");
                }
                else
                {
                    f.appendText("No Match!\n");
                    return;
                }

                string c1_text = f.textBox1.Text;
                string c1_path = f.dataDir + "c1.txt";
                f.mainMenuToAPI.createFileNN(c1_text, c1_path);
                f.mainMenuToAPI.outputResults();
                f.gui.setListsOutput();
                // Reached only when the accumulated status reports a match; each early return
                // above leaves completed false.
                completed = true;
           


        }

        //The starter function for small segment 1:N search
        public void start_NeuralFilter1N(Object o)
        {
            // Exceptions from any step, including loading files, are caught below so the starter
            // itself does not throw.
            try
            {
                // Returning here leaves completed holding whatever an earlier run left, since it
                // is only cleared on the next line.
                if (imageAbsoultePath == null) { return; }
                completed = false;
                int x = x1;
                int y = y1;

                // The window and pair are set once here, and setData is called again at the top of
                // each pass, so every file is matched with the same x, y pair.
                f.mainMenuToAPI.script.smallSegment.setWindow(b1.Width, b1.Height);
                f.mainMenuToAPI.script.smallSegment.setData(x, y);

                f.mainMenuToAPI.script.smallSegment.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);
                f.mainMenuToAPI.script.smallSegment.setNeuralFilter(f.mainMenuToAPI.script.neuralFilter);

                Results_1N r80 = null;
              

                // A fresh accumulator replaces any earlier results; each file's matches are
                // appended to it by addResults.
                f.mainMenuToAPI.script.results_1N = new Results_1N(f.richTextBox1);

                for (int i = 0; i < imageAbsoultePath.Length; i++)
                {
                    // The text is not cleared per file, so progress lines pile up, e.g. "image 0
                    // of 3!", "image 1 of 3!", "image 2 of 3!" for three files.
                    f.appendText("image " + i + " of " + imageAbsoultePath.Length + "!\n");
                    f.mainMenuToAPI.script.smallSegment.setData(x, y);

                    string imagePath1 = imageAbsoultePath[i];
                    string imageName1 = f.mainMenuToAPI.h80.getFileName(imagePath1);
                    string imageNameDir1 = f.mainMenuToAPI.h80.getDirectory(imagePath1);
                    r80 = null;
                    
                    // r80 and b2 are reset per file so nothing carries over from the previous
                    // pass.
                    b2 = null;

                    // Paths that do not exist are skipped with no message.
                    if (System.IO.File.Exists(imagePath1))
                    {

                        // Each image is loaded fresh into b2; FromFile keeps its file open until the
                        // image is freed, so b2 is disposed once matched.
                        b2 = (Bitmap)Bitmap.FromFile(imagePath1);

                        r80 = f.mainMenuToAPI.script.smallSegment.findmatch11_NeuralFilter_LargeImage(b1, b2, imageName1, imageNameDir1, imageName1, f.pictureBox4);
                        b2.Dispose();

                        // A null result for one file is reported and the loop moves to the next
                        // file instead of ending the search.
                        if (r80 == null)
                        {
                            f.appendText("No Match!\n");
                            continue;
                        }

                        f.appendText(r80.toShortString() + "\n");
                        addResults(r80);
                    }
                }

                if (f.mainMenuToAPI.script.results_1N == null)
                {
                    f.appendText("No Match!\n");
                    return;
                }

                // The status of the accumulated results decides whether anything was found across
                // all files.
                if (f.mainMenuToAPI.script.results_1N.getStatus())
                {
                    f.appendText(f.mainMenuToAPI.script.results_1N.toString() + "\n");
                    f.appendText(f.mainMenuToAPI.script.results_1N.getNumberOfMatches() + " matches!\n");
                }
                else
                {
                    f.appendText("No Match!\n");
                    return;
                }

                // The whole progress log is cleared before the output steps.
                f.setText("");
                string c1_text = f.textBox1.Text;
                string c1_path = f.dataDir + "c1.txt";
                f.mainMenuToAPI.createFileNN(c1_text, c1_path);
                f.mainMenuToAPI.outputResults();
                f.gui.setListsOutput();


                // Result list 1
                f.gui.Button_First_Results(false);

                // Source list 1
                f.gui.Button_current_source();

                completed = true;
            }

            catch (Exception e)
            {
                // Any exception is written to the form and ends the search with completed false.
                f.appendText(e.ToString() + "\n");
            }
        }



        /// <summary>
        /// It adds the matching records on the current screen (r80) to 'all records that have been found so far'
        /// </summary>
        /// <param name="r80"></param>
        /// <returns></returns>
        public bool addResults(Results_1N r80)
        {
            // r80 is the result for one file; without it nothing is added.
            if (r80 == null)
            {
                f.appendText("Samlle segment add records fails 1!\n");
                return false;
            }
            // An accumulator must already be in results_1N; start_NeuralFilter1N creates one
            // before its loop.
            if (f.mainMenuToAPI.script.results_1N == null)
            {
                f.appendText("Samlle segment add records fails 2!\n");
                return false;
            }


            // For each match index k one ID, name, path, score, X, Y, W and H are added in turn,
            // e.g. 2 matches in r80 add 2 of each.
            int i = r80.getNumberOfMatches();
            for (int k = 0; k < i; k++)
            {
                f.mainMenuToAPI.script.results_1N.addImageID(r80.getImageID(k));
                f.mainMenuToAPI.script.results_1N.addImageName(r80.getImageName(k));
                f.mainMenuToAPI.script.results_1N.addImagePath(r80.getImagePath(k));
                f.mainMenuToAPI.script.results_1N.addScore(r80.getScore(k));
                f.mainMenuToAPI.script.results_1N.addX(r80.getX(k));
                f.mainMenuToAPI.script.results_1N.addY(r80.getY(k));
                f.mainMenuToAPI.script.results_1N.addW(r80.getW(k));
                f.mainMenuToAPI.script.results_1N.addH(r80.getH(k));
            }

            return true;
        }

    }

}
