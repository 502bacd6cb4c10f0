/*
 * Connects the image-search form's buttons to the input side of the search engine: it loads the
 * key image, picks and walks a list of search images, and controls video and live-camera input. A
 * mode number (iMode) selects one of nine sources, and Button_Source sends each mode to a matching
 * searchSource method. Most list sources ask script.inputModule for an InputList and copy its
 * parallel arrays into eight ImageList80 cursors. The First, Next and Previous buttons then move
 * those eight cursors together and show the current search image. Mode 6 steps through frames of
 * an AVI file instead, and mode 7 only turns the live feed on and off.
 */
using System;
using System.IO;

using System.Windows.Forms;
using System.Drawing;

using LiveVideoInput80;

using Peldador.TransApplet80.ImageList80;
using Peldador.TransApplet80.InputList80;
using Peldador.TransApplet80.Results_1N80;
using Peldador.TransApplet80.EntryPoint80;

using Peldador.Chengdu.HarrySegment80;

using Peldador.ImagePreProcessings80;
using Peldador.ImageProcessings80;
using Peldador.ImageSignatures80.ImageNNSignatureGenerators80;
using Peldador.NeuralFilters80;

namespace ImageFinder80
{
    /// <summary>
    /// All form access goes through f, which the base class GUIRelatedResults holds, and all engine
    /// access goes through script.
    /// </summary>
    public class GUIRelated:GUIRelatedResults
    {
        /// <summary>
        /// Engine entry point, taken from the form at construction; Button_Source checks it for
        /// null before any source is loaded.
        /// </summary>
        internal EntryPoint80 script;

        /// <summary>
        /// Index into strMode for the current input source; it starts at 2, the "Sub Dir" source,
        /// and Button_Mode cycles it through 0..8.
        /// </summary>
        internal int iMode = 2;
        /// <summary>
        /// Button labels in mode order. The position of each label must match the mode numbers
        /// tested in Button_Source and Button_Mode_consistent, and its length sets the cycle length
        /// in Button_Mode.
        /// </summary>
        string[] strMode = {"Dir", "File", "Sub Dir", "F Segment", "Database", "D Segment", "Video File", "LiveVideo", "Keywords" };
        /// <summary>
        /// Live feed toggle: 1 means stopped (the start value) and 0 means running. Button_Live
        /// flips it, and stopLive resets it to 1 when the mode changes.
        /// </summary>
        internal int iLive = 1;

        /// <summary>
        /// Key image last loaded by any of the key-display buttons.
        /// </summary>
        internal Bitmap bTrain;
        /// <summary>
        /// Search image currently shown in pictureBox2 while walking a list source.
        /// </summary>
        internal Bitmap bSearch;


        /// <summary>
        /// Eight parallel cursors filled from the same InputList by setLists. Entry i of each list
        /// describes the same image, so they must always be moved together.
        /// </summary>
        internal ImageList80 imageAbsoultePathList = new ImageList80();
        internal ImageList80 imageIDList = new ImageList80();
        internal ImageList80 imageNameList = new ImageList80();
        internal ImageList80 imagePathList = new ImageList80();
        internal ImageList80 imageXList = new ImageList80();
        internal ImageList80 imageYList = new ImageList80();
        internal ImageList80 imageWList = new ImageList80();
        internal ImageList80 imageHList = new ImageList80();


        /// <summary>
        /// Fields of the record under the cursors, refreshed by data_First/Next/Previous_Source.
        /// Segment coordinates stay strings and default to "0".
        /// </summary>
        internal string theAbsoluete = "";
        internal string theID = "";
        internal string theName = "";
        internal string thePath = "";
        internal string theX = "0";
        internal string theY = "0";
        internal string theW = "0";
        internal string theH = "0";
        internal string theScore = "0";

        /// <summary>
        /// SQL text for the database sources; searchSourceDatabase reads it back through getSQL
        /// after the query dialog closes.
        /// </summary>
        internal string dbmsSQL = "NA";

        internal bool isPlaying;

        /// <summary>
        /// Set only by searchSourceLiveVideo and cleared at the start of every Button_Source call;
        /// Button_Live refuses to start the feed without it.
        /// </summary>
        internal bool canLiveStart;

