/*
 * Builds the main window and sends each button and menu job to the library wrappers it owns. The
 * constructor creates the output helper, the script wrapper, the GUI state and the signature
 * threads in a fixed order. Most jobs first check that gui holds a key image, and where needed a
 * search source. They then give their inputs to a worker object and queue its start method on the
 * thread pool through jobRunner. The NeuralNet jobs and the filter training are called directly
 * instead.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Peldador.TransApplet80.Helper80;

namespace ImageFinder80
{
    /// <summary>
    /// The main window: the key, the search source, the output and one button or menu item for
    /// each job.
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// The program's folder, ending with a separator, and its data folder.
        /// </summary>
        internal string softwareDir = Application.StartupPath + Path.DirectorySeparatorChar;
        /// <summary>
        /// Set in the constructor to softwareDir plus "data" and a separator; the jobs build their
        /// a1.txt and c1.txt paths from it.
        /// </summary>
        internal string dataDir;

        internal bool canPrint = false;
        internal bool isFinal = false;

        /// <summary>
        /// Set while a signature job runs, so that only one writes to the output at a time.
        /// </summary>
        internal bool currentRuningFlag = false;

        internal Helper80 h80;
        internal MainMenuToAPI mainMenuToAPI;
        internal GUIRelated gui;
        internal BungyVariables bungyVariables;

        /// <summary>
        /// Runs a job that takes an object on the thread pool.
        /// </summary>
        internal Action<WaitCallback> jobRunner = job => ThreadPool.QueueUserWorkItem(job);

        public Form1()
        {
            // InitializeComponent must run first, because h80 below wraps richTextBox1.
            InitializeComponent();
            dataDir = softwareDir + "data" + Path.DirectorySeparatorChar;
            h80 = new Helper80(richTextBox1);
            // MainMenuToAPI's constructor reads f.h80, so h80 has to be assigned before this line.
            mainMenuToAPI = new MainMenuToAPI(this);
            gui = new GUIRelated(this);
            gui.videoLiveParameters = new GuiVideoLiveParameters { imageOutputFolder = Path.Combine(softwareDir, "video") };
            gui.Button_Mode_consistent();
            bungyVariables = new BungyVariables(this);
            // The OCR engine is only initialized when the plain one succeeds; each failure just
            // prints a line, and the window still opens.
            if (!bungyVariables.ixmeTorInit())
                appendText("IxmeTor initialization fails!\n");
            else if (!bungyVariables.ixmeTorOCRInit())
                appendText("IxmeTor OCR initialization fails!\n");
        }

        public void appendText(string s)
        {
            h80.appendText(s);
        }

        public void setText(string s)
        {
            h80.setText(s);
        }

        private bool hasKey()
        {
            // Only gui.bTrain is checked, and the message replaces the output text instead of
            // adding to it.
            if (gui.bTrain != null)
                return true;
            setText("Please select a key image!\n");
            return false;
        }

        private bool hasKeyAndSource()
        {
            // The key is checked first, so when neither is set only the key message shows.
            if (!hasKey())
                return false;
            if (gui.bSearch != null)
                return true;
            setText("Please specify search source!\n");
            return false;
        }

        private string[] sourceList()
        {
            // Null when gui has no input list yet; callers pass that null on unchanged.
            return gui.inputList?.imageAbsoultePath;
        }

        private int number(TextBox t)
        {
            int i;
            // Empty or non-numeric text gives 0, e.g. "12a" or "" yields 0 rather than an
            // exception.
            return int.TryParse(t.Text, out i) ? i : 0;
        }

        internal void signatureOfKey(bool ocr)
        {
            // No key check here, and the signature thread objects are shared rather than created
            // for each call.
            if (ocr)
                jobRunner(bungyVariables.thread_IxmeTorSignatureOCR.singleStart);
            else
                jobRunner(bungyVariables.thread_IxmeTorSignature.singleStart);
        }

        /// <summary>
        /// Writes the signature library of the source to data\a1.txt.
        /// </summary>
        internal void libraryOfSource(bool ocr)
        {
            // outputFile is set before the job is queued so the job sees it; both modes use the
            // same a1.txt path.
            if (ocr)
            {
                bungyVariables.thread_IxmeTorSignatureOCR.outputFile = dataDir + "a1.txt";
                jobRunner(bungyVariables.thread_IxmeTorSignatureOCR.signatureThreadStart);
            }
            else
            {
                bungyVariables.thread_IxmeTorSignature.outputFile = dataDir + "a1.txt";
                jobRunner(bungyVariables.thread_IxmeTorSignature.signatureThreadStart);
            }
        }

        /// <summary>
        /// Code 0 reads the library from data\a1.txt, code 1 uses the one the filter holds.
        /// </summary>
        internal void match1N(int code)
        {
            if (!hasKey())
                return;
            var t = bungyVariables.thread_IxmeTorSignatureMatching;
            // The inputs go on the shared matching object before start1N is queued, since the job
            // reads them from there.
            t.setInput1N(gui.bTrain, softwareDir, dataDir + "c1.txt", code);
            jobRunner(t.start1N);
        }

        /// <summary>
        /// 0 NeuralFilter, 1 BioFilter, 2 Unsupervised; the start point comes from textBox3 and
        /// textBox4.
        /// </summary>
        internal void smallSegment11(int filter)
        {
            if (!hasKeyAndSource())
                return;
            // A new worker for each call, so each run keeps its own inputs.
            var t = new Thread_SmallSegment(this);
            t.setInput(gui.bTrain, gui.bSearch, number(textBox3), number(textBox4), softwareDir);
            // 0 picks start, 1 picks start_bioFilter, and any other value picks
            // start_unsupervised; the cast gives the conditional a delegate type for its
            // method-group branches.
            jobRunner(filter == 0 ? (WaitCallback)t.start : filter == 1 ? t.start_bioFilter : t.start_unsupervised);
        }

        internal void smallSegment1N()
        {
            if (!hasKey())
                return;
            var t = new Thread_SmallSegment(this);
            // The 1:N run needs only the key; the source arrives as the path list, which may be
            // null.
            t.setInput1N(gui.bTrain, sourceList(), number(textBox3), number(textBox4), softwareDir, dataDir + "c1.txt",
                Constant.SmallSegment_NeuralFilter_Matching1N);
            jobRunner(t.start_NeuralFilter1N);
        }

        internal void haarSegment11()
        {
            if (!hasKeyAndSource())
                return;
            var t = new Thread_HaarSegment(this);
            t.setInput(gui.bTrain, gui.bSearch, softwareDir);
            jobRunner(t.start11);
        }

        internal void haarSegment1N()
        {
            if (!hasKey())
                return;
            var t = new Thread_HaarSegment(this);
            t.setInput1N(gui.bTrain, sourceList(), softwareDir, dataDir + "c1.txt", Constant.NeuralFilter_Matching1N);
            jobRunner(t.start_1N);
        }

        internal void neuralNetTrain()
        {
            // Called directly, not through jobRunner; the success line is printed only when
            // training returns true.
            if (hasKeyAndSource() && new MainMenuToAPIFast(this).neuralNet_Training(gui.bTrain, gui.bSearch))
                appendText("NeuralNet trained.\n");
        }

        /// <summary>
        /// 0 the best place of the key in the search image, 1 every place that passes.
        /// </summary>
        internal void neuralNet11(int max0roi1)
        {
            if (hasKeyAndSource())
                new MainMenuToAPIFast(this).neuralNet_Matching_11(gui.bSearch, Constant.NeuralNet_Matching1N, max0roi1);
        }

        internal void neuralNet1N(bool sameSize)
        {
            // No key or source check here; the key is passed as the text of textBox1, and the list
            // may be null.
            var fast = new MainMenuToAPIFast(this);
            if (sameSize)
                fast.neuralNet_Matching_1N_SameSize(textBox1.Text, sourceList(), dataDir + "c1.txt", Constant.NeuralNet_Matching1N, 0);
            else
                fast.neuralNet_Matching_1N_diffSize(textBox1.Text, sourceList(), dataDir + "c1.txt", Constant.NeuralNet_Matching1N, 0);
        }

        /// <summary>
        /// Asks for a signature file and a file of matching pairs, then trains.
        /// </summary>
        private void trainFilter(bool bio)
        {
            openFileDialog1.Title = "Signature file";
            // Cancelling either dialog ends the job without training.
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            // Kept before the second dialog, which reuses openFileDialog1 and so changes FileName.
            string a1 = openFileDialog1.FileName;
            openFileDialog1.Title = "Matching pairs file";
            if (openFileDialog1.ShowDialog() != DialogResult.OK)
                return;
            trainFilter(bio, a1, openFileDialog1.FileName);
        }

        internal bool trainFilter(bool bio, string a1_txt, string match_txt)
        {
            var training = new MainMenuToAPI_NeuralNet2(this);
            // true trains the BioFilter and false trains the NeuralFilter, both from the same two
            // files.
            return bio ? training.bioFilter_Train(a1_txt, match_txt) : training.neuralFilter_Train(a1_txt, match_txt);
        }
    }
}
