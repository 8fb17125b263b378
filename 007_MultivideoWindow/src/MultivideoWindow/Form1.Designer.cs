namespace MultivideoWindow
{
   partial class Form1
   {
      private System.ComponentModel.IContainer components = null;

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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
         this.statusStrip = new System.Windows.Forms.StatusStrip();
         this.toolStripStatusLabel6 = new System.Windows.Forms.ToolStripStatusLabel();
         this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
         this.statusMode = new System.Windows.Forms.ToolStripStatusLabel();
         this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
         this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
         this.audioDeviceStatus = new System.Windows.Forms.ToolStripStatusLabel();
         this.toolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
         this.toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
         this.txtSnapshotsTaken = new System.Windows.Forms.ToolStripStatusLabel();
         this.menuStrip = new System.Windows.Forms.MenuStrip();
         this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.modeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.videoSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.normalModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.audioDictationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.snapshotToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.recordToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.annotationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.pauseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         this.imageListVideoRecord = new System.Windows.Forms.ImageList(this.components);
         this.frameTimer = new System.Windows.Forms.Timer(this.components);
         this.timerDelayedStart = new System.Windows.Forms.Timer(this.components);
         this.timerSnapShot = new System.Windows.Forms.Timer(this.components);
         this.imageListAudioRecord = new System.Windows.Forms.ImageList(this.components);
         this.pbAudioMode = new System.Windows.Forms.PictureBox();
         this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
         this.toolStripMenuCameraOptions = new System.Windows.Forms.ToolStripMenuItem();
         this.timerSubliminal = new System.Windows.Forms.Timer(this.components);
         this.timerRecordingIcon = new System.Windows.Forms.Timer(this.components);
         this.audioLevelTimer = new System.Windows.Forms.Timer(this.components);
         this.videoInput = new VideoInputDLL.VideoInput();
         this.videoControl3 = new VideoInputDLL.VideoControl();
         this.videoControl2 = new VideoInputDLL.VideoControl();
         this.videoControl1 = new VideoInputDLL.VideoControl();
         this.statusStrip.SuspendLayout();
         this.menuStrip.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pbAudioMode)).BeginInit();
         this.contextMenuStrip1.SuspendLayout();
         this.SuspendLayout();
         // 
         // statusStrip
         // 
         this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel6,
            this.toolStripStatusLabel1,
            this.statusMode,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.audioDeviceStatus,
            this.toolStripStatusLabel4,
            this.toolStripStatusLabel5,
            this.txtSnapshotsTaken});
         resources.ApplyResources(this.statusStrip, "statusStrip");
         this.statusStrip.Name = "statusStrip";
         // 
         // toolStripStatusLabel6
         // 
         this.toolStripStatusLabel6.Name = "toolStripStatusLabel6";
         resources.ApplyResources(this.toolStripStatusLabel6, "toolStripStatusLabel6");
         // 
         // toolStripStatusLabel1
         // 
         this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
         resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
         // 
         // statusMode
         // 
         this.statusMode.Name = "statusMode";
         resources.ApplyResources(this.statusMode, "statusMode");
         // 
         // toolStripStatusLabel2
         // 
         resources.ApplyResources(this.toolStripStatusLabel2, "toolStripStatusLabel2");
         this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
         // 
         // toolStripStatusLabel3
         // 
         this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
         resources.ApplyResources(this.toolStripStatusLabel3, "toolStripStatusLabel3");
         // 
         // audioDeviceStatus
         // 
         this.audioDeviceStatus.Name = "audioDeviceStatus";
         resources.ApplyResources(this.audioDeviceStatus, "audioDeviceStatus");
         // 
         // toolStripStatusLabel4
         // 
         resources.ApplyResources(this.toolStripStatusLabel4, "toolStripStatusLabel4");
         this.toolStripStatusLabel4.Name = "toolStripStatusLabel4";
         // 
         // toolStripStatusLabel5
         // 
         this.toolStripStatusLabel5.Name = "toolStripStatusLabel5";
         resources.ApplyResources(this.toolStripStatusLabel5, "toolStripStatusLabel5");
         // 
         // txtSnapshotsTaken
         // 
         this.txtSnapshotsTaken.Name = "txtSnapshotsTaken";
         resources.ApplyResources(this.txtSnapshotsTaken, "txtSnapshotsTaken");
         // 
         // menuStrip
         // 
         resources.ApplyResources(this.menuStrip, "menuStrip");
         this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.toolsToolStripMenuItem,
            this.modeToolStripMenuItem,
            this.snapshotToolStripMenuItem,
            this.recordToolStripMenuItem,
            this.annotationToolStripMenuItem,
            this.pauseToolStripMenuItem});
         this.menuStrip.Name = "menuStrip";
         // 
         // fileToolStripMenuItem
         // 
         this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exitToolStripMenuItem});
         this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
         resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
         // 
         // exitToolStripMenuItem
         // 
         this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
         resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
         this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
         // 
         // toolsToolStripMenuItem
         // 
         this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
         this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
         resources.ApplyResources(this.toolsToolStripMenuItem, "toolsToolStripMenuItem");
         // 
         // optionsToolStripMenuItem
         // 
         this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
         resources.ApplyResources(this.optionsToolStripMenuItem, "optionsToolStripMenuItem");
         this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
         // 
         // modeToolStripMenuItem
         // 
         this.modeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.videoSetupToolStripMenuItem,
            this.normalModeToolStripMenuItem,
            this.audioDictationToolStripMenuItem});
         this.modeToolStripMenuItem.Name = "modeToolStripMenuItem";
         resources.ApplyResources(this.modeToolStripMenuItem, "modeToolStripMenuItem");
         // 
         // videoSetupToolStripMenuItem
         // 
         resources.ApplyResources(this.videoSetupToolStripMenuItem, "videoSetupToolStripMenuItem");
         this.videoSetupToolStripMenuItem.Name = "videoSetupToolStripMenuItem";
         this.videoSetupToolStripMenuItem.Click += new System.EventHandler(this.videoSetupToolStripMenuItem_Click);
         // 
         // normalModeToolStripMenuItem
         // 
         this.normalModeToolStripMenuItem.Name = "normalModeToolStripMenuItem";
         resources.ApplyResources(this.normalModeToolStripMenuItem, "normalModeToolStripMenuItem");
         this.normalModeToolStripMenuItem.Click += new System.EventHandler(this.normalModeToolStripMenuItem_Click);
         // 
         // audioDictationToolStripMenuItem
         // 
         this.audioDictationToolStripMenuItem.Name = "audioDictationToolStripMenuItem";
         resources.ApplyResources(this.audioDictationToolStripMenuItem, "audioDictationToolStripMenuItem");
         this.audioDictationToolStripMenuItem.Click += new System.EventHandler(this.audioDictationToolStripMenuItem_Click);
         // 
         // snapshotToolStripMenuItem
         // 
         this.snapshotToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this.snapshotToolStripMenuItem.Image = global::MultivideoWindow.Properties.Resources.camera2_32x32;
         resources.ApplyResources(this.snapshotToolStripMenuItem, "snapshotToolStripMenuItem");
         this.snapshotToolStripMenuItem.Name = "snapshotToolStripMenuItem";
         this.snapshotToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
         this.snapshotToolStripMenuItem.Click += new System.EventHandler(this.snapshotToolStripMenuItem_Click);
         // 
         // recordToolStripMenuItem
         // 
         this.recordToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this.recordToolStripMenuItem.Image = global::MultivideoWindow.Properties.Resources.Record_Video_32x32;
         resources.ApplyResources(this.recordToolStripMenuItem, "recordToolStripMenuItem");
         this.recordToolStripMenuItem.Name = "recordToolStripMenuItem";
         this.recordToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
         this.recordToolStripMenuItem.Click += new System.EventHandler(this.recordToolStripMenuItem_Click);
         // 
         // annotationToolStripMenuItem
         // 
         this.annotationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem});
         this.annotationToolStripMenuItem.Name = "annotationToolStripMenuItem";
         resources.ApplyResources(this.annotationToolStripMenuItem, "annotationToolStripMenuItem");
         // 
         // addToolStripMenuItem
         // 
         this.addToolStripMenuItem.Name = "addToolStripMenuItem";
         resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
         this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
         // 
         // pauseToolStripMenuItem
         // 
         this.pauseToolStripMenuItem.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this.pauseToolStripMenuItem.Image = global::MultivideoWindow.Properties.Resources.Pause_32x32;
         resources.ApplyResources(this.pauseToolStripMenuItem, "pauseToolStripMenuItem");
         this.pauseToolStripMenuItem.Name = "pauseToolStripMenuItem";
         this.pauseToolStripMenuItem.Padding = new System.Windows.Forms.Padding(0);
         this.pauseToolStripMenuItem.Click += new System.EventHandler(this.pauseToolStripMenuItem_Click);
         // 
         // imageListVideoRecord
         // 
         this.imageListVideoRecord.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListVideoRecord.ImageStream")));
         this.imageListVideoRecord.TransparentColor = System.Drawing.Color.Transparent;
         this.imageListVideoRecord.Images.SetKeyName(0, "small-Record Video.png");
         this.imageListVideoRecord.Images.SetKeyName(1, "Symbol-Stop-small.png");
         // 
         // frameTimer
         // 
         this.frameTimer.Tick += new System.EventHandler(this.frameTimer_Tick);
         // 
         // timerDelayedStart
         // 
         this.timerDelayedStart.Interval = 2000;
         this.timerDelayedStart.Tick += new System.EventHandler(this.timerDelayedStart_Tick);
         // 
         // timerSnapShot
         // 
         this.timerSnapShot.Interval = 300;
         this.timerSnapShot.Tick += new System.EventHandler(this.timerSnapShot_Tick);
         // 
         // imageListAudioRecord
         // 
         this.imageListAudioRecord.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListAudioRecord.ImageStream")));
         this.imageListAudioRecord.TransparentColor = System.Drawing.Color.Transparent;
         this.imageListAudioRecord.Images.SetKeyName(0, "micro-small.png");
         this.imageListAudioRecord.Images.SetKeyName(1, "Symbol-Stop-small.png");
         // 
         // pbAudioMode
         // 
         resources.ApplyResources(this.pbAudioMode, "pbAudioMode");
         this.pbAudioMode.Name = "pbAudioMode";
         this.pbAudioMode.TabStop = false;
         // 
         // contextMenuStrip1
         // 
         this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuCameraOptions});
         this.contextMenuStrip1.Name = "contextMenuStrip1";
         resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
         // 
         // toolStripMenuCameraOptions
         // 
         this.toolStripMenuCameraOptions.Name = "toolStripMenuCameraOptions";
         resources.ApplyResources(this.toolStripMenuCameraOptions, "toolStripMenuCameraOptions");
         this.toolStripMenuCameraOptions.Click += new System.EventHandler(this.toolStripMenuCameraOptions_Click);
         // 
         // timerSubliminal
         // 
         this.timerSubliminal.Tick += new System.EventHandler(this.timerSubliminal_Tick);
         // 
         // timerRecordingIcon
         // 
         this.timerRecordingIcon.Tick += new System.EventHandler(this.timerRecordingIcon_Tick);
         // 
         // audioLevelTimer
         // 
         this.audioLevelTimer.Enabled = true;
         this.audioLevelTimer.Interval = 50;
         this.audioLevelTimer.Tick += new System.EventHandler(this.OnAudioLevelTimer);
         // 
         // videoInput
         // 
         this.videoInput.Annotation = "";
         this.videoInput.AnnotationColor = System.Drawing.Color.LightGreen;
         this.videoInput.AudioID = -1;
         this.videoInput.CameraID = -1;
         this.videoInput.Caption = "";
         this.videoInput.CaptionColor = System.Drawing.Color.LightGreen;
         this.videoInput.DateTimeColor = System.Drawing.Color.LightGreen;
         this.videoInput.DisplayMode = VideoInputDLL.displayModes.Normal;
         this.videoInput.Flip = true;
         this.videoInput.IdealFrameRate = -1;
         resources.ApplyResources(this.videoInput, "videoInput");
         this.videoInput.Name = "videoInput";
         this.videoInput.NoVideoMessage = "NO VIDEO";
         this.videoInput.ShowAnnotation = true;
         this.videoInput.ShowDateTime = true;
         this.videoInput.ShowVideoCaption = true;
         // 
         // videoControl3
         // 
         this.videoControl3.Annotation = "This is the annotation...";
         this.videoControl3.AnnotationsEnabled = true;
         this.videoControl3.AudioID = 0;
         this.videoControl3.AudioName = "";
         this.videoControl3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.videoControl3.CameraID = 0;
         this.videoControl3.Caption = "Title";
         this.videoControl3.CaptureFile = "";
         this.videoControl3.FlipVertical = true;
         this.videoControl3.FPS = 0;
         resources.ApplyResources(this.videoControl3, "videoControl3");
         this.videoControl3.Name = "videoControl3";
         this.videoControl3.PreviewOnly = false;
         this.videoControl3.SnapshotCount = 0;
         this.videoControl3.SnapshotFolder = "";
         this.videoControl3.SnapshotPrefix = null;
         this.videoControl3.TargetHeight = 0;
         this.videoControl3.TargetWidth = 0;
         this.videoControl3.TimeStampEnabled = true;
         this.videoControl3.VideoName = "Off";
         this.videoControl3.VideoQuality = 0;
         this.videoControl3.ZoomMode = false;
         this.videoControl3.ZoomEvent += new VideoInputDLL.VideoControl.ZoomEventHandler(this.videoControl3_ZoomEvent);
         // 
         // videoControl2
         // 
         this.videoControl2.Annotation = "This is the annotation...";
         this.videoControl2.AnnotationsEnabled = true;
         this.videoControl2.AudioID = 0;
         this.videoControl2.AudioName = "";
         this.videoControl2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.videoControl2.CameraID = 0;
         this.videoControl2.Caption = "Title";
         this.videoControl2.CaptureFile = "";
         this.videoControl2.FlipVertical = true;
         this.videoControl2.FPS = 0;
         resources.ApplyResources(this.videoControl2, "videoControl2");
         this.videoControl2.Name = "videoControl2";
         this.videoControl2.PreviewOnly = false;
         this.videoControl2.SnapshotCount = 0;
         this.videoControl2.SnapshotFolder = "";
         this.videoControl2.SnapshotPrefix = null;
         this.videoControl2.TargetHeight = 0;
         this.videoControl2.TargetWidth = 0;
         this.videoControl2.TimeStampEnabled = true;
         this.videoControl2.VideoName = "Off";
         this.videoControl2.VideoQuality = 0;
         this.videoControl2.ZoomMode = false;
         this.videoControl2.ZoomEvent += new VideoInputDLL.VideoControl.ZoomEventHandler(this.videoControl2_ZoomEvent);
         // 
         // videoControl1
         // 
         this.videoControl1.Annotation = "This is the annotation...";
         this.videoControl1.AnnotationsEnabled = true;
         this.videoControl1.AudioID = 0;
         this.videoControl1.AudioName = "";
         this.videoControl1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.videoControl1.CameraID = 0;
         this.videoControl1.Caption = "Title";
         this.videoControl1.CaptureFile = "";
         this.videoControl1.FlipVertical = true;
         this.videoControl1.FPS = 0;
         resources.ApplyResources(this.videoControl1, "videoControl1");
         this.videoControl1.Name = "videoControl1";
         this.videoControl1.PreviewOnly = false;
         this.videoControl1.SnapshotCount = 0;
         this.videoControl1.SnapshotFolder = "";
         this.videoControl1.SnapshotPrefix = null;
         this.videoControl1.TargetHeight = 0;
         this.videoControl1.TargetWidth = 0;
         this.videoControl1.TimeStampEnabled = true;
         this.videoControl1.VideoName = "Off";
         this.videoControl1.VideoQuality = 0;
         this.videoControl1.ZoomMode = false;
         this.videoControl1.ZoomEvent += new VideoInputDLL.VideoControl.ZoomEventHandler(this.videoControl1_ZoomEvent);
         // 
         // Form1
         // 
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
         resources.ApplyResources(this, "$this");
         this.Controls.Add(this.videoInput);
         this.Controls.Add(this.pbAudioMode);
         this.Controls.Add(this.videoControl3);
         this.Controls.Add(this.videoControl2);
         this.Controls.Add(this.videoControl1);
         this.Controls.Add(this.statusStrip);
         this.Controls.Add(this.menuStrip);
         this.DoubleBuffered = true;
         this.MainMenuStrip = this.menuStrip;
         this.Name = "Form1";
         this.TopMost = true;
         this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
         this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseMove);
         this.statusStrip.ResumeLayout(false);
         this.statusStrip.PerformLayout();
         this.menuStrip.ResumeLayout(false);
         this.menuStrip.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.pbAudioMode)).EndInit();
         this.contextMenuStrip1.ResumeLayout(false);
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.StatusStrip statusStrip;
      private System.Windows.Forms.MenuStrip menuStrip;
      private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
      private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
      private System.Windows.Forms.ToolStripStatusLabel statusMode;
      private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
      private System.Windows.Forms.ToolStripStatusLabel audioDeviceStatus;
      private VideoInputDLL.VideoControl videoControl2;
      private VideoInputDLL.VideoControl videoControl3;
      private System.Windows.Forms.ToolStripMenuItem modeToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem videoSetupToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem normalModeToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem audioDictationToolStripMenuItem;
      private System.Windows.Forms.Timer frameTimer;
      private System.Windows.Forms.Timer timerDelayedStart;
      private VideoInputDLL.VideoInput videoInput;
      private System.Windows.Forms.Timer timerSnapShot;
      private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel4;
      private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel5;
      private System.Windows.Forms.ToolStripStatusLabel txtSnapshotsTaken;
      private VideoInputDLL.VideoControl videoControl1;
      private System.Windows.Forms.ImageList imageListVideoRecord;
      private System.Windows.Forms.ImageList imageListAudioRecord;
      private System.Windows.Forms.PictureBox pbAudioMode;
      private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
      private System.Windows.Forms.ToolStripMenuItem recordToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem snapshotToolStripMenuItem;
      private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
      private System.Windows.Forms.ToolStripMenuItem toolStripMenuCameraOptions;
      private System.Windows.Forms.Timer timerSubliminal;
      private System.Windows.Forms.Timer timerRecordingIcon;
      private System.Windows.Forms.ToolStripMenuItem annotationToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem addToolStripMenuItem;
      private System.Windows.Forms.ToolStripMenuItem pauseToolStripMenuItem;
      private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel6;
      private System.Windows.Forms.Timer audioLevelTimer;
   }
}
