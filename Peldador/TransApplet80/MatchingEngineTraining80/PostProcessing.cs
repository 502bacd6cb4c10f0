/*
 * Writes the layer's four data structures to q1.txt through q4.txt in a data folder beside the
 * executable. It uses the same one-value-per-line layout that QuickLoad uses for p1.txt to p4.txt.
 * The one difference is that in each Y row the value at position modifyElement is replaced by a
 * value taken from its neighbours. Errors are printed through the layer's owner and are never
 * reported as false.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace Peldador.TransApplet80.MatchingEngineTraining80
{
	/** In this class, the training results are written out to ease post-processing
	      */
	internal class PostProcessing
	{
		private MatchingEngineTraingLayer p;
		internal string dataDir = Application.StartupPath + "\\data\\";

        // index: 0-49, default 50 - in none (-1) position
		private int modifyElement = 50;

		public PostProcessing ( MatchingEngineTraingLayer p1)
		{
			p = p1;
		}

		private bool saveDataStructure ()
		{
			saveSingledataStructureNewLine(p.abmtga, dataDir + "q1.txt", modifyElement);

			saveSingledataStructureNewLine(p.abmtga1, dataDir + "q2.txt", modifyElement);

			saveSingledataStructureNewLine(p.abmtga_Scaled, dataDir + "q3.txt", modifyElement);

			saveSingledataStructureNewLine(p.abmtga1_Scaled, dataDir + "q4.txt", modifyElement);
			return true;
		}

		/// <summary>
		/// The header holds the gap count, the row length from the first gap's max X row, the gap
		/// count again and the size. A min and max line follows per gap, then for each gap the max
		/// X, max Y, min X and min Y rows.
		/// </summary>
		private bool saveSingledataStructureNewLine(DataStructureNF myDataStructure, string fileName, int modifyElement)
		{
			try {
				using System.IO.StreamWriter outt = new System.IO.StreamWriter (fileName);

				int num = myDataStructure.getN();

				int atest_length_xy = ((DataStructureNFBasicCell)myDataStructure.getGap(0).getMax()).getDataX().Length;

				outt.WriteLine (num + "");
				outt.WriteLine (atest_length_xy + "");
				outt.WriteLine(myDataStructure.getN() + "");
				outt.WriteLine (myDataStructure.getSize() + "");
				
				// for dynamic range
				for(int i=0; i < myDataStructure.getN(); i++) {
				    outt.WriteLine(myDataStructure.getXMin(i) + "");
				    outt.WriteLine(myDataStructure.getXMax(i) + "");
				}

				for (int i = 0; i < num; i++) {
					DataStructureNFGapCell atest_bmp = myDataStructure.getGap(i);
					DataStructureNFSingleCell atest_max = atest_bmp.getMax();
					DataStructureNFSingleCell atest_min = atest_bmp.getMin();

					int[] dt = ((DataStructureNFBasicCell)atest_max).getDataX();
					int[] dt2 = ((DataStructureNFBasicCell)atest_max).getDataY();
					for (int k=0; k < atest_length_xy; k++) {

						outt.WriteLine (dt [k] + "");
					}
					for (int k=0; k < atest_length_xy; k++) {

						// With the default modifyElement of 50 and rows of 50 or fewer values, k
						// never equals it, so each Y value is written unchanged.
						if (k != modifyElement) {
							outt.WriteLine(dt2[k] + "");
						}
						else {
							int value;
							// Needs a row length of at least 2, or reading k + 1 throws and the
							// file, closed on the way out, is left incomplete.
							if (modifyElement == 0) {
								value = dt2[k + 1];
							}
							else if (modifyElement == (atest_length_xy - 1)) {
								value = dt2[k - 1];
							}
							else {
								// An interior position takes the integer mean of both neighbours,
								// so 7 and 10 give 8. Position 0 copies the next value and the
								// last position copies the previous one.
								value = ((dt2[k + 1] + dt2[k - 1]) / 2);
							}

							outt.WriteLine (value + "");
						}						
					}

					dt = ((DataStructureNFBasicCell)atest_min).getDataX();
					dt2 = ((DataStructureNFBasicCell)atest_min).getDataY();
					for (int k=0; k < atest_length_xy; k++) {

						outt.WriteLine (dt [k] + "");
					}
					for (int k=0; k < atest_length_xy; k++) {

						if (k != modifyElement) {
							outt.WriteLine(dt2[k] + "");
						}
						else {
							int value;
							if (modifyElement == 0) {
								value = dt2[k + 1];
							}
							else if (modifyElement == (atest_length_xy - 1)) {
								value = dt2[k - 1];
							}
							else {
								value = ((dt2[k + 1] + dt2[k - 1]) / 2);
							}

							outt.WriteLine (value + "");
						}						
					}

				}

				outt.Close ();
			}
	
			catch(Exception e)
			{
			    p.a.appendText(e.ToString () + "\n");
			}
			return true;
		}
	}
}
