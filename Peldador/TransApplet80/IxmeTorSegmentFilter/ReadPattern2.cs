/*
 * Parses a file that holds two patterns back to back, each in the layout ReadPattern reads: width,
 * height, grid rows, four weights, threshold and bad-spot count. The first pattern goes into a and
 * the plain fields, the second into a1 and the fields ending in 1. getArray returns true only when
 * both patterns have been read completely. Callers read the results from the public fields.
 */
using System;
using System.IO;

namespace Peldador.TransApplet80.IxmeTorSegmentFilter
{
    internal class ReadPattern2
    {
        public int[] a;
        public int W;
        public int H;
        public int S;
        /// <summary>
        /// Defaults for both weight sets hold until a read reaches their lines.
        /// </summary>
        public double weight_sample1_current1 = 1;
        public double weight_sample0_current1 = 0;
        public double weight_sample1_current0 = 0;
        public double weight_sample0_current0 = 1;
        public int threshold;
        public int NumberOfbadSpots;

        public int W1;
        public int H1;
        public int[] a1;
        public int S1;
        public double weight1_sample1_current1 = 1;
        public double weight1_sample0_current1 = 0;
        public double weight1_sample1_current0 = 0;
        public double weight1_sample0_current0 = 1;
        public int threshold1;
        public int NumberOfbadSpots1;

        public string message = "";

        public bool getArray(string textFile)
        {
            // A missing file returns false and leaves message as it was.
            if (!File.Exists(textFile))
                return false;

            message = "";
            using StreamReader sr = new StreamReader(textFile);
            int index, x, y;
            index = 0;

            try {
                W = int.Parse(sr.ReadLine());   // 30
                H = int.Parse(sr.ReadLine());   // 30
                // Grid and sum handling match ReadPattern: '0' gives 0, any other character gives
                // 1, and S counts the ones.
                a = new int[W * H];

                for (y = 0; y < H; y ++) {
                    // 	000000000000000000001111111111000000000111100000000000
                    string s = sr.ReadLine();
                    char[] charArray = s.ToCharArray();
                    for (x = 0; x < W; x ++) {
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

                // the second pattern
                W1 = int.Parse(sr.ReadLine());
                H1 = int.Parse(sr.ReadLine());
                // index must be reset, because the sum loop above leaves it at a.Length; without
                // the reset, writing into a1 would start at offset a.Length.
                a1 = new int[W1 * H1];
                index = 0;
                for (y = 0; y < H1; y ++) {
                    string s = sr.ReadLine();
                    char[] charArray = s.ToCharArray();
                    for (x = 0; x < W1; x ++) {
                        if (charArray[x] == '0')
                            a1[index] = 0;
                        else
                            a1[index] = 1;

                        index ++;
                    }
                }

                S1 = 0;
                for (index = 0; index < a1.Length; index ++)
                    S1 += a1[index];

                weight1_sample1_current1 = double.Parse(sr.ReadLine());   // Weight sample1_current1
                weight1_sample0_current1 = double.Parse(sr.ReadLine());   // Weight weight_sample0_current1
                weight1_sample1_current0 = double.Parse(sr.ReadLine());   // Weight sample1_current0
                weight1_sample0_current0 = double.Parse(sr.ReadLine());   // Weight weight_sample0_current0
                threshold1 = int.Parse(sr.ReadLine());   // Threshold
                NumberOfbadSpots1 = int.Parse(sr.ReadLine());   // Number of bad spots
                sr.Close();

                return true;
            }
            catch (System.Exception e) {
                // On any failure, the exception text goes to message and false is returned. By
                // then the first pattern's fields may be updated while the second's keep their old
                // values.
                message = e.ToString();
                return false;
            }
        }
    } // end class
} // end namespace 
