using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ZalriRio;
using UtilitiesLibrary;
using System.IO;
using Common;
using System.Runtime.InteropServices;

namespace GlobalPrintSessionNET
{
    public partial class PrintingForm : Form
    {
        /// <summary>
        /// BeginPrinting fires on OK. CancelPrinting fires on Cancel and also from FormClosing, so
        /// any close raises it.
        /// </summary>
        public event EventHandler BeginPrinting;
        public event EventHandler CancelPrinting;
        string _SessionName = "";
        string CurrentSessionFolder = "";

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, IntPtr wParam, IntPtr lParam);
        const int TVM_SETUNICODEFORMAT = 0x2005;

        public bool MaskSessionDetails
        {
            get { return cbMaskSessionDetails.Checked; }
            set { cbMaskSessionDetails.Checked = value; }
        }

        public bool ShowMeasurements
        {
            get { return cbShowMeasurements.Checked; }
            set { cbShowMeasurements.Checked = value; }
        }

        public string SessionName
        {
            get { return _SessionName; }
            set
            {
                this.Text = "Print Items for Session: " + value;
                _SessionName = value;
            }
        }

        public string SessionFolder
        {
            get { return CurrentSessionFolder; }
            set
            {
                // Assigning a folder rebuilds the whole tree and drops any checks.
                CurrentSessionFolder = value;
                BuildTreeView();
            }
        }

