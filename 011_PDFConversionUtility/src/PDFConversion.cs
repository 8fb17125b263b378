/*
 * Runs a two-phase batch job from a WinForms window. First it walks the chosen root folder and
 * writes every .LIP archive it finds into a text list. Then it unzips each listed archive into a
 * work folder, loads every chart inside, and writes an exam-text PDF and a chart-image PDF beside
 * the archive. The phase is stored in the CurrentStep setting as 0, 1 or 2, and a checkpoint file
 * holds the last finished list line, so a later Run resumes after it. All work runs on the UI
 * thread: Pump calls Application.DoEvents inside the loops, so the timer can show Message in the
 * status bar and the Stop button can clear Running, which the main loops test. The rest of the
 * class keeps trace colours, thicknesses, visibility and pen positions in step between the chart,
 * the pen panel beside it and the saved settings.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;
using System.Text;
using System.IO;
using ZalriRio;
using Aspose.Words;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Classes;
using System.Drawing;
using System.Diagnostics;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Common;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using XceedZipLib;
using UtilitiesLibrary;

namespace PDFConversionUtility
{
    public partial class PDFConversion : Form
    {
        /// <summary>
        /// Status text shared by the work loops and the timer. The property reads and writes under
        /// MessageLock, and OnUIUpdate takes the same lock to read _Message directly, so any new
        /// reader of _Message must take that lock as well.
        /// </summary>
        public string Message { get { string retMsg = ""; lock (MessageLock) { retMsg = _Message; } return retMsg; } set { lock (MessageLock) { _Message = value; } } }
        public object MessageLock = new object();
        private string _Message = "";

        /// <summary>
        /// Working data lives under the user's Documents folder. TempFolder sits inside it and is
        /// deleted and recreated at the start of every processing run, so nothing placed there
        /// survives a run.
        /// </summary>
        public string DataFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\LTPDF Conversion";
        public string TempFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\LTPDF Conversion\Conversion Work";
        /// <summary>
        /// These four start as bare names with a leading backslash. The constructor prefixes
        /// DataFolder once, so InputSessionList becomes DataFolder + "\InputSessions.txt". In
        /// design mode that step is skipped and they stay relative.
        /// </summary>
        public string InputSessionList = "\\InputSessions.txt";
        public string CheckpointFile = "\\Checkpoint.txt";
        public string ConversionLog = "\\ConversionLog.txt";
        public string ErrorLog = "\\ErrorLog.txt";

        /// <summary>
        /// Set by btnRun_Click and cleared by StopProcessing. The loops only see a Stop click when
        /// a Pump lets the click run and the next Running test follows, so stopping is not
        /// immediate.
        /// </summary>
        public bool Running = false;
        public TraceOptions TraceOptionsForm;
        /// <summary>
        /// Current phase of the job. RetrieveCurrentStep and SaveCurrentStep load and save it
        /// through the CurrentStep setting, btnRun_Click branches on it, and OnUIUpdate shows it in
        /// the status bar.
        /// </summary>
        public ProgramSteps CurrentStep;
        public ProgramOptions ProgramOptions;
        /// <summary>
        /// EnumerateChartNames sets this for each session. It is true when the session has
        /// E&lt;n&gt;\C&lt;n&gt; folders and false when it falls back to .ltc files. The chart loop
        /// reads it to choose between the import module and LoadChartLTCFile, and to pick the
        /// status text.
        /// </summary>
        public bool LegacyChartMode = false;

        /// <summary>
        /// Wires the helper forms and the pen-panel events, sets up the unzip control, creates the
        /// data folders, makes the file paths absolute and restores the saved phase. In the
        /// designer everything after InitializeComponent is skipped.
        /// </summary>
        public PDFConversion()
        {
            InitializeComponent();
            singleChartDialog.MainDataCursorVisible = false;
            if (!this.DesignMode)
            {
                // Hookup all the producct licenses if needed.
                Aspose.Words.License lcnsWord = new Aspose.Words.License();
                lcnsWord.SetLicense("Aspose.Words.lic");
                // A failed licence call only shows a message box. Construction carries on.
                bool bLicenseStatus = m_XCeedZip.License("XCEED-ZIP-LICENSE-KEY");
                m_XCeedZip.Visible = false;
                if (bLicenseStatus == false) MessageBox.Show("XCeedZip.License failed.");

                // The trace options form is created once and kept hidden. Its four events apply,
                // cancel or keep colour and thickness changes for whatever Channel the right-click
                // handler last put on it.
                TraceOptionsForm = new TraceOptions();
                TraceOptionsForm.Visible = false;
                TraceOptionsForm.TraceChangesPermanent += TraceOptionsForm_TraceChangesPermanent;
                TraceOptionsForm.TraceChangesCancelled += TraceOptionsForm_TraceChangesCancelled;
                TraceOptionsForm.TraceColorChanged += TraceOptionsForm_TraceColorChanged;
                TraceOptionsForm.TraceThicknessChanged += TraceOptionsForm_TraceThicknessChanged;

                // The options form is also created once and hidden. Its ApplySettings event
                // reapplies pen and channel visibility from the settings.
                ProgramOptions = new ProgramOptions();
                ProgramOptions.Hide();
                ProgramOptions.ApplySettings += ProgramOptions_ApplySettings;

                // Setup events for moving button panel behind the chart.
                MovingButtonPanel.ValueChanging += mbpButtonPanel_ValueChanged;
                // Dragging, moving and left-clicking a pen all go to the same handler, which
                // rescales and recentres that pen's trace. A right-click opens the trace options
                // form instead.
                MovingButtonPanel.ValueChanged += mbpButtonPanel_ValueChanged;
                MovingButtonPanel.Moved += mbpButtonPanel_ValueChanged;
                MovingButtonPanel.IndicatorLeftClicked += mbpButtonPanel_ValueChanged;
                MovingButtonPanel.IndicatorRightClicked += MovingButtonPanel_IndicatorRightClicked;
                // These pens are hidden here and again in ShowHideButtons, whatever the settings
                // hold.
                MovingButtonPanel.mbHRV.Visible = false;
                MovingButtonPanel.mbVMR.Visible = false;
                MovingButtonPanel.mbRE1.Visible = false;
                MovingButtonPanel.mbRE2.Visible = false;
                MovingButtonPanel.mbPupil.Visible = false;
                MovingButtonPanel.mbBlink.Visible = false;

                // Setup XCeed Zip Utility
                m_XCeedZip.IgnoredExtraHeaders |= xcdExtraHeader.xehSecurityDescriptor;
                // ExtractLipToFolder sets these same properties again before each unzip, so
                // changing them only here does not change how archives are extracted.
                m_XCeedZip.ProcessSubfolders = true;
                m_XCeedZip.FilesToProcess = "*";

                // Make sure temp folder and data folder exist.
                Directory.CreateDirectory(TempFolder);
                Directory.CreateDirectory(DataFolder);
                // Run once, here, so the paths are absolute for every later File call. Calling it
                // a second time would double the DataFolder prefix.
                InputSessionList = DataFolder + InputSessionList;
                CheckpointFile = DataFolder + CheckpointFile;
                ConversionLog = DataFolder + ConversionLog;
                ErrorLog = DataFolder + ErrorLog;

                // Resuming in the processing phase: the status bar shows the file-name part of the
                // checkpoint line. For example, "C:\Data\A\s1.lip" shows "Checkpoint: s1.lip".
                // OnUIUpdate replaces tsStatus on its next tick.
                RetrieveCurrentStep();

                if (CurrentStep == ProgramSteps.ProcessFiles)
                {
                    string strResume = "";
                    if (File.Exists(CheckpointFile))
                    {
                        strResume = File.ReadAllText(CheckpointFile);
                    }
                    if (strResume.Trim().Length > 0)
                    {
                        // Forward slashes are turned into backslashes before searching, so both
                        // separators work. With no separator, where is -1 and Substring(0) keeps
                        // the whole text.
                        int where = strResume.Replace('/', '\\').LastIndexOf("\\");
                        tsStatus.Text = "Checkpoint: " + strResume.Substring(where + 1);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes saved settings into the UI. It applies trace visibility, thickness and colour to
        /// the chart, copies the resulting trace colours onto the pen buttons, then sets each pen's
        /// saved percent position. OnFormLoad calls it after ApplyProgramOptions.
        /// </summary>
        public void SyncProgramToProperties()
        {
            // Order matters. The chart traces must hold their saved colours before the next call
            // copies those colours onto the buttons.
            SyncChartTracesToButtons();

            SyncProgramSettingsToChartTraces();

            MovingButtonPanel.mbEDA.PercentPosition = Properties.Settings.Default.PosEDA;
            MovingButtonPanel.mbEDARaw.PercentPosition = Properties.Settings.Default.PosRAW;
            MovingButtonPanel.mbBP.PercentPosition = Properties.Settings.Default.PosBP;
            MovingButtonPanel.mbResp1.PercentPosition = Properties.Settings.Default.PosResp1;
            MovingButtonPanel.mbResp2.PercentPosition = Properties.Settings.Default.PosResp2;
            MovingButtonPanel.mbEarRaw.PercentPosition = Properties.Settings.Default.PosEarRaw;
            MovingButtonPanel.mbPGraph.PercentPosition = Properties.Settings.Default.PosPGraph;
            MovingButtonPanel.mbCM.PercentPosition = Properties.Settings.Default.PosCM;
            MovingButtonPanel.mbTemp.PercentPosition = Properties.Settings.Default.PosTemp;
            MovingButtonPanel.mbMMS1.PercentPosition = Properties.Settings.Default.PosMMSInput1;
            MovingButtonPanel.mbMMS2.PercentPosition = Properties.Settings.Default.PosMMSInput2;
            MovingButtonPanel.mbMMS3.PercentPosition = Properties.Settings.Default.PosMMSInput3;
            MovingButtonPanel.mbMMS4.PercentPosition = Properties.Settings.Default.PosMMSInput4;
            MovingButtonPanel.mbMMS5.PercentPosition = Properties.Settings.Default.PosMMSInput5;
            MovingButtonPanel.mbMMSCombined.PercentPosition = Properties.Settings.Default.PosMMSCombined;
            MovingButtonPanel.mbAux1.PercentPosition = Properties.Settings.Default.PosAux1;
            MovingButtonPanel.mbAux2.PercentPosition = Properties.Settings.Default.PosAux2;
            MovingButtonPanel.mbO2.PercentPosition = Properties.Settings.Default.PosO2;
        }

        /// <summary>
        /// Reverse of SyncProgramToProperties. It reads each trace's thickness and colour and each
        /// pen's percent position into the settings. It does not call Save; OnFormClosing saves
        /// right after calling it.
        /// </summary>
        public void SyncPropertiesToProgram()
        {
            // Thickness is cast to int, so a fractional thickness such as 2.7 is stored as 2.
            Properties.Settings.Default.ThicknessEDA = (int)singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Thickness;
            Properties.Settings.Default.ThicknessRAW = (int)singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Thickness;
            Properties.Settings.Default.ThicknessBP = (int)singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Thickness;
            Properties.Settings.Default.ThicknessResp1 = (int)singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Thickness;
            Properties.Settings.Default.ThicknessResp2 = (int)singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Thickness;
            Properties.Settings.Default.ThicknessEarRate = (int)singleChartDialog.Chart.Channels.Trace["Ear Rate"].Trace.Thickness;
            Properties.Settings.Default.ThicknessEarRaw = (int)singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Thickness;
            Properties.Settings.Default.ThicknessPGraph = (int)singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Thickness;
            Properties.Settings.Default.ThicknessCM = (int)singleChartDialog.Chart.Channels.Trace["CM"].Trace.Thickness;
            Properties.Settings.Default.ThicknessB2BCardio = (int)singleChartDialog.Chart.Channels.Trace["B2B Cardio"].Trace.Thickness;
            Properties.Settings.Default.ThicknessB2BEarClip = (int)singleChartDialog.Chart.Channels.Trace["B2B Ear Clip"].Trace.Thickness;
            Properties.Settings.Default.ThicknessMMSInput1 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Thickness;
            Properties.Settings.Default.ThicknessMMSInput2 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Thickness;
            Properties.Settings.Default.ThicknessMMSInput3 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Thickness;
            Properties.Settings.Default.ThicknessMMSInput4 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Thickness;
            Properties.Settings.Default.ThicknessMMSInput5 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Thickness;
            Properties.Settings.Default.ThicknessMMSCombined = (int)singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Thickness;
            Properties.Settings.Default.ThicknessAux1 = (int)singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Thickness;
            Properties.Settings.Default.ThicknessAux2 = (int)singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Thickness;
            // O2 is an XY trace, so the trace lookups in this class reach it through TraceXY,
            // while every other channel goes through Trace.
            Properties.Settings.Default.ThicknessO2 = (int)singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Thickness;

            Properties.Settings.Default.ColorEDA = singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color;
            Properties.Settings.Default.ColorRAW = singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color;
            Properties.Settings.Default.ColorBP = singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color;
            Properties.Settings.Default.ColorResp1 = singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color;
            Properties.Settings.Default.ColorResp2 = singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color;
            Properties.Settings.Default.ColorEarRate = singleChartDialog.Chart.Channels.Trace["Ear Rate"].Trace.Color;
            Properties.Settings.Default.ColorEarRaw = singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color;
            Properties.Settings.Default.ColorPGraph = singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color;
            Properties.Settings.Default.ColorCM = singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color;
            Properties.Settings.Default.ColorB2BCardio = singleChartDialog.Chart.Channels.Trace["B2B Cardio"].Trace.Color;
            Properties.Settings.Default.ColorB2BEarClip = singleChartDialog.Chart.Channels.Trace["B2B Ear Clip"].Trace.Color;
            Properties.Settings.Default.ColorMMSInput1 = singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color;
            Properties.Settings.Default.ColorMMSInput2 = singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color;
            Properties.Settings.Default.ColorMMSInput3 = singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color;
            Properties.Settings.Default.ColorMMSInput4 = singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color;
            Properties.Settings.Default.ColorMMSInput5 = singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color;
            Properties.Settings.Default.ColorMMSCombined = singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color;
            Properties.Settings.Default.ColorAux1 = singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color;
            Properties.Settings.Default.ColorAux2 = singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color;
            Properties.Settings.Default.ColorO2 = singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color;

            Properties.Settings.Default.PosEDA = MovingButtonPanel.mbEDA.PercentPosition;
            Properties.Settings.Default.PosRAW = MovingButtonPanel.mbEDARaw.PercentPosition;
            Properties.Settings.Default.PosBP = MovingButtonPanel.mbBP.PercentPosition;
            Properties.Settings.Default.PosResp1 = MovingButtonPanel.mbResp1.PercentPosition;
            Properties.Settings.Default.PosResp2 = MovingButtonPanel.mbResp2.PercentPosition;
            Properties.Settings.Default.PosEarRaw = MovingButtonPanel.mbEarRaw.PercentPosition;
            Properties.Settings.Default.PosPGraph = MovingButtonPanel.mbPGraph.PercentPosition;
            Properties.Settings.Default.PosCM = MovingButtonPanel.mbCM.PercentPosition;
            Properties.Settings.Default.PosTemp = MovingButtonPanel.mbTemp.PercentPosition;
            Properties.Settings.Default.PosMMSInput1 = MovingButtonPanel.mbMMS1.PercentPosition;
            Properties.Settings.Default.PosMMSInput2 = MovingButtonPanel.mbMMS2.PercentPosition;
            Properties.Settings.Default.PosMMSInput3 = MovingButtonPanel.mbMMS3.PercentPosition;
            Properties.Settings.Default.PosMMSInput4 = MovingButtonPanel.mbMMS4.PercentPosition;
            Properties.Settings.Default.PosMMSInput5 = MovingButtonPanel.mbMMS5.PercentPosition;
            Properties.Settings.Default.PosMMSCombined = MovingButtonPanel.mbMMSCombined.PercentPosition;
            Properties.Settings.Default.PosAux1 = MovingButtonPanel.mbAux1.PercentPosition;
            Properties.Settings.Default.PosAux2 = MovingButtonPanel.mbAux2.PercentPosition;
            Properties.Settings.Default.PosO2 = MovingButtonPanel.mbO2.PercentPosition;
        }

        /// <summary>
        /// Applies the thickness chosen on the options form to the channel the form was opened for,
        /// while the form is still open. O2 needs the TraceXY collection; the other channels use
        /// Trace.
        /// </summary>
        private void TraceOptionsForm_TraceThicknessChanged(object sender, System.EventArgs e)
        {
            if (TraceOptionsForm.Channel == "O2")
                singleChartDialog.Chart.Channels.TraceXY[TraceOptionsForm.Channel].Trace.Thickness = TraceOptionsForm.Thickness;
            else
                singleChartDialog.Chart.Channels.Trace[TraceOptionsForm.Channel].Trace.Thickness = TraceOptionsForm.Thickness;
        }

        /// <summary>
        /// Applies the chosen colour to the trace while the form is open. It then recolours the pen
        /// buttons so each button keeps matching its trace.
        /// </summary>
        private void TraceOptionsForm_TraceColorChanged(object sender, System.EventArgs e)
        {
            if (TraceOptionsForm.Channel == "O2")
                singleChartDialog.Chart.Channels.TraceXY[TraceOptionsForm.Channel].Trace.Color = TraceOptionsForm.TraceColor;
            else
                singleChartDialog.Chart.Channels.Trace[TraceOptionsForm.Channel].Trace.Color = TraceOptionsForm.TraceColor;
            SyncProgramSettingsToChartTraces();
        }

        /// <summary>
        /// Puts back the colour and thickness the form held as originals, recolours the buttons to
        /// match, then hides the form. The changes were applied live, so this is the only step that
        /// undoes them.
        /// </summary>
        private void TraceOptionsForm_TraceChangesCancelled(object sender, System.EventArgs e)
        {
            if (TraceOptionsForm.Channel == "O2")
            {
                singleChartDialog.Chart.Channels.TraceXY[TraceOptionsForm.Channel].Trace.Color = TraceOptionsForm.OriginalColor;
                singleChartDialog.Chart.Channels.TraceXY[TraceOptionsForm.Channel].Trace.Thickness = TraceOptionsForm.OriginalThickness;
            }
            else
            {
                singleChartDialog.Chart.Channels.Trace[TraceOptionsForm.Channel].Trace.Color = TraceOptionsForm.OriginalColor;
                singleChartDialog.Chart.Channels.Trace[TraceOptionsForm.Channel].Trace.Thickness = TraceOptionsForm.OriginalThickness;
            }
            SyncProgramSettingsToChartTraces();

            TraceOptionsForm.Visible = false;
        }

        /// <summary>
        /// Nothing is saved to disk here. The settings reach disk at the next Save, for example
        /// when the window closes.
        /// </summary>
        private void TraceOptionsForm_TraceChangesPermanent(object sender, System.EventArgs e)
        {
            // Changes were applied live; accepting keeps them in the settings, which each chart load applies.
            SyncPropertiesToProgram();
            TraceOptionsForm.Visible = false;
        }

        private void ProgramOptions_ApplySettings(object sender, System.EventArgs e)
        {
            ApplyProgramOptions();
        }

        /// <summary>
        /// Handles pending window messages in the middle of a long loop. This lets the status timer
        /// tick, the unzip progress bar repaint and the Stop button be clicked. Any handler can run
        /// inside it, which is why btnRun_Click returns when Running is already set and the log
        /// viewers refuse to open during a run.
        /// </summary>
        private void Pump()
        {
            Application.DoEvents();
        }

        /// <summary>
        /// Maps the stored integer to a phase: 0 enumerate, 1 process, 2 finished. Any other value
        /// leaves the EnumerateFiles default, so an unexpected setting restarts from enumeration.
        /// </summary>
        private void RetrieveCurrentStep()
        {
            // Initial step.
            CurrentStep = ProgramSteps.EnumerateFiles;

            // Determine the current step in the process from stored settings.
            int iCurrentStep = Properties.Settings.Default.CurrentStep;
            if (iCurrentStep == 0)
            {
                CurrentStep = ProgramSteps.EnumerateFiles;
            }
            if (iCurrentStep == 1)
            {
                CurrentStep = ProgramSteps.ProcessFiles;
            }
            if (iCurrentStep == 2)
            {
                CurrentStep = ProgramSteps.Finished;
            }
        }

        /// <summary>
        /// Inverse of RetrieveCurrentStep. It saves the settings at once, so the phase survives
        /// even if the program ends before the window is closed.
        /// </summary>
        private void SaveCurrentStep()
        {
            int iCurrentStep = 0;
            if (CurrentStep == ProgramSteps.EnumerateFiles)
            {
                iCurrentStep = 0;
            }
            if (CurrentStep == ProgramSteps.ProcessFiles)
            {
                iCurrentStep = 1;
            }
            if (CurrentStep == ProgramSteps.Finished)
            {
                iCurrentStep = 2;
            }
            Properties.Settings.Default.CurrentStep = iCurrentStep;
            Properties.Settings.Default.Save();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Closing is refused while Running is set. Otherwise trace and pen state is copied into
        /// the settings and saved, and the next OnFormLoad restores it.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (Running == true)
            {
                MessageBox.Show("You may not close the program until you press the 'Stop' button.", "Program Attempting to Close");
                e.Cancel = true;
                return;
            }
            SyncPropertiesToProgram();
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// The dialog opens at C:\ each time. tbRootPath is bound to the RootFolder setting with
        /// OnPropertyChanged updates, so setting its Text changes the setting, and the Save call
        /// then writes it to disk.
        /// </summary>
        private void btnBrowseRootFolder_Click(object sender, EventArgs e)
        {
            fbdRootFolder.SelectedPath = "C:\\";
            if (fbdRootFolder.ShowDialog() == DialogResult.OK)
            {
                tbRootPath.Text = fbdRootFolder.SelectedPath.Trim();
                Properties.Settings.Default.Save();
            }
        }

        /// <summary>
        /// Timer tick that shows the phase and "Running." or "Stopped." followed by Message. During
        /// a run the loops hold the UI thread, so ticks are only handled inside Pump calls.
        /// </summary>
        private void OnUIUpdate(object sender, EventArgs e)
        {
            switch (CurrentStep)
            {
                case ProgramSteps.EnumerateFiles:
                    tsProgramMode.Text = "Enumerating Sessions";
                    break;
                case ProgramSteps.ProcessFiles:
                    tsProgramMode.Text = "Processing Sessions";
                    break;
                case ProgramSteps.Finished:
                    tsProgramMode.Text = "Finished Processing Sessions";
                    break;
            }
            // Reads _Message under the same lock the Message property uses.
            lock (MessageLock)
            {
                tsStatus.Text = (Running ? "Running.  " : "Stopped.  ") + _Message;
            }
        }

        /// <summary>
        /// Full reset: deletes the conversion log, the session list and the checkpoint, and sets
        /// the phase back to enumeration. The error log is left as it is.
        /// </summary>
        private void resetToBeginningToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure?  This will wipe the program internal state information and reset the conversion back to the very beginning.  It can not be reversed.", "RESET CONVERSION", MessageBoxButtons.YesNo) == DialogResult.No) return;

            // Delete Log File
            if (File.Exists(ConversionLog)) File.Delete(ConversionLog);

            // Delete InputSessionList
            if (File.Exists(InputSessionList)) File.Delete(InputSessionList);

            // Delete any checkpoint file.
            if (File.Exists(CheckpointFile)) File.Delete(CheckpointFile);

            // Reset current step to the beginning.
            CurrentStep = ProgramSteps.EnumerateFiles;
            SaveCurrentStep();
        }

        /// <summary>
        /// Partial reset: keeps InputSessionList but deletes the log and the checkpoint. With no
        /// checkpoint, the next Run processes the list from its first line.
        /// </summary>
        private void resetLIPProcessingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure?  This will wipe the checkpoint state information and reset the LIP file processing back to the very beginning.  This can not be reversed.", "RESET LIP FILE PROCESSING", MessageBoxButtons.YesNo) == DialogResult.No) return;

            // Delete Log File
            if (File.Exists(ConversionLog)) File.Delete(ConversionLog);

            // Delete any checkpoint file.
            if (File.Exists(CheckpointFile)) File.Delete(CheckpointFile);

            // Reset current step to processing files.
            CurrentStep = ProgramSteps.ProcessFiles;
            SaveCurrentStep();
        }

        /// <summary>
        /// Runs one phase per click. Enumeration ends with the phase moved on and a prompt to press
        /// Run again. Processing continues until the list ends, the test-mode batch limit is
        /// reached, or Stop is pressed. The input controls are disabled for the whole run, and
        /// StopProcessing turns them back on.
        /// </summary>
        private void btnRun_Click(object sender, EventArgs e)
        {
            // Guards against a second run starting from a Run click that is handled inside a Pump
            // call.
            if (Running) return;
            Running = true;
            btnRun.Enabled = false;
            btnBrowseRootFolder.Enabled = false;
            btnStop.Enabled = true;
            cbTestMode.Enabled = false;
            nudBatchLimit.Enabled = false;

            if (CurrentStep == ProgramSteps.EnumerateFiles)
            {
                Message = "Enumerating sessions...";
                EnumerateFiles();
                // A Stop during enumeration keeps the phase at EnumerateFiles, and so does an
                // empty root folder, which makes EnumerateFiles return at once. Reaching the
                // test-mode batch limit returns with Running still set, so the phase moves on with
                // a partial list.
                if (!Running || tbRootPath.Text.Trim().Length == 0)
                {
                    StopProcessing();
                    return;
                }
                CurrentStep = ProgramSteps.ProcessFiles;
                SaveCurrentStep();
                // An old checkpoint or log belongs to the previous list. ProcessLipFiles looks for
                // the checkpoint as an exact list line, and if it is not found it reports nothing
                // left to do. Deleting both makes processing start at the first line of the new
                // list.
                if (File.Exists(CheckpointFile)) File.Delete(CheckpointFile);
                if (File.Exists(ConversionLog)) File.Delete(ConversionLog);
                MessageBox.Show("The enumeration procedure has completed.  You can view the results in the logs.  Press 'Run' to begin processing files.", "Lip File Enumeration Complete");
            }
            else if (CurrentStep == ProgramSteps.ProcessFiles)
            {
                Message = "Converting sessions...";
                ProcessLipFiles();
            }
            else if (CurrentStep == ProgramSteps.Finished)
            {
                MessageBox.Show("The conversion process has completed.  There is no more work to do.  Please check the conversion log for details.", "RUN");
            }

            // Turns the controls back on after a normal finish. If Stop was already pressed,
            // StopProcessing sees Running cleared and returns.
            StopProcessing();
        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            StopProcessing();
        }

        /// <summary>
        /// Clears Running and turns the input controls back on. It returns early when not running,
        /// so calling it both from Stop and from the end of btnRun_Click has no further effect.
        /// </summary>
        public void StopProcessing()
        {
            if (Running == false) return;
            Running = false;
            btnRun.Enabled = true;
            btnBrowseRootFolder.Enabled = true;
            btnStop.Enabled = false;
            cbTestMode.Enabled = true;
            nudBatchLimit.Enabled = true;
        }

        /// <summary>
        /// Walks the folder tree depth-first from the root folder and appends the full path of
        /// every .LIP file to InputSessionList, one per CRLF line. A Pump between folders lets Stop
        /// end the walk. Message shows the current file and then the total count.
        /// </summary>
        public void EnumerateFiles()
        {
            // Both values are read once at the start. BatchQty only matters in test mode.
            int BatchQty = (int)nudBatchLimit.Value;
            bool testMode = cbTestMode.Checked;
            if (tbRootPath.Text.Trim().Length == 0)
            {
                MessageBox.Show("Use the browse button to select a starting folder, then press 'Start'.", "Enumerate Files");
                return;
            }

            int LipFileCount = 0;
            string StartingFolder = tbRootPath.Text.Trim();

            // Delete any existing Log files and input session lists.
            if (File.Exists(InputSessionList)) File.Delete(InputSessionList);

            // Build an input list of files to process by scanning for LIP files containing properly named files.

            List<string> FolderStack = new List<string>();

            // Starts with the root's own files and subfolders. Each pass handles one folder's
            // files, pushes its subfolders, then pops the most recently pushed one. Example: a
            // root with subfolders A and B, where A holds C, is visited in the order root, B, A,
            // C.
            var directories = System.IO.Directory.EnumerateDirectories(StartingFolder, "*.*");
            var files = System.IO.Directory.EnumerateFiles(StartingFolder, "*.*");
            while (directories != null && Running == true)
            {
                Pump();

                // The test ignores case and surrounding spaces, so "x.lip" and "X.Lip" both match.
                // Each match is appended to the list file at once, so the list written before a
                // Stop is kept.
                foreach (string file in files)
                {
                    if (file.ToUpper().Trim().EndsWith(".LIP"))
                    {
                        LipFileCount++;
                        File.AppendAllText(InputSessionList, file + "\r\n");
                        Message = file.Substring(file.Replace('/', '\\').LastIndexOf("\\") + 1);
                        // Pre-decrement. With BatchQty 3 the count goes 2, 1, 0, so the method
                        // returns right after the third LIP file is listed.
                        if (testMode) if (--BatchQty <= 0)
                        {
                            Message = LipFileCount.ToString() + " LIP file(s) detected.";
                            return;
                        }
                    }
                }

                foreach (string folder in directories)
                {
                    if (folder != "." && folder != "..")
                    {
                        FolderStack.Add(folder);
                    }
                }

                // The list is used as a stack: the last subfolder added is the next one processed.
                if (FolderStack.Count > 0)
                {
                    string FolderToProcess = FolderStack[FolderStack.Count - 1];
                    FolderStack.RemoveAt(FolderStack.Count - 1);

                    directories = System.IO.Directory.EnumerateDirectories(FolderToProcess, "*.*");
                    files = System.IO.Directory.EnumerateFiles(FolderToProcess, "*.*");
                }
                else
                {
                    // Setting directories to null ends the while loop once no folders are left.
                    directories = null;
                    files = null;
                }
            }

            Message = LipFileCount.ToString() + " LIP file(s) detected.";
        }

        /// <summary>
        /// Deletes the work folder with everything in it, then recreates it empty. Exceptions are
        /// caught and ignored, so the run carries on even when the folder could not be emptied or
        /// recreated.
        /// </summary>
        public void CleanOutTempFolder()
        {
            try
            {
                if (Directory.Exists(TempFolder))
                {
                    Directory.Delete(TempFolder, true);
                }
                Directory.CreateDirectory(TempFolder);
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Processes the session list from the line after the checkpoint. For each archive it
        /// unzips into TempFolder, treats each top-level folder there as a session, loads each
        /// chart and writes two PDFs per chart beside the archive. It then deletes the session
        /// folders, appends a log line and moves the checkpoint. Every return path closes the
        /// reader and restores the culture, so any new exit must do both.
        /// </summary>
        public void ProcessLipFiles()
        {
            // Update current settings, then make sure the current culture is invariant.
            Common.SettingsData oSettings = new Common.SettingsData();
            // These settings, read from the configuration file that Utilities names, are handed to
            // the legacy chart importer below.
            oSettings.Load(Utilities.GetMyPolygraphProConfigurationFile());
            CLocale oLocale = new CLocale();
            oLocale.SetPreferredCulture();

            // Starts with an empty work folder, so leftovers from an earlier run are not taken for
            // sessions.
            CleanOutTempFolder();

            int BatchQty = (int)nudBatchLimit.Value;
            bool testMode = cbTestMode.Checked;
            Message = "Locating checkpoint...";
            Pump();

            // Get the last successfully processed session.

            string strLastProcessed = "";
            // The checkpoint holds the exact list line of the last archive finished while running.
            if (File.Exists(CheckpointFile))
            {
                strLastProcessed = File.ReadAllText(CheckpointFile);
            }

            // Without a list there is nothing to process. The phase goes back to enumeration and
            // is saved, and the checkpoint is removed so it cannot point into a future list.
            if (File.Exists(InputSessionList) == false)
            {
                CurrentStep = ProgramSteps.EnumerateFiles;
                if (File.Exists(CheckpointFile)) File.Delete(CheckpointFile);
                Message = "No Input Session List Found.";
                Pump();
                SaveCurrentStep();
                oLocale.RestoreCurrentCulture();
                return;
            }

            StreamReader reader = new StreamReader(InputSessionList);
            string strClinic = "";

            // Skip to the right line.
            if (strLastProcessed.Length > 0)
            {
                // Reads lines until one equals the checkpoint text exactly. Example: with list
                // lines A, B, C and checkpoint B, processing starts at C. If the checkpoint text
                // is not found, the end of the file is reached and the run ends with "No sessions
                // left to process."
                while (strClinic != strLastProcessed)
                {
                    if (reader.EndOfStream)
                    {
                        Message = "No sessions left to process.";
                        reader.Close();
                        oLocale.RestoreCurrentCulture();
                        return;
                    }
                    strClinic = reader.ReadLine(); // While Not EOF(tr.BaseStream), read the line Or CRLF pairs from the text file.
                }
            }

            // Process input session lists.

            LegacyChartImportModule importer = new LegacyChartImportModule(singleChartDialog, oSettings);
            // One editor instance is reused for every document. Each OpenDocument is matched by a
            // CloseDocument, in the catch block too, so the next open starts clean.
            TextEditorIO txtEditor = new TextEditorIO(true);

            // The outer loop ends at the end of the list or after Stop is pressed.
            while (!reader.EndOfStream && Running)
            {
                if (testMode)
                {
                    // Post-decrement. With BatchQty 3 the checks see 3, 2 and 1, so three archives
                    // are processed and the fourth check breaks out. Both phases therefore stop
                    // after exactly BatchQty items.
                    if (BatchQty-- <= 0)
                    {
                        break;
                    }
                }

                // Cycle through the input lip files.

                strClinic = reader.ReadLine(); // Read path/file name from the list.
                // Each list line must contain a separator (Mono hands back paths joined with '/'). The PDFs are written into the archive's
                // own folder, e.g. "C:\Data\A" for "C:\Data\A\s1.lip".
                int where = strClinic.Replace('/', '\\').LastIndexOf("\\");
                // The archive's own folder, where both PDFs for every chart in it are written.
                string strPath = strClinic.Substring(0, where);

                Message = "Extracting session(s) from " + strClinic.Substring(strClinic.Replace('/', '\\').LastIndexOf("\\") + 1);
                // A failed unzip only shows a message box. The loop then goes on with whatever
                // folders are in TempFolder.
                ExtractLipToFolder(strClinic, TempFolder);
                // Each top-level folder in TempFolder counts as a session.
                // OnUnzipPreprocessingFile removes the "\polygraphpro\sessions" part of the
                // destination names so sessions land directly there. EnumerateDirectories is lazy,
                // so each foreach over sessions below reads the folder again.
                var sessions = System.IO.Directory.EnumerateDirectories(TempFolder);
                StringBuilder sb = new StringBuilder();
                foreach (string folder in sessions)
                {
                    sb.AppendLine(folder);
                }


                // Cycle through the session list.

                Pump();
                int chartCount = 0;
                int converted = 0;

                // Embedded Word templates. Each is written to disk again before every open, so
                // every document starts from the unfilled template.
                byte[] examTemplate = Properties.Resources.ExamTemplate;
                byte[] chartTemplate = Properties.Resources.ChartTemplate;

                int SessionsIterated = 0;
                foreach (string session in sessions)
                {
                    if(Running == false)
                    {
                        break;
                    }

                    SessionsIterated++;

                    // The session ID is the folder's last path segment. Message is set to it both
                    // for display and as the source of SessionID, and SessionPath rebuilds the
                    // full folder path from TempFolder and that ID.
                    Message = session.Substring(session.Replace('/', '\\').LastIndexOf("\\") + 1);
                    string SessionID = Message;
                    string SessionPath = TempFolder + "\\" + SessionID;
                    Pump();

                    string content = "";
                    // Also sets LegacyChartMode for this session, which the chart loop below
                    // reads.
                    var names = EnumerateChartNames(session);
                    chartCount = names.Count;
                    foreach (ChartEntry chart in names)
                    {
                        if (Running == false)
                        {
                            break;
                        }
                        if (LegacyChartMode)
                        {
                            Message = "Exporting: " + SessionID + ", Exam: " + chart.ExamID.ToString() + ", Chart: " + chart.ChartID.ToString();
                        }
                        else
                        {
                            Message = "Exporting: " + chart.Path;
                        }
                        Pump();

                        // In legacy mode these are the folder numbers from the entry. In .ltc mode
                        // the entry holds -1 for both, and LoadChartLTCFile overwrites them
                        // through its out parameters.
                        int ExamID = chart.ExamID;
                        int ChartID = chart.ChartID;


                        if (LegacyChartMode)
                        {
                            // The legacy importer loads the E<exam>\C<chart> data of this session
                            // into the chart dialog, then returns the question text used for the
                            // exam PDF.
                            importer.ImportChart(SessionPath, chart.ExamID, chart.ChartID);
                            content = importer.ExportQuestionData();
                        }
                        else
                        {
                            // A file with an added "X" is preferred when present. For example,
                            // "c1.ltc" is replaced by "c1.ltcX" if that exists.
                            // EnumerateChartNames lists only names ending in .LTC, so the X
                            // variant is reached only through this check.
                            string chartPath = session + "\\" + chart.Path;
                            if (File.Exists(chartPath + "X"))
                            {
                                chartPath = chartPath + "X";
                            }
                            string empty = "";
                            string settings;
                            // Only content and the exam and chart IDs are kept. The other outputs
                            // land in a scratch variable, except the settings, which the load reads
                            // back itself.
                            singleChartDialog.LoadChartLTCFile(chartPath, out content, out empty, out ExamID, out ChartID, out empty, out empty, out empty, out empty, out empty, out empty, out empty, out settings);
                        }

                        // Loading brings the chart's own trace styles, so the saved visibility,
                        // thicknesses and colours are applied again before the chart is drawn.
                        SyncChartTracesToButtons();

                        singleChartDialog.GridSpacingX = 1;
                        singleChartDialog.GridSpacingY = 1;
                        Pump();
                        // Alignment runs between the two SetChartTimeScale calls. The X span left
                        // by the 10.0 call is the segment width that SpanBefore captures for the
                        // chart pages.
                        singleChartDialog.SetChartTimeScale(-1);
                        Pump();
                        this.DoAlignTraces(singleChartDialog.Chart);
                        Pump();
                        singleChartDialog.AssignAnnotationFonts(1);
                        singleChartDialog.SetSessionDetailsBeforeBeginChartMarker(false);
                        singleChartDialog.SetChartTimeScale(10.0);

                        // Width of one chart page segment, read after the final time scale is set.
                        double SpanBefore = singleChartDialog.Chart.XAxes[0].Span;
                        // The end time comes from the last point of the Base channel. Charts with
                        // fewer than two Base points produce no PDFs and are not counted as
                        // converted.
                        int iEnd = singleChartDialog.Chart.Channels["Base"].Count;
                        if (iEnd - 1 >= 1)
                        {
                            double endTime = singleChartDialog.Chart.Channels["Base"].GetX(iEnd - 1);
                            Pump();
                            Pump();

                            try
                            {
                                // Example name: session S1, exam 2, chart 3 in folder C:\Data\A
                                // gives "C:\Data\A\S1 E2 C3.exam.pdf". The chart PDF below uses
                                // the same stem with ".chart.pdf".
                                string bpPath = strPath + "\\" + SessionID + " E" + ExamID.ToString() + " C" + ChartID.ToString() + ".exam.pdf";
                                File.WriteAllBytes(TempFolder + "\\ExamTxxplate.docx", examTemplate);
                                txtEditor.OpenDocument(TempFolder + "\\ExamTxxplate.docx");
                                txtEditor.ReplaceText ("<<SessionID>>", "Session: " + SessionID);
                                txtEditor.ReplaceText("<<ExamID>>", "Exam: " + ExamID.ToString());
                                txtEditor.ReplaceText("<<ChartID>>", "Chart: " + ChartID.ToString());
                                Listing listing = new Listing();
                                // The raw question text is turned into padded columns by
                                // ParseExamFileText before it fills the Listing placeholder.
                                listing.Text = ParseExamFileText(content);
                                txtEditor.ReplaceText("<<Listing>>", listing);
                                txtEditor.SaveDocumentPDF(bpPath);
                                txtEditor.CloseDocument();

                                string chartPath = strPath + "\\" + SessionID + " E" + ExamID.ToString() + " C" + ChartID.ToString() + ".chart.pdf";
                                File.WriteAllBytes(TempFolder + "\\ChartTxxplate.docx", chartTemplate);
                                txtEditor.OpenDocument(TempFolder + "\\ChartTxxplate.docx");
                                txtEditor.SetChartPageFormat();

                                // Do the chart, iterate over the ten second segments.


                                if (singleChartDialog.Chart.SnapShot != null)
                                {
                                    // Each snapshot is scaled into a fixed 2100x980 24-bit canvas.
                                    // SourceCopy overwrites every pixel, so each segment's image
                                    // fully replaces the one drawn before it.
                                    Bitmap bmpObj = (Bitmap)singleChartDialog.Chart.SnapShot;
                                    Bitmap bmpInput = new Bitmap(2100, 980, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                                    Graphics g = Graphics.FromImage(bmpInput);
                                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                                    g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                                    g.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
                                    Rectangle scaleRects = new Rectangle(0, 0, bmpObj.Width, bmpObj.Height);
                                    Rectangle scaleRecti = new Rectangle(0, 0, bmpInput.Width, bmpInput.Height);

                                    // Up to eleven segments, each starting at i times SpanBefore.
                                    // Example: with a span of 10 and an end time of 35, segments
                                    // 0, 10, 20 and 30 are drawn and placeholders 4 to 10 get no
                                    // image.
                                    for (int i = 0; i <= 10; i++)
                                    {
                                        singleChartDialog.Chart.XAxes[0].Min = (double)i * SpanBefore;
                                        Pump();
                                        // Segments that start after the last Base point are not
                                        // drawn.
                                        if (bmpInput != null && singleChartDialog.Chart.XAxes[0].Min <= endTime)
                                        {
                                            g.DrawImage(singleChartDialog.Chart.SnapShot, scaleRecti, scaleRects, GraphicsUnit.Pixel);
                                            txtEditor.ReplaceText("<<Chart" + i.ToString() + ">>", bmpInput);
                                        }
                                        // Then each placeholder is replaced with an empty string,
                                        // so slots with no segment leave no placeholder text in
                                        // the PDF.
                                        txtEditor.ReplaceText("<<Chart" + i.ToString() + ">>", "");
                                    }
                                    bmpInput.Dispose();
                                    bmpInput = null;
                                    txtEditor.SaveDocumentPDF(chartPath);
                                    // Counts charts whose chart PDF was saved. It goes into the
                                    // conversion log line for this archive.
                                    converted++;
                                }
                                else
                                {
                                    MessageBox.Show("ERROR: Chart.SnapShot was null!", "DEBUG");
                                }

                                if (txtEditor.IsDocumentOpen()) txtEditor.CloseDocument();
                            }
                            catch (Exception ex)
                            {
                                // An error loses only the current chart. The document is closed so
                                // the shared editor can open the next one, and the loop goes on.
                                MessageBox.Show(ex.Message, "Processing Error");
                                if (txtEditor.IsDocumentOpen()) txtEditor.CloseDocument();
                            }

                        }
                    }
                }

                // An archive that produced no session folders is reported, but it is still logged
                // and checkpointed below.
                if(SessionsIterated == 0)
                {
                    MessageBox.Show("No session folders detected after unzip.", "Unzip Debug");
                }

                // Removes this archive's session folders, so the next archive's session list holds
                // only its own folders. A folder that cannot be deleted is reported and skipped.
                foreach (string session in sessions)
                {
                    try
                    {
                        if (Directory.Exists(session))
                        {
                            Directory.Delete(session, true);
                        }
                    }
                    catch (Exception)
                    {
                        MessageBox.Show("Unable to delete " + session);
                    }

                }

                // Write the log and checkpoint files

                if (Running)
                    File.AppendAllText(ConversionLog, strClinic + "," + chartCount.ToString() + "," + converted.ToString() + "\r\n");

                // The log line (archive path, chart count, converted count) and the checkpoint are
                // written only while Running is set. An archive cut short by Stop is therefore not
                // recorded, and the next Run repeats it from the unzip.
                if (Running)
                    File.WriteAllText(CheckpointFile, strClinic);

            }

            // The job is marked finished only when the list is used up without a Stop. A test-mode
            // batch break leaves the phase at ProcessFiles, so the next Run resumes from the
            // checkpoint.
            if (reader.EndOfStream && Running)
            {
                CurrentStep = ProgramSteps.Finished;
                Message = "Processing complete.";
                SaveCurrentStep();
                singleChartDialog.ClearChartContents();
            }
            // Shown on every exit from the loop, including Stop and the batch limit, before the
            // reader is closed and the culture restored.
            MessageBox.Show("All tasks have completed.", "Processing Complete");
            reader.Close();
            oLocale.RestoreCurrentCulture();
            
        }

        /// <summary>
        /// Returns a rotated copy of bmpBU turned by w degrees. With keepWholeImg false the canvas
        /// keeps the source size and the corners that rotate outside it are cut off. With true the
        /// canvas grows to the rotated bounding box. On any exception the partial bitmap is
        /// disposed, a message box is shown and null is returned, so callers must handle null.
        /// </summary>
        private Bitmap RotatePic(Bitmap bmpBU, float w, bool keepWholeImg = true)
        {
            Bitmap bmp = null;
            Graphics g = null;
            try
            {
                //If wholeImg is true, don't clip the parts outside of rotated original image.
                if(keepWholeImg == false)
                {
                    bmp = new Bitmap(bmpBU.Width, bmpBU.Height);
                    g = Graphics.FromImage(bmp);

                    // Rotating about the canvas centre needs the translate, rotate, translate-back
                    // sequence that follows.
                    float x = bmp.Width / 2f;
                    float y = bmp.Height / 2f;

                    //set param
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;

                    //move rotation point to center of image
                    g.TranslateTransform(x, y);

                    //rotate
                    g.RotateTransform(w);

                    //move image back
                    g.TranslateTransform(-x, -y);

                    //draw passed in image onto graphics object
                    g.DrawImage(bmpBU, 0, 0);
                    g.Dispose();
                }

                else
                {
                    //Algorithm below : 
                    //--Calculate the max edge length which may be generated from all possible rotated img
                    //--Create the new image that has the the max edge length and canvas resized in order to 
                    //keep the rotated img not to be clipped after rotation
                    //--Rotate the image 

                    //Convert degree into radian
                    float theta = (float)(w / 180.0 * Math.PI);
                    //The max length is from tip of one image's bottom side to other image's upper side 
                    //See page below for detail  
                    //http://stackoverflow.com/questions/5441452/bounding-dimensions-of-rotated-rectangle
                    double wPrime = Math.Abs(Math.Cos(theta) * bmpBU.Width) + Math.Abs(Math.Sin(theta) * bmpBU.Height);
                    double hPrime = Math.Abs(Math.Sin(theta) * bmpBU.Width) + Math.Abs(Math.Cos(theta) * bmpBU.Height);

                    // Rounded up so no edge pixel is lost. The example gives a 112x94 canvas.
                    bmp = new Bitmap((int)Math.Ceiling(wPrime), (int)Math.Ceiling(hPrime));
                    g = Graphics.FromImage(bmp);

                    //set param
                    g.SmoothingMode = SmoothingMode.AntiAlias;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    float x = bmp.Width / 2f;
                    float y = bmp.Height / 2f;

                    //Apply rotation without clipping
                    Matrix mtx = g.Transform;
                    // Rotates about the canvas centre. Integer division is used, so a 112x94
                    // canvas turns about (56, 47).
                    mtx.RotateAt(w, new PointF(bmp.Width / 2, bmp.Height / 2), MatrixOrder.Append);
                    g.Transform = mtx;

                    //draw passed in image onto graphics object
                    g.DrawImage(bmpBU, new PointF((bmp.Width - bmpBU.Width) / 2, (bmp.Height - bmpBU.Height) / 2));

                    g.Dispose();
                }
            }

            catch 
            { 
                if (bmp != null)
                { 
                    bmp.Dispose();
                    bmp = null;
                }
                if(g != null) 
                { 
                    g.Dispose(); 
                } 
                MessageBox.Show("Fehler.");
            }

            return bmp;
        }

        /// <summary>
        /// Turns "~"-separated question records into aligned text. Each record's first "|" field is
        /// padded to 16 characters and followed by a space and the second field on its own line.
        /// Example: "Q1|Yes~Q2|No" gives "Q1" plus 14 spaces plus " Yes", then the same layout for
        /// Q2. Fields after the second are dropped.
        /// </summary>
        public string ParseExamFileText(string sText)
        {
            string[] questions = sText.Split(new char[] { '~' });
            StringBuilder sb = new StringBuilder();
            foreach (string item in questions)
            {
                string[] parts = item.Split(new char[] { '|' });
                if (parts.Length > 0)
                {
                    sb.Append(Pad(parts[0], 16));
                }
                else
                {
                    sb.Append(Pad(" ", 16));
                }
                // A record with no "|" adds only its padded first field and no line break, so the
                // next record continues on the same line.
                if (parts.Length > 1)
                {
                    sb.AppendLine(" " + parts[1]);
                }
            }
            return sb.ToString();
        }

        /// <summary>
        /// Right-pads with spaces up to len and never shortens. "Q" with 16 becomes "Q" and 15
        /// spaces; a 20-character string comes back unchanged.
        /// </summary>
        public string Pad(string s, int len)
        {
            while (s.Length < len)
            {
                s += " ";
            }
            return s;
        }

        /// <summary>
        /// Unzips the whole archive into TargetFolder, keeping stored paths and overwriting
        /// existing files. The target folder is created first in case it does not exist. A failure
        /// code is reported in a message box and not thrown, so the caller always goes on.
        /// </summary>
        public void ExtractLipToFolder(string ArchiveFile, string TargetFolder)
        {
            System.IO.Directory.CreateDirectory(TargetFolder);
            m_XCeedZip.ZipFilename = ArchiveFile;
            m_XCeedZip.UnzipToFolder = TargetFolder;
            m_XCeedZip.PreservePaths = true;
            m_XCeedZip.SkipIfExisting = false;
            // The file mask is cleared and then "*" is added, so every entry in the archive is
            // selected for this unzip.
            m_XCeedZip.FilesToProcess = "";
            m_XCeedZip.IgnoredExtraHeaders |= xcdExtraHeader.xehSecurityDescriptor;
            m_XCeedZip.ProcessSubfolders = true;
            m_XCeedZip.AddFilesToProcess("*");
            // The progress bar starts at zero and is shown. The GlobalStatus handler moves it
            // during the unzip, and ProcessCompleted hides it again.
            tsProgress.Value = 0;
            tsProgress.Visible = true;

            var errorCode = m_XCeedZip.Unzip();

            if(errorCode != xcdError.xerSuccess)
            {
                MessageBox.Show("Unzip failed with code: " + errorCode.ToString() + "  Archive: " + ArchiveFile + "  to folder: " + TargetFolder, "Unzip Failed");
            }
        }

        public void DumpXCeedProperties()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("Abort: " + (m_XCeedZip.Abort ? "1" : "0"));
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            
        }

        /// <summary>
        /// The four log viewers open the file with its default shell program. They do nothing while
        /// a run is active or when the file does not exist.
        /// </summary>
        private void inputSessionListToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Running) return;
            if (File.Exists(InputSessionList) && !Running)
            {
                Process.Start(InputSessionList);
            }
        }

        private void checkpointToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Running) return;
            if (File.Exists(CheckpointFile) && !Running)
            {
                Process.Start(CheckpointFile);
            }
        }

        private void conversionLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Running) return;
            if (File.Exists(ConversionLog) && !Running)
            {
                Process.Start(ConversionLog);
            }
        }

        private void errorLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (Running) return;
            if (File.Exists(ErrorLog) && !Running)
            {
                Process.Start(ErrorLog);
            }
        }

        /// <summary>
        /// Always answers that the disk is present, so a disk-insert request from the zip control
        /// does not wait for the user.
        /// </summary>
        private void OnInsertDisk(object sender, AxXceedZipLib._IXceedZipEvents_InsertDiskEvent e)
        {
            e.bDiskInserted = true;
        }

        /// <summary>
        /// Fills and hides the progress bar, lets the window repaint, then pauses 150 ms on the UI
        /// thread.
        /// </summary>
        private void OnZipProcessCompleted(object sender, AxXceedZipLib._IXceedZipEvents_ProcessCompletedEvent e)
        {
            tsProgress.Value = 100;
            tsProgress.Visible = false;
            Pump();
            System.Threading.Thread.Sleep(150);
        }

        /// <summary>
        /// Shows the overall byte percentage of the unzip. The Pump lets the bar repaint during the
        /// extraction.
        /// </summary>
        private void OnUnzipGlobalStatus(object sender, AxXceedZipLib._IXceedZipEvents_GlobalStatusEvent e)
        {
            tsProgress.Visible = true;
            tsProgress.Value = (int)e.nBytesPercent;
            Pump();
        }

        /// <summary>
        /// Lists the charts of one extracted session. First it looks for E0..E98 folders holding
        /// C0..C98 subfolders. If any exist it sets LegacyChartMode, and each entry carries its
        /// exam and chart numbers with an empty Path. Otherwise it lists the session's .ltc files
        /// by name with both IDs set to -1. Example: folders E0\C0 and E0\C1 give entries (0,0) and
        /// (0,1).
        /// </summary>
        public List<ChartEntry> EnumerateChartNames(string SessionPath)
        {
            LegacyChartMode = false;


            List<ChartEntry> results = new List<ChartEntry>();

            // New code introduces the ability to use ltc files instead of SDK e things. e99 doesn't occur, therefore the logic below isn;t 
            // going to work anymore, so instead, it'll simply scan for ltc files, not ending in "X" instead.

            // Turns out it's really useful to attempt either approach, e.g. prefer LTC files over the older folder structure, but stay backwards compatible if need be.

            //Legacy Code For SDK 
            for (int e = 0; e < 99; e++)
            {
                string epath = SessionPath + "\\E" + e.ToString();
                if (System.IO.Directory.Exists(epath))
                {
                    for (int c = 0; c < 99; c++)
                    {
                        if (System.IO.Directory.Exists(epath + "\\C" + c.ToString()))
                        {
                            ChartEntry chart = new ChartEntry();
                            chart.Path = "";
                            chart.ExamID = e;
                            chart.ChartID = c;
                            results.Add(chart);
                        }
                    }
                }
            }

            // Any legacy folder wins: .ltc files in that session are then ignored.
            if (results.Count > 0)
            {
                LegacyChartMode = true;
            }
            else
            {
                // New code for SDK.

                var files = System.IO.Directory.EnumerateFiles(SessionPath, "*.ltc");

                foreach (string file in files)
                {
                    if (file.ToUpper().EndsWith(".LTC"))
                    {
                        // Only the file name is kept. The chart loop joins it back onto the
                        // session folder.
                        int where = file.Replace('/', '\\').LastIndexOf("\\");
                        string FilePath = file.Substring(where + 1);

                        ChartEntry chart = new ChartEntry();
                        chart.Path = FilePath;
                        chart.ExamID = -1;
                        chart.ChartID = -1;
                        results.Add(chart);
                    }
                }
            }

            return results;
        }

        /// <summary>
        /// Fills the screen's working area, applies pen and channel visibility, then restores trace
        /// styles and pen positions from the settings.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            Rectangle r = Screen.GetWorkingArea(this);
            Location = new System.Drawing.Point(0, 0);
            Width = r.Width;
            Height = r.Height;

            ApplyProgramOptions();
            SyncProgramToProperties();
        }

        private void programOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ProgramOptions.Visible = true;
        }

        /// <summary>
        /// Pens and chart channels both take their visibility from the same Show settings, so a
        /// hidden pen's channel is hidden too.
        /// </summary>
        public void ApplyProgramOptions()
        {
            ShowHideButtons();
            ShowHideChannels();
        }

        /// <summary>
        /// Each listed pen follows its Show setting. The last four lines keep VMR, HRV, Pupil and
        /// Blink hidden whatever the settings hold.
        /// </summary>
        public void ShowHideButtons()
        {
            MovingButtonPanel.mbEDA.Visible = Properties.Settings.Default.ShowAutoEDA;
            MovingButtonPanel.mbEDARaw.Visible = Properties.Settings.Default.ShowRawEDA;
            MovingButtonPanel.mbBP.Visible = Properties.Settings.Default.ShowBP;
            MovingButtonPanel.mbResp1.Visible = Properties.Settings.Default.ShowResp1;
            MovingButtonPanel.mbResp2.Visible = Properties.Settings.Default.ShowResp2;
            MovingButtonPanel.mbEarRaw.Visible = Properties.Settings.Default.ShowEarRaw;
            MovingButtonPanel.mbPGraph.Visible = Properties.Settings.Default.ShowPGauge;
            MovingButtonPanel.mbCM.Visible = Properties.Settings.Default.ShowCM;
            MovingButtonPanel.mbTemp.Visible = Properties.Settings.Default.ShowTemperature;
            MovingButtonPanel.mbAux1.Visible = Properties.Settings.Default.ShowAux1;
            MovingButtonPanel.mbAux2.Visible = Properties.Settings.Default.ShowAux2;
            MovingButtonPanel.mbO2.Visible = Properties.Settings.Default.ShowO2;
            MovingButtonPanel.mbMMS1.Visible = Properties.Settings.Default.ShowMMS1;
            MovingButtonPanel.mbMMS2.Visible = Properties.Settings.Default.ShowMMS2;
            MovingButtonPanel.mbMMS3.Visible = Properties.Settings.Default.ShowMMS3;
            MovingButtonPanel.mbMMS4.Visible = Properties.Settings.Default.ShowMMS4;
            MovingButtonPanel.mbMMS5.Visible = Properties.Settings.Default.ShowMMS5;
            MovingButtonPanel.mbMMSCombined.Visible = Properties.Settings.Default.ShowMMSCombined;
            // VMR, HRV, Pupil and Blink stay hidden whatever the settings say.
            MovingButtonPanel.mbVMR.Visible = false;
            MovingButtonPanel.mbHRV.Visible = false;
            MovingButtonPanel.mbPupil.Visible = false;
            MovingButtonPanel.mbBlink.Visible = false;
        }

        /// <summary>
        /// Ear Rate and the two B2B channels have Show settings of their own here but no matching
        /// pen in ShowHideButtons.
        /// </summary>
        public void ShowHideChannels()
        {
            Iocomp.Instrumentation.Plotting.Plot p = singleChartDialog.Chart;

            p.Channels["EDA"].Visible = Properties.Settings.Default.ShowAutoEDA;
            p.Channels["EDA Raw"].Visible = Properties.Settings.Default.ShowRawEDA;
            p.Channels["Cardio"].Visible = Properties.Settings.Default.ShowBP;
            p.Channels["Resp1"].Visible = Properties.Settings.Default.ShowResp1;
            p.Channels["Resp2"].Visible = Properties.Settings.Default.ShowResp2;
            p.Channels["Ear Rate"].Visible = Properties.Settings.Default.ShowEarRate;
            p.Channels["Ear Raw"].Visible = Properties.Settings.Default.ShowEarRaw;
            p.Channels["PGraph"].Visible = Properties.Settings.Default.ShowPGauge;
            p.Channels["CM"].Visible = Properties.Settings.Default.ShowCM;
            p.Channels["B2B Cardio"].Visible = Properties.Settings.Default.ShowB2BCardio;
            p.Channels["B2B Ear Clip"].Visible = Properties.Settings.Default.ShowB2BEarClip;
            p.Channels["Temp"].Visible = Properties.Settings.Default.ShowTemperature;
            p.Channels["Aux 1"].Visible = Properties.Settings.Default.ShowAux1;
            p.Channels["Aux 2"].Visible = Properties.Settings.Default.ShowAux2;
            p.Channels["O2"].Visible = Properties.Settings.Default.ShowO2;
            p.Channels["MMS In 1"].Visible = Properties.Settings.Default.ShowMMS1;
            p.Channels["MMS In 2"].Visible = Properties.Settings.Default.ShowMMS2;
            p.Channels["MMS In 3"].Visible = Properties.Settings.Default.ShowMMS3;
            p.Channels["MMS In 4"].Visible = Properties.Settings.Default.ShowMMS4;
            p.Channels["MMS In 5"].Visible = Properties.Settings.Default.ShowMMS5;
            p.Channels["MMS Combined"].Visible = Properties.Settings.Default.ShowMMSCombined;
        }

        /// <summary>
        /// Runs when a pen is dragged, moved or left-clicked. It maps the pen's button name,
        /// compared in upper case, to its chart channel, rescales the trace from the pen value,
        /// recentres it, and for EDA, RESP1, RESP2 and BP updates the sensitivity annotation. Names
        /// not listed leave the chart unchanged.
        /// </summary>
        private void mbpButtonPanel_ValueChanged(object sender, System.EventArgs e)
        {
            ChartPen chartPen = sender as ChartPen;
            switch (chartPen.ButtonName.ToUpper())
            {
                case "EDA":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "EDA", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "EDA");
                singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + chartPen.Value.ToString("F1"));
                break;
            case "EDA RAW":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "EDA Raw", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "EDA Raw");
                break;
            case "RESP1":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Resp1", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Resp1");
                singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + chartPen.Value.ToString("F1"));
                break;
            case "RESP2":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Resp2", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Resp2");
                singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + chartPen.Value.ToString("F1"));
                break;
            case "BP":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Cardio", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Cardio");
                singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + chartPen.Value.ToString("F1"));
                break;
            case "PULSE":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Ear Rate", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Ear Rate");
                break;
            case "EAR":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Ear Raw", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Ear Raw");
                break;
            case "PGRAPH":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "PGraph", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "PGraph");
                break;
            case "CM":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "CM", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "CM");
                break;
            case "B2B CARDIO":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "B2B Cardio", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "B2B Cardio");
                break;
            case "B2B EAR":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "B2B Ear Clip", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "B2B Ear Clip");
                break;
            case "TEMP":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Temp", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Temp");
                break;
            case "MMS 1":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "MMS In 1", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "MMS In 1");
                break;
            case "MMS 2":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "MMS In 2", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "MMS In 2");
                break;
            case "MMS 3":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "MMS In 3", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "MMS In 3");
                break;
            case "MMS 4":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "MMS In 4", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "MMS In 4");
                break;
            case "MMS 5":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "MMS In 5", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "MMS In 5");
                break;
            case "MMS ALL":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "MMS Combined", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "MMS Combined");
                break;
            case "AUX 1":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Aux 1", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Aux 1");
                break;
            case "AUX 2":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "Aux 2", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "Aux 2");
                break;
            case "O2":
                MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, chartPen, "O2", 100.0D);
                MovingButtonPanel.CenterTrace(singleChartDialog.Chart, chartPen, "O2");
                break;
            }
        }

        /// <summary>
        /// Sets the options form's Channel from the pen's button name, so several names, such as
        /// PGAUGE and PGRAPH, can select the same channel. Then it loads that trace's current
        /// colour and thickness into the form and shows it. An unlisted name keeps the Channel from
        /// the previous right-click.
        /// </summary>
        public void MovingButtonPanel_IndicatorRightClicked(object sender, System.EventArgs e)
        {
            switch ((sender as ChartPen).ButtonName.ToUpper())
            {
                case "EDA":
                    TraceOptionsForm.Channel = "EDA";
                    break;
                case "EDA RAW":
                    TraceOptionsForm.Channel = "EDA Raw";
                    break;
                case "RESP1":
                    TraceOptionsForm.Channel = "Resp1";
                    break;
                case "RESP2":
                    TraceOptionsForm.Channel = "Resp2";
                    break;
                case "BP":
                    TraceOptionsForm.Channel = "Cardio";
                    break;
                case "PULSE":
                    TraceOptionsForm.Channel = "Ear Rate";
                    break;
                case "PLE":
                    TraceOptionsForm.Channel = "Ear Raw";
                    break;
                case "PGAUGE":
                case "PGRAPH":
                    TraceOptionsForm.Channel = "PGraph";
                    break;
                case "CM":
                    TraceOptionsForm.Channel = "CM";
                    break;
                case "B2B CARDIO":
                    TraceOptionsForm.Channel = "B2B Cardio";
                    break;
                case "B2B EAR":
                    TraceOptionsForm.Channel = "B2B Ear Clip";
                    break;
                case "TEMP":
                    TraceOptionsForm.Channel = "Temp";
                    break;
                case "MMS 1":
                    TraceOptionsForm.Channel = "MMS In 1";
                    break;
                case "MMS 2":
                    TraceOptionsForm.Channel = "MMS In 2";
                    break;
                case "MMS 3":
                    TraceOptionsForm.Channel = "MMS In 3";
                    break;
                case "MMS 4":
                    TraceOptionsForm.Channel = "MMS In 4";
                    break;
                case "MMS 5":
                    TraceOptionsForm.Channel = "MMS In 5";
                    break;
                case "MMS ALL":
                    TraceOptionsForm.Channel = "MMS Combined";
                    break;
                case "AUX 1":
                    TraceOptionsForm.Channel = "Aux 1";
                    break;
                case "AUX 2":
                    TraceOptionsForm.Channel = "Aux 2";
                    break;
                case "O2":
                case "SPO2":
                    TraceOptionsForm.Channel = "O2";
                    break;
            }

            var chan = TraceOptionsForm.Channel;
            int thick;
            if (chan == "O2")
            {
                TraceOptionsForm.TraceColor = singleChartDialog.Chart.Channels.TraceXY[chan].Trace.Color;
                thick = (int)singleChartDialog.Chart.Channels.TraceXY[chan].Trace.Thickness;
            }
            else
            {
                TraceOptionsForm.TraceColor = singleChartDialog.Chart.Channels.Trace[chan].Trace.Color;
                thick = (int)singleChartDialog.Chart.Channels.Trace[chan].Trace.Thickness;
            }
            // A zero thickness is shown as 1, so the form never starts at zero.
            if (thick == 0) thick = 1;
            TraceOptionsForm.Thickness = thick;
            TraceOptionsForm.Visible = true;
        }

        /// <summary>
        /// Copies each trace's colour onto its pen button, so a button matches its trace. The O2
        /// pen reads from the XY trace collection.
        /// </summary>
        public void SyncProgramSettingsToChartTraces()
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
        }

        public void SyncChartTracesToButtons()
        {
            // A loaded chart brings its own trace settings: the shown channels and the saved thicknesses and
            // colours replace them.
            ShowHideChannels();
            singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Thickness = Properties.Settings.Default.ThicknessEDA;
            singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Thickness = Properties.Settings.Default.ThicknessRAW;
            singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Thickness = Properties.Settings.Default.ThicknessBP;
            singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Thickness = Properties.Settings.Default.ThicknessResp1;
            singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Thickness = Properties.Settings.Default.ThicknessResp2;
            singleChartDialog.Chart.Channels.Trace["Ear Rate"].Trace.Thickness = Properties.Settings.Default.ThicknessEarRate;
            singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Thickness = Properties.Settings.Default.ThicknessEarRaw;
            singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Thickness = Properties.Settings.Default.ThicknessPGraph;
            singleChartDialog.Chart.Channels.Trace["CM"].Trace.Thickness = Properties.Settings.Default.ThicknessCM;
            singleChartDialog.Chart.Channels.Trace["B2B Cardio"].Trace.Thickness = Properties.Settings.Default.ThicknessB2BCardio;
            singleChartDialog.Chart.Channels.Trace["B2B Ear Clip"].Trace.Thickness = Properties.Settings.Default.ThicknessB2BEarClip;
            singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Thickness = Properties.Settings.Default.ThicknessMMSInput1;
            singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Thickness = Properties.Settings.Default.ThicknessMMSInput2;
            singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Thickness = Properties.Settings.Default.ThicknessMMSInput3;
            singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Thickness = Properties.Settings.Default.ThicknessMMSInput4;
            singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Thickness = Properties.Settings.Default.ThicknessMMSInput5;
            singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Thickness = Properties.Settings.Default.ThicknessMMSCombined;
            singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Thickness = Properties.Settings.Default.ThicknessAux1;
            singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Thickness = Properties.Settings.Default.ThicknessAux2;
            singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Thickness = Properties.Settings.Default.ThicknessO2;

            singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color = Properties.Settings.Default.ColorEDA;
            singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color = Properties.Settings.Default.ColorRAW;
            singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color = Properties.Settings.Default.ColorBP;
            singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color = Properties.Settings.Default.ColorResp1;
            singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color = Properties.Settings.Default.ColorResp2;
            singleChartDialog.Chart.Channels.Trace["Ear Rate"].Trace.Color = Properties.Settings.Default.ColorEarRate;
            singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color = Properties.Settings.Default.ColorEarRaw;
            singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color = Properties.Settings.Default.ColorPGraph;
            singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color = Properties.Settings.Default.ColorCM;
            singleChartDialog.Chart.Channels.Trace["B2B Cardio"].Trace.Color = Properties.Settings.Default.ColorB2BCardio;
            singleChartDialog.Chart.Channels.Trace["B2B Ear Clip"].Trace.Color = Properties.Settings.Default.ColorB2BEarClip;
            singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color = Properties.Settings.Default.ColorMMSInput1;
            singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color = Properties.Settings.Default.ColorMMSInput2;
            singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color = Properties.Settings.Default.ColorMMSInput3;
            singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color = Properties.Settings.Default.ColorMMSInput4;
            singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color = Properties.Settings.Default.ColorMMSInput5;
            singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color = Properties.Settings.Default.ColorMMSCombined;
            singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color = Properties.Settings.Default.ColorAux1;
            singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color = Properties.Settings.Default.ColorAux2;
            singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color = Properties.Settings.Default.ColorO2;
        }

        /// <summary>
        /// Returns the X of the second QUESTIONMARKER text annotation in annotation order, or 0
        /// when there are fewer than two. Example: markers at 5, 20, 40 and 60 give 20. The name is
        /// compared after trimming, ignoring case.
        /// </summary>
        public double GetFirstQuestionTime(Plot Chart)
        {

            double retVal = 0;
            int QuestionCount = 0;
            foreach (PlotAnnotationBase a in Chart.Annotations)
            {
                // Exact type comparison, so subclasses of PlotAnnotationText are not counted.
                if (((object)a).GetType() == typeof(PlotAnnotationText))
                {
                    if (((PlotObject)a).Name.Trim().ToUpper() == "QUESTIONMARKER")
                    {
                        QuestionCount++;
                        if (QuestionCount >= 2)
                            return a.X;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns the X of the next-to-last QUESTIONMARKER annotation, or 0 when there are fewer
        /// than two. With markers at 5, 20, 40 and 60 it gives 40, so DoAlignTraces works on the
        /// window 20 to 40.
        /// </summary>
        public double GetLastQuestionTime(Plot Chart)
        {
            double retVal = 0;
            double lastVal = 0;
            foreach (PlotAnnotationBase a in Chart.Annotations)
            {
                if (((object)a).GetType() == typeof(PlotAnnotationText))
                {
                    if (((PlotObject)a).Name.Trim().ToUpper() == "QUESTIONMARKER")
                    {
                        lastVal = retVal;
                        retVal = a.X;
                    }
                }
            }
            return lastVal;
        }

        /// <summary>
        /// Sets each visible pen's channel Y axis so the trace fills its share of the chart over
        /// the question window. The window comes from the two question-time helpers above. The
        /// chart is shared among at most four visible pens. Cardio and Ear Raw get a tighter span
        /// when their range suggests large beats. Channels with too few points or too short a
        /// window are left as they are.
        /// </summary>
        public void DoAlignTraces(Plot Chart)
        {
            // Get the span of the whole clipped chart segment.

            double firstTime = GetFirstQuestionTime(Chart);
            double span = GetLastQuestionTime(Chart) - firstTime;

            // Figure out how many signals will be visible and therefore need to be adjusted.
            double divisor = MovingButtonPanel.GetPensVisible();
            // The visible-pen count sets each trace's share of the height, capped at 4. With no
            // visible pens there is nothing to scale.
            if (divisor > 4) divisor = 4;
            if (divisor == 0)
            {
                return; // From The EXAM File, Nothing To Show.
            }

            // For Each Button Control, Transfer its Values to the Equivalent Plot Channel
            foreach (Control c in MovingButtonPanel.Controls)
            {
                if (c.Visible)
                {
                    // Button names differ from channel names, so several are mapped here. Names
                    // that are not remapped are used as they are.
                    ChartPen p = (object)c as ChartPen;
                    string name = p.ButtonName;
                    switch (name.ToUpper())
                    {
                        case "PGAUGE":
                            name = "PGRAPH";
                            break;
                        case "PLE":
                            name = "EAR RAW";
                            break;
                        case "BP":
                            name = "CARDIO";
                            break;
                        case "EAR":
                            name = "EAR RATE";
                            break;
                        case "MMS 1":
                            name = "MMS IN 1";
                            break;
                        case "MMS 2":
                            name = "MMS IN 2";
                            break;
                        case "MMS 3":
                            name = "MMS IN 3";
                            break;
                        case "MMS 4":
                            name = "MMS IN 4";
                            break;
                        case "MMS 5":
                            name = "MMS IN 5";
                            break;
                        case "MMS ALL":
                            name = "MMS COMBINED";
                            break;
                    }

                    double start = firstTime;
                    double end = firstTime + span;

                    // Channels with five points or fewer are skipped.
                    if (Chart.Channels[name].Count > 5)
                    {
                        double start2 = Chart.Channels[name].GetX(0);
                        double end2 = Chart.Channels[name].GetX(Chart.Channels[name].Count - 1);

                        // The window is clipped to the channel's own first and last X and to zero.
                        // Example: a question window of 20 to 40 on data covering 25 to 100
                        // becomes 25 to 40.
                        if (start < start2) start = start2;
                        if (end > end2) end = end2;
                        if (start < 0) start = 0;

                        // Windows shorter than 3 X units are skipped, so the range is not taken
                        // from too few points.
                        if (end - start < 3) continue;

                        // Calculate The Range Of Values In The Channel

                        double min, max;
                        min = Double.MaxValue;
                        max = Double.MinValue;
                        double fRange = 0;
                        int iTimeStart = (int)Chart.Channels[name].CalculateXValueNearestIndex(start);
                        int iTimeEnd = (int)Chart.Channels[name].CalculateXValueNearestIndex(end);
                        // Example: indices 1000 to 3000 give skip = 2000/20+1 = 101, so samples
                        // are read at 1000, 1101 and so on, 20 in all.
                        int skip = (iTimeEnd - iTimeStart) / 20 + 1;  // Scanning every data point would bog down the system.  Only scan 20 times evenly spaced.

                        for (int i = iTimeStart; i < iTimeEnd; i += skip)
                        {
                            double y = Chart.Channels[name].GetY(i);
                            if (y > max) max = y;
                            if (y < min) min = y;
                        }
                        fRange = max - min;
                        // Ranges under 30 are raised to 30, so a nearly flat trace is not
                        // magnified into noise.
                        if (fRange < 30) fRange = 30;


                        bool isBeat = false;
                        if (name.ToUpper() == "CARDIO" || name.ToUpper() == "EAR RAW")
                        {
                            // For Cardio and Ear Raw, a range more than six times the analyser's
                            // mean amplitude marks the trace as beats, and it takes the branch
                            // below.
                            double fMean = GetSignalAnalyzer(singleChartDialog, name, start, end - start, Double.MaxValue, Double.MinValue).GetMeanAmplitude();
                            if (fRange > fMean * 6) isBeat = true;
                        }

                        // Span multiplier per channel: 0.5 for the EDA channels, 10 for the MMS
                        // channels and PGraph, 1.5 for Cardio and everything else.
                        double factor = 1.5;
                        switch (name.ToUpper())
                        {
                            case "CARDIO":
                                factor = 1.5;
                                break;
                            case "EDA":
                                factor = .5;
                                break;
                            case "EDA RAW":
                                factor = .5;
                                break;
                            case "MMS IN 1":
                            case "MMS IN 2":
                            case "MMS IN 3":
                            case "MMS IN 4":
                            case "MMS IN 5":
                            case "MMS COMBINED":
                            case "PGRAPH":
                                factor = 10;
                                break;
                            default:
                                factor = 1.5;
                                break;
                        }

                        if (isBeat == false)
                        {

                            // Worked example: factor 1.5, four pens and range 30 give a span of
                            // 180. A pen at position 100 on a 400-high chart gives barPos 0.25 and
                            // offset 45. With min 10 the offset becomes 10+15+45=70, so YAxis.Min
                            // is 70-180=-110.
                            Chart.Channels[name].YAxis.Span = (double)(factor * divisor * fRange);
                            double barPos = (double)p.Position / (double)(Chart.Height);
                            double fOffset = 0;

                            fOffset = barPos * Chart.Channels[name].YAxis.Span; // offset is measured in units for that trace.
                            fOffset = min + fRange / 2 + fOffset;
                            Chart.Channels[name].YAxis.Min = fOffset - Chart.Channels[name].YAxis.Span;

                            // The pen's value is read back from the channel scale just set, so the
                            // pen shows the new sensitivity.
                            p.ZapValue = MovingButtonPanel.GetPenValueFromChannel(Chart, name, 100.0D);
                        }
                        else // high value heart beats, lets thrash the display of this channel.
                        {
                            double newSpan = 0;
                            // Beat traces get 1.15 times the raw sampled range, starting at the
                            // minimum. Example: min 0 and max 200 give span 230 and Min 0. This
                            // uses the raw range, not the value floored at 30.
                            Chart.Channels[name].YAxis.Span = newSpan = 1.15 * (max - min);
                            Chart.Channels[name].YAxis.Min = min;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds and analyses a signal analyser from one channel's points between StartTime and
        /// StartTime+TimeSpan. Y values are clamped to [fMin, fMax]; the caller above passes the
        /// double extremes, so nothing is clamped there. It returns null when an index lookup fails
        /// or falls outside the channel.
        /// </summary>
        public static CSignalAnalyzer GetSignalAnalyzer(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMax, double fMin)
        {
            int iStart = GetTimeIndex(scd, Channel, StartTime);
            int iEnd = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (iStart < 0 || iEnd < 0) return null; // If no time values were found, return empty array.
            int count = scd.Chart.Channels[Channel].Count;
            if (iStart >= count || iEnd >= count) return null; // search failed to find error range.

            // Sized for every point from iStart to iEnd inclusive, to match the loop below.
            CSignalAnalyzer sa = new CSignalAnalyzer(iEnd - iStart + 1);
            for (int i = iStart; i <= iEnd; i++)
            {
                double val = scd.Chart.Channels[Channel].GetY(i);
                if (val > fMax) val = fMax;
                if (val < fMin) val = fMin;
                double sTime = scd.Chart.Channels[Channel].GetX(i);
                sa.Add(sTime, val);
            }
            sa.Analyze();
            return sa;
        }

        /// <summary>
        /// Binary search for Time over the channel's X values, which are assumed to be in ascending
        /// order. It returns the index of an exact match, or the index where the midpoint stops
        /// changing, and -1 if the channel access throws. Example with X = 0..9 and Time 3.5:
        /// midpoints 4, 2, 3, 3, so it returns 3, the lower neighbour.
        /// </summary>
        public static int GetTimeIndex(SingleChartDialog scd, string Channel, double Time)
        {
            try
            {
                int iPrev = 0;
                int iCenter = -1;
                int iStart = 0;
                int iEnd = scd.Chart.Channels[Channel].Count - 1;
                double time = 0;
                // The loop stops when two steps in a row give the same midpoint, which happens
                // once iStart and iEnd are adjacent or equal.
                while (iCenter != iPrev)
                {
                    iPrev = iCenter;
                    iCenter = iStart + (iEnd - iStart) / 2;

                    time = scd.Chart.Channels[Channel].GetX(iCenter);
                    if (time == Time) return iCenter;
                    if (time < Time) iStart = iCenter;
                    if (time > Time) iEnd = iCenter;
                }
                return iCenter;
            }
            catch (Exception)
            {
            }
            return -1;
        }

        /// <summary>
        /// Rescales and recentres one pen's trace like the drag handler. It maps PLE to Ear Raw and
        /// accepts both PGRAPH and PGAUGE, but it has no PULSE, EAR or B2B cases.
        /// </summary>
        public void ForceCentering(ChartPen button)
        {
            // Next Attempt To Adjust The Sensitivity

            switch (button.ButtonName.ToUpper())
            {
                case "EDA":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "EDA", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "EDA");
                    singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + button.Value.ToString("F1"));
                    break;
                case "EDA RAW":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "EDA Raw", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "EDA Raw");
                    break;
                case "RESP1":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Resp1", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Resp1");
                    singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + button.Value.ToString("F1"));
                    break;
                case "RESP2":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Resp2", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Resp2");
                    singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + button.Value.ToString("F1"));
                    break;
                case "BP":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Cardio", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Cardio");
                    singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + button.Value.ToString("F1"));
                    break;
                case "PLE":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Ear Raw", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Ear Raw");
                    break;
                case "PGRAPH":
                case "PGAUGE":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "PGraph", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "PGraph");
                    break;
                case "CM":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "CM", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "CM");
                    break;
                case "TEMP":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Temp", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Temp");
                    break;
                case "MMS 1":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 1", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 1");
                    break;
                case "MMS 2":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 2", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 2");
                    break;
                case "MMS 3":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 3", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 3");
                    break;
                case "MMS 4":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 4", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 4");
                    break;
                case "MMS 5":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 5", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 5");
                    break;
                case "MMS ALL":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS Combined", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS Combined");
                    break;
                case "AUX 1":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Aux 1", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Aux 1");
                    break;
                case "AUX 2":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Aux 2", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Aux 2");
                    break;
                case "O2":
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "O2", 100.0D);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "O2");
                    break;
            }
        }

        /// <summary>
        /// Goes through every control on the pen panel. It uses the panel's automatic sensitivity
        /// adjustment and recentres each matching trace, whether or not the pen is visible. It
        /// updates the sensitivity annotations for EDA, RESP1, RESP2 and BP.
        /// </summary>
        public void AutoCenterAutoSizeChartTracesToButtons()
        {
            foreach (Control c in MovingButtonPanel.Controls)
            {
                ChartPen buttonPen = c as ChartPen;
                switch (buttonPen.ButtonName.ToUpper())
                {
                    case "EDA":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "EDA", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "EDA");
                        singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + buttonPen.Value.ToString("F1"));
                        break;
                    case "EDA RAW":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "EDA Raw", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "EDA Raw");
                        break;
                    case "RESP1":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Resp1", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Resp1");
                        singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + buttonPen.Value.ToString("F1"));
                        break;
                    case "RESP2":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Resp2", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Resp2");
                        singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + buttonPen.Value.ToString("F1"));
                        break;
                    case "BP":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Cardio", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Cardio");
                        singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + buttonPen.Value.ToString("F1"));
                        break;
                    case "PULSE":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Ear Rate", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Ear Rate");
                        break;
                    case "EAR":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Ear Raw", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Ear Raw");
                        break;
                    case "PGRAPH":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "PGraph", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "PGraph");
                        break;
                    case "CM":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "CM", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "CM");
                        break;
                    case "B2B CARDIO":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "B2B Cardio", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "B2B Cardio");
                        break;
                    case "B2B EAR":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "B2B Ear Clip", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "B2B Ear Clip");
                        break;
                    case "TEMP":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Temp", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Temp");
                        break;
                    case "MMS 1":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "MMS In 1", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "MMS In 1");
                        break;
                    case "MMS 2":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "MMS In 2", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "MMS In 2");
                        break;
                    case "MMS 3":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "MMS In 3", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "MMS In 3");
                        break;
                    case "MMS 4":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "MMS In 4", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "MMS In 4");
                        break;
                    case "MMS 5":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "MMS In 5", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "MMS In 5");
                        break;
                    case "MMS ALL":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "MMS Combined", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "MMS Combined");
                        break;
                    case "AUX 1":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Aux 1", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Aux 1");
                        break;
                    case "AUX 2":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "Aux 2", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "Aux 2");
                        break;
                    case "O2":
                        MovingButtonPanel.AutoAdjustTraceSensitivity(singleChartDialog.Chart, buttonPen, "O2", 100.0D);
                        MovingButtonPanel.CenterTrace(singleChartDialog.Chart, buttonPen, "O2");
                        break;
                }
            }
        }

        /// <summary>
        /// Called by the zip control before each file is written. It removes the literal
        /// "\polygraphpro\sessions" part from the destination name so session folders land directly
        /// in the unzip folder. String.Replace is case-sensitive, so other capitalisations are left
        /// as they are.
        /// </summary>
        private void OnUnzipPreprocessingFile(object sender, AxXceedZipLib._IXceedZipEvents_UnzipPreprocessingFileEvent e)
        {
            e.sDestFilename = e.sDestFilename.Replace("\\polygraphpro\\sessions", "");
        }
    }
}
