/*
 * Learns per-attribute tolerance bounds from training data. run loads a signature file and a file
 * of matching pairs. It then raises bound (the absolute difference) and bound_percent (the
 * relative difference) to the largest values seen over every listed pair. getData, init and
 * getSWCompare must run in that order: init sizes the arrays from the lists that getData loaded,
 * and getSWCompare fills them. updateBound then hands M, both bound arrays and bound_type to the
 * object returned by getAbmbilsw(). All output goes to the owner's message window.
 */
using System;
using System.Text;
using Peldador.TransApplet80.Helper80;
using Peldador.TransApplet80.DataStructureNFMatch;
using Peldador.TransApplet80.ImageSignature80;
using Peldador.TransApplet80.ImageSignaturList80;

namespace Peldador.TransApplet80.MatchingEngineTraining80{
	using ImageSignature80 = Peldador.TransApplet80.ImageSignature80.ImageSignature80;

	class MatchingEngineTrainingObjectLow {

		protected MatchingEngineTraingLayer p;

		private bool canPrint;

		private ReadPairs readPairs;
		private ReadSignatures readSignatures;

		internal ImageSignature80 x;
		internal ImageSignatureList y;

		internal DataStructureNFMatchPair x1;
		internal DataStructureNFMatchPairArray y1;

		/// <summary>
		/// init sets these: N is the number of signatures, N1 the number of pair records, and M the
		/// attribute count of each signature.
		/// </summary>
		internal long N;
		internal long N1;
		internal int M;

		/// <summary>
		/// Scratch space of N1 entries for getCandidateList. Each pair record adds at most one
		/// candidate, so the array cannot overflow.
		/// </summary>
		internal String[] tempList;
		internal int[] bound_type;
		/// <summary>
		/// Both arrays start at zero in init and only ever grow: each comparison replaces an entry
		/// with a larger difference.
		/// </summary>
		internal int[] bound;
		internal int[] bound_percent;
		
		private int[] maxBoundPosition;
		private int[] maxBound_percentPosition;

		private int currentPosition;

		internal String sSample;
		internal String sSampleTruth;

		StringBuilder sb=new StringBuilder();

		/// <summary>
		/// The default of 5 is replaced by M-2 in init.
		/// </summary>
		private int printM=5;

		public MatchingEngineTrainingObjectLow(MatchingEngineTraingLayer p1){
		
			p=p1;

			readPairs=new ReadPairs(p.a.msg);
			
			readSignatures=new ReadSignatures(p.a.msg);
		}

		//B. get Data
		//****************************************
		public bool getData(){
			
			// Signatures are read first. If they fail, the pairs file is not read at all.
			bool result=getDataSignatures();
				
			if(!result){
				return result;
			}

			result=getDataPairs();
			return result;
		}
		
		public bool getDataSignatures(){

			if(canPrint){
				appendText("abmGetSliddingWindow \n");
			}

			appendText(sSample +"... \n");

			bool result=readSignatures.getSWStart(sSample);

			if(!result){
				return result;
			}
			
			// The list and bound_type both come from the reader after a successful read.
			// bound_type is the reader's own array, not a copy.
			this.y=readSignatures.getArray();
			this.bound_type=readSignatures.getBoundType();

			if(canPrint){
				printTemplateArray();
			}

			return true;
		}
		
		public bool getDataPairs(){
			
			appendText(sSampleTruth +"... \n");

			bool result=readPairs.getSWStart(sSampleTruth);

			if(!result){
				return result;
			}

			this.y1=readPairs.getArray();
			
			if(canPrint){
				printMatchArray();
			}
			return true;
		}
		
		//print Array x
	
		//print a record 
		private void printTemplateRecord(int M){
			
			appendText(x.toString()+"\n");

		}

		private void printTemplateArray(){

			long N=y.getN();
			int M;
			int j=0;

			y.Reset();	

			while (!y.EndOfList()){	

				x=y.CurrentItem();
				M=x.getNumberOfAttributes();

				appendText(j+">");

				printTemplateRecord(M);
	
				y.Advance();

				j++;

			}
		}
		
