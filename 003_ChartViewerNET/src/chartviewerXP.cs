/*
 * Loads a chart file into the viewer and autosaves its working state. LoadSelectedChart turns a
 * tab name such as "E1/C1" into a session chart path. It picks the ".ltcX" working copy over the
 * ".ltc" file unless a reload is forced, and imports a legacy chart when no ".ltc" exists. It then
 * rebuilds the exam tabs, pens, channel visibility, cursor and caliper positions from the exam,
 * pen and settings text. SaveSelectedChart writes cursor, caliper and scoring flags back into
 * SettingsText and saves to the ".ltcX" path, which the next load restores from. The Collect flags
 * come from the chart's channels and must be refreshed before the HideShow methods, because each
 * visibility is Collect AND Show.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using ZalriRio;
using ChartViewerNET.Properties;
using System.IO.Ports;
using System.Linq;
using System.Diagnostics;
using System.Collections.Concurrent;
using System.Net.Sockets;
using SpreadsheetGear;
using System.Text;
using SessionLogManager;
using MultiLang;
namespace ChartViewerNET
{
	public partial class ChartViewer : Form
	{
		/// <summary>
		/// Sets up the whole view for the chart behind TabName. With ReloadLTC true, the ".ltcX"
		/// working copy is ignored, so the view starts at time 0 with the data cursor at 0.1. In
		/// that case the ChartXMin and ChartDataCursor settings are read but not applied.
		/// </summary>
		public void LoadSelectedChart(string TabName, bool ReloadLTC = false)
		{
			LastSessionLoaded = TabName;
			// The caliper tool is hidden and recalculation blocked while charts and cursors
			// change; both are restored near the end, and the recalculate timer is then restarted.
			bool ScoringToolVisible = CaliperForm.Visible;
			CaliperForm.Visible = false;
			BlockCaliperRecalculate = true;

			tbDataInputMode.Text = "";


			// For "E1/C1": the text before the last "/" is "E1", minus its first character gives
			// "1", which goes through Pad000. The text from the last "C" is "C1", giving "1" for
			// CString.
			string EString = Pad000(TabName.Substring(0, TabName.LastIndexOf("/")).Substring(1));
			string CString = Pad000(TabName.Substring(TabName.LastIndexOf("C")).Substring(1));

			// SessionName is the last backslash-separated segment of SessionFolder, and it
			// prefixes the chart file name built next, e.g. "S1_E" + EString + "C" + CString +
			// ".ltc".
			SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf("\\") + 1);

			ChartName = SessionFolder + "\\" + SessionName + "_E" + EString + "C" + CString + ".ltc";
			bool LegacyChartImported = false;
			LegacyChartImportModule LegacyImport = new LegacyChartImportModule(singleChartDialog, GlobalSettings);
			// Legacy import only runs when the modern ".ltc" file for this exam and chart does not
			// exist yet.
			if (LegacyChartMode)
			{
				if (!File.Exists(ChartName))
				{
					// Raw numbers are parsed here rather than taken from the padded strings: for
					// "E12/C3" this gives "12" and "3". Convert.ToInt32 throws on a tab text that
					// is not numeric in these positions.
					string ExamNumStr = TabName.Substring(1, TabName.IndexOf('/') - 1);
					string ChartNumStr = TabName.Substring(TabName.IndexOf('C') + 1);
					int ExamNum = Convert.ToInt32(ExamNumStr);
					int ChartNum = Convert.ToInt32(ChartNumStr);
					LegacyImport.ImportChart(SessionFolder, ExamNum, ChartNum);
					ExamFileText = LegacyImport.ExportQuestionData();
					PenConfigText = LegacyImport.DefaultButtonData();
					ExamNumber = ExamNum;
					ChartNumber = ChartNum;

					// Each annotation text may carry a display prefix; Substring(10) drops the
					// length of "Examiner: ", and the same pattern below uses 10 for "Examinee: "
					// and 6 for "Date: " and "Exam: ".
					Examiner = singleChartDialog.GetAnnotationText("Examiner");
					if (Examiner.Contains("Examiner: "))
					{
						Examiner = Examiner.Substring(10);
					}
					Examinee = singleChartDialog.GetAnnotationText("Examinee");
					if (Examinee.Contains("Examinee: "))
					{
						Examinee = Examinee.Substring(10);
					}
					SessionDate = singleChartDialog.GetAnnotationText("SessionDate");
					if (SessionDate.Contains("Date: "))
					{
						SessionDate = SessionDate.Substring(6);
					}
					ExamFile = singleChartDialog.GetAnnotationText("ExamFile");
					if (ExamFile.Contains("Exam: "))
					{
						ExamFile = ExamFile.Substring(6);
					}
					Device = singleChartDialog.GetAnnotationText("AcquisitionDevice");
					// Video clips and question markers are enumerated so the VideoClips count and
					// GetCurrentQuestionMarker further down see the imported data.
					singleChartDialog.EnumerateVideoClips();
					singleChartDialog.EnumerateQuestionMarkers();
					LegacyChartImported = true;
				}
			}



			Cursor.Current = Cursors.WaitCursor;
			bool LoadLTCString = true;
			// The "X" file is the autosaved working copy. When it is used, LoadLTCString is false
			// and the saved time offset and data cursor are restored later; otherwise the view
			// starts at time 0.
			if (!(ReloadLTC) && File.Exists(ChartName + "X"))
			{
				ChartName += "X";
				LoadLTCString = false;
			}

			// The legacy path already filled these fields, so the file is read only for modern
			// charts; all the out fields are overwritten by the loader.
			if (!LegacyChartImported)
			{
				singleChartDialog.LoadChartLTCFile(ChartName, out ExamFileText, out PenConfigText, out ExamNumber, out ChartNumber,
										  out SessionName, out Examiner, out Examinee, out SessionDate, out SessionTime,
										  out ExamFile, out Device, out SettingsText);
			}

			singleChartDialog.SetSessionDetailsBeforeBeginChartMarker(GlobalSettings.CvoSessionDetailsBeforeBeginChart);
			singleChartDialog.UpdateBiometrics(SessionFolder, GlobalSettings.CvoShowBiometrics);
			singleChartDialog.SetQuestionLabelRotation(GlobalSettings.CvoRotateQuestionLabelsHorizontal);
			singleChartDialog.SetYESNOMarkerLinesThick(GlobalSettings.CvoThickLinesForYESNOResponses);

			RecalculatePostTestChannels(false);

			VideoPlayback.DisplayOff();
			// This TimeReference only serves the question-marker lookup below; it is replaced
			// before the chart is positioned.
			TimeReference = GetCurrentDataCursorTime();
			ElapsedTime.Reset();
			ElapsedTime.Start();
			Prescale1 = 0;

			LastVideoLoaded = "";

			// Video playback is offered only when the loaded chart has at least one clip.
			tsbVideoPlayback.Enabled = (singleChartDialog.VideoClips.Count > 0);

			PlaybackState = ChartViewerNET.PlaybackState.Paused;
			UpdatePlayPauseButton();

			QuestionTabs.Clear();



			// With blank or whitespace-only exam text, the question tabs are rebuilt from the
			// chart's own markers instead.
			if (ExamFileText.Trim().Length > 0)   // IF EXAM FILE IS PRESENT
			{
				QuestionTabs.ImportExamText(ExamFileText);
			}
			else
			{
				QuestionTabs.BuildExamFromChart(singleChartDialog);
			}
			QuestionTabs.ConstructTabListFromLTCFile();
			MarkerItem CurrentMarker = singleChartDialog.GetCurrentQuestionMarker(TimeReference);
			SyncQuestionTabsToCurrentMarker(CurrentMarker);
			CopyInGlobalSettings();
			SyncButtonColorsToChartTraces();
			CenterALLTraces();
			singleChartDialog.ParsePenConfiguration(MovingButtonPanel, PenConfigText);
			// Collect flags must be refreshed from the newly loaded channels before the HideShow
			// calls, since each of them combines these flags with the Show settings.
			SyncCollectFlagsWithChartChannels();
			HideShowChartChannels();
			HideShowButtons();
			HideShowMeters();
			singleChartDialog.AssignAnnotationFonts(GlobalSettings.CvoChartFontSize);
			singleChartDialog.SetChartTimeScale(GetChartTimeScaleCurrentSetting());
			singleChartDialog.ImplementVisualOptions(GlobalSettings);
			string ChartXMinStr = singleChartDialog.GetSettingsValue("ChartXMin", SettingsText);
			double TempChartXMin = 0;
			if (ChartXMinStr.Length > 0)
			{
				TempChartXMin = Convert.ToDouble(ChartXMinStr);
			}

			string DataCursorStr = singleChartDialog.GetSettingsValue("ChartDataCursor", SettingsText);
			// Cursor and caliper positions are fractions of the plot width or height; 0.1 puts the
			// data cursor a tenth of the way in.
			double TempDataCursor = 0.1;
			if (DataCursorStr.Length > 0)
			{
				TempDataCursor = Convert.ToDouble(DataCursorStr);
			}

			singleChartDialog.ResetManualCalipers();
			string CaliperXP1Str = singleChartDialog.GetSettingsValue("CaliperXP1", SettingsText);
			double TempCaliperXP1 = 0.1;
			if (CaliperXP1Str.Length > 0)
			{
				TempCaliperXP1 = Convert.ToDouble(CaliperXP1Str);
			}

			string CaliperXP2Str = singleChartDialog.GetSettingsValue("CaliperXP2", SettingsText);
			// The default second X caliper sits 15 units after the first, scaled by the X axis
			// span. For example, with Span 300, 0.1 + 15/300 gives 0.15. A result at or past 1 is
			// pulled back to 0.95. A saved CaliperXP2 replaces this default.
			double LenInPixels = 15;
			double LenInPercents = LenInPixels / (((PlotAxis)singleChartDialog.Chart.XAxes[0]).Span);
			double TempCaliperXP2 = TempCaliperXP1 + LenInPercents;
			if (TempCaliperXP2 >= 1)
			{
				TempCaliperXP2 = 0.95;
			}
			if (CaliperXP2Str.Length > 0)
			{
				TempCaliperXP2 = Convert.ToDouble(CaliperXP2Str);
			}

			string CaliperYP1Str = singleChartDialog.GetSettingsValue("CaliperYP1", SettingsText);
			double TempCaliperYP1 = 0.1;
			if (CaliperYP1Str.Length > 0)
			{
				TempCaliperYP1 = Convert.ToDouble(CaliperYP1Str);
			}

			string CaliperYP2Str = singleChartDialog.GetSettingsValue("CaliperYP2", SettingsText);
			double TempCaliperYP2 = 0.228;
			if (CaliperYP2Str.Length > 0)
			{
				TempCaliperYP2 = Convert.ToDouble(CaliperYP2Str);
			}

			// DataCursors[1] holds the X caliper pair and DataCursors[2] the Y caliper pair,
			// matching the CaliperXP and CaliperYP keys; the grid is filled only after both are
			// positioned.
			singleChartDialog.Chart.DataCursors[1].Pointer1.Position = TempCaliperXP1;
			singleChartDialog.Chart.DataCursors[1].Pointer2.Position = TempCaliperXP2;
			singleChartDialog.Chart.DataCursors[2].Pointer1.Position = TempCaliperYP1;
			singleChartDialog.Chart.DataCursors[2].Pointer2.Position = TempCaliperYP2;
			CaliperForm.PopulateGrid();

			// READ EXCLUDED FROM SCORING FIELD

			string ExcludeFromScoringStr = singleChartDialog.GetSettingsValue("ExcludeFromScoring", SettingsText);
			// Only "Y", in either case, marks the chart as excluded; an empty or any other value
			// means included.
			ExcludeFromScoring = (ExcludeFromScoringStr.ToUpper() == "Y");
			// The exclusion is recorded under the upper-cased text of the selected tab, not under
			// TabName.
			ExcludeFromScoringList[tcChartSelect.SelectedTab.Text.ToUpper()] = ExcludeFromScoring;
			ReviewAndResetOfMeasurementAcceptedStatus(ExamNumber, ChartNumber);   // THIS IS DONE AFTER THE MEASURMENTS HAVE BEEN DEFINED AND POSITIONED
			GetAllMeasurementsAcceptedStatus();
			// LOAD STATE OF CHART
			if (!(LoadLTCString))
			{
				TimeReference = TempChartXMin;
				singleChartDialog.Chart.DataCursors[0].Pointer1.Position = TempDataCursor;
				SyncChartToTimeReference(TimeReference);
			}
			else
			{
				TempDataCursor = 0.1;
				singleChartDialog.Chart.DataCursors[0].Pointer1.Position = TempDataCursor;
				TimeReference = 0;
				SyncChartToTimeReference(TimeReference);
			}

			// A freshly imported legacy chart is written straight back under ChartName with the
			// current view state. Once saved there as ".ltc", the next load finds that file and
			// does not import again.
			if (LegacyChartImported)
			{
				SessionLogManager.CSessionLogManager SessionLog = new SessionLogManager.CSessionLogManager();
				SessionLog.StartSessionLogging(SessionFolder);
				SessionLog.LogMessage(SessionFolder, "Converted " + ChartName + "to 2015 format.");
				ChartXMinStr = TimeReference.ToString();
				singleChartDialog.SetSettingsValue("ChartXMin", ChartXMinStr, ref SettingsText);
				DataCursorStr = singleChartDialog.Chart.DataCursors[0].Pointer1.Position.ToString();
				singleChartDialog.SetSettingsValue("ChartDataCursor", DataCursorStr, ref SettingsText);
				singleChartDialog.SetSettingsValue("CaliperXP1", singleChartDialog.Chart.DataCursors[1].Pointer1.Position.ToString(), ref SettingsText);
				singleChartDialog.SetSettingsValue("CaliperXP2", singleChartDialog.Chart.DataCursors[1].Pointer2.Position.ToString(), ref SettingsText);
				singleChartDialog.SetSettingsValue("CaliperYP1", singleChartDialog.Chart.DataCursors[2].Pointer1.Position.ToString(), ref SettingsText);
				singleChartDialog.SetSettingsValue("CaliperYP2", singleChartDialog.Chart.DataCursors[2].Pointer2.Position.ToString(), ref SettingsText);
				GetAllMeasurementsAcceptedStatus();
				singleChartDialog.SetSettingsValue("ExcludeFromScoring", ExcludeFromScoring ? "Y" : "N", ref SettingsText);
				singleChartDialog.SetSettingsValue("AllMeasurementsAccepted", AllMeasurementsAccepted ? "Y" : "N", ref SettingsText);
				singleChartDialog.SaveChartLTC(ChartName, ExamFileText, PenConfigText, ExamNumber, ChartNumber,
									  SessionName, Examiner, Examinee, SessionDate, SessionTime, ExamFile, Device, SettingsText, ChartDataEdited);
				SessionLog.StopSessionLogging(SessionFolder);
			}
			tbDataInputMode.Text = Device;
			// The window title shows the session, exam and chart numbers of the loaded chart.
			Text = "Polygraph Pro Suite |Chartviewer| Session: " + SessionName + "   Exam: " + ExamNumber.ToString() + " Chart: " + ChartNumber.ToString();
			CaliperForm.Visible = ScoringToolVisible;
			BlockCaliperRecalculate = false;

			// CALIPER FIX

			CaliperRecalculateTimer.Stop();
			CaliperRecalculateTimer.Start();
			CaliperRecalculateTimer.Enabled = true;

			// The scoring form always gets the new exam text and active chart. Its grid is rebuilt
			// only when it is visible.
			ScoringForm.ExamFileText = ExamFileText;
			if (ScoringForm.Visible)
			{
				ScoringForm.InitializeMeasurementGrid();
				ScoringForm.SyncCaliperVisibilityToPreferences();
			}
			ScoringForm.ActiveChart = tcChartSelect.SelectedTab.Text;
			ScoringForm.UpdateWorkspaceConsensus();
			// With the scoring panel shown, the grids are rebuilt from the new chart.
			// Application.DoEvents lets pending UI messages run between the steps, and the scoring
			// timer is restarted.
			if (gbScoringAlgorithm.Visible)
			{
				BuildDGVFromLiveData();
				Application.DoEvents();
				InitializeMainDataGrid();
				Application.DoEvents();
				ReviewStatusConsensus();
				ScoringToolUpdateTimer.Stop();
				ScoringToolUpdateTimer.Enabled = true;
				ScoringToolUpdateTimer.Start();
				Cursor.Current = Cursors.WaitCursor;
			}

			DoAutoHideMetersAdjustments();

			// Restores the normal cursor after the wait cursor set during loading.
			Cursor.Current = Cursors.Default;
		}

		/// <summary>
		/// Hides every annotation whose name starts with "MEASUREMENTCALIPER_", in any letter case;
		/// other annotations keep their visibility.
		/// </summary>
		public void HideChartMeasurements(Plot Chart)
		{
			foreach (PlotAnnotationBase annot in Chart.Annotations)
			{
				if (annot.Name.ToUpper().StartsWith("MEASUREMENTCALIPER_"))
				{
					annot.Visible = false;
				}
			}
		}

		/// <summary>
		/// Autosaves the current view into the chart's ".ltcX" working file; LoadSelectedChart
		/// restores it from there. Nothing is written while BlockAutoSave is set.
		/// </summary>
		public void SaveSelectedChart(string TabName)
		{
			if (BlockAutoSave)
			{
				return;
			}
			// if scoring tools visible, that's when we need to do something about session completion

			if (gbScoringAlgorithm.Visible)
			{
				// A CSV file is produced only when every measurement is accepted and the scoring
				// panel is visible. Measurement calipers are hidden before the chart is saved.
				if (IsAllMeasurementsAccepted())
				{
					CreateCSVFile(TabName);
				}
				if (m_MeasurementGrid != null)
				{
					m_MeasurementGrid.HideCalipers();
				}
			}
			HideChartMeasurements(singleChartDialog.Chart);
			// Same tab-name parsing as in LoadSelectedChart, so the save path matches the load
			// path apart from the trailing "X".
			string EString = Pad000(TabName.Substring(0, TabName.LastIndexOf("/")).Substring(1));
			string CString = Pad000(TabName.Substring(TabName.LastIndexOf("C")).Substring(1));


			// TAB EXAMPLE:  E1/C1

			SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf("\\") + 1);

			// USE LTCX BECAUSE THIS IS THE WORKING (AUTOSAVE) FILE, AND DO NOT WANT TO OVERWRITE THE PATIENT'S SAVED CHART

			ChartName = SessionFolder + "\\" + SessionName + "_E" + EString + "C" + CString + ".ltcX";

			// Each autosave opens the session log, records the target file and closes the log
			// after saving.
			SessionLogManager.CSessionLogManager SessionLog = new SessionLogManager.CSessionLogManager();
			SessionLog.StartSessionLogging(SessionFolder);
			SessionLog.LogMessage(SessionFolder, ml.ml_string(195, "Autosaving chartviewer workspace: ") + ChartName);
			// TimeReference is stored as ChartXMin and comes back as the time offset when the
			// ".ltcX" file is next loaded.
			string ChartXMinStr = TimeReference.ToString();
			singleChartDialog.SetSettingsValue("ChartXMin", ChartXMinStr, ref SettingsText);
			string DataCursorStr = singleChartDialog.Chart.DataCursors[0].Pointer1.Position.ToString();
			singleChartDialog.SetSettingsValue("ChartDataCursor", DataCursorStr, ref SettingsText);
			singleChartDialog.SetSettingsValue("CaliperXP1", singleChartDialog.Chart.DataCursors[1].Pointer1.Position.ToString(), ref SettingsText);
			singleChartDialog.SetSettingsValue("CaliperXP2", singleChartDialog.Chart.DataCursors[1].Pointer2.Position.ToString(), ref SettingsText);
			singleChartDialog.SetSettingsValue("CaliperYP1", singleChartDialog.Chart.DataCursors[2].Pointer1.Position.ToString(), ref SettingsText);
			singleChartDialog.SetSettingsValue("CaliperYP2", singleChartDialog.Chart.DataCursors[2].Pointer2.Position.ToString(), ref SettingsText);
			// The accepted status is refreshed first so the "Y"/"N" flag written below reflects
			// the current measurements.
			GetAllMeasurementsAcceptedStatus();
			singleChartDialog.SetSettingsValue("ExcludeFromScoring", ExcludeFromScoring ? "Y" : "N", ref SettingsText);
			singleChartDialog.SetSettingsValue("AllMeasurementsAccepted", AllMeasurementsAccepted ? "Y" : "N", ref SettingsText);
			// Unlike the other flags, edited state is stored as "1" or "0".
			string ChartDataEditedStr = ChartDataEdited ? "1" : "0";
			singleChartDialog.SetSettingsValue("ChartDataEdited", ChartDataEditedStr, ref SettingsText);

			// The pen configuration is read live from the button panel rather than reusing
			// PenConfigText, so pen moves and colour changes are saved.
			singleChartDialog.SaveChartLTC(ChartName, ExamFileText, ReadPenConfiguration(), ExamNumber, ChartNumber,
								  SessionName, Examiner, Examinee, SessionDate, SessionTime, ExamFile, Device, SettingsText, ChartDataEdited);
			SessionLog.StopSessionLogging(SessionFolder);
			// The global settings are copied out and saved on every autosave as well.
			CopyOutGlobalSettings();
			GlobalSettings.Save();
		}

		/// <summary>
		///     must be in same order as BuildDefaultButtonData in graphing functions
		/// </summary>

		public string ReadPenConfiguration()
		{
			// Writes one block per control in the panel: name, position, visibility, trace
			// thickness, ARGB colour and value to four decimals (1.5 becomes "1.5000"), then a
			// blank line. Every control there is expected to be a ChartPen.
			StringBuilder SB = new StringBuilder();
			foreach (object ob in MovingButtonPanel.Controls)
			{
				ChartPen pen = ob as ChartPen;
				SB.AppendLine("PenName=" + pen.ButtonName);
				SB.AppendLine("PenPosition=" + pen.PercentPosition.ToString());
				SB.AppendLine("PenVisible=" + (pen.Visible ? "YES" : "NO"));
				SB.AppendLine("PenThickness=" + TraceThicknessFromPenName(pen.ButtonName).ToString());
				SB.AppendLine("PenColor=" + ColorToString(pen.Color));
				SB.AppendLine("PenValue=" + pen.Value.ToString("F4"));
				SB.AppendLine();
			}
			return SB.ToString();
		}

		/// <summary>
		/// Formats a colour as "A,R,G,B" decimal bytes; opaque red gives "255,255,0,0".
		/// </summary>
		public string ColorToString(Color c)
		{
			StringBuilder SB = new StringBuilder();
			SB.Append(c.A.ToString() + ",");
			SB.Append(c.R.ToString() + ",");
			SB.Append(c.G.ToString() + ",");
			SB.Append(c.B.ToString());
			return SB.ToString();
		}
		/// <summary>
		/// Looks up the pen's channel and returns its trace thickness cut to an int. O2 is stored
		/// as an XY trace and so is read from TraceXY; every other channel comes from Trace. A pen
		/// with no channel gives 0.
		/// </summary>
		public int TraceThicknessFromPenName(string PenName)
		{
			string ChannelName = singleChartDialog.ChannelNameFromPenName(PenName);
			if (ChannelName.Length > 0)
			{
				string CNUpper = ChannelName.ToUpper();
				if (CNUpper == "O2")
				{
					return (int)singleChartDialog.Chart.Channels.TraceXY[ChannelName].Trace.Thickness;
				}
				else
				{
					return (int)singleChartDialog.Chart.Channels.Trace[ChannelName].Trace.Thickness;
				}
			}
			return 0;
		}
		/// <summary>
		/// Each Collect flag is true when the named chart channel has a Count above zero, so
		/// channels absent from the loaded file count as not collected.
		/// </summary>
		public void SyncCollectFlagsWithChartChannels()
		{
			CollectEDA = singleChartDialog.Chart.Channels["EDA"].Count > 0;
			CollectRaw = singleChartDialog.Chart.Channels["EDA Raw"].Count > 0;
			CollectBP = singleChartDialog.Chart.Channels["Cardio"].Count > 0;
			CollectR1 = singleChartDialog.Chart.Channels["Resp1"].Count > 0;
			CollectR2 = singleChartDialog.Chart.Channels["Resp2"].Count > 0;
			// ignore B2B
			CollectEarRaw = singleChartDialog.Chart.Channels["Ear Raw"].Count > 0;
			CollectPGAUGE = singleChartDialog.Chart.Channels["PGraph"].Count > 0;
			CollectCM = singleChartDialog.Chart.Channels["CM"].Count > 0;
			CollectTEMP = singleChartDialog.Chart.Channels["Temp"].Count > 0;
			CollectMMS1 = singleChartDialog.Chart.Channels["MMS In 1"].Count > 0;
			CollectMMS2 = singleChartDialog.Chart.Channels["MMS In 2"].Count > 0;
			CollectMMS3 = singleChartDialog.Chart.Channels["MMS In 3"].Count > 0;
			CollectMMS4 = singleChartDialog.Chart.Channels["MMS In 4"].Count > 0;
			CollectMMS5 = singleChartDialog.Chart.Channels["MMS In 5"].Count > 0;
			CollectMMSCOMBINED = singleChartDialog.Chart.Channels["MMS Combined"].Count > 0;
			CollectAUX1 = singleChartDialog.Chart.Channels["Aux 1"].Count > 0;
			CollectAUX2 = singleChartDialog.Chart.Channels["Aux 2"].Count > 0;
			CollectO2 = singleChartDialog.Chart.Channels["O2"].Count > 0;
			CollectPupil = singleChartDialog.Chart.Channels["Pupil"].Count > 0;
			CollectBlink = singleChartDialog.Chart.Channels["Blink"].Count > 0;
			CollectMeterKOhms = singleChartDialog.Chart.Channels["MeterKOhms"].Count > 0;
			CollectMeterBP = singleChartDialog.Chart.Channels["MeterBP"].Count > 0;
			CollectMeterBPM = singleChartDialog.Chart.Channels["MeterBPM"].Count > 0;
			CollectMeterTemperature = singleChartDialog.Chart.Channels["MeterTemperature"].Count > 0;
			CollectMeterO2 = singleChartDialog.Chart.Channels["MeterO2"].Count > 0;
			CollectMeterVMR = singleChartDialog.Chart.Channels["Ear Raw"].Count > 0;
			CollectHRV = singleChartDialog.Chart.Channels["PostTestHRV"].Count > 0;
			CollectVMR = singleChartDialog.Chart.Channels["PostTestVMR"].Count > 0;
			CollectRE1 = singleChartDialog.Chart.Channels["PostTestRE1"].Count > 0;
			CollectRE2 = singleChartDialog.Chart.Channels["PostTestRE2"].Count > 0;

		}
		public void HideShowChartChannels()
		{
			// A channel shows only when it was collected and its Show setting is on; Ear Rate and
			// both B2B channels are always hidden.
			singleChartDialog.Chart.Channels["EDA"].Visible = CollectEDA && ShowEDA;
			singleChartDialog.Chart.Channels["EDA Raw"].Visible = CollectRaw && ShowRaw;
			singleChartDialog.Chart.Channels["Cardio"].Visible = CollectBP && ShowBP;
			singleChartDialog.Chart.Channels["Resp1"].Visible = CollectR1 && ShowR1;
			singleChartDialog.Chart.Channels["Resp2"].Visible = CollectR2 && ShowR2;
			singleChartDialog.Chart.Channels["Ear Rate"].Visible = false;
			singleChartDialog.Chart.Channels["Ear Raw"].Visible = CollectEarRaw && ShowEarRaw;
			singleChartDialog.Chart.Channels["PGraph"].Visible = CollectPGAUGE && ShowPGAUGE;
			singleChartDialog.Chart.Channels["CM"].Visible = CollectCM && ShowCM;
			singleChartDialog.Chart.Channels["B2B Cardio"].Visible = false;
			singleChartDialog.Chart.Channels["B2B Ear Clip"].Visible = false;
			singleChartDialog.Chart.Channels["Temp"].Visible = CollectTEMP && ShowTEMP;
			singleChartDialog.Chart.Channels["MMS In 1"].Visible = CollectMMS1 && ShowMMS1;
			singleChartDialog.Chart.Channels["MMS In 2"].Visible = CollectMMS2 && ShowMMS2;
			singleChartDialog.Chart.Channels["MMS In 3"].Visible = CollectMMS3 && ShowMMS3;
			singleChartDialog.Chart.Channels["MMS In 4"].Visible = CollectMMS4 && ShowMMS4;
			singleChartDialog.Chart.Channels["MMS In 5"].Visible = CollectMMS5 && ShowMMS5;
			singleChartDialog.Chart.Channels["MMS Combined"].Visible = CollectMMSCOMBINED && ShowMMSCOMBINED;
			// MMS labels and post-test point markers are synced right after their channels, so
			// they take the visibility just assigned.
			singleChartDialog.SyncMMSLabelsToChannelVisible();
			singleChartDialog.Chart.Channels["Aux 1"].Visible = CollectAUX1 && ShowAUX1;
			singleChartDialog.Chart.Channels["Aux 2"].Visible = CollectAUX2 && ShowAUX2;
			singleChartDialog.Chart.Channels["O2"].Visible = CollectO2 && ShowO2;
			singleChartDialog.Chart.Channels["Pupil"].Visible = CollectPupil && ShowPupil;
			singleChartDialog.Chart.Channels["Blink"].Visible = CollectBlink && ShowBlink;
			singleChartDialog.Chart.Channels["PostTestHRV"].Visible = CollectHRV && ShowHRV;
			singleChartDialog.Chart.Channels["PostTestVMR"].Visible = CollectVMR && ShowVMR;
			singleChartDialog.SyncPointMarkerToChannelVisible("VMRPointMarker", "PostTestVMR");
			singleChartDialog.Chart.Channels["PostTestRE1"].Visible = CollectRE1 && ShowRE1;
			singleChartDialog.SyncPointMarkerToChannelVisible("RE1PointMarker", "PostTestRE1");
			singleChartDialog.Chart.Channels["PostTestRE2"].Visible = CollectRE2 && ShowRE2;
			singleChartDialog.SyncPointMarkerToChannelVisible("RE2PointMarker", "PostTestRE2");
			// Only annotations whose type is exactly PlotAnnotationText are examined. Their
			// YAxisName aliases are mapped to channel names, and only a "MovementArrow" annotation
			// follows its channel's visibility.
			for (int i = 0; i < singleChartDialog.Chart.Annotations.Count; i++)
			{
				if (singleChartDialog.Chart.Annotations[i].GetType() == typeof(PlotAnnotationText))
				{
					PlotAnnotationText PAT = singleChartDialog.Chart.Annotations[i] as PlotAnnotationText;
					string YAxisName = PAT.YAxisName;
					// CRITICAL:  PlotAnnotationText with Name = "MovementArrow" only occurs in the gSWIMPassiveIndices chart.
					// Do not change the name of the MovementArrow annotation in the chart, or this link breaks
					if (YAxisName == "Respiration 1")
					{
						YAxisName = "Resp1";
					}
					if (YAxisName == "Respiration 2")
					{
						YAxisName = "Resp2";
					}
					if (YAxisName == "EAR")
					{
						YAxisName = "Ear Rate";
					}
					if (YAxisName == "RAW")
					{
						YAxisName = "EDA Raw";
					}
					if (YAxisName == "BP")
					{
						YAxisName = "Cardio";
					}
					if (PAT.Name.ToUpper() == "MOVEMENTARROW")
					{
						PAT.Visible = singleChartDialog.Chart.Channels[YAxisName].Visible;
					}
				}
			}
		}

		/// <summary>
		/// When called off the UI thread, the work is passed to the thread owning the EDA button
		/// with Invoke, which waits for it to finish.
		/// </summary>
		public void HideShowButtons()
		{
			if (MovingButtonPanel.mbEDA.InvokeRequired)
			{
				MovingButtonPanel.mbEDA.Invoke((MethodInvoker)delegate { HideShowButtonsInvoke(); });
				return;
			}
			else
			{
				HideShowButtonsInvoke();
			}
		}
		/// <summary>
		/// Buttons follow the same Collect AND Show rule as the chart channels, so each button
		/// matches its trace's visibility.
		/// </summary>
		public void HideShowButtonsInvoke()
		{
			MovingButtonPanel.mbEDA.Visible = CollectEDA && ShowEDA;
			MovingButtonPanel.mbEDARaw.Visible = CollectRaw && ShowRaw;
			MovingButtonPanel.mbBP.Visible = CollectBP && ShowBP;
			MovingButtonPanel.mbResp1.Visible = CollectR1 && ShowR1;
			MovingButtonPanel.mbResp2.Visible = CollectR2 && ShowR2;
			MovingButtonPanel.mbEarRaw.Visible = CollectEarRaw && ShowEarRaw;
			MovingButtonPanel.mbPGraph.Visible = CollectPGAUGE && ShowPGAUGE;
			MovingButtonPanel.mbCM.Visible = CollectCM && ShowCM;
			MovingButtonPanel.mbTemp.Visible = CollectTEMP && ShowTEMP;
			MovingButtonPanel.mbMMS1.Visible = CollectMMS1 && ShowMMS1;
			MovingButtonPanel.mbMMS2.Visible = CollectMMS2 && ShowMMS2;
			MovingButtonPanel.mbMMS3.Visible = CollectMMS3 && ShowMMS3;
			MovingButtonPanel.mbMMS4.Visible = CollectMMS4 && ShowMMS4;
			MovingButtonPanel.mbMMS5.Visible = CollectMMS5 && ShowMMS5;
			MovingButtonPanel.mbMMSCombined.Visible = CollectMMSCOMBINED && ShowMMSCOMBINED;
			MovingButtonPanel.mbAux1.Visible = CollectAUX1 && ShowAUX1;
			MovingButtonPanel.mbAux2.Visible = CollectAUX2 && ShowAUX2;
			MovingButtonPanel.mbO2.Visible = CollectO2 && ShowO2;
			MovingButtonPanel.mbHRV.Visible = CollectHRV && ShowHRV;
			MovingButtonPanel.mbVMR.Visible = CollectVMR && ShowVMR;
			MovingButtonPanel.mbRE1.Visible = CollectRE1 && ShowRE1;
			MovingButtonPanel.mbRE2.Visible = CollectRE2 && ShowRE2;
			MovingButtonPanel.mbPupil.Visible = CollectPupil && ShowPupil;
			MovingButtonPanel.mbBlink.Visible = CollectBlink && ShowBlink;
		}
		/// <summary>
		/// Each button takes its trace's colour. O2 is read from the XY trace collection, the same
		/// as in TraceThicknessFromPenName.
		/// </summary>
		public void SyncButtonColorsToChartTraces()
		{
			MovingButtonPanel.mbEDA.Color = singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color;
			MovingButtonPanel.mbEDARaw.Color = singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color;
			MovingButtonPanel.mbBP.Color = singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color;
			MovingButtonPanel.mbResp1.Color = singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color;
			MovingButtonPanel.mbResp2.Color = singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color;
			MovingButtonPanel.mbEarRaw.Color = singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color;
			MovingButtonPanel.mbPGraph.Color = singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color;
			MovingButtonPanel.mbCM.Color = singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color;
			MovingButtonPanel.mbMMS1.Color = singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color;
			MovingButtonPanel.mbMMS2.Color = singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color;
			MovingButtonPanel.mbMMS3.Color = singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color;
			MovingButtonPanel.mbMMS4.Color = singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color;
			MovingButtonPanel.mbMMS5.Color = singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color;
			MovingButtonPanel.mbMMSCombined.Color = singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color;
			MovingButtonPanel.mbAux1.Color = singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color;
			MovingButtonPanel.mbAux2.Color = singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color;
			MovingButtonPanel.mbO2.Color = singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color;
			MovingButtonPanel.mbHRV.Color = singleChartDialog.Chart.Channels.Trace["PostTestHRV"].Trace.Color;
			MovingButtonPanel.mbVMR.Color = singleChartDialog.Chart.Channels.Trace["PostTestVMR"].Trace.Color;
			MovingButtonPanel.mbRE1.Color = singleChartDialog.Chart.Channels.Trace["PostTestRE1"].Trace.Color;
			MovingButtonPanel.mbRE2.Color = singleChartDialog.Chart.Channels.Trace["PostTestRE2"].Trace.Color;
			MovingButtonPanel.mbPupil.Color = singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Color;
			MovingButtonPanel.mbBlink.Color = singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Color;
		}
	}
}
