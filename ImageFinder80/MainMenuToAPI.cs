using System;
using System.IO;
using LiveVideoInput80;
using Peldador.TransApplet80.EntryPoint80;
using Peldador.TransApplet80.Helper80;

namespace ImageFinder80
{
    /// <summary>
    /// Holds the library's script object, the live video input and the output of the main window.
    /// </summary>
    public class MainMenuToAPI
    {
        internal EntryPoint80 script;
        internal Helper80 h80;
        internal LiveVideoInput lv63 = new LiveVideoInput();

        public MainMenuToAPI(Form1 f)
        {
            h80 = f.h80;
            script = new EntryPoint80(f.richTextBox1);
        }

        public void appendText(string s)
        {
            h80.appendText(s);
        }

        public void setText(string s)
        {
            h80.setText(s);
        }

        /// <summary>
        /// Writes the text to the file, replacing it.
        /// </summary>
        public bool createFileNN(string text, string file)
        {
            try
            {
                File.WriteAllText(file, text);
                return true;
            }
            catch (Exception e)
            {
                appendText("Cannot write to file: " + file + "\n" + e.Message + "\n");
                return false;
            }
        }

        /// <summary>
        /// Sorts the results by score, best first; false when there are none.
        /// </summary>
        public bool outputResults()
        {
            if (script.results_1N == null)
                return false;
            script.results_1N = script.results_1N.sortWithKeys();
            return true;
        }
    }

    /// <summary>
    /// Where the frames of a video file go.
    /// </summary>
    internal class GuiVideoLiveParameters
    {
        internal string imageOutputFolder;
    }
}
