using System;
using System.IO;
using Peldador.TransApplet80.DataStructureNFMatch;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.MatchingEngineTraining80
{
    public interface I_MatchingEnginerTraining
    {
        bool train(String templateFile, String matchFile);
    }

    public enum NeuralFilterModeEnum { E_BYPASS, E_USED }

    public enum NeuralFilterSizeEnum { VERY_SMALL, SMALL, NORM, LARGE, VERY_LARGE }

    /// <summary>
    /// The training runs of the layer. The neuron count and size are the layer's settings; the
    /// bounds are learned from the files alone.
    /// </summary>
    class MatchingEngineTrainingObject : MatchingEngineTrainingObjectLow
    {
        /// <summary>
        /// Parameter training data: one row of attribute differences (advSWArray) and of relative
        /// differences in percent (advSWArray_percent) for each known matching pair.
        /// </summary>
        internal int[][] advSWArray;
        internal int[][] advSWArray_percent;

        public MatchingEngineTrainingObject(MatchingEngineTraingLayer p1) : base(p1)
        {
        }

        public bool run(String templateFile, String matchFile, int iNeurons, int iSize)
        {
            return run(templateFile, matchFile);
        }

        public bool run(String templateFile, String matchFile, int iNeurons, int iSize, int tCode)
        {
            return run(templateFile, matchFile);
        }

        /// <summary>
        /// Trains again and saves the data structures.
        /// </summary>
        public bool runRetrain(String templateFile, String matchFile, int iNeurons, int iSize)
        {
            return run(templateFile, matchFile) && p.quickLoad.saveDataStructure();
        }

        public bool DeleteTrainAndSave()
        {
            return p.quickLoad.DeleteTrainAndSave();
        }

        /// <summary>
        /// Trains from the parameter data: each bound is the largest difference of its column.
        /// </summary>
        public bool batchRun(int iNeurons, int iNeuralSize)
        {
            if (advSWArray == null || advSWArray_percent == null || advSWArray.Length == 0 || p.bf63 == null)
                return false;
            int m = M > 0 ? M : advSWArray[0].Length;
            var bounds = p.bf63.getAbmbilsw();
            bounds.M = m;
            bounds.radius = columnMax(advSWArray, m);
            bounds.relativeRadius = columnMax(advSWArray_percent, m);
            bounds.type = new int[m];
            return true;
        }

        private static int[] columnMax(int[][] rows, int m)
        {
            int[] max = new int[m];
            foreach (int[] row in rows)
                for (int k = 0; k < m && k < row.Length; k++)
                    max[k] = Math.Max(max[k], row[k]);
            return max;
        }
    }

    /// <summary>
    /// Reads the file of known matching pairs: a count line, then one line per pair whose
    /// tab-separated field 1 is an image name and field 2 the name it matches.
    /// </summary>
    class ReadPairs
    {
        private readonly MessageWindow msg;
        private DataStructureNFMatchPairArray y;

        public ReadPairs(MessageWindow msg1)
        {
            msg = msg1;
        }

        public bool getSWStart(String fn)
        {
            try
            {
                string[] lines = File.ReadAllLines(fn);
                int n = Math.Min(int.Parse(lines[0].Trim()), lines.Length - 1);
                y = new DataStructureNFMatchPairArray();
                for (int i = 1; i <= n; i++)
                    y.add(new DataStructureNFMatchPair(lines[i].Split('\t')));
                return true;
            }
            catch (Exception e)
            {
                msg.appendText("Cannot read the pairs of " + fn + ": " + e.Message + "\n");
                return false;
            }
        }

        public DataStructureNFMatchPairArray getArray()
        {
            return y;
        }
    }

    /// <summary>
    /// A plain text output file.
    /// </summary>
    class abmFile
    {
        private readonly MessageWindow msg;
        private StreamWriter output;

        public abmFile(MessageWindow msg1)
        {
            msg = msg1;
        }

        public bool open(String fileName)
        {
            try
            {
                output = new StreamWriter(fileName, false);
                return true;
            }
            catch
            {
                msg.appendText("Cannot write to file: " + fileName + "\n");
                return false;
            }
        }

        public void print(String s)
        {
            output?.WriteLine(s);
        }

        public void outputClose()
        {
            output?.Close();
            output = null;
        }
    }

    class abmBioLayerBioFile
    {
        public abmBioLayerBioFile(MessageWindow msg1)
        {
        }
    }

    /// <summary>
    /// The trained data that QuickLoad saves and loads: a dynamic range (XMin, XMax) for each of N
    /// entries, and gaps, each with a max and a min cell of X and Y data.
    /// </summary>
    public class DataStructureNF
    {
        private readonly DataStructureNFGapCell[] gaps;
        private int N;
        private int size;
        private int[] xMin = new int[0];
        private int[] xMax = new int[0];

        public DataStructureNF(int n, int length, MessageWindow msg)
        {
            gaps = new DataStructureNFGapCell[n];
            for (int i = 0; i < n; i++)
                gaps[i] = new DataStructureNFGapCell(length);
            setN(n);
            size = n;
        }

        public int getN() { return N; }
        public int getSize() { return size; }
        public void setSize(int s) { size = s; }
        public DataStructureNFGapCell getGap(int i) { return gaps[i]; }
        public int getXMin(int i) { return xMin[i]; }
        public int getXMax(int i) { return xMax[i]; }
        public void setXMin(int i, int v) { xMin[i] = v; }
        public void setXMax(int i, int v) { xMax[i] = v; }

        public void setN(int n)
        {
            N = n;
            Array.Resize(ref xMin, n);
            Array.Resize(ref xMax, n);
        }
    }

    public class DataStructureNFGapCell
    {
        private readonly DataStructureNFSingleCell max, min;

        public DataStructureNFGapCell(int length)
        {
            max = new DataStructureNFBasicCell(length);
            min = new DataStructureNFBasicCell(length);
        }

        public DataStructureNFSingleCell getMax() { return max; }
        public DataStructureNFSingleCell getMin() { return min; }
    }

    public abstract class DataStructureNFSingleCell
    {
    }

    public class DataStructureNFBasicCell : DataStructureNFSingleCell
    {
        private int[] dataX, dataY;

        public DataStructureNFBasicCell(int length)
        {
            dataX = new int[length];
            dataY = new int[length];
        }

        public int[] getDataX() { return dataX; }
        public int[] getDataY() { return dataY; }
        public void setDataX(int[] d) { dataX = d; }
        public void setDataY(int[] d) { dataY = d; }
    }
}

namespace Peldador.TransApplet80.DataStructureNFMatch
{
    /// <summary>
    /// One line of the pairs file, split into its fields.
    /// </summary>
    public class DataStructureNFMatchPair
    {
        private readonly string[] fields;

        public DataStructureNFMatchPair(string[] fields1)
        {
            fields = fields1;
        }

        public string get(int j) { return j < fields.Length ? fields[j].Trim() : ""; }
        public int getM() { return fields.Length; }
    }

    public class DataStructureNFMatchPairArray
    {
        private readonly System.Collections.Generic.List<DataStructureNFMatchPair> pairs = new System.Collections.Generic.List<DataStructureNFMatchPair>();

        internal void add(DataStructureNFMatchPair pair) { pairs.Add(pair); }
        public DataStructureNFMatchPair getElement(int i) { return pairs[i]; }
        public int getN() { return pairs.Count; }
    }
}
