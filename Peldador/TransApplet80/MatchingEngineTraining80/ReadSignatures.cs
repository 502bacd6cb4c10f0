/*
 * Reads a tab-separated signature file into an ImageSignatureList and compares signatures against
 * per-attribute tolerance bounds. The first line holds N and the second the column count. Each
 * further line holds M integers, a path, a name and five trailing fields. read, read1 and
 * getSWRead each run setup, readHeader, readArray and cleanup in that order. Compare and Compare1
 * then test each record against every later one. appendText only collects text in sb; it reaches
 * the window when setText is called, while appendText1 writes to the abmFile output.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Text;

using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.DataStructureNFMatch;

using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;

namespace Peldador.TransApplet80.MatchingEngineTraining80{
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

	class ReadSignatures{

		private MessageWindow msg;

		internal abmBioLayerBioFile abmbilFile;

		private StreamReader input;
		private abmFile abmf;
		private char c='\r';
		private bool canPrint;

		private String sFileName;
		private StringBuilder sb;

		private int N;
		private int M;

		private int[] bound;
		private int[] bound_percent; 
		private int[] bound_type;

		private ImageSignature80 x;
		private ImageSignatureList y;

		public ReadSignatures(MessageWindow msg1){

			msg=msg1;

			// The default name, which start, start1 and getSWStart replace before reading.
			sFileName="aout.txt";
			
			abmf=new abmFile(msg);

			abmbilFile=new abmBioLayerBioFile(msg1);
		
		}

		/// <summary>
		/// On failure the open error is logged to sb, false is returned, and input keeps its
		/// previous value.
		/// </summary>
		public bool setup(){

			try{
				input = new StreamReader(sFileName);
			}catch{
				appendText("Cannot Open File: " +sFileName +"\n");
				return false;
			}

			return true;
		}
		
		public bool cleanup(){

			try{
				input.Close();
			}catch{
				appendText("File not closed properly\n");
				return false;
			}

			return true;
		}
	//read the header ( N and M )
	public bool readHeader(){

		try{
			String buffer=input.ReadLine();	//Read N

			if (buffer==null){
				appendText("Empty file!\n");
				return false;
			}
			
			if(buffer==""){
				appendText("Empty file!\n");
				return false;
			}
			
			String nString=buffer.Trim();
			N=Int32.Parse(nString);

			buffer=input.ReadLine();		//Read M
			nString=buffer.Trim();
			
			M=Int32.Parse(nString)-7; //7 att

			// All three bound arrays are new and zero-filled, so any earlier bounds are lost on
			// each header read.
			bound=new int[M];
			bound_percent=new int[M];
			bound_type =new int[M];

			// The single record buffer that readRecord fills again for every line.
			x=new ImageSignature80(M);
			y=new ImageSignatureList(M);
		}catch{
				appendText("Error during read from file\n");
				return false;
		}

		return true;
		}
		
		//print the header (N and M)
		private void printHeader(){

			appendText("h>");
			for(int i=0;i<M;i++){
				
				appendText(" "+bound[i]);
			}
			appendText("\nh>");
			for(int i=0;i<M;i++){
				
				appendText(" "+bound_percent[i]);
			}
			appendText("\nh>");
			for(int i=0;i<M;i++){
				
				appendText(" "+bound_type[i]);
			}

			appendText("\n");
		}
	//read a record into x
	public bool readRecord(){

		String buffer="";

		try{
			buffer=input.ReadLine(); //Read

		}catch{
				appendText("Error during read from file\n");
				return false;
		}

		String term;

		int index1,index2;
		int anInt,i;
		
		
		// With M or N not positive, no parsing is done and true is returned.
		if(M>0 && N>0){
			
			try{
				// index1 stays 0 because each field is cut off the front of buffer. For
				// "5\t7\t...", the first field is "5" and buffer becomes "7\t...". A missing tab
				// gives IndexOf -1, and a null line at end of file makes IndexOf throw; the catch
				// below turns both into false.
				index1=0;
				
				for(i=0;i<M;i++){

					index2=buffer.IndexOf("\t");
					term=buffer.Substring(index1,index2-index1);
					buffer=buffer.Substring(index2+1);

					anInt=Int32.Parse(term);
					
					x.setSignature_Element_Index(anInt,i);
				}
			
					index2=buffer.IndexOf("\t");
					x.setImagePath(buffer.Substring(index1,index2-index1));
					buffer=buffer.Substring(index2+1);
					
					index2=buffer.IndexOf("\t");
					x.setImageName(buffer.Substring(index1,index2-index1));

					// ID, X, Y, W and H follow the name.
					String[] rest=buffer.Substring(index2+1).Split('\t');
					// With fewer than five trailing fields, ID, X, Y, W and H keep whatever the
					// previous record left in x.
					if(rest.Length>=5){
						x.setID(rest[0]); x.setImageX(rest[1]); x.setImageY(rest[2]); x.setImageW(rest[3]); x.setImageH(rest[4]);
					}
			}
			catch{
				appendText("abmTemplateTest: array index out of bound!\n");
				return false;
			}
		}
		return true;
}
		//print the record stored in x
		private void printRecord(){	

			appendText(x.toString());
			appendText("\n");
		}
		
		//print the record stored in x
		private void printFileRecord(){	

			appendText(" " +x.getImagePath());
			appendText(" " +x.getImageName());
			appendText("\n");
		}

		//read all records from the file into the list y
private bool readArray(){

bool flag=true;

// Stops after the first record that fails to parse and returns false. Otherwise it reads exactly N
// lines.
for(int k=0;k<N && flag!=false;k++){

	flag=readRecord(); //read from file and store info. in x
	y.InsertAfter(x); //store x into the "signature list"
}
return flag;
}

		//print all data stored in Array x
		private void printArray(){

			int k=0;

			y.Reset();
	
			while(!y.EndOfList()){	

				x=y.CurrentItem();

				appendText(k+">");

				printRecord();
	
				y.Advance();

				k++;
			}
		}
		
		//print all data stored in Array x
		private void printFileArray(){

			int k=0;

			y.Reset();
	
			while(!y.EndOfList()){	

				x=y.CurrentItem();

				appendText(k+">");

				printFileRecord();
	
				y.Advance();

				k++;
			}
		}

	public void read(){
		
		// A file that cannot be opened or a header that cannot be read leaves y null.
		y=null;
		if(!setup()){
			return;
		}

		if(!readHeader()){
			cleanup();
			return;
		}

		appendText("N= " +N +"\nM= " +M +"\n");

		printHeader();
		
		readArray();
		
		cleanup();

	}

	/// <summary>
	/// Does the same as read, without logging N, M and the header.
	/// </summary>
	public void read1(){
		
		y=null;
		if(!setup()){
			return;
		}

		if(!readHeader()){
			cleanup();
			return;
		}
		
		readArray();
		
		cleanup();

	}

	private bool compareInt(int i1,int i2, int k){  //k = # of att.
		
		int type=bound_type[k];
		
		if(type==0){
			return compareInt0(i1,i2,k);
		}else if(type==1){
			return compareInt_x(i1,i2,k);
		}else if(type==2){
			return compareInt_y(i1,i2,k);
		}

		return compareInt0(i1,i2,k);

	}
	/// <summary>
	/// Two tests must both pass. With bound 5, bound_percent 20, i1=48 and i2=52: dif is 4 and
	/// percent is 4*200/100=8, so it matches. With i2=60, dif is 12 and fails the absolute test.
	/// </summary>
	private bool compareInt0(int i1,int i2, int k){  //k = # of att.
		
		 int dif=Math.Abs(i1-i2);
		 int percent,a;
		 
		 bool f1=true;
		 bool f2=true;

		 //check if difference is in bound
		 if(dif<=bound[k]){
			f1= true;
		 }else{
			 f1 = false;
		 }

		 //calculate sum 
		 a=i1+i2;
		 
		 // A zero sum skips the relative test, which both avoids dividing by zero and accepts it.
		 if(a==0){
			 f2=true;
		 }else{
		 	 percent=dif*200/a;
		 	 if(percent<=bound_percent[k]){
				 f2= true;
		 	 }else{
			 	f2 = false;
		 	 }
		 }

		 if(f1){
			return f2;
		 }

		 return false;//f1 is false
	}
	private bool compareInt_x(int i1,int i2, int k){  //k = # of att.
		
		 int dif1=Math.Abs(i1-i2);
		 // As in the training object, the difference is the smaller of |i1-i2| and |i1+i2-72|.
		 // That result is then tested against both bounds.
		 int dif2=Math.Abs(i1-72+i2);

		 int dif=Math.Min(dif1,dif2);

		 int percent,a;
		 
		 bool f1=true;
		 bool f2=true;

		 //check if difference is in bound
		 if(dif<=bound[k]){
			f1= true;
		 }else{
			 f1 = false;
		 }

		 //calculate sum 
		 a=i1+i2;
		 
		 if(a==0){
			 f2=true;
		 }else{
		 	 percent=dif*200/a;
		 	 if(percent<=bound_percent[k]){
				 f2= true;
		 	 }else{
			 	f2 = false;
		 	 }
		 }

		 if(f1){
			return f2;
		 }

		 return false;//f1 is false
	}   
	private bool compareInt_y(int i1,int i2, int k){  //k = # of att.
		
		 int dif1=Math.Abs(i1-i2);
		 int dif2=Math.Abs(i1-93+i2);
		 
		 int dif=Math.Min(dif1,dif2);

		 int percent,a;
		 bool f1=true;
		 bool f2=true;

		 //check if difference is in bound
		 if(dif<=bound[k]){
			f1= true;
		 }else{
			 f1 = false;
		 }

		 //calculate sum 
		 a=i1+i2;
		 
		 if(a==0){
			 f2=true;
		 }else{
		 	 percent=dif*200/a;
		 	 if(percent<=bound_percent[k]){
				 f2= true;
		 	 }else{
			 	f2 = false;
		 	 }
		}

		 if(f1){
			return f2;
		 }

		 return false;//f1 is false
	}

	/// <summary>
	/// The crossed-pair test. It returns false as soon as either absolute bound or either relative
	/// bound is exceeded. The relative tests use the straight differences only.
	/// </summary>
	private bool compareInt(int i1,int i2, int j1,int j2, int k){  //k = # of att.
		
		 int dif1=Math.Abs(i1-i2);
		 int dif2=Math.Abs(i1-j2);
		 int dif=Math.Min(dif1,dif2);

		 bool f1=true;
		 bool f2=true;

		 int percent,a;

		 dif1=Math.Abs(i1-i2);
		 dif2=Math.Abs(i1-j2);
		 dif=Math.Min(dif1,dif2);

		 if(dif<=bound[k]){
			f1= true;
		 }else{
			 return false;
		 }
		 dif1=Math.Abs(j1-j2);
		 dif2=Math.Abs(j1-i2);
		 dif=Math.Min(dif1,dif2);

		 if(dif<=bound[k+1]){
			f1= true;
		 }else{
			 return false;
		 }

		 //calculate sum 
		 a=i1+i2;
		 dif=Math.Abs(i1-i2);
		 
		 if(a==0){
			 f2=true;
		 }else{
		 	 percent=dif*200/a;
		 	 if(percent<=bound_percent[k]){
				 f2= true;
		 	 }else{
			 	return false;
		 	 }
		 }

		 //calculate sum 
		 a=j1+j2;
		 dif=Math.Abs(j1-j2);
		 
		 if(a==0){
			 f2=true;
		 }else{
		 	 percent=dif*200/a;
		 	 if(percent<=bound_percent[k+1]){
				 f2= true;
		 	 }else{
			 	return false;
		 	 }
		 }




		 if(f1){
			return f2;
		 }

		 return false;//f1 is false
	}


		//compare the record x1 and x2, TRUE implies match
private bool compareRecord(ImageSignature80 c1, ImageSignature80 c2){

		int i1,i2,type;

		bool result=true;

		for(int k=0;k<M && result!=false;k++){

			type=bound_type[k];

			if(type!=3){ //not 2 element
				i1=c1.getSignatureAttributes(k);
				i2=c2.getSignatureAttributes(k);
				result = result && compareInt(i1,i2,k);
			}
		}
		if(!result){
			return false;
		}

		int j1,j2;

		for(int k=0;k<M && result!=false;k++){

			type=bound_type[k];

			if(type==3){ // 2 element
				i1=c1.getSignatureAttributes(k);
				i2=c2.getSignatureAttributes(k);
				j1=c1.getSignatureAttributes(k+1);
				j2=c2.getSignatureAttributes(k+1);
				result = result && compareInt(i1,i2,j1,j2,k);
				k++;
			}
		}
	
		return result;
}

//compare the record x1 and x2, TRUE implies match
private void printCompareRecord(ImageSignature80 c1,ImageSignature80 c2){

	bool result =compareRecord(c1,c2);
	
	appendText("Compare records:" + result +"\n");

}
	
		//compare all items in x(array1)to x(array2), N/2 iterats
public void Compare(){
		
		read();
		if(y==null){
			return;
		}

		int i,j,k;
		int matchCounter=0;
		ImageSignature80 tempx;
		
		ImageSignatureList tempList=new ImageSignatureList(y.getM());
		y.Reset();
		while(!y.EndOfList()){
			tempList.InsertAfter(y.CurrentItem());
			y.Advance();
		}

		bool flag=false;

		//add error detector:
		i=0;
		y.Reset();
		while(!y.EndOfList()){
			x=y.CurrentItem();

			k=0;

			appendText(i+ ": "+x.getImageName()+ "\n\t" );

			j=0;
			tempList.Reset();
			
			while(!tempList.EndOfList()){
				tempx=tempList.CurrentItem();
				
					// j >= i+1 tests each unordered pair once. With 3 records that is three
					// comparisons: 0 with 1, 0 with 2, and 1 with 2.
					if(j>=(i+1) && compareRecord(x,tempx)){
						k++;	
						appendText(tempx.getImageName()+" ");
					}
				tempList.Advance();
				j++;
			}

			matchCounter+=k;

			appendText("==>"+k+"\n");
			// A record with exactly one later match is flagged, and the flag adds "Error!" to the
			// summary.
			if(k==1){
				appendText("Error:\n");
				x=y.CurrentItem();

				flag=true;
			}
			

			
			y.Advance();

			i++;
		}
		appendText("sum= "+matchCounter+"\n");

		if(flag){
				appendText("Error!\n");
		}
	}

	
	public void Compare_test(){

		read();
		printFileArray();
	}

	/// <summary>
	/// The log is built fresh, shown with setText (which replaces the window text), and then
	/// cleanRAM releases the arrays and the list.
	/// </summary>
	public void start(String fn){
		
		sb=new System.Text.StringBuilder();
		
		this.sFileName=fn;		

		Compare();
	
		setText(sb.ToString());

		cleanRAM();
	}
		//compare all items in x(array1)to x(array2), N/2 iterats
public void Compare1(){
		
		read1();
		if(y==null){
			return;
		}

		int i,j,k;
		int matchCounter=0;
		ImageSignature80 tempx;
		ImageSignatureList tempList=new ImageSignatureList(y.getM());
		y.Reset();
		while(!y.EndOfList()){
			tempList.InsertAfter(y.CurrentItem());
			y.Advance();
		}

		//add error detector:
		i=0;
		y.Reset();
		while(!y.EndOfList()){
			x=y.CurrentItem();

			k=0;

			// appendText1 writes to the file opened by start1. Each block is the record, its
			// matches, and an empty line.
			appendText1(x.getImagePath()+x.getImageName());

			j=0;
			tempList.Reset();
			
			while(!tempList.EndOfList()){
				tempx=tempList.CurrentItem();
				
					// j >= i+1 makes each pair count once, skipping the record itself, as in
					// Compare.
					if(j>=(i+1) && compareRecord(x,tempx)){
						k++;
						appendText1(tempx.getImagePath()+tempx.getImageName());
					}
				tempList.Advance();
				j++;
			}
		
			matchCounter+=k;
			
			appendText1("");

			y.Advance();

			i++;
		}
		appendText1("Total Number of Matches = "+matchCounter);


	}
		//compare all items in x(array1)to x(array2), N/2 iterats
public void Compare1_test(){
		
		read1();
		if(y==null){
			return;
		}

		int i,j,k;
		int matchCounter=0;
		ImageSignature80 tempx;
		ImageSignatureList tempList=new ImageSignatureList(y.getM());
		y.Reset();
		while(!y.EndOfList()){
			tempList.InsertAfter(y.CurrentItem());
			y.Advance();
		}

		//add error detector:
		i=0;
		y.Reset();
		while(!y.EndOfList()){
			x=y.CurrentItem();

			k=0;

			appendText(x.getImagePath()+x.getImageName()+"\n");

			j=0;
			tempList.Reset();
			
			while(!tempList.EndOfList()){
				tempx=tempList.CurrentItem();
				
					if(compareRecord(x,tempx)){
						k++;
						appendText(tempx.getImagePath()+tempx.getImageName()+"\n");
					}
				tempList.Advance();
				j++;
			}
		
			matchCounter+=k;
			
			appendText("\n");

			y.Advance();

			i++;
		}
	}



	/// <summary>
	/// The output file is opened before Compare1 writes to it and closed afterwards, before
	/// cleanRAM.
	/// </summary>
	public void start1(String fna,String fnb){
		
		sb=new System.Text.StringBuilder();
		
		this.sFileName=fna;		
		
		abmf.open(fnb);
		
		Compare1();
		
		appendText(fnb + " generated!\n");

		abmf.outputClose();

		cleanRAM();
	}

	/// <summary>
	/// Releases the arrays, the list, input and abmf after a start or start1 run.
	/// </summary>
	private void cleanRAM(){

		bound=null;
		bound_percent=null; 
		bound_type=null;
		
		x=null;
		input=null;
		abmf=null;
		sFileName=null;

		// Must run before y is set to null; y is already null when nothing was read.
		y?.clearRAM();
		y=null;

		
		sb=new System.Text.StringBuilder();
		sb=null;
	}
	
	private void getSWPrintRecord(){
		
		appendText(x.toString() +"\n");

	}
	private void getSWPrintArray(){

			int k=0;

			y.Reset();
	
			while(!y.EndOfList()){	

				x=y.CurrentItem();

				appendText(k+">");

				getSWPrintRecord();
	
				y.Advance();

				k++;
			}
		}

	/// <summary>
	/// Every failure after setup still closes the file through cleanup. On success, the result is
	/// that of cleanup.
	/// </summary>
	public bool getSWRead(){

		bool result = setup();

		if(!result){
			return result;
		}

		result=readHeader();

		if(!result){
			cleanup();
			return result;
		}

		appendText("N= " +N +"\nM= " +M +"\n");
		if(canPrint){
			printHeader();
		}		
		result = readArray();
		if(!result){
			cleanup();
			return result;
		}
		if(canPrint){
			getSWPrintArray();
		}
		result = cleanup();

	if(!result){
			return result;
		}

		return true;
	}

	public bool getSWStart(String fn){
			
		// Clears the window first; the log is collected in a fresh sb and shown once reading ends.
		setText("");	
		
		sb=new System.Text.StringBuilder();
		this.sFileName=fn;		
		
		bool result= getSWRead();
	
		// Shows the log in the message window, as start does.
		setText(sb.ToString());

		return result;
	}

	/// <summary>
	/// Returns the reader's own list from the last read, not a copy.
	/// </summary>
	public ImageSignatureList getArray(){
		return y;
	}

	internal int[] getBoundType(){
		return bound_type;
	}

//sub method

//set Text
	private void setText(String s){

		msg.setText(s);

	}

	private void appendText(String s){

		sb.Append(s);
	}

	private void appendText1(String s){

		abmf.print(s);
	}

	}

}