       /// <summary>
       /// Supplies the folder that searchSourceVideoFile passes to the video object for extracted
       /// frames; it must be assigned before a video file is chosen.
       /// </summary>
       internal GuiVideoLiveParameters videoLiveParameters;

        /// <summary>
        /// Last list returned by script.inputModule.getList(); setLists, printList and testKeys all
        /// read from it.
        /// </summary>
        internal InputList inputList;

      


        /// <summary>
        /// The base constructor must run first because it provides f, which is read here to fetch
        /// the script object.
        /// </summary>
        public GUIRelated(Form1 f1)       
            : base(f1)        
        {
            script = f.mainMenuToAPI.script;   
        }

        private bool basicCheck()
        {
            return true;
        }



        /// <summary>
        /// Lets the user pick a key image with the file dialog; cancelling returns false and leaves
        /// the current key untouched.
        /// </summary>
        public bool Button_Key()
        {
            if (f.openFileDialog1.ShowDialog() != DialogResult.OK)
                return false;
            string fileName = f.openFileDialog1.FileName;
            return     Button_Key(fileName);
       }

        /// <summary>
        /// Loads fileName as the key image, shows it in pictureBox1, echoes the path into textBox1
        /// and logs its pixel size. Any load failure, such as a missing file or a non-image file,
        /// ends in a status message and false.
        /// </summary>
        public bool Button_Key(string fileName)
        {
            try {
                bTrain = new Bitmap(fileName);
                f.pictureBox1.Image = bTrain;
                f.textBox1.Text = fileName;
                f.appendText("Display Key Segment:\n " +fileName+". ["+bTrain.Width+" , "+bTrain.Height+"].\n");
            }
            catch {
                setStatus("Invalid key image !");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same as Button_Key(string), but the path comes from textBox1, so a typed path can be
        /// reloaded without a dialog.
        /// </summary>
        public bool TextBox_Key()
        {
            try
            {
                string fileName = f.textBox1.Text;
                bTrain = new Bitmap(fileName);
                f.pictureBox1.Image = bTrain;
                f.textBox1.Text = fileName;
                f.appendText("Display Key Segment:\n " + fileName + "\n");
            }
            catch
            {
                setStatus("Invalid key image !");
                return false;
            }
            return true;
        }
        /// <summary>
        /// Tests File.Exists first, so a missing path is reported both in the status bar and in the
        /// log. A file that exists but cannot be decoded still reaches the catch block.
        /// </summary>
        internal bool Button_Key_displayOnly()
        {
            string fileName = f.textBox1.Text;
            if (!File.Exists(fileName))
            {
                setStatus("Invalid key image !");
                f.appendText("Invalid key image!\n");
                return false;
            }

            try
            {
                bTrain = new Bitmap(fileName);
                f.pictureBox1.Image = bTrain;
                f.appendText("Display Key Segment:\n " + fileName + "\n");
            }
            catch
            {
                setStatus("Invalid key image !");
                f.appendText("Invalid key image!\n");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the key path in pictureBox3 instead of pictureBox1 and reports its size in the
        /// status bar rather than the log.
        /// </summary>
        public bool Button_OriginalImage()
        {
            string fileName = f.textBox1.Text;
            try
            {
                bTrain = new Bitmap(fileName);
                f.pictureBox3.Image = bTrain;
                f.textBox1.Text = fileName;
                setStatus("Display Original: " + fileName + " (" + bTrain.Width + ", " + bTrain.Height + ")");
            }
            catch
            {
                setStatus("Invalid key image !");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reloads the key from textBox1 and then runs it through two stages: the preprocessing
        /// filter first turns a clone of the displayed image into a black-and-white bitmap, then
        /// that bitmap is passed to the processing filter. Only the bitmap after both stages is
        /// displayed.
        /// </summary>
        public bool Button_Filtered()
        {
            try
            {
                bTrain = new Bitmap(f.textBox1.Text);
                f.pictureBox1.Image = bTrain;
                f.appendText("Display Key Segment:\n " + f.textBox1.Text + "\n");
            }
            catch
            {
                setStatus("Invalid key image !");
                return false;
            }
            if (f.pictureBox1.Image == null)
            {
                setStatus("Please select a key image!");
                return true;
            }
            // A clone is passed so the preprocessing filter works on its own copy rather than on
            // the Image object pictureBox1 is drawing.
            Bitmap bInput = script.imagePreProcessingFilter.getPreProcessingImageBW(
                (Bitmap)f.pictureBox1.Image.Clone());
            if (bInput == null)
            {
                setStatus("Preprocessing Fails!");
                return false;
            }
            script.imageProcessingFilter.setImage(bInput);
            bool ret = script.imageProcessingFilter.imageProcess();
            // A processing failure sets a status message but still returns true, while a
            // preprocessing failure returns false.
            if (!ret)
            {
                setStatus("Processing Fails!");
                return true;
            }
            f.pictureBox1.Image = bInput;
            setStatus("Display Filtered Image:  (" + bInput.Width + ", " + bInput.Height + ")");
            f.appendText("Display Filtered Image:  (" + bInput.Width + ", " + bInput.Height + ")\n");
            return true;
        }
        
        /// <summary>
        /// Opens a dialog for the chosen mode and loads that source. Any iMode outside 0..8 falls
        /// back to the directory dialog.
        /// </summary>
        public void Button_Source(int iMode)
        {
   
            if (script == null)
            {
                f.appendText("Script object fails!\n");
                return;
            }
            if (script.inputModule == null)
            {
                f.appendText("Script.input object fails!\n");
                return;
            }
            // Cleared here so that choosing any other source disables Button_Live until Live Video
            // mode is chosen again.
            canLiveStart = false;
            if (iMode == 0)
            {
                searchSourceDir();
            }
            else if (iMode == 1)
            {
                searchSourceFile();
            }
            else if (iMode == 2)
            {
                searchSourceSubDir();
            }
            else if (iMode == 3)
            {
                searchSourceFileSegment();
            }
            else if (iMode == 4)
            {
                searchSourceDatabase();
            }
            else if (iMode == 5)
            {
                searchSourceDatabaseSegment();
            }
            else if (iMode == 6)
                searchSourceVideoFile();
            else if (iMode == 7)
                searchSourceLiveVideo();
            else if (iMode == 8)
                searchSourceKeywords();
            else
                searchSourceDir();
        }


        /// <summary>
        /// Path-driven form of Button_Source: only fileName[0] is used. An empty array throws here,
        /// before any try block, and a null array does too. Modes 0 to 3 use the path; modes 4 to 8
        /// ignore it and open their own dialogs as before.
        /// </summary>
        public void Button_Source(string[] fileName, int iMode)
        {
            if (script == null)
            {
                f.appendText("Script object fails!\n");
                return;
            }
            if (script.inputModule == null)
            {
                f.appendText("Script.input object fails!\n");
                return;
            }
            canLiveStart = false;
            string src = fileName[0];
            f.textBox2.Text = src;
            if (iMode == 0)
            {
                searchSourceDir(src);
            }
            else if (iMode == 1)
            {
                searchSourceFile(src);
            }
            else if (iMode == 2)
            {
                searchSourceSubDir(src);
            }
            else if (iMode == 3)
            {
                searchSourceFileSegment(src);
            }
            else if (iMode == 4)
            {
                searchSourceDatabase();
            }
            else if (iMode == 5)
            {
                searchSourceDatabaseSegment();
            }
            else if (iMode == 6)
                searchSourceVideoFile();
            else if (iMode == 7)
                searchSourceLiveVideo();
            else if (iMode == 8)
                searchSourceKeywords();
            else
                searchSourceDir();
        }

        /// <summary>
        /// Copies the per-image fields from script.input into inputList. It does not fill
        /// imageAbsoultePath, and it throws if inputList has not been assigned yet.
        /// </summary>
        private void getSourcedata()
        {
            inputList.imageID = script.input.getID();
            inputList.imageName = script.input.getName();
            inputList.imagePath = script.input.getPath();
            inputList.imageX = script.input.getX();
            inputList.imageY = script.input.getY();
            inputList.imageW = script.input.getW();
            inputList.imageH = script.input.getH();
        }

        private void setLists_old()
        {
        }


        /// <summary>
        /// Loads each cursor from the matching array of inputList. The cursors stay aligned only if
        /// the input module returns arrays of the same length.
        /// </summary>
        private void setLists()
        {
            imageAbsoultePathList.setList(inputList.imageAbsoultePath);
            imageIDList.setList(inputList.imageID);
            imageNameList.setList(inputList.imageName);
            imagePathList.setList(inputList.imagePath);
            imageXList.setList(inputList.imageX);
            imageYList.setList(inputList.imageY);
            imageWList.setList(inputList.imageW);
            imageHList.setList(inputList.imageH);
        }



        /// <summary>
        /// Replaces the log with richtextBoxString and then lists every absolute path with its
        /// index. It requires inputList and its path array to be non-null.
        /// </summary>
        private void printList(string textBoxString, string richtextBoxString)
        {
            f.textBox2.Text = textBoxString;
            f.setText(richtextBoxString);
            for (int i = 0; i < inputList.imageAbsoultePath.Length; i++)
            {
                f.appendText(i + " " + inputList.imageAbsoultePath[i] + "\n");
            }
        }
        
        /// <summary>
        /// Folder-dialog front end for a single-directory source; cancelling returns false without
        /// touching the current list.
        /// </summary>
        private bool searchSourceDir()
        {
            try
            {
                if (f.folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cDir = f.folderBrowserDialog1.SelectedPath;
                f.textBox2.Text = cDir;
                return searchSourceDir(cDir);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Asks the input module for the images in cDir, loads the cursors and shows the first
        /// image. A null path array means the module found no usable source, so the old cursors are
        /// kept.
        /// </summary>
        private bool searchSourceDir(string cDir)
        {
            try
            {
                f.textBox2.Text = cDir;
                script.inputModule.setDirList(cDir);
                inputList = script.inputModule.getList();
                if (inputList.imageAbsoultePath == null)
                {
                    f.appendText("Data Source fails!\n");
                    return false;
                }
                setLists();
            }

            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            // Called with false so the record details are added below the messages already logged
            // instead of clearing them.
            return Button_First_source(false);

        }

        private bool searchSourceFile()
        {
            try
            {
                if (f.openFileDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cFile = f.openFileDialog1.FileName;
                return searchSourceFile(cFile);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same flow as searchSourceDir, but the list is built by setFileList from one file, and
        /// textBox2 is not updated here.
        /// </summary>
        private bool searchSourceFile(string cFile)
        {
            try
            {
                script.inputModule.setFileList(cFile);
                inputList = script.inputModule.getList();
                if (inputList.imageAbsoultePath == null)
                {
                    f.appendText("Data Source fails!\n");
                    return false;
                }
                setLists();
            }

            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return Button_First_source(false);

        }




        private bool searchSourceSubDir()
        {
            try
            {
                if (f.folderBrowserDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cDir = f.folderBrowserDialog1.SelectedPath;
                f.textBox2.Text = cDir;
                return searchSourceSubDir(cDir);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same flow, but setSubDirList builds the list from cDir and its subfolders.
        /// </summary>
        private bool searchSourceSubDir(string cDir)
        {
            try
            {
                script.inputModule.setSubDirList(cDir);
                inputList = script.inputModule.getList();
                if (inputList.imageAbsoultePath == null)
                {
                    f.appendText("Data Source fails!\n");
                    return false;
                }
                setLists();
            }

            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return Button_First_source(false);

        }



        private bool searchSourceFileSegment()
        {
            try
            {
                if (f.openFileDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cFile = f.openFileDialog1.FileName;
                return searchSourceFileSegment(cFile);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
        }

        /// <summary>
        /// Same flow, but the list comes from setFileSegmentList, which gives the cursors their X,
        /// Y, W and H segment values.
        /// </summary>
        private bool searchSourceFileSegment(string cFile)
        {
            try
            {
                script.inputModule.setFileSegmentList(cFile);
                inputList = script.inputModule.getList();
                if (inputList.imageAbsoultePath == null)
                {
                    f.appendText("Data Source fails!\n");
                    return false;
                }
                setLists();
            }

            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return Button_First_source(false);

        }


        internal void setSQL(string s)
        {
            dbmsSQL = s;
        }
        internal string getSQL()
        {
            return dbmsSQL;
        }

        /// <summary>
        /// Asks for a database file and then shows Parameter_DbmsInput modally with flag 0. The
        /// query comes from dbmsSQL after the dialog closes, so it is "NA" or the previous query
        /// unless setSQL was called in between.
        /// </summary>
        private bool searchSourceDatabase()
        {
            try
            {
                if (f.openFileDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cFile = f.openFileDialog1.FileName;
                f.textBox2.Text = cFile;
                string cQuery = "";

                Parameter_DbmsInput dbmsInput = new Parameter_DbmsInput(this, 0);
                dbmsInput.ShowDialog();
                cQuery = getSQL();

                f.appendText("Database: " + cFile + "\n");
                f.appendText("Query: " + cQuery + "\n");

                // Unlike the file sources, the result is not checked for a null path array before
                // setLists runs. An exception from there is caught below and logged.
                script.inputModule.setAccessList(cFile, cQuery);
                inputList = script.inputModule.getList();
                setLists();
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return Button_First_source(false);
        }


        /// <summary>
        /// Database source for segments: the same flow as searchSourceDatabase, but the dialog gets
        /// flag 1 and setAccessSegmentList builds the list.
        /// </summary>
        private bool searchSourceDatabaseSegment()
        {
            try
            {
                if (f.openFileDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cFile = f.openFileDialog1.FileName;

            
                f.textBox2.Text = cFile;
                string cQuery = "";
                Parameter_DbmsInput dbmsInput = new Parameter_DbmsInput(this, 1);
 

                dbmsInput.ShowDialog();

                cQuery = getSQL();

                f.appendText("Database: " + cFile + "\n");
                f.appendText("Query: " + cQuery + "\n");


                script.inputModule.setAccessSegmentList(cFile, cQuery);
                inputList = script.inputModule.getList();
                setLists();
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return Button_First_source(false);

        }


        /// <summary>
        /// Index of the video frame shown in mode 6. The First, Next and Previous video handlers
        /// reset or wrap it.
        /// </summary>
        int videoFilePointer = 0;

        /// <summary>
        /// Cancelling the dialog returns true here, unlike the other sources.
        /// </summary>
        private bool searchSourceVideoFile()
        {

            try
            {
                if (f.openFileDialog1.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return true;
                // The extension test is case-sensitive and accepts only ".avi", ".AVI" and ".Avi";
                // for example, "clip.aVi" is rejected with a message.
                bool fileCheck = f.openFileDialog1.FileName.EndsWith(".avi")
                    || f.openFileDialog1.FileName.EndsWith(".AVI")
                    || f.openFileDialog1.FileName.EndsWith(".Avi");
                if (!fileCheck)
                {
                    f.setText("Not *.avi file\n");
                    return false;
                }
                script.aviVideo70.setVideoFile(f.openFileDialog1.FileName);
                if (!script.aviVideo70.getVideoFileStatus())
                {
                    f.setText("Video Selection Fail!\n" + script.aviVideo70.getMessage());
                    return false;
                }
                f.textBox2.Text = script.aviVideo70.getVideoFile();
                f.appendText(f.openFileDialog1.FileName + "\n");
                // Throws, and so lands in the catch block, if videoLiveParameters has not been
                // assigned.
                script.aviVideo70.setVideoToImagesDir(videoLiveParameters.imageOutputFolder );
                f.appendText("Video To Image Directory: \n" + script.aviVideo70.getVideoToImagesDir() + "\n");
                videoFilePointer = 0;
                f.pictureBox2.Image = script.aviVideo70.getBitmap(videoFilePointer);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return true;
        }
      
        /// <summary>
        /// Only starts the live input in the small panel and sets canLiveStart; the large-window
        /// feed is attached later by Button_Live.
        /// </summary>
        private void searchSourceLiveVideo()
        {
            f.mainMenuToAPI.lv63.initialization();
            canLiveStart = true;
            f.textBox2.Text = "Live Video start in ther Panel";
            f.setText("Live Video start in the small window!\nTo start live video in the large window, \nclick Live button!");

        }
    
        /// <summary>
        /// Loads a segment list that also carries keyword columns, then prints them through
        /// testKeys. Like the database sources, it does not check for a null path array.
        /// </summary>
        private bool searchSourceKeywords()
        {
            try
            {
                if (f.openFileDialog1.ShowDialog() != DialogResult.OK)
                    return false;
                string cFile = f.openFileDialog1.FileName;

                f.textBox2.Text = cFile;

               script.inputModule.setFileSegmentKeyList(cFile);
                inputList = script.inputModule.getList();
                setLists();
                testKeys();
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return Button_First_source(false);
        }

        /// <summary>
        /// Prints one line per entry with the ten key columns key0..key9. The row count comes from
        /// key0, so key1..key9 must be at least that long or the loop throws.
        /// </summary>
        private void testKeys()
        {
            if (inputList.key0 == null)
            {
                f.appendText("Null key 0\n");
                return;
            }
            f.appendText("\nKays are:\n");
            for (int i = 0; i < inputList.key0.Length; i++)
            {
                string cKeyFile = (i + " " + inputList.key0[i]
                    + " " + inputList.key1[i]
                    + " " + inputList.key2[i]
                    + " " + inputList.key3[i]
                    + " " + inputList.key4[i]
                    + " " + inputList.key5[i]
                    + " " + inputList.key6[i]
                    + " " + inputList.key7[i]
                    + " " + inputList.key8[i]
                    + " " + inputList.key9[i]
                    + "\n");
                f.appendText(cKeyFile);
            }
        }

        /// <summary>
        /// Runs before a mode change: if the live feed is running in mode 7 (iLive 0), it sets
        /// iLive back to 1, relabels the button and detaches the feed, so the feed never keeps
        /// running after the user leaves Live Video mode.
        /// </summary>
        private void stopLive()
        {
            if (iMode == 7)
            {
                if (iLive == 0)
                {
                    iLive = (iLive + 1) % 2;
                    f.button6.Text = "Live Start";
                    f.mainMenuToAPI.lv63.detach();
                }
            }
        }
        public void Button_Mode()        
        {
            stopLive();
            // Cycles through the nine modes; for example, iMode 8 becomes (8 + 1) % 9 = 0, "Dir".
            iMode = (iMode + 1) % strMode.Length;
            Button_Mode_consistent();
        }

        /// <summary>
        /// Puts the mode label on button3 and logs it. If iMode is out of range, it is reset to 0
        /// so the label and the dispatch in Button_Source agree.
        /// </summary>
        public void Button_Mode_consistent()
        {
            if (iMode == 0)
            {
                f.button3.Text = strMode[0];
            }
            else if (iMode == 1)
            {
                f.button3.Text = strMode[1];
            }
            else if (iMode == 2)
            {
                f.button3.Text = strMode[2];
            }
            else if (iMode == 3)
            {
                f.button3.Text = strMode[3];
            }
            else if (iMode == 4)
            {
                f.button3.Text = strMode[4];
            }
            else if (iMode == 5)
            {
                f.button3.Text = strMode[5];
            }
            else if (iMode == 6)
                f.button3.Text = strMode[6];
            else if (iMode == 7)
                f.button3.Text = strMode[7];
            else if (iMode == 8)
                f.button3.Text = strMode[8];
            else
            {
                iMode = 0;
                f.button3.Text = strMode[0];
            }
            f.appendText("Input source: " + f.button3.Text + "\n");
        }

        /// <summary>
        /// Moves all eight cursors to their first entry and copies the values into the the* fields.
        /// </summary>
        private void data_First_Source()
        {
            theAbsoluete = imageAbsoultePathList.getFirst();
            theID = imageIDList.getFirst();
            theName = imageNameList.getFirst();
            thePath = imagePathList.getFirst();
            theX = imageXList.getFirst();
            theY = imageYList.getFirst();
            theW = imageWList.getFirst();
            theH = imageHList.getFirst();
    
        }
        /// <summary>
        /// Steps all eight cursors forward together so they stay on the same record.
        /// </summary>
        private void data_Next_Source()
        {
            theAbsoluete = imageAbsoultePathList.getNext();
            theID = imageIDList.getNext();
            theName = imageNameList.getNext();
            thePath = imagePathList.getNext();
            theX = imageXList.getNext();
            theY = imageYList.getNext();
            theW = imageWList.getNext();
            theH = imageHList.getNext();
        }

        /// <summary>
        /// Steps all eight cursors back together.
        /// </summary>
        private void data_Previous_Source()
        {
            theAbsoluete = imageAbsoultePathList.getPrevious();
            theID = imageIDList.getPrevious();
            theName = imageNameList.getPrevious();
            thePath = imagePathList.getPrevious();
            theX = imageXList.getPrevious();
            theY = imageYList.getPrevious();
            theW = imageWList.getPrevious();
            theH = imageHList.getPrevious();
        }


        /// <summary>
        /// Logs the current record's ID, name, path and segment box from the the* fields.
        /// </summary>
        private void printSource()
        {
            f.appendText("ID: " + theID+"\n");
            f.appendText("Name: " + theName  + "\n");
            f.appendText("Path: " + thePath  + "\n");
            f.appendText("Segment: " + theX + " " + theY + " " + theW + " " + theH  + "\n");

        }


        /// <summary>
        /// Returns true without any other action.
        /// </summary>
        public bool Button_Play6()
        {
            return true;

        }
        public bool Button_Play()
        {
            return true;
        }




        /// <summary>
        /// First-frame handler for mode 6: resets the frame pointer to 0 and shows that frame,
        /// after checking that a video file was opened.
        /// </summary>
        public bool Button_First_source6()
        {
            try
            {
                if (!script.aviVideo70.getVideoFileStatus())
                {
                    f.setText("Video Selection Fail!\n");
                    return false;
                }
                videoFilePointer = 0;
                f.pictureBox2.Image = script.aviVideo70.getBitmap(videoFilePointer);
            }
            catch (Exception ex)
            {
                 f.appendText(ex.ToString() + "\n");
                 return false;
            }
            return true;
        }

        /// <summary>
        /// Shows the first search image. Mode 6 goes to the video handler, and mode 7 returns false
        /// because live input has no list. printNewLine chooses whether the log is cleared before
        /// the record is printed.
        /// </summary>
        public bool Button_First_source(bool printNewLine)
        {
            
            if (iMode == 6)
                return Button_First_source6();
            if (iMode == 7)
                return false;
            if (!imageAbsoultePathList.getStatus())
            {
                f.setText("Display Search Image Fail!\nPlease specify search source!\n");
                return false;
            }
            if (imageAbsoultePathList == null)
            {
                f.setText("Display Search Image Fail!\nPlease specify search source!\n");
                return false;
            }
            data_First_Source();
            try
            {
                // The path is trimmed because entries from some sources may carry surrounding
                // whitespace. A failed load leaves the old picture and returns false.
                bSearch = new Bitmap(theAbsoluete.Trim());
                f.pictureBox2.Image = bSearch;
            }
            catch
            {
                setStatus("Invalid image: " + theAbsoluete);
                return false;
            }
            if (printNewLine)
                f.setText("");
            printSource();
            return true;
        }


        /// <summary>
        /// Next-frame handler for mode 6, wrapping with the video length in seconds. For example,
        /// with 10 seconds, frame 9 goes to (9 + 1) % 10 = 0. A length that casts to 0 throws
        /// DivideByZeroException, which the catch block logs.
        /// </summary>
        private bool Button_Next_source_6()
        {

            try
            {
                if (!script.aviVideo70.getVideoFileStatus())
                {
                    f.setText("Video Selection Fail!\n");
                    return false;
                }
                videoFilePointer = (videoFilePointer + 1) % (int)script.aviVideo70.getNumberOfSeconds();
                f.setText("Frame " + videoFilePointer + "\n");
                f.pictureBox2.Image = script.aviVideo70.getBitmap(videoFilePointer);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return true;

        }
 
        public bool Button_Live()
        {
            // Both canLiveStart and iMode == 7 must hold. canLiveStart is set only by
            // searchSourceLiveVideo and cleared by every Button_Source call. So the user must
            // choose Live Video mode and then press the source button before going live.
            if (!canLiveStart)
            {
                f.setText("Please set the mode to Live Video\n"
                    + " and click the source button!\nThe Mode button is right in front of the Live button.\n");
                return false;
            }

            if (iMode != 7)
            {
                f.setText("Please set the mode to Live Video\n"
                    + " and click the source button!\nThe Mode button is right in front of the Live button.\n");
                return false;
            }

            // Starting from iLive = 1, the first valid press gives (1 + 1) % 2 = 0, which attaches
            // the feed; the next press gives 1 and detaches it.
            iLive = (iLive + 1) % 2;
            if (iLive == 0)
            {
                f.button6.Text = "Live Stop";
                f.mainMenuToAPI.lv63.attach();
                f.setText("Live Start, click the same button to stop!");
            }
            else if (iLive == 1)
            {
                f.button6.Text = "Live Start";
                f.mainMenuToAPI.lv63.detach();
                f.setText("Live Stop, click the same button to start!");
            }

            return true;
        }

        /// <summary>
        /// Advances the list cursors and shows the new image. Modes 6 and 7 are handled as in
        /// Button_First_source. The log is cleared only after the image loads.
        /// </summary>
        public bool Button_Next_source()
        {
            if (iMode == 6)
                return Button_Next_source_6();
            if (iMode == 7)
                return false;
            if (!imageAbsoultePathList.getStatus())
            {
                f.setText("Display Search Image Fail!\nPlease specify search source!\n");
                return false;
            }
            
            data_Next_Source();
            try
            {
                bSearch = new Bitmap(theAbsoluete.Trim());
                f.pictureBox2.Image = bSearch;
            }
            catch
            {
                setStatus("Invalid image: " + theAbsoluete);
                return false;
            }
            f.setText("");
            printSource();
            return true;
        }

        /// <summary>
        /// Redisplays the image at the current cursor position without moving the cursors. It reads
        /// theAbsoluete, which is set only after a First, Next or Previous step.
        /// </summary>
        public bool Button_current_source()
        {
            if (!imageAbsoultePathList.getStatus())
            {
                f.setText("Display Search Image Fail!\nPlease specify search source!\n");
                return false;
            }

            try
            {
                bSearch = new Bitmap(theAbsoluete.Trim());
                f.pictureBox2.Image = bSearch;
            }
            catch
            {
                setStatus("Invalid image: " + theAbsoluete);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Previous-frame handler for mode 6. C# % keeps the sign of the left operand, so the
        /// negative result is corrected: with 10 seconds, (0 - 1) % 10 = -1, then -1 + 10 = 9, the
        /// last frame.
        /// </summary>
        public bool Button_Previous_source6()
        {
            try
            {
                if (!script.aviVideo70.getVideoFileStatus())
                {
                    f.setText("Video Selection Fail!\n");
                    return false;
                }

                videoFilePointer =
                    (videoFilePointer - 1) % (int)script.aviVideo70.getNumberOfSeconds();
                if (videoFilePointer < 0)
                    videoFilePointer += (int)script.aviVideo70.getNumberOfSeconds();
                f.setText("Frame " + videoFilePointer + "\n");
                f.pictureBox2.Image = script.aviVideo70.getBitmap(videoFilePointer);
            }
            catch (Exception ex)
            {
                f.appendText(ex.ToString() + "\n");
                return false;
            }
            return true;


        }


        /// <summary>
        /// Mirror of Button_Next_source: it steps the cursors back, or goes to the previous video
        /// frame in mode 6.
        /// </summary>
        public bool Button_Previous_source()
        {
            if (iMode == 6)
                return Button_Previous_source6();
            if (iMode == 7)
                return false;
            if (!imageAbsoultePathList.getStatus())
            {
                f.setText("Display Search Image Fail!\nPlease specify search source!\n");
                return false;
            }
           
            data_Previous_Source();
            try
            {
                bSearch = new Bitmap(theAbsoluete.Trim());
                f.pictureBox2.Image = bSearch;
            }
            catch
            {
                setStatus("Invalid image: " + theAbsoluete);
                return false;
            }
            f.setText("");
            printSource();
            return true;
        }







    }
}
