/*
 * Keeps the chart viewer form's saved state and its live read-outs in step with the chart.
 * Moving-button positions and values are copied between the button panel and form fields in both
 * directions. Meters read chart channels at the data-cursor time, and a CSV of caliper
 * measurements is written per question marker. On close, the form saves state in a fixed order:
 * the caliper form's geometry first, then scoring results and the chart, and the global settings
 * last. Most methods share the same `singleChartDialog.Chart`, `m_MeasurementGrid` and
 * `GlobalSettings`.
 */
#pragma warning disable 0168
using System;
using System.IO;
using System.IO.Ports;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Timers;
using ZalriRio;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using MultiLang;
using SpreadsheetGear;
using System.Drawing.Printing;

namespace ChartViewerNET
{
    public partial class ChartViewer : Form
    {
		/// <summary>
		/// Captures every moving button's percent position, then its value, into form fields,
		/// covering 24 buttons. `OnFormClosing` calls this just before `CopyOutGlobalSettings` and
		/// `GlobalSettings.Save`, so the fields hold the panel as the user left it at that moment.
		/// </summary>
		public void CopyInButtonLocationAndValues()
		{
			ButtonLocationEDA		= MovingButtonPanel.mbEDA.PercentPosition;
			ButtonLocationRaw		= MovingButtonPanel.mbEDARaw.PercentPosition;
			ButtonLocationBP		= MovingButtonPanel.mbBP.PercentPosition;
			ButtonLocationR1		= MovingButtonPanel.mbResp1.PercentPosition;
			ButtonLocationR2		= MovingButtonPanel.mbResp2.PercentPosition;
			ButtonLocationEarRaw	= MovingButtonPanel.mbEarRaw.PercentPosition;
			ButtonLocationPGAUGE	= MovingButtonPanel.mbPGraph.PercentPosition;
			ButtonLocationCM		= MovingButtonPanel.mbCM.PercentPosition;
			ButtonLocationTEMP		= MovingButtonPanel.mbTemp.PercentPosition;
			ButtonLocationMMS1		= MovingButtonPanel.mbMMS1.PercentPosition;
			ButtonLocationMMS2		= MovingButtonPanel.mbMMS2.PercentPosition;
			ButtonLocationMMS3		= MovingButtonPanel.mbMMS3.PercentPosition;
			ButtonLocationMMS4		= MovingButtonPanel.mbMMS4.PercentPosition;
			ButtonLocationMMS5		= MovingButtonPanel.mbMMS5.PercentPosition;
			ButtonLocationMMSCOMBINED = MovingButtonPanel.mbMMSCombined.PercentPosition;
			ButtonLocationAUX1		= MovingButtonPanel.mbAux1.PercentPosition;
			ButtonLocationAUX2		= MovingButtonPanel.mbAux2.PercentPosition;
			ButtonLocationO2		= MovingButtonPanel.mbO2.PercentPosition;
			ButtonLocationHRV		= MovingButtonPanel.mbHRV.PercentPosition;
			ButtonLocationVMR		= MovingButtonPanel.mbVMR.PercentPosition;
			ButtonLocationRE1		= MovingButtonPanel.mbRE1.PercentPosition;
			ButtonLocationRE2		= MovingButtonPanel.mbRE2.PercentPosition;
			ButtonLocationPupil		= MovingButtonPanel.mbPupil.PercentPosition;
			ButtonLocationBlink		= MovingButtonPanel.mbBlink.PercentPosition;

			// Values are copied for the same 24 buttons, in the same order as the positions above.
			ButtonValueEDA			= MovingButtonPanel.mbEDA.Value;
			ButtonValueRaw			= MovingButtonPanel.mbEDARaw.Value;
			ButtonValueBP			= MovingButtonPanel.mbBP.Value;
			ButtonValueR1			= MovingButtonPanel.mbResp1.Value;
			ButtonValueR2			= MovingButtonPanel.mbResp2.Value;
			ButtonValueEarRaw		= MovingButtonPanel.mbEarRaw.Value;
			ButtonValuePGAUGE		= MovingButtonPanel.mbPGraph.Value;
			ButtonValueCM			= MovingButtonPanel.mbCM.Value;
			ButtonValueTEMP			= MovingButtonPanel.mbTemp.Value;
			ButtonValueMMS1			= MovingButtonPanel.mbMMS1.Value;
			ButtonValueMMS2			= MovingButtonPanel.mbMMS2.Value;
			ButtonValueMMS3			= MovingButtonPanel.mbMMS3.Value;
			ButtonValueMMS4			= MovingButtonPanel.mbMMS4.Value;
			ButtonValueMMS5			= MovingButtonPanel.mbMMS5.Value;
			ButtonValueMMSCOMBINED	= MovingButtonPanel.mbMMSCombined.Value;
			ButtonValueAUX1			= MovingButtonPanel.mbAux1.Value;
			ButtonValueAUX2			= MovingButtonPanel.mbAux2.Value;
			ButtonValueO2			= MovingButtonPanel.mbO2.Value;
			ButtonValueHRV			= MovingButtonPanel.mbHRV.Value;
			ButtonValueVMR			= MovingButtonPanel.mbVMR.Value;
			ButtonValueRE1			= MovingButtonPanel.mbRE1.Value;
			ButtonValueRE2			= MovingButtonPanel.mbRE2.Value;
			ButtonValuePupil		= MovingButtonPanel.mbPupil.Value;
			ButtonValueBlink		= MovingButtonPanel.mbBlink.Value;
		}
		/// <summary>
		/// Position-only variant: the `ButtonValue` fields keep whatever they held before.
		/// </summary>
		public void CopyInButtonLocation()
		{
			ButtonLocationEDA		= MovingButtonPanel.mbEDA.PercentPosition;
			ButtonLocationRaw		= MovingButtonPanel.mbEDARaw.PercentPosition;
			ButtonLocationBP		= MovingButtonPanel.mbBP.PercentPosition;
			ButtonLocationR1		= MovingButtonPanel.mbResp1.PercentPosition;
			ButtonLocationR2		= MovingButtonPanel.mbResp2.PercentPosition;
			ButtonLocationEarRaw	= MovingButtonPanel.mbEarRaw.PercentPosition;
			ButtonLocationPGAUGE	= MovingButtonPanel.mbPGraph.PercentPosition;
			ButtonLocationCM		= MovingButtonPanel.mbCM.PercentPosition;
			ButtonLocationTEMP		= MovingButtonPanel.mbTemp.PercentPosition;
			ButtonLocationMMS1		= MovingButtonPanel.mbMMS1.PercentPosition;
			ButtonLocationMMS2		= MovingButtonPanel.mbMMS2.PercentPosition;
			ButtonLocationMMS3		= MovingButtonPanel.mbMMS3.PercentPosition;
			ButtonLocationMMS4		= MovingButtonPanel.mbMMS4.PercentPosition;
			ButtonLocationMMS5		= MovingButtonPanel.mbMMS5.PercentPosition;
			ButtonLocationMMSCOMBINED = MovingButtonPanel.mbMMSCombined.PercentPosition;
			ButtonLocationAUX1		= MovingButtonPanel.mbAux1.PercentPosition;
			ButtonLocationAUX2		= MovingButtonPanel.mbAux2.PercentPosition;
			ButtonLocationO2		= MovingButtonPanel.mbO2.PercentPosition;
			ButtonLocationHRV		= MovingButtonPanel.mbHRV.PercentPosition;
			ButtonLocationVMR		= MovingButtonPanel.mbVMR.PercentPosition;
			ButtonLocationRE1		= MovingButtonPanel.mbRE1.PercentPosition;
			ButtonLocationRE2		= MovingButtonPanel.mbRE2.PercentPosition;
			ButtonLocationPupil		= MovingButtonPanel.mbPupil.PercentPosition;
			ButtonLocationBlink		= MovingButtonPanel.mbBlink.PercentPosition;
		}
		/// <summary>
		/// Reverse of `CopyInButtonLocationAndValues`: pushes the stored fields back onto the
		/// panel, all positions first and then all values.
		/// </summary>
		public void CopyOutButtonLocationAndValues()
		{
			MovingButtonPanel.mbEDA.PercentPosition			= ButtonLocationEDA;
			MovingButtonPanel.mbEDARaw.PercentPosition		= ButtonLocationRaw;
			MovingButtonPanel.mbBP.PercentPosition			= ButtonLocationBP;
			MovingButtonPanel.mbResp1.PercentPosition		= ButtonLocationR1;
			MovingButtonPanel.mbResp2.PercentPosition		= ButtonLocationR2;
			MovingButtonPanel.mbEarRaw.PercentPosition		= ButtonLocationEarRaw;
			MovingButtonPanel.mbPGraph.PercentPosition		= ButtonLocationPGAUGE;
			MovingButtonPanel.mbCM.PercentPosition			= ButtonLocationCM;
			MovingButtonPanel.mbTemp.PercentPosition		= ButtonLocationTEMP;
			MovingButtonPanel.mbMMS1.PercentPosition		= ButtonLocationMMS1;
			MovingButtonPanel.mbMMS2.PercentPosition		= ButtonLocationMMS2;
			MovingButtonPanel.mbMMS3.PercentPosition		= ButtonLocationMMS3;
			MovingButtonPanel.mbMMS4.PercentPosition		= ButtonLocationMMS4;
			MovingButtonPanel.mbMMS5.PercentPosition		= ButtonLocationMMS5;
			MovingButtonPanel.mbMMSCombined.PercentPosition	= ButtonLocationMMSCOMBINED;
			MovingButtonPanel.mbAux1.PercentPosition		= ButtonLocationAUX1;
			MovingButtonPanel.mbAux2.PercentPosition		= ButtonLocationAUX2;
			MovingButtonPanel.mbO2.PercentPosition			= ButtonLocationO2;
			MovingButtonPanel.mbHRV.PercentPosition			= ButtonLocationHRV;
			MovingButtonPanel.mbVMR.PercentPosition			= ButtonLocationVMR;
			MovingButtonPanel.mbRE1.PercentPosition			= ButtonLocationRE1;
			MovingButtonPanel.mbRE2.PercentPosition			= ButtonLocationRE2;
			MovingButtonPanel.mbPupil.PercentPosition		= ButtonLocationPupil;
			MovingButtonPanel.mbBlink.PercentPosition		= ButtonLocationBlink;

			MovingButtonPanel.mbEDA.Value					= ButtonValueEDA;
			MovingButtonPanel.mbEDARaw.Value				= ButtonValueRaw;
			MovingButtonPanel.mbBP.Value					= ButtonValueBP;
			MovingButtonPanel.mbResp1.Value					= ButtonValueR1;
			MovingButtonPanel.mbResp2.Value					= ButtonValueR2;
			MovingButtonPanel.mbEarRaw.Value				= ButtonValueEarRaw;
			MovingButtonPanel.mbPGraph.Value				= ButtonValuePGAUGE;
			MovingButtonPanel.mbCM.Value					= ButtonValueCM;
			MovingButtonPanel.mbTemp.Value					= ButtonValueTEMP;
			MovingButtonPanel.mbMMS1.Value					= ButtonValueMMS1;
			MovingButtonPanel.mbMMS2.Value					= ButtonValueMMS2;
			MovingButtonPanel.mbMMS3.Value					= ButtonValueMMS3;
			MovingButtonPanel.mbMMS4.Value					= ButtonValueMMS4;
			MovingButtonPanel.mbMMS5.Value					= ButtonValueMMS5;
			MovingButtonPanel.mbMMSCombined.Value			= ButtonValueMMSCOMBINED;
			MovingButtonPanel.mbAux1.Value					= ButtonValueAUX1;
			MovingButtonPanel.mbAux2.Value					= ButtonValueAUX2;
			MovingButtonPanel.mbO2.Value					= ButtonValueO2;
			MovingButtonPanel.mbHRV.Value					= ButtonValueHRV;
			MovingButtonPanel.mbVMR.Value					= ButtonValueVMR;
			MovingButtonPanel.mbRE1.Value					= ButtonValueRE1;
			MovingButtonPanel.mbRE2.Value					= ButtonValueRE2;
			MovingButtonPanel.mbPupil.Value					= ButtonValuePupil;
			MovingButtonPanel.mbBlink.Value					= ButtonValueBlink;
		}
		/// <summary>
		/// Position-only variant of the copy-out; the buttons' current values are not touched.
		/// </summary>
		public void CopyOutButtonLocation()
		{
			MovingButtonPanel.mbEDA.PercentPosition			= ButtonLocationEDA;
			MovingButtonPanel.mbEDARaw.PercentPosition		= ButtonLocationRaw;
			MovingButtonPanel.mbBP.PercentPosition			= ButtonLocationBP;
			MovingButtonPanel.mbResp1.PercentPosition		= ButtonLocationR1;
			MovingButtonPanel.mbResp2.PercentPosition		= ButtonLocationR2;
			MovingButtonPanel.mbEarRaw.PercentPosition		= ButtonLocationEarRaw;
			MovingButtonPanel.mbPGraph.PercentPosition		= ButtonLocationPGAUGE;
			MovingButtonPanel.mbCM.PercentPosition			= ButtonLocationCM;
			MovingButtonPanel.mbTemp.PercentPosition		= ButtonLocationTEMP;
			MovingButtonPanel.mbMMS1.PercentPosition		= ButtonLocationMMS1;
			MovingButtonPanel.mbMMS2.PercentPosition		= ButtonLocationMMS2;
			MovingButtonPanel.mbMMS3.PercentPosition		= ButtonLocationMMS3;
			MovingButtonPanel.mbMMS4.PercentPosition		= ButtonLocationMMS4;
			MovingButtonPanel.mbMMS5.PercentPosition		= ButtonLocationMMS5;
			MovingButtonPanel.mbMMSCombined.PercentPosition	= ButtonLocationMMSCOMBINED;
			MovingButtonPanel.mbAux1.PercentPosition		= ButtonLocationAUX1;
			MovingButtonPanel.mbAux2.PercentPosition		= ButtonLocationAUX2;
			MovingButtonPanel.mbO2.PercentPosition			= ButtonLocationO2;
			MovingButtonPanel.mbHRV.PercentPosition			= ButtonLocationHRV;
			MovingButtonPanel.mbVMR.PercentPosition			= ButtonLocationVMR;
			MovingButtonPanel.mbRE1.PercentPosition			= ButtonLocationRE1;
			MovingButtonPanel.mbRE2.PercentPosition			= ButtonLocationRE2;
			MovingButtonPanel.mbPupil.PercentPosition		= ButtonLocationPupil;
			MovingButtonPanel.mbBlink.PercentPosition		= ButtonLocationBlink;
		}
		/// <summary>
		/// BP and kOhms meters are also hidden in legacy chart mode; the rest follow only their
		/// collect flag. Because each `UpdateMeter` method returns early on a hidden meter, this
		/// visibility also decides which channels are read on every meter tick.
		/// </summary>
		public void HideShowMeters()
		{
			meterBP.Visible = CollectMeterBP && !LegacyChartMode;
			meterBPM.Visible = CollectMeterBPM;
			meterEDAKOhms.Visible = CollectMeterKOhms && !LegacyChartMode;
			meterO2.Visible = CollectMeterO2;
			meterTEMP.Visible = CollectMeterTemperature;
			meterVMR.Visible = CollectMeterVMR;
			meterHRV.Visible = CollectHRV;
			meterRE1.Visible = CollectRE1;
			meterRE2.Visible = CollectRE2;
		}
		private void tsbOpenSession_Click(object sender, EventArgs e)
        {
			OpenSessionWithPrompt();
		}

