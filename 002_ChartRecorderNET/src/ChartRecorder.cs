/*
 * Runs the main chart-recording window. The constructor loads the settings file, wires events for
 * the chart, question tabs, button panel, option forms and note editor, and then starts a
 * high-priority acquisition thread. It also starts a simulation thread when simulation mode is
 * enabled, and it leaves acquisition suspended with the start button disabled. Settings edits from
 * the options form or from a settings-file change are reapplied through CopyInProgramSettings,
 * ImplementConfigurationChanges and ImplementGlobalSettings, which set the sample factor, time
 * scale and scrolling. A focus counter switches the window into data-entry mode while an external
 * editor or panel has focus. The filter, history and coefficient fields hold separate per-channel
 * state for signal conditioning.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Common;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using Kennedy.ManagedHooks;
using ZalriRio;
using UtilitiesLibrary;
using System.Speech.Synthesis;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
        //parallel plot packet thread buffer for plotting...
        public Queue<PlotDataPacket> PlotDataQueue = new Queue<PlotDataPacket>(512);

        //parallel keyboard packet thread buffer for recording to disk...
        public Queue<KeyboardEventPacket> KeyboardDataQueue = new Queue<KeyboardEventPacket>(128);

        /// <summary>
        /// Created with the form but kept hidden. The constructor subscribes to its permanent,
        /// cancelled, colour and thickness events, so it can be shown and reused rather than
        /// recreated.
        /// </summary>
        public TraceOptions TraceOptionsForm = new TraceOptions();
        public string SessionName = "";
        public string SessionPath = "";
        public string Examiner = "";
        public string Examinee = "";
        public int ExamNumber = 1;
        public int ChartNumber = 1;
        public string SessionDate = "";
        public string SessionTime = "";
        public string ExamFile = "";
        public string ExamFileCmd = "";

        //The settings text from the Chart file
        public string SettingsText = "";
        /// <summary>
        /// Paired by name with SerialNumberLock below. Code that reads or writes the serial number
        /// from more than one thread would take that lock.
        /// </summary>
        public string SerialNumber = "";
        public object SerialNumberLock = new object();

        //Core sampling of GSR based on sample rate settings...
        public double xFactor = 1;
        /// <summary>
        /// ImplementGlobalSettings writes xFactor only inside a lock on this object. Any reader on
        /// another thread needs the same lock to see a consistent value.
        /// </summary>
        public object xFactorLock = new object();
        /// <summary>
        /// ResetElapsedTime is called during construction, so this stopwatch is reset before either
        /// worker thread begins producing data.
        /// </summary>
        public Stopwatch ElapsedTime = new Stopwatch();
        public bool SimulationConnected = true;
        public bool CollectEDA = true;
        public bool CollectRaw = true;
        public bool CollectBP = true;
        public bool CollectR1 = true;
        public bool CollectR2 = true;
        public bool ShowEDA = true;
        public bool ShowBP = true;
        public bool ShowR1 = true;
        public bool ShowR2 = true;
        public bool FilterPGauge = true;
        /// <summary>
        /// Each function-key label is fetched through Localizer with consecutive ids 50 to 61,
        /// paired with the plain key name as the second argument.
        /// </summary>
        public string F1Text = Localizer.ml_string(50, "F1");
        public string F2Text = Localizer.ml_string(51, "F2");
        public string F3Text = Localizer.ml_string(52, "F3");
        public string F4Text = Localizer.ml_string(53, "F4");
        public string F5Text = Localizer.ml_string(54, "F5");
        public string F6Text = Localizer.ml_string(55, "F6");
        public string F7Text = Localizer.ml_string(56, "F7");
        public string F8Text = Localizer.ml_string(57, "F8");
        public string F9Text = Localizer.ml_string(58, "F9");
        public string F10Text = Localizer.ml_string(59, "F10");
        public string F11Text = Localizer.ml_string(60, "F11");
        public string F12Text = Localizer.ml_string(61, "F12");

        //mutex object to protect global Paragon time (ParagonTime)...
        private object ParagonTimeMutex = new object();

        //mutex object to protect global capture time (CaptureTime)...
        private object CaptureTimeMutex = new object();

        //flag that simulation thread is operational...
        public bool SimulationDataThreadRun = true;

        //flag that acquisition data thread is operational...
        public bool AcquireDataThreadRun = true;

        /// <summary>
        /// This table and ParagonGSROhmsValues both hold 21 entries, so an index into one lines up
        /// with the same index in the other. The values fall from about 1047380 to 130150 while the
        /// paired values rise from 0 to 9700.
        /// </summary>
        private double[] ParagonGSRDomain = {
                              1047380, 1047395, 1047162, 1044960,
                              951150, 875700, 761950, 608800,
                              536350, 506680, 441340, 359000,
                              206850, 186850, 165650, 149050,
                              141350, 137350, 132550, 131250,
                              130150 };

        /// <summary>
        /// Parallel to ParagonGSRDomain, entry for entry. Keep both arrays the same length whenever
        /// either one is edited.
        /// </summary>
        private double[] ParagonGSROhmsValues = {
                                 0, 0.033, 2.2, 10,
                                 22, 33, 55, 100,
                                 133, 150, 200, 300,
                                 1000, 1330, 2000, 3200,
                                 4400, 5500, 7700, 8700,
                                 9700 };

        //you wanted a smoothing filter with the adjustable window...
        private SmoothingFilter Paragon_GSR_Smoothing_Filter = new SmoothingFilter(10);

        //single pass exponential averaging function to smooth data every pass...
        private SmoothingFilter Datapac_GSR_Smoothing_Filter = new SmoothingFilter(5);

        //you wanted a smoothing filter with the adjustable window...
        private SmoothingFilter Paragon_RAWGSR_Smoothing_Filter = new SmoothingFilter(10);
        /// <summary>
        /// Each Paragon channel gets its own denoise instance with a window argument of 10, so
        /// history from one channel never mixes into another.
        /// </summary>
        private DataAcquisitionDenoiseFilter Paragon_RAWGSR_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_BP_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_RESP1_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_RESP2_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_PGAUGE_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_CM_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_AUX1_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_AUX2_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_EAR_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        private DataAcquisitionDenoiseFilter Paragon_OXYGEN_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(10);
        /// <summary>
        /// The MMS channels use their own denoise instances with a smaller window argument of 5
        /// than the Paragon channels use.
        /// </summary>
        private DataAcquisitionDenoiseFilter MMS1_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(5);
        private DataAcquisitionDenoiseFilter MMS2_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(5);
        private DataAcquisitionDenoiseFilter MMS3_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(5);
        private DataAcquisitionDenoiseFilter MMS4_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(5);
        private DataAcquisitionDenoiseFilter MMS5_DataAcquisitionDenoise_Filter = new DataAcquisitionDenoiseFilter(5);
        /// <summary>
        /// One interpolation filter per channel, all constructed with 1. They are public, so code
        /// outside this class can reach a channel's filter directly.
        /// </summary>
        public InterpolationFilter IF_raw = new InterpolationFilter(1);
        public InterpolationFilter IF_gsr = new InterpolationFilter(1);
        public InterpolationFilter IF_r1 = new InterpolationFilter(1);
        public InterpolationFilter IF_r2 = new InterpolationFilter(1);
        public InterpolationFilter IF_bp = new InterpolationFilter(1);
        public InterpolationFilter IF_cm = new InterpolationFilter(1);
        public InterpolationFilter IF_pgauge = new InterpolationFilter(1);
        public InterpolationFilter IF_aux1 = new InterpolationFilter(1);
        public InterpolationFilter IF_aux2 = new InterpolationFilter(1);
        public InterpolationFilter IF_ear = new InterpolationFilter(1);
        public InterpolationFilter IF_o2 = new InterpolationFilter(1);
        public InterpolationFilter IF_temp = new InterpolationFilter(1);
        public InterpolationFilter IF_Pupil = new InterpolationFilter(1);
        public InterpolationFilter IF_Blink = new InterpolationFilter(1);
        public InterpolationFilter IF_GazeX = new InterpolationFilter(1);
        public InterpolationFilter IF_GazeY = new InterpolationFilter(1);
        /// <summary>
        /// Pupil diameter uses the largest smoothing window argument in the class, 30, against 10
        /// or 5 for the other smoothing filters.
        /// </summary>
        private SmoothingFilter Pupil_Diameter_Smoothing_Filter = new SmoothingFilter(30);

        //you wanted a smoothing filter with the adjustable window...
        private SmoothingFilter Datapac_RAWGSR_Smoothing_Filter = new SmoothingFilter(5);

        //baseline restore offset (or drift correction in LW)
        private PiezoFilter Paragon_PGauge_Piezo_Filter = new PiezoFilter();
        /// <summary>
        /// Separate from the Paragon piezo filter, so the two hardware paths keep independent
        /// baseline state.
        /// </summary>
        private PiezoFilter Datapac_PGauge_Piezo_Filter = new PiezoFilter();
        /// <summary>
        /// Two-element histories fit a first-order stage: one current and one previous sample for
        /// input and for output.
        /// </summary>
        private double[] inputHistory0 = new double[2];
        private double[] outputHistory0 = new double[2];
        private double[] inputHistory1 = new double[2];
        private double[] outputHistory1 = new double[2];

        // 0.02 Hz Low Pass 2nd Order Butterworth Filter for Paragon PGAUGE signal (Central Pressure Monitor)

        private double[] inputHistory2 = new double[3];
        /// <summary>
        /// The Alt copies duplicate the three-element history, so a second stream can run the same
        /// coefficients without disturbing this state.
        /// </summary>
        private double[] outputHistory2 = new double[3];
        private double[] inputHistory2Alt = new double[3];
        private double[] outputHistory2Alt = new double[3];
        /// <summary>
        /// Feed-forward coefficients of a second-order section. The middle term is exactly twice
        /// the outer two (0.0014063907901275406 × 2 = 0.0028127815802550813), the symmetric pattern
        /// of a Butterworth low pass.
        /// </summary>
        private double[] numeratorCoef3 = {
                                       0.0014063907901275406, 0.0028127815802550813, 0.0014063907901275406
                                   };
        /// <summary>
        /// The leading 1 is the normalised a0 of a direct-form IIR section, so only the second and
        /// third terms multiply the previous outputs. The same two arrays are repeated as
        /// coefficient sets 5 and 6.
        /// </summary>
        private double[] denominatorCoef3 = {
                                       1, -1.889033079394525, 0.8948743446166357
                                   };
        /// <summary>
        /// Scratch buffers sized to match the three coefficients, giving each filter stage its own
        /// working space.
        /// </summary>
        private double[] outputScratch3 = new double[3];
        private double[] inputScratch3 = new double[3];

        // 0.02 Hz Low Pass 2nd Order Butterworth Filter for Paragon RESP1 signal (Upper Chest)

        private double[] inputHistory99 = new double[3];
        private double[] outputHistory99 = new double[3];
        private double[] inputHistory999 = new double[3];
        private double[] outputHistory999 = new double[3];
        private double[] numeratorCoef5 = {
                                       0.0014063907901275406, 0.0028127815802550813, 0.0014063907901275406
                                   };
        private double[] denominatorCoef5 = {
                                       1, -1.889033079394525, 0.8948743446166357
                                   };
        private double[] outputScratch5 = new double[3];
        private double[] inputScratch5 = new double[3];

        // 0.02 Hz Low Pass 2nd Order Butterworth Filter for Paragon RESP2 signal (Diaphram)

        private double[] numeratorCoef6 = {
                                       0.0014063907901275406, 0.0028127815802550813, 0.0014063907901275406
                                   };
        private double[] denominatorCoef6 = {
                                       1, -1.889033079394525, 0.8948743446166357
                                   };
        private double[] outputScratch6 = new double[3];
        private double[] inputScratch6 = new double[3];

        // 0.05 Hz Low Pass 2nd Order Butterworth Filter for Paragon CM signal (Upper Trapezius, EMG)

        private double[] numeratorCoef4 = {
                                       0.013369783003445553, 0.026739566006891105, 0.013369783003445553
                                   };
        /// <summary>
        /// Coefficient sets 4, 7 and 8 are identical. Changing one channel's response means editing
        /// only that set, because each array is a separate instance.
        /// </summary>
        private double[] denominatorCoef4 = {
                                       1, -1.6474599810769763, 0.7008967811884024
                                   };
        private double[] outputScratch4 = new double[3];
        private double[] inputScratch4 = new double[3];

        // 0.05 Hz Low Pass 2nd Order Butterworth Filter for Paragon PULSE signal (in deference to the 2-pole for resp)

        private double[] numeratorCoef7 = {
                                       0.013369783003445553, 0.026739566006891105, 0.013369783003445553
                                   };
        private double[] denominatorCoef7 = {
                                       1, -1.6474599810769763, 0.7008967811884024
                                   };
        private double[] outputScratch7 = new double[3];
        private double[] inputScratch7 = new double[3];

        // 0.05 Hz Low Pass 2nd Order Butterworth Filter for Paragon AUX1 signal (Electro Dermal Activity, SCR)

        private double[] numeratorCoef8 = {
                                       0.013369783003445553, 0.026739566006891105, 0.013369783003445553
                                   };
        private double[] denominatorCoef8 = {
                                       1, -1.6474599810769763, 0.7008967811884024
                                   };
        private double[] outputScratch8 = new double[3];
        private double[] inputScratch8 = new double[3];

        // 0.05 Hz Low Pass 4th Order Butterworth Filter for Paragon AUX2 signal (Electrocardiogram, ECG)

        private double[] inputHistory3 = new double[4];
        private double[] outputHistory3 = new double[4];
        /// <summary>
        /// Four feed-forward terms. The outer pair and the inner pair are equal, and the inner pair
        /// is three times the outer: 0.005287083827755587 × 3 ≈ 0.015861251483266763.
        /// </summary>
        private double[] ACoef3 = {
                                      0.005287083827755587, 0.015861251483266763, 0.015861251483266763, 0.005287083827755587
                                  };
        /// <summary>
        /// Four feedback terms with a leading 1, matching the four-element input and output
        /// histories declared next to it.
        /// </summary>
        private double[] BCoef3 = {
                                      1, -2.219168618311665, 1.7151178300334018, -0.45354593336553006
                                  };
        /// <summary>
        /// The Alt history lets a second stream share ACoef3 and BCoef3 while keeping its own past
        /// samples.
        /// </summary>
        private double[] inputHistory3Alt = new double[4];
        private double[] outputHistory3Alt = new double[4];

        // 0.01 Hz Low Pass 4th Order Butterworth Filter for Paragon EAR signal (Plethysmography, PPG)

        private double[] inputHistory4 = new double[4];
        private double[] outputHistory4 = new double[4];
        private double[] inputHistory4Alt = new double[4];
        private double[] outputHistory4Alt = new double[4];

        // 0.01 Hz Low Pass 4th Order Butterworth Filter for Paragon OXYGEN signal (Oxygen Saturation, SpO2)

        private double[] inputHistory5 = new double[4];
        private double[] outputHistory5 = new double[4];
        private double[] inputHistory6 = new double[4];
        private double[] outputHistory6 = new double[4];
        private double[] inputHistory5Alt = new double[4];
        private double[] outputHistory5Alt = new double[4];
        private double[] inputHistory6Alt = new double[4];
        private double[] outputHistory6Alt = new double[4];

        // 10 Hz 2nd Order Butterworth Low Pass for Paragon EAR signal
        private double[] inputHistory7 = new double[3];
        private double[] outputHistory7 = new double[3];
        private SmoothingFilter Paragon_Filter_Ear_Smoothing = new SmoothingFilter(10);

        // 10 Hz 2nd Order Butterworth Low Pass for Paragon OXYGEN signal
        private double[] inputHistory7Alt = new double[3];
        private double[] outputHistory7Alt = new double[3];
        private SmoothingFilter Datapac_Filter_Ear_Smoothing = new SmoothingFilter(10);

        // 100 Hz 2nd Order Butterworth Low Pass for old interfaces
        private double[] inputHistory8 = new double[3];
        private double[] outputHistory8 = new double[3];

        // 10 Hz 1st Order Butterworth Low Pass for Paragon EAR signal
        private double[] inputHistory9 = new double[2];
        private double[] outputHistory9 = new double[2];

        // the two types of GSR readings on the two sided LW box...
        private bool gsrHi = true;

        // convert MMS4 EEG reading to resistance values...
        private double[] ohms_out_hi = {
                                           127.2, 140.5, 152.2, 162.8, 170.7,
                                           181.5, 191, 200, 300, 400,
                                           500, 600, 700, 800, 900,
                                           1000, 2000, 3000, 4000, 5000, 9000,-1
                                       };

        // a2d input voltages...
        private double[] a2d_in = {
                                      64360, 60234, 55870, 52975, 51127,
                                      48890, 47090, 43965, 33719, 28890,
                                      25850, 23750, 22298, 21202, 20375,
                                      19350, 16280, 15380, 14950, 14680,
                                      14200,-1
                                  };

        // 100 Hz 2nd Order Butterworth Low Pass for stock interfaces
        private double[] inputHistory10 = new double[2];
        private double[] outputHistory10 = new double[2];
        private double[] inputHistory11 = new double[2];
        private double[] outputHistory11 = new double[2];
        private double[] inputHistory12 = new double[3];
        private double[] outputHistory12 = new double[33];
        private double[] inputHistory13 = new double[3];
        private double[] outputHistory13 = new double[33];
        private double[] inputHistory14 = new double[3];
        private double[] outputHistory14 = new double[33];
        private double[] inputHistory15 = new double[3];
        private double[] outputHistory15 = new double[33];
        private double[] inputHistory16 = new double[3];
        private double[] outputHistory16 = new double[33];

        // Piezo Filters for MMS channels...
        private PiezoFilter MMSIn1_PiezoFilter = new PiezoFilter();
        /// <summary>
        /// One piezo filter per MMS input, numbered 1 to 5, each holding its own baseline state.
        /// </summary>
        private PiezoFilter MMSIn2_PiezoFilter = new PiezoFilter();
        private PiezoFilter MMSIn3_PiezoFilter = new PiezoFilter();
        private PiezoFilter MMSIn4_PiezoFilter = new PiezoFilter();
        private PiezoFilter MMSIn5_PiezoFilter = new PiezoFilter();

        // tracking MMS min/max fluctuations...
        private double[] MMSMax = {
                                      -100000, -100000, -100000,
                                      -100000, -100000, -100000
                                  };
        /// <summary>
        /// Minimums start at 100000 and maximums at -100000, so the first real reading on any slot
        /// replaces both starting values.
        /// </summary>
        private double[] MMSMin = {
                                      100000, 100000, 100000,
                                      100000, 100000, 100000
                                  };
        private CSignalAnalyzer Signal = new CSignalAnalyzer(400);
        /// <summary>
        /// Text and file-name state kept between events. Both start empty.
        /// </summary>
        private string ResponseText = "";
        private string LastVideoFile = "";

        public ChartRecorder()
        {
            // Designer controls must exist before any of the wiring below touches QuestionTabs,
            // singleChartDialog or MovingButtonPanel.
            InitializeComponent();
            GlobalSettings = new SettingsData();
            // Settings are loaded before anything reads them. CopyInProgramSettings and the
            // Implement calls further down depend on GlobalSettings being filled.
            GlobalSettings.Load(Utilities.GetMyPolygraphProConfigurationFile());
            QuestionTabs.Settings = GlobalSettings;
            btnHideShow.Text = "";
            btnToolbarRolluup.Text = "";
            // ChartViewerMode is designed for legacy single charts...
            QuestionTabs.ChartViewerMode = false;
            QuestionTabs.QuestionTextDoubleClick += QuestionTabs_QuestionTextDoubleClick;
            QuestionTabs.TabItemClicked += QuestionTabs_TabItemClicked1;
            ReadCalibrateINI();
            SessionName = "SampleTestSession";
            // SessionName is assigned on the line above first, because GetPolyFolder may call
            // RecreatePolyFolders, which builds the Sessions subfolder from SessionName.
            SessionPath = GetPolyFolder() + "\\Sessions\\" + SessionName;
            Examiner = "None";
            Examinee = "None";
            QuestionTabs.rtbQuestionText.ContextMenuStrip = cmQuestionTab;
            addExamFileDialog.InitialDirectory = GetPolyFolder() + "\\Question Sets\\Templates";
            singleChartDialog.ShowHideDeltaX(false);
            singleChartDialog.ShowHideDeltaY(false);
            singleChartDialog.SaveNoteText += NoteEditor_SaveText;
            singleChartDialog.AnnotationDoubleClick += this.singleChartDialog_AnnotationDoubleClick;
            singleChartDialog.GotFocus += ExternalInputGotFocus;
            singleChartDialog.LostFocus += ExternalInputLostFocus;
            singleChartDialog.TimeScaleChanged += singleChartDialog_TimeScaleChanged;
            singleChartDialog.ChartDoubleClick += singleChartDialog_ChartDoubleClick;
            singleChartDialog.Chart.ContextMenuStrip = cmChartScrollOptions;
            singleChartDialog.Chart.XAxes[0].MouseMove += ChartRecorder_MouseMove;
            // The order is copy, then configuration changes, then global settings, the same
            // sequence used by the options Apply handler and by UpdateSettings.
            CopyInProgramSettings();
            ImplementConfigurationChanges();
            ImplementGlobalSettings();
            // The options form is created hidden and kept for the life of the window. Its Apply
            // event drives GlobalOptions_ApplySettings.
            GlobalOptions = new GlobalOptionsForm();
            GlobalOptions.Settings = GlobalSettings;
            GlobalOptions.Hide();
            GlobalOptions.ApplySettings += GlobalOptions_ApplySettings;
            GlobalOptions.GotFocus += ExternalInputGotFocus;
            GlobalOptions.LostFocus += ExternalInputLostFocus;
            GlobalOptions.ShowChartRecorderOptions();
            ResetElapsedTime();
            MovingButtonPanel.SyncButtonsToChartChannels(singleChartDialog.Chart);
            singleChartDialog.Chart.XAxes[0].Span = 105;
            MovingButtonPanel.ValueChanging += mbpButtonPanel_ValueChanged;
            MovingButtonPanel.ValueChanged += mbpButtonPanel_ValueChanged;
            MovingButtonPanel.Moved += MovingButtonPanel_PenControlMoved;
            MovingButtonPanel.IndicatorLeftClicked += MovingButtonPanel_IndicatorLeftClicked;
            MovingButtonPanel.IndicatorRightClicked += MovingButtonPanel_IndicatorRightClicked;
            MovingButtonPanel.GotFocus += ExternalInputGotFocus;
            MovingButtonPanel.LostFocus += ExternalInputLostFocus;
            TraceOptionsForm.Visible = false;
            TraceOptionsForm.TraceChangesPermanent += TraceOptionsForm_TraceChangesPermanent;
            TraceOptionsForm.TraceChangesCancelled += TraceOptionsForm_TraceChangesCancelled;
            TraceOptionsForm.TraceColorChanged += TraceOptionsForm_TraceColorChanged;
            TraceOptionsForm.TraceThicknessChanged += TraceOptionsForm_TraceThicknessChanged;

            // The simulation thread starts only in simulation mode. Otherwise
            // SimulationDataThreadTerminated is set true at once, so the simulation side counts as
            // already finished.
            if (GlobalSettings.CrEnableSimulationMode)
            {
                SimulationConnected = true;
                SimulationDataThreadTerminated = false;
                var SimulationThreadStart = new ThreadStart(SimulationDataThread);
                SimulationThread = new Thread(SimulationThreadStart);
                SimulationThread.Start();
            }
            else
            {
                SimulationConnected = false;
                SimulationDataThreadTerminated = true;
            }

            // The acquisition thread always starts. Its priority is raised after Start, which a
            // running thread allows.
            var AcquisitionThreadStart = new ThreadStart(AcquireDataThread);
            AcquisitionThread = new Thread(AcquisitionThreadStart);
            AcquisitionThread.Start();
            AcquisitionThread.Priority = ThreadPriority.Highest;
            // Acquisition is left suspended, and the start button is shown disabled, yellow and
            // labelled Please Wait until later code enables it.
            SuspendDataAcquisition = true;
            btnStartStop.Text = Localizer.ml_string(116, "Please Wait");
            btnStartStop.Enabled = false;
            btnStartStop.BackColor = Color.Yellow;
            Cursor.Current = Cursors.WaitCursor;
            TriggerTraceCenterOneShot();
            questionTimer.Reset();
            // The second call happens after the threads exist. It reapplies xFactor and the time
            // scale, and its RefreshScrollingState step acts only if one of the connection flags
            // is already true.
            ImplementGlobalSettings();
            SetScrollingState(true);
            SetUIToRecordMode(false);
            // The keyboard hook goes in after the UI is set up, so key events arrive at a fully
            // wired window.
            InstallKeyboardHook();
            InitialSessionSetup();
            // This handler is subscribed only after session setup, so settings-file updates are
            // handled once the window is configured.
            GlobalSettings.SettingsFileUpdated += GlobalSettings_SettingsFileUpdated;
            QuestionTabs.rtbQuestionText.ContextMenuStrip = cmQuestionTab;
            SingleQuestionEdit = new SingleQuestionEdit();
            SingleQuestionEdit.Visible = false;
            SingleQuestionEdit.ModifiedText += SingleQuestionEdit_ModifiedText;
            SingleQuestionEdit.VisibleChanged += SingleQuestionEdit_VisibleChanged;
            DoubleBuffered = true;
        }

        private void QuestionTabs_TabItemClicked1(object sender, EventArgs e)
        {
            // Clicks on a tab matter only while a chart is being recorded. Then they end the
            // question grace period and stop the response timer.
            if (RecordingAChart == false)
            {
                return;
            }
            AskQuestionGracePeriod = false;
            ResponseTimer.Stop();
            ResponseTimer.Enabled = false;
        }

        private void SingleQuestionEdit_VisibleChanged(object sender, EventArgs e)
        {
            // Showing the editor counts as gaining external focus and hiding it as losing focus.
            // This keeps FocusLevel balanced with the editor's visibility.
            if (SingleQuestionEdit.Visible)
            {
                ExternalInputGotFocus(sender, e);
            }
            else
            {
                ExternalInputLostFocus(sender, e);
            }
        }

        private void QuestionTabs_QuestionTextDoubleClick(object sender, System.EventArgs e)
        {
            // Returning while the editor is open keeps a second double-click from overwriting text
            // the user is already editing.
            if (SingleQuestionEdit.Visible == true)
            {
                return;
            }
            SingleQuestionEdit.QuestionText = QuestionTabs.SelectedQuestionText;
            SingleQuestionEdit.Visible = true;
        }

        private void ExternalInputLostFocus(object sender, System.EventArgs e)
        {
            // FocusLevel counts nested focus gains. For example, two gains give 2, one loss gives
            // 1 and the mode stays on, a second loss gives 0 and the mode goes off. Extra losses
            // stay clamped at 0.
            if (FocusLevel > 0)
            {
                FocusLevel -= 1;
            }
            FocusInputMode = (FocusLevel != 0);
            tbDataEntryMode.Visible = (FocusLevel != 0);
        }

        private void ExternalInputGotFocus(object sender, System.EventArgs e)
        {
            // Every gain adds one without a limit. Each gain has to be matched by a loss before
            // data-entry mode turns off.
            FocusLevel += 1;
            FocusInputMode = true;
            tbDataEntryMode.Visible = true;
        }

        private void singleChartDialog_TimeScaleChanged(object sender, EventArgs e)
        {
            SyncUIToChartTimeScale();
        }

        private void ChartRecorder_MouseMove(object sender, MouseEventArgs e)
        {
            // Scrolling stops on a left-button drag of more than 3 pixels. LastX is updated on
            // every move, so the distance is measured between consecutive events, for example from
            // 100 to 105 gives 5 and stops scrolling.
            if (e.Button == MouseButtons.Left && Math.Abs(e.X - LastX) > 3 && ChartScrollingState)
            {
                tsmiStartStopScrolling.Text = Localizer.ml_string(83, "Start Scrolling");
                SetScrollingState(false);
            }
            LastX = e.X;
        }

        private void singleChartDialog_ChartDoubleClick(object sender, EventArgs e)
        {
            // A double-click on the chart is the way back into scrolling after a drag stopped it.
            tsmiStartStopScrolling.Text = Localizer.ml_string(64, "Stop Scrolling");
            SetScrollingState(true);
        }

        public void singleChartDialog_AnnotationDoubleClick(object sender, MouseEventArgs e)
        {
            //in case we hit repeat clicked in the yellow no response area of the chart...
            if (singleChartDialog.NoteEditor.Visible)
            {
                return;
            }
            // The exact type is compared, so a subclass of PlotAnnotationText or
            // PlotAnnotationImage matches neither branch.
            if (sender.GetType() == typeof(PlotAnnotationText))
            {
                PlotAnnotationText a = sender as PlotAnnotationText;
                // Only note annotations are editable. EditAnnotation and NoteEditMode tell
                // NoteEditor_SaveText to update this annotation instead of drawing a new one.
                if (a.Name == "AnnotationNote")
                {
                    singleChartDialog.NoteEditor.Text = a.Text;
                    singleChartDialog.NoteEditor.Visible = true;
                    EditAnnotation = a;
                    //this is used to know what to do on saving note edit...
                    NoteEditMode = true;
                }
            }
            else if (sender.GetType() == typeof(PlotAnnotationImage))
            {
                PlotAnnotationImage a = sender as PlotAnnotationImage;
                // Names are compared in upper case, so videostart and VideoStart both match.
                if (a.Name.ToUpper() == "VIDEOSTOP" || a.Name.ToUpper() == "VIDEOSTART")
                {
                    //find left text video text annotation...
                    for (int n = 0; n < singleChartDialog.Chart.Annotations.Count; n++)
                    {
                        if (singleChartDialog.Chart.Annotations[n].GetType() == typeof(PlotAnnotationText))
                        {
                            PlotAnnotationText b = singleChartDialog.Chart.Annotations[n] as PlotAnnotationText;
                            if (b.Name.ToUpper() == "VIDEOSTOP" || b.Name.ToUpper() == "VIDEOSTART")
                            {
                                // The matching text annotation is the first VIDEOSTART or
                                // VIDEOSTOP text whose X exactly equals the image's X. Its text is
                                // shown and the search ends.
                                if (b.X == a.X)
                                {
                                    MessageBox.Show(b.Text, b.Name);
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        public void NoteEditor_SaveText(object sender, System.EventArgs e)
        {
            // In edit mode the existing annotation's text is replaced and the edit state is
            // cleared, so the next save creates a new note.
            if (NoteEditMode)
            {
                EditAnnotation.Text = singleChartDialog.NoteEditor.Text;
                EditAnnotation = null;
                NoteEditMode = false;
            }
            else
            {
                // A new note is drawn at CaptureTime and named AnnotationNote. That name lets a
                // later double-click reopen it for editing.
                singleChartDialog.DrawText(singleChartDialog.NoteEditor.Text, GlobalSettings.CvoAnnotationTextColor,
                                           CaptureTime, 50, StringAlignment.Near, "AnnotationNote", 12, 0, true, true, "Base", false);
            }
        }

        private void GlobalOptions_ApplySettings(object sender, EventArgs e)
        {
            singleChartDialog.SetQuestionLabelRotation(GlobalSettings.CvoRotateQuestionLabelsHorizontal);
            CopyInProgramSettings();
            ImplementConfigurationChanges();
            ImplementGlobalSettings();
            // Settings are saved before the broadcast below, so other processes reacting to the
            // message can read the updated file.
            GlobalSettings.Save();
            //update tab controls...
            QuestionTabs.ReconstructTabIcons();
            //notify PP to update...
            uint updateMessageID = RegisterWindowMessage("WM_APPLYOPTIONS");
            // Process names are compared in lower case and every matching process gets the
            // message. RegisterWindowMessage returns the same id in every process for the same
            // string, so receivers can recognise it.
            Process[] prs = Process.GetProcesses();
            foreach (var process in prs)
            {
                if (process.ProcessName.ToLower() == "polygraphpro")
                {
                    // SendMessage is synchronous and waits for each target window to handle the
                    // message before the loop continues.
                    SendMessage(process.MainWindowHandle, (int)updateMessageID, System.IntPtr.Zero, System.IntPtr.Zero);
                }
            }
        }

        public void SetScrollingState(bool v)
        {
            ChartScrollingState = v;
            // The requested state is stored even when the chart already matches it, so
            // RefreshScrollingState can reapply it later.
            switch (ChartScrollingState)
            {
                case true:
                    if (!singleChartDialog.IsChartScrolling)
                    {
                        singleChartDialog.StartScrolling();
                    }
                    break;
                default:
                    if (singleChartDialog.IsChartScrolling)
                    {
                        singleChartDialog.StopScrolling();
                    }
                    break;
            }
        }

        public void RefreshScrollingState()
        {
            // With no simulation, Datapac or Paragon connection, the stored state is left
            // unapplied. The single & evaluates all three flags.
            if (SimulationConnected == false & DatapacConnected == false & ParagonConnected == false)
            {
                return;
            }
            switch (ChartScrollingState)
            {
                case true:
                    if (!singleChartDialog.IsChartScrolling)
                    {
                        singleChartDialog.StartScrolling();
                    }
                    break;
                default:
                    if (singleChartDialog.IsChartScrolling)
                    {
                        singleChartDialog.StopScrolling();
                    }
                    break;
            }
        }

        public void GlobalSettings_SettingsFileUpdated(object sender, EventArgs e)
        {
            // The settings event may fire off the UI thread. Invoke runs UpdateSettings on the UI
            // thread and blocks the caller until it finishes.
            if (InvokeRequired)
            {
                GenericDelegate d = new GenericDelegate(UpdateSettings);
                Invoke(d);
            }
            else
            {
                UpdateSettings();
            }
        }
        public void UpdateSettings()
        {
            // The file is reloaded first, so trace colours, button colours and the Implement steps
            // all see the new values.
            GlobalSettings.Load(GlobalSettings.SettingsFilePath);
            CopyInProgramSettings();
            LoadThicknessColorIntoChartFromGlobalSettings();
            SyncButtonColorsToChartTraces();
            ImplementConfigurationChanges();
            ImplementGlobalSettings();
        }

        public void ImplementGlobalSettings()
        {
            lock (xFactorLock)
            {
                // The sample-rate setting is offset by one, so a setting of 0 gives an xFactor of
                // 1 and a setting of 3 gives 4.
                xFactor = GlobalSettings.CrParagonSampleRate + 1;
            }
            singleChartDialog.UpdateFrameRate = GlobalSettings.GetUpdateFrameRate();
            QuestionTabs.rtbQuestionText.Font = GlobalSettings.QuestionTabsAreaFont;
            bool printerChecked = GlobalSettings.CrPrinterONOFF;
            printerONOFFToolStripMenuItem1.Checked = printerChecked;
            tsbPrinterONOFF.Checked = printerChecked;
            if (printerChecked)
            {
                tsbPrinterONOFF.Text = Localizer.ml_string(84, "Printer ON");
            }
            else
            {
                tsbPrinterONOFF.Text = Localizer.ml_string(46, "Printer OFF");
            }
            // A zero scale factor is treated as unset. It is replaced with 10, written back into
            // GlobalSettings, and the seconds-per-inch check marks are cleared before the chart is
            // rescaled.
            if (GlobalSettings.XAxisScaleFactor == 0)
            {
                GlobalSettings.XAxisScaleFactor = 10;
                ClearAllSecInchCheckMarks();
                singleChartDialog.SetChartTimeScale(10);
                SyncUIToChartTimeScale();
            }
            else
            {
                singleChartDialog.SetChartTimeScale(GlobalSettings.XAxisScaleFactor);
                SyncUIToChartTimeScale();
            }
            RefreshScrollingState();
        }

        public void TestForLegacyCharts(string SessionFolder)
        {
            LegacyChartMode = false;
            List<string> ExamList = new List<string>();
            // Folders E1 to E98 are probed, and the C1 to C98 subfolders are checked only under
            // exam folders that exist. For example, Session\E2\C3 adds E2/C3. Only the list's
            // count decides LegacyChartMode.
            for (var i = 1; i < 99; i++)
            {
                string path = SessionFolder + "\\E" + i.ToString();
                if (System.IO.Directory.Exists(path))
                {
                    for (var j = 1; j < 99; j++)
                    {
                        path = SessionFolder + "\\E" + i.ToString() + "\\C" + j.ToString();
                        if (System.IO.Directory.Exists(path))
                        {
                            ExamList.Add("E" + i.ToString() + "/C" + j.ToString());
                        }
                    }
                }
            }
            if (ExamList.Count > 0)
            {
                LegacyChartMode = true;
            }
            else
            {
                LegacyChartMode = false;
            }
        }
        public string GetPolyFolder()
        {
            // A null result is retried up to 20 times with 100 ms sleeps, about two seconds,
            // before the fallback below is used. The result is not cached, so every call repeats
            // this.
            string PathToReturn = Utilities.GetMyPolygraphProFolder();
            //in the event you are first drawn in at startup, you might not have calculated My Documents folder GUID correctly...
            for (var i = 20; (PathToReturn == null) && (i > 0); PathToReturn = Utilities.GetMyPolygraphProFolder(),i--)
            {
                System.Threading.Thread.Sleep(100);
            }
            // The fallback tries My Documents\Lost Sessions first, then My Documents itself if
            // that folder cannot be created. A message box explains the redirect either way.
            if (PathToReturn == null)
            {
                //create directory Lost Sessions in the My Documents folder and put the data there...
                try
                {
                    PathToReturn = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\Lost Sessions";
                    System.IO.Directory.CreateDirectory(PathToReturn);
                    MessageBox.Show("Unable to locate the My PolygraphPro folder.  Redirecting data to the My Documents\\Lost Sessions folder.", "ERROR: Unable to Locate Folder");
                }
                catch (Exception e)
                {
                    PathToReturn = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    MessageBox.Show("Unable to create the My Documents\\Lost Sessions folder.  Redirecting data to the My Documents folder.", "ERROR: Unable to Create Folder");
                }
                //recreate the My PolygraphPro structure in the My Documents folder...
                RecreatePolyFolders(PathToReturn);
            }
            return PathToReturn;
        }
        public void RecreatePolyFolders(string Path)
        {
            try
            {
                // These are the same subpaths the constructor uses for SessionPath and the
                // exam-file dialog. CreateDirectory also builds missing parent folders and does
                // nothing for ones that already exist.
                System.IO.Directory.CreateDirectory(Path + "\\Sessions\\" + SessionName);
                System.IO.Directory.CreateDirectory(Path + "\\Question Sets\\Templates");
            }
            catch (Exception e)
            {
                //if it fails, you don't have any way to dynamically catch the error, although you might instruct the user...
            }
        }

        /// <summary>
        /// Writes through the FrontendVars pointer, so the pointed-to struct itself is changed. The
        /// pointer must be valid when this runs.
        /// </summary>
        public unsafe void FinalSessionSetup()
        {
            (*FrontendVars).runDone = true;
            (*FrontendVars).appRuntime = 0;
        }
    }
}
