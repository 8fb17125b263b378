using System.Collections.Generic;
using System.Windows.Forms;
using ZalriRio;

namespace ChartViewerNET
{
    /// <summary>
    /// The "Measurements & Scoring" window (the first commit uses it but holds no such type; written for the
    /// gap): the charts to score and the scoring calipers of the shown chart with their measurements. The CSV,
    /// question-list, scoring-configuration and scoring-program steps are the viewer's own scoring-tool code of
    /// the same names. ESS worksheets and scratch pads are not kept: the first commit names no file for them.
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

        public ScoringForm(ChartViewer viewer) : base("Measurements & Scoring", 520, 320)
        {
            this.viewer = viewer;
            dgv.Columns.Add("Question", "Question");
            dgv.Columns.Add("Channel", "Channel");
            dgv.Columns.Add("Measurement", "Measurement");
            Controls.Add(dgv);
            Controls.Add(lbCharts);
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

        public void ClearAllSessionESSWorksheets() { }
        public void ClearAllSessionScratchPads() { }
        public void LoadAllSessionESSWorksheets() { }
        public void LoadAllSessionScratchPads() { }
        public void SaveAllSessionESSWorksheets() { }
        public void SaveAllSessionScratchPads() { }
    }
}
