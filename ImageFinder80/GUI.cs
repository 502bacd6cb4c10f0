/*
 * Lets the user pick a search folder, either by dialog or from a given path, and loads its images
 * as the search source. Both ways end in searchSourceSubDir, which fills the source module, hands
 * its list to guiSearch and shows the first image.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.InputList80;

namespace ImageFinder80
{
    internal class GUI
    {
        protected Form1 f;

        internal InputList inputListSource;

        public GUI(Form1 f1)
        {
            f = f1;
        }

        public bool Button_Source()
        {
            return button_Source();
        }

        internal bool button_Source()
        {
            try
            {
                var result = f.folderBrowserDialog1.ShowDialog();
                // Cancelling the dialog returns false and changes nothing.
                if (result != DialogResult.OK)
                {
                    return false;
                }

                var cDir = f.folderBrowserDialog1.SelectedPath;
                f.textBox1.Text = cDir;

                return searchSourceSubDir(cDir);
            }
            catch (Exception e)
            {
                f.appendText(e + "\n");
                return false;
            }
        }

        private bool searchSourceSubDir(string cDir)
        {
            try
            {
                // The list is kept in inputListSource and given to guiSearch; setLists runs only
                // when guiSearch reports a usable input.
                f.inputModuleSource.setSubDirList(cDir);


                inputListSource = f.inputModuleSource.getList();
                f.guiSearch.setInput(f.inputModuleSource.getList());
                var status = f.guiSearch.getStatus();
                if (status == false)
                {
                    f.h80.appendText("Data Source fails!\n");
                    return false;
                }

                f.guiSearch.setLists();
            }
            catch (Exception e)
            {
                f.h80.appendText(e + "\n");
                return false;
            }

            // This call sits outside the try, so an exception from Button_First reaches the
            // caller's catch instead.
            return f.guiSearch.Button_First(false);
        }

        internal bool button_Source(string cDir)
        {
            try
            {
                // A missing folder is rejected before any text box or list is touched.
                if (Directory.Exists(cDir) != true)
                {
                    f.appendText("Invalid Folder!\n");
                    return false;
                }

                f.textBox2.Text = cDir;

                return searchSourceSubDir(cDir);
            }
            catch (Exception e)
            {
                f.appendText(e + "\n");
                return false;
            }
        }
    }
}
