using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using ZalriRio;

namespace ChartViewerNET
{
    /// <summary>
    /// The "Measurements & Scoring" window: the charts to score and the scoring calipers of the shown
    /// chart with their measurements. The CSV,
    /// question-list, scoring-configuration and scoring-program steps are the viewer's own scoring-tool code of
    /// the same names. Below them, per exam of the session (the n-th exam, n from 0), an ESS worksheet with its
    /// test type, kept as <S>\Documents\ESSQ_<nnn>.xml (the workspace ESSReport reads) and a scratch pad kept as
    /// <S>\Documents\ScoreSheet_<nnn>.xls (as the session report reads them), each a ZalriRio ESSWorksheet page.
    /// </summary>
    public class ScoringForm : ToolWindow
    {
        public string SessionFolder = "", SessionName = "", Examiner = "", Examinee = "", ExamDate = "", ExamFileText = "", ActiveChart = "";
        private readonly ChartViewer viewer;
        private MeasurementGrid grid;
        private readonly CheckedListBox lbCharts = new CheckedListBox { Dock = DockStyle.Left, Width = 110, CheckOnClick = true };
        private readonly DataGridView dgv = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly TabControl tcSheets = new TabControl { Dock = DockStyle.Bottom, Height = 420 };
        private readonly List<ESSWorksheet> essWorksheets = new List<ESSWorksheet>(), scratchPads = new List<ESSWorksheet>();

        public ScoringForm(ChartViewer viewer) : base("Measurements & Scoring", 640, 720)
        {
            this.viewer = viewer;
            dgv.Columns.Add("Question", "Question");
            dgv.Columns.Add("Channel", "Channel");
            dgv.Columns.Add("Measurement", "Measurement");
            Controls.Add(dgv);
            Controls.Add(lbCharts);
            ToolStrip ts = new ToolStrip { Dock = DockStyle.Bottom, GripStyle = ToolStripGripStyle.Hidden };
            ts.Items.Add("Print Worksheet", null, (s, e) => { if (tcSheets.SelectedTab is ESSWorksheet w) w.Print(); });
            Controls.Add(tcSheets);
            Controls.Add(ts);
        }

        public void ChartList_Add(string Chart) { lbCharts.Items.Add(Chart, true); }
        public void ClearChartList() { lbCharts.Items.Clear(); }

        public List<string> GetChartsToScore()
        {
            List<string> charts = new List<string>();
            foreach (object o in lbCharts.CheckedItems) charts.Add(o.ToString());
            return charts;
        }

        public void InitializeMeasurementGrid()
        {
            if (grid != null) grid.CleanupOnExit();
            viewer.m_MeasurementGrid = grid = new MeasurementGrid(viewer.singleChartDialog, viewer.GlobalSettings);
        }

        public void RefreshMeasurements()
        {
            dgv.Rows.Clear();
            if (grid == null) return;
            grid.Recalculate();
            foreach (MeasurementCaliper c in grid.Calipers)
                if (c.GetVisible()) dgv.Rows.Add(c.GetQuestionLabel(), c.GetChannelName(), c.GetText());
        }

        public void SyncCaliperVisibilityToPreferences()
        {
            if (grid == null) return;
            grid.ShowHideScorableQuestionTypes(viewer.GetSelectedQuestionTypes());
            RefreshMeasurements();
        }

        public void ShowHideSelectedQuestionTypes() { SyncCaliperVisibilityToPreferences(); }
        public void HideMeasurementGrid() { if (grid != null) grid.HideCalipers(); }
        public void AcceptALL() { if (grid != null) { grid.AcceptAllCalipers(); RefreshMeasurements(); } }
        public void SyncALL() { if (Visible) SyncCaliperVisibilityToPreferences(); }
        public void UpdateWorkspaceConsensus() { if (Visible) RefreshMeasurements(); }
        public void CleanupOnExit() { if (grid != null) grid.CleanupOnExit(); }

        public void CreateCSVFile(string Chart) { viewer.CreateCSVFile(Chart); }
        public void UpdateCSVFile() { viewer.UpdateCSVFile(); }
        public bool BuildExamCSVFileList() { return viewer.BuildExamCSVFileList(); }
        public void GenerateRelevantQuestionsFromSelectedExams() { viewer.GenerateRelevantQuestionsFromSelectedExams(); }
        public void GenerateComparisonQuestionsFromSelectedExams() { viewer.GenerateComparisonQuestionsFromSelectedExams(); }
        public void GenerateLTScoringConfig(bool ManualReview) { viewer.GenerateLTScoringConfig(ManualReview); }
        public void InvokeScoringProgram() { viewer.InvokeScoringProgram(); }

