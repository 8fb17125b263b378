/*
 * Drives the scoring panel of the chart viewer form: it tracks which measurement calipers have
 * been accepted, writes or deletes per-chart measurement CSV files in the session folder, and
 * decides when scoring may start. Each chart is named by tab or list text such as "E1/C2", which
 * maps to "E1_C2_Measurements.csv" for measurements and to an "_E…C….ltc"/".ltcX" chart file for
 * question text and saved acceptance state. ReviewedConsensusCache holds a Y/N status per chart;
 * UpdateWorkspaceConsensus refreshes the active chart's entry from live calipers and then enables
 * the Score button only when every checked chart is "Y". Checkbox and timer handlers re-filter by
 * question type and recompute this state, and scoring reads the question lists before launching
 * the external scoring program.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using ZalriRio;
using SpreadsheetGear;
using MultiLang;

namespace ChartViewerNET
{
	public partial class ChartViewer : System.Windows.Forms.Form
	{
        public void SetLeftPositionRightFixed(Control con,int Pos)
        {
            // Width is taken before Left moves, because setting Left shifts Right; e.g. Right 300
            // and Pos 100 give Width 200, so the right edge stays at 300.
            int Width = con.Right - Pos;
            con.Left = Pos;
            con.Width = Width;
        }

        public void SetLeftPosition(Control con,int Pos)
        {
            // Pos is an offset added to the current Left, not an absolute position.
            con.Left = con.Left + Pos;
        }

        private void cbAlgorithm_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // The selected item's text configures the test type, while the settings store the
            // index, so the list order must stay stable between runs.
            ConfigureTestType(this.cbAlgorithm.SelectedItem.ToString());
            GlobalSettings.CvsScoringAlgorithm = cbAlgorithm.SelectedIndex;
        }

        private void cbEDAMode_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Only index 1 turns raw mode on; any other index, including -1 for no selection,
            // turns it off.
            GlobalSettings.CvsEDARawMode = (cbEDAMode.SelectedIndex == 1);
        }

        private void cbQRelevant_CheckedChanged(object sender, EventArgs e)
        {
            // Saved at once so the filter survives a restart, then the visible question types and
            // the grid are refreshed to match.
            ChartViewerNET.Properties.Settings.Default.ScoringForm_RelevantQ = this.cbQRelevant.Checked;
            ChartViewerNET.Properties.Settings.Default.Save();
            ShowHideSelectedQuestionTypes();
            ForceUpdateDGVMeasurementsFromLiveData();
        }
        private void cbQComparison_CheckedChanged(object sender, EventArgs e)
        {
            // Same persist, filter and refresh sequence as the relevant-question checkbox.
            ChartViewerNET.Properties.Settings.Default.ScoringForm_ComparisonQ = this.cbQComparison.Checked;
            ChartViewerNET.Properties.Settings.Default.Save();
            ShowHideSelectedQuestionTypes();
            ForceUpdateDGVMeasurementsFromLiveData();
        }

        private void cbQIrrelevant_CheckedChanged(object sender, EventArgs e)
        {
            // Same persist, filter and refresh sequence as the relevant-question checkbox.
            ChartViewerNET.Properties.Settings.Default.ScoringForm_IrrelevantQ = this.cbQIrrelevant.Checked;
            ChartViewerNET.Properties.Settings.Default.Save();
            ShowHideSelectedQuestionTypes();
            ForceUpdateDGVMeasurementsFromLiveData();
        }

        private void cbQOther_CheckedChanged(object sender, EventArgs e)
        {
            // Same persist, filter and refresh sequence as the relevant-question checkbox.
            ChartViewerNET.Properties.Settings.Default.ScoringForm_OtherQ = this.cbQOther.Checked;
            ChartViewerNET.Properties.Settings.Default.Save();
            ShowHideSelectedQuestionTypes();
            ForceUpdateDGVMeasurementsFromLiveData();
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            ResetCurrentMeasurements();
        }

        public void ResetCurrentMeasurements()
        {
            // Each caliper returns to its default position and the unaccepted state before the CSV
            // is removed, so no accepted reading remains on screen or on disk.
            foreach (MeasurementCaliper caliper in m_MeasurementGrid.Calipers)
            {
                caliper.SetCaliperPosition();
                caliper.SetStatus(MeasurementCaliper.CALIPER_MODE_UNACCEPTED);
                caliper.UpdateMeasurement();
            }

            // Deleting the active chart's CSV makes IsAllMeasurementsAccepted(string) report this
            // chart as not reviewed until it is accepted again.
            RemoveCSVFile();
            InitializeMainDataGrid();
            m_MeasurementGrid.ResetAllCalipers();
            // The recalculation is deferred to the one-shot timer, so several resets in a row lead
            // to a single grid and consensus refresh.
            TriggerScoringToolRecalculateOneShot();
        }

        public void RemoveCSVFile()
        {
            // With no tab selected there is no chart name to build a file name from.
            if(tcChartSelect.SelectedTab == null)
            {
                return;
            }

            string ActiveTab = tcChartSelect.SelectedTab.Text.Trim();
            string CSVFileName = BuildCSVFileNameFromTabText(ActiveTab);

            if(File.Exists(CSVFileName) == false)
            {
                return;
            }

            // The delete is written to the session log, and logging is started before the delete
            // and stopped after it.
            SessionLogManager.CSessionLogManager SessionLog = new SessionLogManager.CSessionLogManager();
            SessionLog.StartSessionLogging(SessionFolder);
            SessionLog.LogMessage(SessionFolder, "Remove CSV file: " + CSVFileName);

            File.Delete(CSVFileName);
            SessionLog.StopSessionLogging(SessionFolder);
        }


		public string BuildCSVFileNameFromTabText(string TabText)
		{
			// A slash cannot appear in a file name, so "E1/C2" becomes
			// SessionFolder\E1_C2_Measurements.csv.
			TabText = TabText.Replace("/", "_");
			string Filename = this.SessionFolder + "\\" + TabText + "_Measurements.csv";
			return Filename;
		}

		private void btnAcceptAll_Click(object sender, System.EventArgs e)
		{
			AcceptAll();
		}

        private void AcceptAll()
        {
            if (m_MeasurementGrid != null)
            {
                m_MeasurementGrid.AcceptAllCalipers();
            }

            // Consensus is only tracked while the scoring algorithm group is shown.
            if (gbScoringAlgorithm.Visible)
            {
                UpdateWorkspaceConsensus();
            }

            if (tcChartSelect.SelectedTab == null)
            {
                return;
            }

            string ActiveTab = tcChartSelect.SelectedTab.Text;
            ActiveTab = ActiveTab.Trim();
            string CsvFileName = BuildCSVFileNameFromTabText(ActiveTab);
            // Writing the CSV records the accepted measurements; the file's existence is what
            // marks a chart as reviewed for checks on other tabs.
            BuildCSVFile(CsvFileName);
        }

        private void btnClearALL_Click(object sender, System.EventArgs e)
        {
            ClearALL();
            // Lets pending window messages, such as repaints after the reset, run before the
            // handler returns.
            Application.DoEvents();
        }

		private void btnAutoscore_Click(object sender, System.EventArgs e)
		{
            // The autoscore state machine is reset first so a new run does not continue from an
            // earlier one.
            ResetAutoscoreStateMachine();
            AutoScoreSelectedChartsScoringTool();
		}

		public void ClearALL()
		{
            // With no session loaded, the file search would have no folder.
            if(SessionFolder.Length == 0)
            {
                return;
            }

            // The pattern matches the per-chart files built as "E…_C…_Measurements.csv".
            string[] Files = Directory.GetFiles(SessionFolder, "E*C*.csv");
            foreach(string File1 in Files)
            {
                // A three-letter extension in a Directory.GetFiles pattern also matches longer
                // extensions such as ".csvx", so only names that really end in .CSV are deleted.
                if(!File1.ToUpper().EndsWith(".CSV"))
                {
                    continue;
                }

                if(File.Exists(File1))
                {
                    File.Delete(File1);
                }
            }

            ResetCurrentMeasurements();
            // The consensus is recomputed after the reset so the Score button turns red.
            UpdateWorkspaceConsensus();
        }

		public bool ReviewStatusConsensus()
		{
            // An empty cache, for example before RebuildConsensusCache runs, never allows scoring.
            if(ReviewedConsensusCache.Count == 0)
            {
                return false;
            }

            if (this.lvChartsToScore.Items.Count == 0)
            {
                return false;
            }
            bool AtLeastOneChartChecked = false;
            foreach (object item in lvChartsToScore.Items)
            {
                ListViewItem LV1 = item as ListViewItem;
                if (LV1 == null)
                {
                    continue;
                }

                if (LV1.Checked)
                {
                    AtLeastOneChartChecked = true;
                    // A checked chart blocks scoring only if its cache entry says "N"; a checked
                    // chart with no entry does not block.
                    foreach (ReviewedStatusEntry Entry1 in ReviewedConsensusCache)
                    {
                        if ((LV1.Text == Entry1.ChartName) && (Entry1.Status == "N"))
                        {
                            return false;
                        }
                    }
                }
            }

            // True only if at least one chart is checked and none of the checked charts is marked
            // "N".
            return AtLeastOneChartChecked;
        }


        public void UpdateWorkspaceConsensus()
        {
            // Live caliper state stands for the active tab, because its latest changes may not yet
            // be saved to file.
            bool CurrentChartSelectedSequenceIsAllChartsAccepted = IsAllMeasurementsAccepted();

            string ActiveTab = (tcChartSelect.SelectedTab == null) ? "" : tcChartSelect.SelectedTab.Text;
            ActiveTab = ActiveTab.Trim();

            foreach (ReviewedStatusEntry Entry1 in ReviewedConsensusCache)
            {
                // Only the first entry whose name matches the trimmed tab text is updated.
                if(Entry1.ChartName == ActiveTab)
                {
                    Entry1.Status = CurrentChartSelectedSequenceIsAllChartsAccepted ? "Y" : "N";
                    break;
                }
            }

            btnScore.Enabled = ReviewStatusConsensus();
            if (btnScore.Enabled)
            {
                btnScore.BackColor = Color.LightGreen;
            }
            else
            {
                btnScore.BackColor = Color.Red;
            }
            // Accept All stays usable while any counted caliper is still unaccepted or none is
            // counted.
            btnAcceptAll.Enabled = (IsAllMeasurementsAccepted() == false);
        }

        public void RebuildConsensusCache()
        {
            // The cache is rebuilt from scratch, one entry per list item in list order, each read
            // from disk or live state.
            ReviewedConsensusCache.Clear();
            foreach (object item in lvChartsToScore.Items)
            {
                ListViewItem LV1 = item as ListViewItem;
                string chartName = LV1.Text;
                bool ChartsSequentiallyAccepted = IsAllMeasurementsAccepted(chartName);

                ReviewedStatusEntry Entry1 = new ReviewedStatusEntry();
                Entry1.ChartName = chartName;
                Entry1.Status = ChartsSequentiallyAccepted ? "Y" : "N";
                ReviewedConsensusCache.Add(Entry1);
            }
        }


        public bool IsAllMeasurementsAccepted(String ChartName)
        {
            string ExamStr;
            string QuestionStr;
            // ChartName must have a part before and after a slash, e.g. "E1/C2"; each part's first
            // letter is dropped further down.
            string[] Parts = ChartName.Split('/');

            ExamStr = Parts[0];
            QuestionStr = Parts[1];

            string CSVFilename = SessionFolder + "\\" + Parts[0] +
                "_" + Parts[1] + "_Measurements.csv";

            // A chart with no measurements CSV has never been accepted, so it counts as not
            // reviewed.
            if (File.Exists(CSVFilename) == false)
            {
                return false;
            }

            string ActiveTab = (tcChartSelect.SelectedTab == null) ? "" : tcChartSelect.SelectedTab.Text;
            ActiveTab = ActiveTab.Trim();

            // For the active tab the live calipers are used instead of the saved chart file.
            if((ActiveTab != null) && (ChartName == ActiveTab))
            {
                return IsAllMeasurementsAccepted();
            }

            // For "E1/C2" the strings "1" and "2" are passed to Pad000 to build the chart file
            // name SessionName_E…C….ltcX.
            string Em1 = Pad000(ExamStr.Substring(1));
            string Ch1 = Pad000(QuestionStr.Substring(1));

            string ChartFileName = SessionFolder + "\\" + SessionName +
                "_E" + Em1 + "C" + Ch1 + ".ltcX";

            if (File.Exists(ChartFileName) == false)
            {
                return false;
            }

            bool AllMeasurementsAccepted = true;
            bool AllMeasurementsAcceptedFound = false;
            Common.CTextFileRead FileObj = new Common.CTextFileRead(ChartFileName);
            while (FileObj.Eof() == false)
            {
                string strLine = FileObj.ReadLine();
                // Reading stops at the first line holding the acceptance key.
                if (strLine.IndexOf("AllMeasurementsAccepted=") >= 0)
                {
                    // The key is 24 characters long, so index 24 is the first character after "="
                    // when the key starts the line; only 'N' means not accepted.
                    if(strLine[24] == 'N')
                    {
                        AllMeasurementsAccepted = false;
                    }

                    AllMeasurementsAcceptedFound = true;
                    break;
                }
            }
            FileObj.Close();

            // A chart file without the key counts as not accepted.
            if (AllMeasurementsAcceptedFound)
            {
                return AllMeasurementsAccepted;
            }
            else
            {
                return false;
            }
        }

        public bool IsAllMeasurementsAccepted()
        {
            if (m_MeasurementGrid == null)
            {
                return false;
            }

            bool SomeVisible = false;
            // A caliper counts only if its channel is scoreable, the channel is visible on the
            // chart and its question type letter is in GetSelectedQuestionTypes.
            foreach (MeasurementCaliper Caliper in m_MeasurementGrid.Calipers)
            {
                string ChannelName = Caliper.GetChannelName();
                if (IsScoreableChannel(ChannelName) == false)
                {
                    continue;
                }

                string QuestionType = m_MeasurementGrid.GetQuestionType(Caliper.GetQuestionLabel());
                if (singleChartDialog.Chart.Channels[ChannelName].Visible == true)
                {
                    // string.Contains returns true for an empty string, so a caliper whose
                    // question type is empty is always counted.
                    if (GetSelectedQuestionTypes().Contains(QuestionType))
                    {
                        if (Caliper.GetStatus() == MeasurementCaliper.CALIPER_MODE_UNACCEPTED)
                        {
                            return false;
                        }
                    }
                }

                if (singleChartDialog.Chart.Channels[ChannelName].Visible == true)
                {
                    if (GetSelectedQuestionTypes().Contains(QuestionType))
                    {
                        SomeVisible = true;
                    }
                }
            }

            // Returns false when no caliper was counted, so an empty or fully filtered grid never
            // reads as all accepted.
            return SomeVisible;
        }

        // Original IsAllMeasurementsAccepted function on which TR and RC graphs were based.
        public bool IsAllMeasurementsAccepted_Original()
		{
			// Acceptance is read here from the fill colour of rectangle annotations instead of
			// from caliper objects.
			bool SomeVisible = false;
			bool IsAllAccepted = true;

			foreach(PlotAnnotationBase Ann in singleChartDialog.Chart.Annotations)
			{
				// The exact type is compared, so classes derived from the rectangle annotation are
				// skipped.
				if(Ann.GetType() == typeof(Iocomp.Classes.PlotAnnotationRectangle))
				{
					Iocomp.Classes.PlotAnnotationRectangle MeasurementBlock = Ann as Iocomp.Classes.PlotAnnotationRectangle;

					string ChannelName = MeasurementBlock.YAxisName.Trim();
					if(singleChartDialog.Chart.Channels[ChannelName].Visible == true)
					{
						SomeVisible = true;
						// Alpha is forced to 255 so a translucent fill still matches the opaque
						// unaccepted colour.
						Color FillColor = Color.FromArgb(255, MeasurementBlock.Fill.Brush.SolidColor);
						if(FillColor == MeasurementCaliper.CALIPER_MODE_UNACCEPTED)
						{
							IsAllAccepted = false;
							break;
						}
					}

				}
			}

			return IsAllAccepted && SomeVisible;
		}


        private void btnScore_Click(object sender, System.EventArgs e)
        {
            // The active chart's measurements are saved first so that the exam CSV list built next
            // includes them.
            UpdateCSVFile();

            // A false result means some selected chart is not ready, and scoring is not started.
            if (BuildExamCSVFileList())
            {
                GenerateRelevantQuestionsFromSelectedExams();
                GenerateComparisonQuestionsFromSelectedExams();

				// The question lists must be built before the config is generated and the scoring
				// program is started.
				GenerateLTScoringConfig(true);
                InvokeScoringProgram();
            }
            else
            {
                string s1 = ml.ml_string(187, "One or more of the charts selected for scoring have not been reviewed.  " +
                    "Please review them before continuing.");
                string s2 = ml.ml_string(188, "CHART MEASUREMENTS NEED REVIEWING");
                MessageBox.Show(s1, s2);
            }
        }

        public void GenerateRelevantQuestionsFromSelectedExams()
        {
            // The list is rebuilt from all checked charts each time, so unchecked charts drop out.
            this.RelevantQuestions.Clear();
            foreach (object item in lvChartsToScore.Items)
            {
                ListViewItem LV1 = item as ListViewItem;
                if (LV1 == null)
                {
                    continue;
                }

                if (LV1.Checked == false)
                {
                    continue;
                }

                string[] Parts = LV1.Text.Split('/');
                // The leading letter is dropped, so "E1/C2" gives 1 and 2; Convert.ToInt32 throws
                // if what remains is not a number.
                Parts[0] = Parts[0].Substring(1);
                Parts[1] = Parts[1].Substring(1);

                string Exam = Pad000(Convert.ToInt32(Parts[0]));
                string Question = Pad000(Convert.ToInt32(Parts[1]));

                string ActiveEtcFilename = SessionFolder + "\\" + SessionName +
                    "_E" + Exam + "C" + Question + ".ltc";

                // Charts whose .ltc file is missing are skipped silently.
                if (File.Exists(ActiveEtcFilename) == false)
                {
                    continue;
                }

                string QuestionText = "";
                string AppraisalText = "";
                int RelevantQuestionFoundDummy = 0;
                // Only QuestionText is used; the other out values are written into shared
                // variables and then ignored.
                singleChartDialog.GetChartVitalStatistics(ActiveEtcFilename,
                    out QuestionText, out AppraisalText,
                    out RelevantQuestionFoundDummy,
                    out RelevantQuestionFoundDummy,
                    out AppraisalText, out AppraisalText, out AppraisalText, out AppraisalText, out AppraisalText,
                    out AppraisalText, out AppraisalText, out AppraisalText);

                QuestionText = QuestionText.Replace("\r", "");
                QuestionText = QuestionText.Replace("\n", "");

                // Question text is a list of "label|text" entries separated by '~'; entries
                // without a '|' are skipped.
                string[] QuestionEntries = QuestionText.Split('~');
                foreach(string Entry in QuestionEntries)
                {
                    string[] QParts = Entry.Split('|');
                    if(QParts.Length < 2)
                    {
                        continue;
                    }

                    string StrippedQLabel = QParts[0].Trim().ToUpper();
                    // Leading characters are stripped while IsSpaceOrNum reports true, always
                    // leaving at least one character, so the type letter follows any prefix.
                    while (StrippedQLabel.Length > 1)
                    {
                        if (IsSpaceOrNum(StrippedQLabel) == false)
                        {
                            break;
                        }

                        StrippedQLabel = StrippedQLabel.Substring(1);
                    }

                    if(StrippedQLabel.Length == 0)
                    {
                        Debug.Assert(false);
                        continue;
                    }

                    // A stripped label starting with R marks a relevant question.
                    if (StrippedQLabel[0] == 'R')
                    {
                        RelevantQuestionEntry REntry = new RelevantQuestionEntry();
                        REntry.Label = QParts[0].Trim();
                        REntry.QuestionText = QParts[1].Trim();

                        // Questions are unique by text: if two charts share a question, the first
                        // label found is kept.
                        bool FoundDuplicateQuestionText = false;
                        foreach (RelevantQuestionEntry REE in this.RelevantQuestions)
                        {
                            if (REE.QuestionText == REntry.QuestionText)
                            {
                                FoundDuplicateQuestionText = true;
                            }
                        }

                        if (!FoundDuplicateQuestionText)
                        {
                            this.RelevantQuestions.Add(REntry);
                        }
                    }
                }
            }
        }

        public void GenerateComparisonQuestionsFromSelectedExams()
        {
            // Same parsing as the relevant-question list, but it keeps labels whose stripped form
            // starts with C.
            this.ComparisonQuestions.Clear();
            foreach (object item in lvChartsToScore.Items)
            {
                ListViewItem LV1 = item as ListViewItem;
                if (LV1 == null)
                {
                    continue;
                }

                if (LV1.Checked == false)
                {
                    continue;
                }

                string[] Parts = LV1.Text.Split('/');
                Parts[0] = Parts[0].Substring(1);
                Parts[1] = Parts[1].Substring(1);

                string Exam = Pad000(Convert.ToInt32(Parts[0]));
                string Question = Pad000(Convert.ToInt32(Parts[1]));

                string ActiveEtcFilename = SessionFolder + "\\" + SessionName +
                    "_E" + Exam + "C" + Question + ".ltc";

                if (File.Exists(ActiveEtcFilename) == false)
                {
                    continue;
                }

                string QuestionText = "";
                string AppraisalText = "";
                int SignificantFirstDummy = 0;
                singleChartDialog.GetChartVitalStatistics(ActiveEtcFilename,
                    out QuestionText, out AppraisalText,
                    out SignificantFirstDummy, out SignificantFirstDummy,
                    out AppraisalText, out AppraisalText, out AppraisalText, out AppraisalText, out AppraisalText,
					out AppraisalText, out AppraisalText, out AppraisalText);

                QuestionText = QuestionText.Replace("\r", "");
                QuestionText = QuestionText.Replace("\n", "");

                string[] QuestionEntries = QuestionText.Split('~');
                foreach (string Entry in QuestionEntries)
                {
                    string[] QParts = Entry.Split('|');
                    if (QParts.Length < 2)
                    {
                        continue;
                    }

                    string StrippedQLabel = QParts[0].Trim().ToUpper();
                    while (StrippedQLabel.Length > 1)
                    {
                        if (IsSpaceOrNum(StrippedQLabel) == false)
                        {
                            break;
                        }

                        StrippedQLabel = StrippedQLabel.Substring(1);
                    }

                    if (StrippedQLabel.Length == 0)
                    {
                        Debug.Assert(false);
                        continue;
                    }

                    if (StrippedQLabel[0] == 'C')
                    {
                        ComparisonQuestionEntry CEntry = new ComparisonQuestionEntry();
                        CEntry.Label = QParts[0].Trim();
                        CEntry.QuestionText = QParts[1].Trim();

                        // Unique by text; the first label found for a given text is kept.
                        bool FoundDuplicateQuestionText = false;
                        foreach (ComparisonQuestionEntry CCE in this.ComparisonQuestions)
                        {
                            if (CCE.QuestionText == CEntry.QuestionText)
                            {
                                FoundDuplicateQuestionText = true;
                            }
                        }

                        if (!FoundDuplicateQuestionText)
                        {
                            this.ComparisonQuestions.Add(CEntry);
                        }
                    }
                }
            }
        }
        
        public string GetSelectedQuestionTypes()
        {
            // Letters are added in the fixed order R, C, I, O, e.g. "RC" when only relevant and
            // comparison are ticked; an empty string means no type is selected.
            string Sequence = "";
            if(cbQRelevant.Checked)
            {
                Sequence += "R";
            }

            if(cbQComparison.Checked)
            {
                Sequence += "C";
            }
            
            if(cbQIrrelevant.Checked)
            {
                Sequence += "I";
            }

            if (cbQOther.Checked)
            {
                Sequence += "O";
            }

            return Sequence;

        }

        private void OnScoringToolUpdateTimer(object sender, EventArgs e)
        {
            // The timer is stopped first so this handler runs once per start.
            ScoringToolUpdateTimer.Enabled = false;
            btnAcceptAll.Enabled = (IsAllMeasurementsAccepted() == false);
            // Clearing the last active question tab before ShowHideSelectedQuestionTypes runs.
            this.LastActiveQuestionTab = null;
            ShowHideSelectedQuestionTypes();
            // Restores the normal cursor once the deferred update has finished.
            Cursor.Current = Cursors.Default;
        }

        private void TriggerScoringToolRecalculateOneShot()
        {
            // Stopping before starting resets the interval, so calls made in quick succession
            // collapse into one tick.
            ScoringToolRecalculateTimer.Stop();
            ScoringToolRecalculateTimer.Enabled = true;
            ScoringToolRecalculateTimer.Start();
        }

        private void ScoringToolRecalculateTimer_Tick(object sender, EventArgs e)
        {
            // Disabled at once so the tick fires only once per trigger.
            ScoringToolRecalculateTimer.Enabled = false;

            if (gbScoringAlgorithm.Visible)
            {
                ShowHideSelectedQuestionTypes();
                UpdateDGVMeasurementsFromLiveData();
                UpdateWorkspaceConsensus();
            }
        }

        private void dgvContextMenu_Opening(object sender, CancelEventArgs e)
        {
            // With no selected cell the menu would have nothing to act on, so it is not opened.
            if(dgvMain.SelectedCells.Count == 0)
            {
                e.Cancel = true;
            }
        }

        private void OnExcursionUpdateTimer(object sender, EventArgs e)
        {
            // One-shot: the timer is disabled before the excursion readings are updated.
            this.ExcursionUpdateTimer.Enabled = false;
            UpdateChartRespirationExcursionReadingsOnTimer();
        }

        private void btnCenterALL_Click(object sender, EventArgs e)
        {
            CenterALLTraces();
        }

        private void cbBPMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only index 1 turns on the BP CM mode flag.
            GlobalSettings.CvsBPCMMode = (cbBPMode.SelectedIndex == 1);
        }

        private void selectExamineePhotoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (this.ExamineeImageSelector.Visible == true)
            {
                // Only one image selector session may be open at a time.
                return; //Ensure only one of these item active
            }

            if ((SessionFolder.Length == 0) || (Directory.Exists(SessionFolder) == false))
            {
                return; //No session has been loaded
            }

            // The Biometrics subfolder of the session folder is passed on, with a separator added
            // if the folder lacks a trailing backslash.
            string BiometricsSessionFolder = SessionFolder;
            if (BiometricsSessionFolder.EndsWith("\\") == false)
            {
                BiometricsSessionFolder += "\\";
            }
            BiometricsSessionFolder += "Biometrics";

            this.ExamineeImageSelector.Initialize(BiometricsSessionFolder);
        }

        private bool IsLTCaseSubmitInstalled()
        {
            // Installed means both the folder under the 32-bit Program Files folder and the
            // executable inside it exist.
            string BaseFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Northwind Instruments Ltd\\LTCaseManager";

            if (Directory.Exists(BaseFolder) == false)
            {
                return false;
            }

            if (File.Exists(BaseFolder + "\\LTCaseSubmit.exe") == false)
            {
                return false;
            }

            return true;
        }

        private void tsbLTCaseSubmit_Click(object sender, EventArgs e)
        {
            string BaseFolder = System.Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + "\\Northwind Instruments Ltd\\LTCaseManager";

            string ltCaseSubmit = BaseFolder + "\\LTCaseSubmit.exe";
            if (File.Exists(ltCaseSubmit) == false)
            {
                MessageBox.Show("The executable was not found at: " + ltCaseSubmit, "LT Case Submit Error");
                return;
            }

            // The session name is the argument the tool needs, so nothing is launched without a
            // loaded chart.
            if (SessionName.Trim().Length == 0)
            {
                MessageBox.Show("Undefined session name.  Please load a chart first.", "LT Case Submit Error");
                return;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo(ltCaseSubmit);
            startInfo.WorkingDirectory = BaseFolder;
            // Double quotes are removed from the session name so it stays one quoted argument;
            // e.g. My"Session becomes POLY "MySession".
            startInfo.Arguments = "POLY \"" + SessionName.Replace("\"", "") + "\"";
            // The process is started without waiting for it to exit.
            System.Diagnostics.Process.Start(startInfo);
        }

        private void OnGazeButtonPressed(object sender, EventArgs e)
        {
            // The quadrant is read again in MarkGazeOnChart, so the logged value and the label may
            // differ if it changes in between.
            Debug.WriteLine("Gaze: " + this.gazeMeter.GetQuadrant());
            MarkGazeOnChart();
        }

        private void MarkGazeOnChart()
        {
            // The marker is placed at the data cursor's time, labelled with the current gaze
            // quadrant and tagged "GAZEMeterMarker".
            double DataXAxisPosition = GetDataCursorTime();
            singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize,
                "GAZE: " + this.gazeMeter.GetQuadrant(),
                DataXAxisPosition,
                GlobalSettings.CvoAnnotationTextColor,
                GlobalSettings.CvoUserEventMarkerLineColor,
                AnnotationPosition.Bottom,
                "GAZEMeterMarker",
                true,
                false);
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit Dispose call, not
            // from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