        public PrintingForm()
        {
            InitializeComponent();
            // This expands the nodes loaded from resources. BuildTreeView clears and replaces
            // them.
            tvMain.ExpandAll();
        }

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (CancelPrinting != null)
                CancelPrinting(this, new EventArgs());
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Hidden first, so only the progress window shows while printing runs inside the
            // BeginPrinting handler. Save persists the bound MaskSessionDetails setting.
            Visible = false;
            GlobalPrintSessionNET.Properties.Settings.Default.Save();
            if (BeginPrinting != null)
                BeginPrinting(this, new EventArgs());
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Visible = false;
            GlobalPrintSessionNET.Properties.Settings.Default.Save();
            if (CancelPrinting != null)
                CancelPrinting(this, new EventArgs());
        }

        /// <summary>
        /// Handles two layouts. If any E&lt;n&gt;\C&lt;m&gt; subfolders exist (n and m from 1 to
        /// 98), one path is built per subfolder in numeric order. Otherwise the files matching
        /// "&lt;SessionName&gt;_E*.ltc" are returned in name order. BuildTreeView groups
        /// consecutive entries by exam.
        /// </summary>
        public List<string> EnumerateChartFiles(string SessionFolder)
        {
            List<string> ListChartFiles = new List<string>(); 
            List<string> ListE_Datafiles = new List<string>();
            string SessionName;

            for (int ex = 1; ex < 99; ex++)
            {
                if (Directory.Exists(SessionFolder + "\\E" + ex.ToString()))
                {
                    for (int ch = 1; ch < 99; ch++)
                    {
                        string sd = SessionFolder + "\\E" + ex.ToString() + "\\C" + ch.ToString();
                        if (Directory.Exists(sd))
                        {
                            ListE_Datafiles.Add("E" + ex.ToString() + "/C" + ch.ToString());
                        }
                    }
                }
            }
            bool isPCXCompanion = (ListE_Datafiles.Count > 0);

            SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf('\\') + 1).Trim();
            if (isPCXCompanion)
            {
                foreach (string ef in ListE_Datafiles)
                {
                    // ef has the form "E<exam>/C<chart>", so "E2/C10" gives exam 2 and chart 10.
                    int exam = Convert.ToInt32(ef.Substring(1, ef.IndexOf('/') - 1));
                    int chart = Convert.ToInt32(ef.Substring(ef.IndexOf('/') + 2));
                    // ".ltcX" is preferred, then ".ltc", otherwise the ".legacy" path is added
                    // without a check. Session "S1", exam 2, chart 10 gives "S1_E002C010.ltc".
                    string s = SessionFolder + "\\" + SessionName + "_E" + Pad000(exam) + "C" + Pad000(chart) + ".ltc";
                    if (File.Exists(s + "X"))
                        ListChartFiles.Add(s + "X");
                    else if (File.Exists(s))
                        ListChartFiles.Add(s);
                    else
                        ListChartFiles.Add(SessionFolder + "\\" + SessionName + "_E" + Pad000(exam) + "C" + Pad000(chart) + ".legacy");
                }
            }
            else
            {
                foreach (string SessionFile in Directory.EnumerateFiles(SessionFolder, SessionName + "_E*.ltc").OrderBy(f => f))
                {
                    ListChartFiles.Add(SessionFile);
                }
            }
            return ListChartFiles;
        }

        /// <summary>
        /// BuildTreeView enumerates the exam files and chart files in a session folder
        /// and displays a multi-select treeview control at the top of the screen
        /// </summary>
        public void BuildTreeView()
        {
            tvMain.Nodes.Clear();

            // Make sure the Documents folder exists since this is where Global stores session documents
            Directory.CreateDirectory(SessionFolder + "\\Documents");

            // Add the Documents folder and any Documents in it
            IEnumerable<string> DocumentFiles = Directory.EnumerateFiles(SessionFolder + "\\Documents", "*.*");
            TreeNode TreeNodeForDocuments = new TreeNode("Documents");
            tvMain.Nodes.Add(TreeNodeForDocuments);
            foreach (string s in DocumentFiles)
            {
                // Keeps the file name, so "...\documents\a.pdf" gives "a.pdf" (was cut after "\DOCUMENTS\",
                // which Mono's returned paths, joined with '/', do not hold).
                string FileName = Path.GetFileName(s);
                TreeNodeForDocuments.Nodes.Add(FileName);
            }

            // Add any Chart files in the folder
            List<string> ListChartFiles = EnumerateChartFiles(SessionFolder);

            int PreviousExamFile = -1;
            int PreviousChartFile = -1;
            TreeNode CurrentExamNode = null;
            foreach (string s in ListChartFiles)
            {
                int ExamID = GetExamID(s);
                int ChartID = GetChartID(s);

                // A new exam node, headed by its exam file name, starts each time the exam number
                // changes. Only the first chart of each exam is read for that name.
                if (ExamID != PreviousExamFile)
                {
                    PreviousExamFile = ExamID;
                    CurrentExamNode = new TreeNode("Exam " + ExamID.ToString());
                    tvMain.Nodes.Add(CurrentExamNode);
                    CurrentExamNode.Nodes.Add(GetExamFileName(s));
                    PreviousChartFile = -1;
                }
                if (ChartID != PreviousChartFile)
                {
                    CurrentExamNode.Nodes.Add("Chart " + ChartID.ToString());
                    PreviousChartFile = ChartID;
                }
            }

            // Uncheck all files
            foreach (TreeNode tn in tvMain.Nodes)
            {
                tn.Checked = false;
                foreach (TreeNode c in tn.Nodes)
                    c.Checked = false;
            }
            tvMain.ExpandAll();
        }

        /// <summary>
        /// GetExamID extracts the integer exam number from 
        /// the exam file name and returns that number
        /// </summary>
        /// <param name="ChartFileName"></param>
        /// <returns></returns>
        public int GetExamID(string ChartFileName)
        {
            // Needs three zero-padded digits after "_E". For "S1_E002C010.ltc", p lands on 'E', so
            // p+1 reads "002", giving 2. Non-digits make Convert throw.
            int p;
            p = ChartFileName.LastIndexOf(SessionName + "_E") + SessionName.Length + 1;
            return Convert.ToInt32(ChartFileName.Substring(p + 1, 3));
        }

        /// <summary>
        /// GetChartID extracts the integer chart number from 
        /// the exam file name and returns that number
        /// </summary>
        /// <param name="ChartFileName"></param>
        /// <returns></returns>
        public int GetChartID(string ChartFileName)
        {
            int p;
            // The chart digits sit four characters after the exam digits, so "E002C010" gives 10.
            p = ChartFileName.LastIndexOf(SessionName + "_E") + SessionName.Length + 1;
            return Convert.ToInt32(ChartFileName.Substring(p + 5, 3));
        }


        /// <summary>
        /// GetExamFileName reads the .LTC file and returns the
        /// Exam File inside it.  If an exam file can't be returned,
        /// a default string "Include Exam File?" is returned
        /// </summary>
        /// <param name="ChartFileName"></param>
        /// <returns></returns>
        public string GetExamFileName(string ChartFileName)
        {
            // Returns the quoted value of the first line starting EXAMFILE=" (any case), so
            // ExamFile="Q1.exam" gives "Q1.exam". The fallback text is returned when the file
            // cannot be opened, the line is absent or the value is blank. The fallback does not
            // end in ".EXAM", so GetFilesToPrint skips it.
            CTextFileRead f = null;
            try
            {
                f = new CTextFileRead(ChartFileName);
            }
            catch (Exception)
            {
                return "Include Exam File?";
            }

            if (f.IsOpen())
            {
                while (!f.Eof())
                {
                    string s = f.ReadLine();
                    if (s.ToUpper().StartsWith("EXAMFILE=\""))
                    {
                        f.Close();
                        s = s.Substring(10);
                        // Drops the last character, taken as the closing quote.
                        s = s.Substring(0, s.Length - 1);
                        s = s.Trim();
                        if (s.Length == 0)
                            return "Include Exam File?";
                        return s.Trim();
                    }
                }
            }
            f.Close();
            return "Include Exam File?";
        }

        /// <summary>
        /// OnAfterCheck is the event handler that checks all the child nodes
        /// if the parent node is checked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting a child's Checked raises AfterCheck for that child too, so a check cascades
            // through the whole subtree.
            foreach (TreeNode n in e.Node.Nodes)
                n.Checked = e.Node.Checked;
        }

        /// <summary>
        /// GetFilesToPrint returns the list of document, exam and chart file names
        /// based on what the user has selected in the tvMain TreeView
        /// </summary>
        /// <returns></returns>
        public List<string> GetFilesToPrint()
        {
            List<string> FilesToPrint = new List<string>();
            string FileName = "";
            int examID = -1, chartID = -1;

            foreach (TreeNode tn in tvMain.Nodes)
            {
                // Node texts act as keys: "Documents", "Exam <n>", and children "Chart <m>" or
                // names ending ".EXAM". They must match what BuildTreeView writes. Missing
                // documents and exam files are skipped.
                if (tn.Text == "Documents")
                {
                    foreach (TreeNode t in tn.Nodes)
                    {
                        if (t.Checked)
                        {
                            FileName = SessionFolder + "\\Documents\\" + t.Text;
                            if (File.Exists(FileName))
                                FilesToPrint.Add(FileName);
                        }
                    }
                }
                else if (tn.Text.StartsWith("Exam "))
                {
                    FileName = tn.Text.Substring(5);
                    examID = Convert.ToInt32(FileName);
                    foreach (TreeNode t in tn.Nodes)
                    {
                        if (t.Checked)
                        {
                            if (t.Text.ToUpper().EndsWith(".EXAM"))
                            {
                                // Exam files are resolved from the QuestionSets subfolder.
                                FileName = SessionFolder + "\\QuestionSets\\" + t.Text;
                                if (File.Exists(FileName))
                                    FilesToPrint.Add(FileName);
                            }
                            else if (t.Text.StartsWith("Chart "))
                            {
                                FileName = t.Text.Substring(6);
                                chartID = Convert.ToInt32(FileName);
                                // Uses the same naming and preference order as
                                // EnumerateChartFiles, so the printed file matches the one listed.
                                FileName = SessionFolder + "\\" + SessionName + "_E" + Pad000(examID) + "C" + Pad000(chartID) + ".ltc";
                                if (File.Exists(FileName + "X"))
                                    FilesToPrint.Add(FileName + "X");
                                else if (File.Exists(FileName))
                                    FilesToPrint.Add(FileName);
                                else
                                    FilesToPrint.Add(SessionFolder + "\\" + SessionName + "_E" + Pad000(examID) + "C" + Pad000(chartID) + ".legacy");
                            }
                        }
                    }
                }
            }
            return FilesToPrint;
        }

        /// <summary>
        /// Keeps the last three characters, so 7 gives "007" and 1234 gives "234".
        /// </summary>
        public string Pad000(int n)
        {
            string s = "000" + n.ToString();
            return s.Substring(s.Length - 3);
        }

        public string Pad000(string n)
        {
            string s = "000" + n;
            return s.Substring(s.Length - 3);
        }

        /// <summary>
        /// The first printer is the fallback, and a case-insensitive match on Default overrides it.
        /// An empty list leaves nothing selected, and GetSelectedPrinter then returns "".
        /// </summary>
        public void SetPrinterList(List<string> Printers, string Default)
        {
            // Put all available printers in the combobox
            cbPrinterSelect.Items.Clear();
            foreach (string s in Printers)
                cbPrinterSelect.Items.Add(s);
            // Select the first printer
            if (cbPrinterSelect.Items.Count > 0)
                cbPrinterSelect.SelectedIndex = 0;
            // Attempt to select the Default printer
            for (int i = 0; i < cbPrinterSelect.Items.Count; i++)
                if (cbPrinterSelect.Items[i].ToString().ToUpper() == Default.ToUpper())
                {
                    cbPrinterSelect.SelectedIndex = i;
                    return;
                }
        }

        /// <summary>
        /// GetSelectedPrinter returns the printer name that the user had
        /// chosen in the PrintingForm.
        /// </summary>
        /// <returns></returns>
        public string GetSelectedPrinter()
        {
            return cbPrinterSelect.Text;
        }

        /// <summary>
        /// btnSettings_Click opens the printer's Windows Print Properties dialog window
        /// in response to the user selecting a printer and clicking on the Printer Settings button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSettings_Click(object sender, EventArgs e)
        {
            try
            {
                // Quotes are stripped so the name stays inside the quoted /n argument. If the
                // process fails to start, the error is shown as a message.
                System.Diagnostics.Process.Start("rundll32.exe", "printui.dll,PrintUIEntry /p /n \"" + GetSelectedPrinter().Replace("\"", "") + "\"");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }
}
