/*
 * Creates and lays out the form's controls, menus and timers, then wires their event handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : System.Windows.Forms.Form
    {
        /// <summary>
        /// Layout stays suspended until every control is configured and added.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartRecorder));
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addExamToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.printerONOFFToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSessionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.editQuestionSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.gridLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.realTimePrintingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.PlotTimer = new System.Windows.Forms.Timer(this.components);
            this.btnStartStop = new System.Windows.Forms.Button();
            this.btnAskQuestion = new System.Windows.Forms.Button();
            this.btnCenterALL = new System.Windows.Forms.Button();
            this.btnEditQuestions = new System.Windows.Forms.Button();
            this.cbVoiceEnable = new System.Windows.Forms.CheckBox();
            this.cbQuestionSet = new System.Windows.Forms.ComboBox();
            this.cbSequence = new System.Windows.Forms.ComboBox();
            this.btnNOResponse = new System.Windows.Forms.Button();
            this.btnYESResponse = new System.Windows.Forms.Button();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.addExamToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.printerONOFFToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.printLastToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSessionToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.viewSessionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editSequenceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridLinesToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.runDiagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNoteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.videoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timeScaleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem27 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem14 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem15 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem16 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem17 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem18 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem19 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem20 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem21 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem22 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem23 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem24 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem25 = new System.Windows.Forms.ToolStripMenuItem();
            this.compressedFullChartViewToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbAddExam = new System.Windows.Forms.ToolStripButton();
            this.tsbPrinterONOFF = new System.Windows.Forms.ToolStripButton();
            this.tsbPrintLast = new System.Windows.Forms.ToolStripButton();
            this.tsbAddNote = new System.Windows.Forms.ToolStripButton();
            this.tsbViewSession = new System.Windows.Forms.ToolStripButton();
            this.tsbVideo = new System.Windows.Forms.ToolStripButton();
            this.tsbOptions = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.secInchToolStripMenuItem26 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem8 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem9 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem10 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem11 = new System.Windows.Forms.ToolStripMenuItem();
            this.secInchToolStripMenuItem12 = new System.Windows.Forms.ToolStripMenuItem();
            this.compressedFullChartViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbSwimLanes = new System.Windows.Forms.ToolStripButton();
            this.btnHideShow = new System.Windows.Forms.Button();
            this.btnF1 = new System.Windows.Forms.Button();
            this.btnF2 = new System.Windows.Forms.Button();
            this.btnF3 = new System.Windows.Forms.Button();
            this.btnF4 = new System.Windows.Forms.Button();
            this.btnF5 = new System.Windows.Forms.Button();
            this.btnF6 = new System.Windows.Forms.Button();
            this.btnF7 = new System.Windows.Forms.Button();
            this.btnF8 = new System.Windows.Forms.Button();
            this.btnF9 = new System.Windows.Forms.Button();
            this.btnF10 = new System.Windows.Forms.Button();
            this.btnF11 = new System.Windows.Forms.Button();
            this.btnF12 = new System.Windows.Forms.Button();
            this.BeatsPerMinuteTimer = new System.Windows.Forms.Timer(this.components);
            this.TraceCenterOneShot = new System.Windows.Forms.Timer(this.components);
            this.tbDataInputMode = new System.Windows.Forms.TextBox();
            this.InputDeviceUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.btnConnect = new System.Windows.Forms.Button();
            this.ResponseTimer = new System.Windows.Forms.Timer(this.components);
            this.DataWatchdog = new System.Windows.Forms.Timer(this.components);
            this.lblF1 = new System.Windows.Forms.Label();
            this.lblF2 = new System.Windows.Forms.Label();
            this.lblF3 = new System.Windows.Forms.Label();
            this.lblF4 = new System.Windows.Forms.Label();
            this.lblF5 = new System.Windows.Forms.Label();
            this.lblF6 = new System.Windows.Forms.Label();
            this.lblF7 = new System.Windows.Forms.Label();
            this.lblF8 = new System.Windows.Forms.Label();
            this.lblF9 = new System.Windows.Forms.Label();
            this.lblF10 = new System.Windows.Forms.Label();
            this.lblF11 = new System.Windows.Forms.Label();
            this.lblF12 = new System.Windows.Forms.Label();
            this.VideoSync = new System.Windows.Forms.Timer(this.components);
            this.cbCustomAnnotation = new System.Windows.Forms.ComboBox();
            this.btnInsertCustomAnnotation = new System.Windows.Forms.Button();
            this.cmChartScrollOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiStartStopScrolling = new System.Windows.Forms.ToolStripMenuItem();
            this.addNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExamFileWatcher = new System.IO.FileSystemWatcher();
            this.cmQuestionTab = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editSequenceToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.editThisQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chooseFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton7 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton5 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton3 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.addExamFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.EditSequenceTimer = new System.Windows.Forms.Timer(this.components);
            this.PostChartTimer = new System.Windows.Forms.Timer(this.components);
            this.MMSOneShotTimer = new System.Windows.Forms.Timer(this.components);
            this.RunLengthWatchdogTimer = new System.Windows.Forms.Timer(this.components);
            this.AutoTrackingTimer = new System.Windows.Forms.Timer(this.components);
            this.btnToolbarRolluup = new System.Windows.Forms.Button();
            this.tbDataEntryMode = new System.Windows.Forms.TextBox();
            this.KeyboardPollTimer = new System.Windows.Forms.Timer(this.components);
            this.QuestionTabs = new ZalriRio.QuestionTabs();
            this.meterTEMP = new ZalriRio.Meter();
            this.meterBPM = new ZalriRio.Meter();
            this.meterO2 = new ZalriRio.Meter();
            this.meterBP = new ZalriRio.Meter();
            this.meterEDAKOhms = new ZalriRio.Meter();
            this.questionTimer = new ZalriRio.QuestionTimer();
            this.MovingButtonPanel = new ZalriRio.ChartPenPanel();
            this.singleChartDialog = new ZalriRio.SingleChartDialog();
            this.gazeMeter = new ZalriRio.GazeMeter();
            this.label1 = new System.Windows.Forms.Label();
            this.gazePanel = new System.Windows.Forms.Panel();
            this.menuStrip1.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.cmChartScrollOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExamFileWatcher)).BeginInit();
            this.cmQuestionTab.SuspendLayout();
            this.gazePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addExamToolStripMenuItem,
            this.toolStripSeparator4,
            this.printerONOFFToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // addExamToolStripMenuItem
            // 
            this.addExamToolStripMenuItem.Name = "addExamToolStripMenuItem";
            resources.ApplyResources(this.addExamToolStripMenuItem, "addExamToolStripMenuItem");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // printerONOFFToolStripMenuItem
            // 
            this.printerONOFFToolStripMenuItem.Name = "printerONOFFToolStripMenuItem";
            resources.ApplyResources(this.printerONOFFToolStripMenuItem, "printerONOFFToolStripMenuItem");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewSessionToolStripMenuItem,
            this.toolStripSeparator5,
            this.editQuestionSequenceToolStripMenuItem,
            this.toolStripSeparator6,
            this.gridLinesToolStripMenuItem,
            this.toolStripSeparator7,
            this.optionsToolStripMenuItem1,
            this.toolStripSeparator8,
            this.realTimePrintingToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            // 
            // viewSessionToolStripMenuItem
            // 
            this.viewSessionToolStripMenuItem.Name = "viewSessionToolStripMenuItem";
            resources.ApplyResources(this.viewSessionToolStripMenuItem, "viewSessionToolStripMenuItem");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // editQuestionSequenceToolStripMenuItem
            // 
            this.editQuestionSequenceToolStripMenuItem.Name = "editQuestionSequenceToolStripMenuItem";
            resources.ApplyResources(this.editQuestionSequenceToolStripMenuItem, "editQuestionSequenceToolStripMenuItem");
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // gridLinesToolStripMenuItem
            // 
            this.gridLinesToolStripMenuItem.Name = "gridLinesToolStripMenuItem";
            resources.ApplyResources(this.gridLinesToolStripMenuItem, "gridLinesToolStripMenuItem");
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // optionsToolStripMenuItem1
            // 
            this.optionsToolStripMenuItem1.Name = "optionsToolStripMenuItem1";
            resources.ApplyResources(this.optionsToolStripMenuItem1, "optionsToolStripMenuItem1");
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // realTimePrintingToolStripMenuItem
            // 
            this.realTimePrintingToolStripMenuItem.Name = "realTimePrintingToolStripMenuItem";
            resources.ApplyResources(this.realTimePrintingToolStripMenuItem, "realTimePrintingToolStripMenuItem");
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // PlotTimer
            // 
            this.PlotTimer.Enabled = true;
            this.PlotTimer.Interval = 30;
            this.PlotTimer.Tick += new System.EventHandler(this.OnPlotTimer);
            // 
            // btnStartStop
            // 
            resources.ApplyResources(this.btnStartStop, "btnStartStop");
            this.btnStartStop.BackColor = System.Drawing.Color.LimeGreen;
            this.btnStartStop.Name = "btnStartStop";
            this.btnStartStop.UseVisualStyleBackColor = false;
            this.btnStartStop.Click += new System.EventHandler(this.btnStartStop_Click);
            // 
            // btnAskQuestion
            // 
            resources.ApplyResources(this.btnAskQuestion, "btnAskQuestion");
            this.btnAskQuestion.Name = "btnAskQuestion";
            this.btnAskQuestion.UseVisualStyleBackColor = true;
            this.btnAskQuestion.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnAskBtnDown);
            this.btnAskQuestion.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnAskBtnUp);
            // 
            // btnCenterALL
            // 
            resources.ApplyResources(this.btnCenterALL, "btnCenterALL");
            this.btnCenterALL.Name = "btnCenterALL";
            this.btnCenterALL.UseVisualStyleBackColor = true;
            this.btnCenterALL.Click += new System.EventHandler(this.btnCenterALL_Click);
            // 
            // btnEditQuestions
            // 
            resources.ApplyResources(this.btnEditQuestions, "btnEditQuestions");
            this.btnEditQuestions.Name = "btnEditQuestions";
            this.btnEditQuestions.UseVisualStyleBackColor = true;
            this.btnEditQuestions.Click += new System.EventHandler(this.btnEditQuestions_Click);
            // 
            // cbVoiceEnable
            // 
            resources.ApplyResources(this.cbVoiceEnable, "cbVoiceEnable");
            this.cbVoiceEnable.Name = "cbVoiceEnable";
            this.cbVoiceEnable.UseVisualStyleBackColor = true;
            // 
            // cbQuestionSet
            // 
            resources.ApplyResources(this.cbQuestionSet, "cbQuestionSet");
            this.cbQuestionSet.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbQuestionSet.FormattingEnabled = true;
            this.cbQuestionSet.Name = "cbQuestionSet";
            this.cbQuestionSet.SelectedIndexChanged += new System.EventHandler(this.cbQuestionSet_SelectedIndexChanged);
            // 
            // cbSequence
            // 
            resources.ApplyResources(this.cbSequence, "cbSequence");
            this.cbSequence.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSequence.FormattingEnabled = true;
            this.cbSequence.Name = "cbSequence";
            this.cbSequence.SelectedIndexChanged += new System.EventHandler(this.cbSequence_SelectedIndexChanged);
            // 
            // btnNOResponse
            // 
            resources.ApplyResources(this.btnNOResponse, "btnNOResponse");
            this.btnNOResponse.Name = "btnNOResponse";
            this.btnNOResponse.UseVisualStyleBackColor = true;
            this.btnNOResponse.Click += new System.EventHandler(this.btnNOResponse_Click);
            // 
            // btnYESResponse
            // 
            resources.ApplyResources(this.btnYESResponse, "btnYESResponse");
            this.btnYESResponse.Name = "btnYESResponse";
            this.btnYESResponse.UseVisualStyleBackColor = true;
            this.btnYESResponse.Click += new System.EventHandler(this.btnYESResponse_Click);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem1,
            this.viewToolStripMenuItem,
            this.optionsToolStripMenuItem2,
            this.addNoteToolStripMenuItem1,
            this.videoToolStripMenuItem,
            this.timeScaleToolStripMenuItem,
            this.helpToolStripMenuItem1});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem1
            // 
            this.fileToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addExamToolStripMenuItem1,
            this.printerONOFFToolStripMenuItem1,
            this.printLastToolStripMenuItem,
            this.exitToolStripMenuItem1});
            this.fileToolStripMenuItem1.Name = "fileToolStripMenuItem1";
            resources.ApplyResources(this.fileToolStripMenuItem1, "fileToolStripMenuItem1");
            // 
            // addExamToolStripMenuItem1
            // 
            this.addExamToolStripMenuItem1.Name = "addExamToolStripMenuItem1";
            resources.ApplyResources(this.addExamToolStripMenuItem1, "addExamToolStripMenuItem1");
            this.addExamToolStripMenuItem1.Click += new System.EventHandler(this.addExamToolStripMenuItem1_Click);
            // 
            // printerONOFFToolStripMenuItem1
            // 
            this.printerONOFFToolStripMenuItem1.Name = "printerONOFFToolStripMenuItem1";
            resources.ApplyResources(this.printerONOFFToolStripMenuItem1, "printerONOFFToolStripMenuItem1");
            this.printerONOFFToolStripMenuItem1.Click += new System.EventHandler(this.printerONOFFToolStripMenuItem1_Click);
            // 
            // printLastToolStripMenuItem
            // 
            this.printLastToolStripMenuItem.Name = "printLastToolStripMenuItem";
            resources.ApplyResources(this.printLastToolStripMenuItem, "printLastToolStripMenuItem");
            this.printLastToolStripMenuItem.Click += new System.EventHandler(this.printLastToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem1
            // 
            this.exitToolStripMenuItem1.Name = "exitToolStripMenuItem1";
            resources.ApplyResources(this.exitToolStripMenuItem1, "exitToolStripMenuItem1");
            this.exitToolStripMenuItem1.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showToolbarToolStripMenuItem,
            this.viewSessionToolStripMenuItem1});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // showToolbarToolStripMenuItem
            // 
            this.showToolbarToolStripMenuItem.Checked = true;
            this.showToolbarToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.showToolbarToolStripMenuItem.Name = "showToolbarToolStripMenuItem";
            resources.ApplyResources(this.showToolbarToolStripMenuItem, "showToolbarToolStripMenuItem");
            this.showToolbarToolStripMenuItem.Click += new System.EventHandler(this.showToolbarToolStripMenuItem_Click);
            // 
            // viewSessionToolStripMenuItem1
            // 
            this.viewSessionToolStripMenuItem1.Name = "viewSessionToolStripMenuItem1";
            resources.ApplyResources(this.viewSessionToolStripMenuItem1, "viewSessionToolStripMenuItem1");
            this.viewSessionToolStripMenuItem1.Click += new System.EventHandler(this.viewSessionToolStripMenuItem1_Click);
            // 
            // optionsToolStripMenuItem2
            // 
            this.optionsToolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewSessionsToolStripMenuItem,
            this.editSequenceToolStripMenuItem,
            this.gridLinesToolStripMenuItem1,
            this.optionsToolStripMenuItem3,
            this.toolStripSeparator9,
            this.runDiagnosticsToolStripMenuItem});
            this.optionsToolStripMenuItem2.Name = "optionsToolStripMenuItem2";
            resources.ApplyResources(this.optionsToolStripMenuItem2, "optionsToolStripMenuItem2");
            // 
            // viewSessionsToolStripMenuItem
            // 
            this.viewSessionsToolStripMenuItem.Name = "viewSessionsToolStripMenuItem";
            resources.ApplyResources(this.viewSessionsToolStripMenuItem, "viewSessionsToolStripMenuItem");
            this.viewSessionsToolStripMenuItem.Click += new System.EventHandler(this.viewSessionsToolStripMenuItem_Click);
            // 
            // editSequenceToolStripMenuItem
            // 
            this.editSequenceToolStripMenuItem.Name = "editSequenceToolStripMenuItem";
            resources.ApplyResources(this.editSequenceToolStripMenuItem, "editSequenceToolStripMenuItem");
            this.editSequenceToolStripMenuItem.Click += new System.EventHandler(this.editSequenceToolStripMenuItem_Click);
            // 
            // gridLinesToolStripMenuItem1
            // 
            this.gridLinesToolStripMenuItem1.Name = "gridLinesToolStripMenuItem1";
            resources.ApplyResources(this.gridLinesToolStripMenuItem1, "gridLinesToolStripMenuItem1");
            this.gridLinesToolStripMenuItem1.Click += new System.EventHandler(this.gridLinesToolStripMenuItem1_Click);
            // 
            // optionsToolStripMenuItem3
            // 
            this.optionsToolStripMenuItem3.Name = "optionsToolStripMenuItem3";
            resources.ApplyResources(this.optionsToolStripMenuItem3, "optionsToolStripMenuItem3");
            this.optionsToolStripMenuItem3.Click += new System.EventHandler(this.optionsToolStripMenuItem3_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // runDiagnosticsToolStripMenuItem
            // 
            this.runDiagnosticsToolStripMenuItem.Name = "runDiagnosticsToolStripMenuItem";
            resources.ApplyResources(this.runDiagnosticsToolStripMenuItem, "runDiagnosticsToolStripMenuItem");
            this.runDiagnosticsToolStripMenuItem.Click += new System.EventHandler(this.runDiagnosticsToolStripMenuItem_Click);
            // 
            // addNoteToolStripMenuItem1
            // 
            this.addNoteToolStripMenuItem1.Name = "addNoteToolStripMenuItem1";
            resources.ApplyResources(this.addNoteToolStripMenuItem1, "addNoteToolStripMenuItem1");
            this.addNoteToolStripMenuItem1.Click += new System.EventHandler(this.addNoteToolStripMenuItem1_Click);
            // 
            // videoToolStripMenuItem
            // 
            this.videoToolStripMenuItem.Name = "videoToolStripMenuItem";
            resources.ApplyResources(this.videoToolStripMenuItem, "videoToolStripMenuItem");
            this.videoToolStripMenuItem.Click += new System.EventHandler(this.videoToolStripMenuItem_Click);
            // 
            // timeScaleToolStripMenuItem
            // 
            this.timeScaleToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.secInchToolStripMenuItem27,
            this.secInchToolStripMenuItem13,
            this.secInchToolStripMenuItem14,
            this.secInchToolStripMenuItem15,
            this.secInchToolStripMenuItem16,
            this.secInchToolStripMenuItem17,
            this.secInchToolStripMenuItem18,
            this.secInchToolStripMenuItem19,
            this.secInchToolStripMenuItem20,
            this.secInchToolStripMenuItem21,
            this.secInchToolStripMenuItem22,
            this.secInchToolStripMenuItem23,
            this.secInchToolStripMenuItem24,
            this.secInchToolStripMenuItem25,
            this.compressedFullChartViewToolStripMenuItem1});
            this.timeScaleToolStripMenuItem.Name = "timeScaleToolStripMenuItem";
            resources.ApplyResources(this.timeScaleToolStripMenuItem, "timeScaleToolStripMenuItem");
            // 
            // secInchToolStripMenuItem27
            // 
            this.secInchToolStripMenuItem27.Name = "secInchToolStripMenuItem27";
            resources.ApplyResources(this.secInchToolStripMenuItem27, "secInchToolStripMenuItem27");
            this.secInchToolStripMenuItem27.Click += new System.EventHandler(this.secInchToolStripMenuItem27_Click);
            // 
            // secInchToolStripMenuItem13
            // 
            this.secInchToolStripMenuItem13.Name = "secInchToolStripMenuItem13";
            resources.ApplyResources(this.secInchToolStripMenuItem13, "secInchToolStripMenuItem13");
            this.secInchToolStripMenuItem13.Click += new System.EventHandler(this.secInchToolStripMenuItem13_Click);
            // 
            // secInchToolStripMenuItem14
            // 
            this.secInchToolStripMenuItem14.Name = "secInchToolStripMenuItem14";
            resources.ApplyResources(this.secInchToolStripMenuItem14, "secInchToolStripMenuItem14");
            this.secInchToolStripMenuItem14.Click += new System.EventHandler(this.secInchToolStripMenuItem14_Click);
            // 
            // secInchToolStripMenuItem15
            // 
            this.secInchToolStripMenuItem15.Name = "secInchToolStripMenuItem15";
            resources.ApplyResources(this.secInchToolStripMenuItem15, "secInchToolStripMenuItem15");
            this.secInchToolStripMenuItem15.Click += new System.EventHandler(this.secInchToolStripMenuItem15_Click);
            // 
            // secInchToolStripMenuItem16
            // 
            this.secInchToolStripMenuItem16.Name = "secInchToolStripMenuItem16";
            resources.ApplyResources(this.secInchToolStripMenuItem16, "secInchToolStripMenuItem16");
            this.secInchToolStripMenuItem16.Click += new System.EventHandler(this.secInchToolStripMenuItem16_Click);
            // 
            // secInchToolStripMenuItem17
            // 
            this.secInchToolStripMenuItem17.Name = "secInchToolStripMenuItem17";
            resources.ApplyResources(this.secInchToolStripMenuItem17, "secInchToolStripMenuItem17");
            this.secInchToolStripMenuItem17.Click += new System.EventHandler(this.secInchToolStripMenuItem17_Click);
            // 
            // secInchToolStripMenuItem18
            // 
            this.secInchToolStripMenuItem18.Name = "secInchToolStripMenuItem18";
            resources.ApplyResources(this.secInchToolStripMenuItem18, "secInchToolStripMenuItem18");
            this.secInchToolStripMenuItem18.Click += new System.EventHandler(this.secInchToolStripMenuItem18_Click);
            // 
            // secInchToolStripMenuItem19
            // 
            this.secInchToolStripMenuItem19.Name = "secInchToolStripMenuItem19";
            resources.ApplyResources(this.secInchToolStripMenuItem19, "secInchToolStripMenuItem19");
            this.secInchToolStripMenuItem19.Click += new System.EventHandler(this.secInchToolStripMenuItem19_Click);
            // 
            // secInchToolStripMenuItem20
            // 
            this.secInchToolStripMenuItem20.Name = "secInchToolStripMenuItem20";
            resources.ApplyResources(this.secInchToolStripMenuItem20, "secInchToolStripMenuItem20");
            this.secInchToolStripMenuItem20.Click += new System.EventHandler(this.secInchToolStripMenuItem20_Click);
            // 
            // secInchToolStripMenuItem21
            // 
            this.secInchToolStripMenuItem21.Name = "secInchToolStripMenuItem21";
            resources.ApplyResources(this.secInchToolStripMenuItem21, "secInchToolStripMenuItem21");
            this.secInchToolStripMenuItem21.Click += new System.EventHandler(this.secInchToolStripMenuItem21_Click);
            // 
            // secInchToolStripMenuItem22
            // 
            this.secInchToolStripMenuItem22.Name = "secInchToolStripMenuItem22";
            resources.ApplyResources(this.secInchToolStripMenuItem22, "secInchToolStripMenuItem22");
            this.secInchToolStripMenuItem22.Click += new System.EventHandler(this.secInchToolStripMenuItem22_Click);
            // 
            // secInchToolStripMenuItem23
            // 
            this.secInchToolStripMenuItem23.Name = "secInchToolStripMenuItem23";
            resources.ApplyResources(this.secInchToolStripMenuItem23, "secInchToolStripMenuItem23");
            this.secInchToolStripMenuItem23.Click += new System.EventHandler(this.secInchToolStripMenuItem23_Click);
            // 
            // secInchToolStripMenuItem24
            // 
            this.secInchToolStripMenuItem24.Name = "secInchToolStripMenuItem24";
            resources.ApplyResources(this.secInchToolStripMenuItem24, "secInchToolStripMenuItem24");
            this.secInchToolStripMenuItem24.Click += new System.EventHandler(this.secInchToolStripMenuItem24_Click);
            // 
            // secInchToolStripMenuItem25
            // 
            this.secInchToolStripMenuItem25.Name = "secInchToolStripMenuItem25";
            resources.ApplyResources(this.secInchToolStripMenuItem25, "secInchToolStripMenuItem25");
            this.secInchToolStripMenuItem25.Click += new System.EventHandler(this.secInchToolStripMenuItem25_Click);
            // 
            // compressedFullChartViewToolStripMenuItem1
            // 
            this.compressedFullChartViewToolStripMenuItem1.Name = "compressedFullChartViewToolStripMenuItem1";
            resources.ApplyResources(this.compressedFullChartViewToolStripMenuItem1, "compressedFullChartViewToolStripMenuItem1");
            this.compressedFullChartViewToolStripMenuItem1.Click += new System.EventHandler(this.compressedFullChartViewToolStripMenuItem1_Click);
            // 
            // helpToolStripMenuItem1
            // 
            this.helpToolStripMenuItem1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem1});
            this.helpToolStripMenuItem1.Name = "helpToolStripMenuItem1";
            resources.ApplyResources(this.helpToolStripMenuItem1, "helpToolStripMenuItem1");
            // 
            // aboutToolStripMenuItem1
            // 
            this.aboutToolStripMenuItem1.Name = "aboutToolStripMenuItem1";
            resources.ApplyResources(this.aboutToolStripMenuItem1, "aboutToolStripMenuItem1");
            this.aboutToolStripMenuItem1.Click += new System.EventHandler(this.aboutToolStripMenuItem1_Click);
            // 
            // tsMain
            // 
            this.tsMain.BackColor = System.Drawing.SystemColors.Control;
            this.tsMain.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbAddExam,
            this.tsbPrinterONOFF,
            this.tsbPrintLast,
            this.tsbAddNote,
            this.tsbViewSession,
            this.tsbVideo,
            this.tsbOptions,
            this.toolStripSplitButton1,
            this.tsbSwimLanes});
            resources.ApplyResources(this.tsMain, "tsMain");
            this.tsMain.Name = "tsMain";
            // 
            // tsbAddExam
            // 
            resources.ApplyResources(this.tsbAddExam, "tsbAddExam");
            this.tsbAddExam.Name = "tsbAddExam";
            this.tsbAddExam.Click += new System.EventHandler(this.tsbAddExam_Click);
            // 
            // tsbPrinterONOFF
            // 
            this.tsbPrinterONOFF.Image = global::ChartRecorderNET.Properties.Resources.printer_256_1_;
            resources.ApplyResources(this.tsbPrinterONOFF, "tsbPrinterONOFF");
            this.tsbPrinterONOFF.Name = "tsbPrinterONOFF";
            this.tsbPrinterONOFF.Click += new System.EventHandler(this.tsbPrinterONOFF_Click);
            // 
            // tsbPrintLast
            // 
            this.tsbPrintLast.Image = global::ChartRecorderNET.Properties.Resources.printer_back_1_;
            resources.ApplyResources(this.tsbPrintLast, "tsbPrintLast");
            this.tsbPrintLast.Name = "tsbPrintLast";
            this.tsbPrintLast.Click += new System.EventHandler(this.tsbPrintLast_Click);
            // 
            // tsbAddNote
            // 
            this.tsbAddNote.Image = global::ChartRecorderNET.Properties.Resources.Add_Note;
            resources.ApplyResources(this.tsbAddNote, "tsbAddNote");
            this.tsbAddNote.Name = "tsbAddNote";
            this.tsbAddNote.Click += new System.EventHandler(this.tsbAddNote_Click);
            // 
            // tsbViewSession
            // 
            resources.ApplyResources(this.tsbViewSession, "tsbViewSession");
            this.tsbViewSession.Name = "tsbViewSession";
            this.tsbViewSession.Click += new System.EventHandler(this.tsbViewSession_Click);
            // 
            // tsbVideo
            // 
            this.tsbVideo.Image = global::ChartRecorderNET.Properties.Resources.webcam_256;
            resources.ApplyResources(this.tsbVideo, "tsbVideo");
            this.tsbVideo.Name = "tsbVideo";
            this.tsbVideo.Click += new System.EventHandler(this.tsbVideo_Click);
            // 
            // tsbOptions
            // 
            this.tsbOptions.Image = global::ChartRecorderNET.Properties.Resources.configuration_256;
            resources.ApplyResources(this.tsbOptions, "tsbOptions");
            this.tsbOptions.Name = "tsbOptions";
            this.tsbOptions.Click += new System.EventHandler(this.tsbOptions_Click);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.secInchToolStripMenuItem26,
            this.secInchToolStripMenuItem,
            this.secInchToolStripMenuItem1,
            this.secInchToolStripMenuItem2,
            this.secInchToolStripMenuItem3,
            this.secInchToolStripMenuItem4,
            this.secInchToolStripMenuItem5,
            this.secInchToolStripMenuItem6,
            this.secInchToolStripMenuItem7,
            this.secInchToolStripMenuItem8,
            this.secInchToolStripMenuItem9,
            this.secInchToolStripMenuItem10,
            this.secInchToolStripMenuItem11,
            this.secInchToolStripMenuItem12,
            this.compressedFullChartViewToolStripMenuItem});
            this.toolStripSplitButton1.Image = global::ChartRecorderNET.Properties.Resources.Clock;
            resources.ApplyResources(this.toolStripSplitButton1, "toolStripSplitButton1");
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.ButtonClick += new System.EventHandler(this.OnTimeScaleDefaultClicked);
            // 
            // secInchToolStripMenuItem26
            // 
            this.secInchToolStripMenuItem26.Name = "secInchToolStripMenuItem26";
            resources.ApplyResources(this.secInchToolStripMenuItem26, "secInchToolStripMenuItem26");
            this.secInchToolStripMenuItem26.Click += new System.EventHandler(this.secInchToolStripMenuItem26_Click);
            // 
            // secInchToolStripMenuItem
            // 
            this.secInchToolStripMenuItem.Name = "secInchToolStripMenuItem";
            resources.ApplyResources(this.secInchToolStripMenuItem, "secInchToolStripMenuItem");
            this.secInchToolStripMenuItem.Click += new System.EventHandler(this.secInchToolStripMenuItem_Click);
            // 
            // secInchToolStripMenuItem1
            // 
            this.secInchToolStripMenuItem1.Name = "secInchToolStripMenuItem1";
            resources.ApplyResources(this.secInchToolStripMenuItem1, "secInchToolStripMenuItem1");
            this.secInchToolStripMenuItem1.Click += new System.EventHandler(this.secInchToolStripMenuItem1_Click);
            // 
            // secInchToolStripMenuItem2
            // 
            this.secInchToolStripMenuItem2.Name = "secInchToolStripMenuItem2";
            resources.ApplyResources(this.secInchToolStripMenuItem2, "secInchToolStripMenuItem2");
            this.secInchToolStripMenuItem2.Click += new System.EventHandler(this.secInchToolStripMenuItem2_Click);
            // 
            // secInchToolStripMenuItem3
            // 
            this.secInchToolStripMenuItem3.Name = "secInchToolStripMenuItem3";
            resources.ApplyResources(this.secInchToolStripMenuItem3, "secInchToolStripMenuItem3");
            this.secInchToolStripMenuItem3.Click += new System.EventHandler(this.secInchToolStripMenuItem3_Click);
            // 
            // secInchToolStripMenuItem4
            // 
            this.secInchToolStripMenuItem4.Name = "secInchToolStripMenuItem4";
            resources.ApplyResources(this.secInchToolStripMenuItem4, "secInchToolStripMenuItem4");
            this.secInchToolStripMenuItem4.Click += new System.EventHandler(this.secInchToolStripMenuItem4_Click);
            // 
            // secInchToolStripMenuItem5
            // 
            this.secInchToolStripMenuItem5.Name = "secInchToolStripMenuItem5";
            resources.ApplyResources(this.secInchToolStripMenuItem5, "secInchToolStripMenuItem5");
            this.secInchToolStripMenuItem5.Click += new System.EventHandler(this.secInchToolStripMenuItem5_Click);
            // 
            // secInchToolStripMenuItem6
            // 
            this.secInchToolStripMenuItem6.Name = "secInchToolStripMenuItem6";
            resources.ApplyResources(this.secInchToolStripMenuItem6, "secInchToolStripMenuItem6");
            this.secInchToolStripMenuItem6.Click += new System.EventHandler(this.secInchToolStripMenuItem6_Click);
            // 
            // secInchToolStripMenuItem7
            // 
            this.secInchToolStripMenuItem7.Name = "secInchToolStripMenuItem7";
            resources.ApplyResources(this.secInchToolStripMenuItem7, "secInchToolStripMenuItem7");
            this.secInchToolStripMenuItem7.Click += new System.EventHandler(this.secInchToolStripMenuItem7_Click);
            // 
            // secInchToolStripMenuItem8
            // 
            this.secInchToolStripMenuItem8.Name = "secInchToolStripMenuItem8";
            resources.ApplyResources(this.secInchToolStripMenuItem8, "secInchToolStripMenuItem8");
            this.secInchToolStripMenuItem8.Click += new System.EventHandler(this.secInchToolStripMenuItem8_Click);
            // 
            // secInchToolStripMenuItem9
            // 
            this.secInchToolStripMenuItem9.Name = "secInchToolStripMenuItem9";
            resources.ApplyResources(this.secInchToolStripMenuItem9, "secInchToolStripMenuItem9");
            this.secInchToolStripMenuItem9.Click += new System.EventHandler(this.secInchToolStripMenuItem9_Click);
            // 
            // secInchToolStripMenuItem10
            // 
            this.secInchToolStripMenuItem10.Name = "secInchToolStripMenuItem10";
            resources.ApplyResources(this.secInchToolStripMenuItem10, "secInchToolStripMenuItem10");
            this.secInchToolStripMenuItem10.Click += new System.EventHandler(this.secInchToolStripMenuItem10_Click);
            // 
            // secInchToolStripMenuItem11
            // 
            this.secInchToolStripMenuItem11.Name = "secInchToolStripMenuItem11";
            resources.ApplyResources(this.secInchToolStripMenuItem11, "secInchToolStripMenuItem11");
            this.secInchToolStripMenuItem11.Click += new System.EventHandler(this.secInchToolStripMenuItem11_Click);
            // 
            // secInchToolStripMenuItem12
            // 
            this.secInchToolStripMenuItem12.Name = "secInchToolStripMenuItem12";
            resources.ApplyResources(this.secInchToolStripMenuItem12, "secInchToolStripMenuItem12");
            this.secInchToolStripMenuItem12.Click += new System.EventHandler(this.secInchToolStripMenuItem12_Click);
            // 
            // compressedFullChartViewToolStripMenuItem
            // 
            this.compressedFullChartViewToolStripMenuItem.Name = "compressedFullChartViewToolStripMenuItem";
            resources.ApplyResources(this.compressedFullChartViewToolStripMenuItem, "compressedFullChartViewToolStripMenuItem");
            this.compressedFullChartViewToolStripMenuItem.Click += new System.EventHandler(this.compressedFullChartViewToolStripMenuItem_Click);
            // 
            // tsbSwimLanes
            // 
            this.tsbSwimLanes.CheckOnClick = true;
            this.tsbSwimLanes.Image = global::ChartRecorderNET.Properties.Resources.Clean_Up;
            resources.ApplyResources(this.tsbSwimLanes, "tsbSwimLanes");
            this.tsbSwimLanes.Name = "tsbSwimLanes";
            this.tsbSwimLanes.Click += new System.EventHandler(this.tsbSwimLanes_Click);
            // 
            // btnHideShow
            // 
            this.btnHideShow.BackColor = System.Drawing.SystemColors.Control;
            this.btnHideShow.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnHideShow.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.btnHideShow.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnHideShow.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.btnHideShow, "btnHideShow");
            this.btnHideShow.Image = global::ChartRecorderNET.Properties.Resources.Arrow_Left;
            this.btnHideShow.Name = "btnHideShow";
            this.btnHideShow.UseVisualStyleBackColor = false;
            this.btnHideShow.Click += new System.EventHandler(this.btnHideShow_Click);
            // 
            // btnF1
            // 
            resources.ApplyResources(this.btnF1, "btnF1");
            this.btnF1.Name = "btnF1";
            this.btnF1.UseVisualStyleBackColor = true;
            this.btnF1.Click += new System.EventHandler(this.btnF1_Click);
            // 
            // btnF2
            // 
            resources.ApplyResources(this.btnF2, "btnF2");
            this.btnF2.Name = "btnF2";
            this.btnF2.UseVisualStyleBackColor = true;
            this.btnF2.Click += new System.EventHandler(this.btnF2_Click);
            // 
            // btnF3
            // 
            resources.ApplyResources(this.btnF3, "btnF3");
            this.btnF3.Name = "btnF3";
            this.btnF3.UseVisualStyleBackColor = true;
            this.btnF3.Click += new System.EventHandler(this.btnF3_Click);
            // 
            // btnF4
            // 
            resources.ApplyResources(this.btnF4, "btnF4");
            this.btnF4.Name = "btnF4";
            this.btnF4.UseVisualStyleBackColor = true;
            this.btnF4.Click += new System.EventHandler(this.btnF4_Click);
            // 
            // btnF5
            // 
            resources.ApplyResources(this.btnF5, "btnF5");
            this.btnF5.Name = "btnF5";
            this.btnF5.UseVisualStyleBackColor = true;
            this.btnF5.Click += new System.EventHandler(this.btnF5_Click);
            // 
            // btnF6
            // 
            resources.ApplyResources(this.btnF6, "btnF6");
            this.btnF6.Name = "btnF6";
            this.btnF6.UseVisualStyleBackColor = true;
            this.btnF6.Click += new System.EventHandler(this.btnF6_Click);
            // 
            // btnF7
            // 
            resources.ApplyResources(this.btnF7, "btnF7");
            this.btnF7.Name = "btnF7";
            this.btnF7.UseVisualStyleBackColor = true;
            this.btnF7.Click += new System.EventHandler(this.btnF7_Click);
            // 
            // btnF8
            // 
            resources.ApplyResources(this.btnF8, "btnF8");
            this.btnF8.Name = "btnF8";
            this.btnF8.UseVisualStyleBackColor = true;
            this.btnF8.Click += new System.EventHandler(this.btnF8_Click);
            // 
            // btnF9
            // 
            resources.ApplyResources(this.btnF9, "btnF9");
            this.btnF9.Name = "btnF9";
            this.btnF9.UseVisualStyleBackColor = true;
            this.btnF9.Click += new System.EventHandler(this.btnF9_Click);
            // 
            // btnF10
            // 
            resources.ApplyResources(this.btnF10, "btnF10");
            this.btnF10.Name = "btnF10";
            this.btnF10.UseVisualStyleBackColor = true;
            this.btnF10.Click += new System.EventHandler(this.btnF10_Click);
            // 
            // btnF11
            // 
            resources.ApplyResources(this.btnF11, "btnF11");
            this.btnF11.Name = "btnF11";
            this.btnF11.UseVisualStyleBackColor = true;
            this.btnF11.Click += new System.EventHandler(this.btnF11_Click);
            // 
            // btnF12
            // 
            resources.ApplyResources(this.btnF12, "btnF12");
            this.btnF12.Name = "btnF12";
            this.btnF12.UseVisualStyleBackColor = true;
            this.btnF12.Click += new System.EventHandler(this.btnF12_Click);
            // 
            // BeatsPerMinuteTimer
            // 
            this.BeatsPerMinuteTimer.Enabled = true;
            this.BeatsPerMinuteTimer.Interval = 500;
            this.BeatsPerMinuteTimer.Tick += new System.EventHandler(this.OnBPMTimer);
            // 
            // TraceCenterOneShot
            // 
            this.TraceCenterOneShot.Interval = 3000;
            this.TraceCenterOneShot.Tick += new System.EventHandler(this.OnTraceCenterOneShot);
            // 
            // tbDataInputMode
            // 
            resources.ApplyResources(this.tbDataInputMode, "tbDataInputMode");
            this.tbDataInputMode.BackColor = System.Drawing.Color.Black;
            this.tbDataInputMode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbDataInputMode.ForeColor = System.Drawing.Color.LimeGreen;
            this.tbDataInputMode.Name = "tbDataInputMode";
            this.tbDataInputMode.ReadOnly = true;
            // 
            // InputDeviceUpdateTimer
            // 
            this.InputDeviceUpdateTimer.Enabled = true;
            this.InputDeviceUpdateTimer.Interval = 1000;
            this.InputDeviceUpdateTimer.Tick += new System.EventHandler(this.OnInputDeviceAndStatusUpdate);
            // 
            // btnConnect
            // 
            resources.ApplyResources(this.btnConnect, "btnConnect");
            this.btnConnect.Name = "btnConnect";
            this.btnConnect.UseVisualStyleBackColor = true;
            this.btnConnect.Click += new System.EventHandler(this.btnConnect_Click);
            // 
            // ResponseTimer
            // 
            this.ResponseTimer.Interval = 10000;
            this.ResponseTimer.Tick += new System.EventHandler(this.OnResponseTimer);
            // 
            // DataWatchdog
            // 
            this.DataWatchdog.Enabled = true;
            this.DataWatchdog.Interval = 3000;
            this.DataWatchdog.Tick += new System.EventHandler(this.OnWatchdogTimer);
            // 
            // lblF1
            // 
            resources.ApplyResources(this.lblF1, "lblF1");
            this.lblF1.Name = "lblF1";
            // 
            // lblF2
            // 
            resources.ApplyResources(this.lblF2, "lblF2");
            this.lblF2.Name = "lblF2";
            // 
            // lblF3
            // 
            resources.ApplyResources(this.lblF3, "lblF3");
            this.lblF3.Name = "lblF3";
            // 
            // lblF4
            // 
            resources.ApplyResources(this.lblF4, "lblF4");
            this.lblF4.Name = "lblF4";
            // 
            // lblF5
            // 
            resources.ApplyResources(this.lblF5, "lblF5");
            this.lblF5.Name = "lblF5";
            // 
            // lblF6
            // 
            resources.ApplyResources(this.lblF6, "lblF6");
            this.lblF6.Name = "lblF6";
            // 
            // lblF7
            // 
            resources.ApplyResources(this.lblF7, "lblF7");
            this.lblF7.Name = "lblF7";
            // 
            // lblF8
            // 
            resources.ApplyResources(this.lblF8, "lblF8");
            this.lblF8.Name = "lblF8";
            // 
            // lblF9
            // 
            resources.ApplyResources(this.lblF9, "lblF9");
            this.lblF9.Name = "lblF9";
            // 
            // lblF10
            // 
            resources.ApplyResources(this.lblF10, "lblF10");
            this.lblF10.Name = "lblF10";
            // 
            // lblF11
            // 
            resources.ApplyResources(this.lblF11, "lblF11");
            this.lblF11.Name = "lblF11";
            // 
            // lblF12
            // 
            resources.ApplyResources(this.lblF12, "lblF12");
            this.lblF12.Name = "lblF12";
            // 
            // VideoSync
            // 
            this.VideoSync.Enabled = true;
            this.VideoSync.Tick += new System.EventHandler(this.OnVideoSync);
            // 
            // cbCustomAnnotation
            // 
            this.cbCustomAnnotation.FormattingEnabled = true;
            resources.ApplyResources(this.cbCustomAnnotation, "cbCustomAnnotation");
            this.cbCustomAnnotation.Name = "cbCustomAnnotation";
            this.cbCustomAnnotation.Enter += new System.EventHandler(this.OnEnterCustomAnno);
            this.cbCustomAnnotation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDownCustomAnno);
            this.cbCustomAnnotation.Leave += new System.EventHandler(this.OnLeaveCustomAnno);
            // 
            // btnInsertCustomAnnotation
            // 
            resources.ApplyResources(this.btnInsertCustomAnnotation, "btnInsertCustomAnnotation");
            this.btnInsertCustomAnnotation.Name = "btnInsertCustomAnnotation";
            this.btnInsertCustomAnnotation.UseVisualStyleBackColor = true;
            this.btnInsertCustomAnnotation.Click += new System.EventHandler(this.btnInsertCustomAnnotation_Click);
            // 
            // cmChartScrollOptions
            // 
            this.cmChartScrollOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiStartStopScrolling,
            this.addNoteToolStripMenuItem});
            this.cmChartScrollOptions.Name = "cmChartScrollOptions";
            resources.ApplyResources(this.cmChartScrollOptions, "cmChartScrollOptions");
            // 
            // tsmiStartStopScrolling
            // 
            this.tsmiStartStopScrolling.Name = "tsmiStartStopScrolling";
            resources.ApplyResources(this.tsmiStartStopScrolling, "tsmiStartStopScrolling");
            this.tsmiStartStopScrolling.Click += new System.EventHandler(this.tsmiStartStopScrolling_Click);
            // 
            // addNoteToolStripMenuItem
            // 
            this.addNoteToolStripMenuItem.Name = "addNoteToolStripMenuItem";
            resources.ApplyResources(this.addNoteToolStripMenuItem, "addNoteToolStripMenuItem");
            this.addNoteToolStripMenuItem.Click += new System.EventHandler(this.addNoteToolStripMenuItem_Click);
            // 
            // ExamFileWatcher
            // 
            this.ExamFileWatcher.EnableRaisingEvents = true;
            this.ExamFileWatcher.Filter = "*.exam";
            this.ExamFileWatcher.NotifyFilter = System.IO.NotifyFilters.LastWrite | System.IO.NotifyFilters.CreationTime;
            this.ExamFileWatcher.SynchronizingObject = this;
            this.ExamFileWatcher.Changed += new System.IO.FileSystemEventHandler(this.OnExamFileWatcher);
            // 
            // cmQuestionTab
            // 
            this.cmQuestionTab.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editSequenceToolStripMenuItem1,
            this.editThisQuestionToolStripMenuItem,
            this.chooseFontToolStripMenuItem});
            this.cmQuestionTab.Name = "cmQuestionTab";
            resources.ApplyResources(this.cmQuestionTab, "cmQuestionTab");
            // 
            // editSequenceToolStripMenuItem1
            // 
            this.editSequenceToolStripMenuItem1.Name = "editSequenceToolStripMenuItem1";
            resources.ApplyResources(this.editSequenceToolStripMenuItem1, "editSequenceToolStripMenuItem1");
            this.editSequenceToolStripMenuItem1.Click += new System.EventHandler(this.editSequenceToolStripMenuItem1_Click);
            // 
            // editThisQuestionToolStripMenuItem
            // 
            this.editThisQuestionToolStripMenuItem.Name = "editThisQuestionToolStripMenuItem";
            resources.ApplyResources(this.editThisQuestionToolStripMenuItem, "editThisQuestionToolStripMenuItem");
            this.editThisQuestionToolStripMenuItem.Click += new System.EventHandler(this.editThisQuestionToolStripMenuItem_Click);
            // 
            // chooseFontToolStripMenuItem
            // 
            this.chooseFontToolStripMenuItem.Name = "chooseFontToolStripMenuItem";
            resources.ApplyResources(this.chooseFontToolStripMenuItem, "chooseFontToolStripMenuItem");
            this.chooseFontToolStripMenuItem.Click += new System.EventHandler(this.chooseFontToolStripMenuItem_Click);
            // 
            // toolStripButton1
            // 
            resources.ApplyResources(this.toolStripButton1, "toolStripButton1");
            this.toolStripButton1.Name = "toolStripButton1";
            // 
            // toolStripButton7
            // 
            resources.ApplyResources(this.toolStripButton7, "toolStripButton7");
            this.toolStripButton7.Name = "toolStripButton7";
            // 
            // toolStripButton6
            // 
            resources.ApplyResources(this.toolStripButton6, "toolStripButton6");
            this.toolStripButton6.Name = "toolStripButton6";
            // 
            // toolStripButton5
            // 
            resources.ApplyResources(this.toolStripButton5, "toolStripButton5");
            this.toolStripButton5.Name = "toolStripButton5";
            // 
            // toolStripButton4
            // 
            resources.ApplyResources(this.toolStripButton4, "toolStripButton4");
            this.toolStripButton4.Name = "toolStripButton4";
            // 
            // toolStripButton3
            // 
            resources.ApplyResources(this.toolStripButton3, "toolStripButton3");
            this.toolStripButton3.Name = "toolStripButton3";
            // 
            // toolStripButton2
            // 
            resources.ApplyResources(this.toolStripButton2, "toolStripButton2");
            this.toolStripButton2.Name = "toolStripButton2";
            // 
            // toolStripButton8
            // 
            resources.ApplyResources(this.toolStripButton8, "toolStripButton8");
            this.toolStripButton8.Name = "toolStripButton8";
            // 
            // addExamFileDialog
            // 
            resources.ApplyResources(this.addExamFileDialog, "addExamFileDialog");
            // 
            // EditSequenceTimer
            // 
            this.EditSequenceTimer.Tick += new System.EventHandler(this.OnEditSequenceTimer);
            // 
            // PostChartTimer
            // 
            this.PostChartTimer.Interval = 1000;
            this.PostChartTimer.Tick += new System.EventHandler(this.OnPostChartTimer);
            // 
            // MMSOneShotTimer
            // 
            this.MMSOneShotTimer.Enabled = true;
            this.MMSOneShotTimer.Interval = 1000;
            this.MMSOneShotTimer.Tick += new System.EventHandler(this.OnMMSOneShotTimer);
            // 
            // RunLengthWatchdogTimer
            // 
            this.RunLengthWatchdogTimer.Enabled = true;
            this.RunLengthWatchdogTimer.Interval = 1000;
            this.RunLengthWatchdogTimer.Tick += new System.EventHandler(this.OnRunLengthWatchdogTimer);
            // 
            // AutoTrackingTimer
            // 
            this.AutoTrackingTimer.Enabled = true;
            this.AutoTrackingTimer.Interval = 2000;
            this.AutoTrackingTimer.Tick += new System.EventHandler(this.OnAutoTrackingTimer);
            // 
            // btnToolbarRolluup
            // 
            resources.ApplyResources(this.btnToolbarRolluup, "btnToolbarRolluup");
            this.btnToolbarRolluup.BackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.CheckedBackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.Image = global::ChartRecorderNET.Properties.Resources.Arrow_Up;
            this.btnToolbarRolluup.Name = "btnToolbarRolluup";
            this.btnToolbarRolluup.UseVisualStyleBackColor = false;
            this.btnToolbarRolluup.Click += new System.EventHandler(this.btnToolbarRolluup_Click);
            // 
            // tbDataEntryMode
            // 
            resources.ApplyResources(this.tbDataEntryMode, "tbDataEntryMode");
            this.tbDataEntryMode.BackColor = System.Drawing.Color.Red;
            this.tbDataEntryMode.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tbDataEntryMode.ForeColor = System.Drawing.SystemColors.Info;
            this.tbDataEntryMode.Name = "tbDataEntryMode";
            this.tbDataEntryMode.ReadOnly = true;
            this.tbDataEntryMode.TabStop = false;
            // 
            // KeyboardPollTimer
            // 
            this.KeyboardPollTimer.Enabled = true;
            this.KeyboardPollTimer.Interval = 20;
            this.KeyboardPollTimer.Tick += new System.EventHandler(this.OnPollKeyboardTimer);
            // 
            // QuestionTabs
            // 
            resources.ApplyResources(this.QuestionTabs, "QuestionTabs");
            this.QuestionTabs.ChartViewerMode = true;
            this.QuestionTabs.CurrentSequenceIndex = 0;
            this.QuestionTabs.Name = "QuestionTabs";
            // 
            // meterTEMP
            // 
            this.meterTEMP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterTEMP.Caption = "Temperature";
            this.meterTEMP.Color = System.Drawing.Color.DodgerBlue;
            resources.ApplyResources(this.meterTEMP, "meterTEMP");
            this.meterTEMP.HideShowStampButton = true;
            this.meterTEMP.Name = "meterTEMP";
            this.meterTEMP.Value = 0D;
            this.meterTEMP.ButtonPressed += new System.EventHandler(this.OnTempMeterStamp);
            // 
            // meterBPM
            // 
            this.meterBPM.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterBPM.Caption = "Beats/Min";
            this.meterBPM.Color = System.Drawing.Color.Red;
            resources.ApplyResources(this.meterBPM, "meterBPM");
            this.meterBPM.HideShowStampButton = true;
            this.meterBPM.Name = "meterBPM";
            this.meterBPM.Value = 0D;
            this.meterBPM.ButtonPressed += new System.EventHandler(this.OnBMPMeterStamp);
            // 
            // meterO2
            // 
            this.meterO2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterO2.Caption = "O2 %";
            this.meterO2.Color = System.Drawing.Color.Cyan;
            resources.ApplyResources(this.meterO2, "meterO2");
            this.meterO2.HideShowStampButton = true;
            this.meterO2.Name = "meterO2";
            this.meterO2.Value = 0D;
            this.meterO2.ButtonPressed += new System.EventHandler(this.OnO2MeterStamp);
            // 
            // meterBP
            // 
            this.meterBP.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterBP.Caption = "BP mmHg";
            this.meterBP.Color = System.Drawing.Color.Red;
            resources.ApplyResources(this.meterBP, "meterBP");
            this.meterBP.HideShowStampButton = true;
            this.meterBP.Name = "meterBP";
            this.meterBP.Value = 0D;
            this.meterBP.ButtonPressed += new System.EventHandler(this.OnBPMeterStamp);
            // 
            // meterEDAKOhms
            // 
            this.meterEDAKOhms.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterEDAKOhms.Caption = "EDA K Ohms";
            this.meterEDAKOhms.Color = System.Drawing.Color.Lime;
            resources.ApplyResources(this.meterEDAKOhms, "meterEDAKOhms");
            this.meterEDAKOhms.HideShowStampButton = true;
            this.meterEDAKOhms.Name = "meterEDAKOhms";
            this.meterEDAKOhms.Value = 0D;
            this.meterEDAKOhms.ButtonPressed += new System.EventHandler(this.OnEDAMeterStamp);
            // 
            // questionTimer
            // 
            resources.ApplyResources(this.questionTimer, "questionTimer");
            this.questionTimer.BackColor = System.Drawing.Color.Black;
            this.questionTimer.CurrentTime = 0;
            this.questionTimer.Expired = false;
            this.questionTimer.Name = "questionTimer";
            // 
            // MovingButtonPanel
            // 
            resources.ApplyResources(this.MovingButtonPanel, "MovingButtonPanel");
            this.MovingButtonPanel.Name = "MovingButtonPanel";
            // 
            // singleChartDialog
            // 
            resources.ApplyResources(this.singleChartDialog, "singleChartDialog");
            this.singleChartDialog.GridLinesVisible = true;
            this.singleChartDialog.GridSpacingX = 1D;
            this.singleChartDialog.GridSpacingY = 1D;
            this.singleChartDialog.MainDataCursorVisible = true;
            this.singleChartDialog.Name = "singleChartDialog";
            this.singleChartDialog.SolidGridLines = false;
            this.singleChartDialog.UpdateFrameRate = 5.714285714285714D;
            this.singleChartDialog.UsePlusMinusForYESNO = false;
            // 
            // gazeMeter
            // 
            resources.ApplyResources(this.gazeMeter, "gazeMeter");
            this.gazeMeter.GazeV = true;
            this.gazeMeter.GazeX = 0.5D;
            this.gazeMeter.GazeY = 0.5D;
            this.gazeMeter.Name = "gazeMeter";
            this.gazeMeter.ButtonPressed += new System.EventHandler(this.OnGazeMeterButtonPressed);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // gazePanel
            // 
            this.gazePanel.Controls.Add(this.label1);
            this.gazePanel.Controls.Add(this.gazeMeter);
            resources.ApplyResources(this.gazePanel, "gazePanel");
            this.gazePanel.Name = "gazePanel";
            // 
            // ChartRecorder
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.QuestionTabs);
            this.Controls.Add(this.tbDataEntryMode);
            this.Controls.Add(this.btnToolbarRolluup);
            this.Controls.Add(this.btnInsertCustomAnnotation);
            this.Controls.Add(this.cbCustomAnnotation);
            this.Controls.Add(this.lblF12);
            this.Controls.Add(this.lblF11);
            this.Controls.Add(this.lblF10);
            this.Controls.Add(this.lblF9);
            this.Controls.Add(this.lblF8);
            this.Controls.Add(this.lblF7);
            this.Controls.Add(this.lblF6);
            this.Controls.Add(this.lblF5);
            this.Controls.Add(this.lblF4);
            this.Controls.Add(this.lblF3);
            this.Controls.Add(this.lblF2);
            this.Controls.Add(this.lblF1);
            this.Controls.Add(this.btnConnect);
            this.Controls.Add(this.tbDataInputMode);
            this.Controls.Add(this.meterTEMP);
            this.Controls.Add(this.meterBPM);
            this.Controls.Add(this.btnF12);
            this.Controls.Add(this.btnF11);
            this.Controls.Add(this.btnF10);
            this.Controls.Add(this.btnF9);
            this.Controls.Add(this.btnF8);
            this.Controls.Add(this.btnF7);
            this.Controls.Add(this.btnF6);
            this.Controls.Add(this.btnF5);
            this.Controls.Add(this.btnF4);
            this.Controls.Add(this.btnF3);
            this.Controls.Add(this.btnF2);
            this.Controls.Add(this.btnF1);
            this.Controls.Add(this.btnHideShow);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.meterO2);
            this.Controls.Add(this.meterBP);
            this.Controls.Add(this.meterEDAKOhms);
            this.Controls.Add(this.questionTimer);
            this.Controls.Add(this.btnYESResponse);
            this.Controls.Add(this.btnNOResponse);
            this.Controls.Add(this.cbSequence);
            this.Controls.Add(this.cbQuestionSet);
            this.Controls.Add(this.cbVoiceEnable);
            this.Controls.Add(this.btnEditQuestions);
            this.Controls.Add(this.btnCenterALL);
            this.Controls.Add(this.btnAskQuestion);
            this.Controls.Add(this.btnStartStop);
            this.Controls.Add(this.MovingButtonPanel);
            this.Controls.Add(this.singleChartDialog);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.gazePanel);
            this.DoubleBuffered = true;
            this.Name = "ChartRecorder";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnChartRecorderClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.Resize += new System.EventHandler(this.OnFormResize);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.cmChartScrollOptions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ExamFileWatcher)).EndInit();
            this.cmQuestionTab.ResumeLayout(false);
            this.gazePanel.ResumeLayout(false);
            this.gazePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
