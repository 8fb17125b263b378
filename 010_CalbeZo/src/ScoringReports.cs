/*
 * Shows scoring report sheets from the shared workbook OSSWorkbook.FinalBook in a Windows Forms
 * window, with task bar items to switch sheets, print, unlock researcher mode and change language.
 * The constructor reads the session configuration file and configuration folder from the command
 * line, builds an OSS object, generates the reports and writes the stored settings back onto the
 * DATA_ENTRY sheet. It then shows only the report sheets, binds the view to the workbook set,
 * brings in any saved ADVANCED_OPTIONS sheet and saves an OSS_3 report copy into the session's
 * Documents folder. When the form closes, it deletes the intermediate report file, saves the
 * ADVANCED_OPTIONS and data_entry sheets to disk and stops session logging. Every workbook access
 * is wrapped in a GetLock/ReleaseLock pair on the workbook set.
 */
using System;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using SpreadsheetGear.Drawing;
using System.Windows.Forms;
using SessionLogManager;
using System.IO;
using System.Drawing;
using Syncfusion.Windows.Forms.Tools;
using Syncfusion.Windows.Forms;


namespace CalbeZo
{
    //========================================================================
    // OSS Report Viewer and Advanced Options for the InputQuestionnaire Attribute Settings
    //========================================================================
    public class ScoringReports : System.Windows.Forms.Form
    {
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private SpreadsheetGear.Windows.Forms.WorkbookView reportWorkbookView;
        private Syncfusion.Windows.Forms.Tools.XPTaskBar taskBarOptions;
        private Syncfusion.Windows.Forms.Tools.XPTaskBarBox xpTaskBarBoxChooseTabs;
        private Syncfusion.Windows.Forms.Tools.XPTaskBarBox xpOperationsTaskBarBox;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem advancedOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private Syncfusion.Windows.Forms.Tools.XPMenus.BarItem closeAdvancedButton;

        /// <summary>
        /// Path returned by GenerateReports; Form1_FormClosed deletes this file if it still exists.
        /// </summary>
        string intermediateFilePath;
        /// <summary>
        /// Folder from the third command-line argument, where advancedOptionsV2.oss3 is loaded on
        /// start and saved on close.
        /// </summary>
        string configurationFolder;
        OSS oss;
        /// <summary>
        /// Error text; if it is non-empty when the form is shown, it is displayed and the form
        /// closes.
        /// </summary>
        string errorMsg;
        string warningMsg;
        /// <summary>
        /// Session logger, used only when a session path was given.
        /// </summary>
        SessionLogManager.CSessionLogManager pSLM;
        /// <summary>
        /// Session folder: the first argument with "\LTScoringConfig.xml" removed. It is the base
        /// for the Documents copy and the data-entry file.
        /// </summary>
        string sessionPath;
        /// <summary>
        /// Last segment of sessionPath, used in the data-entry file name.
        /// </summary>
        string sessionName;
 

        ~ScoringReports() { }

