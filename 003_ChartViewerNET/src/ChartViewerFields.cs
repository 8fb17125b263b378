/*
 * Declares the state of the ChartViewer main window and builds it. The constructor loads the
 * settings, calls InitializeComponent, binds the shared memory block, creates the child windows
 * once and hooks their events, then runs InitialProgramLoad and starts the stopwatch and the
 * playback timer. Settings changes take two routes: GlobalOptions_ApplySettings applies what the
 * options window changed and saves it, while GlobalSettings_SettingsFileUpdated reloads the file
 * and applies it on the UI thread without saving. OnExecuteTimer polls the shared block for a
 * session request and opens it. Three handlers write a note into the chart, a photo into the
 * session folder, or a manual score into a caliper.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Common;
using UtilitiesLibrary;
using ZalriRio;

namespace ChartViewerNET
{
    /// <summary>
    /// The fields, constructor and handlers of the main window (laid out after 002 ChartRecorder's
    /// constructor): its split files use them but none declares them.
    /// </summary>
    public partial class ChartViewer : Form
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// These are the window's controls and timers. The constructor uses QuestionTabs,
        /// singleChartDialog, the two context menus, btnToolbarRolluup, the timers and
        /// MovingButtonPanel right after InitializeComponent, so each of them must be assigned by
        /// then or the constructor throws NullReferenceException.
        /// </summary>
        internal System.Windows.Forms.MenuStrip menuStrip1;
        internal System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripMenuItem restoreBackupsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        internal System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem addNoteToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        internal System.Windows.Forms.ToolStripMenuItem undoAllChangesToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem viewToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem showToolbarToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem chartVitalStatisticsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem programOptionsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        internal System.Windows.Forms.ToolStripMenuItem videoWindowToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator7;
        internal System.Windows.Forms.ToolStripMenuItem gridLinesToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        internal System.Windows.Forms.ToolStripMenuItem stackChartsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem exportPDDToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator13;
        internal System.Windows.Forms.ToolStripMenuItem runDiagnosticsToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        internal System.Windows.Forms.TabControl tcChartSelect;
        internal System.Windows.Forms.ContextMenuStrip chartSelectContextMenu;
        internal System.Windows.Forms.ToolStripMenuItem excludeChartFromScoringToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem includeChartInScoringToolStripMenuItem;
        internal System.Windows.Forms.Timer ExecuteTimer;
        internal System.Windows.Forms.Timer MeterUpdateTimer;
        internal System.Windows.Forms.ToolStrip tsMain;
        internal System.Windows.Forms.ToolStripButton tsbOpenSession;
        internal System.Windows.Forms.ToolStripButton toolStripButton8;
        internal System.Windows.Forms.ToolStripButton tsbAddNote;
        internal System.Windows.Forms.ToolStripButton tsbVideoPlayback;
        internal System.Windows.Forms.ToolStripButton tsbOptions;
        internal System.Windows.Forms.ToolStripSplitButton sbTimeScale;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem13;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem2;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem3;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem4;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem5;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem6;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem7;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem8;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem9;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem10;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem11;
        internal System.Windows.Forms.ToolStripMenuItem secInchToolStripMenuItem12;
        internal System.Windows.Forms.ToolStripMenuItem compressedFullChartViewToolStripMenuItem;
        internal System.Windows.Forms.ToolStripButton tsbStackCharts;
        internal System.Windows.Forms.ToolStripButton tsbMeasurements;
        internal System.Windows.Forms.ToolStripButton tsbCaliper;
        internal System.Windows.Forms.ToolStripButton tsbPReview;
        internal System.Windows.Forms.ToolStripButton tsbShowHideScoringTool;
        internal System.Windows.Forms.ToolStripButton tsbLTCaseSubmit;
        internal System.Windows.Forms.TextBox tbDataInputMode;
        internal System.Windows.Forms.Timer PlaybackTimer;
        internal System.Windows.Forms.Timer SubliminalVideoCmds;
        internal System.Windows.Forms.Timer CaliperRecalculateTimer;
        internal System.Windows.Forms.Timer ScoringRecalculateTimer;
        internal System.Windows.Forms.Timer AutoScoreTimer;
        internal System.Windows.Forms.ContextMenuStrip cmQuestionTextArea;
        internal System.Windows.Forms.ToolStripMenuItem chooseFontToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem copyTextToClipboardToolStripMenuItem;
        internal System.Windows.Forms.Button btnToolbarRolluup;
        internal System.Windows.Forms.Timer AutoHideMetersTimer;
        internal System.Windows.Forms.ContextMenuStrip cmMainChart;
        internal System.Windows.Forms.ToolStripMenuItem addNoteToolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem selectExamineePhotoToolStripMenuItem;
        internal System.Windows.Forms.Timer AutoScoreClearTimer;
        internal System.Windows.Forms.Button btnRewind;
        internal System.Windows.Forms.Button btnPlayPause;
        internal System.Windows.Forms.GroupBox gbScoringAlgorithm;
        internal System.Windows.Forms.Label label4;
        internal System.Windows.Forms.ComboBox cbBPMode;
        internal System.Windows.Forms.Label label3;
        internal System.Windows.Forms.ComboBox cbEDAMode;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.ComboBox cbTestType;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.ComboBox cbAlgorithm;
        internal System.Windows.Forms.GroupBox gbQuestionTypes;
        internal System.Windows.Forms.CheckBox cbQOther;
        internal System.Windows.Forms.CheckBox cbQIrrelevant;
        internal System.Windows.Forms.CheckBox cbQComparison;
        internal System.Windows.Forms.CheckBox cbQRelevant;
        internal System.Windows.Forms.GroupBox gbChartsToScore;
        internal System.Windows.Forms.ListView lvChartsToScore;
        internal System.Windows.Forms.DataGridView dgvMain;
        internal System.Windows.Forms.ContextMenuStrip dgvContextMenu;
        internal System.Windows.Forms.ToolStripMenuItem acceptToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem acceptEntireQuestionToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem acceptEntireChannelToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        internal System.Windows.Forms.ToolStripMenuItem ignoreToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem ignoreEntireQuestionToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem ignoreEntireChannelToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        internal System.Windows.Forms.ToolStripMenuItem autoPositionToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem autoPositionEntireQuestionToolStripMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem autoPositionEntireChannelToolStripMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator9;
        internal System.Windows.Forms.ToolStripMenuItem aSSIGNMANUALSCOREToolStripMenuItem;
        internal System.Windows.Forms.GroupBox gbCurrentChartButtons;
        internal System.Windows.Forms.Button btnAcceptAll;
        internal System.Windows.Forms.Button btnReset;
        internal System.Windows.Forms.GroupBox gbAllChartsButtons;
        internal System.Windows.Forms.Button btnScore;
        internal System.Windows.Forms.Button btnAutoscore;
        internal System.Windows.Forms.Button btnClearALL;
        internal System.Windows.Forms.Timer ScoringToolUpdateTimer;
        internal System.Windows.Forms.Timer ScoringToolRecalculateTimer;
        internal System.Windows.Forms.Timer ExcursionUpdateTimer;
        internal System.Windows.Forms.Button btnCenterALL;
        internal System.Windows.Forms.Panel gazePanel;
        internal System.Windows.Forms.Label label5;
        internal ZalriRio.GazeMeter gazeMeter;
        internal ZalriRio.Meter meterRE2;
        internal ZalriRio.Meter meterRE1;
        internal ZalriRio.Meter meterHRV;
        internal ZalriRio.Meter meterVMR;
        internal ZalriRio.QuestionTabs QuestionTabs;
        internal ZalriRio.Meter meterTEMP;
        internal ZalriRio.Meter meterBPM;
        internal ZalriRio.Meter meterO2;
        internal ZalriRio.Meter meterBP;
        internal ZalriRio.Meter meterEDAKOhms;
        internal ZalriRio.ChartPenPanel MovingButtonPanel;
        internal ZalriRio.SingleChartDialog singleChartDialog;

        /// <summary>
        /// One position per channel. The ButtonValue, Show and Collect groups below cover the same
        /// 24 channels in the same order. Nothing here writes these fields, so they hold 0 until
        /// they are set.
        /// </summary>
        public int ButtonLocationEDA;
        public int ButtonLocationRaw;
        public int ButtonLocationBP;
        public int ButtonLocationR1;
        public int ButtonLocationR2;
        public int ButtonLocationEarRaw;
        public int ButtonLocationPGAUGE;
        public int ButtonLocationCM;
        public int ButtonLocationTEMP;
        public int ButtonLocationMMS1;
        public int ButtonLocationMMS2;
        public int ButtonLocationMMS3;
        public int ButtonLocationMMS4;
        public int ButtonLocationMMS5;
        public int ButtonLocationMMSCOMBINED;
        public int ButtonLocationAUX1;
        public int ButtonLocationAUX2;
        public int ButtonLocationO2;
        public int ButtonLocationHRV;
        public int ButtonLocationVMR;
        public int ButtonLocationRE1;
        public int ButtonLocationRE2;
        public int ButtonLocationPupil;
        public int ButtonLocationBlink;
        /// <summary>
        /// These values match the ButtonLocation fields channel for channel, and all are 0.0 until
        /// set.
        /// </summary>
        public double ButtonValueEDA;
        public double ButtonValueRaw;
        public double ButtonValueBP;
        public double ButtonValueR1;
        public double ButtonValueR2;
        public double ButtonValueEarRaw;
        public double ButtonValuePGAUGE;
        public double ButtonValueCM;
        public double ButtonValueTEMP;
        public double ButtonValueMMS1;
        public double ButtonValueMMS2;
        public double ButtonValueMMS3;
        public double ButtonValueMMS4;
        public double ButtonValueMMS5;
        public double ButtonValueMMSCOMBINED;
        public double ButtonValueAUX1;
        public double ButtonValueAUX2;
        public double ButtonValueO2;
        public double ButtonValueHRV;
        public double ButtonValueVMR;
        public double ButtonValueRE1;
        public double ButtonValueRE2;
        public double ButtonValuePupil;
        public double ButtonValueBlink;
        public bool ShowEDA, ShowRaw, ShowBP, ShowR1, ShowR2, ShowEarRaw, ShowPGAUGE, ShowCM, ShowTEMP, ShowMMS1, ShowMMS2, ShowMMS3, ShowMMS4, ShowMMS5, ShowMMSCOMBINED, ShowAUX1, ShowAUX2, ShowO2, ShowHRV, ShowVMR, ShowRE1, ShowRE2, ShowPupil, ShowBlink;
        public bool CollectEDA, CollectRaw, CollectBP, CollectR1, CollectR2, CollectEarRaw, CollectPGAUGE, CollectCM, CollectTEMP, CollectMMS1, CollectMMS2, CollectMMS3, CollectMMS4, CollectMMS5, CollectMMSCOMBINED, CollectAUX1, CollectAUX2, CollectO2, CollectHRV, CollectVMR, CollectRE1, CollectRE2, CollectPupil, CollectBlink;

        /// <summary>
        /// GlobalSettings is loaded first in the constructor, and the same object is handed to
        /// QuestionTabs, CaliperForm and GlobalOptions. UpdateSettings reloads it from the path it
        /// was loaded from.
        /// </summary>
        public SettingsData GlobalSettings;
        public GlobalOptionsForm GlobalOptions;
        public PrintingForm PrintingForm;
        public PDDExportForm PDDExportForm;
        public ChartVitalStatistics VitalStatistics;
        public ExamineeImageSelector ExamineeImageSelector;
        public CaliperForm CaliperForm;
        public ScoringForm ScoringForm;
        /// <summary>
        /// This form is created with the window, before the constructor body runs, and is kept.
        /// TraceOptions turns a user close into a cancel, so a user close never disposes it.
        /// </summary>
        public TraceOptions TraceOptionsForm = new TraceOptions();
        public VideoPlayback VideoPlayback;
        public CellArtifact CellArtifact;
        public MeasurementGrid m_MeasurementGrid;
        public AutoscoreProgress ASProgress;
        public PlaybackState PlaybackState = PlaybackState.Paused;
        /// <summary>
        /// Points into the named shared memory block "sharedVariables", sized to the struct. It is
        /// valid from the constructor on, and OnExecuteTimer reads session requests through it.
        /// </summary>
        public unsafe CSharedMemory.sharedVariables* FrontendVars;

        /// <summary>
        /// The path and name strings start empty rather than null, so they can be joined and
        /// compared straight away. LastActiveQuestionTab has no initializer and starts null.
        /// </summary>
        public string SessionFolder = "", SessionName = "", ChartName = "", ExamFileText = "", PenConfigText = "", Examiner = "", Examinee = "";
        public string SessionDate = "", SessionTime = "", ExamFile = "", Device = "", SettingsText = "", LastSessionLoaded = "", LastVideoLoaded = "";
        public string ASCurrentChart = "", OriginalChart = "", LastActiveQuestionTab;
        public int ExamNumber, ChartNumber, ASStage, ASChartCount, Prescale1, VideoHoldoff;
        public bool LegacyChartMode, ChartDataEdited, BlockAutoSave, BlockCaliperRecalculate, AutoscoreActive, SelectedChartInterlock;
        public bool ExcludeFromScoring, AllMeasurementsAccepted, VideoSeekRequired, PlaybackLockout, LastMetersShowing, LastScoringToolShowing;
        public bool CollectMeterBP, CollectMeterBPM, CollectMeterKOhms, CollectMeterO2, CollectMeterTemperature, CollectMeterVMR;
        public bool CalculateHRV, CalculateVMR, CalculateRE1, CalculateRE2;
        public double TimeReference;
        public Stopwatch ElapsedTime = new Stopwatch();
        /// <summary>
        /// ChartFileList and ExamCSVFiles start as empty lists, but ASChartList starts null and
        /// must be assigned before it is used.
        /// </summary>
        public List<string> ChartFileList = new List<string>(), ASChartList, ExamCSVFiles = new List<string>();
        public List<RelevantQuestionEntry> RelevantQuestions = new List<RelevantQuestionEntry>();
        public List<ComparisonQuestionEntry> ComparisonQuestions = new List<ComparisonQuestionEntry>();
        public List<ReviewedStatusEntry> ReviewedConsensusCache = new List<ReviewedStatusEntry>();
        public Dictionary<string, bool> ExcludeFromScoringList = new Dictionary<string, bool>();
        public Color ColorBand = Color.White, DarkBand = Color.Gainsboro;

        /// <summary>
        /// These are Win32 calls. IsIconic tells whether a window is minimized, ShowWindowAsync
        /// posts a show command without waiting, and SetForegroundWindow brings a window to the
        /// front.
        /// </summary>
        [DllImport("user32")]
        private static extern bool IsIconic(IntPtr hWnd);
        [DllImport("user32")]
        private static extern bool ShowWindowAsync(IntPtr hWnd, int nCmdShow);
        [DllImport("user32")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public unsafe ChartViewer()
        {
            // The settings are loaded before the controls are set up, because the question tabs,
            // the caliper window's position and size, and GlobalOptions below all take them.
            GlobalSettings = new SettingsData();
            GlobalSettings.Load(Utilities.GetMyPolygraphProConfigurationFile());
            InitializeComponent();
            QuestionTabs.Settings = GlobalSettings;
            // With these menus attached, right-clicking the question text or the chart opens them.
            QuestionTabs.rtbQuestionText.ContextMenuStrip = cmQuestionTextArea;
            singleChartDialog.Chart.ContextMenuStrip = cmMainChart;
            singleChartDialog.SaveNoteText += NoteEditor_SaveText;
            // Calling Stop and then Start restarts the timer's interval, so a run of pointer
            // changes leads to a single recalculation after the last change.
            singleChartDialog.DeltaXPointersChanged += (s, e) => { CaliperRecalculateTimer.Stop(); CaliperRecalculateTimer.Start(); };
            btnToolbarRolluup.Text = "";
            // BindMemory returns the block's address as an IntPtr. Taking sizeof of the struct
            // needs the unsafe context that the constructor is declared with.
            FrontendVars = (CSharedMemory.sharedVariables*)CSharedMemory.BindMemory("sharedVariables", sizeof(CSharedMemory.sharedVariables)).ToPointer();
            FrontendVars->appViewer = 1;
            // FrontendVars must be bound before anything reads it, because OnExecuteTimer
            // dereferences it without a null check.
            ExecuteTimer.Enabled = true;

            // Each child window is created once here and kept in a field. Their events are hooked
            // before InitialProgramLoad, so anything the load triggers already reaches these
            // handlers.
            PrintingForm = new PrintingForm();
            PrintingForm.BeginPrinting += (s, e) => PrintingFormInvoked();
            PDDExportForm = new PDDExportForm();
            PDDExportForm.BeginExporting += (s, e) => PDDExportFormInvoked();
            VitalStatistics = new ChartVitalStatistics();
            ExamineeImageSelector = new ExamineeImageSelector();
            ExamineeImageSelector.ApplyChanges += ExamineeImageSelector_ApplyChanges;
            CaliperForm = new CaliperForm(singleChartDialog, GlobalSettings);
            CaliperForm.Location = new Point(GlobalSettings.CvCaliperX, GlobalSettings.CvCaliperY);
            CaliperForm.Size = new Size(GlobalSettings.CvCaliperWidth, GlobalSettings.CvCaliperHeight);
            ScoringForm = new ScoringForm(this);
            VideoPlayback = new VideoPlayback();
            CellArtifact = new CellArtifact();
            CellArtifact.ApplyChanges += CellArtifact_ApplyChanges;
            TraceOptionsForm.Visible = false;

            GlobalOptions = new GlobalOptionsForm();
            GlobalOptions.Settings = GlobalSettings;
            // GlobalOptions stays hidden until it is asked for, and its ApplySettings event brings
            // changes back to this window.
            GlobalOptions.Hide();
            GlobalOptions.ApplySettings += GlobalOptions_ApplySettings;
            GlobalOptions.ShowChartViewerOptions();

            MovingButtonPanel.SyncButtonsToChartChannels(singleChartDialog.Chart);
            // ValueChanging and ValueChanged both go to the same handler, so it runs for each
            // event. The buttons are synced to the chart's channels before either event is hooked.
            MovingButtonPanel.ValueChanging += mbpButtonPanel_ValueChanged;
            MovingButtonPanel.ValueChanged += mbpButtonPanel_ValueChanged;
            MovingButtonPanel.IndicatorRightClicked += MovingButtonPanel_IndicatorRightClicked;

            // InitialProgramLoad runs only after every child window, handler and the shared memory
            // are in place. ElapsedTime starts after it, so the load time is not counted.
            InitialProgramLoad();
            ElapsedTime.Start();
            PlaybackTimer.Enabled = true;
            // This event is hooked last, so a settings-file update cannot run UpdateSettings while
            // the window is still being built.
            GlobalSettings.SettingsFileUpdated += GlobalSettings_SettingsFileUpdated;
        }

        /// <summary>A note typed in the chart's note editor is drawn where it was asked for (the data cursor when opened from the toolbar).</summary>
        public void NoteEditor_SaveText(object sender, EventArgs e)
        {
            // A TimeReference of -9999 means no time was picked, and GetCurrentDataCursorTime
            // supplies one instead. The Y position is used as given.
            double t = singleChartDialog.NoteEditor.TimeReference;
            if (t == -9999) t = GetCurrentDataCursorTime();
            singleChartDialog.DrawText(singleChartDialog.NoteEditor.Text, GlobalSettings.CvoAnnotationTextColor, t, singleChartDialog.NoteEditor.YReference,
                                       StringAlignment.Near, "AnnotationNote", 12, 0, true, true, "Base", false);
            ChartDataEdited = true;
        }

        /// <summary>The photo chosen in the examinee image selector becomes Biometrics\subject_photo.bmp, the one the chart shows.</summary>
        private void ExamineeImageSelector_ApplyChanges(object sender, EventArgs e)
        {
            // With no file chosen, the method returns before it touches the session folder.
            if (ExamineeImageSelector.SelectedFile == null) return;
            // File.Create overwrites any existing photo and throws if the Biometrics folder is
            // missing. The using block closes the file before UpdateBiometrics reads the folder.
            using (System.IO.Stream file = System.IO.File.Create(SessionFolder + "\\Biometrics\\subject_photo.bmp"))
                ExamineeImageSelector.SelectedImage.Save(file, System.Drawing.Imaging.ImageFormat.Bmp);
            singleChartDialog.UpdateBiometrics(SessionFolder, GlobalSettings.CvoShowBiometrics);
        }

        /// <summary>
        /// The manual score set in CellArtifact goes into its caliper as "measurement\reason\adjusted", the text
        /// that DoManualScore splits and the grid and the measurements CSV show.
        /// </summary>
        private void CellArtifact_ApplyChanges(object sender, EventArgs e)
        {
            MeasurementCaliper cal = GetMeasurementCaliper(CellArtifact.QuestionLabel, CellArtifact.ChannelName);
            // If there is no caliper for that question and channel, nothing changes and the grid
            // is not refreshed.
            if (cal == null) return;
            cal.SetStatus(MeasurementCaliper.CALIPER_MODE_MANUAL);
            // AdjustedMeasurement is written with two decimals in the current culture, so 1.5
            // becomes "1.50", or "1,50" under a culture that uses a decimal comma. The two
            // backslashes separate the three fields.
            cal.m_ManualMeasurement = CellArtifact.ActualMeasurement + "\\" + CellArtifact.ArtifactReason + "\\" + CellArtifact.AdjustedMeasurement.ToString("F2");
            cal.SetText(cal.m_ManualMeasurement);
            // The edited cell is selected again, using the row and column that CellArtifact was
            // opened on.
            SelectCellUpdateProgramState(CellArtifact.RowNum, CellArtifact.ColNum);
        }

        private void GlobalOptions_ApplySettings(object sender, EventArgs e)
        {
            // These steps run in the same order as in UpdateSettings, then the settings are saved.
            // UpdateSettings instead begins by reloading the file and does not save.
            CopyInGlobalSettings();
            ImplementConfigurationChanges();
            ImplementGlobalSettings();
            GlobalSettings.Save();
        }

        public void GlobalSettings_SettingsFileUpdated(object sender, EventArgs e)
        {
            // The update can arrive on a worker thread. Invoke runs UpdateSettings on the UI
            // thread and blocks the caller until it finishes.
            if (InvokeRequired)
                Invoke(new GenericDelegate(UpdateSettings));
            else
                UpdateSettings();
        }

        public void UpdateSettings()
        {
            // Reloading from the settings' own path means the changed file is what gets applied.
            GlobalSettings.Load(GlobalSettings.SettingsFilePath);
            CopyInGlobalSettings();
            ImplementConfigurationChanges();
            ImplementGlobalSettings();
        }

        public void ImplementGlobalSettings()
        {
            QuestionTabs.rtbQuestionText.Font = GlobalSettings.QuestionTabsAreaFont;
            // A scale factor of 0 is replaced by 10 and stored back in the settings, so the chart
            // never gets a zero scale and the next Save keeps 10.
            if (GlobalSettings.XAxisScaleFactor == 0) GlobalSettings.XAxisScaleFactor = 10;
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(GlobalSettings.XAxisScaleFactor);
            SetSecInchCheckMark(GlobalSettings.XAxisScaleFactor);
        }

        /// <summary>
        /// Opens the session a launcher (ChartRecorder's View Session) puts in the shared viewer buffer as
        /// "session|chart tab", e.g. "Case1|E1/C2".
        /// </summary>
        private unsafe void OnExecuteTimer(object sender, EventArgs e)
        {
            // Nothing happens on a tick until a writer sets viewerBufReady.
            if (!FrontendVars->viewerBufReady)
                return;
            // The flag is cleared before the session opens, so each request is read only once,
            // even if opening it is slow.
            FrontendVars->viewerBufReady = false;
            // The buffer is read up to its terminating null character and split on '|'. Any parts
            // after a second '|' are ignored.
            string[] request = new string(FrontendVars->viewerBuffer).Split('|');
            // request[1] is read only when it exists, so a request without '|' opens the session
            // with an empty tab name instead of throwing IndexOutOfRangeException.
            OpenNamedSession(request[0], request.Length > 1 ? request[1] : "");
        }
    }
}
