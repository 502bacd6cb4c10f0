/*
 * Wraps one IxmeTorSegmentFilter and turns its output into a single best region. setImage and
 * setSampleDataStructure hand input to the filter and record whether it accepted it. process
 * requires both flags to be set, asks the filter for a list of scored regions, and stores the
 * highest-scoring entry's x, y, w, h and score for the getters. The list is kept afterwards so
 * getList can return it whole or filtered by a score threshold. message is overwritten by most
 * calls with a status or failure text, often copied from the filter, and getCroppedImage
 * separately copies a rectangle out of a caller-supplied bitmap.
 */
using System.Collections.Generic;
using Peldador.TransApplet80.IxmeTorSegmentFilter;
using System.Drawing;

namespace Peldador.TransApplet80.IxmeTorSingleManualSegment
{
    public class IxmeTorSingleManualSegment
    {
       /// <summary>
       /// This single filter holds both the loaded image and the trained samples, so every setter,
       /// print and process call works on the same shared state.
       /// </summary>
       IxmeTorSegmentFilter.IxmeTorSegmentFilter ixmeTorSegmentFilter = new IxmeTorSegmentFilter.IxmeTorSegmentFilter();

        string message = "";

        int theX;
        int theY;
        int theW;
        int theH;
        int theScore;

        public List<XYScore> resultsList;
        public List<XYScore> tempList;

        Graphics g1;  // for drawing only
        Bitmap bCropped;

        /// <summary>
        /// Overwritten by each setImage call, so a failed later load clears an earlier success and
        /// process will refuse to run.
        /// </summary>
        bool b_setImage;

        /// <summary>
        /// Holds only the last train result; a failed retrain blocks process even if an earlier
        /// train succeeded.
        /// </summary>
        bool b_setSampleDataStructure;

        public string getMessage()
        {
            return message;
        }

        public bool setImage(string fileName)
        {
            b_setImage = ixmeTorSegmentFilter.setImage(fileName);
            message = ixmeTorSegmentFilter.getMessage();

            if (!b_setImage) return false;

            // Only refreshed on success; after a failed load, getPreprocessedImage still returns
            // the previous image.
            processedImage = ixmeTorSegmentFilter.getProcessedImage();

            return b_setImage;
        }

        public bool setImage(Bitmap image)
        {
            b_setImage = ixmeTorSegmentFilter.setImage(image);
            message = ixmeTorSegmentFilter.getMessage();

            if (!b_setImage) return false;

            processedImage = ixmeTorSegmentFilter.getProcessedImage();

            return b_setImage;
        }

        Bitmap processedImage;
        public Bitmap getPreprocessedImage()
        {
            return processedImage;
        }

        public bool printImagePixelArray()
        {
            if (!b_setImage) return false;

            // Only runs after a successful image load; otherwise returns false without changing
            // message.
            bool result = ixmeTorSegmentFilter.printUnknownPattern();
            message = ixmeTorSegmentFilter.getMessage();
            if (!result) return false;

            return true;
        }

        public bool setSampleDataStructure(string[] inputFiles)
        {
            b_setSampleDataStructure = ixmeTorSegmentFilter.train(inputFiles);
            message = ixmeTorSegmentFilter.getMessage();

            if (!b_setSampleDataStructure)
                return false;

            return true;
        }

        public bool printSampleDataStructure(int index)  // start from 0 to (count - 1)
        {
            if (!b_setSampleDataStructure)
                return false;

            // The index goes to the filter unchanged; this method does no range check of its own.
            bool result = ixmeTorSegmentFilter.printTrainPattern(index);
            message = ixmeTorSegmentFilter.getMessage();
            return result;
        }

