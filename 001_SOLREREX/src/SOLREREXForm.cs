/*
 * Hosts a single spreadsheet view that, depending on the second command-line argument, either
 * opens an interview workbook kept in the exam session folder or builds a scoring report from the
 * session's XML configuration and its chart data workbooks. The constructor checks a
 * registry-stored registration key, then reads the session path, the mode and the XML name; the
 * Load handler then runs FAINTMode or ReportMode and may show a one-time disclaimer. ReportMode
 * picks an embedded template by the XML TestType and fills its "Data Input" sheet. It reshapes
 * each chart workbook through channel filtering, comparison/relevant row ordering and a transpose,
 * copies its values into the report, then hides, protects and saves the report under the session's
 * Documents folder. Problems found along the way are appended to errorMsg and warningMsg, which
 * the Shown handler reports once loading has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System.IO;

// SpreadsheetGear
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

using System.Xml;

using Utility.ModifyRegistry;

namespace SOLREREX
{
    /// <summary>
    /// The Main app window for SOLREREX
    /// </summary>
    public class SOLREREXForm : Form
    {
        // generated from Visual Studio 2019 Enterprise GUID Creation utility.  needs the curly brackets
        private string SOLREREX_GUID = "{FFD2E4AE-F2E0-45F0-922F-720116ABA9E2}";
        #region  Variables
        /// <summary>
        /// Gates the report-filling branch of ReportMode; when it is false the template is loaded
        /// but left unfilled, and only a "not compatable" error is appended.
        /// </summary>
        bool CompatableTest = true;
        /// <summary>
        /// Set in On_FormLoad to the session folder plus "\FAINTInterview.xls"; FAINTMode creates
        /// or opens this file, and ReportMode reads the interview score from it.
        /// </summary>
        string FAINTPath = "";
        /// <summary>
        /// Set in On_FormLoad to the session folder plus the third argument; ReportMode treats a
        /// missing file as a fatal input error.
        /// </summary>
        string SOLREREXConfigXMLPath = "";
        /// <summary>
        /// Taken from the second argument; only the exact, case-sensitive value "FAINT" selects the
        /// interview view, and any other text runs ReportMode.
        /// </summary>
        string SOLREREXMode = "";
        /// <summary>
        /// Third command-line argument, the file name of the session XML; the constructor requires
        /// it only when the mode is exactly "Report".
        /// </summary>
        string ASITXMLName = "";
        /// <summary>
        /// Workbook shown in the view: FAINTMode points it at the interview file on disk, and
        /// ReportMode replaces it with the report loaded from the temp folder.
        /// </summary>
        IWorkbook MainWorkBook;
        /// <summary>
        /// Both texts only grow in this class. SOLREREXForm_Shown shows them, and any error text
        /// closes the form.
        /// </summary>
        string errorMsg = "";
        string warningMsg = "";
        /// <summary>
        /// Backing field for SessionFolderPath, filled from the first argument; every session file
        /// path in this class is built by appending a backslash and a name to it.
        /// </summary>
        string sessionFolderPath;
        /// <summary>
        /// Set from the XML EdaType node (true only for the text "1"); KeepChannelsForScoring then
        /// keeps the RAW channels in columns E and F instead of the EDA channels.
        /// </summary>
        bool UseEDARaw;
        /// <summary>
        /// Set from the XML BPType node (true only for the text "1"); KeepChannelsForScoring then
        /// keeps the CM channel in column G instead of BP.
        /// </summary>
        bool UseBPCM;
        #endregion

        #region Designer Variables
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolStripButtonFaint;
        private System.Windows.Forms.ToolStripButton toolStripButtonReport;
        private System.Windows.Forms.ToolStripButton toolStripButtonPrint;
        /// <summary>
        /// The one spreadsheet control both modes draw into; changes to its active workbook and
        /// sheets are made between GetLock and ReleaseLock.
        /// </summary>
        private SpreadsheetGear.Windows.Forms.WorkbookView workbookView1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonAbout;
        #endregion

        /// <summary>
        /// The path of the exam session
        /// </summary>
        public string SessionFolderPath
        {
            get { return this.sessionFolderPath; }
            // The value is stored as given; On_FormLoad appends file names with a backslash and
            // GetSessionName takes the text after the last backslash, so a backslash-separated
            // path is assumed.
            set { this.sessionFolderPath = value; }
        }

        /// <summary>
        /// The constructor for the SOLREREX form.
        /// </summary>
        /// <param name="args">Arguments passed from the caller</param>
        public SOLREREXForm(string[] args)
        {
            // registration
            RegisterTheSoftware frm = new RegisterTheSoftware();
            // All registration and argument handling sits inside this try; the empty catch
            // swallows any exception, so the constructor still returns and the registration dialog
            // is disposed below.
            try
            {
                // registration key chack
                ModifyRegistry regKey = new ModifyRegistry();
                // The registry value is stored under the GUID field as its name; a null result
                // means nothing has been stored yet.
                string softwareKey = regKey.Read(SOLREREX_GUID);
                // The stored key is compared with the dialog's SoftwareKey before the dialog is
                // shown, so an already matching key skips registration entirely.
                if ((softwareKey == null) || (softwareKey != frm.SoftwareKey))
                {
                    // Cancelling or closing the registration dialog ends the process with exit
                    // code 0 (the else branch below).
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        // Write reports success as a bool; a false result ends the process with
                        // exit code 0 after a message.
                        if (regKey.Write(SOLREREX_GUID, frm.SoftwareKey))
                        {
                            // The key is read back to confirm the write: a null read or a mismatch
                            // each end the process, and only an exact match shows the success
                            // message.
                            softwareKey = regKey.Read(SOLREREX_GUID);
                            if (softwareKey == null)
                            {
                                MessageBox.Show(MultiLang.ml.ml_string(56,"I was unable to confirm that the key was written to the registry."), MultiLang.ml.ml_string(57,"SOLREREX REGISTRATION: FAILED"));
                                Environment.Exit(0);
                            }
                            if (softwareKey != frm.SoftwareKey)
                            {
                                MessageBox.Show(MultiLang.ml.ml_string(58,"I was not able to read back the key that I stored in the registry."), MultiLang.ml.ml_string(57,"SOLREREX REGISTRATION: FAILED"));
                                Environment.Exit(0);
                            }
                            else
                            {
                                MessageBox.Show(MultiLang.ml.ml_string(59,"The software has been successfully registered."), MultiLang.ml.ml_string(60,"SOLREREX REGISTRATION: SUCCESS"));
                            }
                        }
                        else
                        {
                            MessageBox.Show(MultiLang.ml.ml_string(61,"I was unable to write the program key to the registry."), MultiLang.ml.ml_string(57,"SOLREREX REGISTRATION: FAILED"));
                            Environment.Exit(0);
                        }
                    }
                    else
                    {
                        Environment.Exit(0);
                    }
                }
                //-----------------------------
                //- get args
                if (args[0] != null)
                {
                    // sessionPath: required
                    this.SessionFolderPath = args[0];
                }
                else
                {
                    // A missing session path closes the form, unlike the checks below, which end
                    // the whole process with exit code -1.
                    MessageBox.Show(MultiLang.ml.ml_string(62,"Need a session path arg!"));
                    this.Close();
                }
                // The second argument selects the mode; a null entry ends the process with exit
                // code -1.
                if (args[1] != null)
                {
                    // SOLREREX Mode: (FAINT or Report) required
                    SOLREREXMode = args[1];
                }
                else
                {
                    MessageBox.Show(MultiLang.ml.ml_string(63,"Need a mode arg, FAINT or Report!"));
                    Environment.Exit(-1);
                }
                // Only a third argument is optional. Example: mode "Report" with two arguments
                // exits, while any other mode with two arguments continues with an empty
                // ASITXMLName, so a non-FAINT run later looks for the session folder path plus "\"
                // and reports it as not found.
                if (args.Length > 2)
                {
                    // SOLREREX XML Name: (needed for Report Mode) optional
                    ASITXMLName = args[2];
                }
                else
                {
                    // note: not an error -- we don't need this when Solrerex is started in FAINT mode
                    if (SOLREREXMode == "Report")
                    {
                        // but it is required for Report mode
                        MessageBox.Show(MultiLang.ml.ml_string(64,"Need an Xml name arg if opening in report mode!"));
                        Environment.Exit(-1);
                    }
                }
                // Controls are built only after the arguments are accepted; InitializeComponent
                // also wires the Load, Shown and FormClosing handlers that do the real work.
                InitializeComponent();

                // Subscribes to the static language-change event so the toolbar texts are
                // refreshed; the Disposed handler added next removes the subscription again.
                MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
                // Without this unsubscription the static LanguageChanged event would keep a
                // reference to the form after it is disposed.
                this.Disposed += new EventHandler(SOLREREXForm_Disposed);
            }
            catch { }
            // Runs after the try whether or not registration was needed, so the dialog is always
            // released.
            frm.Dispose();
        }
        #region MAIN
        /// <summary>
        /// Performs all the main functionality in Solrerex when the form finishes loading.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_FormLoad(object sender, EventArgs e)
        {
            // locals
            FAINTPath = this.SessionFolderPath + "\\FAINTInterview.xls";

            // The XML path is built in both modes but used only by ReportMode.
            SOLREREXConfigXMLPath = this.SessionFolderPath + "\\" + ASITXMLName;

            //-----------------------------
            // common to FAINT and REPORT
            if (SOLREREXMode == "FAINT")
            {
                // In interview mode both mode buttons are disabled, so the user can only view,
                // edit and print the interview sheet.
                toolStripButtonReport.Enabled = false;
                toolStripButtonFaint.Enabled = false;
                this.FAINTMode();
            }
            else
            {
                // ReportMode runs during Load, so errorMsg and warningMsg are complete before the
                // Shown handler reports them.
                this.ReportMode();
            }

            // check if they want to display the disclaimer
            if (SOLREREX.Properties.Settings.Default.ShowDisclaimer == true)
            {
                // The disclaimer runs after the mode work; OK stores ShowDisclaimer as false in
                // the user settings so it never appears again, and any other result ends the
                // process with exit code -1.
                AcknowledgeDisclaimer acceptDisclaimer = new AcknowledgeDisclaimer();
                try
                {
                    acceptDisclaimer.TopMost = true; // required to get it to display in Windowless mode
                    acceptDisclaimer.ShowDialog();

                    if (acceptDisclaimer.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        SOLREREX.Properties.Settings.Default.ShowDisclaimer = false;
                        SOLREREX.Properties.Settings.Default.Save();
                    }
                    else
                    {
                        // Environment.Exit ends the process at once, without the FormClosing save
                        // of the interview workbook.
                        Environment.Exit(-1);
                    }
                    // always dispose
                    acceptDisclaimer.Dispose();
                }
                catch
                {
                    // If showing the dialog or saving the settings throws, the dialog is still
                    // disposed and the exception is not rethrown, so loading carries on.
                    acceptDisclaimer.Dispose();
                }
            }
        }

        /// <summary>
        /// Re-running FAINTMode reloads the interview workbook from disk into the view, replacing a
        /// report shown at the time.
        /// </summary>
        private void toolStripButtonFaint_Click(object sender, EventArgs e)
        {
            this.FAINTMode();
        }

        /// <summary>
        /// Ensures the interview workbook exists in the session folder, opens it from disk and
        /// shows its "FAINT" sheet without headings or gridlines; called from Load in interview
        /// mode and from the toolbar button.
        /// </summary>
        public void FAINTMode()
        {
            // Show Faing mode
            this.workbookView1.Visible = true;
            // Printing is enabled in both modes; toolStripButtonPrint_Click prints whatever sheet
            // is active.
            this.toolStripButtonPrint.Enabled = true;

            // APPROACH: if FAINT.xls sheet NOT exists in session folder, copy from program path
            if (!(File.Exists(this.FAINTPath)))
            {
                MemoryStream stream = null;
                FileStream fStream = null;
                try
                {
                    // The embedded template is written only when the session has no interview file
                    // yet, so answers saved in an existing file are never overwritten.
                    stream = new MemoryStream(SOLREREX.Properties.Resources.FAINT);
                    // File.OpenWrite creates the file here because the branch only runs when it
                    // does not exist.
                    fStream = File.OpenWrite(this.FAINTPath);
                    byte[] b = stream.ToArray();
                    fStream.Write(b, 0, b.Length);
                    fStream.Close();
                    stream.Close();
                }
                catch
                {
                    if (fStream != null)
                    {
                        fStream.Dispose();
                    }
                    if (stream != null)
                    {
                        stream.Dispose();
                    }
                    // A failed write is reported to the user and the form is asked to close.
                    MessageBox.Show(MultiLang.ml.ml_string(65,"Encountered a write error please restart the program."));
                    this.Close();
                }
            }
            // Opening from the file path means the Save calls in ReportMode and On_FormClosing
            // write the interviewer's entries back to the same session file.
            this.MainWorkBook = SpreadsheetGear.Factory.GetWorkbook(FAINTPath);
            // The lock is held while the active workbook and sheet are switched and display
            // options set, and released immediately after.
            this.workbookView1.GetLock();
            this.workbookView1.ActiveWorkbook = this.MainWorkBook;
            // The sheet must be named "FAINT"; that same name is what ReportMode and
            // On_FormClosing test before saving the interview workbook.
            this.workbookView1.ActiveWorksheet = this.MainWorkBook.Worksheets["FAINT"];

            this.workbookView1.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
            this.workbookView1.ActiveWorksheet.WindowInfo.DisplayGridlines = false;
            this.workbookView1.ReleaseLock();
        }

        /// <summary>
        /// Rebuilds the whole report from the XML and chart files each time, appending to errorMsg
        /// and warningMsg, which are not cleared.
        /// </summary>
        private void toolStripButtonReport_Click(object sender, EventArgs e)
        {
            this.ReportMode();
        }

        /// <summary>
        /// Performs the report functionality in Solrerex.
        /// </summary>
        public void ReportMode()
        {
            // Number of question columns each chart must have for the chosen template; compared
            // with questionCount for every chart except with the ASITPOT template.
            int nExpectedChartCount = 0;
            // Template label chosen by TestType; it decides the score cell, the relevant-question
            // rows cleared, the chart row offsets and the POT-specific checks below.
            string sCompatableTestName = "";
            // locals
            // save current workbook:
            this.workbookView1.GetLock();
            // Saves the interview workbook first when it is the one on view, so the score read
            // from the file below includes the latest entries.
            if (this.workbookView1.ActiveWorksheet.Name == "FAINT")
            {
                this.workbookView1.ActiveWorkbook.Save();
            }
            this.workbookView1.ReleaseLock();

            // Stays "N/A" when the session has no interview file.
            string sScoreBadge = "N/A";
            //-----------------------------
            // common to FAINT and REPORT
            this.workbookView1.Visible = false;
            // The view stays hidden while the report is being built and is shown again once it is
            // protected.
            this.toolStripButtonPrint.Enabled = true;
            // faint ... score must come from the faint worksheet
            if (File.Exists(this.FAINTPath))
            {
                // The score is read from cell F134 of the first worksheet of the interview file on
                // disk, opened as a separate workbook, not from the view.
                sScoreBadge = SpreadsheetGear.Factory.GetWorkbook(this.FAINTPath).Worksheets[0].Cells["F134"].Value.ToString();
            }

            // Xml configuration ... this can be reconfigured without changing source code
            // allows us to add test types, or customize the report outputs ...
            System.Xml.XmlDocument XDoc = new System.Xml.XmlDocument();
            // A missing XML file skips all report work and only appends the not-found error at the
            // end of this method.
            if (File.Exists(this.SOLREREXConfigXMLPath))
            {
                // Every node below is found with "//" XPath, so it may sit anywhere in the
                // document; SelectSingleNode takes the first match.
                XDoc.Load(this.SOLREREXConfigXMLPath);
                //-------------------------------
                //- sections with a list of elements
                XmlNodeList RelevantQuestions = XDoc.SelectNodes("//RelevantQuestion");
                // Each MeasurementsFile node holds the full path of one chart workbook; its count
                // drives the chart-count check, cell D5 and which chart and analysis sheets stay
                // visible.
                XmlNodeList MeasurementsFile = XDoc.SelectNodes("//MeasurementsFile");
                XmlNode Examinee = XDoc.SelectSingleNode("//Examinee");
                XmlNode Examiner = XDoc.SelectSingleNode("//Examiner");
                XmlNode SessionName = XDoc.SelectSingleNode("//SessionName");
                XmlNode ExamDate = XDoc.SelectSingleNode("//ExamDate");
                XmlNode QuestionSet = XDoc.SelectSingleNode("//QuestionSet");
                XmlNode TestType = XDoc.SelectSingleNode("//TestType");
                XmlNode EdaType = XDoc.SelectSingleNode("//EdaType");
                // TestType, EdaType and BPType drive template and channel choices; EdaType and
                // BPType are compared with the text "1" just below.
                XmlNode BPType = XDoc.SelectSingleNode("//BPType");

                // set for rest of operations
                UseEDARaw = EdaType.InnerText == "1";
                UseBPCM = BPType.InnerText == "1";

                // get data file type
                //- choose correct template
                MemoryStream stream = null;
                // TestType "1" to "6" selects the embedded template, the per-chart question count
                // and the label; any other value leaves an empty stream, so an empty file is
                // written to the temp report path.
                switch( TestType.InnerText.ToString() )
                {
                    case "1":
                        stream = new MemoryStream(SOLREREX.Properties.Resources.IZCT_2Q);
                        // Two-question template: each chart must contain exactly 4 question
                        // columns.
                        nExpectedChartCount = 4;
                        sCompatableTestName = "SOLREREX2Q";
                        break;

                    case "2":
                        stream = new MemoryStream(SOLREREX.Properties.Resources.IZCT_3Q);
                        // Three-question template: exactly 6 question columns per chart, and rows
                        // 16 to 22 hold the first chart block.
                        nExpectedChartCount = 6;
                        sCompatableTestName = "SOLREREX3Q";
                        break;

                    case "3":
                        stream = new MemoryStream(SOLREREX.Properties.Resources.IZCT_4Q);
                        // Four-question template: exactly 8 question columns per chart, and rows
                        // 18 to 24 hold the first chart block.
                        nExpectedChartCount = 8;
                        sCompatableTestName = "SOLREREX4Q";
                        break;

                    case "4":
                        stream = new MemoryStream(SOLREREX.Properties.Resources.IZCT_3Q_NoEDR);
                        // Uses the same counts as the three-question case but a different label,
                        // so it keeps the default row layout and gets the FAINT score in H5.
                        nExpectedChartCount = 6;
                        sCompatableTestName = "SOLREREX3Q-NOEDR";
                        break;

                    case "5":
                        stream = new MemoryStream(SOLREREX.Properties.Resources.AFMGQT);
                        nExpectedChartCount = 8;
                        sCompatableTestName = "ASITAFMGQT";
                        break;

                    case "6":
                        // The 6 is not used for the question check with this template; the ASITPOT
                        // branch below accepts 1 to 6 questions instead.
                        stream = new MemoryStream(SOLREREX.Properties.Resources.POT__6Q);
                        nExpectedChartCount = 6;
                        sCompatableTestName = "ASITPOT";
                        break;
                    default:
                        stream = new MemoryStream();
                        break;
                }
                // APPROACH: we can write it to a temp file at Path.GetTempPath(), or write mem-stream directly into workbook with OpenFromStringContents
                string sTempReportPath = Path.GetTempPath() + @"\Report.xls";
                FileStream fStream = null;
                try
                {
                    // File.Create truncates an existing Report.xls, so no data from an earlier run
                    // survives in the file.
                    fStream = File.Create(sTempReportPath);
                    byte[] b = stream.ToArray();
                    fStream.Write(b, 0, b.Length);
                    fStream.Close();
                }
                catch
                {
                    // A write failure is swallowed; the stream is disposed and GetWorkbook below
                    // still opens whatever is at the temp path.
                    if (fStream != null)
                    {
                        fStream.Dispose();
                    }
                }
                if (stream != null)
                {
                    stream.Close();
                }
                // The report replaces MainWorkBook; the view is pointed at it only inside the
                // compatible branch.
                this.MainWorkBook = SpreadsheetGear.Factory.GetWorkbook(sTempReportPath);

                if (CompatableTest)
                {
                    //-----------------------------
                    //- setting headers
                    this.workbookView1.GetLock();
                    this.workbookView1.ActiveWorkbook = this.MainWorkBook;
                    // "Data Input" receives all header values and chart data; it is made
                    // VeryHidden once every chart has been copied.
                    this.workbookView1.ActiveWorksheet = this.MainWorkBook.Worksheets["Data Input"];
                    this.workbookView1.ActiveWorksheet.Cells["D3"].Value = Examinee.InnerText;
                    this.workbookView1.ActiveWorksheet.Cells["D4"].Value = Examiner.InnerText;
                    // D5 holds the number of MeasurementsFile nodes listed, whether or not each
                    // file exists.
                    this.workbookView1.ActiveWorksheet.Cells["D5"].Value = MeasurementsFile.Count;
                    this.workbookView1.ActiveWorksheet.Cells["H3"].Value = SessionName.InnerText;
                    this.workbookView1.ActiveWorksheet.Cells["H4"].Value = ExamDate.InnerText;
                    // The two-question, no-EDR, AFMGQT and POT templates get the FAINT score in
                    // H5; the three- and four-question templates do not.
                    if ((sCompatableTestName != "SOLREREX3Q") && (sCompatableTestName != "SOLREREX4Q"))
                    {
                        this.workbookView1.ActiveWorksheet.Cells["H5"].Value = sScoreBadge;
                    }

                    // Header cells are read back from the sheet, so a null or empty XML text
                    // yields a warning only, never an error.
                    if (this.workbookView1.ActiveWorksheet.Cells["D3"].Value == null ||
                        this.workbookView1.ActiveWorksheet.Cells["D3"].Value.ToString() == "")
                    {
                        warningMsg += "* Warning:  missing 'Examinee'.\r\n";
                    }
                    if (this.workbookView1.ActiveWorksheet.Cells["D4"].Value == null ||
                        this.workbookView1.ActiveWorksheet.Cells["D4"].Value.ToString() == "")
                    {
                        warningMsg += "* Warning:  missing 'Examiner'.\r\n";
                    }
                    // Minimum chart counts: ASITPOT needs at least 1, a template with a "2C
                    // Analysis" sheet at least 2, and any other template at least 3; only these
                    // lower bounds are tested here.
                    if( sCompatableTestName == "ASITPOT" )
                    {
                        if (MeasurementsFile.Count < 1)
                        {
                            errorMsg += "* Error: You must submit at least 1 but not more than 4 charts";
                        }
                    }
                    else if (WorksheetExists(this.MainWorkBook.Worksheets, "2C Analysis")) 
                    {
                        // changing behavior to allow 3 charts on a 2C test
                        if (MeasurementsFile.Count < 2)
                        {
                            // The message text is looked up by id 66, with this English text
                            // passed alongside it.
                            errorMsg += MultiLang.ml.ml_string(66,"* Error: You must submit at least 2 but not more than 4 charts for scoring.\r\n");
                        }
                    }
                    else if (MeasurementsFile.Count < 3)
                    {
                        // Example: a four-question template with two MeasurementsFile nodes has no
                        // "2C Analysis" sheet check passing, so it reaches this branch and gets
                        // this error.
                        errorMsg += MultiLang.ml.ml_string(67,"* Error: You must submit at least 3 but not more than 4 charts for scoring.\r\n");
                    }
                   
                    // Test Name and Date come from the XML SessionName and ExamDate nodes written
                    // into H3 and H4 above.
                    if (this.workbookView1.ActiveWorksheet.Cells["H3"].Value == null ||
                        this.workbookView1.ActiveWorksheet.Cells["H3"].Value.ToString() == "")
                    {
                        warningMsg += "* Warning:  missing 'Test Name'.\r\n";
                    }
                    if (this.workbookView1.ActiveWorksheet.Cells["H4"].Value == null ||
                        this.workbookView1.ActiveWorksheet.Cells["H4"].Value.ToString() == "")
                    {
                        warningMsg += "* Warning:  missing 'Date'.\r\n";
                    }
                    // The FAINT score warning applies only to templates that received H5 above.
                    if ((sCompatableTestName != "SOLREREX3Q") && (sCompatableTestName != "SOLREREX4Q"))
                    {
                        if ( (this.workbookView1.ActiveWorksheet.Cells["H5"].Value == null) ||
                            (this.workbookView1.ActiveWorksheet.Cells["H5"].Value.ToString() == "") )
                        {
                            warningMsg += "* Warning:  missing 'FAINT Score'.\r\n";
                        }
                    }
                    //-----------------------------
                    //- Relevant Questions
                    int rowCount = 7;
                    // Counts the relevant questions written so far; the loop stops with a warning
                    // once the count passes 3.
                    int testCount = 0;
                    // Relevant questions fill rows from 7 downwards: each node's label attribute
                    // goes into column B and its trimmed text into column C of the same row.
                    foreach (XmlNode cellNode in RelevantQuestions)
                    {
                        if (testCount > 3)
                        {
                            // warning only
                            warningMsg += "* Warning:  limited the number of relevant questions, so only the first 3 are shown.\r\n";
                            break;
                        }
                        this.workbookView1.ActiveWorksheet.Cells["B" + rowCount.ToString()].Value = RemoveLTWhiteSpace(cellNode.Attributes["label"].Value.ToString());
                        this.workbookView1.ActiveWorksheet.Cells["C" + rowCount.ToString()].Value = RemoveLTWhiteSpace(cellNode.InnerText);
                        rowCount++;
                        testCount++;
                    }
                    // handle other Q's
                        if (sCompatableTestName == "SOLREREX3Q")
                        {
                            // The three-question template has rows 12 to 14 of columns B and C
                            // overwritten with a single space.
                            this.workbookView1.ActiveWorksheet.Cells["B12"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["B13"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["B14"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C12"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C13"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C14"].Value = " ";
                        }
                        if (sCompatableTestName == "SOLREREX4Q")
                        {
                            // The four-question template has rows 13 to 16 of columns B and C
                            // overwritten with a single space.
                            this.workbookView1.ActiveWorksheet.Cells["B13"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["B14"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["B15"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["B16"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C13"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C14"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C15"].Value = " ";
                            this.workbookView1.ActiveWorksheet.Cells["C16"].Value = " ";
                        }
                        //-----------------------------
                        //- handle each chart
                        int topRowX = 13;
                        // Each chart block spans 7 rows: 13 to 19 by default, 16 to 22 for the
                        // three-question template and 18 to 24 for the four-question one, with
                        // later charts 8 rows further down.
                        int bottomRowX = 19;
                        if (sCompatableTestName == "SOLREREX3Q")
                        {
                            topRowX = 16;
                            bottomRowX = 22;
                        }
                        else if (sCompatableTestName == "SOLREREX4Q")
                        {
                            topRowX = 18;
                            bottomRowX = 24;
                        }
                        // Together the two lists hold the letters B to I, alternating between
                        // them.
                        var nValidColumns = new List<string> { "B", "D", "F", "H" };
                        var nInValidColumns = new List<string> { "C", "E", "G", "I" };
                        // Each chart workbook is reshaped in memory, checked and copied into its
                        // block; the files on disk are not changed.
                        foreach (XmlNode pathNode in MeasurementsFile)
                        {
                            // A missing chart file stops the method at once: nothing further is
                            // validated, hidden, protected or saved, and the Shown handler then
                            // reports the error and closes the form.
                            if (!(File.Exists(pathNode.InnerText)))
                            {
                                errorMsg = errorMsg + MultiLang.ml.ml_string(69,"Error:  FILE NOT FOUND: ") + pathNode.InnerText + "\r\n";
                                return;
                            }
                            // The chart workbook's active sheet is reshaped in place by the
                            // reformat methods below.
                            IWorkbook childWorkBook = SpreadsheetGear.Factory.GetWorkbook(pathNode.InnerText);
                            char[] spliter = { '\\' };
                            string[] parentFolder = pathNode.InnerText.Split(spliter);
                            // The chart name is the two folders above the data file; for example
                            // "D:\S\Chart1\Run2\data.csv" gives "Chart1\Run2".
                            string chartName = parentFolder[parentFolder.Length - 3] + "\\" + parentFolder[parentFolder.Length - 2];
                            //-----------------------------
                            //- set the folder name
                            this.workbookView1.ActiveWorksheet.Cells["B" + topRowX.ToString()].Value = "Chart " + chartName;
                            // The chart title cell is locked, so it stays read-only once the
                            // sheets are protected below.
                            this.workbookView1.ActiveWorksheet.Cells["B" + topRowX.ToString()].Locked = true;
                            //-----------------------------
                            //- Reformat CSV layout to original Excel format
                            if (sCompatableTestName == "ASITPOT")
                            {
                                // The POT template skips EnforceCRColumnOrdering, so its questions
                                // keep the order they had in the chart file.
                                ReformatCSVInputDataForScoringPOT(ref childWorkBook);
                            }
                            else
                            {
                                ReformatCSVInputDataForScoring(ref childWorkBook);
                            }
                            //-----------------------------
                            //- grab name for reporting, confirm expected type and order
                            int questionCount = 0;
                            var validRows = new List<string>();
                            validRows.Add("B");
                            validRows.Add("C");
                            validRows.Add("D");
                            validRows.Add("E");
                            validRows.Add("F");
                            validRows.Add("G");
                            validRows.Add("H");
                            validRows.Add("I");
                            foreach (string alpha in validRows)
                            {
                                // Only columns whose row-1 cell has a value count as questions.
                                if ( (alpha.Length > 0) && (childWorkBook.ActiveWorksheet.Cells[alpha + "1"].Value != null) )
                                {
                                    questionCount++;
                                    // remove bracket extensions
                                    string row1 = childWorkBook.ActiveWorksheet.Cells[alpha + "1"].Value.ToString();
                                    // Example: "R3.Relevant (twice)" becomes "R3.Relevant",
                                    // ConvertQNameToShortForm then writes "R 3.Relevant", and
                                    // ClassifyQuestionType reads that back as "R".
                                    row1 = RemoveBracketExtension(row1);
                                    // assign a short form question type inferred from the long form
                                    childWorkBook.ActiveWorksheet.Cells[alpha + "1"].Value = ConvertQNameToShortForm(row1);
                                    // validate question type
                                    string questionType = ClassifyQuestionType(childWorkBook.ActiveWorksheet.Cells[alpha + "1"].Value.ToString());
                                    //-----------------------------
                                    //- if not Pre-Screen-Questions
                                    if (sCompatableTestName != "ASITPOT")
                                    {
                                        //-----------------------------
                                        //- check for invalid question types
                                        if ((questionType != "R") && (questionType != "C"))
                                        {
                                            // Outside the POT template only relevant ("R") and
                                            // comparison ("C") questions are accepted; "I" and "O"
                                            // each add an error naming the chart.
                                            errorMsg = errorMsg + chartName + MultiLang.ml.ml_string(70,"* Error:  invalid question type was supplied: ") + row1 + "\r\n";
                                        }
                                    }
                                    else
                                    {
                                        //-----------------------------
                                        //- if Pre-Screen-Questions
                                        //- check for invalid question types
                                        if ((questionType != "R") && (questionType != "C") && (questionType != "I"))
                                        {
                                            // The POT template also accepts irrelevant ("I")
                                            // questions.
                                            errorMsg = errorMsg + chartName + MultiLang.ml.ml_string(70,"* Error:  invalid question type was supplied: ") + row1 + "\r\n";
                                        }
                                    }
                                    //-----------------------------
                                    //- check for out-of-sequence questions
                                    if (!(nValidColumns.Contains(alpha)) && !(nInValidColumns.Contains(alpha)))
                                    {
                                        errorMsg = errorMsg + chartName + MultiLang.ml.ml_string(71,"* Error:  invalid question sequence was used during the exam and/or submitted for scoring.  Expecting:  Comparison, then Relevant, in pairs." + "\r\n");
                                    }
                                }
                            }
                            //-----------------------------
                            //- check for insufficient questions
                            if (sCompatableTestName == "ASITPOT")
                            {
                                // The POT template accepts any count from 1 to 6 instead of an
                                // exact count.
                                if ((questionCount < 1) || (questionCount > 6))
                                {
                                    errorMsg = errorMsg + chartName + "* Error:  Scoring requires at least 1 but not more than 6 questions, but " + (questionCount.ToString() + MultiLang.ml.ml_string(74," were submitted." + "\r\n"));
                                }
                            }
                            else
                            {
                                //-----------------------------
                                //- check for insufficient questions
                                if (questionCount < nExpectedChartCount)
                                {
                                    // Example: a three-question chart with 5 question columns adds
                                    // "Too few questions. Scoring requires 6 questions, but 5 were
                                    // submitted."
                                    errorMsg = errorMsg + chartName + MultiLang.ml.ml_string(72,"* Error:  Too few questions.  Scoring requires ") + nExpectedChartCount.ToString() + MultiLang.ml.ml_string(73," questions, but ") + (questionCount.ToString() + MultiLang.ml.ml_string(74," were submitted." + "\r\n"));
                                }
                                else if (questionCount > nExpectedChartCount)
                                {
                                    //-----------------------------
                                    //- check for excess questions
                                    errorMsg = errorMsg + chartName + MultiLang.ml.ml_string(75,"* Error:  Too many questions submitted.  Scoring requires ") + nExpectedChartCount.ToString() + MultiLang.ml.ml_string(76,"questions, but ") + (questionCount.ToString() + MultiLang.ml.ml_string(74," were submitted." + "\r\n"));
                                }
                            }
                            //-----------------------------
                            //- copy the questions columns to this chart on the report
                            IRange childWorkBookRange = childWorkBook.ActiveWorksheet.Cells["B1:I" + (bottomRowX - topRowX + 1).ToString()];
                            IRange mainWorkBookRange = this.workbookView1.ActiveWorksheet.Cells["E" + topRowX.ToString() + ":L" + bottomRowX.ToString()];
                            // Only values are pasted, without transposing, so the template's
                            // formatting in the block is kept.
                            childWorkBookRange.Copy(mainWorkBookRange, PasteType.Values, PasteOperation.None, false, false);
                            //-----------------------------
                            //- increment by the height of the chart
                            topRowX = topRowX + 8;
                            // The next chart's block starts 8 rows lower; for example the second
                            // default chart uses rows 21 to 27.
                            bottomRowX = bottomRowX + 8;
                        }
                        //-----------------------------
                        //- hide the data input worksheet
                        this.workbookView1.ActiveWorksheet.Visible = SheetVisibility.VeryHidden;
                        //-----------------------------
                        //- protect all worksheets
                        foreach (IWorksheet ws in this.workbookView1.ActiveWorkbook.Worksheets)
                        {
                            // Every sheet is made active in turn to reset its selection and
                            // display options and to protect it; the view's active sheet is then
                            // the last one in the workbook.
                            this.workbookView1.ActiveWorksheet = ws;
                            this.workbookView1.ActiveWorksheet.Cells["A1"].Select();
                            this.workbookView1.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
                            this.workbookView1.ActiveWorksheet.WindowInfo.DisplayGridlines = false;
                            // All sheets are protected with the same literal password.
                            this.workbookView1.ActiveWorksheet.Protect("SHEET_PROTECTION_PASSWORD");
                        }
                        //-----------------------------
                        //- hide unused charts
                        if (MeasurementsFile.Count < 1)
                        {
                            this.workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Chart 1"];
                            this.workbookView1.ActiveWorksheet.Visible = SheetVisibility.Visible;
                        }
                        // Chart sheets past the submitted count are made VeryHidden; for example
                        // two charts hide "Chart 3" and "Chart 4". The templates are expected to
                        // have sheets with these names.
                        if (MeasurementsFile.Count < 2)
                        {
                            this.workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Chart 2"];
                            this.workbookView1.ActiveWorksheet.Visible = SheetVisibility.VeryHidden;
                        }
                        if (MeasurementsFile.Count < 3)
                        {
                            this.workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Chart 3"];
                            this.workbookView1.ActiveWorksheet.Visible = SheetVisibility.VeryHidden;
                        }
                        if (MeasurementsFile.Count < 4)
                        {
                            this.workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Chart 4"];
                            this.workbookView1.ActiveWorksheet.Visible = SheetVisibility.VeryHidden;
                        }
                        // Only the analysis sheet that matches the chart count stays visible, and
                        // only if the template has it; for example three charts hide "2C Analysis"
                        // and "4C Analysis".
                        if ((MeasurementsFile.Count != 2) && (WorksheetExists(MainWorkBook.Worksheets, "2C Analysis")))
                        {
                            this.MainWorkBook.Worksheets["2C Analysis"].Visible = SheetVisibility.VeryHidden;
                        }
                        if ((MeasurementsFile.Count != 3) && (WorksheetExists(MainWorkBook.Worksheets, "3C Analysis")))
                        {
                            this.MainWorkBook.Worksheets["3C Analysis"].Visible = SheetVisibility.VeryHidden;
                        }
                        if ((MeasurementsFile.Count != 4) && (WorksheetExists(MainWorkBook.Worksheets, "4C Analysis")))
                        {
                            this.MainWorkBook.Worksheets["4C Analysis"].Visible = SheetVisibility.VeryHidden;
                        }
                        //-----------------------------
                        this.workbookView1.ReleaseLock();
                        //-----------------------------
                        this.workbookView1.AllowChartExplorer = false;
                        // These switches remove the view's explorer and designer windows and its
                        // edit commands for the report.
                        this.workbookView1.AllowRangeExplorer = false;
                        this.workbookView1.AllowWorkbookExplorer = false;
                        this.workbookView1.AllowShapeExplorer = false;
                        this.workbookView1.AllowWorkbookDesigner = false;
                        this.workbookView1.AllowEditCommands = false;

                        // The view was hidden at the start of the report step and is shown again
                        // now that it is complete.
                        this.workbookView1.Visible = true;
                        //-----------------------------
                        this.workbookView1.GetLock();
                        //--save solrerex Report sheet in folder "documents" with the file name from folder of sessionfolderpath
                        Directory.CreateDirectory(this.SessionFolderPath + @"\Documents");
                        // Example: session folder "C:\Exams\Session 01" gives the name "Session
                        // 01" and the report "C:\Exams\Session 01\Documents\Session
                        // 01-SOLREREXReport.xls".
                        string sSessionName = GetSessionName(SessionFolderPath);
                        // Excel8 is the Excel 97-2003 .xls format; the report is saved even when
                        // errors were found.
                        this.workbookView1.ActiveWorkbook.SaveAs(this.SessionFolderPath + @"\Documents\" + sSessionName + "-SOLREREXReport.xls", FileFormat.Excel8);
                        this.workbookView1.ReleaseLock();
                        //-----------------------------
                        //- display errors
                        if (errorMsg.Length > 0)
                        {
                            // A heading is put in front of the error list; the Shown handler then
                            // reports it and closes the form.
                            errorMsg = MultiLang.ml.ml_string(77,"ENDING PROGRAM DUE TO INPUT DATA ISSUES" + "\r\n\r\n") + errorMsg;
                            return;
                        }
                    }
                    else
                    {
                        // Reached only when CompatableTest is false.
                        errorMsg += MultiLang.ml.ml_string(78,"Error:  Test is not compatable.");
                        return;
                    }
                }
            else
            {
                // A missing XML file is an error, so the Shown handler closes the form after
                // reporting it.
                errorMsg = errorMsg + MultiLang.ml.ml_string(79,"Error:  File NOT FOUND = ") + SOLREREXConfigXMLPath + MultiLang.ml.ml_string(80,", Ending program.");
            }
        }

        /// <summary>
        /// Verifys that a worksheet exists given the workbook and a name.
        /// </summary>
        /// <param name="workSheets">Worksheets to search</param>
        /// <param name="sName">Worksheet name search for</param>
        /// <returns></returns>
        private bool WorksheetExists(IWorksheets workSheets, string sName)
        {
            // true if a worksheet in 'workSheets' has name 'sName'
            foreach (IWorksheet sheet in workSheets)
            {
                // Names are compared with ==, so the match is exact and case-sensitive.
                if (sheet.Name == sName)
                {
                    return true;
                }
            }
            // Reached for an empty collection as well as when no name matches.
            return false;
        }

        /// <summary>
        /// Gets the session name based on the session path
        /// </summary>
        /// <param name="sessionFolderPath">Path of the exam session</param>
        /// <returns></returns>
        public string GetSessionName(string sessionFolderPath)
        {
            // get the day, and trim
            string res = sessionFolderPath;
            // Without a backslash LastIndexOf returns -1, so the start is 0 and the whole path is
            // kept; a trailing backslash yields an empty name.
            int slashPos = res.LastIndexOf('\\') + 1;
            return res.Substring(slashPos).Trim();
        }
        #endregion MAIN

        // Converters
        // Excel uses base-1 numeric indexes
        // I prefer to use 0-based numeric indexes, but as single characters
        // so these convert numeric indexes starting from 0 ...
        #region COLUMNS
        /// <summary>
        /// Converts a column number to the faint format.
        /// </summary>
        /// <param name="nCol">Column number 0...25</param>
        /// <returns>SpreadsheetGear.Factory.GetRangestring contains the range of the column</returns>
        private string CNumToColumn(int nCol)
        {
            // convert the number of the column to the string
            // converts 0-25 into 'A'-'Z'
            return CNumToLetter(nCol) + ":" + CNumToLetter(nCol);
        }
        #endregion COLUMNS

        #region ROWS
        /// <summary>
        /// Converts an input row value to Faint format of number:number
        /// </summary>
        /// <param name="nRow">The row number</param>
        /// <returns>The Faint format of the row</returns>
        private string RNumToRow(int nRow)
        {
            // Turns a 0-based row index into a whole-row reference; for example 9 gives "10:10".
            return (nRow + 1).ToString() + ":" + (nRow + 1).ToString();
        }
        #endregion ROWS

        #region STRINGS
        /// <summary>
        /// Converts a column number to the Excel letter.
        /// </summary>
        /// <param name="nValue">Column number in range [0,25]</param>          
        /// <returns>
        /// The letter that corresponds with the input value
        /// </returns>
        /// <remarks>
        /// Use: CNumToLetter(0) => "A"
        /// </remarks>
        private string CNumToLetter(int nValue)
        {
            // converts 0-25 into 'A'-'Z'
            return "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[nValue].ToString();
        }
        #endregion STRINGS

        #region FORMATTING
        /// <summary>
        /// Gets a count of columns for processing.
        /// </summary>
        /// <param name="cells">The range covering a set of cells.</param>
        /// <returns>The count of columns</returns>
        private int GetColumnCount(IRange cells)
        {
            // Scans only the first row, columns A to Z, and returns the index of the last
            // non-empty cell plus one; the result is at least 1.
            int endColumn = 0;
            for (int ic = 0; ic < 26; ic++)
            {
                // Gaps are counted too: text in A1, B1 and E1 gives endColumn 4 and a count of 5.
                if (cells[0, ic].Text.Length > 0)
                {
                    endColumn = ic;
                }
            }
            return endColumn + 1;
        }

        /// <summary>
        /// Gets the number of rows for processing.
        /// </summary>
        /// <param name="cells">The range covering a set of cells.</param>
        /// <returns>The number of rows.</returns>
        private int GetRowCount(IRange cells)
        {
            // Scans only column A, rows 1 to 50, and returns the index of the last non-empty cell
            // plus one; the result is at least 1.
            int endRow = 0;
            for (int ir = 0; ir < 50; ir++)
            {
                if (cells[ir, 0].Text.Length > 0)
                {
                    endRow = ir;
                }
            }
            return endRow + 1;
        }

        /// <summary>
        /// Keeps the channel data needed to run the Solrerex program.
        /// </summary>
        /// <param name="book">The Solrerex workbook</param>
        private void KeepChannelsForScoring(ref IWorkbook book)
        {
            // locals
            IRange cells = book.ActiveWorksheet.Cells;
            // Inserting six empty columns shifts all data from column B onward to start at column
            // H, leaving B to G as fixed slots: RESP1, RESP1_TSPAN, RESP2, EDA or RAW, its TSPAN,
            // and BP or CM.
            cells["B:G"].Insert();
            int endColumnCount = GetColumnCount(cells);
            if (endColumnCount == 0)
            {
                return;
            }

            //-----------------------------
            // move name of questions into row 1
            for (int ic = 7; ic < endColumnCount; ic++)
            {
                // Channel names are read from row 1 and uppercased, so "Resp1" and "RESP1" match
                // the same case.
                string questionName = cells[0, ic].Text.ToUpper();
                //-----------------------------
                // FAINT code adds _TSPAN after all the original channel names
                //-----------------------------
                //- resp-1 and resp-1_Tspan : show first only
                if (questionName == "RESP1")
                {
                    // Each kept channel is copied into its slot and its original column deleted;
                    // ic is then decremented so the column that slides left is read at the same
                    // index.
                    IRange newColumn = cells["B:B"];
                    IRange origColumn = cells[CNumToColumn(ic)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    // Because every column from H on is deleted, the loop ends once nothing
                    // remains past column G; column A is never touched.
                    ic--;
                }
                else if (questionName == "RESP1_TSPAN")
                {
                    IRange newColumn = cells["C:C"];
                    IRange origColumn = cells[CNumToColumn(ic)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    ic--;
                }
                //-----------------------------
                //- resp-2 and resp-2_Tspan : show first only
                else if (questionName == "RESP2")
                {
                    IRange newColumn = cells["D:D"];
                    IRange origColumn = cells[CNumToColumn(ic)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    ic--;
                }
                //-----------------------------
                //- EDA raw or edr : show first only
                else if (questionName == "EDA")
                {
                    IRange EDRColumn = cells["E:E"];
                    IRange ColumnByHeading = cells[CNumToColumn(ic)];
                    // EDA and EDA_TSPAN are copied only when UseEDARaw is false, and RAW and
                    // RAW_TSPAN only when it is true; the source column is deleted either way.
                    if (UseEDARaw == false)
                    {
                        ColumnByHeading.Copy(EDRColumn);
                    }
                    ColumnByHeading.Delete();
                    ic--;
                }
                else if (questionName == "EDA_TSPAN")
                {
                    IRange EDRColumn = cells["F:F"];
                    IRange ColumnByHeading = cells[CNumToColumn(ic)];
                    if (UseEDARaw == false)
                    {
                        ColumnByHeading.Copy(EDRColumn);
                    }
                    ColumnByHeading.Delete();
                    ic--;
                }
                //-----------------------------
                //- EDA raw or edr : show first only
                else if (questionName == "RAW")
                {
                    IRange EDRColumn = cells["E:E"];
                    IRange ColumnByHeading = cells[CNumToColumn(ic)];
                    if (UseEDARaw == true)
                    {
                        ColumnByHeading.Copy(EDRColumn);
                    }
                    ColumnByHeading.Delete();
                    ic--;
                }
                else if (questionName == "RAW_TSPAN")
                {
                    IRange EDRColumn = cells["F:F"];
                    IRange ColumnByHeading = cells[CNumToColumn(ic)];
                    if (UseEDARaw == true)
                    {
                        ColumnByHeading.Copy(EDRColumn);
                    }
                    ColumnByHeading.Delete();
                    ic--;
                }                    
                //-----------------------------
                //- BPCM raw or edr : show first only
                else if (questionName == "BP")
                {
                    IRange EDRColumn = cells["G:G"];
                    IRange ColumnByHeading = cells[CNumToColumn(ic)];
                    // BP fills column G when UseBPCM is false; CM fills it when UseBPCM is true.
                    if (UseBPCM == false)
                    {
                        ColumnByHeading.Copy(EDRColumn);
                    }
                    ColumnByHeading.Delete();
                    ic--;
                }
                else if (questionName == "CM")
                {
                    IRange EDRColumn = cells["G:G"];
                    IRange ColumnByHeading = cells[CNumToColumn(ic)];
                    if (UseBPCM == true)
                    {
                        ColumnByHeading.Copy(EDRColumn);
                    }
                    ColumnByHeading.Delete();
                    ic--;
                }
                //-----------------------------
                //- remove all remaining channels
                else
                {
                    // Any other channel, RESP2_TSPAN included, is dropped.
                    cells[CNumToColumn(ic)].Delete();
                    ic--;
                }
                // reset this after we remove cells
                endColumnCount = GetColumnCount(cells);
            }
        }

        /// <summary>
        /// Enforces column order. C5|C3|C2 -then- R5|R3|R2
        /// </summary>
        /// <param name="book">The Solrerex workbook</param>
        public void EnforceCRColumnOrdering(ref IWorkbook book)
        {
            // locals
            IRange cells = book.ActiveWorksheet.Cells;
            int endRowCount = 0;
            //-----------------------------
            // add extra line
            cells["2:9"].Insert();
            // Eight empty rows are inserted at rows 2 to 9, so the first data row now sits at row
            // 10 (index 9), where the loop starts.
            endRowCount = GetRowCount(cells);
            if (endRowCount == 0)
            {
                return;
            }
            //-----------------------------
            //- extract correct rows
            int nRow = 0;
            int nCol = 0;
            for (int i = 9; i < endRowCount; i++)
            {
                string rowData = cells[i, 0].Text.ToUpper();
                // Only the first letter of column A decides the type, so "C4.DL" and "Comparison"
                // both count as "C".
                rowData = rowData.Substring(0, 1);
                // take the C5.type value as row 3
                if ((rowData == "C") && (nCol == 0))
                {
                    // Comparisons fill rows 2, 4, 6 and 8 and relevants rows 3, 5, 7 and 9, giving
                    // C, R pairs; nCol counts comparisons and nRow counts relevants. Example:
                    // source rows R1, C1, R2, C2 end as C1, R1, C2, R2 in rows 2 to 5.
                    IRange newColumn = cells["2:2"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    // The moved row is deleted, so i is decremented to read the row that slides up
                    // into its place.
                    i--;
                    nCol++;
                }
                //-----------------------------
                //- take the R5.type value as row 4
                else if ((rowData == "R") && (nRow == 0))
                {
                    IRange newColumn = cells["3:3"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nRow++;
                }
                //-----------------------------
                //- take the C4.type value as row 5
                else if ((rowData == "C") && (nCol == 1))
                {
                    IRange newColumn = cells["4:4"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nCol++;
                }
                //-----------------------------
                //- take the R4.type value as row 6
                else if ((rowData == "R") && (nRow == 1))
                {
                    IRange newColumn = cells["5:5"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nRow++;
                }
                //-----------------------------
                //- take the C3.type value as row 7
                else if ((rowData == "C") && (nCol == 2))
                {
                    IRange newColumn = cells["6:6"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nCol++;
                }
                //-----------------------------
                //- take the R3.type value as row 8
                else if ((rowData == "R") && (nRow == 2))
                {
                    IRange newColumn = cells["7:7"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nRow++;
                }
                else if ((rowData == "C") && (nCol == 3))
                {
                    IRange newColumn = cells["8:8"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nCol++;
                }
                //-----------------------------
                //- take the R2.type value as row 10
                else if ((rowData == "R") && (nRow == 3))
                {
                    IRange newColumn = cells["9:9"];
                    IRange origColumn = cells[RNumToRow(i)];
                    origColumn.Copy(newColumn);
                    origColumn.Delete();
                    i--;
                    nRow++;
                }
                //-----------------------------
                //- remove all remaining rows
                else
                {
                    // Rows beyond the fourth comparison or relevant, and rows of any other type,
                    // are deleted; row 1 with the channel names stays.
                    cells[RNumToRow(i)].Delete();
                    i--;
                }
                // The row count is taken again after each move or delete, since the loop bound
                // shrinks as rows are removed.
                endRowCount = GetRowCount(cells);
            }
        }

        /// <summary>
        /// Transposes the input data as required to process it.
        /// </summary>
        /// <param name="book">The Solrerex workbook.</param>
        public void TransposeInputData(ref IWorkbook book)
        {
            // locals
            IRange cells = book.ActiveWorksheet.Cells;
            int endRowCount = 0;
            int endColumnCount = 0;
            //-----------------------------
            // count the rows of data for transpose
            endRowCount = GetRowCount(cells);
            //-----------------------------
            //- count the columns of data for tranpose
            endColumnCount = GetColumnCount(cells);
            //-----------------------------    
            // transpose data the old way
            IWorkbook tempWorkBook = SpreadsheetGear.Factory.GetWorkbook();
            IRange tempOrigColumns = cells["A1:I" + endRowCount.ToString()];
            IRange tempNewRows = tempWorkBook.ActiveWorksheet.Cells["A1:" + CNumToLetter(endRowCount - 1) + endColumnCount.ToString()];
            // The last argument transposes, so questions become columns and channels become rows.
            tempOrigColumns.Copy(tempNewRows, PasteType.Values, PasteOperation.None, false, true);
            // The original area is cleared before the whole temp sheet is copied back over the
            // workbook's active sheet.
            book.ActiveWorksheet.Cells["A1:I" + endColumnCount.ToString()].Value = "";
            tempWorkBook.ActiveWorksheet.Cells.Copy(book.ActiveWorksheet.Cells);
            // Cells in columns A to I, rows 1 to endColumnCount, whose text contains a backslash
            // are turned into numbers.
            for (int col = 1; col <= 9; col++)
            {
                for (int row = 1; row <= endColumnCount; row++)
                {
                    string cellAddress = CNumToLetter(col - 1) + row.ToString();
                    if (book.ActiveWorksheet.Cells[cellAddress].Value != null)
                    {
                        string cellInput = book.ActiveWorksheet.Cells[CNumToLetter(col - 1) + row.ToString()].Value.ToString();
                        if (cellInput.Contains('\\'))
                        {
                            //-----------------------------
                            //- Read nun value from 3rd offset after split on '\'
                            string[] arrSplit = cellInput.Split('\\');
                            if (arrSplit.GetLength(0) >= 3)
                            {
                                book.ActiveWorksheet.Cells[CNumToLetter(col - 1) + row.ToString()].Value = Convert.ToDouble (arrSplit[2]);
                            }
                            //-----------------------------
                            //- old approach: simplely split on '\' and take value from offset of 0
                            else
                            {
                                book.ActiveWorksheet.Cells[CNumToLetter(col - 1) + row.ToString()].Value = Convert.ToDouble(arrSplit[0]);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks Composiste type names.
        /// </summary>
        /// <param name="book">The Solrerex Workbook</param>
        private void CheckQuestionTypeNames(ref IWorkbook book)
        {
            // locals
            IRange cells = book.ActiveWorksheet.Cells;
            int endRowCount = 0;
            //-----------------------------
            // check for per-question column type names
            endRowCount = GetRowCount(cells);
            // Every row up to GetRowCount has its column A text trimmed, including row 1.
            for (var ic = 0; ic < endRowCount; ic++)
            {
                string cellText = cells["A" + (ic + 1).ToString()].Value.ToString();
                cellText = cellText.Trim();
                if (cellText.Contains('(') && cellText.Contains(')'))
                {
                    // Text with both brackets is cut one character before the '(' and trimmed; for
                    // example "R3.Relevant (x)" becomes "R3.Relevant".
                    cellText = cellText.Substring(0, cellText.IndexOf('(') - 1).Trim();
                    cells["A" + (ic + 1).ToString()].Value = cellText;
                }
            }
        }

        /// <summary>
        /// Converts C4.DL / C1.Control to C / R4.RE / R2.Relevant to R.
        /// </summary>
        /// <param name="book">The solrerex workbook</param>
        private void ReformatCSVInputDataForScoring(ref IWorkbook book)
        {
            //-----------------------------
            //- If questions declared as "C4.DL" or "C4.Control" change to "C4.C"
            //- If questions declared as "R3.RE" or "R3.Relevant" change to "R3.R"
            CheckQuestionTypeNames(ref book);
            //-----------------------------
            //- Delete un-needed trace-channels
            KeepChannelsForScoring(ref book);
            //-----------------------------
            //- Reorder column (if the files are somehow not in proper order)
            EnforceCRColumnOrdering(ref book);
            //-----------------------------
            //- Convert rows of relevant chart data into a table for TECH version of FAINT's recursive input data
            TransposeInputData(ref book);
        }

        /// <summary>
        /// Same as ReformatCSVInputDataForScoring but without the cr ordering enforcement
        /// </summary>
        /// <param name="book">The solrerex workbook</param>
        public void ReformatCSVInputDataForScoringPOT(ref IWorkbook book)
        {
            //-----------------------------
            //- If questions declared as "C4.DL" or "C4.Control" change to "C4.C"
            //- If questions declared as "R3.RE" or "R3.Relevant" change to "R3.R"
            CheckQuestionTypeNames(ref book);
            //-----------------------------
            //- Delete un-needed trace-channels
            KeepChannelsForScoring(ref book);
            //-----------------------------
            //- Convert rows of relevant chart data into a table for TECH version of FAINT's recursive input data
            TransposeInputData(ref book);
        }
        #endregion FORMATTING

        /// <summary>
        /// Prints the report.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void toolStripButtonPrint_Click(object sender, EventArgs e)
        {
            this.workbookView1.GetLock();
            IPageSetup wsPageSetup = this.workbookView1.ActiveWorksheet.PageSetup;
            // Settings apply to the active worksheet only: it is fitted to one page tall, with no
            // footer or bottom margin.
            wsPageSetup.FitToPagesTall = 1;
            wsPageSetup.FooterMargin = 0;
            wsPageSetup.BottomMargin = 0;
            this.workbookView1.ReleaseLock();
            this.workbookView1.Print(true);
        }

        /// <summary>
        /// Saves and disposes the solrerex form resources before closing.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void On_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save Excel
            this.workbookView1.GetLock();
            // Only the interview workbook is saved on close; a report on view has its active sheet
            // named otherwise, so nothing is written here.
            if (this.workbookView1.ActiveWorksheet.Name == "FAINT")
            {
                this.workbookView1.ActiveWorkbook.Save();
            }
            this.workbookView1.ReleaseLock();
        }

        /// <summary>
        /// Classifies the type of question set as a string.
        /// </summary>
        /// <param name="sInputType">The question set input type</param>
        /// <returns>The classified type as a string</returns>
        private string ClassifyQuestionType(string sInputType)
        {
            // running
            char[] delimiterChars = { ' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9'};
            // The name is uppercased and split on spaces and digits, and only the first piece is
            // classified; for example "C4.DL" gives "C" and "Relevant 2" gives "RELEVANT".
            sInputType = sInputType.ToUpper();
            string[] words = sInputType.Split(delimiterChars);
            if (words.Length == 0)
            {
                sInputType = "";
            }
            else
            {
                sInputType = words[0];
            }
            //-----------------------------
            //- if acceptable quedstion type name
            if (sInputType == "I")
            {
                // Irrelevant checks come before the relevant ones because "IRRELEVANT" also
                // contains "RELEVANT".
                return "I";
            }
            else if (sInputType == "IRRELEVANT")
            {
                return "I";
            }
            else if (sInputType.Contains("IRRELEVANT"))
            {
                return "I";
                //-----------------------------
                //- if acceptable quedstion type name
            }
            else if (sInputType == "R")
            {
                return "R";
            }
            else if (sInputType == "RELEVANT")
            {
                return "R";
            }
            else if (sInputType.Contains("RELEVANT"))
            {
                // Any first piece containing "RELEVANT", such as "NONRELEVANT", is also classed as
                // relevant.
                return "R";
                //-----------------------------
                //- if acceptable question type name
            }
            else if (sInputType == "C")
            {
                return "C";
            }
            else if (sInputType == "COMPARISON")
            {
                return "C";
            }
            else if (sInputType == "DL")
            {
                // "DL" is classed as a comparison question.
                return "C";
            }
            else if (sInputType.Contains("COMPARISON"))
            {
                return "C";
                //-----------------------------
            }
            else if (sInputType == "C")
            {
                return "C";
            }
            else if (sInputType == "CONTROL")
            {
                return "C";
            }
            else if (sInputType.Contains("CONTROL"))
            {
                return "C";
            }
            //-----------------------------
            //- any question type name that is not known
            else
            {
                // Unknown names, and names that begin with a digit (empty first piece), return
                // "O", which ReportMode rejects as an invalid question type.
                return "O";
            }
        }

        /// <summary>
        /// Converts a question name to shorter form.
        /// </summary>
        /// <param name="sValue">The long question name</param>
        /// <returns></returns>
        private string ConvertQNameToShortForm(string sValue)
        {
            // Only spaces and tabs are trimmed here.
            char[] charsToTrim = { ' ', '\t' };
            sValue = sValue.TrimStart(charsToTrim);
            sValue = sValue.TrimEnd(charsToTrim);

            // The type letter is taken before the name is cut, since the cut removes the word that
            // identifies it.
            string sLeftSide = ClassifyQuestionType(sValue);

            // Strips everything before the first digit; for example "Comparison 4" becomes "4" and
            // the result is "C 4". A name with no digit is reduced to its letter plus a trailing
            // space, such as "R ".
            sValue = Regex.Replace(sValue, @"^[^\d]+", string.Empty);
            // clean spaces
            sValue = sValue.TrimStart(charsToTrim);
            return sLeftSide + " " + sValue;
        }

        /// <summary>
        /// Removes bracket extension appended to question text.
        /// </summary>
        /// <param name="sValue">Question names</param>
        /// <returns>The truncated question name</returns>
        private string RemoveBracketExtension(string sValue)
        {
            //-----------------------------
            // remove bracket extensions
            int bracketStart = sValue.IndexOf('(');
            // Removes everything from the first '(' to the last ')' inclusive; for example "R2 (a)
            // x (b)" becomes "R2". If no ')' follows the '(', the text is only trimmed.
            int bracketEnd = sValue.LastIndexOf(')');
            if (bracketStart >= 0 && bracketEnd > bracketStart)
            {
                // remove the extensions of questions
                sValue = sValue.Remove(bracketStart, bracketEnd - bracketStart + 1);
            }
            return sValue.Trim();
        }
        /// <summary>
        /// Removes left trim chars from the given string.
        /// </summary>
        /// <param name="sValue">The value to trim.</param>
        /// <returns>The trimmed value</returns>
        private string RemoveLTWhiteSpace(string sValue)
        {
            // remove leading and trailing ' ', a return carriage, a tab, a newline
            char[] charsToTrim = { ' ', '\r', '\t', '\n' };
            // Strips spaces, tabs, carriage returns and newlines at both ends, so XML indentation
            // does not reach the sheet.
            sValue = sValue.TrimStart(charsToTrim);
            sValue = sValue.TrimEnd(charsToTrim);
            return sValue;
        }

        private void SOLREREXForm_Shown(object sender, EventArgs e)
        {
            // need this to avoid errMsg showing behind program view front of user
            if (errorMsg.Length > 0)
            {
                this.Hide();
            }
            // show a single text for errors and warnings
            string allText = errorMsg + "\r\n\r\n" + warningMsg;
            // Errors and warnings share one message box, errors first; with warnings only, the
            // form stays open.
            if (errorMsg.Length > 0 || warningMsg.Length > 0)
            {
                MessageBox.Show(allText, MultiLang.ml.ml_string(81,"SOLREREX Input Data Validation Results"));
            }
            if (errorMsg.Length > 0)
            {
                // Closing here also runs On_FormClosing, which saves the interview workbook if its
                // sheet is the active one.
                this.Close();
            }
        }

        private void toolStripButtonAbout_Click(object sender, EventArgs e)
        {
            // Starts a separate program from the application's startup folder with the "-poly"
            // argument.
            System.Diagnostics.Process.Start(Application.StartupPath + @"\AboutPolygraphPro.exe", "-poly");
        }

        protected virtual void ml_UpdateControls()
        {
            // Runs on each LanguageChanged event; ids 7, 8 and 9 are used for both the button text
            // and its tooltip.
            this.Text = MultiLang.ml.ml_string(6,"Example Examiner Institute (SOLREREX)");
            toolStripButtonAbout.Text = MultiLang.ml.ml_string(10,"&About");
            toolStripButtonAbout.ToolTipText = MultiLang.ml.ml_string(11,"About Polygraph Pro Suite");
            toolStripButtonFaint.Text = MultiLang.ml.ml_string(7,"F.A.I.N.T Interview");
            toolStripButtonFaint.ToolTipText = MultiLang.ml.ml_string(7,"F.A.I.N.T Interview");
            toolStripButtonPrint.Text = MultiLang.ml.ml_string(9,"Print");
            toolStripButtonPrint.ToolTipText = MultiLang.ml.ml_string(9,"Print");
            toolStripButtonReport.Text = MultiLang.ml.ml_string(8,"Report");
            toolStripButtonReport.ToolTipText = MultiLang.ml.ml_string(8,"Report");
        }

        public void SOLREREXForm_Disposed(object sender, EventArgs e)
        {
            // Removing a new delegate for the same method works because delegates compare equal by
            // target and method.
            MLRuntime.MLRuntime.LanguageChanged -= new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
        }

        #region Designer
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer components container is disposed here, before the base form
            // releases its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the form's controls and layout.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SOLREREXForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripButtonFaint = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonReport = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonPrint = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonAbout = new System.Windows.Forms.ToolStripButton();
            this.workbookView1 = new SpreadsheetGear.Windows.Forms.WorkbookView();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonFaint,
            this.toolStripButtonReport,
            this.toolStripButtonPrint,
            this.toolStripSeparator1,
            this.toolStripButtonAbout});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolStripButtonFaint
            // 
            resources.ApplyResources(this.toolStripButtonFaint, "toolStripButtonFaint");
            this.toolStripButtonFaint.Name = "toolStripButtonFaint";
            this.toolStripButtonFaint.Click += new System.EventHandler(this.toolStripButtonFaint_Click);
            // 
            // toolStripButtonReport
            // 
            resources.ApplyResources(this.toolStripButtonReport, "toolStripButtonReport");
            this.toolStripButtonReport.Name = "toolStripButtonReport";
            this.toolStripButtonReport.Click += new System.EventHandler(this.toolStripButtonReport_Click);
            // 
            // toolStripButtonPrint
            // 
            resources.ApplyResources(this.toolStripButtonPrint, "toolStripButtonPrint");
            this.toolStripButtonPrint.Name = "toolStripButtonPrint";
            this.toolStripButtonPrint.Click += new System.EventHandler(this.toolStripButtonPrint_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonAbout
            // 
            resources.ApplyResources(this.toolStripButtonAbout, "toolStripButtonAbout");
            this.toolStripButtonAbout.Name = "toolStripButtonAbout";
            this.toolStripButtonAbout.Click += new System.EventHandler(this.toolStripButtonAbout_Click);
            // 
            // workbookView1
            // 
            resources.ApplyResources(this.workbookView1, "workbookView1");
            this.workbookView1.Name = "workbookView1";
            this.workbookView1.WorkbookSetState = resources.GetString("workbookView1.WorkbookSetState");
            // 
            // SOLREREXForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.workbookView1);
            this.Controls.Add(this.toolStrip1);
            this.Name = "SOLREREXForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.On_FormClosing);
            this.Load += new System.EventHandler(this.On_FormLoad);
            this.Shown += new System.EventHandler(this.SOLREREXForm_Shown);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion Designer
    }
}
