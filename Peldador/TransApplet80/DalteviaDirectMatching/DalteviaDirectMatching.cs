namespace Peldador.TransApplet80.DalteviaDirectMatching
{
    /// <summary>
    /// A binary pattern of W x H pixels, row by row, with S set pixels, and the weights, threshold
    /// and bad-spot count that score it (the layout of ReadPattern).
    /// </summary>
    public class PixelDataStructure
    {
        public int W;
        public int H;
        public int[] data;
        public int S;
        public double weight_sample1_current1 = 1;
        public double weight_sample0_current1 = 0;
        public double weight_sample1_current0 = 0;
        public double weight_sample0_current0 = 1;
        public int threshold;
        public int NumberOfbadSpots;
        public string message = "";
    }

    /// <summary>
    /// Two patterns of one file (ReadPattern2); the fields ending in 1 are the second's.
    /// </summary>
    public class PixelDataStructure2 : PixelDataStructure
    {
        public int W1;
        public int H1;
        public int[] data1;
        public int S1;
        public double weight1_sample1_current1 = 1;
        public double weight1_sample0_current1 = 0;
        public double weight1_sample1_current0 = 0;
        public double weight1_sample0_current0 = 1;
        public int threshold1;
        public int NumberOfbadSpots1;
    }

    /// <summary>
    /// Compares a sample pattern with the same-sized window of an unknown image.
    /// </summary>
    public class DalteviaMatchingObject
    {
        /// <summary>
        /// The positions of the sample's set pixels.
        /// </summary>
        public int[] getSampleBlockOne(PixelDataStructure sample)
        {
            return positions(sample, 1);
        }

        /// <summary>
        /// The positions of the sample's unset pixels.
        /// </summary>
        public int[] getSampleBlockZero(PixelDataStructure sample)
        {
            return positions(sample, 0);
        }

        private static int[] positions(PixelDataStructure sample, int value)
        {
            var list = new System.Collections.Generic.List<int>();
            for (int k = 0; k < sample.W * sample.H; k++)
                if ((sample.data[k] != 0 ? 1 : 0) == value)
                    list.Add(k);
            return list.ToArray();
        }

        /// <summary>
        /// The sample-sized window of the unknown image whose top left corner is (i, j).
        /// </summary>
        public int[] getCurrentBlock(PixelDataStructure sample, int i, int j, PixelDataStructure unknown)
        {
            int[] block = new int[sample.W * sample.H];
            for (int y = 0; y < sample.H; y++)
                System.Array.Copy(unknown.data, i + (j + y) * unknown.W, block, y * sample.W, sample.W);
            return block;
        }

        public int getSum(int[] block)
        {
            int sum = 0;
            foreach (int v in block)
                sum += v;
            return sum;
        }

        /// <summary>
        /// How many of the sample block's positions are set in the current block.
        /// </summary>
        public int match11(int[] sampleBlock, int[] currentBlock)
        {
            int n = 0;
            foreach (int k in sampleBlock)
                if (currentBlock[k] != 0)
                    n++;
            return n;
        }
    }
}