        /// <summary>What was typed is saved first, so hiding the window or opening another session keeps it.</summary>
        public void ClearAllSessionESSWorksheets() { SaveAllSessionESSWorksheets(); Clear(essWorksheets); }
        public void ClearAllSessionScratchPads() { SaveAllSessionScratchPads(); Clear(scratchPads); }

        private void Clear(List<ESSWorksheet> sheets)
        {
            foreach (ESSWorksheet w in sheets) { tcSheets.TabPages.Remove(w); w.Dispose(); }
            sheets.Clear();
        }

        /// <summary>The session's exams as the chart tabs name them ("E1" of "E1/C2"), in the tabs' order.</summary>
        private List<string> SessionExams()
        {
            List<string> exams = new List<string>();
            if (SessionFolder == "") return exams;
            foreach (TabPage tp in viewer.tcChartSelect.TabPages)
            {
                string exam = tp.Text.Split('/')[0];
                if (!exams.Contains(exam)) exams.Add(exam);
            }
            return exams;
        }

        private string DocumentFile(string prefix, int exam, string extension)
        {
            return SessionFolder + "\\Documents\\" + prefix + exam.ToString("000") + extension;
        }

        /// <summary>The test types the worksheet's columns and ESSReport's report sheets are chosen by.</summary>
        private static readonly object[] TestTypes =
        {
            "2Q Event Specific", "3Q Event Specific", "2Q Multitests", "3Q Multitests", "4Q Multitests",
            "ESSM - 2Q Diagnostic", "ESSM - 3Q Diagnostic", "ESSM - 4Q Diagnostic",
            "ESSM - 2Q Multi-issue", "ESSM - 3Q Multi-issue", "ESSM - 4Q Multi-issue"
        };

        /// <summary>A missing workspace file leaves the worksheet's empty template.</summary>
        public void LoadAllSessionESSWorksheets()
        {
            List<string> exams = SessionExams();
            for (int i = 0; i < exams.Count; i++)
            {
                ESSWorksheet w = new ESSWorksheet { Text = "ESS Worksheet " + exams[i], Tag = DocumentFile("ESSQ_", i, ".xml") };
                w.LoadSpreadsheet();
                if (File.Exists((string)w.Tag)) w.LoadESSWorkspace((string)w.Tag);
                w.SynchronizeColumnCount();
                ToolStripComboBox cbTestType = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 180 };
                cbTestType.Items.AddRange(TestTypes);
                cbTestType.SelectedItem = w.Workspace.testtype;
                cbTestType.SelectedIndexChanged += (s, e) => { w.Workspace.testtype = (string)cbTestType.SelectedItem; w.SynchronizeColumnCount(); };
                ToolStrip tsTestType = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden };
                tsTestType.Items.Add(new ToolStripLabel("Test type:"));
                tsTestType.Items.Add(cbTestType);
                w.Controls.Add(tsTestType);
                essWorksheets.Add(w);
                tcSheets.TabPages.Add(w);
            }
        }

        public void LoadAllSessionScratchPads()
        {
            List<string> exams = SessionExams();
            for (int i = 0; i < exams.Count; i++)
            {
                ESSWorksheet w = new ESSWorksheet { Text = "Scratch Pad " + exams[i], Tag = DocumentFile("ScoreSheet_", i, ".xls") };
                w.LoadScratchPad((string)w.Tag);
                scratchPads.Add(w);
                tcSheets.TabPages.Add(w);
            }
        }

        /// <summary>Each page is saved to the file it was loaded from, in the session it was loaded for.</summary>
        public void SaveAllSessionESSWorksheets()
        {
            foreach (ESSWorksheet w in essWorksheets) w.SaveESSWorkspace(InDocuments(w));
        }

        public void SaveAllSessionScratchPads()
        {
            foreach (ESSWorksheet w in scratchPads) w.SaveScratchPad(InDocuments(w));
        }

        /// <summary>The page's file, its Documents folder made first.</summary>
        private static string InDocuments(ESSWorksheet w)
        {
            string file = (string)w.Tag;
            Directory.CreateDirectory(file.Remove(file.LastIndexOf('\\')));
            return file;
        }
    }
}
