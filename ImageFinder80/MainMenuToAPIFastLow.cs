/*
 * Holds the checks and loads shared by the NeuralNet matching steps: the key bitmap from gui, a
 * null test on the search bitmap, training, and loading one search file into bRight. Each failure
 * writes a message to the output and returns false, so callers can stop at the first failed step.
 */
using System;
using System.Drawing;
using Peldador.TransApplet80.Results_1N80;

namespace ImageFinder80
{
    /// <summary>
    /// The steps of a NeuralNet search: the reference (key) image, the search image, training.
    /// </summary>
    class MainMenuToAPIFastLow
    {
        protected Form1 f;
        protected Bitmap bReference;
        protected Bitmap bRight;
        protected Results_1N rTemp;

        public MainMenuToAPIFastLow(Form1 f1)
        {
            f = f1;
        }

        public bool fastmatching11_step1_referenceImage()
        {
            bReference = f.gui.bTrain;
            if (bReference == null)
            {
                f.setText("Please select a key image!\n");
                return false;
            }
            return true;
        }

        public bool fastmatching11_step2_check(Bitmap right)
        {
            if (right == null)
            {
                f.setText("Search Image Source Fail!\nPlease specify search source!\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Trains the NeuralNet filter as neuralNet_Training does.
        /// </summary>
        public bool fastmatching11_step3_training(Bitmap reference, Bitmap right)
        {
            try
            {
                // The cast assumes this object is a MainMenuToAPIFast; any exception, including
                // one from the cast, is printed and turned into false.
                return ((MainMenuToAPIFast)this).neuralNet_Training(reference, right);
            }
            catch (Exception e)
            {
                f.appendText("NeuralNet training fails:\n" + e + "\n");
                return false;
            }
        }

        public bool fastmatching1N_step1_rightImage(string path)
        {
            try
            {
                // Copying the bitmap lets the file be released at once; on failure, setText
                // replaces the output with the message.
                using (Bitmap b = new Bitmap(path))
                    bRight = new Bitmap(b);
                return true;
            }
            catch (Exception)
            {
                f.setText("Invalid image: " + path + "\n");
                return false;
            }
        }
    }
}