        //------------------------------
        // Report config changes you would need to change from Defaults
        //------------------------------
        private void InitializeOSS(OSS oss)
        {
            // SET ALL VALUES (very important when computing validities)
            oss.OssConfiguration.SetDefaults();
            // Replaces the configuration object just reset with one read from the file the OSS
            // object names. The constructor writes this object's values back into DATA_ENTRY.
            oss.OssConfiguration = OSSSessionConfiguration.LoadXml(oss.OSSConfigurationFile);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        public ScoringReports()
        {
            InitializeComponent();
            errorMsg = "";
            warningMsg = "";
            pSLM = new SessionLogManager.CSessionLogManager();

            string[] arg = System.Environment.GetCommandLineArgs();
            sessionPath = null;
            configurationFolder = null;
            if (arg.GetLength(0) > 1)
            {
                sessionPath = arg[1];
                // Replace with null removes the file name, so "C:\S\Sess1\LTScoringConfig.xml"
                // becomes "C:\S\Sess1", and the split below gives sessionName "Sess1".
                sessionPath = arg[1].Replace("\\LTScoringConfig.xml", null);
                string[] session = sessionPath.Split('\\');
                sessionName = session[(session.Length - 1)];
                // The third argument is the folder that holds the advanced options file.
                configurationFolder = arg[2];
                
                //----------------------------
                oss = new OSS(arg[1]);
                //----------------------------
            }
            else
            {
                //-------------
                oss = new OSS();
                //-------------
            }

            // With no arguments, sessionPath stays null and no logging starts or stops.
            if (!string.IsNullOrEmpty(sessionPath))
            {
                pSLM.StartSessionLogging(sessionPath);
                pSLM.LogMessage(sessionPath, "CalbeZo: Program starting.");
            }

            //--------------------------
            intermediateFilePath = oss.GenerateReports();
            // GenerateReports runs first and yields the intermediate file path. The configuration
            // is then loaded so its values can be written onto DATA_ENTRY below.
            InitializeOSS(oss);
            //--------------------------


            // -----
            // PUT THE USER RESPONSES BACK ONTO THE FORM
            // -----
            foreach (SpreadsheetGear.IWorksheet ws in OSSWorkbook.FinalBook.Worksheets)
            {
                // Sheet names are compared without regard to case, here and in every later name
                // check.
                if (String.Compare(ws.Name, "DATA_ENTRY", true) == 0)
                {
                    // put manual review setting back on form
                    ws.Cells["AD4"].Value = oss.OssConfiguration.ManualReview;

                    // put custom questions back on form
                    for (int i = 0; i < oss.OssConfiguration.QuestionTexts.Length; i++)
                    {
                        // get the text
                        string sQuestionText = oss.OssConfiguration.QuestionTexts[i].Value;
                        // A null text would throw on the ToString call below, so it becomes empty
                        // and the cell is cleared.
                        if (sQuestionText == null) sQuestionText = "";

                        // Question i goes to column C, row i+1, so index 0 lands in C1 and index 4
                        // in C5.
                        ws.Cells["C" + (i + 1).ToString()].Value = sQuestionText.ToString();
                    }

                    // put the timespan values back on form
                    ws.Cells["R1"].Value = oss.OssConfiguration.tSpan.RESP1;
                    ws.Cells["R2"].Value = oss.OssConfiguration.tSpan.RESP2;
                    ws.Cells["R3"].Value = oss.OssConfiguration.tSpan.EDA;
                    ws.Cells["R4"].Value = oss.OssConfiguration.tSpan.BP;
                    ws.Cells["R5"].Value = oss.OssConfiguration.tSpan.PULSE;
                    ws.Cells["R6"].Value = oss.OssConfiguration.tSpan.PGAUGE;
                }
            }


            // ------- HIDE SHEETS -------
            foreach (SpreadsheetGear.IWorksheet ws in OSSWorkbook.FinalBook.Worksheets)
            {
                // These nine sheets are made visible; every other sheet, DATA_ENTRY included, is
                // hidden. Users reach them only through the task bar.
                if (  String.Compare(ws.Name, "OSS_3_REPORT", true) == 0
                   || String.Compare(ws.Name, "OSS_2_REPORT", true) == 0
                   || String.Compare(ws.Name, "IPSATIVE_Z_REPORT", true) == 0
                   || String.Compare(ws.Name, "RANK_REPORT", true) == 0
                   || String.Compare(ws.Name, "CIT_SPOT_REPORT", true) == 0
                   || String.Compare(ws.Name, "PA_REPORT", true) == 0
                   || String.Compare(ws.Name, "ROSS_REPORT", true) == 0
                   || String.Compare(ws.Name, "ARTIFACT_REPORT", true) == 0
                   || String.Compare(ws.Name, "ADVANCED_OPTIONS", true) == 0)
                {
                    ws.WindowInfo.DisplayGridlines = false;
                    ws.WindowInfo.DisplayFormulas = false;
                    ws.WindowInfo.DisplayHeadings = true;
                    // Removes protection from sheets protected with an empty password so later
                    // code can edit, copy or delete them.
                    ws.Unprotect("");
                    ws.Visible = SpreadsheetGear.SheetVisibility.Visible;
                    ws.WindowInfo.DisplayHeadings = false;
                }
                else
                {
                    ws.WindowInfo.DisplayGridlines = false;
                    ws.WindowInfo.DisplayHeadings = true;
                    ws.Unprotect("");
                    ws.Visible = SpreadsheetGear.SheetVisibility.Hidden;
                }
            }

            // Points the view at FinalBook's workbook set. All later ActiveWorkbook calls
            // therefore act on the generated report workbook.
            reportWorkbookView.ActiveWorkbookSet = OSSWorkbook.FinalBook.WorkbookSet;
            reportWorkbookView.ActiveWorkbook.WorkbookSet.GetLock();
            reportWorkbookView.ActiveWorkbookSet.CalculateFullRebuild();
            reportWorkbookView.ActiveWorkbook.Worksheets["OSS_3_REPORT"].Select();
            reportWorkbookView.ActiveWorkbookSet.CalculateFullRebuild();
            reportWorkbookView.ActiveWorkbook.WindowInfo.DisplayHorizontalScrollBar = false;
            // With the horizontal scroll bar and sheet tabs hidden, sheets are switched only
            // through the Reports task bar box.
            reportWorkbookView.ActiveWorkbook.WindowInfo.DisplayWorkbookTabs = false;
            reportWorkbookView.ActiveWorkbook.WorkbookSet.ReleaseLock();

            // Runs after the lock above is released because it takes and releases the same
            // workbook-set lock itself.
            LoadAdvancedOptions(); // will load the user advanced options - if any

            // remove any context menus and ensure it is in the proper workbookset
            reportWorkbookView.ContextMenuStrip = null;
            // The view lock is held across the save and released after the try/catch, whether or
            // not the save fails.
            reportWorkbookView.GetLock();

            // Save the OSS Report.   This is needed for validities reporting
            try
            {
                // get the session name
                string sSessionName = GetSessionName(sessionPath);
      
                // Creates the Documents folder on first use so SaveAs has a place to write.
                if (!System.IO.Directory.Exists(sessionPath + "\\Documents"))
                    System.IO.Directory.CreateDirectory(sessionPath + "\\Documents");

                // For session "C:\S\Sess1", this writes
                // "C:\S\Sess1\Documents\Sess1-OSS_3_Report.xls" in Excel 97-2003 format. With no
                // session path, GetSessionName throws on null and the catch below reports it.
                reportWorkbookView.ActiveWorkbook.SaveAs(sessionPath + "\\Documents\\" + sSessionName + "-OSS_3_Report.xls", FileFormat.Excel8);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(MultiLang.ml.ml_string(40, "There was an error when I attempted to save the file '") + sessionPath + "\\Documents\\OSS_3_Report.xls.' " + e.Message, "CalbeZo");
            }

            reportWorkbookView.ReleaseLock();


            // ensure to unbind the language change update handler when disposing this object
            this.Disposed += new System.EventHandler(ScoringReports_Disposed);

            // bind the language change update handler and load language
            MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(this.ml_UpdateControls);
        }

        /// <summary>
        /// Returns the trimmed text after the last backslash, so "C:\S\Sess1 " gives "Sess1". A
        /// path with no backslash gives LastIndexOf -1, start 0, and the whole string trimmed.
        /// </summary>
        public string GetSessionName(string sessionFolderPath)
        {
            string sFolder = sessionFolderPath;
            int order = sFolder.LastIndexOf('\x005c') + 1; // get the file path after the last '\'
            sFolder = sFolder.Substring(order);     // Remove the path and keep the folder name 
            sFolder = sFolder.Trim();

            return sFolder;
        }

        //-------------------------------------------------
        // FUNCTION to print the OSS report and more
        //-------------------------------------------------
        private void xpOperationsTaskBarBox_ItemClick(object sender, Syncfusion.Windows.Forms.Tools.XPTaskBarItemClickArgs e)
        {
            // Operations items are told apart by their Name.
            if (e.XPTaskBarItem.Name == "PrintCurrent")
            {
                reportWorkbookView.Print(true);
            }
            else if (e.XPTaskBarItem.Name == "UNLOCK_RESEARCH")
            {
                ResearcherUnlock researcherUnlock = new ResearcherUnlock();

                // Researcher mode opens only when the dialog returns OK and the entered text
                // matches the compared value.
                if (researcherUnlock.ShowDialog() == DialogResult.OK)
                {
                    if (researcherUnlock.PASSWORD == "C3p0")
                    {
                        ShowResearcherMode(true);
                    }
                }
            }
            else if (e.XPTaskBarItem.Name == "CHANGE_LANGUAGE")
            {
                MultiLang.SelectLanguage mlsl = new MultiLang.SelectLanguage();
                mlsl.LoadSettingsAndShow(true);
                mlsl.Dispose();
                mlsl = null;
                // Relabels this form's controls directly after the language dialog closes.
                this.ml_UpdateControls();
            }
        }

        //-------------------------------------------------
        // FUNCTION to choose the worksheet tabs
        //-------------------------------------------------
        private void xpTaskBarBoxChooseTabs_ItemClick(object sender, Syncfusion.Windows.Forms.Tools.XPTaskBarItemClickArgs e)
        {
            // Each Reports item is named after the worksheet it selects. A name with no matching
            // sheet throws, and the exception is ignored.
            try
            {
                reportWorkbookView.ActiveWorkbook.WorkbookSet.GetLock();
                reportWorkbookView.ActiveWorkbook.Worksheets[e.XPTaskBarItem.Name].Select();
                reportWorkbookView.ActiveWorkbook.WorkbookSet.ReleaseLock();
            }
            catch (Exception) { }
        }

        private void exitToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void LoadAdvancedOptions()
        {
            string advancedOptionsFile = configurationFolder + "\\advancedOptionsV2.oss3";
            // Without a saved file, the ADVANCED_OPTIONS sheet from the generated workbook stays
            // as it is.
            if (!File.Exists(advancedOptionsFile))
                return;     // no advanced option file so exit

            reportWorkbookView.ActiveWorkbook.WorkbookSet.GetLock();
            foreach (SpreadsheetGear.IWorksheet ws in OSSWorkbook.FinalBook.Worksheets)
            {
                if (String.Compare(ws.Name, "ADVANCED_OPTIONS", true) == 0)
                {
                    // load the file as a workbook
                    SpreadsheetGear.IWorkbook wb = SpreadsheetGear.Factory.GetWorkbook(advancedOptionsFile);
                    // Opens the saved file in its own workbook view, separate from FinalBook, so
                    // its sheet can be copied across.
                    SpreadsheetGear.Windows.Forms.WorkbookView wbv = new SpreadsheetGear.Windows.Forms.WorkbookView(wb);

                    // copy the worksheet backup
                    wbv.ActiveWorkbook.WorkbookSet.GetLock();
                    foreach (SpreadsheetGear.IWorksheet ows in wbv.ActiveWorkbook.Worksheets)
                    {
                        if (String.Compare(ows.Name, "ADVANCED_OPTIONS", true) == 0)
                        {
                            // Sets C9 of the loaded sheet to the formula =BH10 before it is copied
                            // into FinalBook.
                            ows.Cells["C9"].Formula = "=BH10";
                            ows.Unprotect("");
                            ws.Unprotect("");
                            // The saved sheet is copied after the current one, and then the
                            // current one is deleted. The copy is renamed only after the delete,
                            // when the name ADVANCED_OPTIONS is free again.
                            SpreadsheetGear.ISheet newsheet = ows.CopyAfter(ws);
                            ws.Delete();
                            newsheet.Name = "ADVANCED_OPTIONS";
                        }
                    }
                    wbv.ActiveWorkbook.WorkbookSet.ReleaseLock();
                }
            }
            // Returns the view to the main report after the sheet swap.
            reportWorkbookView.ActiveWorkbook.Worksheets["OSS_3_REPORT"].Select();
            reportWorkbookView.ActiveWorkbook.WorkbookSet.ReleaseLock();
        }

        /// <summary>
        /// Writes the ADVANCED_OPTIONS sheet to the file LoadAdvancedOptions reads on the next
        /// start. It also writes the data_entry sheet to the session folder.
        /// </summary>
        private void SaveAdvancedOptions()
        {
            reportWorkbookView.ActiveWorkbook.WorkbookSet.GetLock();
            string advancedOptionsFile = configurationFolder + "\\advancedOptionsV2.oss3";

            foreach (SpreadsheetGear.IWorksheet sht in reportWorkbookView.ActiveWorkbook.Worksheets)
            {
                if (String.Compare(sht.Name, "ADVANCED_OPTIONS", true) == 0)
                {
                    // save the advanced options file
                    SpreadsheetGear.Windows.Forms.WorkbookView wv = new SpreadsheetGear.Windows.Forms.WorkbookView();
                    // A new WorkbookView starts with its own fresh workbook, so each saved file
                    // contains that workbook's default sheet plus the copied one.
                    wv.ActiveWorkbook.WorkbookSet.GetLock();
                    ISheet newsheet = sht.CopyAfter(wv.ActiveSheet);
                    newsheet.Name = "ADVANCED_OPTIONS";
                    wv.ActiveWorkbook.SaveAs(advancedOptionsFile, FileFormat.Excel8);
                    wv.ActiveWorkbook.WorkbookSet.ReleaseLock();
                }
                if (String.Compare(sht.Name, "data_entry", true) == 0)
                {
                    // save the data entry file
                    SpreadsheetGear.Windows.Forms.WorkbookView wv = new SpreadsheetGear.Windows.Forms.WorkbookView();
                    wv.ActiveWorkbook.WorkbookSet.GetLock();
                    ISheet newsheet = sht.CopyAfter(wv.ActiveSheet);
                    newsheet.Name = "data_entry";
                    // DATA_ENTRY was hidden in the constructor, so the copy is made visible for
                    // the saved file.
                    newsheet.Visible = SheetVisibility.Visible;
                    // For session folder "C:\S\Sess1", this writes
                    // "C:\S\Sess1\DataEntry_Sess1.oss3.xls".
                    wv.ActiveWorkbook.SaveAs(sessionPath + "\\DataEntry_" + sessionName + ".oss3.xls", FileFormat.Excel8);
                    wv.ActiveWorkbook.WorkbookSet.ReleaseLock();
                }
            }
            reportWorkbookView.ActiveWorkbook.WorkbookSet.ReleaseLock();
        }

        private void Form1_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Removes the intermediate file from GenerateReports before the save steps, whatever
            // their outcome.
            if (File.Exists(intermediateFilePath))
            {
                File.Delete(intermediateFilePath);
            }
            // SAVE THE ADVANCED OPTIONS
            try
            {
                // A failed save is reported, not rethrown, so logging below still stops.
                SaveAdvancedOptions();
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(MultiLang.ml.ml_string(34, "Problem Saving Advanced Options to Disk.\n") + ex.Message);
            }

            // STOP SESSION LOGGING - ALL DONE
            if (!string.IsNullOrEmpty(sessionPath))
            {
                pSLM.LogMessage(sessionPath, MultiLang.ml.ml_string(41, "CalbeZo: Program stopping."));
                pSLM.StopSessionLogging(sessionPath);
            }
        }