		private void tsbOptions_Click(object sender, EventArgs e)
        {
			DoProgramOptions();
        }
        /// <summary>
        /// Returns when the options form is already showing, so a second click neither copies the
        /// settings out again nor calls `Show` a second time.
        /// </summary>
        private void DoProgramOptions()
        {
			if (GlobalOptions.Visible == true)
			{
				return;
			}
			CopyOutGlobalSettings();
			GlobalOptions.Show();
		}
		/// <summary>
		/// Marked unsafe because `FrontendVars` is dereferenced as a pointer. The order is: record
		/// caliper form geometry, flush scoring CSVs and save the selected chart, stop the timer,
		/// clear the shared frontend fields, then capture panel and pen state and save global
		/// settings. After that come video shutdown, scoring worksheet saves and the event
		/// unsubscribe.
		/// </summary>
		private unsafe void OnFormClosing(object sender, FormClosingEventArgs e)
		{
			// Save CaliperForm's last Location and Size into GlobalSettings before saving GlobalSettings to registry.
			GlobalSettings.CvCaliperX = CaliperForm.Location.X;
			GlobalSettings.CvCaliperY = CaliperForm.Location.Y;
			GlobalSettings.CvCaliperWidth = CaliperForm.Width;
			GlobalSettings.CvCaliperHeight = CaliperForm.Height;

			// Scoring output and the chart save are both keyed on the selected tab's text, so
			// nothing of either kind is saved when no tab is selected.
			if (tcChartSelect.SelectedTab != null)
			{
				if (ScoringForm.Visible)
				{
					ScoringForm.UpdateCSVFile();		// final Scoring Algorithm measurement csv is written to Scoring stuff here
					ScoringForm.HideMeasurementGrid();
				}

				if (gbScoringAlgorithm.Visible)
				{
					// The form's own CSV is rewritten only when every measurement is accepted.
					// Otherwise any CSV file already on disk is left as it was.
					if (IsAllMeasurementsAccepted())
					{
						UpdateCSVFile();
					}
					if (m_MeasurementGrid!=null) m_MeasurementGrid.HideCalipers();
				}

				string tabText = tcChartSelect.SelectedTab.Text;
				SaveSelectedChart(tabText);
			}
			// The execute timer is disabled before the shared frontend fields are cleared and the
			// settings are saved.
			ExecuteTimer.Enabled = false;

			// Two fields in the shared `FrontendVars` structure are reset through the pointer:
			// `viewerBufReady` to false and `appViewer` to 0.
			FrontendVars->viewerBufReady = false;
			FrontendVars->appViewer = 0;

			// Button and pen state are copied into local fields before `CopyOutGlobalSettings` and
			// `Save` run below.
			CopyInButtonLocationAndValues();
			SavePenValueLocationPropertiesIntoLocalVars();

			CopyOutGlobalSettings();
			GlobalSettings.Save();

			// close out form showing video playback so the form
			// will shutdown separately - Fixes Video Playback not closing issue
			// if chartviewer have been closed before.
			VideoPlayback.Hide();
			VideoPlayback.Close();

			ScoringForm.SaveAllSessionESSWorksheets();
			ScoringForm.SaveAllSessionScratchPads();
			ScoringForm.CleanupOnExit();

			// Unsubscribing means later settings-file updates no longer call
			// `GlobalSettings_SettingsFileUpdated` on this form.
			GlobalSettings.SettingsFileUpdated -= new System.EventHandler(GlobalSettings_SettingsFileUpdated);
		}
		/// <summary>
		/// Does nothing without a selected tab. Otherwise the CSV path is derived from the trimmed
		/// tab text and the file is rebuilt from scratch.
		/// </summary>
		public void UpdateCSVFile()
		{
			if (tcChartSelect.SelectedTab == null) return;
			string tabtext = tcChartSelect.SelectedTab.Text.Trim();
			string csvfilename = BuildCSVFileNameFromTabText(tabtext);
			BuildCSVFile(csvfilename);
		}
		/// <summary>
		/// Rebuilds the measurement CSV between session-log start and stop calls. The header starts
		/// with `"Questions"` and adds two columns per visible scoreable channel. Each data row is
		/// one visible, non-ignored question marker, with the same channel walk producing its cells
		/// in the same column order as the header.
		/// </summary>
		public void BuildCSVFile(string FileName)
		{
			SessionLogManager.CSessionLogManager SessionLogger = new SessionLogManager.CSessionLogManager();

			SessionLogger.StartSessionLogging(SessionFolder);
			SessionLogger.LogMessage(SessionFolder, "Building CSV file: " + FileName);
			// `File.AppendAllText` creates the file when missing, so deleting first makes the
			// write below a full replacement rather than an append.
			if (File.Exists(FileName)) { File.Delete(FileName); }
			StringBuilder sb = new StringBuilder();

			sb.Append("\"Questions\"");
			for (int i = 0; i < singleChartDialog.Chart.Channels.Count; i++)
			{
				if (singleChartDialog.Chart.Channels[i].Visible == true)
				{
					string chanName = singleChartDialog.Chart.Channels[i].Name;
					if (IsScoreableChannel(chanName))
					{
						// Renaming here changes only the header text: "EDA RAW" becomes RAW and
						// "CARDIO" becomes BP, matched case-insensitively after trimming. For
						// example, the header can read
						// `"Questions","RAW","RAW_tSpan","BP","BP_tSpan"`. Row lookups further
						// down still pass the original channel name to `FindCaliper`.
						if (chanName.ToUpper().Trim() == "EDA RAW")
						{
							chanName = "RAW";
						}
						if (chanName.ToUpper().Trim() == "CARDIO")
						{
							chanName = "BP";
						}
						sb.Append(",\"" + chanName + "\"");
						sb.Append(",\"" + chanName + "_tSpan\"");
					}
				}
			}
			sb.AppendLine();
			// `Contains` is a substring test on the selected-types string. An empty question type
			// string therefore always counts as visible, since every string contains the empty
			// string.
			string selQuestionTypes = GetSelectedQuestionTypes();
			foreach (PlotAnnotationBase annotation in singleChartDialog.Chart.Annotations)
			{
				// Only annotations named QuestionMarker (any case) whose runtime type is exactly
				// `PlotAnnotationText` are rows. The type check uses `GetType` equality, so
				// subclasses are not matched.
				if ((annotation.Name.ToUpper() == "QUESTIONMARKER") && (annotation.GetType() == typeof(PlotAnnotationText)))
				{
					string questLabel = ((PlotAnnotationText)annotation).Text;
					string questionType = m_MeasurementGrid.GetQuestionType(questLabel).ToUpper();
					bool visible = selQuestionTypes.Contains(questionType);
					// A question is skipped when its type isn't selected, or when
					// `IsQuestionIgnored` reports every visible scoreable caliper as ignored.
					if ((!visible) || (IsQuestionIgnored(questLabel))) continue;
					sb.Append("\"" + questLabel + "\"");
					for (int i = 0; i < singleChartDialog.Chart.Channels.Count; i++)
					{
						if (singleChartDialog.Chart.Channels[i].Visible == false) continue;
						string chanName = singleChartDialog.Chart.Channels[i].Name;
						if (IsScoreableChannel(chanName))
						{
							MeasurementCaliper caliper = m_MeasurementGrid.FindCaliper(chanName, questLabel);
							// A channel with no caliper for this question writes two empty cells
							// so later cells stay under their header columns.
							if (caliper == null) { sb.Append(",\"\",\"\""); continue; }
							string valueStr = caliper.GetMeasurement().ToString("F2");
							// Manual calipers write their stored manual text as typed. Ignored
							// calipers write the measurement with a `\None` suffix, so 3.456
							// becomes `3.46\None`. All others write two decimals, so 3.456 becomes
							// `3.46`.
							if (caliper.GetStatus() == MeasurementCaliper.CALIPER_MODE_MANUAL)
							{
								valueStr = caliper.m_ManualMeasurement;
							}
							else if (caliper.GetStatus() == MeasurementCaliper.CALIPER_MODE_IGNORE)
							{
								valueStr = caliper.GetMeasurement().ToString("F2") + "\\None";
							}
							else
							{
								valueStr = caliper.GetMeasurement().ToString("F2");
							}

							// Trimming mostly matters for manual text, which is the only value not
							// produced by numeric formatting.
							valueStr = valueStr.Trim();

							sb.Append(",\"" + valueStr.ToString() + "\"");
							// The interval cell uses four decimals: an interval of 2.5 is written
							// as `2.5000`.
							sb.Append(",\"" + caliper.GetMeasurementInterval().ToString("F4") + "\"");
						}
					}
					sb.AppendLine();
				}
			}
			File.AppendAllText(FileName, sb.ToString());

			SessionLogger.StopSessionLogging(SessionFolder);
		}
		/// <summary>
		/// Returns false as soon as any visible scoreable channel has a caliper for this question
		/// that is not in ignore mode. Otherwise it returns true, so a question with no calipers at
		/// all also counts as ignored and is left out of the CSV.
		/// </summary>
		private bool IsQuestionIgnored(string QLabel)
		{
			for (int i = 0; i < singleChartDialog.Chart.Channels.Count; i++)
			{
				if (singleChartDialog.Chart.Channels[i].Visible == true)
				{
					string chanName = singleChartDialog.Chart.Channels[i].Name;
					if (IsScoreableChannel(chanName))
					{
						MeasurementCaliper caliper = m_MeasurementGrid.FindCaliper(chanName, QLabel);
						if (caliper != null)
						{
							if (caliper.GetStatus() != MeasurementCaliper.CALIPER_MODE_IGNORE)
							{
								return false;
							}
						}
					}
				}
			}
			return true;
		}

