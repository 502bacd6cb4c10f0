/*
 * Rows are stored column-wise: row i of every column, including the ten key columns, belongs to
 * the same match. A caller adds a row by calling each add method once, but only the score column
 * decides how many rows exist. Getters return null for a row that a column lacks, so columns of
 * unequal length read as gaps instead of throwing. sortWithKeys builds a reordered copy, and the
 * three string methods render each row as a tab-separated line.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Peldador.TransApplet80.Results_1N80
{
    /// <summary>
    /// A result set: parallel string columns, one row per match.
    /// </summary>
    public class Results_1N
    {
        /// <summary>
        /// Null when the parameterless constructor is used; sorted copies pass the same box on
        /// unchanged.
        /// </summary>
        private readonly RichTextBox richTextBox1;

        private readonly List<string> imageID = new List<string>(), imageName = new List<string>(),
            imagePath = new List<string>(), x = new List<string>(), y = new List<string>(),
            w = new List<string>(), h = new List<string>(), r = new List<string>(), score = new List<string>();

        /// <summary>
        /// Ten key columns kept in an array so that sorting and printing can loop over them by
        /// index.
        /// </summary>
        private readonly List<string>[] keys = Enumerable.Range(0, 10).Select(i => new List<string>()).ToArray();

        public Results_1N()
        {
        }

        public Results_1N(RichTextBox r1)
        {
            richTextBox1 = r1;
        }

        /// <summary>
        /// The bounds check turns a short column into null instead of an exception; with two scores
        /// but one X, getX(1) returns null.
        /// </summary>
        private static string get(List<string> column, int i)
        {
            return i >= 0 && i < column.Count ? column[i] : null;
        }

        public void addImageID(string s) { imageID.Add(s); }
        public void addImageName(string s) { imageName.Add(s); }
        public void addImagePath(string s) { imagePath.Add(s); }
        public void addX(string s) { x.Add(s); }
        public void addY(string s) { y.Add(s); }
        public void addW(string s) { w.Add(s); }
        public void addH(string s) { h.Add(s); }
        public void addR(string s) { r.Add(s); }
        public void addScore(string s) { score.Add(s); }
        public void addKey0(string s) { keys[0].Add(s); }
        public void addKey1(string s) { keys[1].Add(s); }
        public void addKey2(string s) { keys[2].Add(s); }
        public void addKey3(string s) { keys[3].Add(s); }
        public void addKey4(string s) { keys[4].Add(s); }
        public void addKey5(string s) { keys[5].Add(s); }
        public void addKey6(string s) { keys[6].Add(s); }
        public void addKey7(string s) { keys[7].Add(s); }
        public void addKey8(string s) { keys[8].Add(s); }
        public void addKey9(string s) { keys[9].Add(s); }

        public string getImageID(int i) { return get(imageID, i); }
        public string getImageName(int i) { return get(imageName, i); }
        public string getImagePath(int i) { return get(imagePath, i); }
        public string getX(int i) { return get(x, i); }
        public string getY(int i) { return get(y, i); }
        public string getW(int i) { return get(w, i); }
        public string getH(int i) { return get(h, i); }
        public string getR(int i) { return get(r, i); }
        public string getScore(int i) { return get(score, i); }
        public string getKey0(int i) { return get(keys[0], i); }
        public string getKey1(int i) { return get(keys[1], i); }
        public string getKey2(int i) { return get(keys[2], i); }
        public string getKey3(int i) { return get(keys[3], i); }
        public string getKey4(int i) { return get(keys[4], i); }
        public string getKey5(int i) { return get(keys[5], i); }
        public string getKey6(int i) { return get(keys[6], i); }
        public string getKey7(int i) { return get(keys[7], i); }
        public string getKey8(int i) { return get(keys[8], i); }
        public string getKey9(int i) { return get(keys[9], i); }

        /// <summary>
        /// Every match has a score, so the score column counts the rows.
        /// </summary>
        public int getNumberOfMatches()
        {
            // A row added to other columns without a score is not counted, so loops bounded by
            // this count never reach it.
            return score.Count;
        }

        public int getN()
        {
            return getNumberOfMatches();
        }

        public bool getStatus()
        {
            return getNumberOfMatches() > 0;
        }

        private static double number(string s)
        {
            double d;
            // The invariant culture makes "1.5" parse the same on any machine; text that is not a
            // number gets double.MinValue and sorts after every real score.
            return double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : double.MinValue;
        }

        /// <summary>
        /// A new set sorted by numeric score, best first; rows of equal score keep their order.
        /// </summary>
        public Results_1N sortWithKeys()
        {
            Results_1N s = new Results_1N(richTextBox1);
            // OrderByDescending is a stable sort, which is what keeps equal scores in order;
            // scores "0.9", "x", "1.5" give the row order 2, 0, 1.
            foreach (int i in Enumerable.Range(0, getN()).OrderByDescending(i => number(score[i])))
            {
                // Reading through the null-safe getters means a column shorter than score
                // contributes null entries, so every column of the copy has the same row count.
                s.imageID.Add(getImageID(i)); s.imageName.Add(getImageName(i)); s.imagePath.Add(getImagePath(i));
                s.x.Add(getX(i)); s.y.Add(getY(i)); s.w.Add(getW(i)); s.h.Add(getH(i));
                s.r.Add(getR(i)); s.score.Add(getScore(i));
                for (int k = 0; k < 10; k++)
                    s.keys[k].Add(get(keys[k], i));
            }
            return s;
        }

        private string line(int i)
        {
            // Columns appear as ID, name, path, score, then x, y, w, h; r and the keys are left
            // out.
            return getImageID(i) + "\t" + getImageName(i) + "\t" + getImagePath(i) + "\t" + getScore(i) + "\t"
                + getX(i) + "\t" + getY(i) + "\t" + getW(i) + "\t" + getH(i);
        }

        /// <summary>
        /// A plain method, not an override of object.ToString, so converting the object to a string
        /// does not call it.
        /// </summary>
        public string toString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < getN(); i++)
                sb.Append(line(i) + "\n");
            return sb.ToString();
        }

        public string toShortString()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < getN(); i++)
                sb.Append(getImageID(i) + "\t" + getScore(i) + "\n");
            return sb.ToString();
        }

        public string toStringWithKeys()
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < getN(); i++)
            {
                sb.Append(line(i));
                // A missing key concatenates as an empty field, so every line still ends with ten
                // tab-separated key fields.
                for (int k = 0; k < 10; k++)
                    sb.Append("\t" + get(keys[k], i));
                sb.Append("\n");
            }
            return sb.ToString();
        }
    }
}