        /// <summary>
        /// Makes every sheet visible, including DATA_ENTRY and the hidden working sheets, and shows
        /// the sheet tabs that the constructor hid.
        /// </summary>
        private void ShowResearcherMode(bool bShow)
        {
            reportWorkbookView.ActiveWorkbook.WorkbookSet.GetLock();
            foreach (IWorksheet sht in reportWorkbookView.ActiveWorkbook.Worksheets)
            {
                sht.WindowInfo.DisplayGridlines = false;
                sht.WindowInfo.DisplayFormulas = false;
                sht.WindowInfo.DisplayHeadings = false;
                sht.Visible = SheetVisibility.Visible;
            }
            reportWorkbookView.ActiveWorkbook.Worksheets["OSS_3_REPORT"].Select();                              // reset to the OSS_3 Report
            reportWorkbookView.ActiveWorkbook.WindowInfo.DisplayWorkbookTabs = true;
            reportWorkbookView.ActiveWorkbook.WorkbookSet.ReleaseLock();
        }

        public void ScoringReports_Disposed(object sender, System.EventArgs e)
        {
            // clear event from bindings
            MLRuntime.MLRuntime.LanguageChanged -= this.ml_UpdateControls;
        }

        /// <summary>
        /// Each label is fetched by a numeric id from ml_string, with an English default text
        /// passed alongside.
        /// </summary>
        protected virtual void ml_UpdateControls()
        {
            this.Text = MultiLang.ml.ml_string(14, "Lorronix Report Manager");
            this.closeAdvancedButton.ShortcutText = MultiLang.ml.ml_string(17, "Close");
            this.closeAdvancedButton.Text = MultiLang.ml.ml_string(17, "Close");
            this.exitToolStripMenuItem.Text = MultiLang.ml.ml_string(19, "Exit");
            this.fileToolStripMenuItem.Text = MultiLang.ml.ml_string(18, "File");
            this.helpToolStripMenuItem.Text = MultiLang.ml.ml_string(22, "Help");
            this.advancedOptionsToolStripMenuItem.Text = MultiLang.ml.ml_string(21, "Advanced Options");
            this.viewToolStripMenuItem.Text = MultiLang.ml.ml_string(20, "View");
            this.xpOperationsTaskBarBox.Text = MultiLang.ml.ml_string(16, "Operations");
            this.xpTaskBarBoxChooseTabs.Text = MultiLang.ml.ml_string(15, "Reports");
        }



