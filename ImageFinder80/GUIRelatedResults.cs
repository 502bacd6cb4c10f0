/*
 * Turns the library's last 1:N results into four parallel lists of path, ID, score and segment,
 * and shows the first result. setListsOutput has to run after the results exist, and
 * Button_First_Results reads the lists it filled. The status label reports empty lists or
 * unreadable images.
 */
using System;
using System.Drawing;
using System.IO;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageList80;
using Peldador.TransApplet80.Results_1N80;

namespace ImageFinder80
{
    /// <summary>
    /// The status line and the lists of the last results, stepped through like the source lists.
    /// </summary>
    public class GUIRelatedResults
    {
        protected Form1 f;

        internal ImageList80 resultAbsoultePathList = new ImageList80();
        internal ImageList80 resultIDList = new ImageList80();
        internal ImageList80 resultScoreList = new ImageList80();
        internal ImageList80 resultSegmentList = new ImageList80();

        public GUIRelatedResults(Form1 f1)
        {
            f = f1;
        }

        public void setStatus(string s)
        {
            Helper80.runOn(f.statusStrip1, () => f.toolStripStatusLabel1.Text = s);
        }

        /// <summary>
        /// Loads the result lists from script.results_1N.
        /// </summary>
        public void setListsOutput()
        {
            Results_1N r = f.mainMenuToAPI.script.results_1N;
            // With no results n is 0, so all four lists are set to empty arrays instead of being
            // left as they were.
            int n = r == null ? 0 : r.getNumberOfMatches();
            string[] path = new string[n], id = new string[n], score = new string[n], segment = new string[n];
            for (int i = 0; i < n; i++)
            {
                // Null parts become "", e.g. path C:\img and name a.jpg give C:\img\a.jpg.
                path[i] = Path.Combine(r.getImagePath(i) ?? "", r.getImageName(i) ?? "");
                id[i] = r.getImageID(i);
                score[i] = r.getScore(i);
                // The segment text is x, y, w and h separated by spaces, e.g. "10 20 64 48".
                segment[i] = r.getX(i) + " " + r.getY(i) + " " + r.getW(i) + " " + r.getH(i);
            }
            resultAbsoultePathList.setList(path);
            resultIDList.setList(id);
            resultScoreList.setList(score);
            resultSegmentList.setList(segment);
        }

        /// <summary>
        /// Shows the first result in pictureBox3 and prints it.
        /// </summary>
        public bool Button_First_Results(bool printNewLine)
        {
            if (!resultAbsoultePathList.getStatus())
            {
                setStatus("No results!");
                return false;
            }
            string path = resultAbsoultePathList.getFirst();
            if (printNewLine)
                f.setText("");
            f.appendText("First result: " + resultIDList.getFirst() + " " + path + " score " + resultScoreList.getFirst()
                + " segment " + resultSegmentList.getFirst() + "\n");
            try
            {
                Bitmap b;
                // The bitmap is copied and the file-backed one disposed, so the image file is not
                // held open while it is shown.
                using (Bitmap file = new Bitmap(path))
                    b = new Bitmap(file);
                Helper80.runOn(f.pictureBox3, () => f.pictureBox3.Image = b);
            }
            catch (Exception)
            {
                // The text line has already been printed by this point; only the picture is
                // missing.
                setStatus("Invalid image: " + path);
                return false;
            }
            return true;
        }
    }
}
