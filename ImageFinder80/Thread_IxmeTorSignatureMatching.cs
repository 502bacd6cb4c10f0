/*
 * Runs a 1:N image match for one bitmap on behalf of the form and publishes the result. setInput1N
 * stores the bitmap and matching code, and start1N then calls calsaVo: code 0 runs the no-preload
 * match and code 1 runs the preload match. The result is stored in the form's script and written
 * to the form text. On a match, start1N saves textBox1's text to c1.txt, outputs the results and
 * refreshes the lists, and it sets completed to true only when this whole path finishes.
 */
using Peldador.TransApplet80.Results_1N80;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace ImageFinder80
{
    public class Thread_IxmeTorSignatureMatching
    {
        public bool completed;
        public string key = "";
        public string c1_txt = "";
        private Form1 f;

        private int matchingCode;

        private string outputFolder = "";

        private Bitmap b1;

        public Thread_IxmeTorSignatureMatching(Form1 f1) {
            f = f1;
        }

        /// <summary>
        /// Always returns true; it only stores the inputs that the next start1N will use.
        /// </summary>
        public bool setInput1N(Bitmap b1, string outputFolder, string c1_txt1, int matchingCode1)
        {
            this.b1 = b1;
            this.outputFolder = outputFolder;
            c1_txt = c1_txt1;
            this.matchingCode = matchingCode1;
            return true;
        }

        public void start1N(object o)
        {
            // completed stays false on every early return, so a finished output can be told apart
            // from no match or a failed output.
            completed = false;
            f.setText("1:N Matching ...\n");
            // A code other than 0 or 1 leaves results_1N as it was from an earlier run, and that
            // old value then drives the checks below.
            if (matchingCode == 0)
            {
                f.mainMenuToAPI.script.results_1N = this.f.bungyVariables.calsaVo.match1N_noPreLoadLib(b1);
            }
            if (matchingCode == 1)
            {
                f.mainMenuToAPI.script.results_1N = this.f.bungyVariables.calsaVo.match1N_preLoadLib(b1);
            }
            if (f.mainMenuToAPI.script.results_1N == null)
            {
                f.appendText("No Match!\n");
                return;
            }
            if (f.mainMenuToAPI.script.results_1N.getStatus())
            {
                // When f.isFinal is set, the earlier progress text is cleared so that only the
                // result remains.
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
            // c1.txt is rewritten from textBox1 before outputResults runs.
            string c1_text = f.textBox1.Text;
            string c1_path = f.dataDir + "c1.txt";
            f.mainMenuToAPI.createFileNN(c1_text, c1_path);

            bool gui_output = f.mainMenuToAPI.outputResults();
            if (!gui_output) {
                f.h80.appendText("Data Source fails!\n");
                return;
            }
            f.gui.setListsOutput();
            f.gui.Button_First_Results(false);
            completed = true;
        }
    }
}