        //---------------------------------------
        //  ClassifyQuestionType(string sInputType)
        //
        // I - Irrelevant
        // R - Relevant
        // C - Comparison / Control
        // O - Other
        //---------------------------------------
        private string ClassifyQuestionType(string sInputType)
        {
            // Upper-casing makes every check case-insensitive. A null input throws here.
            sInputType = sInputType.ToUpper();
            // The order matters: "IRRELEVANT" contains "RELEVANT", so the irrelevant checks must
            // run before the relevant ones. For example, "irrelevant 2" gives "I", "DL3" gives "C"
            // through its first two letters, and "SR" gives "O".
            if (sInputType == "I") return "I";
            else if (sInputType == "IRRELEVANT") return "I";
            else if (sInputType.Contains("IRRELEVANT")) return "I";
            else if (sInputType == "R") return "R";
            else if (sInputType == "RELEVANT") return "R";
            else if (sInputType.Contains("RELEVANT")) return "R";
            else if (sInputType == "C") return "C";
            else if (sInputType == "COMPARISON") return "C";
            else if (sInputType.Contains("COMPARISON")) return "C";
            else if (sInputType == "DL") return "C";
            else if (sInputType.Length >= 2 && sInputType.Substring(0, 2).Trim().ToUpper() == "DL") return "C";
            else if (sInputType == "C") return "C";
            else if (sInputType == "CONTROL") return "C";
            else if (sInputType.Contains("CONTROL")) return "C";
            else return "O";
        }

