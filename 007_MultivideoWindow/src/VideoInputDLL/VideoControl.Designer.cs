using MLRuntime;
namespace VideoInputDLL
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;

    /*---------------------------------------------------------------------------*/
    partial class VideoControl : UserControl
    {
        public delegate void ZoomEventHandler(object sender, ZoomEventArgs e);
        public event ZoomEventHandler ZoomEvent;

        protected virtual void OnZoom(ZoomEventArgs e)
        {

            if (ZoomEvent != null)
            {
                ZoomEvent(this, e);
            }
        }
        private ZoomEventArgs zEventArgs;

        /*---------------------------------------------------------------------------*/
        public VideoControl()
        {
            zEventArgs = new ZoomEventArgs();

            _zoomMode = false;
            _selectedCamera = 0;
            _selectedAudio  = 0;
            _captureFile = "";

            _snapshotFolder = "";

            InitializeComponent();

            ContextMenuStrip = contextMenuStrip1;

            MLRuntime.MLRuntime.LanguageChanged += ml_UpdateControls;
            this.Disposed += VideoControl_Disposed;


        }

        /*---------------------------------------------------------------------------*/
        public void Initialize()
        {
            videoInput.Initialize();
            txtMode.Text = MultiLang.ml.ml_string(5, "Off");
            txtVideoSource.Text = MultiLang.ml.ml_string(5, "Off");
            txtAudioSource.Text = MultiLang.ml.ml_string(5, "Off");

            _selectedCamera = 0;
            _selectedAudio = 0;

            _TargetWidth = 640;
            _TargetHeight = 480;

            SnapshotCount = 0;

            DateTime local = DateTime.Now.ToLocalTime();
            SnapshotPrefix = local.Year.ToString() + "_" + local.Month.ToString() + "_" + local.Day.ToString() + "__" +
                local.Hour.ToString() + "-" + local.Minute.ToString() + "-" + local.Second.ToString() + "_";

            VideoQuality = 1;
        }
        /*---------------------------------------------------------------------------*/
        public int GetAudioAmplitude()
        {
            if (videoInput != null)
            {
                return videoInput.GetAudioAmplitude();
            }

            return -1;
        }
        public int VolumePeakL { get { return videoInput.VolumePeakL; } }
        public int VolumePeakR { get { return videoInput.VolumePeakR; } }
        public int VolumeAvgL { get { return videoInput.VolumeAvgL; } }
        public int VolumeAvgR { get { return videoInput.VolumeAvgR; } }
        /*---------------------------------------------------------------------------*/
        public void Shutdown()
        {
            if (videoInput != null)
            {
                videoInput.Shutdown();
            }
        }
        /*---------------------------------------------------------------------------*/
        #region Access routines.
        public string Caption
        {
            set { videoInput.Caption = value; }
            get { return videoInput.Caption; }
        }
        private int _videoQuality;
        public int VideoQuality
        {
            set { _videoQuality = value; }
            get { return _videoQuality; }
        }

        //----

        private string _snapshotFolder;
        public string SnapshotFolder
        {
            get { return _snapshotFolder; }
            set { _snapshotFolder = value; }
        }
        private string _snapshotPrefix;
        public string SnapshotPrefix
        {
            get { return _snapshotPrefix; }
            set { _snapshotPrefix = value; }
        }
        private int _snapshotCount;
        public int SnapshotCount
        {
            get { return _snapshotCount; }
            set { _snapshotCount = value; }
        }

        public void DoLayout()
        {
            int iTop_Offset = btnZoom.Bottom + 2;
            int iBottom_Offset = (this.ClientRectangle.Bottom - btnPlayback.Top) + 2;

            videoInput.Top = iTop_Offset;
            videoInput.Left = 0;
            videoInput.Width = this.ClientRectangle.Width;
            videoInput.Height = (this.ClientRectangle.Height - iTop_Offset) - iBottom_Offset;
        }

        private bool _previewOnly;
        public bool PreviewOnly
        {
            set 
            { 
                _previewOnly = value;

                if (_previewOnly)
                {
                    btnCapture.Hide();
                    btnPlayback.Hide();
                    label2.Hide();
                    label3.Hide();
                    label4.Hide();
                    txtAudioSource.Hide();
                    return;
                }

                btnCapture.Show();
                btnPlayback.Show();
                label2.Show();
                label3.Show();
                label4.Show();
                txtAudioSource.Show();
           }
            
            get { return _previewOnly; }
        }

        private int _FPS;
        public int FPS
        {
            set { _FPS = value; }
            get { return _FPS; }
        }

        public bool FlipVertical
        {
            set { videoInput.Flip = value; }
            get { return videoInput.Flip; }
        }

        private int _TargetWidth;
        public int TargetWidth
        {
            set { _TargetWidth = value; }
            get { return _TargetWidth; }
        }

        private int _TargetHeight;
        public int TargetHeight
        {
            set { _TargetHeight = value; }
            get { return _TargetHeight; }
        }

        public bool TimeStampEnabled
        {
            set { videoInput.ShowDateTime = value; }
            get { return videoInput.ShowDateTime; }
        }

        public bool AnnotationsEnabled
        {
            set { videoInput.ShowAnnotation = value; }
            get { return videoInput.ShowAnnotation; }
        }

        public string Annotation
        {
            set { videoInput.Annotation = value; }
            get { return videoInput.Annotation; }
        }

        public bool ActiveVideo
        {
            get { return this.videoInput.ActiveVideo; }
        }
        //-----------------------------------------------
        public void StartPreview()
        {
            if (ActiveVideo)
            {
                // Allready running
                return;
            }

            videoInput.CameraID = _selectedCamera - 1;

            if (videoInput.CameraID >= 0)
            {
                txtMode.Text = MultiLang.ml.ml_string(57, "Preview");
                txtMode.Update();

                videoInput.IdealFrameRate = _FPS;

                videoInput.StartPreview(TargetWidth, TargetHeight);
                btnPreview.BackColor = System.Drawing.Color.Green;
                btnPreview.ImageIndex = 1;
            }
        }

        public Bitmap VideoFrame
        {
            get { return videoInput.VideoFrame; }
        }

        #endregion

        /*---------------------------------------------------------------------------*/
        private void VideoControl_Resize(object sender, EventArgs e)
        {
            DoLayout();
        }

        private bool _zoomMode;
        public bool ZoomMode
        {
            get { return _zoomMode; }
            set
            {
                _zoomMode = value;
                if (_zoomMode)
                {
                    btnZoom.ImageIndex = 1; // Zoom-out
                }
                else
                {
                    btnZoom.ImageIndex = 0; // Zoom-in
                }
            }
        }

        private void btnZoom_Click(object sender, EventArgs e)
        {
            if (ZoomMode)
            {
                ZoomMode = false;
            }
            else
            {
                ZoomMode = true;
            }

            zEventArgs.ZoomMode = ZoomMode;
            OnZoom(zEventArgs);
        }

        private void cameraSetupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (videoInput.CameraID >= 0)
            {
                videoInput.ShowSettingsWindow();
            }
            else MessageBox.Show(MultiLang.ml.ml_string(124, "No Video Source Selected"));
        }

        public void ShowSettingsWindow()
        {
            if (videoInput.CameraID >= 0)
            {
                videoInput.ShowSettingsWindow();
            }
            else MessageBox.Show(MultiLang.ml.ml_string(124, "No Video Source Selected"));
        }

        public int GetCameraCount()
        {
            return videoInput.VideoDeviceCount;
        }

        public int GetAudioCount()
        {
            return videoInput.AudioDeviceCount;
        }
        public string GetCameraName(int ID)
        {
            return videoInput.GetCameraName(ID);
        }
        public string GetAudioName(int ID)
        {
            return videoInput.GetAudioName(ID);
        }

        private int _selectedCamera;
        public int CameraID
        {
            get { return _selectedCamera; }
            set { _selectedCamera = value; }
        }
        /*---------------------------------------------------------------*/

        public string AudioName
        {
            get { return txtAudioSource.Text; }
            set { txtAudioSource.Text = value; }
        }
        public string VideoName
        {
            get { return txtVideoSource.Text; }
            set { txtVideoSource.Text = value; }
        }

        private int _selectedAudio;
        public int AudioID
        {
            get { return _selectedAudio; }
            set
            {
                _selectedAudio = value;
                videoInput.AudioID = _selectedAudio - 1;
            }
        }

        /*---------------------------------------------------------------*/
        private string _captureFile;
        public string CaptureFile
        {
            get { return _captureFile; }
            set { _captureFile = value; }
        }
        /*---------------------------------------------------------------*/
        public void StopVideo()
        {

            btnPlayback.BackColor = this.BackColor;
            btnPreview.BackColor = this.BackColor;
            btnCapture.BackColor = this.BackColor;

            btnPlayback.Enabled = true;
            btnCapture.Enabled = true;
            btnPreview.Enabled = true;
            btnPreview.ImageIndex = 0;

            if (ActiveVideo)
            {
                txtMode.Text = MultiLang.ml.ml_string(5, "Off");
                txtMode.Update();

                videoInput.Stop();
             }
        }

        /*---------------------------------------------------------------*/
        private void btnCapture_Click(object sender, EventArgs e)
        {
            //----
            if (_selectedCamera < 1)
            {
                txtMode.Text = MultiLang.ml.ml_string(133, "Video source not selected.");
                return;
            }

            if (_selectedAudio < 1)
            {
                txtMode.Text = MultiLang.ml.ml_string(132, "Audio source not selected.");
                return;
            }

            if (_captureFile.Length == 0)
            {
                txtMode.Text = MultiLang.ml.ml_string(131, "Capture file not specified.");
                return;
            }
            //-----
            StopVideo();

            Cursor.Current = Cursors.WaitCursor;

            videoInput.CameraID = _selectedCamera - 1;
            if (videoInput.CameraID >= 0)
            {
                txtMode.Text = MultiLang.ml.ml_string(130, "Capture to File");
                btnCapture.BackColor = System.Drawing.Color.Red;

                videoInput.IdealFrameRate = _FPS;

                videoInput.StartCaptureAnnotationsToFile(TargetWidth, TargetHeight, _captureFile, VideoQuality);

                // We can't start preview at same time as capture. So just put up an icon
                btnPreview.ImageIndex = 1;

                // Disable Playback - it will cause a crash
                btnPlayback.Enabled = false;
                btnCapture.Enabled = false;
             }
            else
            {
                txtMode.Text = MultiLang.ml.ml_string(129, "No Camera Selected");
            }

            Cursor.Current = Cursors.Default;
        }

        /*---------------------------------------------------------------*/
        private void btnPlayback_Click(object sender, EventArgs e)
        {
            StopVideo();
            Cursor.Current = Cursors.WaitCursor;
            if (_captureFile.Length == 0)
            {
                txtMode.Text = MultiLang.ml.ml_string(128, "Input file not specified.");
                return;
            }

            videoInput.CameraID = _selectedCamera - 1;

                if (videoInput.CameraID >= 0 && videoInput.StartPlayFromFile(_captureFile))
                {
                    txtMode.Text = MultiLang.ml.ml_string(59, "Review");
                    btnPlayback.BackColor = System.Drawing.Color.Green;

                    // We can't start preview at same time as capture. So just put up an icon
                    btnPreview.ImageIndex = 1;

                    // Disable Playback - it will cause a crash
                    btnCapture.Enabled = false;
                    btnPlayback.Enabled = false;

                  }
            

            Cursor.Current = Cursors.Default;
        }

        /*---------------------------------------------------------------*/
        private void btnPreview_Click(object sender, EventArgs e)
        {
            
            if (ActiveVideo)
            {
                StopVideo();
                txtMode.Text = MultiLang.ml.ml_string(5, "Off");
                return;
            }

            Cursor.Current = Cursors.WaitCursor;


            videoInput.CameraID = _selectedCamera - 1;

            if (videoInput.CameraID >= 0)
            {
                videoInput.IdealFrameRate = _FPS;

                if (videoInput.StartPreview(TargetWidth, TargetHeight))
                {
                    txtMode.Text = MultiLang.ml.ml_string(57, "Preview");
                    txtMode.Update();
                    btnPreview.BackColor = System.Drawing.Color.Green;
                    btnPreview.ImageIndex = 1;

                    // put the capture button back
                    btnCapture.Enabled = true;
                    btnPlayback.Enabled = false;
               }
           }

            Cursor.Current = Cursors.Default;
                  
        }

        private void btnSnapShot_Click(object sender, EventArgs e)
        {
            if (ActiveVideo)
            {

                string sFilename;
                string sFolder;

                SnapshotCount = SnapshotCount + 1;
                txtSnapshotsTaken.Text = SnapshotCount.ToString();

                sFolder = "";
                if(SnapshotFolder.Length > 0 && SnapshotFolder[SnapshotFolder.Length-1] != '\\')
                {
                    sFolder = "\\";
                }

                sFilename =  SnapshotFolder + sFolder +
                            SnapshotPrefix + SnapshotCount.ToString() + ".jpg";

                videoInput.saveJpeg(sFilename, videoInput.VideoFrame, 100);

                timerSnapShot.Interval = 200;
                timerSnapShot.Enabled = true;
                btnSnapShot.BackColor = System.Drawing.Color.Red;

                return;
            }

            MessageBox.Show(MultiLang.ml.ml_string(127, "No need to waste a snapshot on a blank screen."), MultiLang.ml.ml_string(86, "WARNING: No video running."));
        }

        private void timerSnapShot_Tick(object sender, EventArgs e)
        {
            timerSnapShot.Enabled = false;
            btnSnapShot.BackColor = this.BackColor;
        }

       protected virtual void ml_UpdateControls()
        {
            cameraSetupToolStripMenuItem.Text = MultiLang.ml.ml_string(20, "&Camera Setup");
            label1.Text = MultiLang.ml.ml_string(58, "Video:");
            label2.Text = MultiLang.ml.ml_string(4, "Audio:");
            label3.Text = MultiLang.ml.ml_string(59, "Review");
            label4.Text = MultiLang.ml.ml_string(60, "Record");
            label5.Text = MultiLang.ml.ml_string(57, "Preview");
            label6.Text = MultiLang.ml.ml_string(61, "Snapshot");
            label7.Text = MultiLang.ml.ml_string(62, "Shots:");

            txtAudioSource.Lines = new string[] { MultiLang.ml.ml_string(5, "Off") };
            txtAudioSource.Text = MultiLang.ml.ml_string(5, "Off");
            txtMode.Text = MultiLang.ml.ml_string(57, "Preview");
            txtSnapshotsTaken.Lines = new string[] { MultiLang.ml.ml_string(7, "0") };
            txtSnapshotsTaken.Text = MultiLang.ml.ml_string(7, "0");
            txtVideoSource.Lines = new string[] { MultiLang.ml.ml_string(5, "Off") };
            txtVideoSource.Text = MultiLang.ml.ml_string(5, "Off");
            
        }

        public void VideoControl_Disposed(object sender, EventArgs e)
        {
            MLRuntime.MLRuntime.LanguageChanged -= ml_UpdateControls;
        }

        /*---------------------------------------------------------------*/

        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoControl));
            this.btnZoom = new System.Windows.Forms.Button();
            this.imageListZoom = new System.Windows.Forms.ImageList(this.components);
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.cameraSetupToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnCapture = new System.Windows.Forms.Button();
            this.btnPlayback = new System.Windows.Forms.Button();
            this.btnPreview = new System.Windows.Forms.Button();
            this.imageListPreview = new System.Windows.Forms.ImageList(this.components);
            this.txtMode = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtVideoSource = new System.Windows.Forms.TextBox();
            this.txtAudioSource = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.btnSnapShot = new System.Windows.Forms.Button();
            this.timerSnapShot = new System.Windows.Forms.Timer(this.components);
            this.label7 = new System.Windows.Forms.Label();
            this.txtSnapshotsTaken = new System.Windows.Forms.TextBox();
            this.videoInput = new VideoInput();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnZoom
            // 
            resources.ApplyResources(this.btnZoom, "btnZoom");
            this.btnZoom.FlatAppearance.BorderSize = 0;
            this.btnZoom.ImageList = this.imageListZoom;
            this.btnZoom.Name = "btnZoom";
            this.btnZoom.UseVisualStyleBackColor = true;
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // imageListZoom
            // 
            this.imageListZoom.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListZoom.ImageStream")));
            this.imageListZoom.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListZoom.Images.SetKeyName(0, "Zoom-in-small.png");
            this.imageListZoom.Images.SetKeyName(1, "Zoom-out-small.png");
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.cameraSetupToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // cameraSetupToolStripMenuItem
            // 
            this.cameraSetupToolStripMenuItem.Name = "cameraSetupToolStripMenuItem";
            resources.ApplyResources(this.cameraSetupToolStripMenuItem, "cameraSetupToolStripMenuItem");
            this.cameraSetupToolStripMenuItem.Click += new System.EventHandler(this.cameraSetupToolStripMenuItem_Click);
            // 
            // btnCapture
            // 
            resources.ApplyResources(this.btnCapture, "btnCapture");
            this.btnCapture.FlatAppearance.BorderSize = 0;
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.UseVisualStyleBackColor = true;
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // btnPlayback
            // 
            resources.ApplyResources(this.btnPlayback, "btnPlayback");
            this.btnPlayback.FlatAppearance.BorderSize = 0;
            this.btnPlayback.Image = global::MultivideoWindow.Properties.Resources.Playback_small;
            this.btnPlayback.Name = "btnPlayback";
            this.btnPlayback.UseVisualStyleBackColor = true;
            this.btnPlayback.Click += new System.EventHandler(this.btnPlayback_Click);
            // 
            // btnPreview
            // 
            resources.ApplyResources(this.btnPreview, "btnPreview");
            this.btnPreview.FlatAppearance.BorderSize = 0;
            this.btnPreview.ImageList = this.imageListPreview;
            this.btnPreview.Name = "btnPreview";
            this.btnPreview.UseVisualStyleBackColor = true;
            this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
            // 
            // imageListPreview
            // 
            this.imageListPreview.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListPreview.ImageStream")));
            this.imageListPreview.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListPreview.Images.SetKeyName(0, "Camera-small.png");
            this.imageListPreview.Images.SetKeyName(1, "Symbol-Stop-small.png");
            // 
            // txtMode
            // 
            resources.ApplyResources(this.txtMode, "txtMode");
            this.txtMode.BackColor = System.Drawing.Color.Transparent;
            this.txtMode.ForeColor = System.Drawing.SystemColors.Highlight;
            this.txtMode.Name = "txtMode";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // txtVideoSource
            // 
            resources.ApplyResources(this.txtVideoSource, "txtVideoSource");
            this.txtVideoSource.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtVideoSource.Name = "txtVideoSource";
            this.txtVideoSource.ReadOnly = true;
            // 
            // txtAudioSource
            // 
            resources.ApplyResources(this.txtAudioSource, "txtAudioSource");
            this.txtAudioSource.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtAudioSource.Name = "txtAudioSource";
            this.txtAudioSource.ReadOnly = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            // 
            // btnSnapShot
            // 
            resources.ApplyResources(this.btnSnapShot, "btnSnapShot");
            this.btnSnapShot.FlatAppearance.BorderSize = 0;
            this.btnSnapShot.Name = "btnSnapShot";
            this.btnSnapShot.UseVisualStyleBackColor = true;
            this.btnSnapShot.Click += new System.EventHandler(this.btnSnapShot_Click);
            // 
            // timerSnapShot
            // 
            this.timerSnapShot.Interval = 300;
            this.timerSnapShot.Tick += new System.EventHandler(this.timerSnapShot_Tick);
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // txtSnapshotsTaken
            // 
            resources.ApplyResources(this.txtSnapshotsTaken, "txtSnapshotsTaken");
            this.txtSnapshotsTaken.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtSnapshotsTaken.Name = "txtSnapshotsTaken";
            this.txtSnapshotsTaken.ReadOnly = true;
            // 
            // videoInput
            // 
            this.videoInput.Annotation = "This is the annotation...";
            this.videoInput.AnnotationColor = System.Drawing.Color.LightGreen;
            this.videoInput.AudioID = -1;
            this.videoInput.CameraID = -1;
            this.videoInput.Caption = "Video Title";
            this.videoInput.CaptionColor = System.Drawing.Color.LightGreen;
            this.videoInput.DateTimeColor = System.Drawing.Color.LightGreen;
            this.videoInput.DisplayMode = displayModes.Normal;
            this.videoInput.Flip = true;
            this.videoInput.IdealFrameRate = -1;
            resources.ApplyResources(this.videoInput, "videoInput");
            this.videoInput.Name = "videoInput";
            this.videoInput.NoVideoMessage = "NO VIDEO";
            this.videoInput.ShowAnnotation = true;
            this.videoInput.ShowDateTime = true;
            this.videoInput.ShowVideoCaption = true;
            // 
            // VideoControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtSnapshotsTaken);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.btnSnapShot);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtVideoSource);
            this.Controls.Add(this.btnCapture);
            this.Controls.Add(this.txtAudioSource);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnPlayback);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtMode);
            this.Controls.Add(this.btnPreview);
            this.Controls.Add(this.btnZoom);
            this.Controls.Add(this.videoInput);
            this.MinimumSize = new System.Drawing.Size(320, 240);
            this.Name = "VideoControl";
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.VideoControl_Resize);
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private VideoInput videoInput;
        private System.Windows.Forms.Button btnZoom;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem cameraSetupToolStripMenuItem;
        private System.Windows.Forms.Button btnCapture;
        private System.Windows.Forms.Button btnPlayback;
        private System.Windows.Forms.Button btnPreview;
        private System.Windows.Forms.Label txtMode;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtVideoSource;
        private System.Windows.Forms.TextBox txtAudioSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Button btnSnapShot;
        private System.Windows.Forms.Timer timerSnapShot;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtSnapshotsTaken;
        private System.Windows.Forms.ImageList imageListZoom;
        private System.Windows.Forms.ImageList imageListPreview;
    }

}