		//print a record 
		private void printMatchRecord(int M){
			
			for(int j=0;j<M;j++){
				appendText("\t" +x1.get(j));
			}
		
			appendText("\n");
		}

		private void printMatchArray(){

			int N=y1.getN();
			int M;
	
			for(int j=0;j<N;j++){	

				x1=y1.getElement(j);
				M=x1.getM();
				
				appendText(j+">");

				printMatchRecord(M);

			}	
		}

		internal void init(){

			// Requires that getData succeeded, because y and y1 are dereferenced here.
			N=y.getN();
			M=y.getM();
			N1=y1.getN();

			tempList=new String[N1];

			bound=new int[M];
			bound_percent=new int[M];

			maxBoundPosition=new int[M];
			maxBound_percentPosition=new int[M];

			// compareRecord learns only the first M-2 attributes, so bounds are printed over the
			// same range.
			printM=M-2;


			for(int k=0;k<M;k++){
				bound[k]=0;
				bound_percent[k]=0;
			}

		}

		//get candidates for testing, depends on
		//currentName
		internal bool match(String currentName, String nextName){

			String s1,s2;

			// Compares names with the extension removed and without regard to case, so "img1.jpg"
			// and "IMG1.png" both become "IMG1" and match. Each name needs a dot: without one,
			// LastIndexOf returns -1 and Substring throws ArgumentOutOfRangeException.
			int lastIndex=currentName.LastIndexOf('.');
			s1=currentName.Substring(0,lastIndex);
			s1=s1.ToUpper();

			lastIndex=nextName.LastIndexOf('.');
			s2=nextName.Substring(0,lastIndex);
			s2=s2.ToUpper();
			
			return s1.CompareTo(s2)==0;

		}
		/// <summary>
		/// Every pair record whose column 1 matches currentName adds its column 2 to the result.
		/// The result keeps the order of the pairs file.
		/// </summary>
		internal String[] getCandidateList(String currentName){
			
			int i=0;
			int number=0;
			String nextName;

			while(i< N1){
				
				x1=y1.getElement(i);

				nextName=x1.get(1);

				if(match(currentName,nextName)){
					tempList[number++]=x1.get(2);	
				}
				i++;
			}

			// The matches are copied into an array of exact length, so callers can use Length as
			// the candidate count.
			String[] tempList2=new String[number];

			for(i=0;i<number;i++){
				tempList2[i]=tempList[i];

				if(canPrint){
					appendText("\t" + tempList2[i] +"\n");
				}
			}
			return tempList2;
		}

		

	//SUPPORTING METHOD

		private bool update(int i, int radius,int relativeRadius){
					
			if(i>=N || i<0){
				return false;
			}

			if(bound[i]<radius){
				bound[i]=radius;
			}

			if(bound_percent[i]<relativeRadius){
				bound_percent[i]=relativeRadius;
			}

			return true;
		
		}


