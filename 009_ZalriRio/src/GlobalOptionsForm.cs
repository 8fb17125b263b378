/*
 * Declares the state of a multi-tab options form for `Settings`, a `Common.SettingsData` record,
 * plus the control fields that the form's other partial parts can reach. Tabs hold parallel sets
 * of per-channel controls: data-collection, recorder-display and viewer-display checkboxes,
 * measurement combos with fixed checkboxes and interval spinners, scoring checkboxes, and screen
 * and print colour buttons. Public checkbox and text box fields can be read and set by any code
 * holding the form. Private controls are reachable only inside the class. The `System.Threading`
 * import puts a second `Timer` type in scope, so the timer field below must be fully qualified.
 */
using System.ComponentModel;
using System.Speech.Synthesis;
using System.Threading;
using System.Windows.Forms;

namespace ZalriRio
{
    public partial class GlobalOptionsForm : Form
    {
        #region Global Variables
        /// <summary>
        /// Public field, so any caller can assign or replace the record before or after the form is
        /// shown. Because its type is not shown here, whether assigning it copies data or shares a
        /// reference depends on that type.
        /// </summary>
        public Common.SettingsData Settings;                        // Global settings data record
        /// <summary>
        /// An unassigned bool field starts as false, so colour is the mode until something sets it
        /// true.
        /// </summary>
        private bool MonochromePrint;                               // if True, then display in Monochrome, othewise display in color
        #endregion

