/*
 * Runs image segment matching through a library segment matcher and writes progress and results
 * into the form. A caller first stores inputs with setInput (two bitmaps) or setInput1N (one
 * bitmap and a list of file paths), then calls start11 or start_1N; each starter has the
 * single-Object signature that thread start delegates accept. Both starters attach the script's
 * signature and neural filters to the matcher and put the outcome in the script's shared
 * results_1N. On a match they write c1.txt, output results and refresh the GUI lists, setting
 * completed only after that.
 */
using System;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.ImageSignature80;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace ImageFinder80
{
    class Thread_HaarSegment
    {
        Form1 f;
        /// <summary>
        /// Cleared when a run begins and set true only after a run reaches its output steps, so a
        /// failure, no match or exception leaves it false.
        /// </summary>
        public bool completed;
        Bitmap b1 = null;
        Bitmap b2 = null;
        /// <summary>
        /// Built once in the constructor and reused for every run of this instance.
        /// </summary>
        Peldador.TransApplet80.HarrSegment.HarrSegment haarSegment;
        /// <summary>
        /// Targets for start_1N; while this is null start_1N returns at once.
        /// </summary>
        string[] imageAbsoultePath = null;
        int matchingCode = -1;
        
        public bool setInput(Bitmap b1, Bitmap b2,  string outputFolder)
        {
            // Only references are stored, so the bitmaps must stay undisposed until start11 has
            // used them.
            this.b1 = b1;
            this.b2 = b2;
            
            this.outputFolder = outputFolder;

            return true;
        }

        public bool setInput1N(Bitmap b1,  string[] imageAbsoultePath1, string outputFolder, string c1_txt1, int matchingCode1)
        {
            // b2 is not set here because start_1N loads each target bitmap from disk itself.
            this.b1 = b1;
           
            this.outputFolder = outputFolder;
            this.imageAbsoultePath = imageAbsoultePath1;
            this.c1_txt = c1_txt1;
            this.matchingCode = matchingCode1;
            return true;
        }

        public string key = "";
        public string c1_txt = "";
        private string outputFolder = "";

        public Thread_HaarSegment(Form1 f1)
        {
            f = f1;
            completed = false;
            // The matcher is given the form's rich text box at creation.
            haarSegment = new Peldador.TransApplet80.HarrSegment.HarrSegment(f1.richTextBox1);
        }


        
        public void start11(Object o)
        {
            // start11 has no null check on its inputs, so setInput must run first.
            completed = false;
           
         
            
            // Filters are read from the script on every run, so the filter objects the script
            // holds at call time are the ones used.
            haarSegment.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);
            haarSegment.setNeuralFilter(f.mainMenuToAPI.script.neuralFilter);

            string theName = f.gui.theName;
            string thePath = f.gui.thePath;

            // The GUI's current name is passed twice, with its path between, and pictureBox4 is
            // handed to the matcher.
            f.mainMenuToAPI.script.results_1N = haarSegment.match11(b1, b2, theName, thePath, theName, f.pictureBox4);

            // A null result means the match call failed, which is reported apart from a result
            // whose status says no match.
            if (f.mainMenuToAPI.script.results_1N == null)
            {
                f.appendText("Image Segment 1:1 Matching fails!\n");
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

        //The starter function for image segment 1:N search
        public void start_1N(Object o)
        {
            try
            {
                // Returning here leaves completed holding whatever an earlier run left, since it
                // is only cleared on the next line.
                if (imageAbsoultePath == null) { return; }
                completed = false;
               

                haarSegment.setImageSignatureFilter(f.mainMenuToAPI.script.signatureFilter);
                haarSegment.setNeuralFilter(f.mainMenuToAPI.script.neuralFilter);

                Results_1N r80 = null;
              

                // A fresh accumulator replaces any earlier results; each file's matches are
                // appended to it by addResults.
                f.mainMenuToAPI.script.results_1N = new Results_1N(f.richTextBox1);

                for (int i = 0; i < imageAbsoultePath.Length; i++)
                {
                    // The text is cleared on every pass, so only the current progress line shows,
                    // e.g. "image 2 of 5!" while the third of five files is matched.
                    f.setText("");
                    f.appendText("image " + i + " of " + imageAbsoultePath.Length + "!\n");

                    string imagePath1 = imageAbsoultePath[i];
                    string imageName1 = f.mainMenuToAPI.h80.getFileName(imagePath1);
                    string imageNameDir1 = f.mainMenuToAPI.h80.getDirectory(imagePath1);
                    // r80 and b2 are reset per file so nothing carries over from the previous
                    // pass.
                    r80 = null;
                    
                    b2 = null;

                    // Paths that do not exist are skipped with no message.
                    if (System.IO.File.Exists(imagePath1))
                    {

                        // FromFile keeps the file open until the image is freed, so b2 is disposed
                        // once matched.
                        b2 = (Bitmap)Bitmap.FromFile(imagePath1);

                        r80 = haarSegment.match11(b1, b2, imageName1, imageNameDir1, imageName1, f.pictureBox4);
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

                // The per-file progress log is cleared before the output steps run.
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
                // Any exception, such as a file that cannot be loaded as a Bitmap, is written to
                // the form and ends the search with completed false.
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
            // An accumulator must already be in results_1N; start_1N creates one before its loop.
            if (f.mainMenuToAPI.script.results_1N == null)
            {
                f.appendText("Samlle segment add records fails 2!\n");
                return false;
            }


            // For each match index k one ID, name, path, score, X, Y, W and H are added, e.g. 3
            // matches in r80 add 3 of each to the accumulator.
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