		private bool compareInt(int i1,int i2, int k){  //k = # of att.

			// bound_type selects how the difference is taken. Types other than 1 and 2 use the
			// plain difference. Type 3 never reaches here, because compareRecord handles it
			// through the four-argument overload.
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
		private bool compareInt0(int i1,int i2, int k){  //k = # of att.
		
			 // This is the training variant: it only widens the bounds and always returns true, so
			 // no pair is ever rejected.
			 int dif=Math.Abs(i1-i2);
			 
			//update bound group
			if(dif>bound[k]){
				bound[k]=dif;
			}

			//calculate sum 
			int percent;
			int sum=i1+i2;
		 	if(sum>0){
				// Relative difference as a percentage of the mean. For i1=10 and i2=30, dif is 20,
				// sum is 40 and percent is 100. It is skipped when sum is 0 or less, which avoids
				// a division by zero.
				percent=dif*200/sum;
			//update bound group
				if(percent>bound_percent[k]){
					bound_percent[k]=percent;
				}
		 	}

			return true;

		}
		private bool compareInt_x(int i1,int i2, int k){  //k = # of att.
		
		 int dif1=Math.Abs(i1-i2);
		 // dif2 equals |i1+i2-72|, and the smaller of the two differences is kept. For i1=70 and
		 // i2=3, dif1 is 67, dif2 is 1, and bound[k] is raised to at least 1.
		 int dif2=Math.Abs(i1-72+i2);

		 int dif=Math.Min(dif1,dif2);

		 //update bound group
		 if(dif> bound[k]){
		     bound[k]=dif;
		 }

		 int percent;
		 int a=i1+i2;
		 if(a>0){
		    percent=dif*200/a;
			//update bound group
		    if(percent> bound_percent[k]){
		     	bound_percent[k]=percent;
			}
		 }

			return true;
		}   
		private bool compareInt_y(int i1,int i2, int k){  //k = # of att.
			
		 int dif1=Math.Abs(i1-i2);
		 // The same rule with 93. For i1=90 and i2=5, dif1 is 85 and dif2 is 2, so the difference
		 // used is 2.
		 int dif2=Math.Abs(i1-93+i2);
		 
		 int dif=Math.Min(dif1,dif2);

		 //update bound group
		 if(dif>bound[k]){
			 bound[k]=dif;
		 }

		 int percent;
		 int a=i1+i2;
		 if(a>0){
			 percent=dif*200/a;
			 //update bound group
			 if(percent>bound_percent[k]){
				 bound_percent[k]=percent;
			 }
		}

			return true;

		}

		/// <summary>
		/// Learns a two-attribute group at k and k+1. The absolute bounds take the smaller of the
		/// straight and crossed differences, so a swapped pair counts as close. The percentages use
		/// only the straight differences. For c1=(10,20) and c2=(20,10), both absolute differences
		/// are 0, but both percentages are 10*200/30=66.
		/// </summary>
		private bool compareInt(int i1,int i2, int j1, int j2, int k){  //k = # of att.
		
		 int dif1=Math.Abs(i1-i2);
		 int dif2=Math.Abs(i1-j2);
		 int dif=Math.Min(dif1,dif2);


		//update bound group
		 if(dif>bound[k]){
				bound[k]=dif;
		 }
		
		 //j
		 dif1=Math.Abs(j1-j2);
		 dif2=Math.Abs(j1-i2);
		 dif=Math.Min(dif1,dif2);
		
		//update bound group
		if(dif>bound[k+1]){
				bound[k+1]=dif;
		 }

		 int percent,a;
		 if(k==50 && dif > 5500){
		 	appendText( " k = "+ (k+1) + " i1= " + i1 + "i2= " +i2 + "dif= " +dif + "\n");
		 }
		 //update bound group
		
		 a=i1+i2;
		 dif=Math.Abs(i1-i2);
		 
		 if(a>0){
		 	 percent=dif*200/a;
		 	 if(percent>bound_percent[k]){
			 	 bound_percent[k]=percent;
		 	 }
		 }

		 //update bound group
		 a=j1+j2;
		 dif=Math.Abs(j1-j2);
		 
		 if(a>0){
		 	 percent=dif*200/a;
		 	 if(percent>bound_percent[k+1]){
			 	 bound_percent[k+1]=percent;
		 	 }
		 }

			return true;

		}


		private void test(){
			appendText("Test --------\n");
			compareInt(1,10,2,11,2);
			printBound(5);

			compareInt(1,75,4,9,2);
			printBound(5);

		}

		/// <summary>
		/// Array references are assigned, not copies, so the receiver and this object share the
		/// same bound arrays afterwards.
		/// </summary>
		private void updateBound(){
			this.p.bf63.getAbmbilsw().M=this.M;
			this.p.bf63.getAbmbilsw().radius=this.bound;
			this.p.bf63.getAbmbilsw().relativeRadius=this.bound_percent;
			this.p.bf63.getAbmbilsw().type=this.bound_type;
		}

		private void printBound(int B){

			StringBuilder sb=new StringBuilder();
			
			// Pushes the same values as updateBound before printing. It then prints the first
			// min(M-2,B) radius and relativeRadius entries, and only when canPrint is set.
			this.p.bf63.getAbmbilsw().M=this.M;
			this.p.bf63.getAbmbilsw().radius=this.bound;
			this.p.bf63.getAbmbilsw().relativeRadius=this.bound_percent;
			this.p.bf63.getAbmbilsw().type=this.bound_type;
	
				
			int k;
			int range=Math.Min(M-2,B);
			
			int k1=0;

			for(k=k1;k<range;k++){
				sb=sb.Append("\t"+p.bf63.getAbmbilsw().radius[k]);
			}
			
			sb=sb.Append("\n");

			for(k=k1;k<range;k++){
				sb=sb.Append("\t"+p.bf63.getAbmbilsw().relativeRadius[k]);
			}

			sb=sb.Append("\n");

			if(canPrint){
				appendText(sb.ToString());
			}
		
			sb=null;

		}

//private method:
//compare the record x1 and x2, TRUE implies match
private bool compareRecord(ImageSignature80 c1, ImageSignature80 c2){

		int i1,i2,type;

		bool result=true;

		// Single attributes are widened first, then type-3 groups in a second pass. There, k++
		// skips the partner at k+1. Every compareInt variant here returns true, so result stays
		// true.
		for(int k=0;k<M-2&& result!=false;k++){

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

		for(int k=0;k<M-2 && result!=false;k++){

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
		
		public bool getSWCompare(){
			if(canPrint){
				appendText("getSWCompare!\n");
			}	
		int i,k;
		int matchCounter=0;
		ImageSignature80 tempx;
		// A second list gives the inner scan its own Reset/Advance cursor, so the outer loop's
		// position in y is not disturbed.
		ImageSignatureList tempList=new ImageSignatureList(y.getM());
		y.Reset();
		while(!y.EndOfList()){
			tempList.InsertAfter(y.CurrentItem());
			y.Advance();		
		}

		bool flag=false;
		String [] testList;
		String current,test,x;
		int testK;

		int noMatchCounter=0;

		//add error detector:
		i=0;
		y.Reset();
		while(!y.EndOfList()){
			// this.x is needed because the local string x declared above hides the field.
			this.x=y.CurrentItem();

			k=0;

				// Clears the window before every tenth signature, so only the latest ten entries
				// stay visible.
				if(i % 10 == 0){

					setText("");

				}
			
			appendText(i+ ": "+this.x.getImageName()+ "\n" );
	
			current=this.x.getImageName();
			testList=getCandidateList(current);
			testK=testList.Length;

			if(canPrint){
				appendText(" K = "+ testK + "\n");
			}

			for(int ti=0;ti<testK;ti++){
				test=testList[ti];

				tempList.Reset();
				while(!tempList.EndOfList()){
					tempx=tempList.CurrentItem();
					x=tempx.getImageName();
					// Every signature whose name matches the candidate is compared and counted. A
					// candidate that matches several signatures therefore adds several to k.
					if(match(test,x)){
						appendText("\t" + test);
						k++;
						appendText(" "+k+"\n");
						compareRecord(this.x,tempx);
						if(canPrint){
							printBound(printM);
						}
					}
					tempList.Advance();
				}
			}		
			
			matchCounter+=k;

			// k stays 0 when no candidate from the pairs file was found among the signatures.
			if(k==0){
				if(canPrint){
					appendText("No Match\n");	
				}
				noMatchCounter++;
				flag=true;
			}
			
			
			y.Advance();

			i++;
		}

		appendText("Total Number of Matches = "+matchCounter+"\n");

		if(flag){
			appendText("Number of Images that has No Match = "+noMatchCounter+"\n");
		}

		// Runs only after every pair has been compared, so the receiver gets the final bounds.
		updateBound();
		return true;
	}

/// <summary>
/// s1 is the signature file and s2 the pairs file. sb is reset here, and print writes it out at the
/// end.
/// </summary>
public bool run(String s1, String s2){
		sSample=s1;
		sSampleTruth=s2;

		sb=new StringBuilder();

		bool result=getData();
		
		if(!result){
			return false;
		}

		init();

		result=getSWCompare();
		
		if(!result){
			return false;
		}

		printBound(printM);

		print();

		return true;

	}


	private void appendText(String s){
		p.a.appendText(s);
	}

	private void setText(String s){
		p.a.setText(s);
	}

	private void print(){
		appendText(sb.ToString());	
	}
	}
}
