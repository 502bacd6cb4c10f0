/*
 * Parses a pattern text file in this order: a width line, a height line, one row of characters per
 * grid line, four weight lines, a threshold line and a bad-spot count line. A '0' becomes 0 and
 * any other character becomes 1, stored row-major, and S counts the ones. getArray returns the
 * grid and leaves the other values in public fields for the caller to copy. The second overload
 * keeps only a rectangular window of the grid.
 */
using System.IO;
using System;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    internal class ReadPattern
    {
        /// <summary>
        /// Replaced by a new array on each read that gets past the size lines.
        /// </summary>
        int[] a;
        public int W;
        public int H;
        public int S;
        /// <summary>
        /// These defaults hold only until a read reaches the weight lines.
        /// </summary>
        public double weight_sample1_current1 = 1;
        public double weight_sample0_current1 = 0;
        public double weight_sample1_current0 = 0;
        public double weight_sample0_current0 = 1;
        public int threshold;
        public int NumberOfbadSpots;
        public string message = "";

        public int[] getArray(string textFile)
        {
            // A missing file returns null before message or any field is touched.
            if (!File.Exists(textFile))
                return null;

            message = "";
            using StreamReader sr = new StreamReader(textFile);
            int index, x, y;
            index = 0;

            try {
                W = int.Parse(sr.ReadLine());   // 30
                H = int.Parse(sr.ReadLine());   // 30
                a = new int[W * H];

                for (y = 0; y < H; y ++) {
                    // 	000000000000000000001111111111000000000111100000000000
                    string s = sr.ReadLine();
                    // A row shorter than W makes charArray[x] throw; the exception is caught below
                    // and the result is null.
                    char[] charArray = s.ToCharArray();
                    for (x = 0; x < W; x ++) {
                        // Example: W = 3, H = 2 with rows "010" and "1x0" gives 0,1,0,1,1,0 and S
                        // = 3.
                        if (charArray[x] == '0')
                            a[index] = 0;
                        else
                            a[index] = 1;
                        index ++;
                    }
                }

                S = 0;
                for (index = 0; index < a.Length; index ++) // calculate the sum
                    S += a[index];

                weight_sample1_current1 = double.Parse(sr.ReadLine());   // Weight sample1_current1
                weight_sample0_current1 = double.Parse(sr.ReadLine());   // Weight weight_sample0_current1
                weight_sample1_current0 = double.Parse(sr.ReadLine());   // Weight sample1_current0
                weight_sample0_current0 = double.Parse(sr.ReadLine());   // Weight weight_sample0_current0
                threshold = int.Parse(sr.ReadLine());   // Threshold
                NumberOfbadSpots = int.Parse(sr.ReadLine());   // Number of bad spots
                sr.Close();

                return a;
            }
            catch (System.Exception e) {
                // After a failure partway through, any fields already set stay in place.
                message = e.ToString();
                return null;
            }
        }

        public int[] getArray(string textFile, int x1, int y1, int w1, int h1)
        {
            if (!File.Exists(textFile))
                return null;

            message = "";
            using StreamReader sr = new StreamReader(textFile);
            int index, x, y;
            index = 0;
            try {
                // The file's size goes into locals, so W and H change only after the whole grid
                // has been read.
                int W0 = int.Parse(sr.ReadLine());   // 30
                int H0 = int.Parse(sr.ReadLine());   // 30
                a = new int[w1 * h1];

                for (y = 0; y < H0; y ++) {
                    // 	000000000000000000001111111111000000000111100000000000
                    string s = sr.ReadLine();
                    char[] charArray = s.ToCharArray();
                    for (x = 0; x < W0; x ++) {
                        // Example: a 30 x 30 file with x1 = 5, y1 = 10, w1 = 4, h1 = 2 keeps rows
                        // 10 and 11, columns 5 to 8, as 8 values. Any part of the window outside
                        // the file's grid stays 0.
                        if (y >= y1 && y < y1 + h1 && x >= x1 && x < x1 + w1) {
                            if (charArray[x] == '0')
                                a[index] = 0;
                            else
                                a[index] = 1;
                            index ++;
                        }
                    }
                }

                W = w1;
                H = h1;

                S = 0;
                for (index = 0; index < a.Length; index ++) // calculate the sum
                    S += a[index];

                weight_sample1_current1 = double.Parse(sr.ReadLine());   // Weight sample1_current1
                weight_sample0_current1 = double.Parse(sr.ReadLine());   // Weight weight_sample0_current1
                weight_sample1_current0 = double.Parse(sr.ReadLine());   // Weight sample1_current0
                weight_sample0_current0 = double.Parse(sr.ReadLine());   // Weight weight_sample0_current0
                threshold = int.Parse(sr.ReadLine());   // Threshold
                NumberOfbadSpots = int.Parse(sr.ReadLine());   // Number of bad spots
                sr.Close();

                return a;
            }
            catch (System.Exception e) {
                message = e.ToString();
                return null;
            }
        }
    } // end class
} // end namespace 
