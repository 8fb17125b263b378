/*
 * Resets the viewer, finds the charts in a session folder, turns them into chart tabs, and handles
 * saving and loading when the selected tab changes. EnumerateChartFileList returns chart names and
 * sets LegacyChartMode. BuildChartSelectTabs reads that flag, so it must run after enumeration.
 * GetExclusionStatusForTabs then reads each tab's container file and builds a table of
 * exclude-from-scoring flags, and LoadSelectedChart shows the chosen tab. InitialProgramLoad
 * clears the form, including LastSessionLoaded, before each session is opened.
 * OnSelectedChartChanged checks that field to decide whether a previous chart needs saving before
 * the next one loads.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using UtilitiesLibrary;
using Common;
using MultiLang;
using System.Diagnostics;

namespace ChartViewerNET
{
    public partial class ChartViewer : Form
    {
        /// <summary>
        /// Copies each pen button's location and value from this form's properties into
        /// GlobalSettings. Values flow one way only, so the form properties must already hold the
        /// current layout when this runs.
        /// </summary>
        public void SavePenValueLocationPropertiesIntoLocalVars()
        {
            // Save the General Panel Properties

            GlobalSettings.CvAutoEDALocation = ButtonLocationEDA;
            GlobalSettings.CvRAWEDALocation = ButtonLocationRaw;
            GlobalSettings.CvBPLocation = ButtonLocationBP;
            GlobalSettings.CvResp1Location = ButtonLocationR1;
            GlobalSettings.CvResp2Location = ButtonLocationR2;
            GlobalSettings.CvPLELocation = ButtonLocationEarRaw;
            GlobalSettings.CvPGaugeLocation = ButtonLocationPGAUGE;
            GlobalSettings.CvCMLocation = ButtonLocationCM;
            GlobalSettings.CvTempLocation = ButtonLocationTEMP;
            GlobalSettings.CvMMS1Location = ButtonLocationMMS1;
            GlobalSettings.CvMMS2Location = ButtonLocationMMS2;
            GlobalSettings.CvMMS3Location = ButtonLocationMMS3;
            GlobalSettings.CvMMS4Location = ButtonLocationMMS4;
            GlobalSettings.CvMMS5Location = ButtonLocationMMS5;
            GlobalSettings.CvMMSCombinedLocation = ButtonLocationMMSCOMBINED;
            GlobalSettings.CvAux1Location = ButtonLocationAUX1;
            GlobalSettings.CvAux2Location = ButtonLocationAUX2;
            GlobalSettings.CvO2Location = ButtonLocationO2;
            GlobalSettings.CvHRVLocation = ButtonLocationHRV;
            GlobalSettings.CvVRLocation = ButtonLocationVMR;
            GlobalSettings.CvRE1Location = ButtonLocationRE1;
            GlobalSettings.CvRE2Location = ButtonLocationRE2;
            GlobalSettings.CvPupilLocation = ButtonLocationPupil;
            GlobalSettings.CvBlinkLocation = ButtonLocationBlink;
            GlobalSettings.CvAutoEDAValue = ButtonValueEDA;
            GlobalSettings.CvRAWEDAValue = ButtonValueRaw;
            GlobalSettings.CvBPValue = ButtonValueBP;
            GlobalSettings.CvResp1Value = ButtonValueR1;
            GlobalSettings.CvResp2Value = ButtonValueR2;
            GlobalSettings.CvPLEValue = ButtonValueEarRaw;
            GlobalSettings.CvPGaugeValue = ButtonValuePGAUGE;
            GlobalSettings.CvCMValue = ButtonValueCM;
            GlobalSettings.CvTempValue = ButtonValueTEMP;
            GlobalSettings.CvMMS1Value = ButtonValueMMS1;
            GlobalSettings.CvMMS2Value = ButtonValueMMS2;
            GlobalSettings.CvMMS3Value = ButtonValueMMS3;
            GlobalSettings.CvMMS4Value = ButtonValueMMS4;
            GlobalSettings.CvMMS5Value = ButtonValueMMS5;
            GlobalSettings.CvMMSCombinedValue = ButtonValueMMSCOMBINED;
            GlobalSettings.CvAux1Value = ButtonValueAUX1;
            GlobalSettings.CvAux2Value = ButtonValueAUX2;
            GlobalSettings.CvO2Value = ButtonValueO2;
            GlobalSettings.CvHRVValue = ButtonValueHRV;
            GlobalSettings.CvVRValue = ButtonValueVMR;
            GlobalSettings.CvRE1Value = ButtonValueRE1;
            GlobalSettings.CvRE2Value = ButtonValueRE2;
            GlobalSettings.CvPupilValue = ButtonValuePupil;
            GlobalSettings.CvBlinkValue = ButtonValueBlink;
        }

        /// <summary>
        /// Pushes the channel show flags, the post-test calculate flags, and each trace's color and
        /// thickness from the chart into GlobalSettings. Every trace is looked up by its display
        /// name, so a channel missing from the chart stops the copy at that lookup.
        /// </summary>
        public void CopyOutGlobalSettings()
        {
            GlobalSettings.CvShowEDA = ShowEDA;
            GlobalSettings.CvShowRaw = ShowRaw;
            GlobalSettings.CvShowBP = ShowBP;
            GlobalSettings.CvShowResp1 = ShowR1;
            GlobalSettings.CvShowResp2 = ShowR2;
            GlobalSettings.CvShowEarRaw = ShowEarRaw;
            GlobalSettings.CvShowPGauge = ShowPGAUGE;
            GlobalSettings.CvShowCM = ShowCM;
            GlobalSettings.CvShowTemp = ShowTEMP;
            GlobalSettings.CvShowMMS1 = ShowMMS1;
            GlobalSettings.CvShowMMS2 = ShowMMS2;
            GlobalSettings.CvShowMMS3 = ShowMMS3;
            GlobalSettings.CvShowMMS4 = ShowMMS4;
            GlobalSettings.CvShowMMS5 = ShowMMS5;
            GlobalSettings.CvShowMMSCombined = ShowMMSCOMBINED;
            GlobalSettings.CvShowAux1 = ShowAUX1;
            GlobalSettings.CvShowAux2 = ShowAUX2;
            GlobalSettings.CvShowO2 = ShowO2;
            GlobalSettings.CvShowHRV = ShowHRV;
            GlobalSettings.CvShowVMR = ShowVMR;
            GlobalSettings.CvShowRE1 = ShowRE1;
            GlobalSettings.CvShowRE2 = ShowRE2;
            GlobalSettings.CvShowPupil = ShowPupil;
            GlobalSettings.CvShowBlink = ShowBlink;

            GlobalSettings.CvCalculateHRV = CalculateHRV;
            GlobalSettings.CvCalculateVMR = CalculateVMR;
            GlobalSettings.CvCalculateRE1 = CalculateRE1;
            GlobalSettings.CvCalculateRE2 = CalculateRE2;


            // The keys must match the names the chart's channels were created under. O2 is read
            // from the TraceXY collection rather than Trace, in both the color and the thickness
            // blocks.
            GlobalSettings.TraceColorEDA = singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color;
            GlobalSettings.TraceColorEDARaw = singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color;
            GlobalSettings.TraceColorResp1 = singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color;
            GlobalSettings.TraceColorResp2 = singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color;
            GlobalSettings.TraceColorCardio = singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color;
            GlobalSettings.TraceColorEarRaw = singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color;
            GlobalSettings.TraceColorPGraph = singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color;
            GlobalSettings.TraceColorCM = singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color;
            GlobalSettings.TraceColorTemp = singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Color;
            GlobalSettings.TraceColorMMSInput1 = singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color;
            GlobalSettings.TraceColorMMSInput2 = singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color;
            GlobalSettings.TraceColorMMSInput3 = singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color;
            GlobalSettings.TraceColorMMSInput4 = singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color;
            GlobalSettings.TraceColorMMSInput5 = singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color;
            GlobalSettings.TraceColorMMSCombined = singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color;
            GlobalSettings.TraceColorAux1 = singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color;
            GlobalSettings.TraceColorAux2 = singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color;
            GlobalSettings.TraceColorO2 = singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color;
            GlobalSettings.TraceColorHRV = singleChartDialog.Chart.Channels.Trace["PostTestHRV"].Trace.Color;
            GlobalSettings.TraceColorVMR = singleChartDialog.Chart.Channels.Trace["PostTestVMR"].Trace.Color;
            GlobalSettings.TraceColorRE1 = singleChartDialog.Chart.Channels.Trace["PostTestRE1"].Trace.Color;
            GlobalSettings.TraceColorRE2 = singleChartDialog.Chart.Channels.Trace["PostTestRE2"].Trace.Color;
            GlobalSettings.TraceColorPupil = singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Color;
            GlobalSettings.TraceColorBlink = singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Color;

            GlobalSettings.TraceThicknessEDA = (int)singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Thickness;
            GlobalSettings.TraceThicknessEDARaw = (int)singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Thickness;
            GlobalSettings.TraceThicknessResp1 = (int)singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Thickness;
            GlobalSettings.TraceThicknessResp2 = (int)singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Thickness;
            GlobalSettings.TraceThicknessCardio = (int)singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Thickness;
            GlobalSettings.TraceThicknessEarRaw = (int)singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Thickness;
            GlobalSettings.TraceThicknessPGraph = (int)singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Thickness;
            GlobalSettings.TraceThicknessCM = (int)singleChartDialog.Chart.Channels.Trace["CM"].Trace.Thickness;
            GlobalSettings.TraceThicknessTemp = (int)singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput1 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput2 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput3 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput4 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput5 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSCombined = (int)singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Thickness;
            GlobalSettings.TraceThicknessAux1 = (int)singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Thickness;
            GlobalSettings.TraceThicknessAux2 = (int)singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Thickness;
            GlobalSettings.TraceThicknessO2 = (int)singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Thickness;
            GlobalSettings.TraceThicknessHRV = (int)singleChartDialog.Chart.Channels.Trace["PostTestHRV"].Trace.Thickness;
            GlobalSettings.TraceThicknessVMR = (int)singleChartDialog.Chart.Channels.Trace["PostTestVMR"].Trace.Thickness;
            GlobalSettings.TraceThicknessRE1 = (int)singleChartDialog.Chart.Channels.Trace["PostTestRE1"].Trace.Thickness;
            GlobalSettings.TraceThicknessRE2 = (int)singleChartDialog.Chart.Channels.Trace["PostTestRE2"].Trace.Thickness;
            GlobalSettings.TraceThicknessPupil = (int)singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Thickness;
            GlobalSettings.TraceThicknessBlink = (int)singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Thickness;
        }

        /// <summary>
        /// Returns the form to a no-session state: meters are zeroed and hidden, the chart is
        /// emptied, the session fields and tabs are cleared, and the moving buttons are hidden.
        /// Both session-opening methods call it before loading a new session.
        /// </summary>
        public void InitialProgramLoad()
        {
            LegacyChartMode = false;

            ChartDataEdited = false;

            tbDataInputMode.Text = "";

            // Calipers and grid results are cleared only when the scoring algorithm group is
            // shown.
            if (gbScoringAlgorithm.Visible)
            {
                if (m_MeasurementGrid != null)
                    m_MeasurementGrid.HideCalipers();

                // Only the second column of each grid row is blanked; the other cells keep their
                // contents.
                for (int m = 0; m < dgvMain.Rows.Count; m++)
                    dgvMain.Rows[m].Cells[1].Value = "";
            }

            meterBP.HideShowStampButton = true;
            meterBPM.HideShowStampButton = true;
            meterEDAKOhms.HideShowStampButton = true;
            meterO2.HideShowStampButton = true;
            meterTEMP.HideShowStampButton = true;
            meterVMR.HideShowStampButton = true;
            meterHRV.HideShowStampButton = true;
            meterRE1.HideShowStampButton = true;
            meterRE2.HideShowStampButton = true;

            meterBP.Visible = false;
            meterBPM.Visible = false;
            meterEDAKOhms.Visible = false;
            meterO2.Visible = false;
            meterTEMP.Visible = false;
            meterVMR.Visible = false;
            meterHRV.Visible = false;
            meterRE1.Visible = false;
            meterRE2.Visible = false;

            gazePanel.Visible = false;

            singleChartDialog.ClearChartContents();

            singleChartDialog.MainDataCursorVisible = true;

            // The main data cursor is placed at 0.1 on the emptied chart and made user-editable.
            singleChartDialog.Chart.DataCursors[0].Pointer1.Position = 0.1;

            singleChartDialog.Chart.DataCursors[0].Enabled = true;
            singleChartDialog.Chart.DataCursors[0].UserCanEdit = true;

            singleChartDialog.ResetManualCalipers();

            ChartFileList.Clear();

            SessionFolder = "";
            ChartName = "";
            ExamFileText = "";
            PenConfigText = "";
            ExamNumber = 0;
            ChartNumber = 0;
            SessionName = "";
            Examiner = "";
            Examinee = "";
            SessionDate = "";
            ExamFile = "";
            Device = "";

            // An empty LastSessionLoaded is what OnSelectedChartChanged checks so that it does not
            // save a previous chart when the first tab of a new session is selected.
            LastSessionLoaded = "";

            Text = ml.ml_string(171, "Polygraph Pro Suite |Chartviewer| ");

            tcChartSelect.TabPages.Clear();

            meterEDAKOhms.Value = 0.0;
            meterBP.Value = 0.0;
            meterBPM.Value = 0.0;
            meterO2.Value = 0.0;
            meterTEMP.Value = 0.0;
            meterVMR.Value = 0.0;
            meterHRV.Value = 0.0;
            meterRE1.Value = 0.0;
            meterRE2.Value = 0.0;

            // Runs after ExamFile and ExamFileText have been emptied above, so the question tabs
            // are built from the cleared state.
            QuestionTabs.ConstructTabListFromEXAMFile();

            // All 24 moving pen buttons are hidden; nothing in this method shows them again.
            MovingButtonPanel.mbAux1.Visible = false;
            MovingButtonPanel.mbAux2.Visible = false;
            MovingButtonPanel.mbBP.Visible = false;
            MovingButtonPanel.mbCM.Visible = false;
            MovingButtonPanel.mbEarRaw.Visible = false;
            MovingButtonPanel.mbEDA.Visible = false;
            MovingButtonPanel.mbEDARaw.Visible = false;
            MovingButtonPanel.mbMMS1.Visible = false;
            MovingButtonPanel.mbMMS2.Visible = false;
            MovingButtonPanel.mbMMS3.Visible = false;
            MovingButtonPanel.mbMMS4.Visible = false;
            MovingButtonPanel.mbMMS5.Visible = false;
            MovingButtonPanel.mbMMSCombined.Visible = false;
            MovingButtonPanel.mbO2.Visible = false;
            MovingButtonPanel.mbHRV.Visible = false;
            MovingButtonPanel.mbVMR.Visible = false;
            MovingButtonPanel.mbRE1.Visible = false;
            MovingButtonPanel.mbRE2.Visible = false;
            MovingButtonPanel.mbPGraph.Visible = false;
            MovingButtonPanel.mbResp1.Visible = false;
            MovingButtonPanel.mbResp2.Visible = false;
            MovingButtonPanel.mbTemp.Visible = false;
            MovingButtonPanel.mbPupil.Visible = false;
            MovingButtonPanel.mbBlink.Visible = false;

            lvChartsToScore.Items.Clear();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenSessionWithPrompt();
        }

        /// <summary>
        /// Autosaves the currently selected chart, resets the form, asks the user for a session
        /// folder, and then builds the tabs and loads the first chart.
        /// </summary>
        public void OpenSessionWithPrompt()
        {
            // Whenever the scoring form is available, it is visible to the calling program and open sessions should autosave the current chart
            //  contents before opening a new one.
            if ((tcChartSelect.TabPages.Count > 0) && (tcChartSelect.SelectedTab != null))
            {
                if (ScoringForm.Visible)
                    ScoringForm.HideMeasurementGrid();

                if (gbScoringAlgorithm.Visible)
                {
                    if (m_MeasurementGrid != null)
                        m_MeasurementGrid.HideCalipers();
                }

                // The tab text is read here, before InitialProgramLoad clears the tab pages and
                // session fields the save would need.
                SaveSelectedChart(tcChartSelect.SelectedTab.Text);
            }

            // The reset happens before the dialog, so cancelling it still leaves the viewer empty.
            InitialProgramLoad();

            SelectSession sf = new SelectSession();

            sf.SessionsFolder = Utilities.GetMyPolygraphProFolder() + "\\Sessions";

            if (sf.ShowDialog() == DialogResult.OK)
            {
                // The chosen session name is joined to the folder value read back from the dialog,
                // not to the path set above.
                SessionFolder = sf.SessionsFolder + "\\" + sf.SelectedSession;

                ChartFileList = EnumerateChartFileList(SessionFolder);

                BuildChartSelectTabs(ChartFileList);

                // Get the  Exclude from Scoring of the tab before the repainting starts
                GetExclusionStatusForTabs();

                tcChartSelect.Refresh();

                if (tcChartSelect.TabPages.Count > 0)
                {
                    // Selecting index 0 happens while LastSessionLoaded is still empty from the
                    // reset, so the change handler has no previous chart to save.
                    tcChartSelect.SelectedIndex = 0;

                    if (ScoringForm.Visible)
                        ReloadScoringForm();

                    // The first tab is loaded explicitly here after the scoring form, if shown,
                    // has been reloaded.
                    string SelectedText = tcChartSelect.SelectedTab.Text;
                    LoadSelectedChart(SelectedText, false);

                    LoadChartsToScoreControl();
                }
            }
        }

        /// <summary>
        /// Opens a session by its folder name under Sessions, with no dialog and no save of the
        /// current chart. It raises the window and selects the tab whose text matches ChartName.
        /// BlockAutoSave stays true for the whole load.
        /// </summary>
        public void OpenNamedSession(string NamedSession, string ChartName)
        {
            BlockAutoSave = true;

            // We need to bring the App to the forefront of the desktop, if it isn't already.

            this.BringToFront();
            // Reading Handle yields the native window handle that the Win32 calls below need.
            IntPtr myHandle = this.Handle;

            // IsIconic reports a minimized window; only then is it restored before being brought
            // forward.
            if (IsIconic(myHandle))
            {
                // Command 9 is for normal window restore, used to restore minimized windows.
                ShowWindowAsync(myHandle, 9);
            }

            SetForegroundWindow(myHandle);

            // I don't know the precise sequence of instructions that get us next to the basic Chart opening routine,
            // so I'm just going to make a direct copy here and but it in place.
            InitialProgramLoad();

            // NamedSession is a folder name relative to the Sessions folder, not a full path.
            SessionFolder = Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + NamedSession;

            ChartFileList = EnumerateChartFileList(SessionFolder);

            BuildChartSelectTabs(ChartFileList);

            // Get the  Exclude from Scoring of the tab before the repainting starts
            GetExclusionStatusForTabs();

            tcChartSelect.Refresh();

            if (tcChartSelect.TabPages.Count > 0)
            {
                // If no tab matches ChartName, the first tab stays selected, and this method loads
                // no chart itself.
                tcChartSelect.SelectedIndex = 0;

                for (int i = 0; i < tcChartSelect.TabPages.Count; i++)
                {
                    // Both sides are uppercased, so "e1/c2" matches a tab named "E1/C2". The loop
                    // does not stop at a match, and the chart is loaded under the caller's
                    // spelling of the name.
                    if (tcChartSelect.TabPages[i].Text.ToUpper() == ChartName.ToUpper())
                    {
                        tcChartSelect.SelectedIndex = i;

                        // It's time to load the chart.
                        LoadSelectedChart(ChartName, false);
                    }
                }
            }
            // Autosave is re-enabled only after the tabs are built and the chart is loaded.
            BlockAutoSave = false;
        }

        /// <summary>
        /// Returns the chart names for a session folder in one of two forms. Legacy data lives in
        /// subfolders E1..E98 holding C1..C98 and gives names like "E3/C2". Otherwise each .ltc
        /// file in the folder root yields a name such as "E001C002". When any legacy folder exists,
        /// the .ltc files are ignored.
        /// </summary>
        public List<string> EnumerateChartFileList(string SessionFolder)
        {
            LegacyChartMode = false;

            List<string> NameList = new List<string> { };

            // First we check the Exams subfolders

            for (int Exam = 1; Exam < 99; Exam++)
            {
                // Both loops stop below 99, so exam and chart numbers above 98 are never found;
                // folder names are unpadded, e.g. "E3".
                if (Directory.Exists(SessionFolder + "\\" + "E" + Exam.ToString()))
                {
                    for (int Chart = 1; Chart < 99; Chart++)
                    {
                        if (Directory.Exists(SessionFolder + "\\" + "E" + Exam.ToString() + "\\" + "C" + Chart.ToString()))
                        {
                            // We've discovered a Legacy Exam\Chart Subfolder where the raw data resides.

                            NameList.Add("E" + Exam.ToString() + "/" + "C" + Chart.ToString());
                        }
                    }
                }
            }

            // BuildChartSelectTabs reads this flag, so this method must be called before it for
            // the same list.
            LegacyChartMode = NameList.Count > 0;

            if (LegacyChartMode)
            {
                return NameList;
            }

            // Only if we don't find legacy charts do we rebuild from the preferred .ltc containers in the root folder.

            // Windows lists the files by name; other systems do not, so they are put in that order.
            foreach (string dir_str in Directory.EnumerateFiles(SessionFolder, "*.ltc").OrderBy(f => f))
            {
                // The search pattern can also return longer extensions on Windows, such as .ltcX.
                // This check keeps only names ending exactly in .ltc, compared without regard to
                // case.
                if (dir_str.ToUpper().EndsWith(".LTC"))
                {
                    // I need to strip off any stuff to the left of the last '\'
                    string s = dir_str.Substring(dir_str.LastIndexOf("\\") + 1);
                    // Now I need to strip off the file extension
                    // Each filename has a "." version of the tab name
                    s = s.Substring(0, s.LastIndexOf("."));
                    // Extract the tab name after the final "_"
                    s = s.Substring(s.LastIndexOf("_") + 1);

                    NameList.Add(s);
                }
            }

            return NameList;
        }

        /// <summary>
        /// Replaces all chart tabs with one tab per name. Legacy names are used as given. Padded
        /// names are unpadded and split at the first "C", so each non-legacy name must contain a C.
        /// </summary>
        public void BuildChartSelectTabs(List<string> NameList)
        {
            tcChartSelect.TabPages.Clear();

            foreach (string s in NameList)
            {
                if (LegacyChartMode)
                {
                    tcChartSelect.TabPages.Add(s);

                }
                else
                {
                    string s2 = s;

                    // "E00" is replaced before "E0" so that three-digit numbers lose both zeros.
                    // For example, "E001C002" becomes "E1C002", then "E1C2", and the tab reads
                    // "E1/C2". "E010C010" becomes "E10C10" and the tab reads "E10/C10".
                    s2 = s2.Replace("E00", "E");
                    s2 = s2.Replace("E0", "E");
                    s2 = s2.Replace("C00", "C");
                    s2 = s2.Replace("C0", "C");

                    tcChartSelect.TabPages.Add(s2.Substring(0, s2.IndexOf("C")) + "/" + s2.Substring(s2.IndexOf("C")));
                }
            }
        }

        /// <summary>
        /// Looks for "E{exam}_C{chart}_Measurements.csv" in the session folder. If it is missing,
        /// every measurement rectangle on the chart is recolored as unaccepted. If the file exists,
        /// nothing is changed.
        /// </summary>
        public void ReviewAndResetOfMeasurementAcceptedStatus(int ExamID, int ChartID)
        {
            // Get the Measurements File into a List
            string MeasurementFile = SessionFolder + "\\" + "E" + ExamID.ToString() + "_C" + ChartID.ToString() + "_" + "Measurements.csv";
            if (!File.Exists(MeasurementFile))
            {
                // If there is no Measurement file, then lets change the color of the Measurement box to unaccepted
                foreach (Iocomp.Classes.PlotAnnotationBase a in singleChartDialog.Chart.Annotations)
                {
                    // Lets check for a rectangle and change the color to unaccepted.
                    if (a.GetType() == typeof(Iocomp.Classes.PlotAnnotationRectangle))
                    {
                        (a as Iocomp.Classes.PlotAnnotationRectangle).Fill.Pen.Color = ZalriRio.MeasurementCaliper.CALIPER_MODE_UNACCEPTED;
                    }
                }
            }

        }

        /// <summary>
        /// Sets AllMeasurementsAccepted to false as soon as one rectangle still has the unaccepted
        /// fill color. A chart with no rectangles counts as all accepted.
        /// </summary>
        public void GetAllMeasurementsAcceptedStatus()
        {
            bool AllMeasurementsAcceptedTemp = true;

            // First we need to go thru and see if all the measurements are accepted
            foreach (Iocomp.Classes.PlotAnnotationBase a in singleChartDialog.Chart.Annotations)
            {
                // Look for any rectangle that is still unaccepted
                if (a.GetType() == typeof(Iocomp.Classes.PlotAnnotationRectangle) &&
                    (a as Iocomp.Classes.PlotAnnotationRectangle).Fill.Pen.Color == ZalriRio.MeasurementCaliper.CALIPER_MODE_UNACCEPTED)
                {
                    AllMeasurementsAcceptedTemp = false;
                    break;
                }
            }

            AllMeasurementsAccepted = AllMeasurementsAcceptedTemp;

        }

        /// <summary>
        /// Rebuilds the exclude-from-scoring table, keyed by uppercased tab text, for every tab.
        /// The selected tab takes the in-memory ExcludeFromScoring value. Every other tab takes the
        /// value stored in its .ltc or .ltcX file, or false if neither file exists or no flag line
        /// is found.
        /// </summary>
        public void GetExclusionStatusForTabs()
        {
            ExcludeFromScoringList.Clear();

            foreach (TabPage tp in tcChartSelect.TabPages)
            {
                string NameKey = tp.Text.ToUpper();

                // Add requires tab texts to be unique once uppercased; a repeated name would be
                // added twice.
                ExcludeFromScoringList.Add(NameKey, false);

                // Ignore tp(TabPage), if it is currently the selected.
                if ((tcChartSelect.SelectedTab != null) && (tcChartSelect.SelectedTab.Text.ToUpper() == NameKey))
                {
                    // Lookup this settings record instead of the one in storage.
                    ExcludeFromScoringList[tcChartSelect.SelectedTab.Text.ToUpper()] = this.ExcludeFromScoring;
                    continue;
                }

                string TabE;
                string TabC;
                string FullSessionFolderText;
                string LTCFilename;

                // Example: the tab "E1/C2" gives "E1", then "1", then "001" for the exam, and
                // "C2", then "2", then "002" for the chart. That yields "<folder
                // name>_E001C002.ltc", the same pattern that EnumerateChartFileList takes apart.
                TabE = Pad000(NameKey.Substring(0, NameKey.LastIndexOf("/")).Substring(1));
                TabC = Pad000(NameKey.Substring(NameKey.LastIndexOf("C")).Substring(1));

                FullSessionFolderText = SessionFolder.Substring(SessionFolder.LastIndexOf("\\") + 1);

                LTCFilename = SessionFolder + "\\" + FullSessionFolderText + "_E" + TabE + "C" + TabC + ".ltc";

                // When a compressed .ltcX file exists, it is read in preference to the plain .ltc.
                if (File.Exists(LTCFilename + "X")) // It's a compressed file
                    LTCFilename += "X";
                if (File.Exists(LTCFilename))
                {
                    CTextFileRead rtf = new CTextFileRead(LTCFilename);

                    // Loop until we find the specific line we want OR hit end of file.

                    while (!rtf.Eof())
                    {
                        string curline = rtf.ReadLine();

                        if (curline.IndexOf("ExcludeFromScoring=") >= 0)
                        {
                            // Index 19 is the first character after "ExcludeFromScoring=", which
                            // is 19 characters long. This assumes the key starts the line; only
                            // "Y" or "y" sets the flag.
                            if ((curline[19] == 'Y') || (curline[19] == 'y'))
                                ExcludeFromScoringList[tp.Text.ToUpper()] = true;

                            break;
                        }
                    }

                    rtf.Close();
                }
            }
        }

        /// <summary>
        /// Saves the previously loaded chart and loads the newly selected tab, unless autoscoring
        /// is running. SelectedChartInterlock makes nested calls, such as those raised while a
        /// chart loads, return at once.
        /// </summary>
        private void OnSelectedChartChanged(object sender, EventArgs e)
        {
            if (AutoscoreActive)
                return;

            if (SelectedChartInterlock)
                return;

            SelectedChartInterlock = true;

            TabControl tc = sender as TabControl;

            // The interlock must be released on this early exit, or every later tab change would
            // be ignored.
            if (tc.SelectedTab == null)
            {
                SelectedChartInterlock = false;
                return;
            }

            string TabName = tc.SelectedTab.Text.ToUpper();

            // We also want to cache the previously active tab, if any, but we don't want to do this when a new session was just loaded.

            if (LastSessionLoaded.Trim().Length > 0)
            {
                if (ScoringForm.Visible)
                {
                    // The scoring CSV is written and the grid hidden before the chart is saved
                    // under the old name.
                    ScoringForm.CreateCSVFile(LastSessionLoaded);

                    ScoringForm.HideMeasurementGrid();
                }

                if (gbScoringAlgorithm.Visible)
                {
                    if (m_MeasurementGrid != null)
                        m_MeasurementGrid.HideCalipers();
                }

                SaveSelectedChart(LastSessionLoaded);
            }

            // The new chart is loaded under the uppercased tab text.
            LoadSelectedChart(TabName, false);

            SelectedChartInterlock = false;
        }

        /// <summary>
        /// Keeps the last three characters of "000" plus the number. For example, 7 gives "0007"
        /// and returns "007", while 1234 gives "0001234" and returns "234", so values above 999
        /// lose their leading digits.
        /// </summary>
        public string Pad000(int n)
        {
            string s = "000" + n.ToString();

            return s.Substring(s.Length - 3);
        }

        /// <summary>
        /// Same padding for a numeric string: "12" gives "00012" and returns "012".
        /// </summary>
        public string Pad000(string n)
        {
            string s = "000" + n;

            return s.Substring(s.Length - 3);
        }

        /// <summary>
        /// Deletes the .ltc and .ltcX files for one tab, if present. The file prefix comes from
        /// SessionName, and the numbers are padded from the "E1/C2" tab form, as in
        /// GetExclusionStatusForTabs.
        /// </summary>
        public void RemoveLegacyChartCache(string TabName)
        {
            string TabE;
            string TabC;
            string LTCFilename;

            TabE = Pad000(TabName.Substring(0, TabName.LastIndexOf("/")).Substring(1));
            TabC = Pad000(TabName.Substring(TabName.LastIndexOf("C")).Substring(1));

            LTCFilename = SessionFolder + "\\" + SessionName + "_E" + TabE + "C" + TabC + ".ltc";

            if (File.Exists(LTCFilename))
                File.Delete(LTCFilename);

            if (File.Exists(LTCFilename + "X"))
                File.Delete(LTCFilename + "X");
        }
    }
}
