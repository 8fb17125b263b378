/*
 * Connects the form's scoring panel to a MeasurementGrid of calipers (one per question and
 * channel) and mirrors their state in the two-column dgvMain grid. ConfigureScoringTool and
 * BuildDGVFromLiveData fill the controls, giving one grid row to each visible scorable channel.
 * InitializeMainDataGrid creates the caliper grid and subscribes to its accept, ignore,
 * auto-position and manual-score events. Those events and the matching context-menu handlers go
 * through SetCaliperStatus*, SetCaliperLocation* and DoManualScore, which change calipers and then
 * refresh cell values and consensus. Grid rows label Cardio as BP and Ear Raw as PLE while
 * calipers keep the chart names, so lookups translate between the two, and LastActiveQuestionTab
 * limits visibility recomputation to tab changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Classes;

using ZalriRio;

namespace ChartViewerNET
{
    public partial class ChartViewer : Form
    {
        /// <summary>
        /// Loads the scoring controls from GlobalSettings and persisted user settings, then
        /// rebuilds the channel grid and the list of charts to score. The grid is rebuilt before
        /// the chart list, and LoadChartsToScoreControl ends by rebuilding the consensus cache.
        /// </summary>
        public void ConfigureScoringTool()
        {
            cbAlgorithm.SelectedIndex = GlobalSettings.CvsScoringAlgorithm;

            // A boolean setting maps onto a two-item combo box: true selects index 1 and false
            // selects index 0.
            if (GlobalSettings.CvsEDARawMode)
            {
                cbEDAMode.SelectedIndex = 1;
            }
            else
            {
                cbEDAMode.SelectedIndex = 0;
            }

            if (GlobalSettings.CvsBPCMMode)
            {
                cbBPMode.SelectedIndex = 1;
            }
            else
            {
                cbBPMode.SelectedIndex = 0;
            }

            // Each checkbox stands for one question category and is later read back when the
            // selected question types are computed.
            cbQRelevant.Checked = Properties.Settings.Default.ScoringForm_RelevantQ;
            cbQComparison.Checked = Properties.Settings.Default.ScoringForm_ComparisonQ;
            cbQIrrelevant.Checked = Properties.Settings.Default.ScoringForm_IrrelevantQ;
            cbQOther.Checked = Properties.Settings.Default.ScoringForm_OtherQ;

            BuildDGVFromLiveData();
            LoadChartsToScoreControl();
        }

        /// <summary>
        /// Refills the test-type combo box with the choices for the named scoring method, which is
        /// matched upper-cased and trimmed, so " oss" selects the OSS list.
        /// </summary>
        public void ConfigureTestType(string sTest)
        {
            cbTestType.Items.Clear();

            // An unrecognised name matches no case and leaves the combo box empty.
            switch (sTest.ToUpper().Trim())
            {
                case "OSS":
                    cbTestType.Items.Add("Event Specific (ZCT)");
                    cbTestType.Items.Add("Multi-facet (MGQT)");
                    cbTestType.Items.Add("Mixed Issues (Screening)");
                    cbTestType.Items.Add("Single Issue (Screening)");
                    cbTestType.Items.Add("Event Specific DLC (ZCT)");
                    cbTestType.Items.Add("Multi-facet DLC (MGQT)");
                    cbTestType.Items.Add("Mixed-issues DLC (Screening)");
                    cbTestType.Items.Add("Single issue DLC (Screening)");
                    cbTestType.Items.Add("DLST");
                    cbTestType.Items.Add("SPOT");
                    cbTestType.Items.Add("CIT");
                    cbTestType.Items.Add("Relevant-Irrelevant");
                    break;
                case "SOLREREX":
                    cbTestType.Items.Add("SOLREREX2Q");
                    cbTestType.Items.Add("SOLREREX3Q");
                    cbTestType.Items.Add("SOLREREX4Q");
                    cbTestType.Items.Add("SOLREREX3Q-NOEDR");
                    cbTestType.Items.Add("ASITAFMGQT");
                    cbTestType.Items.Add("ASITPOT");
                    break;
                case "LT RELATIVE MAGNITUDE":
                    cbTestType.Items.Add("Default");
                    break;
            }

            // The first entry is selected only when the list is non-empty; an empty list keeps
            // whatever SelectedIndex the cleared control reports.
            if (cbTestType.Items.Count > 0)
            {
                cbTestType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns the text of every checked item in list order. Because LoadChartsToScoreControl
        /// adds upper-cased tab texts, the names returned are upper case.
        /// </summary>
        public List<string> GetChartsToScore()
        {
            List<string> ChartList = new List<string>();

            foreach (ListViewItem lvi in lvChartsToScore.Items)
            {
                if (lvi.Checked)
                {
                    ChartList.Add(lvi.Text);
                }
            }

            return ChartList;
        }

        /// <summary>
        /// Rebuilds the chart checklist from the chart tabs, omitting tabs marked for exclusion,
        /// and then rebuilds the consensus cache so it matches the new list.
        /// </summary>
        public void LoadChartsToScoreControl()
        {
            // Must run first: the exclusion lookup below is keyed by the upper-cased tab text and
            // has to hold an entry for every tab.
            GetExclusionStatusForTabs();

            lvChartsToScore.Items.Clear();

            foreach (TabPage tp in tcChartSelect.TabPages)
            {
                // Both the lookup key and the item added are upper-cased, so the names that
                // GetChartsToScore returns match the exclusion keys.
                if (ExcludeFromScoringList[tp.Text.ToUpper()] == false)
                {
                    lvChartsToScore.Items.Add(tp.Text.ToUpper());
                }
            }

            this.RebuildConsensusCache();
        }

        /// <summary>
        /// Creates a new MeasurementGrid for the current chart and subscribes this form to all of
        /// its events. Nothing is done while the scoring group box is hidden, so m_MeasurementGrid
        /// can stay null and later methods check for that.
        /// </summary>
        void InitializeMainDataGrid()
        {
            if (gbScoringAlgorithm.Visible == false) return;

            // The current cursor is saved so it can be put back once the grid has been built.
            System.Windows.Forms.Cursor cCur = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            m_MeasurementGrid = new MeasurementGrid(singleChartDialog, GlobalSettings);
            // Calipers start hidden; ShowHideSelectedQuestionTypes makes visible only those for
            // the active tab and the selected question types.
            m_MeasurementGrid.HideCalipers();
            // A MeasurementsUpdated event refreshes the Value column from the calipers.
            m_MeasurementGrid.MeasurementsUpdated += new EventHandler(m_MeasurementGrid_MeasurementsUpdated);

            // Each action comes in three scopes: plain for one caliper, EQ for every channel of
            // the question and EC for every question of the channel.
            m_MeasurementGrid.acceptItemEvent += new EventHandler(m_MeasurementGrid_acceptItemEvent);
            m_MeasurementGrid.acceptEQItemEvent += new EventHandler(m_MeasurementGrid_acceptEQItemEvent);
            m_MeasurementGrid.acceptECItemEvent += new EventHandler(m_MeasurementGrid_acceptECItemEvent);

            m_MeasurementGrid.ignoreItemEvent += new EventHandler(m_MeasurementGrid_ignoreItemEvent);
            m_MeasurementGrid.ignoreEQItemEvent += new EventHandler(m_MeasurementGrid_ignoreEQItemEvent);
            m_MeasurementGrid.ignoreECItemEvent += new EventHandler(m_MeasurementGrid_ignoreECItemEvent);

            m_MeasurementGrid.autoPositionItemEvent += new EventHandler(m_MeasurementGrid_autoPositionItemEvent);
            m_MeasurementGrid.autoPositionEQItemEvent += new EventHandler(m_MeasurementGrid_autoPositionEQItemEvent);
            m_MeasurementGrid.autoPositionECItemEvent += new EventHandler(m_MeasurementGrid_autoPositionECItemEvent);

            m_MeasurementGrid.manualScoreItemEvent += new EventHandler(m_MeasurementGrid_manualScoreItemEvent);

            System.Windows.Forms.Cursor.Current = cCur;

            // Clearing the cached tab forces the next ShowHideSelectedQuestionTypes call to
            // recompute visibility for the new caliper grid.
            LastActiveQuestionTab = null;
        }

        void m_MeasurementGrid_MeasurementsUpdated(object sender, EventArgs e)
        {
            UpdateDGVMeasurementsFromLiveData();
        }

        /// <summary>
        /// Returns the dgvMain row index whose column-0 label matches the channel, or -1 if none
        /// does. Chart names are first mapped to grid labels, so "Cardio" looks for "BP" and "Ear
        /// Raw" looks for "PLE".
        /// </summary>
        public int GetGridRow(string Channel)
        {
            switch (Channel.ToUpper())
            {
                case "EAR RAW":
                    Channel = "PLE";
                    break;
                case "CARDIO":
                    Channel = "BP";
                    break;
            }

            for (int i = 0; i < dgvMain.Rows.Count; i++)
            {
                // The comparison ignores case and surrounding spaces, and the first matching row
                // wins.
                if (Channel.ToUpper().Trim() == dgvMain.Rows[i].Cells[0].Value.ToString().ToUpper().Trim())
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Sets the status of the one caliper on the currently selected question tab whose channel
        /// matches, then recalculates its measurement. The grid labels BP and PLE are turned back
        /// into the caliper names Cardio and Ear Raw.
        /// </summary>
        public void SetCellStatus(string ChName, Color Status)
        {
            string sQ = QuestionTabs.SelectedTabText;

            string Channel = ChName.ToUpper();
            switch (Channel)
            {
                case "BP":
                    ChName = "Cardio";
                    break;
                case "PLE":
                    ChName = "Ear Raw";
                    break;
            }

            foreach (MeasurementCaliper c in m_MeasurementGrid.Calipers)
            {
                // Both comparisons are exact and case-sensitive; only the BP and PLE labels are
                // translated, so any other name has to match the caliper's own spelling.
                if (c.GetQuestionLabel() == sQ && c.GetChannelName() == ChName)
                {
                    c.SetStatus(Status);
                    c.UpdateMeasurement();
                    // Stops at the first match, so at most one caliper changes.
                    return;
                }
            }
        }
     
        /// <summary>
        /// Clears the grid selection, rewrites the Value column from the calipers and then
        /// recomputes the workspace consensus. Values are refreshed before the consensus, and the
        /// row and column arguments are not read in this body.
        /// </summary>
        public void SelectCellUpdateProgramState(int RowIndex, int ColumnIndex)
        {
            dgvMain.ClearSelection();

            UpdateDGVMeasurementsFromLiveData();

            UpdateWorkspaceConsensus();
        }

        /// <summary>
        /// Applies a status to the one caliper for its channel on the selected tab. Returns without
        /// any change if that channel has no grid row.
        /// </summary>
        public void SetCaliperStatus(MeasurementCaliper cal, Color Status)
        {
            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();

            // Column 1 is the Value column built by BuildDGVFromLiveData.
            int ColIndex = 1;
            int RowIndex = GetGridRow(Channel);
            if (ColIndex < 0 || RowIndex < 0) return;

            SetCellStatus(Channel, Status);

            SelectCellUpdateProgramState(RowIndex, ColIndex);
        }

        /// <summary>
        /// Applies a status to every grid channel on the selected question tab, using the caliper's
        /// channel only to check that it has a grid row.
        /// </summary>
        public void SetCaliperStatusQuestion(MeasurementCaliper cal, Color Status)
        {
            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();

            int ColIndex = 1; // Value
            int RowIndex = GetGridRow(Channel);
            if (ColIndex < 0 || RowIndex < 0) return;

            // Each row label goes through SetCellStatus, which maps BP and PLE back to caliper
            // names and scopes the change to QuestionTabs.SelectedTabText.
            for (int i = 0; i < dgvMain.Rows.Count; i++)
            {
                SetCellStatus(dgvMain.Rows[i].Cells[0].Value.ToString(), Status);
            }

            SelectCellUpdateProgramState(RowIndex, ColIndex);
        }

        /// <summary>
        /// Applies a status to the caliper's channel on every question. The status is set before
        /// the row check, so a channel with no grid row is still changed but the grid and consensus
        /// are not refreshed.
        /// </summary>
        public void SetCaliperStatusChannel(MeasurementCaliper cal, Color Status)
        {
            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();

            SetChannelStatus(Channel, Status);

            int ColIndex = 1;
            int RowIndex = GetGridRow(Channel);
            if (ColIndex < 0 || RowIndex < 0) return;
           
            SelectCellUpdateProgramState(RowIndex, ColIndex);
        }

        /// <summary>
        /// Sets the status of every caliper on the given channel across all questions. It maps the
        /// BP and PLE labels as SetCellStatus does, but does not call UpdateMeasurement on each
        /// caliper.
        /// </summary>
        public void SetChannelStatus(string ChName, Color Status)
        {
            string Channel = ChName.ToUpper();
            switch (Channel)
            {
                case "BP":
                    ChName = "Cardio";
                    break;
                case "PLE":
                    ChName = "Ear Raw";
                    break;
            }

            foreach (MeasurementCaliper c in m_MeasurementGrid.Calipers)
            {
                if (c.GetChannelName() == ChName)
                {
                    c.SetStatus(Status);
                }
            }
        }

        /// <summary>
        /// Moves the caliper for one question and channel back to its default position; a grid
        /// label such as "PLE" is mapped to "Ear Raw" before the search, and only the first match
        /// is moved.
        /// </summary>
        public void ResetCellToDefaultLocation(string QLabel, string ChName)
        {
            string Channel = ChName.ToUpper();
            switch (Channel)
            {
                case "BP":
                    ChName = "Cardio";
                    break;
                case "PLE":
                    ChName = "Ear Raw";
                    break;
            }

            foreach (MeasurementCaliper c in m_MeasurementGrid.Calipers)
            {
                if (c.GetQuestionLabel() == QLabel && c.GetChannelName() == ChName)
                {
                    c.SetCaliperPosition();
                    return;
                }
            }
        }

        /// <summary>
        /// Resets every caliper whose channel equals the given caliper's channel. No BP/PLE mapping
        /// is needed because the name comes straight from a caliper.
        /// </summary>
        public void ResetCaliperDefaultLocationChannel(MeasurementCaliper cal)
        {
            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();

            foreach (MeasurementCaliper c in m_MeasurementGrid.Calipers)
            {
                if (c.GetChannelName() == Channel)
                {
                    c.SetCaliperPosition();
                }
            }
        }

        /// <summary>
        /// Resets one caliper to its default position and refreshes the grid, unless its channel
        /// has no grid row.
        /// </summary>
        public void SetCaliperLocation(MeasurementCaliper cal)
        {
            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();

            int ColIndex = 1;
            int RowIndex = GetGridRow(Channel);
            if (ColIndex < 0 || RowIndex < 0) return;

            ResetCellToDefaultLocation(QLabel, Channel);


            SelectCellUpdateProgramState(RowIndex, ColIndex);
        }

        /// <summary>
        /// Resets the calipers of every grid channel for the caliper's own question label, then
        /// refreshes the grid once.
        /// </summary>
        public void SetCaliperLocationQuestion(MeasurementCaliper cal)
        {
            string QLabel = cal.GetQuestionLabel();

            int ColIndex = 1; // Value
            int RowIndex = GetGridRow(cal.GetChannelName());
            if (ColIndex < 0 || RowIndex < 0) return;

            for (int i = 0; i < dgvMain.Rows.Count; i++)
            {
                // Grid labels are passed as they are; ResetCellToDefaultLocation maps BP and PLE
                // to the caliper channel names.
                string Channel = dgvMain.Rows[i].Cells[0].Value.ToString();
                ResetCellToDefaultLocation(QLabel, Channel);
            }
    
            SelectCellUpdateProgramState(RowIndex, ColIndex);
        }

        /// <summary>
        /// Resets the channel on every question before the row check, so the positions change even
        /// when the grid is not refreshed.
        /// </summary>
        public void SetCaliperLocationChannel(MeasurementCaliper cal)
        {
            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();
           
            ResetCaliperDefaultLocationChannel(cal);

            int ColIndex = 1;
            int RowIndex = GetGridRow(Channel);
            if (ColIndex < 0 || RowIndex < 0) return;

            SelectCellUpdateProgramState(RowIndex, ColIndex);
        }

        /// <summary>
        /// The caliper raising the event is the sender; the as-cast gives null for any other sender
        /// type.
        /// </summary>
        void m_MeasurementGrid_manualScoreItemEvent(object sender, EventArgs e)
        {
            DoManualScore(sender as MeasurementCaliper);
        }

        /// <summary>
        /// Opens the CellArtifact editor for one caliper, filled according to its status, so a
        /// manual score can be entered. Only one edit runs at a time: if the editor is already
        /// visible the call does nothing.
        /// </summary>
        public void DoManualScore(MeasurementCaliper cal)
        {
            if (CellArtifact.Visible == true)
            {
                return;
            }

            string QLabel = cal.GetQuestionLabel();
            string Channel = cal.GetChannelName();

            int ColIndex = 1; // Value
            int RowIndex = GetGridRow(Channel);

            // The grid is refreshed before the editor is filled, so the displayed values match the
            // caliper state being edited.
            SelectCellUpdateProgramState(RowIndex, ColIndex);

            // The editor records which cell, question and channel it edits so the entered score
            // can be tied back to this caliper.
            CellArtifact.RowNum = RowIndex;
            CellArtifact.ColNum = ColIndex;
            CellArtifact.QuestionLabel = QLabel;
            CellArtifact.ChannelName = Channel;

            Color C = cal.GetStatus();

            // An accepted or unaccepted caliper has no artifact, so the adjusted value is the raw
            // measurement; for example 3.256 becomes ActualMeasurement "3.26" and
            // AdjustedMeasurement 3.256.
            if (C == MeasurementCaliper.CALIPER_MODE_ACCEPTED || C == MeasurementCaliper.CALIPER_MODE_UNACCEPTED)
            {
                CellArtifact.ArtifactReason = "None";
                CellArtifact.AdjustedMeasurement = cal.m_Measurement;
                CellArtifact.ActualMeasurement = cal.m_Measurement.ToString("F2");
            }
            else if (C == MeasurementCaliper.CALIPER_MODE_IGNORE)
            {
                // An ignored cell reads measurement\reason as the grid and the CSV show it (its
                // caliper text keeps no reason). For example, "3.25\None" gives ActualMeasurement
                // "3.25" and ArtifactReason "None".
                string[] T = (cal.GetMeasurement().ToString("F2") + "\\None").Split('\\');
                CellArtifact.ArtifactReason = T[1].Trim();
                CellArtifact.ActualMeasurement = T[0].Trim();
                // An ignored cell contributes no adjusted score, so the editor starts from zero.
                CellArtifact.AdjustedMeasurement = 0.0;
            }
            else if (C == MeasurementCaliper.CALIPER_MODE_MANUAL)
            {
                // A manually scored caliper's text is split on backslashes into actual, reason and
                // adjusted value; for example "3.25\Reason\1.50" gives "3.25", "Reason" and 1.5.
                // The text must have at least three parts, and the last must parse as a number in
                // the current culture.
                string[] T = cal.GetText().Split('\\');
                CellArtifact.ArtifactReason = T[1].Trim();
                CellArtifact.ActualMeasurement = T[0].Trim();
                CellArtifact.AdjustedMeasurement = Convert.ToDouble(T[2].Trim());
            }

            // Showing the editor is the last step, and it also guards later calls through the
            // check at the top.
            CellArtifact.Visible = true;
        }

        /// <summary>
        /// Each auto-position, ignore and accept event forwards its sender to the matching scope:
        /// EC for the whole channel, EQ for the whole question, plain for the single caliper.
        /// </summary>
        void m_MeasurementGrid_autoPositionECItemEvent(object sender, EventArgs e)
        {
            SetCaliperLocationChannel(sender as MeasurementCaliper);
        }

        void m_MeasurementGrid_autoPositionEQItemEvent(object sender, EventArgs e)
        {
            SetCaliperLocationQuestion(sender as MeasurementCaliper);
        }

        void m_MeasurementGrid_autoPositionItemEvent(object sender, EventArgs e)
        {
            SetCaliperLocation(sender as MeasurementCaliper);
        }

        void m_MeasurementGrid_ignoreECItemEvent(object sender, EventArgs e)
        {
            SetCaliperStatusChannel(sender as MeasurementCaliper, MeasurementCaliper.CALIPER_MODE_IGNORE);
        }

        void m_MeasurementGrid_ignoreEQItemEvent(object sender, EventArgs e)
        {
            SetCaliperStatusQuestion(sender as MeasurementCaliper, MeasurementCaliper.CALIPER_MODE_IGNORE);
        }

        void m_MeasurementGrid_ignoreItemEvent(object sender, EventArgs e)
        {
            SetCaliperStatus(sender as MeasurementCaliper, MeasurementCaliper.CALIPER_MODE_IGNORE);
        }

        void m_MeasurementGrid_acceptECItemEvent(object sender, EventArgs e)
        {
            SetCaliperStatusChannel(sender as MeasurementCaliper, MeasurementCaliper.CALIPER_MODE_ACCEPTED);
        }

        void m_MeasurementGrid_acceptEQItemEvent(object sender, EventArgs e)
        {
            SetCaliperStatusQuestion(sender as MeasurementCaliper, MeasurementCaliper.CALIPER_MODE_ACCEPTED);
        }

        void m_MeasurementGrid_acceptItemEvent(object sender, EventArgs e)
        {
            SetCaliperStatus(sender as MeasurementCaliper, MeasurementCaliper.CALIPER_MODE_ACCEPTED);
        }

        /// <summary>
        /// Returns the caliper for a question and channel, or null before InitializeMainDataGrid
        /// has built the grid. FindCaliper takes the channel first and the question second.
        /// </summary>
        public MeasurementCaliper GetMeasurementCaliper(string QLabel, string Channel)
        {
            if (m_MeasurementGrid == null) return null;
            return m_MeasurementGrid.FindCaliper(Channel, QLabel);
        }

        /// <summary>
        /// Every context-menu handler below uses the same steps: take the row of the first selected
        /// cell, use the selected tab as the question, map the grid label back to the caliper
        /// channel name and look up the caliper. With no selection or no caliper, nothing happens.
        /// </summary>
        private void acceptToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            // Only the first selected cell counts; the grid column chosen does not matter because
            // the row alone identifies the channel.
            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();

            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);

            if (c == null) return;

            SetCaliperStatus(c, MeasurementCaliper.CALIPER_MODE_ACCEPTED);
        }

        /// <summary>
        /// Accepts every channel of the selected question, starting from the caliper under the
        /// selected row.
        /// </summary>
        private void acceptEntireQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();

            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }
            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);

            if (c == null) return;

            SetCaliperStatusQuestion(c, MeasurementCaliper.CALIPER_MODE_ACCEPTED);
        }

        /// <summary>
        /// Accepts the selected row's channel on every question.
        /// </summary>
        private void acceptEntireChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();

            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            SetCaliperStatusChannel(c, MeasurementCaliper.CALIPER_MODE_ACCEPTED);
        }

        /// <summary>
        /// Marks only the selected caliper as ignored, which displays its value with a backslash
        /// and "None" on a blue cell.
        /// </summary>
        private void ignoreToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            SetCaliperStatus(c, MeasurementCaliper.CALIPER_MODE_IGNORE);
        }

        /// <summary>
        /// Ignores every channel of the selected question.
        /// </summary>
        private void ignoreEntireQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            SetCaliperStatusQuestion(c, MeasurementCaliper.CALIPER_MODE_IGNORE);
        }

        /// <summary>
        /// Ignores the selected row's channel on every question.
        /// </summary>
        private void ignoreEntireChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            SetCaliperStatusChannel(c, MeasurementCaliper.CALIPER_MODE_IGNORE);
        }

        /// <summary>
        /// Moves the selected caliper back to its default position and refreshes the grid.
        /// </summary>
        private void autoPositionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            SetCaliperLocation(c);
        }

        /// <summary>
        /// Resets every channel of the selected question to its default position.
        /// </summary>
        private void autoPositionEntireQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            SetCaliperLocationQuestion(c);
        }

        /// <summary>
        /// Resets the channel on every question by calling ResetCaliperDefaultLocationChannel
        /// directly; SelectCellUpdateProgramState is not called from this handler.
        /// </summary>
        private void autoPositionEntireChannelToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            ResetCaliperDefaultLocationChannel(c);
        }

        /// <summary>
        /// Opens the manual-score editor for the selected caliper; DoManualScore ignores the
        /// request while an edit is already open.
        /// </summary>
        private void aSSIGNMANUALSCOREToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (dgvMain.SelectedCells.Count == 0)
            {
                return;
            }

            int RowIndex = dgvMain.SelectedCells[0].RowIndex;
            string QLabel = QuestionTabs.SelectedTabText;
            string Channel = dgvMain.Rows[RowIndex].Cells[0].Value.ToString();
            switch (Channel.ToUpper())
            {
                case "BP":
                    Channel = "Cardio";
                    break;
                case "PLE":
                    Channel = "Ear Raw";
                    break;
            }

            MeasurementCaliper c = GetMeasurementCaliper(QLabel, Channel);
            if (c == null) return;

            DoManualScore(c);
        }

        /// <summary>
        /// Adds a visible column sized to its content and returns nothing; BuildDGVFromLiveData
        /// then overrides the Value column to fill the remaining width.
        /// </summary>
        private void AddDGVColumn(DataGridView dgv, string ColumnName, string TitleText)
        {
            int ColIndex = dgv.Columns.Add(ColumnName, TitleText);

            dgv.Columns[ColIndex].Visible = true;
            dgv.Columns[ColIndex].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        }

        /// <summary>
        /// Decides whether a chart channel gets a grid row by looking up its per-channel setting.
        /// The name is matched trimmed and upper-cased, and any name not listed returns false, so
        /// an unknown channel never appears in the grid.
        /// </summary>
        public bool IsScoreableChannel(string Channel)
        {
            switch (Channel.Trim().ToUpper())
            {
                case "EDA":
                    return GlobalSettings.CvEDASubmitScore;
                case "EDA RAW":
                    return GlobalSettings.CvEDARawSubmitScore;
                case "CARDIO":
                    return GlobalSettings.CvBPSubmitScore;
                case "RESP1":
                    return GlobalSettings.CvResp1SubmitScore;
                case "RESP2":
                    return GlobalSettings.CvResp2SubmitScore;
                case "EAR RAW":
                    return GlobalSettings.CvEarRawSubmitScore;
                case "PGRAPH":
                    return GlobalSettings.CvPGaugeSubmitScore;
                case "TEMP":
                    return GlobalSettings.CvTemperatureSubmitScore;
                case "CM":
                    return GlobalSettings.CvCMSubmitScore;
                case "AUX 1":
                    return GlobalSettings.CvAux1SubmitScore;
                case "AUX 2":
                    return GlobalSettings.CvAux2SubmitScore;
                case "O2":
                    return GlobalSettings.CvO2SubmitScore;
                case "MMS IN 1":
                    return GlobalSettings.CvMMS1SubmitScore;
                case "MMS IN 2":
                    return GlobalSettings.CvMMS2SubmitScore;
                case "MMS IN 3":
                    return GlobalSettings.CvMMS3SubmitScore;
                case "MMS IN 4":
                    return GlobalSettings.CvMMS4SubmitScore;
                case "MMS IN 5":
                    return GlobalSettings.CvMMS5SubmitScore;
                case "MMS COMBINED":
                    return GlobalSettings.CvMMSCombinedSubmitScore;
                case "POSTTESTHRV":
                    return GlobalSettings.CvHRVSubmitScore;
                case "POSTTESTVMR":
                    return GlobalSettings.CvVMRSubmitScore;
                case "POSTTESTRE1":
                    return GlobalSettings.CvRE1SubmitScore;
                case "POSTTESTRE2":
                    return GlobalSettings.CvRE2SubmitScore;
                case "PUPIL":
                    return GlobalSettings.CvPupilSubmitScore;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Rebuilds dgvMain with one Channel/Value row for each visible chart channel that
        /// IsScoreableChannel accepts, in chart order. The first pass counts the rows so they can
        /// be added in one call; the second pass fills the labels with the same filter, so the row
        /// index never passes the count.
        /// </summary>
        public void BuildDGVFromLiveData()
        {
            dgvMain.SuspendLayout();
            dgvMain.Columns.Clear();
            dgvMain.Rows.Clear();

            AddDGVColumn(dgvMain, "Channel", "Channel");
            AddDGVColumn(dgvMain, "Value", "Value");

            dgvMain.Columns[0].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            dgvMain.Columns[1].AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;

            int NumRows = 0;

            // First I need to create enough rows...         
            for (int i = 0; i < singleChartDialog.Chart.Channels.Count; i++)
            {
                if (singleChartDialog.Chart.Channels[i].Visible == false) continue;

                if (IsScoreableChannel(singleChartDialog.Chart.Channels[i].Name))
                {
                    NumRows++;
                }
            }

            // With no scorable channels the grid is left with its two columns and no rows.
            if (NumRows > 0) dgvMain.Rows.Add(NumRows);
            else return; // don't add any rows if there's no channels

            int RowIndex = 0;

            for (int i = 0; i < singleChartDialog.Chart.Channels.Count; i++)
            {
                if (singleChartDialog.Chart.Channels[i].Visible == false) continue;

                if (IsScoreableChannel(singleChartDialog.Chart.Channels[i].Name))
                {
                    string ChName = singleChartDialog.Chart.Channels[i].Name;
                    // This placeholder is always replaced by one of the switch branches below.
                    string Channel = "XXX";

                    // Grid labels shorten Cardio to BP and Ear Raw to PLE; every lookup back to a
                    // caliper reverses this mapping.
                    switch (ChName.ToUpper().Trim())
                    {
                        case "CARDIO":
                            Channel = "BP";
                            break;
                        case "EAR RAW":
                            Channel = "PLE";
                            break;
                        default:
                            Channel = ChName;
                            break;
                    }

                    dgvMain.Rows[RowIndex++].Cells[0].Value = Channel;
                }
            }

            RowIndex = 0;

            for (; RowIndex < dgvMain.Rows.Count; RowIndex++)
            {
                // Rows alternate band colours, so even rows (0, 2, 4) use ColorBand and odd rows
                // use DarkBand.
                if (RowIndex % 2 == 0)
                {
                    dgvMain.Rows[RowIndex].DefaultCellStyle.BackColor = ColorBand;
                }
                else
                {
                    dgvMain.Rows[RowIndex].DefaultCellStyle.BackColor = DarkBand;
                }

                dgvMain.Rows[RowIndex].DefaultCellStyle.SelectionBackColor = Color.LightGreen;

                // Keeping the normal fore colour on selection means only the background turns
                // light green.
                dgvMain.Rows[RowIndex].DefaultCellStyle.SelectionForeColor = dgvMain.ForeColor;

            }

            dgvMain.ResumeLayout();
        }
        /// <summary>
        /// Hides all calipers and shows only those of the selected question tab whose question type
        /// is among the selected types. It skips the work when the scoring group is hidden, the
        /// grid is not built or the tab has not changed since the last call.
        /// </summary>
        public void ShowHideSelectedQuestionTypes()
        {
            if(gbScoringAlgorithm.Visible==false)
            {
                return;
            }
            
            if (m_MeasurementGrid == null) return;

            string QLabel = QuestionTabs.SelectedTabText;

            if (QLabel == null) return;
            // LastActiveQuestionTab caches the tab last handled; callers set it to null to force a
            // rerun.
            if (QLabel == LastActiveQuestionTab) return;

            LastActiveQuestionTab = QLabel;

            m_MeasurementGrid.HideCalipers();

            string QString = GetSelectedQuestionTypes();

            for (int i = 0; i < dgvMain.Rows.Count; i++)
            {
                string ch = dgvMain.Rows[i].Cells[0].Value.ToString();

                switch (ch.ToUpper())
                {
                    case "BP":
                        ch = "Cardio";
                        break;
                    case "PLE":
                        ch = "Ear Raw";
                        break;
                }

                // Only calipers for channels that have a grid row are considered, so channels not
                // in the grid stay hidden.
                MeasurementCaliper c = m_MeasurementGrid.FindCaliper(ch, QLabel);

                if (c != null)
                {
                    // Only the first character of the caliper's question type is tested, so a type
                    // beginning with 'C' is shown exactly when the selected-types string contains
                    // 'C'.
                    if (QString.Contains(c.GetQuestionType()[0]))
                    {
                        c.SetVisible(true);
                    }
                }
            }
        }

        /// <summary>
        /// Recalculates every caliper, forces visibility to be recomputed and then rewrites the
        /// grid values, in that order so the displayed values come from fresh measurements.
        /// </summary>
        public void ForceUpdateDGVMeasurementsFromLiveData()
        {
            if (m_MeasurementGrid != null)
            {
                m_MeasurementGrid.Recalculate();
            }
            
            LastActiveQuestionTab = null;
            ShowHideSelectedQuestionTypes();

            UpdateDGVMeasurementsFromLiveData();
        }

        /// <summary>
        /// Rewrites the Value column for the selected question from the calipers and colours each
        /// cell by caliper status. It does nothing when the scoring group is hidden, the grid is
        /// not built or no tab is selected.
        /// </summary>
        public void UpdateDGVMeasurementsFromLiveData()
        {
            if (gbScoringAlgorithm.Visible == false)
            {
                return;
            }
            
            if (m_MeasurementGrid == null) return;

            string QLabel = QuestionTabs.SelectedTabText;
            
            if (QLabel == null || QLabel.Length == 0) return;

            string QString = GetSelectedQuestionTypes();

            for (int i = 0; i < dgvMain.Rows.Count; i++)
            {
                string ch = dgvMain.Rows[i].Cells[0].Value.ToString();

                switch (ch.ToUpper())
                {
                    case "BP":
                        ch = "Cardio";
                        break;
                    case "PLE":
                        ch = "Ear Raw";
                        break;
                }

                MeasurementCaliper c = m_MeasurementGrid.FindCaliper(ch, QLabel);

                if (c != null)
                {

                    // Here the whole question-type string is tested against the selected types; a
                    // caliper that is not selected gets an empty cell in the row's plain colours.
                    if (QString.Contains(c.GetQuestionType()) == false)
                    {
                        dgvMain.Rows[i].Cells[1].Value = "";
                        dgvMain.Rows[i].Cells[1].Style.BackColor = dgvMain.Rows[i].Cells[0].Style.BackColor;
                        dgvMain.Rows[i].Cells[1].Style.ForeColor = Color.Black;
                    }
                    else if (c.GetStatus() == MeasurementCaliper.CALIPER_MODE_MANUAL)
                    {
                        // A manual score shows the stored manual value as white on red.
                        dgvMain.Rows[i].Cells[1].Value = c.m_ManualMeasurement;
                        dgvMain.Rows[i].Cells[1].Style.ForeColor = Color.White;
                        dgvMain.Rows[i].Cells[1].Style.BackColor = Color.Red;
                    }
                    else if (c.GetStatus() == MeasurementCaliper.CALIPER_MODE_IGNORE)
                    {
                        // An ignored caliper shows its measurement with a "\None" suffix, white on
                        // blue; DoManualScore splits this form on the backslash.
                        dgvMain.Rows[i].Cells[1].Value = c.GetMeasurement().ToString("F2") + "\\None";
                        dgvMain.Rows[i].Cells[1].Style.ForeColor = Color.White;
                        dgvMain.Rows[i].Cells[1].Style.BackColor = Color.Blue;
                    }
                    else
                    {
                        // Other statuses show the measurement to two decimals, so 1.5 appears as
                        // "1.50", and the status colour itself is the text colour.
                        dgvMain.Rows[i].Cells[1].Value = c.GetMeasurement().ToString("F2");
                        dgvMain.Rows[i].Cells[1].Style.BackColor = dgvMain.Rows[i].Cells[0].Style.BackColor;
                        dgvMain.Rows[i].Cells[1].Style.ForeColor = c.GetStatus();
                    }
                }
            }

            // Invalidating repaints the grid so the style changes appear immediately.
            dgvMain.Invalidate();
        }


        /// <summary>
        /// Moves a control's left edge by Pos while keeping its right edge fixed. For example Left
        /// 10 and width 100 with Pos 20 gives Left 30 and width 80, so the right edge stays at 110;
        /// a negative Pos widens the control to the left.
        /// </summary>
        public void SetLeftPositionRelative(Control con, int Pos)
        {
            int NewWidth = (con.Right - con.Left) - Pos;

            con.Left = con.Left + Pos;
            con.Width = NewWidth;
        }
    }
}
