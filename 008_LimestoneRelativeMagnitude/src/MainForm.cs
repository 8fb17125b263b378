/*
 * Loads a spreadsheet template from embedded resource bytes into a workbook view and fills its
 * Input sheet from a session XML config and up to four CSV measurement workbooks, then shows five
 * report sheets chosen by toolbar buttons or sheet tabs. The constructor reads the session folder
 * and config file name from the command line; any load failure shows a message and ends the
 * process. SetActiveSheet is the one place that changes the shown sheet and the button highlight.
 * It records the choice in _currentReport, so a click on the report already shown does nothing,
 * and raises a busy flag that makes the tab-changed handler stand aside. LoadScoringData writes to
 * whichever sheet is active, so the constructor selects the Input sheet before calling it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using System.Xml;
using System.Configuration.Assemblies;
using System.Linq;
using System.Security.Policy;
using Common;

namespace Limestone_RelativeMagnitude
{
    public partial class MainForm : Form
    {
        public string SessionFolderPath { get; set; }
        public string LTScoringConfig { get; set; }
        /// <summary>
        /// Starts at -1 and then holds the last value passed to SetActiveSheet, including 5 for the
        /// Input sheet, which matches no button.
        /// </summary>
        private int _currentReport = -1;
        /// <summary>
        /// Built once in the constructor from the folder and file name arguments.
        /// </summary>
        private string LTConfigXMLPath = "";
        IWorkbook MainWorkBook;
        /// <summary>
        /// True only while SetActiveSheet runs; workbookView1_ActiveTabChanged reads it and ignores
        /// tab changes that arrive during that time.
        /// </summary>
        bool _SetActiveSheet_Busy = false;
        /// <summary>
        /// Both fonts are derived from toolStripButton1's font, swapped onto buttons by
        /// SetActiveSheet, and disposed in Dispose.
        /// </summary>
        Font tbNormalFont = null;
        Font tbBoldFont = null;
        
        /// <summary>
        /// args[0] is the session folder and args[1] the config file name inside it; for example,
        /// "Sess" and "cfg.xml" give LTConfigXMLPath "Sess\cfg.xml".
        /// </summary>
        public MainForm(string[] args)
        {
            InitializeComponent();

            // if the user picked a folder
            if ((args.GetLength(0) > 0)
                && (args[0] != null))
            {
                SessionFolderPath = args[0];
            }
            else
            {
                MessageBox.Show(MultiLang.ml.ml_string(30, "A session path was not specified on the command line.  The program will terminate now!"), "Limestone Relative Magnitude Report Viewer");
                // Environment.Exit ends the process at once, so the code below never runs without
                // both arguments.
                Environment.Exit(-1);
            }

            if ((args.GetLength(0) > 1)
                && (args[1] != null))
            {
                LTScoringConfig = args[1];
            }
            else
            {
                MessageBox.Show(MultiLang.ml.ml_string(31, "The Scoring Configuration file was not specified!"), MultiLang.ml.ml_string(7, "Limestone Relative Magnitude Report Viewer"));
                Environment.Exit(-1);
            }

            LTConfigXMLPath = SessionFolderPath + "\\" + LTScoringConfig;

            // The view stays hidden while sheets are filled and switched, and is shown only after
            // LoadScoringData succeeds.
            workbookView1.Visible = false;

            tbNormalFont = new Font(toolStripButton1.Font, FontStyle.Regular);
            tbBoldFont = new Font(toolStripButton1.Font, FontStyle.Bold);

            MemoryStream FileData = null;

            try
            {
                FileData = new MemoryStream(global::Limestone_RelativeMagnitude.Properties.Resources.ResponseMagnitude);

                MainWorkBook = Factory.GetWorkbookSet().Workbooks.OpenFromStream(FileData);

                // Every access to the view's workbook in this form is bracketed by GetLock and
                // ReleaseLock.
                workbookView1.GetLock();
                workbookView1.ActiveWorkbook = MainWorkBook;
                workbookView1.ReleaseLock();
                // Index 5 selects the Input sheet, where LoadScoringData writes its header and
                // measurement cells.
                SetActiveSheet(5);

                if (!LoadScoringData())
                {
                    MessageBox.Show(MultiLang.ml.ml_string(32, "Error loading the LTScoringConfig file or the CSV files it specified!"), MultiLang.ml.ml_string(7, "Limestone Relative Magnitude Report Viewer"));
                    Environment.Exit(-1);
                }

                workbookView1.Visible = true;

                // This handler is removed again in MainForm_Disposed.
                MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
                Disposed += new EventHandler(MainForm_Disposed);

                FileData.Close();
            }
            catch (Exception ex)
            {
                if (FileData != null)
                {
                    FileData.Close();
                }
                MessageBox.Show(MultiLang.ml.ml_string(32, "Error loading the LTScoringConfig file or the CSV files it specified!") + "\n" + ex.Message, MultiLang.ml.ml_string(7, "Limestone Relative Magnitude Report Viewer"));
                Environment.Exit(-1);
            }
        }

        /// <summary>
        /// Resets all five report buttons to the plain font and unselected image, then shows the
        /// sheet for nButton and highlights its button. Values 0 to 4 map to Resp1, Resp2, BP, EDA
        /// and PGauge; 5 shows Input with no button highlighted. Any other value falls to the
        /// default case and shows Resp1, but _currentReport still stores the value passed, so 7
        /// shows Resp1 and records 7.
        /// </summary>
        private void SetActiveSheet(int nButton) //Ok
        {
            // Raised before the sheet changes so that workbookView1_ActiveTabChanged does not
            // start a second switch.
            _SetActiveSheet_Busy = true;

            toolStripButton1.Image = global::Limestone_RelativeMagnitude.Properties.Resources.NotSelectedItem;
            toolStripButton2.Image = global::Limestone_RelativeMagnitude.Properties.Resources.NotSelectedItem;
            toolStripButton3.Image = global::Limestone_RelativeMagnitude.Properties.Resources.NotSelectedItem;
            toolStripButton4.Image = global::Limestone_RelativeMagnitude.Properties.Resources.NotSelectedItem;
            toolStripButton6.Image = global::Limestone_RelativeMagnitude.Properties.Resources.NotSelectedItem;

            toolStripButton1.Font = tbNormalFont;
            toolStripButton2.Font = tbNormalFont;
            toolStripButton3.Font = tbNormalFont;
            toolStripButton4.Font = tbNormalFont;
            toolStripButton6.Font = tbNormalFont;

            Cursor.Current = Cursors.WaitCursor;

            workbookView1.GetLock();
            switch (nButton)
            {
                case 0:
                default:
                    workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Resp1"];
                    toolStripButton1.Font = tbBoldFont;
                    toolStripButton1.Image = global::Limestone_RelativeMagnitude.Properties.Resources.SelectedItem;
                    break;
                case 1:
                    workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Resp2"];
                    toolStripButton2.Font = tbBoldFont;
                    toolStripButton2.Image = global::Limestone_RelativeMagnitude.Properties.Resources.SelectedItem;
                    break;
                case 2:
                    workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["BP"];
                    toolStripButton3.Font = tbBoldFont;
                    toolStripButton3.Image = global::Limestone_RelativeMagnitude.Properties.Resources.SelectedItem;
                    break;
                case 3:
                    workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["EDA"];
                    toolStripButton4.Font = tbBoldFont;
                    toolStripButton4.Image = global::Limestone_RelativeMagnitude.Properties.Resources.SelectedItem;
                    break;
                case 4:
                    workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["PGauge"];
                    toolStripButton6.Font = tbBoldFont;
                    toolStripButton6.Image = global::Limestone_RelativeMagnitude.Properties.Resources.SelectedItem;
                    break;
                case 5:
                    workbookView1.ActiveWorksheet = MainWorkBook.Worksheets["Input"];
                    break;
            }

            _currentReport = nButton;

            // Applied to every sheet as it is shown, including Input.
            workbookView1.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
            workbookView1.ActiveWorksheet.WindowInfo.DisplayGridlines = false;

            workbookView1.ReleaseLock();
            Cursor.Current = Cursors.Default;
            _SetActiveSheet_Busy = false;
        }

        /// <summary>
        /// Looks at the first column of each row in the range and hides the whole worksheet row
        /// when that cell has no value. For A9:A28 with values only in A9 to A14, rows 15 to 28 are
        /// hidden.
        /// </summary>
        private void HideUnusedRows(IRange iRange) //Ok
        {
            for (int i = 0; i < iRange.RowCount; i++)
            {
                if (iRange.Rows[i, 0].Value == null)
                {
                    iRange.Rows[i, 0].EntireRow.Hidden = true;
                }
            }
        }

        /// <summary>
        /// Returns false when the config file is missing, lists no MeasurementsFile, or lists a
        /// file that does not exist; otherwise fills the Input sheet, sets chart visibility, hides
        /// Input and returns true. The header fields go to C2:C5, and each of the first four
        /// measurement files fills its own block of rows.
        /// </summary>
        private bool LoadScoringData() //Ok
        {
            bool hasEDA = false;
            bool hasCardio = false;

            XmlDocument RelMagXML = new XmlDocument();

            if (File.Exists(LTConfigXMLPath))
            {
                RelMagXML.Load(LTConfigXMLPath);

                XmlNodeList RelevantQuestions = RelMagXML.SelectNodes("//RelevantQuestion");
                XmlNodeList CSVData = RelMagXML.SelectNodes("//MeasurementsFile");
                XmlNode Examinee = RelMagXML.SelectSingleNode("//Examinee");
                XmlNode Examiner = RelMagXML.SelectSingleNode("//Examiner");
                XmlNode SessionNameNode = RelMagXML.SelectSingleNode("//SessionName");
                XmlNode ExamDate = RelMagXML.SelectSingleNode("//ExamDate");
                XmlNode QuestionSetName = RelMagXML.SelectSingleNode("//QuestionSet");
                XmlNode TestTypeNode = RelMagXML.SelectSingleNode("//TestType");
                XmlNode EDAType = RelMagXML.SelectSingleNode("//EdaType");
                XmlNode CardioType = RelMagXML.SelectSingleNode("//BPType");

                // When EdaType is "1", RAW columns fill column D instead of EDA columns; when
                // BPType is "1", CM columns fill column E instead of BP or CARDIO columns.
                hasEDA = (EDAType.InnerText == "1");
                hasCardio = (CardioType.InnerText == "1");

                if (CSVData.Count < 1)
                {
                    MessageBox.Show(MultiLang.ml.ml_string(33, "No charts were specified for viewing.  Terminating the viewer."), MultiLang.ml.ml_string(7, "Limestone Relative Magnitude Report Viewer"));
                    return false;
                }
                // More than four files only warns; every listed file is still checked and opened,
                // but data is copied from the first four only.
                if (CSVData.Count > 4)
                {
                    MessageBox.Show(MultiLang.ml.ml_string(34, "WARNING: The number of charts that were selected (") + CSVData.Count.ToString() + MultiLang.ml.ml_string(35, ") for viewing exceeds the maximum allowed.  Viewing will continue, but will be limited to the first 4 charts encountered."), MultiLang.ml.ml_string(7, "Limestone Relative Magnitude Report Viewer"));
                }

                workbookView1.GetLock();
                workbookView1.ActiveWorksheet.Cells["C2"].Value = Examinee.InnerText;
                workbookView1.ActiveWorksheet.Cells["C3"].Value = Examiner.InnerText;
                workbookView1.ActiveWorksheet.Cells["C4"].Value = ExamDate.InnerText;
                workbookView1.ActiveWorksheet.Cells["C5"].Value = SessionNameNode.InnerText;
                int count = 0;
                foreach (XmlNode node in CSVData)
                {
                    if (!File.Exists(node.InnerText))
                    {
                        return false;
                    }

                    IWorkbook scoringWorkbook = Factory.GetWorkbook(node.InnerText);
                    count++;
                    if (count <= 4)
                    {
                        // Files one to four start at offsets 8, 32, 56 and 80, so source row j+1
                        // lands on row j+rangeIndex. For the second file, j = 1 (source row 2)
                        // goes to row 33.
                        int rangeIndex = 8;
                        if (count == 2)
                        {
                            rangeIndex = 32;
                        }
                        if (count == 3)
                        {
                            rangeIndex = 56;
                        }
                        if (count == 4)
                        {
                            rangeIndex = 80;
                        }
                        // Both counts depend on text in row 1 and column A of the file's active
                        // sheet; see GetColumnCount and GetRowCount.
                        int numCols = GetColumnCount(scoringWorkbook.ActiveWorksheet.Range);
                        int numRows = GetRowCount(scoringWorkbook.ActiveWorksheet.Range);
                        for (int i = 0; i < numCols; i++)
                        {
                            // Row 1 of each column holds its type name, compared in upper case;
                            // CARDIO is treated the same as BP.
                            string chartType = scoringWorkbook.ActiveWorksheet.Cells[CNumToLetter(i) + "1"].Text;
                            chartType = chartType.ToUpper();
                            if (chartType == "CARDIO")
                            {
                                chartType = "BP";
                            }
                            // Row 1 holds the type names, so copying starts at source row 2.
                            for (int j = 1; j < numRows; j++) //start at one, 0 is label row
                            {
                                string paste = CNumToLetter(i) + (j + 1).ToString();
                                string pasteLoc = "";
                                // Types map to columns: QUESTIONS to A, RESP1 to B, RESP2 to C,
                                // EDA or RAW to D, BP or CM to E, PGRAPH to F.
                                if (chartType == "EDA" && !hasEDA)
                                {
                                    pasteLoc = "D" + (j + rangeIndex).ToString();
                                }
                                else if ((chartType == "RAW") & hasEDA)
                                {
                                    pasteLoc = "D" + (j + rangeIndex).ToString();
                                }
                                else if (chartType == "RESP1")
                                {
                                    pasteLoc = "B" + (j + rangeIndex).ToString();
                                }
                                else if (chartType == "RESP2")
                                {
                                    pasteLoc = "C" + (j + rangeIndex).ToString();
                                }
                                else if (chartType == "BP" && !hasCardio)
                                {
                                    pasteLoc = "E" + (j + rangeIndex).ToString();
                                }
                                else if ((chartType == "CM") & hasCardio)
                                {
                                    pasteLoc = "E" + (j + rangeIndex).ToString();
                                }
                                else if (chartType == "PGRAPH")
                                {
                                    pasteLoc = "F" + (j + rangeIndex).ToString();
                                }
                                else if (chartType == "QUESTIONS")
                                {
                                    pasteLoc = "A" + (j + rangeIndex).ToString();
                                }
                                // Columns whose type matches no case leave pasteLoc empty and are
                                // not copied.
                                if (pasteLoc.Length > 0)
                                {
                                    workbookView1.ActiveWorksheet.Cells[pasteLoc].Value = scoringWorkbook.ActiveWorksheet.Cells[paste].Value;
                                }
                            }
                        }
                    }
                }
                workbookView1.ReleaseLock();

                //Here is where we set the visibility of the charts
                for (int page = 0; page < 5; page++)
                {
                    // Each of the five report sheets is selected in turn so its chart shapes can
                    // be reached through ActiveWorksheet.
                    SetActiveSheet(page);
                    workbookView1.GetLock();
                    int ShapeCount = workbookView1.ActiveWorksheet.Shapes.Count;
                    for (int i = 0; i < ShapeCount; i++)
                    {
                        SpreadsheetGear.Shapes.IShape Shape = workbookView1.ActiveWorksheet.Shapes[i];
                        if (Shape.Chart != null)
                        {                            
                            // The second space-separated word of the chart title is read as a
                            // number. With two files, a title whose second word is 3 hides that
                            // chart and a title whose second word is 2 shows it.
                            if (Convert.ToInt32(Shape.Chart.ChartTitle.Text.Split(' ')[1]) <= CSVData.Count)
                            {
                                Shape.Visible = true;
                            }
                            else
                            {
                                Shape.Visible = false;
                            }
                        }
                    }
                    workbookView1.ReleaseLock();
                }
                // Returns to Input to hide its empty rows and then the sheet itself, before the
                // first report is shown.
                SetActiveSheet(5);
                workbookView1.GetLock();
                // Each range spans the 20 rows after one block offset (8, 32, 56, 80), so rows for
                // files that were never copied are hidden too.
                HideUnusedRows(workbookView1.ActiveWorksheet.Cells["A9:A28"]);
                HideUnusedRows(workbookView1.ActiveWorksheet.Cells["A33:A52"]);
                HideUnusedRows(workbookView1.ActiveWorksheet.Cells["A57:A76"]);
                HideUnusedRows(workbookView1.ActiveWorksheet.Cells["A81:A100"]);
                workbookView1.ActiveWorksheet.Visible = SheetVisibility.Hidden;
                workbookView1.ReleaseLock();

                SetActiveSheet(0);
            }
            else
            {
                return false;
            }

            return true;
        }
        
        /// <summary>
        /// Compares each sheet name exactly, case included, and stops at the first match.
        /// </summary>
        private bool WorksheetExists(IWorksheets workSheets, string sName)
        {
            foreach (IWorksheet s in workSheets)
            {
                if (s.Name == sName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns a whole-column reference, for example 2 gives "C:C".
        /// </summary>
        private string CNumToColumn(int nCol) //Ok
        {
            return CNumToLetter(nCol) + ":" + CNumToLetter(nCol);
        }

        /// <summary>
        /// Zero-based column index to letter: 0 gives "A", 25 gives "Z"; anything outside 0 to 25
        /// throws IndexOutOfRangeException.
        /// </summary>
        private string CNumToLetter(int nValue) //Ok
        {
            return "ABCDEFGHIJKLMNOPQRSTUVWXYZ"[nValue].ToString();
        }

        /// <summary>
        /// Scans the first 26 cells of row 0 and returns the index of the last non-empty one plus
        /// one, so gaps are counted. Text in A1, B1 and D1 gives 4; an empty row still gives 1.
        /// </summary>
        private int GetColumnCount(IRange cells) //Ok
        {
            int columnCount = 0;

            for (int col = 0; col < 26; col++)
            {
                if (cells[0, col].Text.Length > 0)
                {
                    columnCount = col;
                }
            }

            return columnCount + 1;
        }

        /// <summary>
        /// Same scan down column A over 50 rows. Text in A1 to A21 gives 21, so the copy loop reads
        /// source rows 2 to 21.
        /// </summary>
        private int GetRowCount(IRange cells) //Ok
        {
            int rowCount = 0;

            for (int row = 0; row < 50; row++)
            {
                if (cells[row, 0].Text.Length > 0)
                {
                    rowCount = row;
                }
            }

            return rowCount + 1;
        }

        /// <summary>
        /// Starts a separate program from the application folder with a fixed argument.
        /// </summary>
        private void toolStripButton5_Click(object sender, EventArgs e) //Ok
        {
            Process.Start(Application.StartupPath + "\\AboutPolygraphPro.exe", "-poly");
        }
        
        /// <summary>
        /// The click handlers for report buttons switch only when another report is shown, so a
        /// repeat click does not redraw the sheet.
        /// </summary>
        private void toolStripButton1_Click(object sender, EventArgs e) //Ok
        {
            if (_currentReport != 0)
            {
                SetActiveSheet(0);
            }
        }

        private void toolStripButton2_Click(object sender, EventArgs e) //Ok
        {
            if (_currentReport != 1)
            {
                SetActiveSheet(1);
            }
        }

        private void toolStripButton3_Click(object sender, EventArgs e) //Ok
        {
            if (_currentReport != 2)
            {
                SetActiveSheet(2);
            }
        }

        private void toolStripButton4_Click(object sender, EventArgs e) //Ok
        {
            if (_currentReport != 3)
            {
                SetActiveSheet(3);
            }
        }

        private void toolStripButton6_Click(object sender, EventArgs e) //Ok
        {
            if (_currentReport != 4)
            {
                SetActiveSheet(4);
            }
        }

        private void workbookView1_ActiveTabChanged(object sender, SpreadsheetGear.Windows.Forms.ActiveTabChangedEventArgs e) //Ok
        {
            // Tab index N is passed as button number N, so it selects the sheet that case N of
            // SetActiveSheet names.
            if (!_SetActiveSheet_Busy)          // if SetActiveSheet() was called, don't bother to act on this event
            {
                if (_currentReport != e.TabIndex)
                {
                    SetActiveSheet(e.TabIndex);
                }
            }
        }

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            workbookView1.GetLock();

            // Prints the sheet currently shown in the view.
            workbookView1.Print(SpreadsheetGear.Drawing.Printing.PrintWhat.ActiveSheet, true);

            workbookView1.ReleaseLock();
        }

        /// <summary>
        /// Runs on each LanguageChanged event and reloads the window title and every toolbar
        /// caption and tooltip.
        /// </summary>
        protected virtual void ml_UpdateControls()
        {
            Text = MultiLang.ml.ml_string(7, "Limestone Relative Magnitude Report Viewer");
            toolStrip1.Text = MultiLang.ml.ml_string(22, "toolStrip1");
            toolStripButton1.Text = MultiLang.ml.ml_string(8, "RESP&1");
            toolStripButton1.ToolTipText = MultiLang.ml.ml_string(9, "RESP1");
            toolStripButton2.Text = MultiLang.ml.ml_string(10, "RESP&2");
            toolStripButton2.ToolTipText = MultiLang.ml.ml_string(11, "RESP2");
            toolStripButton3.Text = MultiLang.ml.ml_string(12, "&BP");
            toolStripButton3.ToolTipText = MultiLang.ml.ml_string(13, "BP");
            toolStripButton4.Text = MultiLang.ml.ml_string(14, "&EDA");
            toolStripButton4.ToolTipText = MultiLang.ml.ml_string(15, "EDA");
            toolStripButton5.Text = MultiLang.ml.ml_string(20, "&About");
            toolStripButton5.ToolTipText = MultiLang.ml.ml_string(21, "About");
            toolStripButton6.Text = MultiLang.ml.ml_string(16, "P&Gauge");
            toolStripButton6.ToolTipText = MultiLang.ml.ml_string(17, "PGauge");
            toolStripButton7.Text = MultiLang.ml.ml_string(18, "&Print");
            toolStripButton7.ToolTipText = MultiLang.ml.ml_string(19, "Print");
        }

        public void MainForm_Disposed(object sender, EventArgs e)
        {
            // A new delegate for the same method and instance compares equal to the one added in
            // the constructor, so this removes that subscription.
            MLRuntime.MLRuntime.LanguageChanged -= new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
        }

        /// <summary>
        /// The fonts are disposed after base.Dispose and set to null, so a second call with
        /// disposing true skips them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing && tbBoldFont != null)
            {
                tbBoldFont.Dispose();
                tbBoldFont = null;
            }
            if (disposing && tbNormalFont != null)
            {
                tbNormalFont.Dispose();
                tbNormalFont = null;
            }
        }
    }
}
