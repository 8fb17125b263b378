using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;



using ZalriRio;

using SpreadsheetGear;
using ChartViewerNET.Properties;

namespace ChartViewerNET
{
    public partial class ChartViewer : Form
    {
        ///////////////////////////
        // InitializeComponent(): 
        private void InitializeComponent()
        {
            //
            // ChartViewer
            //
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartViewer));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.restoreBackupsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addNoteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.undoAllChangesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showToolbarToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chartVitalStatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.programOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.videoWindowToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.gridLinesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.stackChartsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportPDDToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.runDiagnosticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tcChartSelect = new System.Windows.Forms.TabControl();
            this.chartSelectContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.excludeChartFromScoringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.includeChartInScoringToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ExecuteTimer = new System.Windows.Forms.Timer(this.components);
            this.MeterUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsbOpenSession = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton8 = new System.Windows.Forms.ToolStripButton();
            this.tsbAddNote = new System.Windows.Forms.ToolStripButton();
            this.tsbVideoPlayback = new System.Windows.Forms.ToolStripButton();
            this.tsbOptions = new System.Windows.Forms.ToolStripButton();
            this.sbTimeScale = new System.Windows.Forms.ToolStripSplitButton();
            this.secInchToolStripMenuItem13 = new System.Windows.Forms.ToolStripMenuItem();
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
            this.tsbStackCharts = new System.Windows.Forms.ToolStripButton();
            this.tsbMeasurements = new System.Windows.Forms.ToolStripButton();
            this.tsbCaliper = new System.Windows.Forms.ToolStripButton();
            this.tsbPReview = new System.Windows.Forms.ToolStripButton();
            this.tsbShowHideScoringTool = new System.Windows.Forms.ToolStripButton();
            this.tsbLTCaseSubmit = new System.Windows.Forms.ToolStripButton();
            this.tbDataInputMode = new System.Windows.Forms.TextBox();
            this.PlaybackTimer = new System.Windows.Forms.Timer(this.components);
            this.SubliminalVideoCmds = new System.Windows.Forms.Timer(this.components);
            this.CaliperRecalculateTimer = new System.Windows.Forms.Timer(this.components);
            this.ScoringRecalculateTimer = new System.Windows.Forms.Timer(this.components);
            this.AutoScoreTimer = new System.Windows.Forms.Timer(this.components);
            this.cmQuestionTextArea = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.chooseFontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyTextToClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnToolbarRolluup = new System.Windows.Forms.Button();
            this.AutoHideMetersTimer = new System.Windows.Forms.Timer(this.components);
            this.cmMainChart = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNoteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.selectExamineePhotoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.AutoScoreClearTimer = new System.Windows.Forms.Timer(this.components);
            this.btnRewind = new System.Windows.Forms.Button();
            this.btnPlayPause = new System.Windows.Forms.Button();
            this.gbScoringAlgorithm = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.cbBPMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbEDAMode = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbTestType = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbAlgorithm = new System.Windows.Forms.ComboBox();
            this.gbQuestionTypes = new System.Windows.Forms.GroupBox();
            this.cbQOther = new System.Windows.Forms.CheckBox();
            this.cbQIrrelevant = new System.Windows.Forms.CheckBox();
            this.cbQComparison = new System.Windows.Forms.CheckBox();
            this.cbQRelevant = new System.Windows.Forms.CheckBox();
            this.gbChartsToScore = new System.Windows.Forms.GroupBox();
            this.lvChartsToScore = new System.Windows.Forms.ListView();
            this.dgvMain = new System.Windows.Forms.DataGridView();
            this.dgvContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.acceptToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acceptEntireQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.acceptEntireChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.ignoreToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ignoreEntireQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ignoreEntireChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.autoPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoPositionEntireQuestionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoPositionEntireChannelToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.aSSIGNMANUALSCOREToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gbCurrentChartButtons = new System.Windows.Forms.GroupBox();
            this.btnAcceptAll = new System.Windows.Forms.Button();
            this.btnReset = new System.Windows.Forms.Button();
            this.gbAllChartsButtons = new System.Windows.Forms.GroupBox();
            this.btnScore = new System.Windows.Forms.Button();
            this.btnAutoscore = new System.Windows.Forms.Button();
            this.btnClearALL = new System.Windows.Forms.Button();
            this.ScoringToolUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.ScoringToolRecalculateTimer = new System.Windows.Forms.Timer(this.components);
            this.ExcursionUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.btnCenterALL = new System.Windows.Forms.Button();
            this.gazePanel = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.gazeMeter = new ZalriRio.GazeMeter();
            this.meterRE2 = new ZalriRio.Meter();
            this.meterRE1 = new ZalriRio.Meter();
            this.meterHRV = new ZalriRio.Meter();
            this.meterVMR = new ZalriRio.Meter();
            this.QuestionTabs = new ZalriRio.QuestionTabs();
            this.meterTEMP = new ZalriRio.Meter();
            this.meterBPM = new ZalriRio.Meter();
            this.meterO2 = new ZalriRio.Meter();
            this.meterBP = new ZalriRio.Meter();
            this.meterEDAKOhms = new ZalriRio.Meter();
            this.MovingButtonPanel = new ZalriRio.ChartPenPanel();
            this.singleChartDialog = new ZalriRio.SingleChartDialog();
            this.menuStrip1.SuspendLayout();
            this.chartSelectContextMenu.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.cmQuestionTextArea.SuspendLayout();
            this.cmMainChart.SuspendLayout();
            this.gbScoringAlgorithm.SuspendLayout();
            this.gbQuestionTypes.SuspendLayout();
            this.gbChartsToScore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).BeginInit();
            this.dgvContextMenu.SuspendLayout();
            this.gbCurrentChartButtons.SuspendLayout();
            this.gbAllChartsButtons.SuspendLayout();
            this.gazePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.optionsToolStripMenuItem,
            this.helpToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.printToolStripMenuItem,
            this.toolStripSeparator4,
            this.restoreBackupsToolStripMenuItem,
            this.toolStripSeparator3,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // restoreBackupsToolStripMenuItem
            // 
            this.restoreBackupsToolStripMenuItem.Name = "restoreBackupsToolStripMenuItem";
            resources.ApplyResources(this.restoreBackupsToolStripMenuItem, "restoreBackupsToolStripMenuItem");
            this.restoreBackupsToolStripMenuItem.Click += new System.EventHandler(this.restoreBackupsToolStripMenuItem_Click);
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
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNoteToolStripMenuItem,
            this.toolStripSeparator5,
            this.undoAllChangesToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            resources.ApplyResources(this.editToolStripMenuItem, "editToolStripMenuItem");
            // 
            // addNoteToolStripMenuItem
            // 
            this.addNoteToolStripMenuItem.Name = "addNoteToolStripMenuItem";
            resources.ApplyResources(this.addNoteToolStripMenuItem, "addNoteToolStripMenuItem");
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // undoAllChangesToolStripMenuItem
            // 
            this.undoAllChangesToolStripMenuItem.Name = "undoAllChangesToolStripMenuItem";
            resources.ApplyResources(this.undoAllChangesToolStripMenuItem, "undoAllChangesToolStripMenuItem");
            this.undoAllChangesToolStripMenuItem.Click += new System.EventHandler(this.undoAllChangesToolStripMenuItem_Click);
            // 
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.showToolbarToolStripMenuItem,
            this.chartVitalStatisticsToolStripMenuItem});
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
            // chartVitalStatisticsToolStripMenuItem
            // 
            this.chartVitalStatisticsToolStripMenuItem.Name = "chartVitalStatisticsToolStripMenuItem";
            resources.ApplyResources(this.chartVitalStatisticsToolStripMenuItem, "chartVitalStatisticsToolStripMenuItem");
            this.chartVitalStatisticsToolStripMenuItem.Click += new System.EventHandler(this.chartVitalStatisticsToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.programOptionsToolStripMenuItem,
            this.toolStripSeparator6,
            this.videoWindowToolStripMenuItem,
            this.toolStripSeparator7,
            this.gridLinesToolStripMenuItem,
            this.toolStripSeparator8,
            this.stackChartsToolStripMenuItem,
            this.exportPDDToolStripMenuItem,
            this.toolStripSeparator13,
            this.runDiagnosticsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
            // 
            // programOptionsToolStripMenuItem
            // 
            this.programOptionsToolStripMenuItem.Name = "programOptionsToolStripMenuItem";
            resources.ApplyResources(this.programOptionsToolStripMenuItem, "programOptionsToolStripMenuItem");
            this.programOptionsToolStripMenuItem.Click += new System.EventHandler(this.programOptionsToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // videoWindowToolStripMenuItem
            // 
            this.videoWindowToolStripMenuItem.Name = "videoWindowToolStripMenuItem";
            resources.ApplyResources(this.videoWindowToolStripMenuItem, "videoWindowToolStripMenuItem");
            this.videoWindowToolStripMenuItem.Click += new System.EventHandler(this.videoWindowToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // gridLinesToolStripMenuItem
            // 
            this.gridLinesToolStripMenuItem.Name = "gridLinesToolStripMenuItem";
            resources.ApplyResources(this.gridLinesToolStripMenuItem, "gridLinesToolStripMenuItem");
            this.gridLinesToolStripMenuItem.Click += new System.EventHandler(this.gridLinesToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // stackChartsToolStripMenuItem
            // 
            this.stackChartsToolStripMenuItem.Name = "stackChartsToolStripMenuItem";
            resources.ApplyResources(this.stackChartsToolStripMenuItem, "stackChartsToolStripMenuItem");
            this.stackChartsToolStripMenuItem.Click += new System.EventHandler(this.stackChartsToolStripMenuItem_Click);
            // 
            // exportPDDToolStripMenuItem
            // 
            this.exportPDDToolStripMenuItem.Name = "exportPDDToolStripMenuItem";
            resources.ApplyResources(this.exportPDDToolStripMenuItem, "exportPDDToolStripMenuItem");
            this.exportPDDToolStripMenuItem.Click += new System.EventHandler(this.exportPDDToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // runDiagnosticsToolStripMenuItem
            // 
            this.runDiagnosticsToolStripMenuItem.Name = "runDiagnosticsToolStripMenuItem";
            resources.ApplyResources(this.runDiagnosticsToolStripMenuItem, "runDiagnosticsToolStripMenuItem");
            this.runDiagnosticsToolStripMenuItem.Click += new System.EventHandler(this.runDiagnosticsToolStripMenuItem_Click);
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
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // tcChartSelect
            // 
            resources.ApplyResources(this.tcChartSelect, "tcChartSelect");
            this.tcChartSelect.ContextMenuStrip = this.chartSelectContextMenu;
            this.tcChartSelect.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tcChartSelect.Name = "tcChartSelect";
            this.tcChartSelect.SelectedIndex = 0;
            this.tcChartSelect.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.OnDrawTabItem);
            this.tcChartSelect.Click += new System.EventHandler(this.OnSelectedChartChanged);
            // 
            // chartSelectContextMenu
            // 
            this.chartSelectContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.excludeChartFromScoringToolStripMenuItem,
            this.includeChartInScoringToolStripMenuItem});
            this.chartSelectContextMenu.Name = "chartSelectContextMenu";
            resources.ApplyResources(this.chartSelectContextMenu, "chartSelectContextMenu");
            // 
            // excludeChartFromScoringToolStripMenuItem
            // 
            this.excludeChartFromScoringToolStripMenuItem.Name = "excludeChartFromScoringToolStripMenuItem";
            resources.ApplyResources(this.excludeChartFromScoringToolStripMenuItem, "excludeChartFromScoringToolStripMenuItem");
            this.excludeChartFromScoringToolStripMenuItem.Click += new System.EventHandler(this.excludeChartFromScoringToolStripMenuItem_Click);
            // 
            // includeChartInScoringToolStripMenuItem
            // 
            this.includeChartInScoringToolStripMenuItem.Name = "includeChartInScoringToolStripMenuItem";
            resources.ApplyResources(this.includeChartInScoringToolStripMenuItem, "includeChartInScoringToolStripMenuItem");
            this.includeChartInScoringToolStripMenuItem.Click += new System.EventHandler(this.includeChartInScoringToolStripMenuItem_Click);
            // 
            // ExecuteTimer
            // 
            this.ExecuteTimer.Interval = 1000;
            this.ExecuteTimer.Tick += new System.EventHandler(this.OnExecuteTimer);
            // 
            // MeterUpdateTimer
            // 
            this.MeterUpdateTimer.Enabled = true;
            this.MeterUpdateTimer.Tick += new System.EventHandler(this.OnMeterUpdateTimer);
            // 
            // tsMain
            // 
            this.tsMain.BackColor = System.Drawing.SystemColors.Control;
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbOpenSession,
            this.toolStripButton8,
            this.tsbAddNote,
            this.tsbVideoPlayback,
            this.tsbOptions,
            this.sbTimeScale,
            this.tsbStackCharts,
            this.tsbMeasurements,
            this.tsbCaliper,
            this.tsbPReview,
            this.tsbShowHideScoringTool,
            this.tsbLTCaseSubmit});
            resources.ApplyResources(this.tsMain, "tsMain");
            this.tsMain.Name = "tsMain";
            // 
            // tsbOpenSession
            // 
            this.tsbOpenSession.Image = global::ChartViewerNET.Properties.Resources.Dossier;
            resources.ApplyResources(this.tsbOpenSession, "tsbOpenSession");
            this.tsbOpenSession.Name = "tsbOpenSession";
            this.tsbOpenSession.Click += new System.EventHandler(this.tsbOpenSession_Click);
            // 
            // toolStripButton8
            // 
            this.toolStripButton8.Image = global::ChartViewerNET.Properties.Resources.printer;
            resources.ApplyResources(this.toolStripButton8, "toolStripButton8");
            this.toolStripButton8.Name = "toolStripButton8";
            this.toolStripButton8.Click += new System.EventHandler(this.toolStripButton8_Click);
            // 
            // tsbAddNote
            // 
            this.tsbAddNote.Image = global::ChartViewerNET.Properties.Resources.Add_Note;
            resources.ApplyResources(this.tsbAddNote, "tsbAddNote");
            this.tsbAddNote.Name = "tsbAddNote";
            this.tsbAddNote.Click += new System.EventHandler(this.toolStripButton7_Click);
            // 
            // tsbVideoPlayback
            // 
            resources.ApplyResources(this.tsbVideoPlayback, "tsbVideoPlayback");
            this.tsbVideoPlayback.Image = global::ChartViewerNET.Properties.Resources.webcam;
            this.tsbVideoPlayback.Name = "tsbVideoPlayback";
            this.tsbVideoPlayback.Click += new System.EventHandler(this.tsbVideoPlayback_Click);
            // 
            // tsbOptions
            // 
            this.tsbOptions.Image = global::ChartViewerNET.Properties.Resources.configuration;
            resources.ApplyResources(this.tsbOptions, "tsbOptions");
            this.tsbOptions.Name = "tsbOptions";
            this.tsbOptions.Click += new System.EventHandler(this.tsbOptions_Click);
            // 
            // sbTimeScale
            // 
            this.sbTimeScale.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.secInchToolStripMenuItem13,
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
            this.sbTimeScale.Image = global::ChartViewerNET.Properties.Resources.Clock;
            resources.ApplyResources(this.sbTimeScale, "sbTimeScale");
            this.sbTimeScale.Name = "sbTimeScale";
            this.sbTimeScale.ButtonClick += new System.EventHandler(this.sbTimeScale_ButtonClick);
            // 
            // secInchToolStripMenuItem13
            // 
            this.secInchToolStripMenuItem13.Name = "secInchToolStripMenuItem13";
            resources.ApplyResources(this.secInchToolStripMenuItem13, "secInchToolStripMenuItem13");
            this.secInchToolStripMenuItem13.Click += new System.EventHandler(this.secInchToolStripMenuItem13_Click);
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
            // tsbStackCharts
            // 
            this.tsbStackCharts.Image = global::ChartViewerNET.Properties.Resources.ChartStacker;
            resources.ApplyResources(this.tsbStackCharts, "tsbStackCharts");
            this.tsbStackCharts.Name = "tsbStackCharts";
            this.tsbStackCharts.Click += new System.EventHandler(this.toolStripButton3_Click);
            // 
            // tsbMeasurements
            // 
            this.tsbMeasurements.Image = global::ChartViewerNET.Properties.Resources.calculator;
            resources.ApplyResources(this.tsbMeasurements, "tsbMeasurements");
            this.tsbMeasurements.Name = "tsbMeasurements";
            this.tsbMeasurements.Click += new System.EventHandler(this.tsbMeasurements_Click);
            // 
            // tsbCaliper
            // 
            this.tsbCaliper.Image = global::ChartViewerNET.Properties.Resources.crop;
            resources.ApplyResources(this.tsbCaliper, "tsbCaliper");
            this.tsbCaliper.Name = "tsbCaliper";
            this.tsbCaliper.Click += new System.EventHandler(this.tsbCaliper_Click);
            // 
            // tsbPReview
            // 
            this.tsbPReview.Image = global::ChartViewerNET.Properties.Resources.pReview;
            resources.ApplyResources(this.tsbPReview, "tsbPReview");
            this.tsbPReview.Name = "tsbPReview";
            this.tsbPReview.Click += new System.EventHandler(this.tsbPReview_Click);
            // 
            // tsbShowHideScoringTool
            // 
            this.tsbShowHideScoringTool.CheckOnClick = true;
            resources.ApplyResources(this.tsbShowHideScoringTool, "tsbShowHideScoringTool");
            this.tsbShowHideScoringTool.Name = "tsbShowHideScoringTool";
            this.tsbShowHideScoringTool.Click += new System.EventHandler(this.tsbShowHideScoringTool_Click);
            // 
            // tsbLTCaseSubmit
            // 
            resources.ApplyResources(this.tsbLTCaseSubmit, "tsbLTCaseSubmit");
            this.tsbLTCaseSubmit.Name = "tsbLTCaseSubmit";
            this.tsbLTCaseSubmit.Click += new System.EventHandler(this.tsbLTCaseSubmit_Click);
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
            // PlaybackTimer
            // 
            this.PlaybackTimer.Tick += new System.EventHandler(this.OnPlaybackTimer);
            // 
            // SubliminalVideoCmds
            // 
            this.SubliminalVideoCmds.Enabled = true;
            this.SubliminalVideoCmds.Interval = 50;
            this.SubliminalVideoCmds.Tick += new System.EventHandler(this.OnSubliminalVideoCmds);
            // 
            // CaliperRecalculateTimer
            // 
            this.CaliperRecalculateTimer.Tick += new System.EventHandler(this.OnCaliperRecalculate);
            // 
            // ScoringRecalculateTimer
            // 
            this.ScoringRecalculateTimer.Interval = 300;
            this.ScoringRecalculateTimer.Tick += new System.EventHandler(this.OnScoringRecalculateTimer);
            // 
            // AutoScoreTimer
            // 
            this.AutoScoreTimer.Tick += new System.EventHandler(this.OnAutoscoreTimer);
            // 
            // cmQuestionTextArea
            // 
            this.cmQuestionTextArea.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.chooseFontToolStripMenuItem,
            this.copyTextToClipboardToolStripMenuItem});
            this.cmQuestionTextArea.Name = "cmQuestionTextArea";
            resources.ApplyResources(this.cmQuestionTextArea, "cmQuestionTextArea");
            // 
            // chooseFontToolStripMenuItem
            // 
            this.chooseFontToolStripMenuItem.Name = "chooseFontToolStripMenuItem";
            resources.ApplyResources(this.chooseFontToolStripMenuItem, "chooseFontToolStripMenuItem");
            this.chooseFontToolStripMenuItem.Click += new System.EventHandler(this.chooseFontToolStripMenuItem_Click);
            // 
            // copyTextToClipboardToolStripMenuItem
            // 
            this.copyTextToClipboardToolStripMenuItem.Name = "copyTextToClipboardToolStripMenuItem";
            resources.ApplyResources(this.copyTextToClipboardToolStripMenuItem, "copyTextToClipboardToolStripMenuItem");
            this.copyTextToClipboardToolStripMenuItem.Click += new System.EventHandler(this.copyTextToClipboardToolStripMenuItem_Click);
            // 
            // btnToolbarRolluup
            // 
            resources.ApplyResources(this.btnToolbarRolluup, "btnToolbarRolluup");
            this.btnToolbarRolluup.BackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.FlatAppearance.MouseOverBackColor = System.Drawing.SystemColors.Control;
            this.btnToolbarRolluup.Image = global::ChartViewerNET.Properties.Resources.Arrow_Up;
            this.btnToolbarRolluup.Name = "btnToolbarRolluup";
            this.btnToolbarRolluup.UseVisualStyleBackColor = false;
            this.btnToolbarRolluup.Click += new System.EventHandler(this.btnToolbarRolluup_Click);
            // 
            // AutoHideMetersTimer
            // 
            this.AutoHideMetersTimer.Enabled = true;
            this.AutoHideMetersTimer.Interval = 500;
            this.AutoHideMetersTimer.Tick += new System.EventHandler(this.OnAutoHideMetersTimer);
            // 
            // cmMainChart
            // 
            this.cmMainChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNoteToolStripMenuItem1,
            this.selectExamineePhotoToolStripMenuItem});
            this.cmMainChart.Name = "cmMainChart";
            resources.ApplyResources(this.cmMainChart, "cmMainChart");
            // 
            // addNoteToolStripMenuItem1
            // 
            this.addNoteToolStripMenuItem1.Name = "addNoteToolStripMenuItem1";
            resources.ApplyResources(this.addNoteToolStripMenuItem1, "addNoteToolStripMenuItem1");
            this.addNoteToolStripMenuItem1.Click += new System.EventHandler(this.addNoteToolStripMenuItem1_Click);
            // 
            // selectExamineePhotoToolStripMenuItem
            // 
            this.selectExamineePhotoToolStripMenuItem.Name = "selectExamineePhotoToolStripMenuItem";
            resources.ApplyResources(this.selectExamineePhotoToolStripMenuItem, "selectExamineePhotoToolStripMenuItem");
            this.selectExamineePhotoToolStripMenuItem.Click += new System.EventHandler(this.selectExamineePhotoToolStripMenuItem_Click);
            // 
            // AutoScoreClearTimer
            // 
            this.AutoScoreClearTimer.Interval = 5000;
            this.AutoScoreClearTimer.Tick += new System.EventHandler(this.OnAutoScoreClearTimer);
            // 
            // btnRewind
            // 
            resources.ApplyResources(this.btnRewind, "btnRewind");
            this.btnRewind.Image = global::ChartViewerNET.Properties.Resources.Rewind;
            this.btnRewind.Name = "btnRewind";
            this.btnRewind.TabStop = false;
            this.btnRewind.UseVisualStyleBackColor = true;
            this.btnRewind.Click += new System.EventHandler(this.btnRewind_Click);
            // 
            // btnPlayPause
            // 
            resources.ApplyResources(this.btnPlayPause, "btnPlayPause");
            this.btnPlayPause.Image = global::ChartViewerNET.Properties.Resources.play;
            this.btnPlayPause.Name = "btnPlayPause";
            this.btnPlayPause.TabStop = false;
            this.btnPlayPause.UseVisualStyleBackColor = true;
            this.btnPlayPause.Click += new System.EventHandler(this.btnPlayPause_Click);
            // 
            // gbScoringAlgorithm
            // 
            this.gbScoringAlgorithm.Controls.Add(this.label4);
            this.gbScoringAlgorithm.Controls.Add(this.cbBPMode);
            this.gbScoringAlgorithm.Controls.Add(this.label3);
            this.gbScoringAlgorithm.Controls.Add(this.cbEDAMode);
            this.gbScoringAlgorithm.Controls.Add(this.label2);
            this.gbScoringAlgorithm.Controls.Add(this.cbTestType);
            this.gbScoringAlgorithm.Controls.Add(this.label1);
            this.gbScoringAlgorithm.Controls.Add(this.cbAlgorithm);
            resources.ApplyResources(this.gbScoringAlgorithm, "gbScoringAlgorithm");
            this.gbScoringAlgorithm.Name = "gbScoringAlgorithm";
            this.gbScoringAlgorithm.TabStop = false;
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // cbBPMode
            // 
            this.cbBPMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBPMode.FormattingEnabled = true;
            this.cbBPMode.Items.AddRange(new object[] {
            resources.GetString("cbBPMode.Items"),
            resources.GetString("cbBPMode.Items1")});
            resources.ApplyResources(this.cbBPMode, "cbBPMode");
            this.cbBPMode.Name = "cbBPMode";
            this.cbBPMode.SelectedIndexChanged += new System.EventHandler(this.cbBPMode_SelectedIndexChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbEDAMode
            // 
            this.cbEDAMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbEDAMode.FormattingEnabled = true;
            this.cbEDAMode.Items.AddRange(new object[] {
            resources.GetString("cbEDAMode.Items"),
            resources.GetString("cbEDAMode.Items1")});
            resources.ApplyResources(this.cbEDAMode, "cbEDAMode");
            this.cbEDAMode.Name = "cbEDAMode";
            this.cbEDAMode.SelectedIndexChanged += new System.EventHandler(this.cbEDAMode_SelectedIndexChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // cbTestType
            // 
            this.cbTestType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTestType.FormattingEnabled = true;
            this.cbTestType.Items.AddRange(new object[] {
            resources.GetString("cbTestType.Items"),
            resources.GetString("cbTestType.Items1"),
            resources.GetString("cbTestType.Items2"),
            resources.GetString("cbTestType.Items3"),
            resources.GetString("cbTestType.Items4"),
            resources.GetString("cbTestType.Items5"),
            resources.GetString("cbTestType.Items6"),
            resources.GetString("cbTestType.Items7"),
            resources.GetString("cbTestType.Items8"),
            resources.GetString("cbTestType.Items9"),
            resources.GetString("cbTestType.Items10"),
            resources.GetString("cbTestType.Items11")});
            resources.ApplyResources(this.cbTestType, "cbTestType");
            this.cbTestType.Name = "cbTestType";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbAlgorithm
            // 
            this.cbAlgorithm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAlgorithm.FormattingEnabled = true;
            this.cbAlgorithm.Items.AddRange(new object[] {
            resources.GetString("cbAlgorithm.Items"),
            resources.GetString("cbAlgorithm.Items1"),
            resources.GetString("cbAlgorithm.Items2")});
            resources.ApplyResources(this.cbAlgorithm, "cbAlgorithm");
            this.cbAlgorithm.Name = "cbAlgorithm";
            this.cbAlgorithm.SelectedIndexChanged += new System.EventHandler(this.cbAlgorithm_SelectedIndexChanged);
            // 
            // gbQuestionTypes
            // 
            this.gbQuestionTypes.Controls.Add(this.cbQOther);
            this.gbQuestionTypes.Controls.Add(this.cbQIrrelevant);
            this.gbQuestionTypes.Controls.Add(this.cbQComparison);
            this.gbQuestionTypes.Controls.Add(this.cbQRelevant);
            resources.ApplyResources(this.gbQuestionTypes, "gbQuestionTypes");
            this.gbQuestionTypes.Name = "gbQuestionTypes";
            this.gbQuestionTypes.TabStop = false;
            // 
            // cbQOther
            // 
            resources.ApplyResources(this.cbQOther, "cbQOther");
            this.cbQOther.Checked = global::ChartViewerNET.Properties.Settings.Default.ScoringForm_OtherQ;
            this.cbQOther.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::ChartViewerNET.Properties.Settings.Default, "ScoringForm_OtherQ", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbQOther.Name = "cbQOther";
            this.cbQOther.UseVisualStyleBackColor = true;
            this.cbQOther.CheckedChanged += new System.EventHandler(this.cbQOther_CheckedChanged);
            // 
            // cbQIrrelevant
            // 
            resources.ApplyResources(this.cbQIrrelevant, "cbQIrrelevant");
            this.cbQIrrelevant.Checked = global::ChartViewerNET.Properties.Settings.Default.ScoringForm_IrrelevantQ;
            this.cbQIrrelevant.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::ChartViewerNET.Properties.Settings.Default, "ScoringForm_IrrelevantQ", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbQIrrelevant.Name = "cbQIrrelevant";
            this.cbQIrrelevant.UseVisualStyleBackColor = true;
            this.cbQIrrelevant.CheckedChanged += new System.EventHandler(this.cbQIrrelevant_CheckedChanged);
            // 
            // cbQComparison
            // 
            resources.ApplyResources(this.cbQComparison, "cbQComparison");
            this.cbQComparison.Checked = global::ChartViewerNET.Properties.Settings.Default.ScoringForm_ComparisonQ;
            this.cbQComparison.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbQComparison.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::ChartViewerNET.Properties.Settings.Default, "ScoringForm_ComparisonQ", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbQComparison.Name = "cbQComparison";
            this.cbQComparison.UseVisualStyleBackColor = true;
            this.cbQComparison.CheckedChanged += new System.EventHandler(this.cbQComparison_CheckedChanged);
            // 
            // cbQRelevant
            // 
            resources.ApplyResources(this.cbQRelevant, "cbQRelevant");
            this.cbQRelevant.Checked = global::ChartViewerNET.Properties.Settings.Default.ScoringForm_RelevantQ;
            this.cbQRelevant.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbQRelevant.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::ChartViewerNET.Properties.Settings.Default, "ScoringForm_RelevantQ", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbQRelevant.Name = "cbQRelevant";
            this.cbQRelevant.UseVisualStyleBackColor = true;
            this.cbQRelevant.CheckedChanged += new System.EventHandler(this.cbQRelevant_CheckedChanged);
            // 
            // gbChartsToScore
            // 
            this.gbChartsToScore.Controls.Add(this.lvChartsToScore);
            resources.ApplyResources(this.gbChartsToScore, "gbChartsToScore");
            this.gbChartsToScore.Name = "gbChartsToScore";
            this.gbChartsToScore.TabStop = false;
            // 
            // lvChartsToScore
            // 
            this.lvChartsToScore.CheckBoxes = true;
            resources.ApplyResources(this.lvChartsToScore, "lvChartsToScore");
            this.lvChartsToScore.Name = "lvChartsToScore";
            this.lvChartsToScore.UseCompatibleStateImageBehavior = false;
            this.lvChartsToScore.View = System.Windows.Forms.View.List;
            // 
            // dgvMain
            // 
            this.dgvMain.AllowUserToAddRows = false;
            this.dgvMain.AllowUserToDeleteRows = false;
            resources.ApplyResources(this.dgvMain, "dgvMain");
            this.dgvMain.BackgroundColor = System.Drawing.Color.White;
            this.dgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMain.ContextMenuStrip = this.dgvContextMenu;
            this.dgvMain.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.dgvMain.GridColor = System.Drawing.Color.Black;
            this.dgvMain.MultiSelect = false;
            this.dgvMain.Name = "dgvMain";
            this.dgvMain.ReadOnly = true;
            this.dgvMain.RowHeadersVisible = false;
            this.dgvMain.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvMain.ShowCellToolTips = false;
            // 
            // dgvContextMenu
            // 
            this.dgvContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.acceptToolStripMenuItem,
            this.acceptEntireQuestionToolStripMenuItem,
            this.acceptEntireChannelToolStripMenuItem,
            this.toolStripSeparator1,
            this.ignoreToolStripMenuItem,
            this.ignoreEntireQuestionToolStripMenuItem,
            this.ignoreEntireChannelToolStripMenuItem,
            this.toolStripSeparator2,
            this.autoPositionToolStripMenuItem,
            this.autoPositionEntireQuestionToolStripMenuItem,
            this.autoPositionEntireChannelToolStripMenuItem,
            this.toolStripSeparator9,
            this.aSSIGNMANUALSCOREToolStripMenuItem});
            this.dgvContextMenu.Name = "dgvContextMenu";
            resources.ApplyResources(this.dgvContextMenu, "dgvContextMenu");
            this.dgvContextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.dgvContextMenu_Opening);
            // 
            // acceptToolStripMenuItem
            // 
            this.acceptToolStripMenuItem.Name = "acceptToolStripMenuItem";
            resources.ApplyResources(this.acceptToolStripMenuItem, "acceptToolStripMenuItem");
            this.acceptToolStripMenuItem.Click += new System.EventHandler(this.acceptToolStripMenuItem_Click);
            // 
            // acceptEntireQuestionToolStripMenuItem
            // 
            this.acceptEntireQuestionToolStripMenuItem.Name = "acceptEntireQuestionToolStripMenuItem";
            resources.ApplyResources(this.acceptEntireQuestionToolStripMenuItem, "acceptEntireQuestionToolStripMenuItem");
            this.acceptEntireQuestionToolStripMenuItem.Click += new System.EventHandler(this.acceptEntireQuestionToolStripMenuItem_Click);
            // 
            // acceptEntireChannelToolStripMenuItem
            // 
            this.acceptEntireChannelToolStripMenuItem.Name = "acceptEntireChannelToolStripMenuItem";
            resources.ApplyResources(this.acceptEntireChannelToolStripMenuItem, "acceptEntireChannelToolStripMenuItem");
            this.acceptEntireChannelToolStripMenuItem.Click += new System.EventHandler(this.acceptEntireChannelToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // ignoreToolStripMenuItem
            // 
            this.ignoreToolStripMenuItem.Name = "ignoreToolStripMenuItem";
            resources.ApplyResources(this.ignoreToolStripMenuItem, "ignoreToolStripMenuItem");
            this.ignoreToolStripMenuItem.Click += new System.EventHandler(this.ignoreToolStripMenuItem_Click);
            // 
            // ignoreEntireQuestionToolStripMenuItem
            // 
            this.ignoreEntireQuestionToolStripMenuItem.Name = "ignoreEntireQuestionToolStripMenuItem";
            resources.ApplyResources(this.ignoreEntireQuestionToolStripMenuItem, "ignoreEntireQuestionToolStripMenuItem");
            this.ignoreEntireQuestionToolStripMenuItem.Click += new System.EventHandler(this.ignoreEntireQuestionToolStripMenuItem_Click);
            // 
            // ignoreEntireChannelToolStripMenuItem
            // 
            this.ignoreEntireChannelToolStripMenuItem.Name = "ignoreEntireChannelToolStripMenuItem";
            resources.ApplyResources(this.ignoreEntireChannelToolStripMenuItem, "ignoreEntireChannelToolStripMenuItem");
            this.ignoreEntireChannelToolStripMenuItem.Click += new System.EventHandler(this.ignoreEntireChannelToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // autoPositionToolStripMenuItem
            // 
            this.autoPositionToolStripMenuItem.Name = "autoPositionToolStripMenuItem";
            resources.ApplyResources(this.autoPositionToolStripMenuItem, "autoPositionToolStripMenuItem");
            this.autoPositionToolStripMenuItem.Click += new System.EventHandler(this.autoPositionToolStripMenuItem_Click);
            // 
            // autoPositionEntireQuestionToolStripMenuItem
            // 
            this.autoPositionEntireQuestionToolStripMenuItem.Name = "autoPositionEntireQuestionToolStripMenuItem";
            resources.ApplyResources(this.autoPositionEntireQuestionToolStripMenuItem, "autoPositionEntireQuestionToolStripMenuItem");
            this.autoPositionEntireQuestionToolStripMenuItem.Click += new System.EventHandler(this.autoPositionEntireQuestionToolStripMenuItem_Click);
            // 
            // autoPositionEntireChannelToolStripMenuItem
            // 
            this.autoPositionEntireChannelToolStripMenuItem.Name = "autoPositionEntireChannelToolStripMenuItem";
            resources.ApplyResources(this.autoPositionEntireChannelToolStripMenuItem, "autoPositionEntireChannelToolStripMenuItem");
            this.autoPositionEntireChannelToolStripMenuItem.Click += new System.EventHandler(this.autoPositionEntireChannelToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // aSSIGNMANUALSCOREToolStripMenuItem
            // 
            this.aSSIGNMANUALSCOREToolStripMenuItem.Name = "aSSIGNMANUALSCOREToolStripMenuItem";
            resources.ApplyResources(this.aSSIGNMANUALSCOREToolStripMenuItem, "aSSIGNMANUALSCOREToolStripMenuItem");
            this.aSSIGNMANUALSCOREToolStripMenuItem.Click += new System.EventHandler(this.aSSIGNMANUALSCOREToolStripMenuItem_Click);
            // 
            // gbCurrentChartButtons
            // 
            resources.ApplyResources(this.gbCurrentChartButtons, "gbCurrentChartButtons");
            this.gbCurrentChartButtons.Controls.Add(this.btnAcceptAll);
            this.gbCurrentChartButtons.Controls.Add(this.btnReset);
            this.gbCurrentChartButtons.Name = "gbCurrentChartButtons";
            this.gbCurrentChartButtons.TabStop = false;
            // 
            // btnAcceptAll
            // 
            resources.ApplyResources(this.btnAcceptAll, "btnAcceptAll");
            this.btnAcceptAll.Name = "btnAcceptAll";
            this.btnAcceptAll.UseVisualStyleBackColor = true;
            this.btnAcceptAll.Click += new System.EventHandler(this.btnAcceptAll_Click);
            // 
            // btnReset
            // 
            resources.ApplyResources(this.btnReset, "btnReset");
            this.btnReset.Name = "btnReset";
            this.btnReset.UseVisualStyleBackColor = true;
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // gbAllChartsButtons
            // 
            resources.ApplyResources(this.gbAllChartsButtons, "gbAllChartsButtons");
            this.gbAllChartsButtons.Controls.Add(this.btnScore);
            this.gbAllChartsButtons.Controls.Add(this.btnAutoscore);
            this.gbAllChartsButtons.Controls.Add(this.btnClearALL);
            this.gbAllChartsButtons.Name = "gbAllChartsButtons";
            this.gbAllChartsButtons.TabStop = false;
            // 
            // btnScore
            // 
            this.btnScore.BackColor = System.Drawing.Color.Red;
            resources.ApplyResources(this.btnScore, "btnScore");
            this.btnScore.ForeColor = System.Drawing.SystemColors.WindowText;
            this.btnScore.Name = "btnScore";
            this.btnScore.UseVisualStyleBackColor = false;
            this.btnScore.Click += new System.EventHandler(this.btnScore_Click);
            // 
            // btnAutoscore
            // 
            resources.ApplyResources(this.btnAutoscore, "btnAutoscore");
            this.btnAutoscore.Name = "btnAutoscore";
            this.btnAutoscore.UseVisualStyleBackColor = true;
            this.btnAutoscore.Click += new System.EventHandler(this.btnAutoscore_Click);
            // 
            // btnClearALL
            // 
            resources.ApplyResources(this.btnClearALL, "btnClearALL");
            this.btnClearALL.Name = "btnClearALL";
            this.btnClearALL.UseVisualStyleBackColor = true;
            this.btnClearALL.Click += new System.EventHandler(this.btnClearALL_Click);
            // 
            // ScoringToolUpdateTimer
            // 
            this.ScoringToolUpdateTimer.Interval = 1000;
            this.ScoringToolUpdateTimer.Tick += new System.EventHandler(this.OnScoringToolUpdateTimer);
            // 
            // ScoringToolRecalculateTimer
            // 
            this.ScoringToolRecalculateTimer.Interval = 1000;
            this.ScoringToolRecalculateTimer.Tick += new System.EventHandler(this.ScoringToolRecalculateTimer_Tick);
            // 
            // ExcursionUpdateTimer
            // 
            this.ExcursionUpdateTimer.Interval = 200;
            this.ExcursionUpdateTimer.Tick += new System.EventHandler(this.OnExcursionUpdateTimer);
            // 
            // btnCenterALL
            // 
            resources.ApplyResources(this.btnCenterALL, "btnCenterALL");
            this.btnCenterALL.Name = "btnCenterALL";
            this.btnCenterALL.UseVisualStyleBackColor = true;
            this.btnCenterALL.Click += new System.EventHandler(this.btnCenterALL_Click);
            // 
            // gazePanel
            // 
            this.gazePanel.Controls.Add(this.label5);
            this.gazePanel.Controls.Add(this.gazeMeter);
            resources.ApplyResources(this.gazePanel, "gazePanel");
            this.gazePanel.Name = "gazePanel";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // gazeMeter
            // 
            resources.ApplyResources(this.gazeMeter, "gazeMeter");
            this.gazeMeter.GazeV = true;
            this.gazeMeter.GazeX = 0.5;
            this.gazeMeter.GazeY = 0.5;
            this.gazeMeter.Name = "gazeMeter";
            this.gazeMeter.ButtonPressed += new System.EventHandler(this.OnGazeButtonPressed);
            // 
            // meterRE2
            // 
            this.meterRE2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterRE2.Caption = "RE2";
            this.meterRE2.Color = System.Drawing.Color.DodgerBlue;
            this.meterRE2.HideShowStampButton = true;
            resources.ApplyResources(this.meterRE2, "meterRE2");
            this.meterRE2.Name = "meterRE2";
            this.meterRE2.Value = 0D;
            // 
            // meterRE1
            // 
            this.meterRE1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterRE1.Caption = "RE1";
            this.meterRE1.Color = System.Drawing.Color.DodgerBlue;
            this.meterRE1.HideShowStampButton = true;
            resources.ApplyResources(this.meterRE1, "meterRE1");
            this.meterRE1.Name = "meterRE1";
            this.meterRE1.Value = 0D;
            // 
            // meterHRV
            // 
            this.meterHRV.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterHRV.Caption = "HRV";
            this.meterHRV.Color = System.Drawing.Color.DarkOrange;
            resources.ApplyResources(this.meterHRV, "meterHRV");
            this.meterHRV.HideShowStampButton = true;
            this.meterHRV.Name = "meterHRV";
            this.meterHRV.Value = 0D;
            // 
            // meterVMR
            // 
            this.meterVMR.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.meterVMR.Caption = "V. R.";
            this.meterVMR.Color = System.Drawing.Color.Red;
            resources.ApplyResources(this.meterVMR, "meterVMR");
            this.meterVMR.HideShowStampButton = true;
            this.meterVMR.Name = "meterVMR";
            this.meterVMR.Value = 0D;
            // 
            // QuestionTabs
            // 
            resources.ApplyResources(this.QuestionTabs, "QuestionTabs");
            this.QuestionTabs.ChartViewerMode = true;
            this.QuestionTabs.CurrentSequenceIndex = 0;
            this.QuestionTabs.Name = "QuestionTabs";
            this.QuestionTabs.TabItemClicked += new System.EventHandler(this.OnSelectedQuestionChanged);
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
            this.singleChartDialog.UpdateFrameRate = 5.142857142857143D;
            this.singleChartDialog.UsePlusMinusForYESNO = false;
            // 
            // ChartViewer
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.gazePanel);
            this.Controls.Add(this.btnCenterALL);
            this.Controls.Add(this.meterRE2);
            this.Controls.Add(this.meterRE1);
            this.Controls.Add(this.gbAllChartsButtons);
            this.Controls.Add(this.gbCurrentChartButtons);
            this.Controls.Add(this.dgvMain);
            this.Controls.Add(this.gbChartsToScore);
            this.Controls.Add(this.gbQuestionTypes);
            this.Controls.Add(this.gbScoringAlgorithm);
            this.Controls.Add(this.btnToolbarRolluup);
            this.Controls.Add(this.meterHRV);
            this.Controls.Add(this.meterVMR);
            this.Controls.Add(this.btnRewind);
            this.Controls.Add(this.btnPlayPause);
            this.Controls.Add(this.tbDataInputMode);
            this.Controls.Add(this.QuestionTabs);
            this.Controls.Add(this.meterTEMP);
            this.Controls.Add(this.meterBPM);
            this.Controls.Add(this.meterO2);
            this.Controls.Add(this.meterBP);
            this.Controls.Add(this.meterEDAKOhms);
            this.Controls.Add(this.tcChartSelect);
            this.Controls.Add(this.MovingButtonPanel);
            this.Controls.Add(this.singleChartDialog);
            this.Controls.Add(this.tsMain);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ChartViewer";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.chartSelectContextMenu.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.cmQuestionTextArea.ResumeLayout(false);
            this.cmMainChart.ResumeLayout(false);
            this.gbScoringAlgorithm.ResumeLayout(false);
            this.gbScoringAlgorithm.PerformLayout();
            this.gbQuestionTypes.ResumeLayout(false);
            this.gbQuestionTypes.PerformLayout();
            this.gbChartsToScore.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).EndInit();
            this.dgvContextMenu.ResumeLayout(false);
            this.gbCurrentChartButtons.ResumeLayout(false);
            this.gbAllChartsButtons.ResumeLayout(false);
            this.gazePanel.ResumeLayout(false);
            this.gazePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
