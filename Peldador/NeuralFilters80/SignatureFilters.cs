using System;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.Results_1N80;
using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

namespace Peldador.NeuralFilters80
{
    /// <summary>
    /// Matches two signatures attribute by attribute. An attribute agrees when its difference is
    /// within the bounds learned by training (as ReadSignatures.compareInt0 tests them), or, before
    /// training, within a fixed tolerance; the score is the percent of attributes that agree.
    /// </summary>
    public class SignatureMatchFilter
    {
        internal const int FixedTolerance = 24;

        /// <summary>
        /// A match of this score or more passes a 1:N or window search.
        /// </summary>
        internal int threshold = 80;

        protected readonly RichTextBox richTextBox1;

        /// <summary>
        /// Receives the bounds that the matching-engine training learns.
        /// </summary>
        internal readonly MatchingEngineTrainingBF80 bf63 = new MatchingEngineTrainingBF80();

        public SignatureMatchFilter(RichTextBox r)
        {
            richTextBox1 = r;
        }

        internal int score(ImageSignature80 s1, ImageSignature80 s2)
        {
            abmBioLayerSW b = bf63.getAbmbilsw();
            int m = Math.Min(s1.getNumberOfAttributes(), s2.getNumberOfAttributes());
            bool trained = b.radius != null && b.radius.Length >= m && b.relativeRadius != null;
            int agree = 0;
            for (int k = 0; k < m; k++)
            {
                int i1 = s1.getSignatureAttributes(k), i2 = s2.getSignatureAttributes(k);
                int dif = Math.Abs(i1 - i2);
                if (!trained)
                {
                    if (dif <= FixedTolerance) agree++;
                }
                else if (dif <= b.radius[k] && (i1 + i2 == 0 || dif * 200 / (i1 + i2) <= b.relativeRadius[k]))
                {
                    agree++;
                }
            }
            return m == 0 ? 0 : 100 * agree / m;
        }

        /// <summary>
        /// One row when the score passes the threshold: the score, and the ID, name, path and box
        /// of the first signature; no row otherwise.
        /// </summary>
        public Results_1N findMatch11(ImageSignature80 s1, ImageSignature80 s2)
        {
            Results_1N r = new Results_1N();
            int s = score(s1, s2);
            if (s >= threshold)
                addRow(r, s1, s);
            return r;
        }

        internal static void addRow(Results_1N r, ImageSignature80 s, int score)
        {
            r.addScore(score + "");
            r.addImageID(s.getID());
            r.addImageName(s.getImageName());
            r.addImagePath(s.getImagePath());
            r.addX(s.getImageX());
            r.addY(s.getImageY());
            r.addW(s.getImageW());
            r.addH(s.getImageH());
            r.addR("0");
        }

        /// <summary>
        /// Learns the bounds through the matching-engine training: a signature file and a file of
        /// known matching pairs.
        /// </summary>
        protected bool train(string a1_txt, string match_txt)
        {
            Helper80 h80 = new Helper80(richTextBox1);
            foreach (string file in new[] { a1_txt, match_txt })
            {
                if (!File.Exists(file))
                {
                    h80.appendText("Cannot open file: " + file + "\n");
                    return false;
                }
            }
            try
            {
                var engine = new Peldador.TransApplet80.MatchingEngineTraining80.MatchingEngineTraining80(richTextBox1);
                engine.setBFTrain(bf63);
                return engine.train(a1_txt, match_txt);
            }
            catch (Exception e)
            {
                h80.appendText(e.ToString() + "\n");
                return false;
            }
        }
    }
}

namespace Peldador.TransApplet80.UnsupervisedFilter80
{
    public class UnsupervisedFilter : Peldador.NeuralFilters80.SignatureMatchFilter
    {
        public UnsupervisedFilter(RichTextBox r) : base(r)
        {
        }
    }
}

namespace Peldador.TransApplet80.BioFilter80
{
    public class BioFilter : Peldador.NeuralFilters80.SignatureMatchFilter
    {
        public BioFilter(RichTextBox r) : base(r)
        {
        }

        public bool training(string a1_txt, string match_txt)
        {
            return train(a1_txt, match_txt);
        }
    }
}

namespace Peldador.TransApplet80.NeuralFilter80
{
    using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

    public class NeuralFilter : Peldador.NeuralFilters80.SignatureMatchFilter
    {
        private int signatureType;

        private ImageSignatureList library;

        public NeuralFilter(RichTextBox r) : base(r)
        {
        }

        public void setSignatureType(int t)
        {
            signatureType = t;
        }

        public bool training(string a1_txt, string match_txt)
        {
            return train(a1_txt, match_txt);
        }

        /// <summary>
        /// Reads the signature library that the folder-library job writes, then matches it.
        /// c1File, the file of the last key, is not needed for the match.
        /// </summary>
        public Results_1N findMatch1N(ImageSignature80 sig, string a1File, string c1File)
        {
            var reader = new Peldador.TransApplet80.MatchingEngineTraining80.ReadSignatures(new MessageWindow(null));
            if (!reader.getSWStart(a1File))
            {
                new Helper80.Helper80(richTextBox1).appendText("Cannot read the library " + a1File + "\n");
                return null;
            }
            library = reader.getArray();
            return findMatch1N(sig);
        }

        /// <summary>
        /// Matches the library read last, or data\a1.txt when none was read; the entries that
        /// pass the threshold, best first.
        /// </summary>
        public Results_1N findMatch1N(ImageSignature80 sig)
        {
            if (library == null)
                return findMatch1N(sig, Path.Combine(Application.StartupPath, "data", "a1.txt"), "");
            Results_1N r = new Results_1N();
            for (library.Reset(); !library.EndOfList(); library.Advance())
            {
                int s = score(sig, library.CurrentItem());
                if (s >= threshold)
                    addRow(r, library.CurrentItem(), s);
            }
            return r.sortWithKeys();
        }
    }
}