		private void undoAllChangesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			TabControl tabControl = tcChartSelect;
			if (tabControl.SelectedTab == null) return;
			string QuestionText = "Are you sure you want to undo all changes that have been made to this chart?";
			// Prompt and caption text come from `ml.ml_string` with ids 173 and 174, using the
			// English strings as defaults.
			if (MessageBox.Show(ml.ml_string(173, QuestionText), ml.ml_string(174, "UNDO ALL CHANGES"), MessageBoxButtons.YesNo) == DialogResult.Yes)
			{
				// undo stuff
				if (!LegacyChartMode)
				{
					SettingsText = "";
					LoadSelectedChart(tabControl.SelectedTab.Text,true);
				}
				else
				{
					SessionLogManager.CSessionLogManager SessionLogger = new SessionLogManager.CSessionLogManager();
					SessionLogger.StartSessionLogging(SessionFolder);
					SessionLogger.LogMessage(SessionFolder, "Undo chart changes " + tabControl.SelectedTab.Text + ".");

					RemoveLegacyChartCache(tabControl.SelectedTab.Text);

					SessionLogger.StopSessionLogging(SessionFolder);

					LoadSelectedChart(tabControl.SelectedTab.Text,false);
				}
			}
		}	
		
		/// <summary>
		/// The selected tab's text is the question label that is looked up among the QuestionMarker
		/// bands.
		/// </summary>
		private void OnSelectedQuestionChanged(object sender, EventArgs e)
		{
			TabControl tabControl = sender as TabControl;

			if (tabControl.SelectedTab == null) return;
			string tabtext = tabControl.SelectedTab.Text;
			SeekQuestion(tabtext);
		}
		/// <summary>
		/// Scrolls the chart so the question marker sits under the data cursor: `Min = t - Span *
		/// Position`. For example, a marker at 120 s with a span of 30 s and a cursor position of
		/// 0.25 gives `Min` = 112.5, and the cursor time is then 112.5 + 0.25 × 30 = 120. A time
		/// still negative after the small nudge leaves the axis unchanged.
		/// </summary>
		private void SeekQuestion(string QuestionText)
		{
			double qMarkerTime = singleChartDialog.GetVerticalBandXTime2("QuestionMarker", QuestionText);
			qMarkerTime += 0.0001;

			if (qMarkerTime >= 0.0)
			{
				double ptrPosOffset = (singleChartDialog.Chart.XAxes[0].Span * singleChartDialog.Chart.DataCursors[0].Pointer1.Position);
				singleChartDialog.Chart.XAxes[0].Min = qMarkerTime - ptrPosOffset;
			}

			// Restarting the elapsed-time reference and zeroing `Prescale1` re-bases timing on the
			// new cursor time. Calipers are recalculated here only when playback is not running.
			TimeReference = GetCurrentDataCursorTime();
			ElapsedTime.Reset();
			ElapsedTime.Start();
			Prescale1 = 0;
			SyncChartToTimeReference(TimeReference);
			if (PlaybackState != ChartViewerNET.PlaybackState.Play) { CaliperFormRecalculate(); }
			singleChartDialog.SyncDeltaXShading();
			if (gbScoringAlgorithm.Visible)
			{
				ShowHideSelectedQuestionTypes();
				UpdateDGVMeasurementsFromLiveData();
			}
		}
		/// <summary>
		/// Visibility filtering happens inside each `UpdateMeter` method. `UpdateMeterGaze` decides
		/// the gaze panel's visibility itself from whether GazeX has samples, so its check runs
		/// every tick.
		/// </summary>
		private void OnMeterUpdateTimer(object sender, EventArgs e)
		{
			// Only call UpdateMeter functions for meters that are visible.
			UpdateMeterKOhms();
			UpdateMeterBP();
			UpdateMeterBPM();
			UpdateMeterTEMP();
			UpdateMeterO2();
			UpdateMeterVMR();
			UpdateMeterHRV();
			UpdateMeterRE1();
			UpdateMeterRE2();
			UpdateMeterGaze();
		}
		/// <summary>
		/// Converts the cursor's fractional position on the x axis into a time. With `Min` 100,
		/// `Span` 20 and `Position` 0.5, the result is 110.
		/// </summary>
		public double GetDataCursorTime()
		{
			return singleChartDialog.Chart.XAxes[0].Min + 
				singleChartDialog.Chart.DataCursors[0].Pointer1.Position * 
				singleChartDialog.Chart.XAxes[0].Span;
		}
		/// <summary>
		/// Binary search over the channel's X values, which must be in ascending order; an empty
		/// channel returns -1. It returns the last index probed, clamped to the range 0 to Count-1.
		/// With X = 0,1,2,3, a time of 2.5 returns 3 and a time of 1.5 returns 1, so the result can
		/// be either neighbour of `Time`.
		/// </summary>
		public int GetTimeIndexOf(string Channel, double Time)
		{
			int up = singleChartDialog.Chart.Channels[Channel].Count;
			if (up <= 0)
			{
				return -1;
			}
			int down = 0;
			int its = 0;
			do
			{
				its = ((up - down) / 2) + down;
				if (singleChartDialog.Chart.Channels[Channel].GetX(its) > Time)
				{
					up = its;
				}
				else
				{
					down = its;
				}
			} while ((up - down) > 1);
			return its;
		}
		/// <summary>
		/// Hidden meters are skipped. In legacy mode the meter is set to the fixed value 9999
		/// instead of channel data. When the MeterKOhms channel has no samples, the meter keeps its
		/// previous value.
		/// </summary>
		public void UpdateMeterKOhms()
		{
			if (meterEDAKOhms.Visible == false)
			{
				return;
			}
			if (LegacyChartMode)
			{
				meterEDAKOhms.Value = 9999;
				return;
			}
			int ix = GetTimeIndexOf("MeterKOhms", GetDataCursorTime());
			if (ix < 0)
			{
				return;
			}
			meterEDAKOhms.Value = singleChartDialog.Chart.Channels["MeterKOhms"].GetY(ix);
		}
		/// <summary>
		/// Same pattern as the kOhms meter, applied to the MeterBP channel.
		/// </summary>
		public void UpdateMeterBP()
		{
			if (meterBP.Visible == false)
			{
				return;
			}
			if (LegacyChartMode)
			{
				meterBP.Value = 9999;
				return;
			}
			int ix = GetTimeIndexOf("MeterBP", GetDataCursorTime());
			if (ix < 0)
			{
				return;
			}
			meterBP.Value = singleChartDialog.Chart.Channels["MeterBP"].GetY(ix);
		}
		/// <summary>
		/// The gaze panel is hidden when GazeX has no samples or the chart is in legacy mode. The
		/// index found on GazeX is also used to read GazeY, which relies on both channels sharing
		/// the same sample layout.
		/// </summary>
		public void UpdateMeterGaze()
		{
			//show hide based on if Gaze X is available.
			int ix;
			if ((singleChartDialog.Chart.Channels["GazeX"].Count==0) || (LegacyChartMode))
			{
				gazePanel.Visible = false;
				return;
			}
			gazePanel.Visible = true;
			ix = GetTimeIndexOf("GazeX", GetDataCursorTime());
			if (ix < 0)
			{
				return;
			}

			gazeMeter.GazeX = singleChartDialog.Chart.Channels["GazeX"].GetY(ix);
			gazeMeter.GazeY = singleChartDialog.Chart.Channels["GazeY"].GetY(ix);
		}
		/// <summary>
		/// Reads MeterBPM at the cursor; an empty channel leaves the meter unchanged.
		/// </summary>
		public void UpdateMeterBPM()
		{
			if (meterBPM.Visible == false)
			{
				return;
			}
			int ix = GetTimeIndexOf("MeterBPM", GetDataCursorTime());
			if (ix < 0)
			{
				return;
			}
			meterBPM.Value = singleChartDialog.Chart.Channels["MeterBPM"].GetY(ix);
		}
		/// <summary>
		/// With metric off, the stored value is converted using `F = C × 9/5 + 32`, so 37.0 is
		/// shown as 98.6.
		/// </summary>
		public void UpdateMeterTEMP()
		{
			if (meterTEMP.Visible == false)
			{
				return;
			}
			int ix = GetTimeIndexOf("MeterTemperature", GetDataCursorTime());
			if (ix < 0)
			{
				return;
			}
			double value = singleChartDialog.Chart.Channels["MeterTemperature"].GetY(ix);
			if (GlobalSettings.CvMetric)
			{
				meterTEMP.Value = value;
			}
			else
			{
				meterTEMP.Value = (value * 9.0 / 5.0) + 32.0;
			}
		}
		/// <summary>
		/// Reads MeterO2 at the cursor; an empty channel leaves the meter unchanged.
		/// </summary>
		public void UpdateMeterO2()
		{
			if (meterO2.Visible == false)
			{
				return;
			}
			int ix = GetTimeIndexOf("MeterO2", GetDataCursorTime());
			if (ix < 0)
			{
				return;
			}
			meterO2.Value = singleChartDialog.Chart.Channels["MeterO2"].GetY(ix);
		}
		/// <summary>
		/// The VMR value comes from `Measure.GetVasomotorRatio` on the Ear Raw channel at the
		/// cursor time, passed the full double range as bounds.
		/// </summary>
		public void UpdateMeterVMR()
		{
			if (meterVMR.Visible == false)
			{
				return;
			}
			double time = GetDataCursorTime();
			double min = double.MinValue;
			double max = double.MaxValue;
			meterVMR.Value = Measure.GetVasomotorRatio(singleChartDialog,
				"Ear Raw", time, max, min);
		}
		/// <summary>
		/// Unlike the other meters, the index here comes from `Measure.GetTimeIndex` rather than
		/// `GetTimeIndexOf`.
		/// </summary>
		public void UpdateMeterHRV()
		{
			if (meterHRV.Visible == false)
			{
				return;
			}
			double time = GetDataCursorTime();
			double min = double.MinValue;
			double max = double.MaxValue;
			int ix = Measure.GetTimeIndex(singleChartDialog, "PostTestHRV", time);
			meterHRV.Value = Measure.GetInstantaniousValue(singleChartDialog,
				 "PostTestHRV", ix, max, min);
		}
		/// <summary>
		/// The excursion window is read from `CvResp1Interval` on every tick, so a changed setting
		/// takes effect on the next update.
		/// </summary>
		public void UpdateMeterRE1()
		{
			if (meterRE1.Visible == false)
			{
				return;
			}
			double time = GetDataCursorTime();
			double interval = System.Convert.ToDouble(GlobalSettings.CvResp1Interval);
			meterRE1.Value = Measure.GetRespirationExcursionValue(singleChartDialog,
				 "Resp1", time, interval);
		}
		/// <summary>
		/// Same as RE1, but for the Resp2 channel and the `CvResp2Interval` setting.
		/// </summary>
		public void UpdateMeterRE2()
		{
			if (meterRE2.Visible == false)
			{
				return;
			}
			double time = GetDataCursorTime();
			double interval = System.Convert.ToDouble(GlobalSettings.CvResp2Interval);
			meterRE2.Value = Measure.GetRespirationExcursionValue(singleChartDialog,
				 "Resp2", time, interval);
		}
		/// <summary>
		/// Stopping then starting the timer restarts its countdown. Rapid repeated calls therefore
		/// collapse into one tick, one interval after the last call.
		/// </summary>
		public void UpdateChartRespirationExcursionReadings()
		{
			ExcursionUpdateTimer.Enabled = false;
			ExcursionUpdateTimer.Stop();
			ExcursionUpdateTimer.Start();
			ExcursionUpdateTimer.Enabled = true;

		}
		/// <summary>
		/// Re-labels each RE1 or RE2 point-marker annotation with the excursion value at its
		/// question's start time. The question is found at the annotation's X minus 2.8, so an
		/// annotation at 52.8 looks up the marker at 50.0. Other text annotations are matched but
		/// left unchanged.
		/// </summary>
		public void UpdateChartRespirationExcursionReadingsOnTimer()
		{
			foreach (Iocomp.Classes.PlotAnnotationBase annotation in singleChartDialog.Chart.Annotations)
			{
				if (annotation.GetType() == typeof(PlotAnnotationText))
				{
					PlotAnnotationText annotationTxt = annotation as PlotAnnotationText;
					double xOffset = 2.8;
					double tReplace = annotation.X - xOffset;

					MarkerItem item = singleChartDialog.GetCurrentQuestionMarker(tReplace);

					if (item != null)
					{

						switch (annotation.Name.ToUpper().Trim())
						{
							case "RE1POINTMARKER":
								{
									double interval = System.Convert.ToDouble(GlobalSettings.CvResp1Interval);
									double val = Measure.GetRespirationExcursionValue(singleChartDialog,
														"Resp1", item.StartTime, interval);

									annotationTxt.Text = val.ToString("F2");
									break;
								}
							case "RE2POINTMARKER":
								{
									double interval = System.Convert.ToDouble(GlobalSettings.CvResp2Interval);
									double val = Measure.GetRespirationExcursionValue(singleChartDialog,
														"Resp2", item.StartTime, interval);

									annotationTxt.Text = val.ToString("F2");
									break;
								}
							default:
								{
									break;
								}
						}
					}
				}
			}
		}
		public void PushDeltaXCaliperSettings()
		{
		}
		public void PopDeltaXCaliperSettings()
		{
		}
		/// <summary>
		/// Does the same as the 10 s menu item: sets the time scale to 10.0 and checks that item.
		/// </summary>
		private void sbTimeScale_ButtonClick(object sender, EventArgs e)
		{
			PushDeltaXCaliperSettings();
			ClearAllSecInchCheckMarks();
			secInchToolStripMenuItem3.Checked = true;
			singleChartDialog.SetChartTimeScale(10.0);
			GlobalSettings.XAxisScaleFactor = 10.0;
			singleChartDialog.StopScrolling();
			PopDeltaXCaliperSettings();
		}
		/// <summary>
		/// The four time-scale handlers differ only in the factor (2.5, 5.0, 7.5 or 10.0) and the
		/// menu item they check. All check marks are cleared first so only one ends up checked, and
		/// scrolling stops after the scale changes.
		/// </summary>
		private void secInchToolStripMenuItem_Click(object sender, EventArgs e)
		{
			PushDeltaXCaliperSettings();
			ClearAllSecInchCheckMarks();
			singleChartDialog.SetChartTimeScale(2.5);
			GlobalSettings.XAxisScaleFactor = 2.5;
			secInchToolStripMenuItem.Checked = true;
			singleChartDialog.StopScrolling();
			PopDeltaXCaliperSettings();
		}
		private void secInchToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			PushDeltaXCaliperSettings();
			ClearAllSecInchCheckMarks();
			singleChartDialog.SetChartTimeScale(5.0);
			GlobalSettings.XAxisScaleFactor = 5.0;
			secInchToolStripMenuItem1.Checked = true;
			singleChartDialog.StopScrolling();
			PopDeltaXCaliperSettings();
		}
		private void secInchToolStripMenuItem2_Click(object sender, EventArgs e)
		{
			PushDeltaXCaliperSettings();
			ClearAllSecInchCheckMarks();
			singleChartDialog.SetChartTimeScale(7.5);
			GlobalSettings.XAxisScaleFactor = 7.5;
			secInchToolStripMenuItem2.Checked = true;
			singleChartDialog.StopScrolling();
			PopDeltaXCaliperSettings();
		}
		private void secInchToolStripMenuItem3_Click(object sender, EventArgs e)
		{
			PushDeltaXCaliperSettings();
			ClearAllSecInchCheckMarks();
			singleChartDialog.SetChartTimeScale(10.0);
			GlobalSettings.XAxisScaleFactor = 10.0;
			secInchToolStripMenuItem3.Checked = true;
			singleChartDialog.StopScrolling();
			PopDeltaXCaliperSettings();
		}
	}
}
