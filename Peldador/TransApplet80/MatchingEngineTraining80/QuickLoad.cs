/*
 * Moves the layer's four data structures between memory and the files p1.txt to p4.txt in a data
 * folder beside the executable. Loading first reads the header of p1.txt to create all four
 * structures with one shared gap count and row length, then fills each structure from its own
 * file. Saving writes either a tab-separated layout or the one-value-per-line layout the loader
 * parses, chosen by readable. A delete variant writes the same layout with every Y value set to
 * zero. Each method prints errors through the layer's owner and returns true regardless.
 */
namespace Peldador.TransApplet80.MatchingEngineTraining80;

using System;
using System.Windows.Forms;
using System.IO;

internal class QuickLoad {
    readonly private MatchingEngineTraingLayer p;
    internal string dataDir = Application.StartupPath + "\\data\\";
    /// <summary>
    /// No member of this class sets readable, so saveDataStructure takes the one-value-per-line
    /// branch.
    /// </summary>
    private bool readable = false;

    public QuickLoad(MatchingEngineTraingLayer p1) {
		p = p1;
	}

    /// <summary>
    /// Writes the four fields in order to the same four file names that loadDataStructure reads.
    /// </summary>
    internal bool saveDataStructure() {
        if (readable) {
            saveSingledataStructureTab(p.abmtga, dataDir + "p1.txt");
            saveSingledataStructureTab(p.abmtga1, dataDir + "p2.txt");
            saveSingledataStructureTab(p.abmtga_Scaled, dataDir + "p3.txt");
            saveSingledataStructureTab(p.abmtga1_Scaled, dataDir + "p4.txt");
        }
        else {
            saveSingledataStructureNewLine(p.abmtga, dataDir + "p1.txt");
            saveSingledataStructureNewLine(p.abmtga1, dataDir + "p2.txt");
            saveSingledataStructureNewLine(p.abmtga_Scaled, dataDir + "p3.txt");
            saveSingledataStructureNewLine(p.abmtga1_Scaled, dataDir + "p4.txt");
        }
        return true;
    }

    /// <summary>
    /// Keeps the X rows and the min/max ranges but writes 0 for every Y value, so the next load
    /// sees those Y rows as all zero.
    /// </summary>
    internal bool DeleteTrainAndSave() {
        saveDeleteddataStructureNewLine(p.abmtga, dataDir + "p1.txt");
        saveDeleteddataStructureNewLine(p.abmtga1, dataDir + "p2.txt");
        saveDeleteddataStructureNewLine(p.abmtga_Scaled, dataDir + "p3.txt");
        saveDeleteddataStructureNewLine(p.abmtga1_Scaled, dataDir + "p4.txt");

        return true;
    }

    /// <summary>
    /// Writes one line per row, each value followed by a tab. The gap count in the first header
    /// line comes from getSize instead of getN, and no min/max ranges are written, so this is not
    /// the layout loadSingledataStructure parses.
    /// </summary>
    internal bool saveSingledataStructureTab(DataStructureNF abmtga, string fileName) {
		try {
			
			using System.IO.StreamWriter outt = new System.IO.StreamWriter(fileName);
			
			int num = abmtga.getSize();
	
			// The row length comes from the first gap's max X row, so at least one gap is needed.
			// A shorter row makes the indexing throw, which is printed and leaves the file partly
			// written.
			int atest_length_xy = ((DataStructureNFBasicCell)abmtga.getGap(0).getMax()).getDataX().Length;

			outt.WriteLine(num + "");
			outt.WriteLine(atest_length_xy + "");
			outt.WriteLine(abmtga.getN() + "");
			outt.WriteLine(abmtga.getSize() + "");
			
			for (int i=0; i < num; i++) {
				DataStructureNFGapCell atest_bmp = abmtga.getGap(i);
				DataStructureNFSingleCell atest_max = atest_bmp.getMax();
				DataStructureNFSingleCell atest_min = atest_bmp.getMin();
				
				int[] dt = ((DataStructureNFBasicCell) atest_max).getDataX();
				int[] dt2 = ((DataStructureNFBasicCell) atest_max).getDataY();
				for (int k=0; k < atest_length_xy; k++) {
					outt.Write(dt[k] + "\t");
				}
				outt.WriteLine("");
				for (int k=0; k < atest_length_xy; k++) {
					outt.Write(dt2[k] + "\t");
				}
				outt.WriteLine("");
				
				dt = ((DataStructureNFBasicCell) atest_min).getDataX();
				dt2 = ((DataStructureNFBasicCell) atest_min).getDataY();
				for (int k=0; k < atest_length_xy; k++) {
					outt.Write(dt[k] + "\t");
				}
				outt.WriteLine("");
				for (int k=0; k < atest_length_xy; k++) {
					outt.Write(dt2[k] + "\t");
				}
				outt.WriteLine("");
				
			}
			
			outt.Close();
		}
		catch (Exception e) {
            p.a.appendText(e.ToString() + "\n");
		}
		return true;
	}

