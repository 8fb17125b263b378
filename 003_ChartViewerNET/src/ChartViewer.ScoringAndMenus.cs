/*
 * Runs automatic scoring, printing, PDD export and several menu and layout actions for the chart
 * viewer. Autoscore is split into stages: each call to AutoScoreSelectedChartsScoringTool does one
 * stage. For each selected chart it loads the chart, accepts its measurements, writes a CSV and
 * saves it. It then builds the question lists and an XML config and starts the chosen external
 * scoring program. ASStage, ASChartList, ASChartCount, ExamCSVFiles and the two question lists
 * carry state from one call to the next, so GenerateLTScoringConfig must run after
 * BuildExamCSVFileList and both question generators. The layout methods shift controls by the
 * toolbar height or the scoring panel width, then realign the chart area to whichever meters are
 * visible.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using SpreadsheetGear;
using Iocomp.Classes;
using UtilitiesLibrary;
using System.IO.Ports;
using ZalriRio;
using System.Linq;
using MultiLang;
namespace ChartViewerNET
{
	public partial class ChartViewer : Form
	{
		/// <summary>
		/// Runs one stage per call, chosen by ASStage. Stage 0 builds the chart list, 1 picks and
		/// loads the next chart, 2 accepts all measurements, 3 writes the CSV, 4 saves and goes
		/// back to 1, 9999 builds the scoring inputs and starts the program, and 10000 tidies up.
		/// Each stage sets the next stage and calls ContinueAutoscore before it returns. With three
		/// charts, stage 1 runs four times; on the fourth run ASChartCount equals 3, so the run
		/// moves to 9999.
		/// </summary>
		public void AutoScoreSelectedChartsScoringTool()
		{
			// Disabled on entry; each stage that needs to continue calls ContinueAutoscore itself
			// before returning.
			AutoScoreTimer.Enabled = false;
			switch (ASStage)
			{
				case 0:
					AutoscoreActive = true;
					OriginalChart = tcChartSelect.SelectedTab.Text;
					ASChartList = GetChartsToScore();
					if (ASChartList.Count > 0)
					{
						Cursor.Current = Cursors.WaitCursor;
						// The progress window stays hidden while its range is set and is shown
						// afterwards. Max equals the chart count, so Current reaches Max on the
						// last chart.
						ASProgress = new AutoscoreProgress();
						ASProgress.Visible = false;
						ASProgress.Max = ASChartList.Count;
						ASProgress.Current = 0;
						ASProgress.Visible = true;
						// DoEvents lets the progress window paint before the first chart is
						// processed.
						Application.DoEvents();
						ASStage = 1;
						ContinueAutoscore(100);
					}
					else
					{
						MessageBox.Show(ml.ml_string(177, "No charts have been selected for scoring.  Check charts to score in the 'Charts To Score' section and then try again."), ml.ml_string(182, "AUTOSCORE"), MessageBoxButtons.OK);
						AutoscoreActive = false;
					}
					// With an empty list the stage stays 0 and nothing re-arms the timer, so the
					// run ends here.
					return;
				case 1:
					if (ASChartCount < ASChartList.Count)  //repeat for all charts to score
					{
						ASCurrentChart = ASChartList[ASChartCount];
						// ASChartCount is raised before the message is built, so it reads as a
						// 1-based position: the first chart shows "Processing chart 1 of N".
						ASChartCount++;
						ASProgress.Message = ml.ml_string(196, "Processing chart ") + ASChartCount.ToString() + ml.ml_string(197, " of ") + ASChartList.Count.ToString();
						ASProgress.Current = ASChartCount;
						Application.DoEvents();
						// The tab is selected and the chart loaded here; stages 2 to 4 all work on
						// the ASCurrentChart set just above.
						SelectChartTabByName(ASCurrentChart);
						LoadSelectedChart(ASCurrentChart, false);
						ASStage = 2;
						ContinueAutoscore(500);
					}
					else
					{
						ASStage = 9999;
						ContinueAutoscore(50);
					}
					return;
				case 2:
					AcceptAll();
					AllMeasurementsAccepted = true;
					ASStage = 3;
					ContinueAutoscore(50);
					return;
				case 3:
					// Stage 9999 looks for an E#_C#_Measurements.csv for every checked chart and
					// stops the run if any one is missing.
					CreateCSVFile(ASCurrentChart);
					ASStage = 4;
					ContinueAutoscore(50);
					return;
				case 4:
					SaveSelectedChart(ASCurrentChart);
					// After the save, control returns to stage 1 for the next chart.
					ASStage = 1;
					ContinueAutoscore(50);
					return;
				case 9999:
					ASProgress.Message = ml.ml_string(198, "Starting the scoring program...");
					Application.DoEvents();
					// Order matters here. BuildExamCSVFileList fills ExamCSVFiles and the two
					// generators fill the question lists, and GenerateLTScoringConfig then writes
					// all three into the XML that InvokeScoringProgram passes to the external
					// program.
					if (BuildExamCSVFileList())  //make sure each selected chart has a corresponding measurements file
					{
						GenerateRelevantQuestions();
						GenerateComparisonQuestions();
						GenerateLTScoringConfig();
						InvokeScoringProgram();
					}
					else
					{
						MessageBox.Show(ml.ml_string(178, "One or more of the charts selected for scoring have not been processed.  Unable to continue with the Autoscore function."), ml.ml_string(182, "AUTOSCORE"));
					}
					// Reached whether or not the program was started, so cleanup still follows the
					// error message.
					ASStage = 10000;
					ContinueAutoscore(1000);
					return;
				case 10000:
					ResetAutoscoreStateMachine();//prevents leftover internal state
					Cursor.Current = Cursors.Default;
					RebuildConsensusCache();
					UpdateWorkspaceConsensus();
					AutoscoreActive = false;
					return;
			}
		}
		public void InvokeScoringProgram()
		{
			// Matching uses trimmed upper-case text, so a selection of "oss " still matches OSS.
			string SummaryType = cbAlgorithm.SelectedItem.ToString().Trim().ToUpper();//"OSS" or "LT RELATIVE MAGNITUDE"
			string App = "";
			// Same path that GenerateLTScoringConfig writes to.
			string ConfigFile = SessionFolder + "\\LTScoringConfig.xml";
			string Arguments = "";
			// The OSS program gets the full config path plus the configuration folder. The other
			// two get the session folder and the bare config file name, and SOLREREX also gets
			// "Report" between them. Any other selection starts nothing.
			switch (SummaryType)
			{
				case "OSS":
					App = "CalbeZo.exe";
					Arguments += "\"" + ConfigFile + "\"";
					Arguments += " ";
					Arguments += "\"" + UtilitiesLibrary.Utilities.GetMyPolygraphProConfigurationFolder() + "\"";
					RunExternalApp(App, Arguments);
					break;
				case "LT RELATIVE MAGNITUDE":
					App = "Limestone-RelativeMagnitude.exe";
					Arguments += "\"" + SessionFolder + "\"";
					Arguments += " ";
					Arguments += "\"LTScoringConfig.xml\"";
					RunExternalApp(App, Arguments);
					break;
				case "SOLREREX":
					App = "SOLREREX.exe";
					Arguments += "\"" + SessionFolder + "\"";
					Arguments += " ";
					Arguments += "\"Report\"";
					Arguments += " ";
					Arguments += "\"LTScoringConfig.xml\"";
					RunExternalApp(App, Arguments);
					break;
			}
		}
		/// <summary>
		/// This writes LTScoringConfig.xml in the session folder, and InvokeScoringProgram points
		/// the external program at that file. Session details, question labels and text, and file
		/// paths are escaped for XML; the other values are written as they stand.
		/// </summary>
		public void GenerateLTScoringConfig(bool ManualReview = false)
		{
			// Session logging is started here and stopped only after the file has been written.
			SessionLogManager.CSessionLogManager logman = new SessionLogManager.CSessionLogManager();
			logman.StartSessionLogging(SessionFolder);
			logman.LogMessage(SessionFolder, "Updating scoring configuration file.");
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			// The declared UTF-16 matches Encoding.Unicode in the final write, which is UTF-16
			// little-endian with a byte order mark.
			sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-16\"?>");

			sb.AppendLine("<LTScoreSession>");
			// The combo index plus one, so the first entry is written as 1; with no selection the
			// index is -1 and 0 is written.
			sb.AppendLine  ("<TestType>" + (cbTestType.SelectedIndex + 1).ToString() + "</TestType>");
			sb.AppendLine  ("<SessionName>" + XmlText(SessionName) + "</SessionName>");
			sb.AppendLine  ("<Examiner>" + XmlText(Examiner) + "</Examiner>");
			sb.AppendLine  ("<Examinee>" + XmlText(Examinee) + "</Examinee>");
			sb.AppendLine  ("<ExamDate>" + XmlText(SessionDate) + "</ExamDate>");
			sb.AppendLine  ("<RelevantQuestionText>");
			// An empty list still writes the open and close tags.
			foreach (RelevantQuestionEntry obj in RelevantQuestions)
			{
				sb.AppendLine("<RelevantQuestion label=\"" + XmlText(obj.Label) + "\">");
				sb.AppendLine(XmlText(obj.QuestionText));
				sb.AppendLine("</RelevantQuestion>");
			}
			sb.AppendLine("</RelevantQuestionText>");
			sb.AppendLine("<ComparisonQuestionText>");
			foreach (ComparisonQuestionEntry obj in ComparisonQuestions)
			{
				sb.AppendLine("<ComparisonQuestion label=\"" + XmlText(obj.Label) + "\">");
				sb.AppendLine(XmlText(obj.QuestionText));
				sb.AppendLine("</ComparisonQuestion>");
			}
			sb.AppendLine("</ComparisonQuestionText>");
			sb.AppendLine("<CalculationType>");
			sb.AppendLine  ("<EDA>" + GlobalSettings.CvEDAMeasurement + "</EDA>");
			sb.AppendLine  ("<RAW>" + GlobalSettings.CvEDARawMeasurement + "</RAW>");
			sb.AppendLine  ("<BP>" + GlobalSettings.CvBPMeasurement + "</BP>");
			sb.AppendLine  ("<RESP1>" + GlobalSettings.CvResp1Measurement + "</RESP1>");
			sb.AppendLine  ("<RESP2>" + GlobalSettings.CvResp2Measurement + "</RESP2>");
			// PULSE takes the EarRaw setting from GlobalSettings, both here and in the interval
			// block below.
			sb.AppendLine  ("<PULSE>" + GlobalSettings.CvEarRawMeasurement + "</PULSE>");
			sb.AppendLine  ("<PGAUGE>" + GlobalSettings.CvPGaugeMeasurement + "</PGAUGE>");
			sb.AppendLine  ("<TEMP>" + GlobalSettings.CvTemperatureMeasurement + "</TEMP>");
			sb.AppendLine  ("<CM>" + GlobalSettings.CvCMMeasurement + "</CM>");
			sb.AppendLine  ("<PUPIL>" + GlobalSettings.CvPupilMeasurement + "</PUPIL>");
			sb.AppendLine("</CalculationType>");
			sb.AppendLine("<CalculationTimeMax>");
			sb.AppendLine  ("<EDA>" + GlobalSettings.CvEDAInterval + "</EDA>");
			sb.AppendLine  ("<RAW>" + GlobalSettings.CvEDARawInterval + "</RAW>");
			sb.AppendLine  ("<BP>" + GlobalSettings.CvBPInterval + "</BP>");
			sb.AppendLine  ("<RESP1>" + GlobalSettings.CvResp1Interval + "</RESP1>");
			sb.AppendLine  ("<RESP2>" + GlobalSettings.CvResp2Interval + "</RESP2>");
			sb.AppendLine  ("<PULSE>" + GlobalSettings.CvEarRawInterval + "</PULSE>");
			sb.AppendLine  ("<PGAUGE>" + GlobalSettings.CvPGaugeInterval + "</PGAUGE>");
			sb.AppendLine  ("<TEMP>" + GlobalSettings.CvTemperatureInterval + "</TEMP>");
			sb.AppendLine  ("<CM>" + GlobalSettings.CvCMInterval + "</CM>");
			sb.AppendLine  ("<PUPIL>" + GlobalSettings.CvPupilInterval + "</PUPIL>");
			sb.AppendLine("</CalculationTimeMax>");
			sb.AppendLine("<MeasurementData>");
			//include file locations...
			foreach (string s in ExamCSVFiles)
			{
				sb.AppendLine("<MeasurementsFile>" + XmlText(s) + "</MeasurementsFile>");
			}
			sb.AppendLine("</MeasurementData>");
			// ManualReview defaults to false, so the autoscore path writes 0.
			sb.AppendLine("<ManualReview>" + (ManualReview ? "1" : "0") + "</ManualReview>");
			// Any index other than 0, including -1 for no selection, writes 1.
			sb.AppendLine("<EdaType>" + (cbEDAMode.SelectedIndex == 0 ? "0" : "1") + "</EdaType>");
			sb.AppendLine("<BPType>" + (cbBPMode.SelectedIndex == 0 ? "0" : "1") + "</BPType>");
			sb.AppendLine("</LTScoreSession>");
			// WriteAllText replaces any existing file of that name.
			File.WriteAllText(SessionFolder + "\\LTScoringConfig.xml",sb.ToString(),System.Text.Encoding.Unicode);
			logman.StopSessionLogging(SessionFolder);
		}
		/// <summary>
		/// Null becomes empty text. SecurityElement.Escape replaces &lt;, &gt;, &amp;, quote and
		/// apostrophe with entities, so a label "R1&amp;2" is written as R1&amp;amp;2.
		/// </summary>
		private static string XmlText(object v)
		{
			return v == null ? "" : System.Security.SecurityElement.Escape(v.ToString());
		}
		/// <summary>
		/// Builds RelevantQuestions from ExamFileText. Entries are separated by ~, and each holds a
		/// label and its text separated by |; any parts after the second are ignored. Leading
		/// digits and spaces are skipped only for the test, and the stored label keeps them. For
		/// example, "1R5|Did you..." is tested as "R5", so it counts, and its Label stays "1R5".
		/// </summary>
		public void GenerateRelevantQuestions()
		{
			RelevantQuestions.Clear();
			// The shared ExamFileText field itself is reassigned, so the removed line breaks stay
			// removed for later readers; running this twice changes nothing more.
			ExamFileText = ExamFileText.Replace("\r", "");
			ExamFileText = ExamFileText.Replace("\n", "");
			string[] SubQuestions = ExamFileText.Split('~');//split questions at the ~ character
			foreach (string s in SubQuestions)
			{
				string[] Components = s.Split('|');
				if (Components.Length < 2) continue;//split failed
				string TestString = Components[0].Trim().ToUpper();
				while (TestString.Length > 1 && IsSpaceOrNum(TestString)) TestString = TestString.Substring(1);//ignore leading spaces or numbers
				// An empty label has length 0, so the loop above never runs and the entry is
				// skipped. The loop always leaves at least one character, so "12" ends as "2" and
				// is skipped here too.
				if (TestString.Length <= 0) continue;
				// Because of the ToUpper above, a lowercase r also counts.
				if (TestString[0] != 'R') continue;//not a relevant question
				RelevantQuestionEntry obj = new RelevantQuestionEntry();
				obj.Label = Components[0].Trim();
				obj.QuestionText = Components[1].Trim();
				RelevantQuestions.Add(obj);
			}
		}
		/// <summary>
		/// Same parsing as GenerateRelevantQuestions, but it keeps entries whose first character
		/// that is neither a digit nor a space is C, and fills ComparisonQuestions.
		/// </summary>
		public void GenerateComparisonQuestions()
		{
			ComparisonQuestions.Clear();
			ExamFileText = ExamFileText.Replace("\r", "");
			ExamFileText = ExamFileText.Replace("\n", "");
			string[] SubQuestions = ExamFileText.Split('~');//split questions at the ~ character
			foreach (string s in SubQuestions)
			{
				string[] Components = s.Split('|');
				if (Components.Length < 2) continue;//split failed
				string TestString = Components[0].Trim().ToUpper();
				while (TestString.Length > 1 && IsSpaceOrNum(TestString)) TestString = TestString.Substring(1);//ignore leading spaces or numbers
				if (TestString.Length <= 0) continue;
				if (TestString[0] != 'C') continue;//not a comparison question
				ComparisonQuestionEntry obj = new ComparisonQuestionEntry();
				obj.Label = Components[0].Trim();
				obj.QuestionText = Components[1].Trim();
				ComparisonQuestions.Add(obj);
			}
		}
		/// <summary>
		/// Only the first character is tested. Callers trim first, so the spaces it meets are inner
		/// ones: "1 R3" becomes " R3" and then "R3".
		/// </summary>
		public bool IsSpaceOrNum(string s)
		{
			string TestString = "0123456789 ";
			if (s.Length > 0)
			{
				if (TestString.Contains(s[0])) return true;
			}
			return false;
		}
		/// <summary>
		/// Adds one measurements file per checked row of lvChartsToScore and skips unchecked rows;
		/// with no checked rows it returns true and an empty list. It returns false at the first
		/// missing file and leaves the files found so far in the list.
		/// </summary>
		public bool BuildExamCSVFileList()
		{
			ExamCSVFiles.Clear();
			foreach (ListViewItem LI in lvChartsToScore.Items)
			{
				if (LI.Checked)
				{
					//need to check if the file(s) exist
					string[] Comps = LI.Text.Split('/');
					// Each part loses its first character before parsing. "E1/C02" gives 1 and 2,
					// and the int conversion drops leading zeros, so the file looked for is
					// E1_C2_Measurements.csv. Text with no / or with non-numeric parts throws.
					Comps[0] = Comps[0].Substring(1);
					Comps[1] = Comps[1].Substring(1);
					int Exam = Convert.ToInt32(Comps[0]);
					int Chart = Convert.ToInt32(Comps[1]);
					string FileName = SessionFolder + "\\E" + Exam.ToString() + "_C" + Chart.ToString() + "_Measurements.csv";
					if (File.Exists(FileName))
					{
						ExamCSVFiles.Add(FileName);
					}
					else
					{
						return false;
					}
				}
			}
			return true;
		}
		public void CreateCSVFile(string Chart)
		{
			string aChartNum = BuildCSVFileNameFromTabText(Chart);
			BuildCSVFile(aChartNum);
		}
		/// <summary>
		/// Does the whole run in one blocking call through ScoringForm, with DoEvents after each
		/// step so the window keeps repainting. Unlike the staged version, it neither checks for
		/// CSV files nor writes the question lists and config before starting the scoring program.
		/// </summary>
		public void AutoScoreSelectedChartsX()
		{
			string OriginalChart = tcChartSelect.SelectedTab.Text;
			List<string> ChartList = ScoringForm.GetChartsToScore();
			if (ChartList.Count > 0)
			{
				AutoscoreProgress Progress = new AutoscoreProgress();
				Progress.Visible = false;
				Progress.Max = ChartList.Count;
				Progress.Current = 0;
				int idx = 0;
				foreach (string s in ChartList)  //repeat for all charts to score
				{
					idx++;
					Progress.Message = ml.ml_string(196, "Processing chart ") + idx.ToString() + ml.ml_string(197, " of ") + ChartList.Count.ToString();
					Progress.Visible = true;
					Progress.Current = idx;
					Application.DoEvents();
					SelectChartTabByName(s);
					Application.DoEvents();
					ReloadScoringForm();
					Application.DoEvents();
					ScoringForm.AcceptALL();
					Application.DoEvents();
					AllMeasurementsAccepted = true;
					ScoringForm.CreateCSVFile(s);
					Application.DoEvents();
					SaveSelectedChart(s);
					Application.DoEvents();
				}
				Progress.Message = ml.ml_string(198, "Starting the scoring program...");
				Application.DoEvents();
				ScoringForm.InvokeScoringProgram();
				Application.DoEvents();
				// The progress window is closed only on this path; the empty branch never creates
				// one.
				Progress.Close();
			}
			else
			{
				MessageBox.Show(ml.ml_string(177, "No charts have been selected for scoring.  Check charts to score in the 'Charts To Score' section and then try again."), ml.ml_string(182, "AUTOSCORE"), MessageBoxButtons.OK);
			}
		}
		private void OnAutoscoreTimer(object sender, EventArgs e)
		{
			// While the scoring panel is shown, ticks drive the staged scoring-tool version;
			// otherwise they go to AutoScoreSelectedCharts.
			if (gbScoringAlgorithm.Visible)
			{
				AutoScoreSelectedChartsScoringTool();
			}
			else
			{
				AutoScoreSelectedCharts();
			}
		}
		private void printToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoPrinting();
		}
		public void PrintingFormInvoked()
		{
			// The current chart is saved first so that printing reads its latest state.
			TabControl TC = tcChartSelect;
			if (TC.SelectedTab != null)
			{
				string Chart = TC.SelectedTab.Text;
				SaveSelectedChart(Chart);
			}
			List<string> FilesToPrint = PrintingForm.GetFilesToPrint();
			if (FilesToPrint.Count == 0)
			{
				MessageBox.Show(ml.ml_string(183, "No files were selected for printing."), ml.ml_string(184, "Printing"));
				return;
			}
			PrintingModule PM = new PrintingModule();
			PM.DefaultPenSettings = ReadPenConfiguration();
			// The form's choices are stored in GlobalSettings and saved with GlobalSettings.Save
			// before the module reads them back.
			GlobalSettings.FePrintMaskSessionDetails = PrintingForm.MaskSessionDetails;
			GlobalSettings.FePrintShowMeasurements = PrintingForm.ShowMeasurements;
			PM.Settings = GlobalSettings;
			GlobalSettings.Save();
			PM.MaskSessionDetails = GlobalSettings.FePrintMaskSessionDetails;
			PM.ShowMeasurements = GlobalSettings.FePrintShowMeasurements;
			// The system default printer is switched to the user's choice for this run and set
			// back to the saved name afterwards.
			string OriginalPrinterName = ZalriRio.PrintingModule.GetDefaultPrinter();
			ZalriRio.PrintingModule.SetDefaultPrinter(PrintingForm.GetSelectedPrinter());
			PrintingProgress Progress = new PrintingProgress();
			Progress.Visible = false;
			Progress.Max = FilesToPrint.Count;
			Progress.CurrentValue = 0;
			Progress.Visible = true;
			Application.DoEvents();
			foreach (string Name in FilesToPrint)
			{
				Progress.CurrentFile = Name;
				// Cancel is checked only after each file, so the file in progress always finishes.
				// CurrentValue is raised before printing, so the window shows 1 during the first
				// file.
				Progress.CurrentValue++;
				PM.PrintFile(Name);
				if (Progress.Cancelled) break;
			}
			Progress.Visible = false;
			Progress = null;
			ZalriRio.PrintingModule.SetDefaultPrinter(OriginalPrinterName);
		}
		public void PDDExportFormInvoked()
		{
			// Same flow as printing but without the printer switch: save the current chart, take
			// the selected files, and export each one until cancelled.
			TabControl TC = tcChartSelect;
			if (TC.SelectedTab != null)
			{
				string Chart = TC.SelectedTab.Text;
				SaveSelectedChart(Chart);
			}
			List<string> FilesToPrint = PDDExportForm.GetFilesToExport();
			if (FilesToPrint.Count == 0)
			{
				MessageBox.Show(ml.ml_string(181, "No files were selected for PDD export."), ml.ml_string(94, "PDD Export"));
				return;
			}
			PDDExportModule PM = new PDDExportModule();
            PM.DefaultPenSettings = ReadPenConfiguration();
			PrintingProgress Progress = new PrintingProgress();
			Progress.Visible = false;
			Progress.Max = FilesToPrint.Count;
			Progress.CurrentValue = 0;
			Progress.Visible = true;
			Application.DoEvents();
			foreach (string Name in FilesToPrint)
			{
				Progress.CurrentFile = Name;
				Progress.CurrentValue++;
				PM.ExportFile(Name);
				if (Progress.Cancelled) break;
			}
			Progress.Visible = false;
			Progress = null;
		}

		private void toolStripButton8_Click(object sender, EventArgs e)
		{
			DoPrinting();
		}

		private void DoPrinting()
		{
			// Needs a loaded session. The form is filled only while it is hidden, so pressing
			// print while it is open keeps its current fields.
			if (SessionFolder.Length == 0)
			{
				MessageBox.Show(ml.ml_string(179, "Please load a session first."), ml.ml_string(199, "Printing..."));
				return;
			}
			if (!PrintingForm.Visible)
			{
                PrintingForm.SetPrinterList(ZalriRio.PrintingModule.ListAllPrinters(), ZalriRio.PrintingModule.GetDefaultPrinter());
				PrintingForm.SessionName = SessionName;
				PrintingForm.SessionFolder = SessionFolder;
                PrintingForm.Visible = true;
            }
		}

		private void restoreBackupsToolStripMenuItem_Click(object sender, EventArgs e)
		{
            RunExternalApp("Restore.exe", "");
		}

		private void programOptionsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoProgramOptions();
		}

		private void videoWindowToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoVideoWindow();
		}

		private void stackChartsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoStackCharts();
		}

		private void gridLinesToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoGridLinesMenuItem();
		}

		public void DoGridLinesMenuItem()
		{
			// Toggles the grid lines and keeps the menu check mark in step with them.
			if (singleChartDialog.GridLinesVisible)
			{
				singleChartDialog.GridLinesVisible = false;
				gridLinesToolStripMenuItem.Checked = false;
			}
			else
			{
				singleChartDialog.GridLinesVisible = true;
				gridLinesToolStripMenuItem.Checked = true;
			}
		}

		private void exportPDDToolStripMenuItem_Click(object sender, EventArgs e)
		{
			DoPDDExport();
		}

		private void DoPDDExport()
		{
			if (SessionFolder.Length == 0)
			{
				MessageBox.Show(ml.ml_string(179, "Please load a session first."), ml.ml_string(200, "PDD Export..."));
				return;
			}
			if (!PDDExportForm.Visible)
			{
				PDDExportForm.SessionName = SessionName;
				PDDExportForm.SessionFolder = SessionFolder;
				PDDExportForm.Visible = true;
			}
		}

		private void chooseFontToolStripMenuItem_Click(object sender, EventArgs e)
		{
			FontDialog FD = new FontDialog();
			FD.Font = QuestionTabs.rtbQuestionText.Font;
			// A cancelled dialog changes nothing; otherwise the font goes to the question text box
			// and to GlobalSettings.
			if (FD.ShowDialog() == DialogResult.OK)
			{
				QuestionTabs.rtbQuestionText.Font = FD.Font;
				GlobalSettings.QuestionTabsAreaFont = FD.Font;
			}
		}

		private void showToolbarToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Flips the check mark, stores it in the user settings and lays out the window to
			// match; btnToolbarRolluup_Click does exactly the same.
			showToolbarToolStripMenuItem.Checked = (!showToolbarToolStripMenuItem.Checked);
			ChartViewerNET.Properties.Settings.Default.ShowToolbar = showToolbarToolStripMenuItem.Checked;
			ChartViewerNET.Properties.Settings.Default.Save();
			ShowHideToolbar(showToolbarToolStripMenuItem.Checked);
		}

		private void ShowHideToolbar(bool Show)
		{
			tsMain.Visible = Show;
			// The height is read after the visibility change. The controls move down by it when
			// the toolbar is shown and up when hidden, while the panel and chart dialog shrink or
			// grow by the same amount so their bottoms stay put. The moves are relative, so each
			// call must match a real change in visibility. With a 25-pixel toolbar, showing it
			// moves singleChartDialog down 25 and makes it 25 shorter.
			int iHeight = tsMain.Height;
			if (Show)
			{
				btnToolbarRolluup.Top = btnToolbarRolluup.Top + iHeight;
				btnToolbarRolluup.Text = "";
				btnToolbarRolluup.Image = ChartViewerNET.Properties.Resources.Arrow_Up;
				meterEDAKOhms.Top = meterEDAKOhms.Top + iHeight;
				meterBP.Top = meterBP.Top + iHeight;
				meterBPM.Top = meterBPM.Top + iHeight;
				meterTEMP.Top = meterTEMP.Top + iHeight;
				meterO2.Top = meterO2.Top + iHeight;
				meterVMR.Top = meterVMR.Top + iHeight;
				meterHRV.Top = meterHRV.Top + iHeight;
				meterRE1.Top = meterRE1.Top + iHeight;
				meterRE2.Top = meterRE2.Top + iHeight;
                gazePanel.Top = gazePanel.Top + iHeight;

				tcChartSelect.Top = tcChartSelect.Top + iHeight;
				tbDataInputMode.Top = tbDataInputMode.Top + iHeight;
				MovingButtonPanel.Top = MovingButtonPanel.Top + iHeight;
				MovingButtonPanel.Height = MovingButtonPanel.Height - iHeight;
				singleChartDialog.Top = singleChartDialog.Top + iHeight;
				singleChartDialog.Height = singleChartDialog.Height - iHeight;
			}
			else
			{
				btnToolbarRolluup.Top = btnToolbarRolluup.Top - iHeight;
				btnToolbarRolluup.Text = "";
				btnToolbarRolluup.Image = ChartViewerNET.Properties.Resources.Arrow_Down;
				meterEDAKOhms.Top = meterEDAKOhms.Top - iHeight;
				meterBP.Top = meterBP.Top - iHeight;
				meterBPM.Top = meterBPM.Top - iHeight;
				meterTEMP.Top = meterTEMP.Top - iHeight;
				meterO2.Top = meterO2.Top - iHeight;
				meterVMR.Top = meterVMR.Top - iHeight;
				meterHRV.Top = meterHRV.Top - iHeight;
				meterRE1.Top = meterRE1.Top - iHeight;
				meterRE2.Top = meterRE2.Top - iHeight;
                gazePanel.Top = gazePanel.Top - iHeight;

				tcChartSelect.Top = tcChartSelect.Top - iHeight;
				tbDataInputMode.Top = tbDataInputMode.Top - iHeight;
				MovingButtonPanel.Top = MovingButtonPanel.Top - iHeight;
				MovingButtonPanel.Height = MovingButtonPanel.Height + iHeight;
				singleChartDialog.Top = singleChartDialog.Top - iHeight;
				singleChartDialog.Height = singleChartDialog.Height + iHeight;
			}
		}

		private void btnToolbarRolluup_Click(object sender, EventArgs e)
		{
			showToolbarToolStripMenuItem.Checked = (!showToolbarToolStripMenuItem.Checked);
			ChartViewerNET.Properties.Settings.Default.ShowToolbar = showToolbarToolStripMenuItem.Checked;
			ChartViewerNET.Properties.Settings.Default.Save();
			ShowHideToolbar(showToolbarToolStripMenuItem.Checked);
		}

		private bool AreMetersShowing()
		{
			//return true if any meter is visible
			return (meterBP.Visible || meterBPM.Visible || meterEDAKOhms.Visible || meterHRV.Visible || meterO2.Visible || meterTEMP.Visible || meterVMR.Visible || meterRE1.Visible || meterRE2.Visible
                || gazePanel.Visible);
		}
		private void OnAutoHideMetersTimer(object sender, EventArgs e)
		{
			// One-shot: the timer turns itself off before making the adjustment.
			AutoHideMetersTimer.Enabled = false;
			DoAutoHideMetersAdjustments();
		}
		public void DoAutoHideMetersAdjustments()
		{
			bool metersShowing = AreMetersShowing();
			// The last state is cached, so the method returns early when neither meter visibility
			// nor panel visibility has changed, and repeated calls move nothing.
			if (metersShowing == LastMetersShowing && gbScoringAlgorithm.Visible == LastScoringToolShowing) return;
			LastMetersShowing = metersShowing;
			LastScoringToolShowing = gbScoringAlgorithm.Visible;
			// The left edge is set 4 pixels right of meterBP while any meter or the scoring panel
			// is shown, and 4 pixels from the left otherwise.
			int iGap = 4;
			if (metersShowing || gbScoringAlgorithm.Visible)
			{
				SetLeftPositionRightFixed(singleChartDialog, meterBP.Right + iGap);
				SetLeftPositionRightFixed(tcChartSelect, meterBP.Right + iGap);
			}
			else
			{
				if (!metersShowing && !gbScoringAlgorithm.Visible)
				{
					SetLeftPositionRightFixed(singleChartDialog, iGap);
					SetLeftPositionRightFixed(tcChartSelect, iGap);
				}
			}
		}

		private void tsbPReview_Click(object sender, EventArgs e)
		{
			if (tcChartSelect.TabPages.Count == 0)
			{
				MessageBox.Show(ml.ml_string(180, "Please load a session."), "pReview");
				return;
			}
			string Chart = tcChartSelect.SelectedTab.Text;
			// For tab text "E1/C2", the part before the last / minus its first character gives 1.
			// The part after the last C minus the C gives 2. Each number then goes through Pad000.
			string eNum = Pad000(Chart.Substring(0, Chart.LastIndexOf("/")).Substring(1));
			string cNum = Pad000(Chart.Substring(Chart.LastIndexOf("C")).Substring(1));
			// SessionName is overwritten with the last folder name of SessionFolder.
			SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf("\\") + 1);
			string FileName = SessionFolder + "\\" + SessionName + "_E" + eNum + "C" + cNum + ".ltc";
			// A file with an extra X on its name is used in preference when it exists.
			if (File.Exists(FileName+"X")) FileName += "X";

			PDDExportModule PM = new PDDExportModule();
			PM.DefaultPenSettings = ReadPenConfiguration();
			
			Application.DoEvents();
			string OutputFolder = SessionFolder + "\\pReview";
			// CreateDirectory does nothing if the folder already exists.
			Directory.CreateDirectory(OutputFolder);
			Cursor.Current = Cursors.WaitCursor;
			Application.DoEvents();
			PM.ExportFile(FileName);
			Cursor.Current = Cursors.Default;
			// pReview opens the module's LastExportFile, with the output folder as the second
			// argument.
			string Arguments = "\"" + PM.LastExportFile + "\"" + " " + "\"" + OutputFolder + "\"";
			RunExternalApp("pReview.exe", Arguments);
		}

		private void addNoteToolStripMenuItem1_Click(object sender, EventArgs e)
		{
			// Only while the editor is closed. The note is placed where the menu item sits.
			if (!singleChartDialog.NoteEditor.Visible)
			{
				ToolStripDropDownItem TSM = sender as ToolStripDropDownItem;
				Point p = TSM.GetCurrentParent().PointToScreen(TSM.Bounds.Location);
				p = singleChartDialog.PointToClient(p);
				// A percentage measured from the bottom: with height 400 and p.Y 100 the result is
				// 75.
				singleChartDialog.NoteEditor.YReference = 100.0 - 100.0 * ((double)p.Y / (double)singleChartDialog.Height);
				double span = singleChartDialog.Chart.XAxes[0].Span;
				double min = singleChartDialog.Chart.XAxes[0].Min;
				// X maps onto the visible time span: chart width 800, p.X 200, span 20 and min 10
				// give 15.
				double t = ((double)p.X / (double)singleChartDialog.Chart.Width) * span + min;
				singleChartDialog.NoteEditor.TimeReference = t;
				singleChartDialog.NoteEditor.Text = "";
				singleChartDialog.NoteEditor.Visible = true;
			}
		}

		private void OnAutoScoreClearTimer(object sender, EventArgs e)
		{
			// One-shot: the timer turns itself off, then calls SyncALL once.
			AutoScoreClearTimer.Enabled = false;
			ScoringForm.SyncALL();
		}

		private void copyTextToClipboardToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// The clipboard is cleared even when nothing gets copied. Clipboard.SetText throws on
			// empty text, which is why the length is checked.
			Clipboard.Clear();
			if (QuestionTabs == null) return;
			string s = QuestionTabs.SelectedQuestionText;
			if (s.Length > 0)
			{
				Clipboard.SetText(s);
			}
		}

		private void secInchToolStripMenuItem13_Click(object sender, EventArgs e)
		{
			// The other scale check marks are cleared first so only this one stays checked.
			ClearAllSecInchCheckMarks();
			singleChartDialog.SetChartTimeScale(2.0);
			GlobalSettings.XAxisScaleFactor = 2.0;
			secInchToolStripMenuItem13.Checked = true;
			singleChartDialog.StopScrolling();
		}

		private void tsbShowHideScoringTool_Click(object sender, EventArgs e)
		{
			// Refused while the Measurements & Scoring window is open. Otherwise the panels follow
			// the button's checked state, and the extra text in column 1 of every dgvMain row is
			// blanked. The grid is then rebuilt if the panel is shown, or the calipers are hidden
			// if it is not.
			if (ScoringForm.Visible)
			{
				MessageBox.Show("The scoring tool can not be active when the Measurements & Scoring window is open.", "Scoring Tool");
				return;
			}
			HideShowScoringToolControls(tsbShowHideScoringTool.Checked);
			if (tsbShowHideScoringTool.Checked)
			{
				ConfigureScoringTool();
			}
			//clear extra info from dgvMain
			for (int i = 0; i < dgvMain.Rows.Count; i++)
			{
				dgvMain.Rows[i].Cells[1].Value = "";
			}
			Application.DoEvents();
			if (gbScoringAlgorithm.Visible)
			{
				InitializeMainDataGrid();
				ShowHideSelectedQuestionTypes();
				UpdateDGVMeasurementsFromLiveData();
			}
			else
			{
				//should hide calipers (if shown)
				if (m_MeasurementGrid != null)
				{
					m_MeasurementGrid.HideCalipers();
				}
			}
		}
		public void HideShowScoringToolControls(bool bShow)
		{
			gbScoringAlgorithm.Visible = bShow;
			gbQuestionTypes.Visible = bShow;
			gbChartsToScore.Visible = bShow;
			gbCurrentChartButtons.Visible = bShow;
			dgvMain.Visible = bShow;
			gbAllChartsButtons.Visible = bShow;
			// The signed panel width: plus when showing, minus when hiding. The question tabs,
			// playback buttons, meters and gaze panel all get the same value.
			int move = -(gbScoringAlgorithm.Width);
			if (bShow) move = gbScoringAlgorithm.Width;
			SetLeftPositionRelative(QuestionTabs, move);
			SetLeftPosition(btnRewind, move);
			SetLeftPosition(btnPlayPause, move);
			SetLeftPosition(meterBP, move);
			SetLeftPosition(meterBPM, move);
			SetLeftPosition(meterEDAKOhms, move);
			SetLeftPosition(meterHRV, move);
			SetLeftPosition(meterO2, move);
			SetLeftPosition(meterTEMP, move);
			SetLeftPosition(meterVMR, move);
			SetLeftPosition(meterRE1, move);
			SetLeftPosition(meterRE2, move);
            SetLeftPosition(gazePanel, move);

			// Run last so that the changed panel visibility gets past its early return and the
			// chart area is realigned.
			DoAutoHideMetersAdjustments();
		}
	}
}