        public bool process()
        {
            message = "Processing ... ";
            

            if (!b_setSampleDataStructure)
            {
                message = "Please set sample data structure!";
                return false;
            }

            if (!b_setImage)
            {
                message = "Please set image!";
                return false;
            }

            resultsList = null;
            resultsList = ixmeTorSegmentFilter.match11_List(); // XYScore
            message = ixmeTorSegmentFilter.getMessage();
            
            // On a null or empty result, theX through theScore keep the values from the last
            // successful run (0 before any), while resultsList itself is left null or empty for
            // getList.
            if (resultsList == null)
            {
                message = "Sample data structure failed: Null List!";
                return false;
            }
            if (resultsList.Count == 0)
            {
                message = "Sample data structure failed: Empty List!";
                return false;
            }

            // The strict less-than keeps the earliest entry among equal scores; for scores 5, 9, 9
            // the entry at index 1 is chosen.
            XYScore local_v = resultsList[0];
            for (int i = 0; i < resultsList.Count; i++)
            {
                if (local_v.score < resultsList[i].score)
                {
                    local_v = resultsList[i];
                }
            }
            // local_v is the max score.
            theX = local_v.x;
            theY = local_v.y;
            theW = local_v.w;
            theH = local_v.h;
            theScore = local_v.score;

            // For a best entry (12, 30, 40, 20, 88) among 5 results, message reads the five values
            // separated by two spaces, then a new line with "count = 5".
            message = "Max Segment ( x, y, w, h, score ) = " + theX + "  " + theY + "  " + theW + "  " + theH + "  " + theScore + "\ncount = " + resultsList.Count ;

            return true;
        }

       
        /// <summary>
        /// This overload scans only the window from (x1,y1) to (x2,y2), stepping by x_increment and
        /// y_increment with regions of Window_W by Window_H. Its checks and max-score selection
        /// are the same as in process().
        /// </summary>
        public bool process(int x1, int y1, int x2, int y2, int x_increment, int y_increment, int Window_W, int Window_H)
        {
            message = "Processing ... ";


            if (!b_setSampleDataStructure)
            {
                message = "Please set sample data structure!";
                return false;
            }

            if (!b_setImage)
            {
                message = "Please set image!";
                return false;
            }

            resultsList = null;
            // The window bounds, step sizes and region size go to the filter as given; this method
            // does not check them.
            resultsList = ixmeTorSegmentFilter.match11_List(x1, y1, x2, y2, x_increment, y_increment, Window_W, Window_H); // XYScore
            message = ixmeTorSegmentFilter.getMessage();

            if (resultsList == null)
            {
                message = "Sample data structure failed: Null List!";
                return false;
            }
            if (resultsList.Count == 0)
            {
                message = "Sample data structure failed: Empty List!";
                return false;
            }

            // Same tie rule as the full scan: the first of equal top scores wins.
            XYScore local_v = resultsList[0];
            for (int i = 0; i < resultsList.Count; i++)
            {
                if (local_v.score < resultsList[i].score)
                {
                    local_v = resultsList[i];
                }
            }
            // local_v is the max score.
            theX = local_v.x;
            theY = local_v.y;
            theW = local_v.w;
            theH = local_v.h;
            theScore = local_v.score;

            message = "Max Segment ( x, y, w, h, score ) = " + theX + "  " + theY + "  " + theW + "  " + theH + "  " + theScore + "\ncount = " + resultsList.Count;

            return true;
        }

        public int getX()
        {
            return theX;
        }
        public int getY()
        {
            return theY;
        }
        public int getW()
        {
            return theW;
        }
        public int getH()
        {
            return theH;
        }
        public int getScore()
        {
            return theScore;
        }

        public List<XYScore> getList()
        {
            return resultsList;
        }

        /// <summary>
        /// Builds a new list of entries whose score is at least the threshold and also keeps it in
        /// tempList; for threshold 7 and scores 5, 7, 9 it returns the 7 and 9 entries.
        /// </summary>
        public List<XYScore> getList(int scoreThreshold)
        {
            tempList = null;

            // Null comes back both before any process call and after one that produced no entries;
            // a non-empty source with nothing over the threshold yields an empty list.
            if (resultsList == null)
            {
                return null;
            }

            if (resultsList.Count == 0)
            {
                return null;
            }

            tempList = new List<XYScore>();
            for (int ii = 0; ii < resultsList.Count; ii++)
            {
                if (resultsList[ii].score >= scoreThreshold)
                {
                    tempList.Add(resultsList[ii]);
                }
            }                


            return tempList;
        }
      
        public Bitmap getCroppedImage(int xStart, int yStart, int xLength, int yLength, Bitmap bKey)
        {

            // A size equal to the whole key bitmap returns a full copy regardless of xStart and
            // yStart, and leaves message unchanged.
            if (xLength == bKey.Width && yLength == bKey.Height)
            {
                return (Bitmap)bKey.Clone();
            }

            message = " " + xStart + "   " + yStart + "   " + xLength + "   " + yLength + "\n";

            bCropped = null;
            // A new bitmap is created per call and returned to the caller; the field only holds
            // the most recent one.
            bCropped = new Bitmap(xLength, yLength);
            // g1 is kept in a field and is replaced on every call, and disposed once drawn; each
            // call creates a new bCropped.
            g1 = Graphics.FromImage(bCropped);

            if (g1 == null)
            {
                message = "Graphics fails!\n";
                return null;
            }

            // The destination starts at the origin so the source area lands at the top-left; for
            // xStart 10, yStart 20, size 30 by 40, source pixels x 10 to 39 and y 20 to 59 are
            // copied.
            Rectangle DestRect = new Rectangle(0, 0, xLength, yLength);   // x, y, w,h
            Rectangle SrcRect = new Rectangle(xStart, yStart, xLength, yLength);

            //Draw the piece of the image.
            g1.DrawImage(bKey, DestRect, SrcRect, GraphicsUnit.Pixel);
            // Disposing the drawing surface leaves the bitmap it drew into usable for return.
            g1.Dispose();

            return bCropped;

        }


    }
}
