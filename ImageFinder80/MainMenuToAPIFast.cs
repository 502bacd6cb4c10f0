/*
 * Runs neural-net image matching from the main form's controls. Each matching entry point first
 * loads the reference image. The 1:1 path and the same-size 1:N path then check the search image
 * against it and train the neural filter before matching. The 1:1 path matches inline and rebuilds
 * the shared results_1N from the form's current image. Both 1:N paths only configure a
 * Thread_NeuralNetSearch worker and queue it on the thread pool. The form f, its text boxes and
 * the inherited bReference and bRight images are the state these methods share, and failures are
 * reported as text on the form with a false return.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.Results_1N80;
using System.Threading;

namespace ImageFinder80
{
	class MainMenuToAPIFast : MainMenuToAPIFastLow
	{
		public MainMenuToAPIFast(Form1 f1): base(f1)
		{
		}
		
		/// <summary>
		/// When getAutoSegment() is 0 the filter trains on the whole bitmap b. Otherwise the
		/// training rectangle comes from textBox3 to textBox6 as x, y, w, h. In both cases only the
		/// size of right is passed, not its pixels.
		/// </summary>
		public bool neuralNet_Training(System.Drawing.Bitmap b, System.Drawing.Bitmap right)
		{
			if (f.mainMenuToAPI.script.neuralNetFilter.getAutoSegment()==0)
			{
				f.mainMenuToAPI.script.neuralNetFilter.train(b, right.Width, right.Height);
				return true;	
			}
			else {
				int x = 0;
				int y = 0;
				int w = 0;
				int h = 0;
				// An empty or non-integer box, such as "12a", makes int.Parse throw, and the catch
				// turns that into a false return without training.
				try
				{
					x = int.Parse(f.textBox3.Text);
					y = int.Parse(f.textBox4.Text);
					w = int.Parse(f.textBox5.Text);
					h = int.Parse(f.textBox6.Text);
				}
				catch
				{
					f.mainMenuToAPI.setText("Invalid Training Segment!\n");
					return false;
				}
				return f.mainMenuToAPI.script.neuralNetFilter.train(b, x,y,w,h, right.Width, right.Height);
			}
		}
		
		/// <summary>
		/// Max0ROI1 selects the matcher: 0 calls findMatch11 and any other value calls
		/// findMatch11ROI. Reference loading, the check and training must all succeed before
		/// matching runs.
		/// </summary>
		public bool neuralNet_Matching_11(System.Drawing.Bitmap right, int fCode, int Max0ROI1)
		{
			bool flag = fastmatching11_step1_referenceImage();
			if (!flag)
			{
				return false;
			}	
			
			flag = fastmatching11_step2_check(right);
			if (!flag)
			{
				return false;
			}	
			
			//training
			flag = fastmatching11_step3_training(bReference, right);
			if (!flag)
			{
				return false;
			}	
			
			//matching
			try
			{
				if (Max0ROI1 == 0)
				{
					f.mainMenuToAPI.script.results_1N = f.mainMenuToAPI.script.neuralnet2.findMatch11(right, fCode);
				}
				else 
				{
					f.mainMenuToAPI.script.results_1N = f.mainMenuToAPI.script.neuralnet2.findMatch11ROI(right, fCode);
				}
				
				// Writes the filter's segment back into the same four boxes that
				// neuralNet_Training parses, so a later segmented training call reads this
				// rectangle.
				f.textBox3.Text = ""+f.mainMenuToAPI.script.neuralNetFilter.getSegmentX();
				f.textBox4.Text = ""+f.mainMenuToAPI.script.neuralNetFilter.getSegmentY();
				f.textBox5.Text = ""+f.mainMenuToAPI.script.neuralNetFilter.getSegmentW();
				f.textBox6.Text = ""+f.mainMenuToAPI.script.neuralNetFilter.getSegmentH();

			}
			catch (Exception ex)
			{
				f.mainMenuToAPI.appendText("NeuralFilter(2) 1:1 Matching fails:\n"+ex.ToString() + "\n");
				return false;
			}
			if (f.canPrint)
			{
				f.mainMenuToAPI.appendText("step 5\n");	
			}
			
			//return results
			if(f.mainMenuToAPI.script.results_1N == null)
			{
				f.mainMenuToAPI.appendText("NeuralNet 1:1 Matching fails (GUI)!\n");
				return false;
			}
			if (f.canPrint)
			{
				f.mainMenuToAPI.appendText("step 6\n");	
			}	
			
			// A false status means no match: the method returns before the consolidated file or
			// the GUI lists are touched.
			if (f.mainMenuToAPI.script.results_1N.getStatus())
			{
				// The matcher's result is kept in rTemp and results_1N is replaced by an empty
				// Results_1N, which is refilled one entry per rTemp.getN(). Geometry, angle, score
				// and the ten keys are copied unchanged, while ID, name and path come from f.gui.
				// For example, with getN() of 2 both entries get f.gui.theName as their image ID.
				rTemp = f.mainMenuToAPI.script.results_1N;
				f.mainMenuToAPI.script.results_1N = new Results_1N();
				for (int j=0; j < rTemp.getN(); j++)
				{	
					string path_0 = f.gui.theAbsoluete.Trim();
					string name_0 = f.gui.theName;
					string path_1 = f.gui.thePath;
					string imageID_0 = f.gui.theName;
					string x_0 = rTemp.getX(j);
					string y_0 = rTemp.getY(j);
					string w_0 = rTemp.getW(j);
					string h_0 = rTemp.getH(j);
					string angle_0 = rTemp.getR(j);
					string score = rTemp.getScore(j);
					string key0 = rTemp.getKey0(j);
					string key1 = rTemp.getKey1(j);
					string key2 = rTemp.getKey2(j);
					string key3 = rTemp.getKey3(j);
					string key4 = rTemp.getKey4(j);
					string key5 = rTemp.getKey5(j);
					string key6 = rTemp.getKey6(j);
					string key7 = rTemp.getKey7(j);
					string key8 = rTemp.getKey8(j);
					string key9 = rTemp.getKey9(j);
					f.mainMenuToAPI.script.results_1N.addImageID(imageID_0);//script
					f.mainMenuToAPI.script.results_1N.addImageName(name_0);
					f.mainMenuToAPI.script.results_1N.addImagePath(path_1);//script
					f.mainMenuToAPI.script.results_1N.addX(x_0);//script
					f.mainMenuToAPI.script.results_1N.addY(y_0);//script
					f.mainMenuToAPI.script.results_1N.addW(w_0);//script
					f.mainMenuToAPI.script.results_1N.addH(h_0);//script
					f.mainMenuToAPI.script.results_1N.addR(angle_0);//script
					f.mainMenuToAPI.script.results_1N.addScore(score);
					f.mainMenuToAPI.script.results_1N.addKey0(key0);;
					f.mainMenuToAPI.script.results_1N.addKey1(key1);
					f.mainMenuToAPI.script.results_1N.addKey2(key2);
					f.mainMenuToAPI.script.results_1N.addKey3(key3);
					f.mainMenuToAPI.script.results_1N.addKey4(key4);
					f.mainMenuToAPI.script.results_1N.addKey5(key5);	
					f.mainMenuToAPI.script.results_1N.addKey6(key6);
					f.mainMenuToAPI.script.results_1N.addKey7(key7);
					f.mainMenuToAPI.script.results_1N.addKey8(key8);
					f.mainMenuToAPI.script.results_1N.addKey9(key9);
				}
				
			}
			else
			{
				f.mainMenuToAPI.appendText("No Match!\n");	
				return false;		
			}
			f.mainMenuToAPI.appendText(f.mainMenuToAPI.script.results_1N.toStringWithKeys()+"\n");
			f.mainMenuToAPI.appendText(f.mainMenuToAPI.script.results_1N.getNumberOfMatches()+" matches!\n");	
			if (f.canPrint)
			{
				f.mainMenuToAPI.appendText("step 7\n");	
			}
			
			//create Consolidated file
			string databaseDir = f.textBox1.Text;
			// The consolidated file c1.txt is built in f.dataDir from the rebuilt results and the
			// database directory in textBox1. Sorting and the GUI list refresh then run on that
			// output.
			string c1_txt = f.dataDir + "c1.txt";
			f.mainMenuToAPI.createFileNN(databaseDir, c1_txt);
			
			
			//sorting
			f.mainMenuToAPI.outputResults();
			
			//update GUI
			f.gui.setListsOutput();
			
			f.gui.Button_First_Results(false);
			
			f.gui.Button_current_source();
			
			return true;
		}
		
		/// <summary>
		/// Only imageAbsoultePath[0] is loaded as the right image, and it must exist on disk. It is
		/// checked and used to train the filter once, before the search itself is queued.
		/// </summary>
		public bool neuralNet_Matching_1N_SameSize(string key, string[] imageAbsoultePath, string c1_txt, int matchingCode, int Max_is_0_ROI_is_1)
		{
			if (f.canPrint)
			{
				f.appendText("1.2 GUI, MainMenuToAPIFast\n");
			}
			bool flag = fastmatching11_step1_referenceImage();
			if (!flag)
			{
				return false;
			}	
			
			if (imageAbsoultePath == null)
			{
				f.setText("Search Image Source Fail!\nPlease specify search source!\n");
				return false;
			}
			if (imageAbsoultePath.Length == 0)
			{
				f.setText("Search Image Source Fail!\nPlease specify search source!\n");
				return false;
			}
			string imageRight = imageAbsoultePath[0];
			
			if (!System.IO.File.Exists(imageRight))
			{
				f.setText("Search Image Source Fail!\nPlease specify search source!\n");
				return false;
			}
			
			flag = fastmatching1N_step1_rightImage(imageRight);
			if (!flag)
			{
				return false;
			}	
			
			flag = fastmatching11_step2_check(bRight);
			if (!flag)
			{
				return false;
			}	
			
			//training
			flag = fastmatching11_step3_training(bReference, bRight);
			if (!flag)
			{
				return false;
			}	
			//searching
			try
			{
				Thread_NeuralNetSearch t = new Thread_NeuralNetSearch(f);
				if (t==null)
				{
					f.appendText("Creating neural net Thread fails!\n");
					return false;
				}
		
				t.c1_txt = c1_txt;
		
				t.key = key;
                t.matchingCode = matchingCode;
				t.Max_is_0_ROI_is_1 = Max_is_0_ROI_is_1;
				
				// The worker runs t.start later on a pool thread, so a true return means the
				// search was queued, not that it finished. The worker's results reach the form
				// after this method returns.
				ThreadPool.QueueUserWorkItem(new WaitCallback(t.start));
			
				return true;
			}
			catch (Exception ex)
			{
				f.appendText("NeuralFilter 1:N Matching fails:\n"+ex.ToString() + "\n");
				return false;
			}
			
		}
		
		/// <summary>
		/// Unlike the same-size variant, this method loads no right image and does no check or
		/// training here. The whole path array is handed to the worker, which runs start_DiffSize.
		/// </summary>
		public bool neuralNet_Matching_1N_diffSize(string key, string[] imageAbsoultePath, string c1_txt, int matchingCode, int Max_is_0_ROI_is_1)
		{
			if (f.canPrint)
			{
				f.appendText("1.2 GUI, MainMenuToAPIFast\n");
			}
			bool flag = fastmatching11_step1_referenceImage();
			if (!flag)
			{
				return false;
			}	
			
			if (imageAbsoultePath == null)
			{
				f.setText("Search Image Source Fail!\nPlease specify search source!\n");
				return false;
			}
			if (imageAbsoultePath.Length == 0)
			{
				f.setText("Search Image Source Fail!\nPlease specify search source!\n");
				return false;
			}
			
			//searching
			try
			{
				Thread_NeuralNetSearch t = new Thread_NeuralNetSearch(f);
				if (t==null)
				{
					f.appendText("Creating neural net Thread fails!\n");
					return false;
				}
		
				t.c1_txt = c1_txt;
		
				t.key = key;
                t.matchingCode = matchingCode;
				t.Max_is_0_ROI_is_1 = Max_is_0_ROI_is_1;
				
				// The worker receives the array reference itself, so changes the caller makes to
				// it later are visible to the queued search.
				t.imageAbsoultePath = imageAbsoultePath;
				
				ThreadPool.QueueUserWorkItem(new WaitCallback(t.start_DiffSize));
			
				return true;
			}
			catch (Exception ex)
			{
				f.appendText("NeuralFilter 1:N Matching fails:\n"+ex.ToString() + "\n");
				return false;
			}
			
		}
	}
}