        private void ScoringReports_Shown(object sender, System.EventArgs e)
        {
            // Errors and warnings are shown together in one message box.
            string sMsg = errorMsg + "\r\n\r\n" + warningMsg;
            if (errorMsg.Length > 0 || warningMsg.Length > 0)
            {
                System.Windows.Forms.MessageBox.Show(sMsg, MultiLang.ml.ml_string(42, "OSS 3 - Input Data Validation Results"));
            }
            // Any error text closes the form right after the message; warnings alone leave it
            // open.
            if (errorMsg.Length > 0) this.Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ScoringReports));
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.taskBarOptions = new Syncfusion.Windows.Forms.Tools.XPTaskBar();
            this.xpTaskBarBoxChooseTabs = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
            this.xpOperationsTaskBarBox = new Syncfusion.Windows.Forms.Tools.XPTaskBarBox();
            this.reportWorkbookView = new SpreadsheetGear.Windows.Forms.WorkbookView();
            this.closeAdvancedButton = new Syncfusion.Windows.Forms.Tools.XPMenus.BarItem();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.advancedOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.taskBarOptions)).BeginInit();
            this.taskBarOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.taskBarOptions, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.reportWorkbookView, 1, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // taskBarOptions
            // 
            this.taskBarOptions.BackColor = System.Drawing.Color.Transparent;
            this.taskBarOptions.Controls.Add(this.xpTaskBarBoxChooseTabs);
            this.taskBarOptions.Controls.Add(this.xpOperationsTaskBarBox);
            resources.ApplyResources(this.taskBarOptions, "taskBarOptions");
            this.taskBarOptions.Name = "taskBarOptions";
            this.taskBarOptions.ThemesEnabled = true;
            this.taskBarOptions.VerticalPadding = 7;
            // 
            // xpTaskBarBoxChooseTabs
            // 
            this.xpTaskBarBoxChooseTabs.HeaderBackColor = System.Drawing.Color.Transparent;
            this.xpTaskBarBoxChooseTabs.HeaderImageIndex = -1;
            this.xpTaskBarBoxChooseTabs.HitTaskBoxArea = false;
            this.xpTaskBarBoxChooseTabs.HotTrackColor = System.Drawing.Color.Empty;
            this.xpTaskBarBoxChooseTabs.ItemBackColor = System.Drawing.Color.Transparent;
            this.xpTaskBarBoxChooseTabs.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPTaskBarItem[] {
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items1"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items2"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items3"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items4"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items5"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items6"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items7"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpTaskBarBoxChooseTabs.Items8")))});
            resources.ApplyResources(this.xpTaskBarBoxChooseTabs, "xpTaskBarBoxChooseTabs");
            this.xpTaskBarBoxChooseTabs.Name = "xpTaskBarBoxChooseTabs";
            this.xpTaskBarBoxChooseTabs.ItemClick += new Syncfusion.Windows.Forms.Tools.XPTaskBarItemClickHandler(this.xpTaskBarBoxChooseTabs_ItemClick);
            // 
            // xpOperationsTaskBarBox
            // 
            this.xpOperationsTaskBarBox.HeaderBackColor = System.Drawing.Color.Transparent;
            this.xpOperationsTaskBarBox.HeaderImageIndex = -1;
            this.xpOperationsTaskBarBox.HitTaskBoxArea = false;
            this.xpOperationsTaskBarBox.HotTrackColor = System.Drawing.Color.Empty;
            this.xpOperationsTaskBarBox.ItemBackColor = System.Drawing.Color.Transparent;
            this.xpOperationsTaskBarBox.Items.AddRange(new Syncfusion.Windows.Forms.Tools.XPTaskBarItem[] {
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpOperationsTaskBarBox.Items"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpOperationsTaskBarBox.Items1"))),
            ((Syncfusion.Windows.Forms.Tools.XPTaskBarItem)(resources.GetObject("xpOperationsTaskBarBox.Items2")))});
            resources.ApplyResources(this.xpOperationsTaskBarBox, "xpOperationsTaskBarBox");
            this.xpOperationsTaskBarBox.Name = "xpOperationsTaskBarBox";
            this.xpOperationsTaskBarBox.ItemClick += new Syncfusion.Windows.Forms.Tools.XPTaskBarItemClickHandler(this.xpOperationsTaskBarBox_ItemClick);
            // 
            // reportWorkbookView
            // 
            this.reportWorkbookView.AllowEditCommands = true;
            this.reportWorkbookView.AllowRangeExplorer = false;
            this.reportWorkbookView.AllowShapeExplorer = false;
            this.reportWorkbookView.AllowWorkbookDesigner = false;
            this.reportWorkbookView.AllowWorkbookExplorer = false;
            resources.ApplyResources(this.reportWorkbookView, "reportWorkbookView");
            this.reportWorkbookView.Name = "reportWorkbookView";
            this.reportWorkbookView.WorkbookSetState = resources.GetString("reportWorkbookView.WorkbookSetState");
            // 
            // closeAdvancedButton
            // 
            this.closeAdvancedButton.ID = "CloseAdvanced";
            this.closeAdvancedButton.PaddingForThemesX = 0;
            this.closeAdvancedButton.PaddingForThemesY = 0;
            resources.ApplyResources(this.closeAdvancedButton, "closeAdvancedButton");
            //
            // fileToolStripMenuItem
            //
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.exitToolStripMenuItem });
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            //
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.advancedOptionsToolStripMenuItem });
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // advancedOptionsToolStripMenuItem
            //
            this.advancedOptionsToolStripMenuItem.Name = "advancedOptionsToolStripMenuItem";
            resources.ApplyResources(this.advancedOptionsToolStripMenuItem, "advancedOptionsToolStripMenuItem");
            //
            // helpToolStripMenuItem
            //
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.aboutToolStripMenuItem });
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            //
            // aboutToolStripMenuItem
            //
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            // 
            // ScoringReports
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "ScoringReports";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Form1_FormClosed);
            this.Shown += new System.EventHandler(this.ScoringReports_Shown);
            this.tableLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.taskBarOptions)).EndInit();
            this.taskBarOptions.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion


    }
}
