using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Common;
using System.IO;
using System.Linq;
using MultiLang;
using ChartViewerNET.Properties;

namespace ChartViewerNET
{
	public partial class PrintingForm : Form
	{
		public event EventHandler BeginPrinting;
		/// <summary>
		/// Raised on every FormClosing, whatever the close reason. The Cancel button only hides the
		/// form and does not raise it.
		/// </summary>
		public event EventHandler CancelPrinting;
		private string _SessionName = "";
		private string CurrentSessionFolder = "";

		public PrintingForm()
		{
			InitializeComponent();

			tvMain.ExpandAll();
		}

		//
		// properties
		//
		public	bool	MaskSessionDetails
		{
			get
			{	return cbMaskSessionDetails.Checked;		}
			set
			{	cbMaskSessionDetails.Checked = value;		}
		}

		public bool ShowMeasurements
		{
			get
			{ return cbShowMeasurements.Checked; }
			set
			{ cbShowMeasurements.Checked = value; }
		}


		public	string	SessionName
		{
			get{return _SessionName;}
			set
			{
				// Set this before SessionFolder, because GetExamID and GetChartID search for this
				// name plus "_E" while the tree is rebuilt.
				Text = ml.ml_string(185,"Print items from session: ") + value;
				_SessionName = value;
			}
		}//_SessionName

		public	string	SessionFolder
		{
			get{return CurrentSessionFolder;}
			set
			{
				CurrentSessionFolder = value;
				// Rebuilds the tree, which discards any ticks.
				BuildTreeView();
			}
		}

		// Form events
		private void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			//
			// don't allow the window to be closed with the close box
			//
			if(e.CloseReason == CloseReason.UserClosing)
			{
				// Hiding and cancelling keeps the instance for reuse.
				Visible = false;

				Settings.Default.Save();

				e.Cancel = true;
			}//CloseReason

			//
			// cancel event will process if this was from the close box
			// or what was originally the Cancel button
			//
			if(CancelPrinting != null)
				CancelPrinting(this, new EventArgs());

		}//OnFormClosing

		private void btnOK_Click(object sender, EventArgs e)
		{
			Visible = false;
			
			Settings.Default.Save();

			if(BeginPrinting != null)
				BeginPrinting(this, new EventArgs());
		}//btnOK_Click

		private void btnCancel_Click(object sender, EventArgs e)
		{
			Visible = false;
			
			Settings.Default.Save();
		}//btnCancel_Click

        //
        // public methods
        //
        public List<string> EnumerateChartFiles(string SessionFolder)
        {
            List<string> FileList = new List<string>();
            List<string> examchartlist = new List<string>();
            // Taken from the folder's last path segment. A trailing backslash gives an empty name.
            string SessionName;
            //
            // try getting modern exam-chart file names
            //
            for (int ex = 1; ex < 99; ex++)
            {
                // Unpadded folders E1 to E98 and C1 to C98 are added exam first, then chart
                // ascending, the grouping BuildTreeView needs.
                if (Directory.Exists(SessionFolder + "\\E" + ex.ToString()) == true)
                    for (int ch = 1; ch < 99; ch++)
                    {
                        if (Directory.Exists(SessionFolder + "\\E" + ex.ToString() + "\\C" + ch.ToString()) == true)
                        { examchartlist.Add("E" + ex.ToString() + "/C" + ch.ToString()); }
                    }//for chart
            }//for exam

            // A single E/C folder makes the whole session use modern names.
            bool UseModernFileNames = (examchartlist.Count > 0);

            //
            // get session name from session folder name portion of path
            //
            SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf('\\') + 1).Trim();


            if (UseModernFileNames)
            {
                // "E12/C3" gives exam 12 and chart 3.
                foreach (string examchart in examchartlist)
                {
                    //
                    // parse exam and chart IDs
                    //
                    int ExamID = System.Convert.ToInt32(examchart.Substring(1, examchart.IndexOf('/') - 1));
                    int ChartID = System.Convert.ToInt32(examchart.Substring(examchart.IndexOf('/') + 2));

                    //
                    // compose modern file name
                    //
                    string ChartFileName = SessionFolder + "\\" + SessionName + "_E" + Pad000(ExamID) + "C" + Pad000(ChartID) + ".ltc";


                    //
                    // check for encrypted file
                    //
                    if (System.IO.File.Exists(ChartFileName + "X"))
                        FileList.Add(ChartFileName + "X");
                    else
                    //
                    // check for plain text file
                    //
                    if (System.IO.File.Exists(ChartFileName))
                        FileList.Add(ChartFileName);
                    else
                        FileList.Add(SessionFolder + "\\" + SessionName + "_E" + Pad000(ExamID) + "C" + Pad000(ChartID) + ".legacy");
                }//foreach exam chart		
            }//Using modern
            else
            {
                //
                // use legacy file name format
                //
                foreach (string ChartFileName in Directory.EnumerateFiles(SessionFolder, SessionName + "_E*.ltc").OrderBy(f => f))
                {
                    // ".ltc" in this pattern also matches ".ltcX" files; taken in name order, as Windows lists them.
                    FileList.Add(ChartFileName);
                }//foreach
            }//legacy

