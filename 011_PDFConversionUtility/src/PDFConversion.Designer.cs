namespace PDFConversionUtility
{
    partial class PDFConversion
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PDFConversion));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conversionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToBeginningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetLIPProcessingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.logViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.inputSessionListToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkpointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.conversionLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.errorLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.programOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRun = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsProgramMode = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.btnBrowseRootFolder = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.UIUpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.fbdRootFolder = new System.Windows.Forms.FolderBrowserDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.nudBatchLimit = new System.Windows.Forms.NumericUpDown();
            this.tbRootPath = new System.Windows.Forms.TextBox();
            this.cbTestMode = new System.Windows.Forms.CheckBox();
            this.singleChartDialog = new ZalriRio.SingleChartDialog();
            this.m_XCeedZip = new AxXceedZipLib.AxXceedZip();
            this.MovingButtonPanel = new ZalriRio.ChartPenPanel();
            this.menuStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBatchLimit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_XCeedZip)).BeginInit();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.conversionToolStripMenuItem,
            this.logViewToolStripMenuItem,
            this.optionsToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(1005, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(92, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // conversionToolStripMenuItem
            // 
            this.conversionToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetToBeginningToolStripMenuItem,
            this.resetLIPProcessingToolStripMenuItem});
            this.conversionToolStripMenuItem.Name = "conversionToolStripMenuItem";
            this.conversionToolStripMenuItem.Size = new System.Drawing.Size(79, 20);
            this.conversionToolStripMenuItem.Text = "Conversion";
            // 
            // resetToBeginningToolStripMenuItem
            // 
            this.resetToBeginningToolStripMenuItem.Name = "resetToBeginningToolStripMenuItem";
            this.resetToBeginningToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.resetToBeginningToolStripMenuItem.Text = "Reset To Beginning";
            this.resetToBeginningToolStripMenuItem.Click += new System.EventHandler(this.resetToBeginningToolStripMenuItem_Click);
            // 
            // resetLIPProcessingToolStripMenuItem
            // 
            this.resetLIPProcessingToolStripMenuItem.Name = "resetLIPProcessingToolStripMenuItem";
            this.resetLIPProcessingToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.resetLIPProcessingToolStripMenuItem.Text = "Reset LIP Processing ";
            this.resetLIPProcessingToolStripMenuItem.Click += new System.EventHandler(this.resetLIPProcessingToolStripMenuItem_Click);
            // 
            // logViewToolStripMenuItem
            // 
            this.logViewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.inputSessionListToolStripMenuItem,
            this.checkpointToolStripMenuItem,
            this.conversionLogToolStripMenuItem,
            this.errorLogToolStripMenuItem});
            this.logViewToolStripMenuItem.Name = "logViewToolStripMenuItem";
            this.logViewToolStripMenuItem.Size = new System.Drawing.Size(72, 20);
            this.logViewToolStripMenuItem.Text = "View Logs";
            // 
            // inputSessionListToolStripMenuItem
            // 
            this.inputSessionListToolStripMenuItem.Name = "inputSessionListToolStripMenuItem";
            this.inputSessionListToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.inputSessionListToolStripMenuItem.Text = "Input Session List";
            this.inputSessionListToolStripMenuItem.Click += new System.EventHandler(this.inputSessionListToolStripMenuItem_Click);
            // 
            // checkpointToolStripMenuItem
            // 
            this.checkpointToolStripMenuItem.Name = "checkpointToolStripMenuItem";
            this.checkpointToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.checkpointToolStripMenuItem.Text = "Checkpoint";
            this.checkpointToolStripMenuItem.Click += new System.EventHandler(this.checkpointToolStripMenuItem_Click);
            // 
            // conversionLogToolStripMenuItem
            // 
            this.conversionLogToolStripMenuItem.Name = "conversionLogToolStripMenuItem";
            this.conversionLogToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.conversionLogToolStripMenuItem.Text = "Conversion Log";
            this.conversionLogToolStripMenuItem.Click += new System.EventHandler(this.conversionLogToolStripMenuItem_Click);
            // 
            // errorLogToolStripMenuItem
            // 
            this.errorLogToolStripMenuItem.Name = "errorLogToolStripMenuItem";
            this.errorLogToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.errorLogToolStripMenuItem.Text = "Error Log";
            this.errorLogToolStripMenuItem.Click += new System.EventHandler(this.errorLogToolStripMenuItem_Click);
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.programOptionsToolStripMenuItem});
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(61, 20);
            this.optionsToolStripMenuItem.Text = "Options";
            // 
            // programOptionsToolStripMenuItem
            // 
            this.programOptionsToolStripMenuItem.Name = "programOptionsToolStripMenuItem";
            this.programOptionsToolStripMenuItem.Size = new System.Drawing.Size(165, 22);
            this.programOptionsToolStripMenuItem.Text = "Program Options";
            this.programOptionsToolStripMenuItem.Click += new System.EventHandler(this.programOptionsToolStripMenuItem_Click);
            // 
            // btnRun
            // 
            this.btnRun.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRun.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRun.Location = new System.Drawing.Point(877, 409);
            this.btnRun.Name = "btnRun";
            this.btnRun.Size = new System.Drawing.Size(116, 53);
            this.btnRun.TabIndex = 1;
            this.btnRun.Text = "Run";
            this.btnRun.UseVisualStyleBackColor = true;
            this.btnRun.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // btnStop
            // 
            this.btnStop.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStop.Enabled = false;
            this.btnStop.Font = new System.Drawing.Font("Microsoft Sans Serif", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnStop.Location = new System.Drawing.Point(877, 486);
            this.btnStop.Name = "btnStop";
            this.btnStop.Size = new System.Drawing.Size(116, 53);
            this.btnStop.TabIndex = 2;
            this.btnStop.Text = "Stop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsProgramMode,
            this.toolStripStatusLabel1,
            this.tsStatus,
            this.tsProgress});
            this.statusStrip1.Location = new System.Drawing.Point(0, 556);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1005, 22);
            this.statusStrip1.TabIndex = 4;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // tsProgramMode
            // 
            this.tsProgramMode.Name = "tsProgramMode";
            this.tsProgramMode.Size = new System.Drawing.Size(51, 17);
            this.tsProgramMode.Text = "Stopped";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(127, 17);
            this.toolStripStatusLabel1.Text = "                                        ";
            // 
            // tsStatus
            // 
            this.tsStatus.Name = "tsStatus";
            this.tsStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // tsProgress
            // 
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(100, 16);
            this.tsProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.tsProgress.Visible = false;
            // 
            // btnBrowseRootFolder
            // 
            this.btnBrowseRootFolder.Location = new System.Drawing.Point(549, 68);
            this.btnBrowseRootFolder.Name = "btnBrowseRootFolder";
            this.btnBrowseRootFolder.Size = new System.Drawing.Size(75, 23);
            this.btnBrowseRootFolder.TabIndex = 6;
            this.btnBrowseRootFolder.Text = "Browse";
            this.btnBrowseRootFolder.UseVisualStyleBackColor = true;
            this.btnBrowseRootFolder.Click += new System.EventHandler(this.btnBrowseRootFolder_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 26);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(93, 13);
            this.label1.TabIndex = 7;
            this.label1.Text = "Start (Root) Folder";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(125, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(31, 13);
            this.label2.TabIndex = 9;
            this.label2.Text = "Limit:";
            // 
            // UIUpdateTimer
            // 
            this.UIUpdateTimer.Enabled = true;
            this.UIUpdateTimer.Tick += new System.EventHandler(this.OnUIUpdate);
            // 
            // fbdRootFolder
            // 
            this.fbdRootFolder.Description = "Specify The Root Folder";
            this.fbdRootFolder.RootFolder = System.Environment.SpecialFolder.MyComputer;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.btnTest);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.nudBatchLimit);
            this.groupBox1.Controls.Add(this.tbRootPath);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.btnBrowseRootFolder);
            this.groupBox1.Controls.Add(this.cbTestMode);
            this.groupBox1.Location = new System.Drawing.Point(223, 404);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(648, 135);
            this.groupBox1.TabIndex = 11;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Program Settings";
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(598, 13);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(26, 23);
            this.btnTest.TabIndex = 11;
            this.btnTest.Text = "X";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // nudBatchLimit
            // 
            this.nudBatchLimit.DataBindings.Add(new System.Windows.Forms.Binding("Value", global::PDFConversionUtility.Properties.Settings.Default, "BatchLimit", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.nudBatchLimit.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nudBatchLimit.Location = new System.Drawing.Point(162, 91);
            this.nudBatchLimit.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.nudBatchLimit.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudBatchLimit.Name = "nudBatchLimit";
            this.nudBatchLimit.Size = new System.Drawing.Size(89, 20);
            this.nudBatchLimit.TabIndex = 10;
            this.nudBatchLimit.Value = global::PDFConversionUtility.Properties.Settings.Default.BatchLimit;
            // 
            // tbRootPath
            // 
            this.tbRootPath.DataBindings.Add(new System.Windows.Forms.Binding("Text", global::PDFConversionUtility.Properties.Settings.Default, "RootFolder", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.tbRootPath.Location = new System.Drawing.Point(18, 42);
            this.tbRootPath.Name = "tbRootPath";
            this.tbRootPath.ReadOnly = true;
            this.tbRootPath.Size = new System.Drawing.Size(606, 20);
            this.tbRootPath.TabIndex = 5;
            this.tbRootPath.Text = global::PDFConversionUtility.Properties.Settings.Default.RootFolder;
            // 
            // cbTestMode
            // 
            this.cbTestMode.AutoSize = true;
            this.cbTestMode.Checked = global::PDFConversionUtility.Properties.Settings.Default.TestMode;
            this.cbTestMode.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "TestMode", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbTestMode.Location = new System.Drawing.Point(18, 92);
            this.cbTestMode.Name = "cbTestMode";
            this.cbTestMode.Size = new System.Drawing.Size(77, 17);
            this.cbTestMode.TabIndex = 8;
            this.cbTestMode.Text = "Test Mode";
            this.cbTestMode.UseVisualStyleBackColor = true;
            // 
            // singleChartDialog
            // 
            this.singleChartDialog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.singleChartDialog.GridLinesVisible = true;
            this.singleChartDialog.GridSpacingX = 1D;
            this.singleChartDialog.GridSpacingY = 1D;
            this.singleChartDialog.Location = new System.Drawing.Point(14, 36);
            this.singleChartDialog.MainDataCursorVisible = true;
            this.singleChartDialog.Name = "singleChartDialog";
            this.singleChartDialog.Size = new System.Drawing.Size(873, 362);
            this.singleChartDialog.SolidGridLines = false;
            this.singleChartDialog.TabIndex = 12;
            this.singleChartDialog.UsePlusMinusForYESNO = false;
            // 
            // m_XCeedZip
            // 
            this.m_XCeedZip.Enabled = true;
            this.m_XCeedZip.Location = new System.Drawing.Point(12, 27);
            this.m_XCeedZip.Name = "m_XCeedZip";
            this.m_XCeedZip.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("m_XCeedZip.OcxState")));
            this.m_XCeedZip.Size = new System.Drawing.Size(32, 32);
            this.m_XCeedZip.TabIndex = 13;
            this.m_XCeedZip.InsertDisk += new AxXceedZipLib._IXceedZipEvents_InsertDiskEventHandler(this.OnInsertDisk);
            this.m_XCeedZip.UnzipPreprocessingFile += new AxXceedZipLib._IXceedZipEvents_UnzipPreprocessingFileEventHandler(this.OnUnzipPreprocessingFile);
            this.m_XCeedZip.GlobalStatus += new AxXceedZipLib._IXceedZipEvents_GlobalStatusEventHandler(this.OnUnzipGlobalStatus);
            this.m_XCeedZip.ProcessCompleted += new AxXceedZipLib._IXceedZipEvents_ProcessCompletedEventHandler(this.OnZipProcessCompleted);
            // 
            // MovingButtonPanel
            // 
            this.MovingButtonPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MovingButtonPanel.Location = new System.Drawing.Point(890, 36);
            this.MovingButtonPanel.Name = "MovingButtonPanel";
            this.MovingButtonPanel.Size = new System.Drawing.Size(103, 362);
            this.MovingButtonPanel.TabIndex = 14;
            // 
            // PDFConversion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1005, 578);
            this.Controls.Add(this.MovingButtonPanel);
            this.Controls.Add(this.m_XCeedZip);
            this.Controls.Add(this.singleChartDialog);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.btnStop);
            this.Controls.Add(this.btnRun);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "PDFConversion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "PDF Conversion Utility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudBatchLimit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_XCeedZip)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.Button btnRun;
        private System.Windows.Forms.Button btnStop;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsProgramMode;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.TextBox tbRootPath;
        private System.Windows.Forms.Button btnBrowseRootFolder;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox cbTestMode;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown nudBatchLimit;
        private System.Windows.Forms.Timer UIUpdateTimer;
        private System.Windows.Forms.FolderBrowserDialog fbdRootFolder;
        private System.Windows.Forms.GroupBox groupBox1;
        private ZalriRio.SingleChartDialog singleChartDialog;
        private System.Windows.Forms.ToolStripMenuItem conversionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToBeginningToolStripMenuItem;
        private AxXceedZipLib.AxXceedZip m_XCeedZip;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.ToolStripMenuItem logViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem inputSessionListToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkpointToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem conversionLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripMenuItem errorLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetLIPProcessingToolStripMenuItem;
        private ZalriRio.ChartPenPanel MovingButtonPanel;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem programOptionsToolStripMenuItem;
    }
}