        #region Designer Controls
        /// <summary>
        /// `IContainer.Dispose` disposes every component added to this container. Any component
        /// placed in it is released with the form, and one left out of it has to be disposed some
        /// other way.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// This is the outer tab strip. The recorder and viewer option pages use their own nested
        /// `TabControl` fields (`tabControl1`, `tabControl2`), so selecting a page may take two
        /// selections.
        /// </summary>
        private TabControl tcMain;
        private TabPage tpVisualOptions;
        /// <summary>
        /// `btnApply` and `btnCancel` are the only plain buttons here not named for a colour,
        /// theme, colour band or speech action.
        /// </summary>
        private Button btnApply;
        private Button btnCancel;
        /// <summary>
        /// One of two `SingleChartDialog` fields. The second one, `singleChartDialog2`, is declared
        /// further down near the print controls.
        /// </summary>
        private SingleChartDialog singleChartDialog1;
        private TabPage tpChartRecorderOptions;
        private TabPage tpChartViewerOptions;
        /// <summary>
        /// Nested tab strip for the recorder options. Its pages hold the collect, meter and show
        /// checkbox groups declared next.
        /// </summary>
        private TabControl tabControl1;
        private TabPage tpDataAcquisition;
        private GroupBox groupBox2;
        /// <summary>
        /// The collect checkboxes are public, so code outside the form can read their `Checked`
        /// state directly rather than only through `Settings`. The MMS channels come first as five
        /// numbered boxes plus a combined one.
        /// </summary>
        public CheckBox cbCollectMMSCombined;
        public CheckBox cbCollectMMS5;
        public CheckBox cbCollectMMS4;
        public CheckBox cbCollectMMS3;
        public CheckBox cbCollectMMS2;
        public CheckBox cbCollectMMS1;
        private GroupBox groupBox1;
        /// <summary>
        /// Meter checkboxes cover oxygen, temperature, BPM, BP and kOhms. Later `cbMark...OnALL` /
        /// `...OnXAndXX` pairs use the same five quantities, with oxygen spelled spO2 there.
        /// </summary>
        public CheckBox cbMeterO2;
        public CheckBox cbMeterTemperature;
        public CheckBox cbMeterBPM;
        public CheckBox cbMeterBP;
        public CheckBox cbMeterKOhms;
        /// <summary>
        /// Per-channel collect flags continue here. Pupil, blink and gaze collect boxes are
        /// declared much later, near the end of the list, rather than with this group.
        /// </summary>
        public CheckBox cbCollectTemp;
        public CheckBox cbCollectO2;
        public CheckBox cbCollectAux2;
        public CheckBox cbCollectAux1;
        public CheckBox cbCollectCM;
        public CheckBox cbCollectPGauge;
        public CheckBox cbCollectEarRaw;
        public CheckBox cbCollectResp2;
        public CheckBox cbCollectResp1;
        public CheckBox cbCollectBP;
        public CheckBox cbCollectRaw;
        public CheckBox cbCollectEDA;
        private TabPage tabPage2;
        private GroupBox groupBox3;
        /// <summary>
        /// Recorder display flags reuse the MMS-then-channel order of the collect group above. The
        /// prefix `cbShow` here differs from the `cvShow` prefix used for the viewer set.
        /// </summary>
        public CheckBox cbShowMMSCombined;
        public CheckBox cbShowMMS5;
        public CheckBox cbShowMMS4;
        public CheckBox cbShowMMS3;
        public CheckBox cbShowMMS2;
        public CheckBox cbShowMMS1;
        private GroupBox groupBox4;
        public CheckBox cbShowTemp;
        public CheckBox cbShowO2;
        public CheckBox cbShowAux2;
        public CheckBox cbShowAux1;
        public CheckBox cbShowCM;
        public CheckBox cbShowPGauge;
        public CheckBox cbShowEarRaw;
        public CheckBox cbShowResp2;
        public CheckBox cbShowResp1;
        public CheckBox cbShowBP;
        public CheckBox cbShowRaw;
        public CheckBox cbShowEDA;
        private TabPage tpFunctionKeys;
        private Label label12;
        /// <summary>
        /// Twelve public text boxes, `tbF1Text` through `tbF12Text`, each paired with a numbered
        /// label. They are declared from F12 down to F1.
        /// </summary>
        public TextBox tbF12Text;
        private Label label11;
        public TextBox tbF11Text;
        private Label label10;
        public TextBox tbF10Text;
        private Label label9;
        public TextBox tbF9Text;
        private Label label8;
        public TextBox tbF8Text;
        private Label label7;
        public TextBox tbF7Text;
        private Label label6;
        public TextBox tbF6Text;
        private Label label5;
        public TextBox tbF5Text;
        private Label label4;
        public TextBox tbF4Text;
        private Label label3;
        public TextBox tbF3Text;
        private Label label2;
        public TextBox tbF2Text;
        private Label label1;
        public TextBox tbF1Text;
        private TabControl tabControl2;
        private TabPage tabPage1;
        private GroupBox groupBox5;
        /// <summary>
        /// Viewer display flags use the `cv` prefix. This set differs from the recorder set: EDA is
        /// split into `cvShowRawEDA` and `cvShowAutoEDA`, and HRV, VMR, RE1, RE2, pupil and blink
        /// viewer boxes are declared further down.
        /// </summary>
        public CheckBox cvShowMMSCombined;
        public CheckBox cvShowMMS5;
        public CheckBox cvShowMMS4;
        public CheckBox cvShowMMS3;
        public CheckBox cvShowMMS2;
        public CheckBox cvShowMMS1;
        private GroupBox groupBox6;
        public CheckBox cvShowTemp;
        public CheckBox cvShowO2;
        public CheckBox cvShowAux2;
        public CheckBox cvShowAux1;
        public CheckBox cvShowCM;
        public CheckBox cvShowPGauge;
        public CheckBox cvShowEarRaw;
        public CheckBox cvShowResp2;
        public CheckBox cvShowResp1;
        public CheckBox cvShowBP;
        public CheckBox cvShowRawEDA;
        public CheckBox cvShowAutoEDA;
        /// <summary>
        /// Two trace-centering flags with opposite senses, one enabling and one disabling. Code
        /// reading them must combine both to get the effective behaviour.
        /// </summary>
        public CheckBox cbEnAutoCenterTraceOnDrag;
        public CheckBox cbDisAutoCenterTrace;
        private TabPage tpTextToSpeech;
        private LinkLabel linkLabel1;
        private Label label13;
        private Label label14;
        private Label label15;
        private CheckBox cbEnableReadingText;
        private Button btnSpeak;
        private GroupBox groupBox7;
        /// <summary>
        /// A `TrackBar.Value` is an int held within `Minimum`..`Maximum`, so any conversion to a
        /// speech rate has to map from that range.
        /// </summary>
        private TrackBar tbSpeed;
        private Label label16;
        private Label label17;
        private GroupBox groupBox8;
        private RichTextBox rtbTestMessage;
        private GroupBox groupBox9;
        /// <summary>
        /// A `ComboBox` reports `SelectedIndex` -1 when nothing is chosen. Code reading the
        /// selected voice has to allow for that case.
        /// </summary>
        private ComboBox cbVoiceSelect;
        private TabPage tabPage3;
        private TabPage tpMeasurementOptions;
        /// <summary>
        /// Each channel has a trio: a measurement combo, a fixed checkbox and an interval spinner.
        /// For BP these are `cbBPMeasurement`, `cbBPFixed` and `nudBPInterval`. Keep all three in
        /// step when adding a channel.
        /// </summary>
        private ComboBox cbBPMeasurement;
        private ComboBox cbResp1Measurement;
        private ComboBox cbResp2Measurement;
        private ComboBox cbEarRawMeasurement;
        private ComboBox cbPGaugeMeasurement;
        private ComboBox cbTemperatureMeasurement;
        private ComboBox cbCMMeasurement;
        private ComboBox cbEDARawMeasurement;
        private Label label21;
        private ComboBox cbEDAMeasurement;
        private Label label20;
        private Label label19;
        private Label label18;
        private Label label29;
        private Label label28;
        private Label label27;
        private Label label26;
        private Label label24;
        private Label label23;
        private Label label22;
        /// <summary>
        /// Fixed checkboxes are declared in a different order from their combos. Any code walking
        /// the controls by position would not line up, so match them by name.
        /// </summary>
        private CheckBox cbCMFixed;
        private CheckBox cbTemperatureFixed;
        private CheckBox cbPGaugeFixed;
        private CheckBox cbEarRawFixed;
        private CheckBox cbResp2Fixed;
        private CheckBox cbResp1Fixed;
        private CheckBox cbBPFixed;
        private CheckBox cbEDARawFixed;
        private CheckBox cbEDAFixed;
        private Label label44;
        private Label label41;
        private Label label30;
        private Label label38;
        private Label label39;
        private Label label40;
        private ComboBox cbMMS3Measurement;
        private ComboBox cbMMS4Measurement;
        private ComboBox cbMMS5Measurement;
        private ComboBox cbMMSCombinedMeasurement;
        private ComboBox cbMMS2Measurement;
        private ComboBox cbMMS1Measurement;
        private Label label42;
        private Label label43;
        private Label label31;
        private Label label32;
        private Label label33;
        private ComboBox cbAux1Measurement;
        private ComboBox cbAux2Measurement;
        private ComboBox cbOxygenMeasurement;
        private Label label34;
        private Label label37;
        private CheckBox cbMMSCombinedFixed;
        private CheckBox cbMMS5Fixed;
        private CheckBox cbMMS4Fixed;
        private CheckBox cbMMS3Fixed;
        private CheckBox cbMMS2Fixed;
        private CheckBox cbMMS1Fixed;
        private CheckBox cbOxygenFixed;
        private CheckBox cbAux2Fixed;
        private CheckBox cbAux1Fixed;
        private Label label45;
        private Label label46;
        /// <summary>
        /// `NumericUpDown.Value` is a decimal clamped to `Minimum`..`Maximum`. Storing it in an int
        /// or double field needs an explicit conversion.
        /// </summary>
        private NumericUpDown nudEDAInterval;
        private NumericUpDown nudMMSCombInterval;
        private NumericUpDown nudMMS5Interval;
        private NumericUpDown nudMMS4Interval;
        private NumericUpDown nudMMS3Interval;
        private NumericUpDown nudMMS2Interval;
        private NumericUpDown nudMMS1Interval;
        private NumericUpDown nudO2Interval;
        private NumericUpDown nudAux2Interval;
        private NumericUpDown nudAux1Interval;
        private NumericUpDown nudCMInterval;
        private NumericUpDown nudTempInterval;
        private NumericUpDown nudPGaugeInterval;
        private NumericUpDown nudEarRawInterval;
        private NumericUpDown nudResp2Interval;
        private NumericUpDown nudResp1Interval;
        private NumericUpDown nudBPInterval;
        private NumericUpDown nudEDARawInterval;
        public CheckBox cvShowHRV;
        private Label label48;
        /// <summary>
        /// Question-length spinner, which sits beside `cbEnforceQuestionLengthTimer`. The spinner
        /// value exists whether or not the checkbox is checked.
        /// </summary>
        private NumericUpDown nudQuestionLengthTime;
        public CheckBox cbShowLastChartAfterEndChart;
        private Label label47;
        private NumericUpDown nudSecToRecAfterEndOfChart;
        public CheckBox cbEnforceQuestionLengthTimer;
        public CheckBox cbAutoCenterBeforeEachQuestion;
        public CheckBox cbUsePlusMinusForYesNo;
        private Label label49;
        /// <summary>
        /// BP change spinner, placed next to the cuff pressure popup checkbox.
        /// </summary>
        private NumericUpDown nudBPChangeAllowed;
        public CheckBox cbEnableBPCuffPressurePopup;
        public CheckBox cvShowVMR;
        private TabPage tabPage5;
        /// <summary>
        /// Public calculate flags for VMR and HRV. RE1 and RE2 calculate flags are declared later,
        /// together with their viewer and scoring boxes.
        /// </summary>
        public CheckBox cbCalculateVMR;
        public CheckBox cbCalculateHRV;
        private Label label54;
        /// <summary>
        /// Public label text boxes for MMS1 to MMS5. There is none for the combined MMS channel.
        /// `tbPGLabel`, declared later, is the only other label box of this kind.
        /// </summary>
        public TextBox tbMMS5Label;
        private Label label53;
        public TextBox tbMMS4Label;
        private Label label52;
        public TextBox tbMMS3Label;
        private Label label51;
        public TextBox tbMMS2Label;
        private Label label50;
        public TextBox tbMMS1Label;
        private GroupBox groupBox11;
        private GroupBox groupBox10;
        public CheckBox cbRunDiagsOnChartRecStartup;
        private TabPage tabPage6;
        private CheckBox cbRunDiagsWhenChartviewerStarts;
        private TabPage tpScoringOptions;
        private GroupBox groupBox12;
        /// <summary>
        /// Scoring checkboxes are private, unlike the collect and show sets. Their state is visible
        /// outside the class only through whatever the form copies into `Settings`.
        /// </summary>
        private CheckBox cbSubmitScoreCM;
        private CheckBox cbSubmitScoreTemp;
        private CheckBox cbSubmitScorePGauge;
        private CheckBox cbSubmitScoreEarRaw;
        private CheckBox cbSubmitScoreResp2;
        private CheckBox cbSubmitScoreResp1;
        private CheckBox cbSubmitScoreBP;
        private CheckBox cbSubmitScoreEDARaw;
        private CheckBox cbSubmitScoreEDA;
        private CheckBox cbSubmitScoreVMR;
        private CheckBox cbSubmitScoreHRV;
        private CheckBox cbSubmitScoreMMSCombined;
        private CheckBox cbSubmitScoreMMS5;
        private CheckBox cbSubmitScoreMMS4;
        private CheckBox cbSubmitScoreMMS3;
        private CheckBox cbSubmitScoreMMS2;
        private CheckBox cbSubmitScoreMMS1;
        private CheckBox cbSubmitScoreO2;
        private CheckBox cbSubmitScoreAux2;
        private CheckBox cbSubmitScoreAux1;
        private Label label58;
        /// <summary>
        /// Screen colour buttons, each paired with a numbered label. The print tab repeats every
        /// one of them with a `p` prefix, so a colour added here usually needs a twin there.
        /// </summary>
        private Button btnYAxisGridColor;
        private Label label57;
        private Button btnXAxisGridColor;
        private Label label56;
        private Button btnXAxisLabelColor;
        private Label label55;
        private Button btnChartBackgroundColor;
        private Label label59;
        private Button btnExamDetailsColor;
        private Label label61;
        private Button btnChartMarkerBackgroundColor;
        private Label label60;
        private Button btnQuestionMarkerTextColor;
        private Label label62;
        private Button btnAnnotationTextColor;
        private Label label63;
        private Button btnYESNOResponseLineColor;
        private Label label64;
        private Button btnUserEventMarkerLineColor;
        private Label label66;
        private Button btnAnalysisDataCursorColor;
        private Label label65;
        private Button btnPlaybackDataCursorColor;
        /// <summary>
        /// A single `ColorDialog` field is declared against many colour buttons. Whatever colour it
        /// holds from one use stays set until it is changed.
        /// </summary>
        private ColorDialog colorDialog;
        private Button btnUndoTheme;
        /// <summary>
        /// Theme buttons: standard, midnight and undo. The print tab has its own `btnp` trio, so
        /// the screen and print themes can be set apart.
        /// </summary>
        private Button btnMidnightTheme;
        private Button btnStandardTheme;
        private GroupBox groupBox14;
        /// <summary>
        /// Y-axis grid choice is inch, half, quarter or off. WinForms radio buttons with
        /// `AutoCheck` allow only one checked button among siblings in the same parent, so a parent
        /// container that groups them keeps the choice exclusive.
        /// </summary>
        private RadioButton rbYAxisInch;
        private RadioButton rbYAxisHalf;
        private RadioButton rbYAxisQuarter;
        private RadioButton rbYAxisOff;
        private GroupBox groupBox13;
        private RadioButton rbXAxisInch;
        private RadioButton rbXAxisHalf;
        private RadioButton rbXAxisQuarter;
        private RadioButton rbXAxisOff;
        private GroupBox groupBox15;
        /// <summary>
        /// Intensity trackbar and solid-gridline flag for the screen chart. Their print
        /// counterparts are `tbpIntensity` and `cbpUseSolidGridLines`.
        /// </summary>
        private TrackBar tbIntensity;
        private CheckBox cbUseSolidGridLines;
        /// <summary>
        /// The print visual options page. Every control on it mirrors a screen control under the
        /// `p`, `cbp`, `rbp` or `btnp` prefix.
        /// </summary>
        private TabPage tpPrintVisualOptions;
        private CheckBox cbpUseSolidGridLines;
        private GroupBox groupBox16;
        private TrackBar tbpIntensity;
        private GroupBox groupBox17;
        private RadioButton rbpYAxisInch;
        private RadioButton rbpYAxisHalf;
        private RadioButton rbpYAxisQuarter;
        private RadioButton rbpYAxisOff;
        private GroupBox groupBox18;
        private RadioButton rbpXAxisInch;
        private RadioButton rbpXAxisHalf;
        private RadioButton rbpXAxisQuarter;
        private RadioButton rbpXAxisOff;
        private Button btnpUndoTheme;
        private Button btnpMidnightTheme;
        private Button btnpStandardTheme;
        private Label label67;
        private Button btnpAnalysisDataCursorColor;
        private Label label68;
        private Button btnpPlaybackDataCursorColor;
        private Label label69;
        private Button btnpUserEventMarkerLineColor;
        private Label label70;
        private Button btnpYESNOResponseLineColor;
        private Label label71;
        private Button btnpAnnotationTextColor;
        private Label label72;
        private Button btnpChartMarkerBackgroundColor;
        private Label label73;
        private Button btnpQuestionMarkerTextColor;
        private Label label74;
        private Button btnpExamDetailsColor;
        private Label label75;
        private Button btnpYAxisGridColor;
        private Label label76;
        private Button btnpXAxisGridColor;
        private Label label77;
        private Button btnpXAxisLabelColor;
        private Label label78;
        private Button btnpChartBackgroundColor;
        /// <summary>
        /// The second `SingleChartDialog` field, declared amid the print controls.
        /// </summary>
        private SingleChartDialog singleChartDialog2;
        private CheckBox cbSessionDetailsBeforeChart;
        private CheckBox cbRotateQLabelsHorizontal;
        private CheckBox cbShowBiometrics;
        private CheckBox cbThickYESNOLines;
        private CheckBox cbEDAGainMirroring;
        private CheckBox cbFiveSecondMarker;
        private CheckBox cbEDAGainMirror2;
        /// <summary>
        /// Qualified because both `System.Threading` and `System.Windows.Forms` define `Timer`. A
        /// WinForms timer raises `Tick` on the UI thread repeatedly while `Enabled`, so any
        /// single-fire use relies on the handler stopping it.
        /// </summary>
        private System.Windows.Forms.Timer visibleOneShot;
        private TabPage tpFrontEndOptions;
        private GroupBox groupBox19;
        private CheckBox cbDisplayComments;
        private CheckBox cbDisplayConfirmation;
        private CheckBox cbDisplayExams;
        private CheckBox cbDisplayCharts;
        private CheckBox cbDisplayVideo;
        private CheckBox cbDisplaySession;
        private CheckBox cbDisplayExaminer;
        private CheckBox cbDisplayExaminee;
        private CheckBox cbDisplayDate;
        private GroupBox groupBox20;
        private CheckBox cbAdvancedView;
        private CheckBox cbHideExaminees;
        /// <summary>
        /// General front-end flags, covering chart-file encryption, startup diagnostics and
        /// security popups. They are private, unlike the recorder flags.
        /// </summary>
        private CheckBox cbEncryptChartFiles;
        private CheckBox cbShowDiagsOnStartup;
        private CheckBox cbShowSecurityPopups;
        private GroupBox groupBox21;
        private CheckBox cbUseWordpadForReports;
        private CheckBox cbUseLegacyQuestionEditor;
        private CheckBox cbMetric;
        private GroupBox groupBox22;
        /// <summary>
        /// A rich text box for custom annotations. Its `Text` holds whatever lines the user types,
        /// so any parsing of one annotation per line is left to the reader.
        /// </summary>
        private RichTextBox rtbCustomAnnotations;
        private CheckBox cbHideTimeSpan;
        private CheckBox cbHideMeasurementUnits;
        private CheckBox cbMeasureEDAAfterOnset;
        private Label label79;
        private Label label80;
        private Label label81;
        public TextBox tbPGLabel;
        private Label label82;
        private GroupBox groupBox23;
        /// <summary>
        /// Two-way choice for where the five-second marker is measured from: the stimulus end or
        /// the response.
        /// </summary>
        private RadioButton rbFiveSecMarkerOptionStimEnd;
        private RadioButton rbFiveSecMarkerOptionFromResponse;
        private GroupBox groupBox24;
        private RadioButton rbITPBottom;
        private RadioButton rbITPCenter;
        private RadioButton rbITPtop;
        public CheckBox cbCalculateRE2;
        public CheckBox cbCalculateRE1;
        public CheckBox cvShowRE2;
        public CheckBox cvShowRE1;
        private CheckBox cbSubmitScoreRE2;
        private CheckBox cbSubmitScoreRE1;
        private CheckBox cbRightMarginGap;
        private CheckBox cbNoSpacebarNONE;
        private CheckBox cbMeasureRESPQAnswer;
        public CheckBox cbEnableSimulationMode;
        public CheckBox cbDevDiagnosticMode1;
        private GroupBox groupBox25;
        /// <summary>
        /// Font size choice of large, medium or small. This group and the question label position
        /// trio below are separate, so each can hold one checked button only if they sit in
        /// different parents.
        /// </summary>
        private RadioButton rbLargeFont;
        private RadioButton rbMediumFont;
        private RadioButton rbSmallFont;
        private GroupBox groupBox26;
        private RadioButton rbQLabelBottom;
        private RadioButton rbQLabelMiddle;
        private RadioButton rbQLabelTop;
        private TabPage tpQuestionMarkers;
        private Label label91;
        /// <summary>
        /// Colour band buttons `btnCBType0` to `btnCBType11`, twelve in all, plus default,
        /// grayscale and default-colour buttons. They are declared out of numeric order.
        /// </summary>
        private Button btnCBType0;
        private Label label25;
        private Button btnCBType1;
        private Button btnCBType2;
        private Button btnCBType5;
        private Button btnCBType4;
        private Button btnCBType3;
        private Label label87;
        private Label label86;
        private Label label85;
        private Label label88;
        private Label label89;
        private Label label90;
        private Button btnCBType11;
        private Button btnCBType10;
        private Button btnCBType9;
        private Label label95;
        private Button btnCBType8;
        private Label label96;
        private Button btnCBType7;
        private Button btnCBType6;
        private Button btnColorbandGrayScale;
        private Button btnColorBandDefault;
        /// <summary>
        /// Icon selectors run from `cbQTIcon0` to `cbQTIcon11` plus `cbQTIconDefault`, so there are
        /// thirteen. Index matching with the colour band buttons is by the number in the name.
        /// </summary>
        private IconSelectorCombo cbQTIcon0;
        private Label label35;
        private IconSelectorCombo cbQTIconDefault;
        private Button btnCBDefault;
        private IconSelectorCombo cbQTIcon11;
        private IconSelectorCombo cbQTIcon10;
        private IconSelectorCombo cbQTIcon9;
        private IconSelectorCombo cbQTIcon8;
        private IconSelectorCombo cbQTIcon7;
        private IconSelectorCombo cbQTIcon6;
        private IconSelectorCombo cbQTIcon5;
        private IconSelectorCombo cbQTIcon4;
        private IconSelectorCombo cbQTIcon3;
        private IconSelectorCombo cbQTIcon2;
        private IconSelectorCombo cbQTIcon1;
        /// <summary>
        /// Name combos exist for question types 2 to 6 and 9 to 11 only. Types 0, 1, 7 and 8 have
        /// icon and colour controls here but no name combo.
        /// </summary>
        private ComboBox cbQType6Name;
        private ComboBox cbQType11Name;
        private ComboBox cbQType10Name;
        private ComboBox cbQType9Name;
        private ComboBox cbQType5Name;
        private ComboBox cbQType4Name;
        private ComboBox cbQType3Name;
        private ComboBox cbQType2Name;
        private GroupBox groupBox27;
        private Label label83;
        private Label label36;
        /// <summary>
        /// Noise-rejection spinner that sits beside the `cbParagonSampleRate` combo. Its value is a
        /// decimal like every `NumericUpDown`.
        /// </summary>
        private NumericUpDown nudPiezoNoiseRejection;
        public CheckBox cbStartTimerOnSBRelease;
        /// <summary>
        /// Sample-rate choice held in a `ComboBox`. Reading it needs the selected item or index,
        /// and the index is -1 if none is chosen.
        /// </summary>
        private ComboBox cbParagonSampleRate;
        private Label label84;
        public CheckBox cbNoCenteringArrows;
        private TabPage tabPage4;
        public CheckBox cbClearQTypeMarking;
        public CheckBox cbShowAudioMeter;
        public CheckBox cbCheckForCameraOnStartup;
        public CheckBox cbStartVRecInPreview;
        public CheckBox cbShowQTypesOnVideo;
        private TabPage tabPage7;
        /// <summary>
        /// Marking flags come in ALL and XAndXX pairs for temperature, BP, spO2, kOhms and BPM.
        /// Both boxes of a pair can be checked at once, since checkboxes are independent.
        /// </summary>
        public CheckBox cbMarkTempOnALL;
        public CheckBox cbMarkTempOnXAndXX;
        public CheckBox cbMarkBPOnALL;
        public CheckBox cbMarkBPOnXAndXX;
        public CheckBox cbMarkspO2OnALL;
        public CheckBox cbMarkspO2OnXAndXX;
        public CheckBox cbMarkKOhmsOnALL;
        public CheckBox cbMarkKOhmsOnXAndXX;
        public CheckBox cbMarkBPMOnALL;
        public CheckBox cbMarkBPMOnXAndXX;
        private Label label92;
        private Button btnMovementArrowColor;
        private Label label93;
        private Button btnpMovementArrowColor;
        private TabPage tabPage8;
        private GroupBox groupBox28;
        /// <summary>
        /// RE1/RE2 indicators use two threshold spinners, `nudRE1and2Threshold1` and `2`, against
        /// three CQ/RQ indicator text box pairs numbered 1 to 3. The `...Min` labels are named
        /// fields, unlike the numbered labels.
        /// </summary>
        private NumericUpDown nudRE1and2Threshold1;
        private Label label97;
        private Label label94;
        private TextBox tbRE1and2RQIndicator1;
        private Label label100;
        private Label label99;
        private Label label98;
        private TextBox tbRE1and2CQIndicator1;
        private Label label101;
        private Label label103;
        private Label lblRE1and2Threshold3Min;
        private TextBox tbRE1and2CQIndicator2;
        private TextBox tbRE1and2RQIndicator2;
        private NumericUpDown nudRE1and2Threshold2;
        private Label label102;
        private Label lblRE1and2Threshold2Min;
        private TextBox tbRE1and2CQIndicator3;
        private TextBox tbRE1and2RQIndicator3;
        private GroupBox groupBox29;
        private TextBox tbVRCQIndicator3;
        private TextBox tbVRRQIndicator3;
        private Label label104;
        private Label lblVRThreshold3Min;
        private TextBox tbVRCQIndicator2;
        private TextBox tbVRRQIndicator2;
        private NumericUpDown nudVRThreshold2;
        private Label label106;
        private Label lblVRThreshold2Min;
        private TextBox tbVRCQIndicator1;
        private Label label108;
        private TextBox tbVRRQIndicator1;
        private Label label109;
        private Label label110;
        private Label label111;
        private NumericUpDown nudVRThreshold1;
        private Label label112;
        private Label label113;
        /// <summary>
        /// Enable flags for the VR and RE1/RE2 indicator groups. The thresholds and indicator text
        /// keep their values whether or not these boxes are checked.
        /// </summary>
        private CheckBox cbEnableVRIndicators;
        private CheckBox cbEnableRE1RE2Indicators;
        private GroupBox groupBox30;
        /// <summary>
        /// Eight update-rate options, from a sixteenth of a second to thirty seconds, plus `Max`.
        /// They are declared in no rate order, so code mapping them to a value must go by name.
        /// </summary>
        private RadioButton rbUpdateRateEighthSec;
        private RadioButton rbUpdateRateQuarterSec;
        private RadioButton rbUpdateRateHalfSec;
        private RadioButton rbUpdateRate1sec;
        private RadioButton rbUpdateRate2sec;
        private RadioButton rbUpdateRateMax;
        private RadioButton rbUpdateRateThirtySec;
        private RadioButton rbUpdateRateSixteenthSec;
        /// <summary>
        /// Pupil controls gather one of each kind: recorder show, collect and viewer show flags, an
        /// interval spinner, a fixed checkbox, a measurement combo and a scoring box.
        /// </summary>
        public CheckBox cbShowPupil;
        public CheckBox cbCollectPupil;
        public CheckBox cvShowPupil;
        private NumericUpDown nudPupilInterval;
        private CheckBox cbPupilFixed;
        private Label label105;
        private ComboBox cbPupilMeasurement;
        private CheckBox cbSubmitScorePupil;
        public CheckBox cbShowBlink;
        public CheckBox cbCollectBlink;
        public CheckBox cvShowBlink;
        /// <summary>
        /// `cbCollectGazeXY` is a collect flag with no matching show, viewer, measurement or
        /// scoring field in this declaration list.
        /// </summary>
        public CheckBox cbCollectGazeXY;
        #endregion
    }
}
