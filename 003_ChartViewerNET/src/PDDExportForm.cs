using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using MultiLang;
using ChartViewerNET.Properties;

namespace ChartViewerNET
{
	public partial class PDDExportForm : Form
	{
		/// <summary>
		/// Raised only from the OK button, after the form is hidden and settings are saved. Cancel
		/// and the close box never raise it.
		/// </summary>
		public event EventHandler BeginExporting;
		private string _SessionName = "";
		private string CurrentSessionFolder = "";

		public PDDExportForm()
		{
			InitializeComponent();

			tvMain.ExpandAll();
		}

		//
		// properties
		//
		public	string	SessionName
		{
			get{return _SessionName;}
			set
			{
				// Set this before SessionFolder. The folder setter rebuilds the tree, and
				// GetExamID and GetChartID find the IDs by searching for this name plus "_E".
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
				// Rebuilds the tree, which discards any ticks the user has made.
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
				// Hiding and cancelling keeps the instance alive for reuse. Closes for any other
				// reason go ahead.
				Visible = false;

				Settings.Default.Save();

				e.Cancel = true;
			}//CloseReason
		}//OnFormClosing

		private void btnOK_Click(object sender, EventArgs e)
		{
			Visible = false;
			
			Settings.Default.Save();

			if(BeginExporting != null)
				BeginExporting(this, new EventArgs());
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
            // This shadows the SessionName property and comes from the folder's last path segment:
            // "C:\Data\S1" gives "S1". A trailing backslash gives an empty name.
            string SessionName;
            //
            // try getting modern exam-chart file names
            //
            for (int ex = 1; ex < 99; ex++)
            {
                // Folders are unpadded, E1 to E98 and C1 to C98. They are listed exam first, then
                // chart ascending, which is the grouping BuildTreeView relies on.
                if (Directory.Exists(SessionFolder + "\\E" + ex.ToString()) == true)
                    for (int ch = 1; ch < 99; ch++)
                    {
                        if (Directory.Exists(SessionFolder + "\\E" + ex.ToString() + "\\C" + ch.ToString()) == true)
                        { examchartlist.Add("E" + ex.ToString() + "/C" + ch.ToString()); }
                    }//for chart
            }//for exam

            // A single E/C folder switches the whole session to modern names, and loose legacy
            // files are then ignored.
            bool UseModernFileNames = (examchartlist.Count > 0);

            //
            // get session name from session folder name portion of path
            //
            SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf('\\') + 1).Trim();


            if (UseModernFileNames)
            {
                // Entries look like "E12/C3": ExamID is the text between "E" and "/" (12), and
                // ChartID is the text after "/C" (3).
                foreach (string examchart in examchartlist)
                {
                    //
                    // parse exam and chart IDs
                    //
                    int ExamID = System.Convert.ToInt32(examchart.Substring(1, examchart.IndexOf('/') - 1));
                    // For session S1, exam 2, chart 5 the name is S1_E002C005.ltc. The .ltcX file
                    // takes precedence. When neither exists, the .legacy name is still added, so
                    // the chart folder still gets a tree node.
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
                    // A three-character extension like ".ltc" in this pattern also matches
                    // ".ltcX", so both copies of one chart can be listed. Taken in name order, as Windows lists them.
                    FileList.Add(ChartFileName);
                }//foreach
            }//legacy

            return FileList;
        }//EnumerateChartFiles

        public void BuildTreeView()
		{
            // This also removes the nodes loaded from the designer resources.
            tvMain.Nodes.Clear();

            List<string> ChartFiles = EnumerateChartFiles(SessionFolder);

            int CurrentExamID   = -1;
            int CurrentChartID  = -1;

            TreeNode ExamNode = null;

            //
            // add exams and charts to tree view
            //
            foreach (string ChartFile in ChartFiles)
            {
                int ExamID  = GetExamID(ChartFile);
                int ChartID = GetChartID(ChartFile);;

                // A new exam node starts whenever the ID differs from the previous file's ID. The
                // list must therefore be grouped by exam, or that exam appears twice.
                if (ExamID != CurrentExamID)
                {
                    CurrentExamID = ExamID;
                    ExamNode = new TreeNode("Exam " + ExamID.ToString());
                    tvMain.Nodes.Add(ExamNode);
                    // Reset so that a chart numbered the same as the previous exam's last chart
                    // still gets a node.
                    CurrentChartID = -1;
                }//new exam

                // Consecutive files with the same exam and chart, such as .ltc and .ltcX copies,
                // produce a single node.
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

        /// <summary>
        /// Uses the SessionName property, so it must match the file prefix. For
        /// ...\S1_E002C005.ltc, the match p is at 'S' and p+3 is 'E'; the next three digits give 2.
        /// </summary>
        public int GetExamID(string ChartFileName)
        {
            int SessionNameLength = ChartFileName.LastIndexOf(SessionName + "_E");
            int ExamStartPos = SessionNameLength + SessionName.Length + 1;
            return Convert.ToInt32(ChartFileName.Substring(ExamStartPos + 1, 3));
        }//GetExamID

        public int GetChartID(string ChartFileName)
        {
            int SessionNameLength = ChartFileName.LastIndexOf(SessionName + "_E");
            int ExamLen = SessionName.Length + 2; // für "_E" 
            // ChartStartPos is p+7, the 'C' in that example, and the following three digits give
            // 5. Both fields must be exactly three digits.
            int ChartStartPos = SessionNameLength + ExamLen + 3;
            return Convert.ToInt32(ChartFileName.Substring(ChartStartPos + 1, 3));
        }//GetChartID


        /// <summary>
        /// Ticking a node ticks or clears all its children, and each child's change raises this
        /// again for its own children. Clearing a child never changes its parent.
        /// </summary>
        private void OnAfterCheck(object sender, TreeViewEventArgs e)
		{
			foreach(TreeNode n in e.Node.Nodes)
			{
				n.Checked = e.Node.Checked;
			}//foreach
		}

		//
		// return a list of the file names that are checked for export
		//
		// This should only be called after tvMain is fully populated.
		//
		public List<string> GetFilesToExport()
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
					// "Exam N" and "Chart N" labels are parsed back here, so BuildTreeView must
					// keep these exact prefixes.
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
								// A question set is added only if its file exists. Charts use the
								// same .ltcX, .ltc, .legacy fallback as EnumerateChartFiles.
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
								// The chart path is rebuilt from the SessionName property, not
								// from the folder name.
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
		}//GetFilesToExport

		public string Pad000(int n)
		{
			// Keeps the last three characters: 7 gives "007", and 1234 gives "234".
			string part = "000" + n.ToString();
			return part.Substring(part.Length-3);
		}

		public string Pad000(string n)
		{
			string part = "000" + n;
			return part.Substring(part.Length-3);
		}
    }//class
}
