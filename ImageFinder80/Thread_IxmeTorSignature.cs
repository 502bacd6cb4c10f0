/*
 * Runs image-signature work for a Form1 on a worker thread, using the form's currentRuningFlag so
 * that a run which finds the flag set returns at once. signatureThreadStart passes the input
 * list's image path and outputFile to a library builder. singleStart loads the image named in
 * textBox1, copies it, asks a filter for its signature list and writes each entry to the form's
 * output. Exceptions are written to that same output, and the flag is cleared when a run ends. The
 * two classes differ only in which bungyVariables member does the work.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Peldador.TransApplet80.InputList80;

namespace ImageFinder80
{
    /// <summary>
    /// Folder runs go through renviLin, and single images go through
    /// ixmeTorImageSignatureOCRFilter.
    /// </summary>
    public class Thread_IxmeTorSignatureOCR
    {
        private readonly Form1 f;

        /// <summary>
        /// Holds the list from the last successful singleStart; a failing call leaves the previous
        /// list in place.
        /// </summary>
        internal List<Peldador.TransApplet80.ImageSignature80.ImageSignature80> theList;

        /// <summary>
        /// Destination passed to getLibrary; set it before signatureThreadStart runs.
        /// </summary>
        public string outputFile;

        public string keyFile;

        private Bitmap bTrain;

        private Bitmap aJpg;

        public Thread_IxmeTorSignatureOCR(Form1 f1)
        {
            f = f1;
        }

        // This method will be called when the thread is started.
        public void signatureThreadStart(object oNotUsed)
        {
            // An overlapping start from the form does no work while another run holds the flag.
            if (f.currentRuningFlag)
                return;
            f.currentRuningFlag = true;

            try
            {
                f.bungyVariables.renviLin.getLibrary(f.gui.inputList.imageAbsoultePath,
                    outputFile);
            }
            catch (Exception e)
            {
                f.mainMenuToAPI.appendText(e.ToString());
            }

            // Cleared after the try, so a build that threw still lets the next run start.
            f.currentRuningFlag = false;
            return;
        }


        public void singleStart(object oNotUsed)
        {
            if (f.currentRuningFlag)
                return;
            f.currentRuningFlag = true;
            try
            {
                // Disposing the file-backed bitmap releases the file, while bTrain keeps an
                // independent in-memory copy.
                using (aJpg = new Bitmap(f.textBox1.Text))
                {
                    bTrain = new Bitmap(aJpg);
                }
                theList = f.bungyVariables.ixmeTorImageSignatureOCRFilter.getImageSignatureList(bTrain);
                // A null list prints nothing.
                if (theList != null)
                {
                    for (var k = 0; k < theList.Count; k++)
                    {
                        // Each entry prints as its zero-based index line, then its text; the first
                        // signature appears under "0".
                        f.mainMenuToAPI.appendText(k + "\n");
                        f.mainMenuToAPI.appendText(theList[k].toString() + "\n");
                    }
                }
            }
            catch (Exception e)
            {
                f.currentRuningFlag = false;
                f.mainMenuToAPI.appendText(e.ToString());
            }

            f.currentRuningFlag = false;
            return;
        }
    }

    /// <summary>
    /// Same flow, but folder runs use ixmeTorImageFolderSignatureFilter and single images use
    /// quaneNor.
    /// </summary>
    public class Thread_IxmeTorSignature
    {
        private readonly Form1 f;

        internal List<Peldador.TransApplet80.ImageSignature80.ImageSignature80> theList;

        public string outputFile;

        public string keyFile;

        private Bitmap bTrain;

        private Bitmap aJpg;

        public Thread_IxmeTorSignature(Form1 f1)
        {
            f = f1;
        }

        // This method will be called when the thread is started.
        public void signatureThreadStart(object oNotUsed)
        {
            if (f.currentRuningFlag)
                return;
            f.currentRuningFlag = true;

            try
            {
                f.bungyVariables.ixmeTorImageFolderSignatureFilter.getLibrary(
                    f.gui.inputList.imageAbsoultePath, outputFile);
            }
            catch (Exception e)
            {
                f.mainMenuToAPI.appendText(e.ToString());
            }

            // Reset whether or not getLibrary threw.
            f.currentRuningFlag = false;
            return;
        }


        // The entry point for the thread.
        public void singleStart(object oNotUsed)
        {
            if (f.currentRuningFlag)
                return;
            f.currentRuningFlag = true;
            try
            {
                using (aJpg = new Bitmap(f.textBox1.Text))
                {
                    bTrain = new Bitmap(aJpg);
                }

                // Works on the copied bitmap, since aJpg is already disposed here.
                theList = f.bungyVariables.quaneNor.getImageSignatureList(bTrain);

                if (theList != null)
                {
                    for (var k = 0; k < theList.Count; k++)
                    {
                        f.mainMenuToAPI.appendText(k + "\n");
                        f.mainMenuToAPI.appendText(theList[k].toString() + "\n");
                    }
                }
            }
            catch (Exception e)
            {
                f.currentRuningFlag = false;
                f.mainMenuToAPI.appendText(e.ToString());
            }

            f.currentRuningFlag = false;
            return;
        }
    }
}