    /// <summary>
    /// This is the layout loadSingledataStructure reads back: gap count N, row length, N again and
    /// size. Then comes a min line and a max line per gap, then for each gap the max X, max Y, min
    /// X and min Y rows, one integer per line.
    /// </summary>
    internal bool saveSingledataStructureNewLine(DataStructureNF myDataStructure, string fileName) {
        try {

            using System.IO.StreamWriter outt = new System.IO.StreamWriter(fileName);

            int num = myDataStructure.getN();

            int atest_length_xy = ((DataStructureNFBasicCell)myDataStructure.getGap(0).getMax()).getDataX().Length;

            outt.WriteLine(num + "");
            outt.WriteLine(atest_length_xy + "");
            outt.WriteLine(myDataStructure.getN() + "");
            outt.WriteLine(myDataStructure.getSize() + "");

            // for dynamic range
            for (int i = 0; i < myDataStructure.getN(); i++) {
                outt.WriteLine(myDataStructure.getXMin(i) + "");
                outt.WriteLine(myDataStructure.getXMax(i) + "");
            }

            for (int i = 0; i < num; i++) {
                DataStructureNFGapCell atest_bmp = myDataStructure.getGap(i);
                DataStructureNFSingleCell atest_max = atest_bmp.getMax();
                DataStructureNFSingleCell atest_min = atest_bmp.getMin();

                int[] dt = ((DataStructureNFBasicCell)atest_max).getDataX();
                int[] dt2 = ((DataStructureNFBasicCell)atest_max).getDataY();
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(dt[k] + "");
                }
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(dt2[k] + "");
                }

                dt = ((DataStructureNFBasicCell)atest_min).getDataX();
                dt2 = ((DataStructureNFBasicCell)atest_min).getDataY();
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(dt[k] + "");
                }
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(dt2[k] + "");
                }

            }

            outt.Close();
        }
        catch (Exception e) {
            p.a.appendText(e.ToString() + "\n");
        }
        return true;
    }

    internal bool saveDeleteddataStructureNewLine(DataStructureNF myDataStructure, string fileName) {
        try {

            using System.IO.StreamWriter outt = new System.IO.StreamWriter(fileName);

            int num = myDataStructure.getN();

            int atest_length_xy = ((DataStructureNFBasicCell)myDataStructure.getGap(0).getMax()).getDataX().Length;
            outt.WriteLine(num + "");
            outt.WriteLine(atest_length_xy + "");
            outt.WriteLine(myDataStructure.getN() + "");
            outt.WriteLine(myDataStructure.getSize() + "");

            // for dynamic range
            for (int i = 0; i < myDataStructure.getN(); i++) {
                outt.WriteLine(myDataStructure.getXMin(i) + "");
                outt.WriteLine(myDataStructure.getXMax(i) + "");
            }

            for (int i = 0; i < num; i++) {
                DataStructureNFGapCell atest_bmp = myDataStructure.getGap(i);
                DataStructureNFSingleCell atest_max = atest_bmp.getMax();
                DataStructureNFSingleCell atest_min = atest_bmp.getMin();

                int[] dt = ((DataStructureNFBasicCell)atest_max).getDataX();
                int[] dt2 = ((DataStructureNFBasicCell)atest_max).getDataY();
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(dt[k] + "");
                }
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(0 + "");
                }

                dt = ((DataStructureNFBasicCell)atest_min).getDataX();
                dt2 = ((DataStructureNFBasicCell)atest_min).getDataY();
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(dt[k] + "");
                }
                for (int k = 0; k < atest_length_xy; k++) {
                    outt.WriteLine(0 + "");
                }

            }

            outt.Close();
        }
        catch (Exception e) {
            p.a.appendText(e.ToString() + "\n");
        }
        return true;
    }


    /// <summary>
    /// Creates fresh structures for all four fields from the first two lines of one file, so p2.txt
    /// to p4.txt must share p1.txt's gap count and row length. din stays null if opening fails,
    /// which the null-conditional close allows for.
    /// </summary>
    void init_AdvBatch(string fileName) {
		System.IO.StreamReader din = null;
		try {
			din = new System.IO.StreamReader(fileName);
		}
		catch (Exception e) {
			p.a.appendText(e.ToString() + "\n");
		}

		int no = 0;
		int atest_length_xy = 0;
        try {
            // A missing file or a missing or bad header line leaves the value at 0 instead of
            // failing.
            no = int.Parse(din.ReadLine());
        } catch { }
        try {
            atest_length_xy = int.Parse(din.ReadLine());
        } catch { }

        p.abmtga = new DataStructureNF(no, atest_length_xy, p.a.msg);
        p.abmtga1 = new DataStructureNF(no, atest_length_xy, p.a.msg);

        p.abmtga_Scaled = new DataStructureNF(no, atest_length_xy, p.a.msg);
        p.abmtga1_Scaled = new DataStructureNF(no, atest_length_xy, p.a.msg);

            din?.Close();
	}

    /// <summary>
    /// Fills an existing structure in the order the newline writer uses. The first header line sets
    /// how many gaps are read, and the third sets N, which drives the range loop; the writer stores
    /// the same value in both.
    /// </summary>
    internal bool loadSingledataStructure(DataStructureNF abmtga, string fileName) {
        try {
            using System.IO.StreamReader din = new System.IO.StreamReader(fileName);
            int no = 0;
            int atest_length_xy = 0;
            try {
                no = int.Parse(din.ReadLine());
            }
            catch {
            }
            try {
                atest_length_xy = int.Parse(din.ReadLine());
            }
            catch {
            }

            int bb = 0;
            try {
                bb = int.Parse(din.ReadLine());
            }
            catch {
            }
            abmtga.setN(bb);
            // bb is reused, so if the fourth line is missing or unparsable, setSize gets the N
            // just read; for example, N 12 with no size line sets the size to 12.
            try {
                bb = int.Parse(din.ReadLine());
            }
            catch {
            }
            abmtga.setSize(bb);

            // for dynamic range
            for (int i = 0; i < abmtga.getN(); i++) {
                // Unlike the header lines, these are parsed without a local catch. A short or bad
                // file throws to the outer handler, which prints the error and leaves the
                // structure partly filled.
                bb = int.Parse(din.ReadLine());
                abmtga.setXMin(i, bb);
                bb = int.Parse(din.ReadLine());
                abmtga.setXMax(i, bb);
            }
            DataStructureNFSingleCell atest_max = null;
            DataStructureNFSingleCell atest_min = null;
            DataStructureNFGapCell atest_bmp = null;

            for (int i = 0; i < no; i++) {
                atest_bmp = abmtga.getGap(i);
                atest_max = atest_bmp.getMax();
                atest_min = atest_bmp.getMin();


                // Each row is read into a new array whose length is the row length from this
                // file's header, then handed to the cell.
                int[] atest_data1 = new int[atest_length_xy];
                int[] atest_data2 = new int[atest_length_xy];
                for (int j = 0; j < atest_length_xy; j++) {
                    atest_data1[j] = int.Parse(din.ReadLine());
                }
                for (int j = 0; j < atest_length_xy; j++) {
                    atest_data2[j] = int.Parse(din.ReadLine());
                }
                ((DataStructureNFBasicCell)atest_max).setDataX(atest_data1);
                ((DataStructureNFBasicCell)atest_max).setDataY(atest_data2);


                int[] atest_data3 = new int[atest_length_xy];
                int[] atest_data4 = new int[atest_length_xy];
                for (int j = 0; j < atest_length_xy; j++) {
                    atest_data3[j] = int.Parse(din.ReadLine());
                }

                for (int j = 0; j < atest_length_xy; j++) {
                    atest_data4[j] = int.Parse(din.ReadLine());
                }
                ((DataStructureNFBasicCell)atest_min).setDataX(atest_data3);
                ((DataStructureNFBasicCell)atest_min).setDataY(atest_data4);
            }
            din.Close();
        }
        catch (Exception e) {
            p.a.appendText(e.ToString() + "\n");
        }
        return true;
    }

    /// <summary>
    /// init_AdvBatch must run first because it replaces all four fields, and each later call fills
    /// the object its field holds at that moment.
    /// </summary>
    internal bool loadDataStructure() {

        init_AdvBatch(dataDir + "p1.txt");

        // get template data //
        loadSingledataStructure(p.abmtga, dataDir + "p1.txt");

        loadSingledataStructure(p.abmtga1, dataDir + "p2.txt");


        // get match data //
        loadSingledataStructure(p.abmtga_Scaled, dataDir + "p3.txt");

        loadSingledataStructure(p.abmtga1_Scaled, dataDir + "p4.txt");

        return true;
    }

} // end quickLoad class