            return FileList;
        }//EnumerateChartFiles

        public void BuildTreeView()
		{
            // This also removes the nodes loaded from the designer resources.
            tvMain.Nodes.Clear();


            // CreateDirectory does nothing if the folder exists and otherwise keeps EnumerateFiles
            // from throwing. The Documents node is always added, even when empty.
            System.IO.Directory.CreateDirectory(SessionFolder + "\\Documents");
            IEnumerable <string> DocumentsList = Directory.EnumerateFiles(SessionFolder + "\\Documents", "*.*");
            TreeNode DocumentsNode = new TreeNode("Documents");
            tvMain.Nodes.Add(DocumentsNode);
            foreach (string FileName in DocumentsList)
            {
                // Keeps the file name in its own case (Mono's returned paths are joined with '/'). Only
                // top-level files are listed.
                string NodeName = Path.GetFileName(FileName);
                DocumentsNode.Nodes.Add(NodeName);
            }//foreach document

           

            List<string> ChartFiles = EnumerateChartFiles(SessionFolder);

            int CurrentExamID = -1;
            int CurrentChartID = -1;

            TreeNode ExamNode = null;

            //
            // add qset, exams and charts to tree view
            //
            foreach (string ChartFile in ChartFiles)
            {
                int ExamID = GetExamID(ChartFile);
                int ChartID = GetChartID(ChartFile); ;
          

                // A new exam node starts whenever the ID changes from the previous file, so the
                // list must be grouped by exam.
                if (ExamID != CurrentExamID)
                {
                    //
                    // new exam, add exam file name as child node
                    //
                    CurrentExamID = ExamID;
                    ExamNode = new TreeNode("Exam " + ExamID.ToString());
                    tvMain.Nodes.Add(ExamNode);                  
                    // The first child is the exam file named in that exam's first chart, or a
                    // prompt. GetFilesToPrint takes it only if it ends in .exam, so a ticked
                    // prompt is skipped.
                    ExamNode.Nodes.Add(GetExamFileName(ChartFile));              
                    // Reset so a repeated chart number under a new exam still gets a node.
                    CurrentChartID = -1;
           

                
                }//new exam

                // Consecutive .ltc and .ltcX copies of one chart produce a single node.
                if (ChartID != CurrentChartID)
                {
                    ExamNode.Nodes.Add("Chart " + ChartID.ToString());
                    CurrentChartID = ChartID;
                }//new chart
     
            }//foreach

            //
            // uncheck all nodes
            //
            foreach (TreeNode n in tvMain.Nodes)
            {
                n.Checked = false;
                foreach (TreeNode s in n.Nodes)
                {
                    s.Checked = false;
                }
            }//foreach

            tvMain.ExpandAll();
		}//BuildTreeView

        public int GetExamID(string ChartFileName)
        {
            // For ...\S1_E002C005.ltc with SessionName "S1", p+3 is 'E' and the next three digits
            // give 2.
            int SessionNameLength = ChartFileName.LastIndexOf(SessionName + "_E");
            int ExamStartPos = SessionNameLength + SessionName.Length + 1;
            return Convert.ToInt32(ChartFileName.Substring(ExamStartPos + 1, 3));
        }//GetExamID

        public int GetChartID(string ChartFileName)
        {
            int SessionNameLength = ChartFileName.LastIndexOf(SessionName + "_E");
            int ExamLen = SessionName.Length + 2; // für "_E" 
            // ChartStartPos is p+7, the 'C', so the next three digits give 5.
            int ChartStartPos = SessionNameLength + ExamLen + 3;
            return Convert.ToInt32(ChartFileName.Substring(ChartStartPos + 1, 3));
        }//GetChartID

        /// <summary>
        /// Returns the quoted value of the first line starting EXAMFILE=" in any case:
        /// ExamFile="Basic.exam" gives Basic.exam. Returns the localized prompt if the file can't
        /// be opened, the line is missing or the value is empty.
        /// </summary>
        public string GetExamFileName(string ChartFileName)
        {
            Common.CTextFileRead TFR = null;

            TFR = new CTextFileRead(ChartFileName);

            if (TFR.IsOpen())
            {
                while (TFR.Eof() == false)
                {
                    string S = TFR.ReadLine();

                    if (S.ToUpper().StartsWith("EXAMFILE=\""))
                        {
                        TFR.Close();
                        // Removes the 10-character EXAMFILE=" prefix, then the last character,
                        // which is expected to be the closing quote.
                        S = S.Substring(10);
                        S = S.Substring(0, S.Length - 1);
                        S = S.Trim();
                        if (S.Length == 0)
                            {  return ml.ml_string(202,"Include Exam File?");}
                        else
                            return S.Trim();
                        }
                    
                }//while

            }//if open
            else
            {
                TFR.Close();
                return ml.ml_string(202,"Include Exam File?");
            }
            TFR.Close();
            return ml.ml_string(202,"Include Exam File?");
             
        }//GetExamFileName

        private void OnAfterCheck(object sender, TreeViewEventArgs e)
		{
			// Ticking a parent ticks or clears its children. Clearing a child leaves the parent
			// unchanged.
			foreach(TreeNode n in e.Node.Nodes)
			{
				n.Checked = e.Node.Checked;
			}//foreach
		}

		//
		// return a list of the file names that are checked for printing
		//
		// This should only be called after tvMain is fully populated.
		//
		public List<string> GetFilesToPrint()
		{
			List<string> FileNames = new List<string>();

			string FileName = "";
			int ExamID = -1;
			int ChartID=  -1;

			foreach(TreeNode n in tvMain.Nodes)
			{
				//
				// get session documents
				//
				if(n.Text == "Documents")
				{
					foreach(TreeNode cn in n.Nodes)
					{
						if(cn.Checked)
						{
							// The path is rebuilt from node text and the current SessionFolder.
							// Files removed since the tree was built are skipped.
							FileName = SessionFolder + "\\Documents\\" + cn.Text;
							
							if(File.Exists(FileName))
							{	FileNames.Add(FileName);	}
						}//if checked
					}//foreach chart document
				}//documents
				else
				//
				// get exam, question set and charts
				//
				if(n.Text.StartsWith("Exam "))
				{
					// Depends on BuildTreeView's exact "Exam " and "Chart " prefixes.
					FileName = n.Text.Substring(5);
					ExamID = Convert.ToInt32(FileName);

					//
					// get exam and child nodes...
					//
					foreach(TreeNode cn in n.Nodes)
					{						
						if(cn.Checked)
						{
							//
							// question set
							//
							if(cn.Text.ToUpper().EndsWith(".EXAM"))
							{
								FileName = SessionFolder + "\\QuestionSets\\" + cn.Text;
						
								if(File.Exists(FileName))
								{	FileNames.Add(FileName);	}//Question Set
							}
							else
							//
							// exam chart
							//
							if(cn.Text.StartsWith("Chart "))
							{
								FileName = cn.Text.Substring(6);
								ChartID = Convert.ToInt32(FileName);
								// The chart path uses the SessionName property, with the same
								// fallback as EnumerateChartFiles.
								FileName = SessionFolder + "\\" + SessionName + "_E" + Pad000(ExamID) + "C" + Pad000(ChartID) + ".ltc";

                                //
                                // check for encrpted names
                                //
                                if (File.Exists(FileName + "X"))
                                { FileNames.Add(FileName + "X"); }
                                else
                                if (File.Exists(FileName))
                                { FileNames.Add(FileName); }
                                else
                                {
                                    FileNames.Add(SessionFolder + "\\" + SessionName + "_E" + Pad000(ExamID) + "C" + Pad000(ChartID) + ".legacy");
                                }

                            }//Chart
						}//if checked
					}//foreach chart
				}//exam
			}//foreach node
          
			return FileNames;
		}//GetFilesToPrint

		public string Pad000(int n)
		{
			// 7 gives "007", and 1234 gives "234".
			string part = "000" + n.ToString();
			return part.Substring(part.Length-3);
		}

		public string Pad000(string n)
		{
			string part = "000" + n;
			return part.Substring(part.Length-3);
		}

		public void SetPrinterList(List<string> Printers, string Default)
		{
			// The first printer is selected as a fallback, then a case-insensitive match of
			// Default replaces it. With no printers, nothing is selected and GetSelectedPrinter
			// returns an empty string.
			cbPrinterSelect.Items.Clear();
			
			foreach(string P in Printers)
			{	cbPrinterSelect.Items.Add(P);		}

			if(cbPrinterSelect.Items.Count > 0)
			{	cbPrinterSelect.SelectedIndex = 0;	}

			//
			// try and match up the printer name with an item in the list,
			// if found, select it.
			//
			
			for(int i=0; i < cbPrinterSelect.Items.Count; i++)
			{
				if(cbPrinterSelect.Items[i].ToString().ToUpper() == Default.ToUpper())
				{
					cbPrinterSelect.SelectedIndex = i;
					return;
				}//found
			}//for
		}//SetPrinterList

		public string GetSelectedPrinter()
		{
			// The list is DropDownList, so Text is the selected item.
			return cbPrinterSelect.Text;
		}//GetSelectedPrinter

		// form events 

		private void btnSettings_Click(object sender, EventArgs e)
		{
			// Opens the printer properties through printui.dll. Quotes are removed so the name
			// stays one quoted argument.
			System.Diagnostics.Process.Start("rundll32.exe", "printui.dll,PrintUIEntry /p /n " + "\"" + GetSelectedPrinter().Replace("\"", "") + "\"");
		}

        	}//class
}
