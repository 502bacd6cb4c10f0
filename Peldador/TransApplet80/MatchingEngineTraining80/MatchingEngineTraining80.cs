/*
 * Gives a Windows Forms caller one object for training the matching engine. The constructor wraps
 * the given RichTextBox in a MessageWindow and then builds the MatchingEngineTraingLayer, which
 * does the actual work. Nearly every public method forwards to that layer or to its trainObject.
 * The parameter setters write arrays and counts straight into trainObject, so they take effect on
 * the next run that reads them. The internal appendText and setText let other classes in the
 * assembly write to the same window.
 */
using System;
using System.Windows.Forms;
using Peldador.TransApplet80.MatchingEngineTrainingBF80;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;
using Peldador.TransApplet80.Helper80;

namespace Peldador.TransApplet80.MatchingEngineTraining80{
	public class MatchingEngineTraining80 : I_MatchingEnginerTraining {
		
		public int BYPASS=0;

		internal System.Windows.Forms.RichTextBox display;
		internal MessageWindow msg;
		public MatchingEngineTraingLayer abmbln;
		internal bool canPrint;

		public int USE=1;

		/// <summary>
		/// display and msg are assigned before the layer is constructed, so both are already in
		/// place when the layer receives this instance.
		/// </summary>
		public MatchingEngineTraining80(System.Windows.Forms.RichTextBox display1){

		display=display1;
		msg=new MessageWindow(display);
		abmbln=new MatchingEngineTraingLayer(this);
			
		}
		
		
		public int getNeuralFilter(){
			return abmbln.getNeuralFilterID();
		}

		public void setNeuralFilter(int x){
			abmbln.setNeuralFilterID(x);
		}

		public void setNeuralFilterMode(int x){
			abmbln.setNeuralFilterMode(x);
		}

		public int getNeuralFilterMode(){
			return abmbln.getNeuralFilterMode();
		}

		public void setNeuralFilterSize(int x){
			abmbln.setNeuralFilterSize(x);
		}

		public int getNeuralFilterSize(){
			return abmbln.getNeuralFilterSize();
		}
		
		public void setNeuralFilterScale(int x){
			abmbln.setNeuralFilterScale(x);
		}

		public int getNeuralFilterScale(){
			return abmbln.getNeuralFilterScale();
		}
		
		public bool setBFTrain(Peldador.TransApplet80.MatchingEngineTrainingBF80.MatchingEngineTrainingBF80 bf63_1){
			return abmbln.setBFTrain(bf63_1);
		}

		public bool train(String templateFile,String matchFile){
			return abmbln.train(templateFile,matchFile);
		}
		
		public bool train(String templateFile,String matchFile,int tCode){
			return abmbln.train(templateFile,matchFile,tCode);
		}

		public bool retrain(String templateFile,String matchFile){
			return abmbln.retrain(templateFile,matchFile);
		}

		public bool DeleteTrainAndSave(){

			return abmbln.DeleteTrainAndSave();
		}
		
		public bool isTrained(){
			return abmbln.isTrained();
		}

		public int check(){
			return abmbln.check();
		}

		public DataStructureNF getAbmtga(){

			return abmbln.abmtga_Scaled;

		}

		public DataStructureNF getAbmtga1(){

			return abmbln.abmtga1_Scaled;
		}

		//for testing purpose
		public bool setParameterData1(int[][] data1){
			// A null array returns false and leaves the array already held by trainObject
			// unchanged.
			if(data1==null){
				return false;
			}
			abmbln.trainObject.advSWArray= data1;
			return true;
		}

		public bool setParameterData2(int[][] data2){
			if(data2==null){
				return false;
			}
			abmbln.trainObject.advSWArray_percent= data2;
			return true;
		}
		
		public int[][] getParameterData1(){
			return abmbln.trainObject.advSWArray;
		}

		public int[][] getParameterData2(){
			return abmbln.trainObject.advSWArray_percent;
		}
		
		public bool setParameterM(int M){
			abmbln.trainObject.M=M;
			return true;
		}
		
		public bool setParameterN(int N){
			abmbln.trainObject.N1=N;
			return true;
		}
		public bool parameterTrain(int iNeurons,int iNeuralSize){
			return abmbln.trainObject.batchRun(iNeurons,iNeuralSize);
		}
		/// <summary>
		/// The return value is read back through isTrained, so it is the layer's answer rather than
		/// simply the value passed in.
		/// </summary>
		public bool setIsTrained(bool trained1){
			abmbln.trained=trained1;
			return isTrained();
		}
		public int getNeurons(int iInput){
			return abmbln.idToNeurons(iInput);
		}

		public bool saveNFTraining(String filename,int iCode){
			return abmbln.quickLoad.saveDataStructure();	
		}

		public bool loadNFTraining(String filename,int iCode){
			return abmbln.quickLoad.loadDataStructure();	
		}

		/// <summary>
		/// The flag is kept on msg and not on this class, so every writer that shares msg sees the
		/// same value.
		/// </summary>
		public bool IsWindowsVersion{
			get{return msg.IsWindowsVersion;} 
			set{msg.IsWindowsVersion = value;}
		}

		internal void appendText(String s){
			msg.appendText(s);
		}
		internal void setText(String s){
			msg.setText(s);
		}
	}
}
