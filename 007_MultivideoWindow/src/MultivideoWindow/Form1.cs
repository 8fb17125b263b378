/*
 * Runs a window that either combines up to three camera feeds into one frame for display and
 * recording, or records dictation audio, depending on the role given on the command line. The
 * constructor claims a named shared-memory block and refuses to start if another instance holds
 * it. It then reads the session folder, file name, role and mode arguments and waits for a
 * delayed-start timer before the first preview or recording. In Normal mode a frame timer draws
 * each enabled channel plus caption, time stamp, annotation and audio meter into an off-screen
 * bitmap, paints it letterboxed, and during capture hands it to the file writer. Start and stop
 * methods move between preview, capture and stopped states, update menus and title, and publish
 * recording flags and file paths through the shared block, while a 50 ms timer filters audio peaks
 * into the meter level.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Media;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Common;

namespace MultivideoWindow
{
   public partial class Form1 : Form
   {
      #region Member variables ***************************************

      /// <summary>
      /// Height in pixels of the band above the video area in the composite bitmap; channel labels
      /// sit in it, and the caption and time stamp are drawn at its top.
      /// </summary>
      int topBandHeight = 60;
      /// <summary>
      /// Starts at 30, and the constructor adds botAudioMeterHeight to it once, so after
      /// construction it is 40 and covers both the annotation text and the meter strip.
      /// </summary>
      int botBandHeight = 30;              // Does not include botAudioMeterHeight;
      /// <summary>
      /// Height of the audio meter strip drawn along the very bottom of the composite bitmap.
      /// </summary>
      int botAudioMeterHeight = 10;

      /// <summary>
      /// Points into the named shared-memory block bound in the constructor. Every unsafe block in
      /// this class reads or writes flags through it, and other processes that bind the same name
      /// see the same values.
      /// </summary>
      unsafe Common.CSharedMemory.videoSharedVariables* SharedVariable;
      /// <summary>
      /// Options form created once in the constructor. It holds the device lists filled by
      /// EnumerateAudio and EnumerateVideo and raises PropertiesChangedEvent when settings change.
      /// </summary>
      FormOptions _fOptions;
      /// <summary>
      /// The role is fixed from the command line (AUDIO, VIDEO or none) and picks the first action
      /// after the start delay. The program mode selects layout and drawing. The operation mode
      /// tracks preview, capture or stopped, and it gates closing, recording and the meter source.
      /// </summary>
      ProgramRole       _programRole;
      ProgramMode       _programMode;
      OperationMode     _operationMode;

      /// <summary>
      /// Destination rectangle in client coordinates where OnPaint scales bmpNormal.
      /// DoLayout_Normal fits it to the bitmap's aspect ratio, and the camera-setup menu uses it to
      /// map a mouse position to a channel.
      /// </summary>
      Rectangle rcNormal;
      /// <summary>
      /// Composite frame drawn by frameTimer_Tick. It exists only in Normal mode and is rebuilt by
      /// UpdateNormalModeBitmap whenever the mode or channel count changes, so code that reads it
      /// must run after that rebuild.
      /// </summary>
      Bitmap bmpNormal;                  // Normal mode
      /// <summary>
      /// 32x32 frame of one near-black color, written to the file instead of the composite when the
      /// preview-only setting is on.
      /// </summary>
      Bitmap bmpBlank;
      /// <summary>
      /// Graphics objects bound to the two bitmaps; UpdateNormalModeBitmap disposes them before it
      /// disposes the bitmaps.
      /// </summary>
      Graphics bmpGC;
      Graphics blankGC;

      /// <summary>
      /// Copied from settings in DoOptions_Normal and checked on every frame by the time stamp and
      /// annotation drawing.
      /// </summary>
      bool     _showTimeStamp;           // Normal Mode
      bool     _showAnnotation;          // Normal Mode
      string   _annotation;

      /// <summary>
      /// Menu font and color saved when a snapshot highlights the menu item; timerSnapShot_Tick
      /// restores them 300 ms later.
      /// </summary>
      Font _oldSnapshotFont;
      Color _oldSnapshotColor;
      /// <summary>
      /// Background of the composite bitmap. The constructor derives AnnotationColor from it with
      /// InvertGrayColor so text stays readable; both start as gray, which gives white text.
      /// </summary>
      Color _AnnotationBackColor = Color.Gray;
      Color _AnnotationColor = Color.Gray;

      /// <summary>
      /// Record and snapshot clicks are ignored while this is true. timerDelayedStart_Tick clears
      /// it about 2 seconds after construction.
      /// </summary>
      bool     _bDelayStart;              // True to delay stop/start.
      /// <summary>
      /// Plays the camera click resource after each saved snapshot.
      /// </summary>
      SoundPlayer _soundPlayer;

      /// <summary>
      /// Last mouse position in client coordinates, kept by Form1_MouseMove for the camera-setup
      /// context menu.
      /// </summary>
      int _mouseX;
      int _mouseY;

      /// <summary>
      /// Raw command-line values: session folder (given a trailing backslash), output base name
      /// (default TestFile), role and mode.
      /// </summary>
      string argSessionFolder;
      string argFName;
      string argRole;
      string argMode;

      Icon _programIcon;
      /// <summary>
      /// Produces the elapsed-time string and the icon shown while the form is minimized during a
      /// recording; it is reset at each recording start.
      /// </summary>
      RecordingIcon mkRecordingIcon;

      /// <summary>
      /// Session log manager used to log startup and shutdown into the session folder when one was
      /// given.
      /// </summary>
      SessionLogManager.CSessionLogManager pSLM;

      /// <summary>
      /// Annotation list for the current video recording. A new instance is created at each video
      /// recording start, and the list is rewritten to VideoAnnotationFile on every added
      /// annotation.
      /// </summary>
      AnnotationWorkspace XMLWorkspace;

#endregion *************************************************************
      #region Properties **********************************************
      public string VideoCaptureFile
      {
         get { return _videoCaptureFile; }
         set { _videoCaptureFile = value; }
      }
      string _videoCaptureFile;
      public string VideoAnnotationFile
      {
         get { return _videoAnnotationFile; }
         set { _videoAnnotationFile = value; }
      }
      string _videoAnnotationFile;
      public string AudioCaptureFile
      {
         get { return _audioCaptureFile; }
         set { _audioCaptureFile = value; }
      }
      string _audioCaptureFile;

      /// <summary>
      /// Returns the first unused path for a base name and extension, adding a four-digit sequence
      /// after the first collision. Invalid file-name characters are trimmed only from the two ends
      /// of fName, and an empty result becomes Default.
      /// </summary>
      string BuildNextFileName( string fDir, string fName, string fType )
      {
         fName = fName.Trim( Path.GetInvalidFileNameChars() );
         if (fName.Length == 0)
            fName = "Default";

         // A backslash is appended only to a non-empty folder, so an empty fDir yields a path
         // relative to the working directory.
         if (fDir.Length > 0 && fDir[fDir.Length - 1] != '\\')
            fDir += "\\";

         // With fDir C:\S, fName Test and fType wmv the first candidate is C:\S\Test.wmv; if that
         // file exists the loop tries Test0001.wmv, then Test0002.wmv, and so on.
         string next = fDir + fName + "." + fType;
         int iSeq = 0;
         string sSeq = "";
         while(iSeq < 9999){
            if (!File.Exists(next))
               break;
            iSeq++;
            sSeq = iSeq.ToString();
            // Left-pads to four digits by dropping as many zeros as the number has digits: 7 gives
            // 000 plus 7 = 0007, and 123 gives 0 plus 123 = 0123.
            sSeq = "0000".Remove(0, sSeq.Length) + sSeq;
            next = fDir + fName + sSeq + "." + fType;
         }

         // If every candidate up to 9999 exists, the loop stops at iSeq 9999 and returns the
         // Test9999 name without checking whether it exists.
         return next;
      }

      /// <summary>
      /// Returns the folder name that follows a fixed sessions marker path, matched without regard
      /// to case.
      /// </summary>
      string ExtractSessionName(string fDir)
      {
         string sName = fDir;
         string str = "My Polygraphpro\\Sessions\\";
         if (sName.Length == 0)
            return "";

         // For a folder of the form marker + Case12\dictations\, the text after the marker is
         // Case12\dictations\, and cutting at the first backslash leaves Case12. Without the
         // marker the whole input comes back unchanged, and an empty input returns an empty
         // string.
         int pos = sName.IndexOf( str, StringComparison.CurrentCultureIgnoreCase );
         if (pos > -1)
         {
            pos += str.Length;
            sName = sName.Remove(0, pos);

            pos = sName.IndexOf("\\");
            if (pos > -1)
            {
               sName = sName.Substring(0, pos);
            }
         }

         return sName;
      }

      /// <summary>
      /// Setting the annotation also pushes it into all three channel controls, so their own
      /// overlays match the composite.
      /// </summary>
      public string Annotation
      {
         get { return _annotation; }
         set { 
            _annotation = value;
            videoControl1.Annotation = value;
            videoControl2.Annotation = value;
            videoControl3.Annotation = value;
         }
      }

      public Color AnnotationBackColor
      {
         get { return _AnnotationBackColor; }
         set { _AnnotationBackColor = value; }
      }

      public Color AnnotationColor
      {
         get { return _AnnotationColor; }
         set { _AnnotationColor = value; }
      }

      /// <summary>
      /// Picks black or white text for a background. If the largest of R, G and B is above 128 the
      /// result is black, otherwise white. Gray (128,128,128) has a maximum of exactly 128 and so
      /// gives white. The &amp; 0xFF masks leave the byte values unchanged.
      /// </summary>
      public Color InvertGrayColor(Color c)
      {
         int red = c.R & 0xFF;
         int green = c.G & 0xFF;
         int blue = c.B & 0xFF;

         int max = red;
         if (green > max)
            max = green;
         if (blue > max)
            max = blue;

         if (max > 128)
            max = 0;
         else
            max = 255;

         return Color.FromArgb(max, max, max);
      }


      public string Caption
      {
         get { return _caption; }
         set { _caption = value; }
      }
      string _caption;

      public string SnapshotFolder
      {
         get { return _snapshotFolder; }
         set { _snapshotFolder = value; }
      }
      string _snapshotFolder;

      public int SnapshotCount
      {
         get { return _snapshotCount;}
         set { _snapshotCount = value; }
      }
      int _snapshotCount;

      public string SnapshotPrefix
      {
         get { return _snapshotPrefix; }
         set { _snapshotPrefix = value; }
      }
      string _snapshotPrefix;
      #endregion *****************************************************


      #region Constructor/Shutdown ***********************************
      public Form1()
      {
         InitializeComponent();
         
         // Runs once: 30 + 10 makes the bottom band 40 pixels, room for the annotation line plus
         // the meter strip.
         botBandHeight += botAudioMeterHeight;

         AnnotationColor = InvertGrayColor(AnnotationBackColor);

         // The designer-assigned icon is kept here so it can be put back after the minimized
         // recording icon has been shown.
         mkRecordingIcon = new RecordingIcon(Icon);
         _programIcon = Icon;

         // A right-click anywhere on the form opens the camera-setup menu.
         ContextMenuStrip = contextMenuStrip1;

         _bDelayStart = true;
         // Loads the click sound from the resource stream once; TakeSnapshot replays it for each
         // shot.
         _soundPlayer = new SoundPlayer(Properties.Resources.ResourceManager.GetStream("camera_click"));

         // Device, shared-memory and argument setup is skipped in the designer; only the component
         // initialization above and the event hookups at the end run there.
         if (DesignMode == false)
         {
            timerRecordingIcon.Enabled = true;

            unsafe
            {
               // Avoid multiple instances of the application.
               SharedVariable = (Common.CSharedMemory.videoSharedVariables*)((IntPtr)Common.CSharedMemory.BindMemory("videoSharedVariables", sizeof(Common.CSharedMemory.videoSharedVariables))).ToPointer();
               // A nonzero app1Video means another instance has claimed the block. The constructor
               // then shows a message and throws, so no form is created.
               if (SharedVariable->app1Video != 0)
               {
                  frameTimer.Enabled = false;
                  MessageBox.Show(MultiLang.ml.ml_string(73, "Another recording is in progress.  Close it before starting another one."), MultiLang.ml.ml_string(99, "MultiVideo Window"));
                  throw new InvalidOperationException(MultiLang.ml.ml_string(74, "Only one instance allowed."));
               }
               // Stores this window's handle as the claim; Form1_FormClosing writes 0 back so a
               // later instance can start.
               SharedVariable->app1Video = (uint)(int)Handle;
               SharedVariable->dictationMode = false;
               SharedVariable->appForceAudio = 0;
               SharedVariable->appForceVideo = 0;
            }

            _programRole = ProgramRole.Normal;
            unsafe
            {
               SharedVariable->runIsVideo = true;
            }

            // Initial device assignments. Per the inline notes, videoInput uses -1 for no audio
            // while the channel controls use 0, which matches the minus-one conversion applied
            // wherever videoInput receives the settings audio index.
            videoInput.Initialize();
            videoInput.CameraID = 1;        // NO CAMERA
            videoInput.AudioID = -1;        // NO AUDIO
            videoControl1.AudioID = 0;      // NO AUDIO
            videoControl2.AudioID = 0;      // NO AUDIO
            videoControl3.AudioID = 0;      // NO AUDIO
            videoControl1.Initialize();
            videoControl2.Initialize();
            videoControl3.Initialize();

            // Clears the capture and snapshot paths on the three controls and on the form before
            // any role is applied.
            videoControl1.CaptureFile = "";
            videoControl2.CaptureFile = "";
            videoControl3.CaptureFile = "";

            videoControl1.SnapshotFolder = "";
            videoControl2.SnapshotFolder = "";
            videoControl3.SnapshotFolder = "";
            
            VideoCaptureFile = "";
            VideoAnnotationFile = "";
            AudioCaptureFile = "";
            SnapshotFolder = "";
            SnapshotCount = 0;
            DateTime n = DateTime.Now.ToLocalTime();
            // Snapshot names begin with the local year_month_day__hour-minute-second_ taken at
            // startup, without zero padding. Every snapshot from one run shares this prefix and
            // differs only by its count.
            SnapshotPrefix = n.Year.ToString() + "_" + n.Month.ToString() + "_" + n.Day.ToString() + "__" + n.Hour.ToString() + "-" + n.Minute.ToString() + "-" + n.Second.ToString() + "_";

            Annotation = "";

            // Placeholder until DoLayout_Normal computes the real rectangle.
            rcNormal = new Rectangle(0, 0, 10, 10);

            _fOptions = new FormOptions();

            // Fills the options form's audio and video device lists from the first channel
            // control, device by device in index order.
            EnumerateAudio();
            EnumerateVideo();

            _fOptions.PropertiesChangedEvent += new FormOptions.PropertiesChangedEventHandler(PropertiesChangedEventHandler);

            // The mode, options, record and snapshot menus all start disabled, and the mode menu
            // is also hidden. The start and stop methods re-enable record, and snapshot is enabled
            // only for the VIDEO role below.
            optionsToolStripMenuItem.Enabled = false;
            modeToolStripMenuItem.Enabled = false;
            modeToolStripMenuItem.Visible = false;
            recordToolStripMenuItem.Enabled = false;
            snapshotToolStripMenuItem.Enabled = false;

            unsafe
            {
               SharedVariable->runRunning = true;
            }

            // Arguments by position: 1 is the session folder, 2 the output base name, 3 the role
            // (AUDIO or VIDEO) and 4 the mode (PREVIEW or anything else). Missing arguments keep
            // the defaults set just below; index 0 is the program path.
            string[] arCommands = Environment.GetCommandLineArgs();
            argSessionFolder = "";
            argFName = "TestFile";
            argRole = "";
            argMode = "";
            Caption = "Sample Company";

            if (arCommands.Length >= 2)
            {
               argSessionFolder = arCommands[1];
            }

            if (arCommands.Length >= 3)
            {
               argFName = arCommands[2];
            }

            if (arCommands.Length >= 4)
            {
               argRole = arCommands[3];
            }

            if (arCommands.Length >= 5)
            {
               argMode = arCommands[4];
            }

            // Make sure argSessionFolder ends with a '\'
            if (argSessionFolder.Length > 0 && argSessionFolder[argSessionFolder.Length - 1] != '\\')
            {
               argSessionFolder = argSessionFolder + "\\";
            }
            // The caption becomes the session name taken from the folder. It is saved to settings
            // because DoOptions_Normal later reloads Caption from NormalModeCaption.
            Caption = ExtractSessionName( argSessionFolder );

            Properties.Settings.Default.NormalModeCaption = Caption;
            Properties.Settings.Default.Save();

            pSLM = new SessionLogManager.CSessionLogManager();

            // AUDIO role: dictation mode, starting in audio capture unless the mode is PREVIEW. A
            // Biometrics subfolder is created under the session folder.
            if (argRole == "AUDIO")
            {
              unsafe { SharedVariable->runIsVideo = false; }
               _programRole = ProgramRole.AudioDictation;
               _programMode = ProgramMode.AudioDictation;
               _operationMode = OperationMode.AudioCapture;     // Start the correct recording.
               if (argMode == "PREVIEW")
               {
                  _operationMode = OperationMode.AudioPreview;     // Start the correct recording.
               }
               // argSessionFolder already ends with a backslash when it is non-empty, so
               // dictationSlash is normally empty.
               string dictationSlash = "\\";
               if (argSessionFolder[argSessionFolder.Length - 1] == '\\')
               {
                  dictationSlash = "";
               }
               String subDir = argSessionFolder + dictationSlash + "Biometrics";
               if (!Directory.Exists(subDir))
               {
                  Directory.CreateDirectory(subDir);
               }
            }
            else if (argRole == "VIDEO")
            {
               // VIDEO role: snapshots go under the session folder. The snapshot menu is enabled
               // only in this branch, which is also the only place SnapshotFolder is given a
               // value.
               SnapshotFolder = argSessionFolder;
               snapshotToolStripMenuItem.Enabled = true;
               unsafe { SharedVariable->runIsVideo = true; }
               _programRole = ProgramRole.VideoRecorder;
               _programMode = ProgramMode.Normal;
               _operationMode = OperationMode.Capture;     // Start the correct recording.
               if (argMode == "PREVIEW")
               {
                  _operationMode = OperationMode.Preview;     // Start the correct recording.
               }
            }
            else
            {
               // No role: the mode comes from the saved setting and no recording starts by itself;
               // a failed reconcile shows a hardware warning.
               unsafe { SharedVariable->runIsVideo = true; }
               _programRole = ProgramRole.Normal;
               _programMode = (ProgramMode)Properties.Settings.Default.ProgramMode;
               _operationMode = OperationMode.Unknown;
               if (!_fOptions.ReconcileProgramSettings())
               {
                   MessageBox.Show("An audio device has not been selected or there has been a hardware change. To configure new hardware go to Tools > Options.", MultiLang.ml.ml_string(81, "WARNING: Hardware Devices Removed"));
               }
            }

            // Reconciled again for every role, before options and layout are applied.
            _fOptions.ReconcileProgramSettings();

            // Order matters here: options set the channel devices and build the bitmap, the UI
            // pass shows the right controls, the saved size for the mode is restored, and layout
            // then fits everything to that size.
            UpdateProgramOptions();

            UpdateUserInterface();

            RestoreFormSize();

            DoLayout();

            // The two DoEvents calls let pending paint and layout messages run before mouse
            // capture and the wait cursor are set.
            Application.DoEvents();
            Application.DoEvents();

            Focus();
            // Mouse capture and the wait cursor stay in place until timerDelayedStart_Tick
            // releases them 2000 ms later, when the first preview or recording starts.
            Capture = true;
            Cursor.Current = Cursors.WaitCursor;
            _bDelayStart = true;

            timerDelayedStart.Enabled = true;

            timerSubliminal.Enabled = true;

            unsafe 
            {
               SharedVariable->appForceAudio = 0;
               SharedVariable->appForceVideo = 0;
            }
         }

         // Hooked outside the designer check. Form1_Disposed removes it so the static event does
         // not keep calling a disposed form.
         MLRuntime.MLRuntime.LanguageChanged += new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
         Disposed += new EventHandler(Form1_Disposed);
      }
      #endregion *******************************************************

      #region Events *****************************************************
      private void exitToolStripMenuItem_Click(object sender, EventArgs e)
      {
         Close();
      }

      /// <summary>
      /// Closing is refused while audio or video capture runs. Otherwise all devices stop, the
      /// shared claim and running flag are cleared, the size is stored, session logging is closed,
      /// and the devices are shut down last.
      /// </summary>
      private void Form1_FormClosing(object sender, FormClosingEventArgs e)
      {
         if ((_operationMode == OperationMode.Capture) || (_operationMode == OperationMode.AudioCapture))
         {
            e.Cancel = true;
            MessageBox.Show(MultiLang.ml.ml_string(82,"Please stop recording before closing the program."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
            return;
         }
         
         // StopALLVideo stops videoInput only in Capture, so the unconditional stops below also
         // cover the preview and dictation states.
         StopALLVideo();

         videoInput.Stop();
         videoControl1.StopVideo();
         videoControl2.StopVideo();
         videoControl3.StopVideo();

         unsafe
         {
            // Clearing app1Video releases the single-instance claim checked by the constructor.
            SharedVariable->app1Video = 0;
            SharedVariable->runRunning = false;
         }
         StoreFormSize();

         if (argSessionFolder.Length > 0)
         {
            pSLM.LogMessage(argSessionFolder, MultiLang.ml.ml_string(83,"MultiVideo Window: Shutting down."));
            pSLM.StopSessionLogging(argSessionFolder);
         }

         videoInput.Shutdown();
         videoControl1.Shutdown();
         videoControl2.Shutdown();
         videoControl3.Shutdown();
      }      

      /// <summary>
      /// Sizes are stored separately for dictation and Normal mode; VideoSetup mode neither stores
      /// nor restores a size.
      /// </summary>
      void StoreFormSize()
      {
          if (_programMode == ProgramMode.AudioDictation)
          {
              Properties.Settings.Default.Form1AudioHeight = this.Height;
              Properties.Settings.Default.Form1AudioWidth = this.Width;
              Properties.Settings.Default.Save();
          }
          else if (_programMode == ProgramMode.Normal)
          {
              Properties.Settings.Default.Form1VideoHeight = this.Height;
              Properties.Settings.Default.Form1VideoWidth = this.Width;
              Properties.Settings.Default.Save();
          }
      }

      void RestoreFormSize()
      {
          if (_programMode == ProgramMode.AudioDictation)
          {
              int AudioWidth = Properties.Settings.Default.Form1AudioWidth;
              int AudioHeight = Properties.Settings.Default.Form1AudioHeight;
              
              if (AudioWidth > 0 && AudioHeight > 0)
              {
                  this.Size = new System.Drawing.Size(AudioWidth, AudioHeight);
              }
              else
              {
                  // Defaults used when no positive size has been stored yet: 350x250 for dictation
                  // and 640x310 for video.
                  this.Size = new Size(350, 250);
              }
          }
          else if (_programMode == ProgramMode.Normal)
          {
              int VideoWidth = Properties.Settings.Default.Form1VideoWidth;
              int VideoHeight = Properties.Settings.Default.Form1VideoHeight;
              
              if (VideoWidth > 0 && VideoHeight > 0)
              {
                  this.Size = new System.Drawing.Size(VideoWidth, VideoHeight);
              }
              else
              {
                  this.Size = new Size(640, 310);
              }
          }
      }

      /// <summary>
      /// Leaves Capture by stopping the file writer and re-enabling the menus, then stops any
      /// channel control that reports active video.
      /// </summary>
      void StopALLVideo()
      {
         if (_operationMode == OperationMode.Capture)
         {
            optionsToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;
            _operationMode = OperationMode.Unknown;
            videoInput.Stop();
         }

         if (videoControl1.ActiveVideo == true)
         {
            videoControl1.StopVideo();
         }
         if (videoControl2.ActiveVideo == true)
         {
            videoControl2.StopVideo();
         }
         if (videoControl3.ActiveVideo == true)
         {
            videoControl3.StopVideo();
         }
         
      }

      private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
      {
         _fOptions.Show();
      }
      /// <summary>
      /// Any settings change reapplies options, refreshes the UI and layout, and then restarts
      /// preview, which also ends a recording in progress.
      /// </summary>
      void PropertiesChangedEventHandler(object sender, PropertiesChangedEventArgs e)
      {
         UpdateProgramOptions();
         UpdateUserInterface();
         DoLayout();
         StopRecordStartPreview();
      }

      void UpdateProgramOptions()
      {
         DoOptions_VideoSetup();
         DoOptions_Normal();
         DoOptions_AudioDictation();
      }
      /// <summary>
      /// Copies per-channel settings into the three controls and turns off any zoom. Only channel 1
      /// takes a vertical-flip setting.
      /// </summary>
      void DoOptions_VideoSetup()
      {
         videoControl1.ZoomMode = false;
         videoControl2.ZoomMode = false;
         videoControl3.ZoomMode = false;

         videoControl1.FPS = Properties.Settings.Default.TargetFrameRate;
         videoControl1.FlipVertical = Properties.Settings.Default.Channel1VertFlipVideo;
         videoControl1.TimeStampEnabled = Properties.Settings.Default.TimeStampEnabled;
         videoControl1.TargetWidth = Properties.Settings.Default.TargetVideoWidth;
         videoControl1.TargetHeight = Properties.Settings.Default.TargetVideoHeight;
         videoControl1.Caption = Properties.Settings.Default.Channel1Caption;
         videoControl1.AudioName = Properties.Settings.Default.Channel1AudioDeviceName;
         videoControl1.VideoName = Properties.Settings.Default.Channel1VideoDeviceName;
         videoControl1.AudioID = Properties.Settings.Default.Channel1AudioDeviceIndex;
         videoControl1.CameraID = Properties.Settings.Default.Channel1VideoDeviceIndex;

         videoControl2.FPS = Properties.Settings.Default.TargetFrameRate;
         videoControl2.TimeStampEnabled = Properties.Settings.Default.TimeStampEnabled;
         videoControl2.TargetWidth = Properties.Settings.Default.TargetVideoWidth;
         videoControl2.TargetHeight = Properties.Settings.Default.TargetVideoHeight;
         videoControl2.Caption = Properties.Settings.Default.Channel2Caption;
         videoControl2.AudioName = Properties.Settings.Default.Channel2AudioDeviceName;
         videoControl2.VideoName = Properties.Settings.Default.Channel2VideoDeviceName;
         videoControl2.AudioID = Properties.Settings.Default.Channel2AudioDeviceIndex;
         videoControl2.CameraID = Properties.Settings.Default.Channel2VideoDeviceIndex;

         videoControl3.FPS = Properties.Settings.Default.TargetFrameRate;
         videoControl3.TimeStampEnabled = Properties.Settings.Default.TimeStampEnabled;
         videoControl3.TargetWidth = Properties.Settings.Default.TargetVideoWidth;
         videoControl3.TargetHeight = Properties.Settings.Default.TargetVideoHeight;
         videoControl3.Caption = Properties.Settings.Default.Channel3Caption;
         videoControl3.AudioName = Properties.Settings.Default.Channel3AudioDeviceName;
         videoControl3.VideoName = Properties.Settings.Default.Channel3VideoDeviceName;
         videoControl3.AudioID = Properties.Settings.Default.Channel3AudioDeviceIndex;
         videoControl3.CameraID = Properties.Settings.Default.Channel3VideoDeviceIndex;
      }

      /// <summary>
      /// Rebuilds the composite bitmap first, then reads the overlay flags, frame rate and caption.
      /// </summary>
      void DoOptions_Normal()
      {
         UpdateNormalModeBitmap();

         _showAnnotation = Properties.Settings.Default.AnnotationsEnabled;

         _showTimeStamp = Properties.Settings.Default.TimeStampEnabled;
         // The frame period comes from the target rate by integer division: 15 fps gives 66 ms,
         // which StartRecordFunction turns back into 1000/66 = 15 fps. The rate setting must be
         // positive, and the timer runs only in Normal mode.
         frameTimer.Interval = 1000 / Properties.Settings.Default.TargetFrameRate;
         frameTimer.Enabled = _programMode == ProgramMode.Normal;

         Caption = Properties.Settings.Default.NormalModeCaption;
      }

      void DoOptions_AudioDictation()
      {

      }

      /// <summary>
      /// Positions controls for the current mode, then hides the annotation and file menus when the
      /// form is narrower than 300 pixels.
      /// </summary>
      void DoLayout()
      {
         switch (_programMode)
         {
            case ProgramMode.VideoSetup:
               DoLayout_VideoSetup();
               break;
            case ProgramMode.Normal:
               DoLayout_Normal();
               break;
            case ProgramMode.AudioDictation:
               DoLayout_AudioDictation();
               break;
         }

         if (Width < 300)
         {
            annotationToolStripMenuItem.Visible = false;
            fileToolStripMenuItem.Visible = false;
         }
         else
         {
            annotationToolStripMenuItem.Visible = true;
            fileToolStripMenuItem.Visible = true;
         }
      }

      /// <summary>
      /// Lays out the channel controls side by side, or, when a zoom is on, one control across the
      /// whole area between the menu and the status bar.
      /// </summary>
      void DoLayout_VideoSetup()
      {
         bool ZoomMode = videoControl1.ZoomMode;
         if (Properties.Settings.Default.Channel2Enabled)
         {
            ZoomMode = ZoomMode || videoControl2.ZoomMode;
         }
         if (Properties.Settings.Default.Channel3Enabled)
         {
            ZoomMode = ZoomMode || videoControl3.ZoomMode;
         }

         if (ZoomMode)
         {
            int TopBot = menuStrip.Height;
            int width = ClientRectangle.Width;
            int height = ClientRectangle.Height - menuStrip.Height - statusStrip.Height;
            // When several channels report zoom, channel 1 takes priority over 2, and 2 over 3.
            if (videoControl1.ZoomMode)
            {
               videoControl1.Left = 0;
               videoControl1.Top = TopBot;
               videoControl1.Width = width;
               videoControl1.Height = height;
            }
            else if (videoControl2.ZoomMode)
            {
               videoControl2.Left = 0;
               videoControl2.Top = TopBot;
               videoControl2.Width = width;
               videoControl2.Height = height;
            }
            else if (videoControl3.ZoomMode)
            {
               videoControl3.Left = 0;
               videoControl3.Top = TopBot;
               videoControl3.Width = width;
               videoControl3.Height = height;
            }
         }
         else
         {
            // Splits the width evenly among the enabled channels; channel 1 is always counted.
            int videoCount = 1;
            if (Properties.Settings.Default.Channel2Enabled)
               videoCount++;
            if (Properties.Settings.Default.Channel3Enabled)
               videoCount++;

            int TopBot = menuStrip.Height;
            int width = ClientRectangle.Width / videoCount;
            int height = ClientRectangle.Height - menuStrip.Height - statusStrip.Height;

            int iDisplay = 0;

            // i is the screen slot and iDisplay the channel index. With channels 1 and 3 enabled
            // and a 900-pixel client area, the width is 450: slot 0 gets channel 1 at x 0, the
            // search skips index 1, and slot 1 gets channel 3 at x 450.
            for (int i=0; i<videoCount; i++)
            {
               switch (iDisplay)
               {
                  case 0:
                     videoControl1.Left = i * width;
                     videoControl1.Top = TopBot;
                     videoControl1.Width = width;
                     videoControl1.Height = height;
                     break;
                  case 1:
                     videoControl2.Left = i * width;
                     videoControl2.Top = TopBot;
                     videoControl2.Width = width;
                     videoControl2.Height = height;
                     break;
                  case 2:
                     videoControl3.Left = i * width;
                     videoControl3.Top = TopBot;
                     videoControl3.Width = width;
                     videoControl3.Height = height;
                     break;
               }

               // Determine next channel to use.
               bool bFound = false;
               // Finds the next enabled channel after iDisplay. The same search appears in
               // frameTimer_Tick and in the camera-setup menu, and all three must agree on slot
               // order.
               for (int j = iDisplay + 1; j < 3 && !bFound; j++)
               {
                     switch (j)
                     {
                        case 1:
                           if (Properties.Settings.Default.Channel2Enabled)
                           {
                              iDisplay = j;
                              bFound = true;
                           }
                           break;
                        case 2:
                           if (Properties.Settings.Default.Channel3Enabled)
                           {
                              iDisplay = j;
                              bFound = true;
                           }
                           break;
                     }
               }
               if (!bFound)
                  break;
            }
         }
      }

      /// <summary>
      /// Fits rcNormal to the bitmap's aspect ratio inside the area between the menu and the status
      /// bar, then centers it. It needs bmpNormal, so it is called only in Normal mode after
      /// UpdateNormalModeBitmap.
      /// </summary>
      void DoLayout_Normal()
      {
         rcNormal = ClientRectangle;
         rcNormal.Y = menuStrip.Height+1;
         rcNormal.Height = ClientRectangle.Height - menuStrip.Size.Height - statusStrip.Height;
                  
         double x1 = (double)bmpNormal.Width/bmpNormal.Height;
         double x2 = (double)rcNormal.Width/rcNormal.Height;

         // Example: a 640x580 bitmap (ratio about 1.10) in an 800x500 area (ratio 1.6) is limited
         // by height, so the width becomes 551 and X becomes (800-551)/2 = 124.
         if (x1 > x2)
            rcNormal.Height = (int)(rcNormal.Width/x1);
         else
            rcNormal.Width = (int)(rcNormal.Height*x1);

         // Half of the unused height is added below the menu offset, which centers the picture
         // vertically when the width is the limit.
         int n = (ClientRectangle.Height - menuStrip.Size.Height - statusStrip.Height - rcNormal.Height)/2;
         if (n > 0)
            rcNormal.Y += n;
         
         rcNormal.X = (ClientRectangle.Width - rcNormal.Width)/2;
      }

      /// <summary>
      /// Centers the dictation picture in the client area above the status bar.
      /// </summary>
      void DoLayout_AudioDictation()
      {
         int xNew = (ClientRectangle.Width - pbAudioMode.Width) / 2;
         int yNew = (ClientRectangle.Height - statusStrip.Height) / 2;
         pbAudioMode.Top = yNew;
         pbAudioMode.Left = xNew;
      }

      /// <summary>
      /// Rebuilds the bitmap for the current mode, checks the matching mode menu item, shows or
      /// hides the channel controls and the dictation picture, and sets the localized status text.
      /// </summary>
      void UpdateUserInterface()
      {
          int iModeIndex;
         UpdateNormalModeBitmap();

         videoSetupToolStripMenuItem.Checked = false;
         normalModeToolStripMenuItem.Checked = false;
         audioDictationToolStripMenuItem.Checked = false;
         audioDeviceStatus.Text = Properties.Settings.Default.NormalModeAudioDeviceName;

         switch (_programMode)
         {
            case ProgramMode.AudioDictation:
               ShowVideoSetupControls(false);
               ShowAudioControls(true);
               audioDictationToolStripMenuItem.Checked = true;
               iModeIndex = 84;
               statusMode.Text = MultiLang.ml.ml_string(iModeIndex,"Audio Dictation");
               snapshotToolStripMenuItem.Visible = false;
               annotationToolStripMenuItem.Visible = false;
               break;
            case ProgramMode.Normal:
               ShowVideoSetupControls(false);
               ShowAudioControls(false);
               normalModeToolStripMenuItem.Checked = true;
               iModeIndex = 135;
               statusMode.Text = MultiLang.ml.ml_string(iModeIndex,"Video");
               snapshotToolStripMenuItem.Visible = true;
               annotationToolStripMenuItem.Visible = true;
               break;
            case ProgramMode.VideoSetup:
               ShowAudioControls(false);
               ShowVideoSetupControls(true);
               videoSetupToolStripMenuItem.Checked = true;
               iModeIndex = 134;
               statusMode.Text = MultiLang.ml.ml_string(iModeIndex,"Video Setup Mode");
               break;
         }

         Invalidate();
      }

      /// <summary>
      /// Switching to VideoSetup saves the mode, but unlike the other mode items it stops no
      /// devices and keeps the current form size.
      /// </summary>
      private void videoSetupToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (_programMode != ProgramMode.VideoSetup)
         {
            _programMode = ProgramMode.VideoSetup;
            Properties.Settings.Default.ProgramMode = (int)_programMode;
            Properties.Settings.Default.Save();
            UpdateUserInterface();
            UpdateProgramOptions();
            DoLayout();
         }
      }

      /// <summary>
      /// Stores the old mode's size before switching, so each mode returns to its own size. It then
      /// restarts channel preview, saves the mode and reapplies UI, options and layout.
      /// </summary>
      private void normalModeToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (_programMode != ProgramMode.Normal)
         {
            StoreFormSize();
            _programMode = ProgramMode.Normal;
            _operationMode = OperationMode.Preview;
            RestoreFormSize();

            videoInput.Stop();
            videoControl1.StopVideo();
            videoControl2.StopVideo();
            videoControl3.StopVideo();

            videoControl1.StartPreview();
            if (Properties.Settings.Default.Channel2Enabled)
            {
                videoControl2.StartPreview();
               
            }
            if (Properties.Settings.Default.Channel3Enabled)
            {
                videoControl3.StartPreview();
            }

            Properties.Settings.Default.ProgramMode = (int)_programMode;
            Properties.Settings.Default.Save();
            UpdateUserInterface();
            UpdateProgramOptions();
            DoLayout();
         }
      }

      /// <summary>
      /// Stops every channel and starts an audio-only preview on videoInput, converting the
      /// settings index to the minus-one form that videoInput uses.
      /// </summary>
      private void audioDictationToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (_programMode != ProgramMode.AudioDictation)
         {
            StoreFormSize();
            _programMode = ProgramMode.AudioDictation;
            _operationMode = OperationMode.AudioPreview;
            RestoreFormSize();

            videoControl1.StopVideo();
            videoControl2.StopVideo();
            videoControl3.StopVideo();

            videoInput.Stop();
            videoInput.CameraID = 0;
            videoInput.AudioID = Properties.Settings.Default.NormalModeAudioDeviceIndex - 1;
            audioDeviceStatus.Text = Properties.Settings.Default.NormalModeAudioDeviceName;
            videoInput.StartAudioPreview();

            _operationMode = OperationMode.AudioPreview;
            
            Properties.Settings.Default.ProgramMode = (int)_programMode;
            Properties.Settings.Default.Save();
            UpdateUserInterface();
            UpdateProgramOptions();
            DoLayout();
         }
      }

      /// <summary>
      /// List position i holds the name the first channel control reports for camera i.
      /// </summary>
      void EnumerateVideo()
      {
         _fOptions.VideoDevices_Clear();

         int num = videoControl1.GetCameraCount();
         for (int i=0; i<num; i++)
         {
            _fOptions.VideoDevices_Add(videoControl1.GetCameraName(i));
         }
      }
      void EnumerateAudio()
      {
         _fOptions.AudioDevices_Clear();
         int num = videoControl1.GetAudioCount();
         for (int i = 0; i < num; i++)
         {
            _fOptions.AudioDevices_Add(videoControl1.GetAudioName(i));
         }
      }

      /// <summary>
      /// Restoring from minimized puts back the normal icon that timerRecordingIcon_Tick may have
      /// replaced; the layout is redone on every size change.
      /// </summary>
      protected override void OnResize(EventArgs e)
      {
         if (WindowState != FormWindowState.Minimized)
         {
            Icon = _programIcon;
         }
         DoLayout();
         Invalidate();
         base.OnResize(e);
      }

      /// <summary>
      /// A zoom toggle on any channel re-evaluates which controls are shown and lays them out
      /// again.
      /// </summary>
      private void videoControl1_ZoomEvent(object sender, VideoInputDLL.ZoomEventArgs e)
      {
         ShowVideoSetupControls(true);
         DoLayout();
      }
      private void videoControl2_ZoomEvent(object sender, VideoInputDLL.ZoomEventArgs e)
      {
         ShowVideoSetupControls(true);
         DoLayout();
      }
      private void videoControl3_ZoomEvent(object sender, VideoInputDLL.ZoomEventArgs e)
      {
         ShowVideoSetupControls(true);
         DoLayout();
      }

      /// <summary>
      /// Leaves Capture or Playback for Preview by stopping videoInput. Otherwise it stops the
      /// active channels, or, if none are active, starts preview with channel 1 carrying the audio
      /// device.
      /// </summary>
      private void btnPreview_Click(object sender, EventArgs e)
      {
         // Stop Audio record.
         if (_operationMode == OperationMode.Capture)
         {
            optionsToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;
            _operationMode = OperationMode.Unknown;
            videoInput.Stop();
            _operationMode = OperationMode.Preview;
            return;
         }
         if (_operationMode == OperationMode.Playback)
         {
            optionsToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;
            _operationMode = OperationMode.Unknown;
            videoInput.Stop();
            _operationMode = OperationMode.Preview;
            return;
         }

         if (videoControl1.ActiveVideo == true || videoControl2.ActiveVideo == true || videoControl3.ActiveVideo == true)
         {
            if (videoControl1.ActiveVideo == true)
            {
               videoControl1.StopVideo();
            }
            if (videoControl2.ActiveVideo == true)
            {
               videoControl2.StopVideo();
            }
            if (videoControl3.ActiveVideo == true)
            {
               videoControl3.StopVideo();
            }
         }
         else
         {
            videoControl1.AudioID = Properties.Settings.Default.NormalModeAudioDeviceIndex;
            videoControl2.AudioID = 0;      // NO AUDIO
            videoControl3.AudioID = 0;      // NO AUDIO
            
            videoControl1.StartPreview();
            if (Properties.Settings.Default.Channel2Enabled)
            {
               videoControl2.StartPreview();              
            }
            if (Properties.Settings.Default.Channel3Enabled)
            {
               videoControl3.StartPreview();
            }
         }
      }


      void ShowAudioControls(bool bState)
      {
         pbAudioMode.Visible = bState;
      }
      /// <summary>
      /// Hiding also clears every zoom. Showing with a zoom on shows only the zoomed control;
      /// without a zoom it shows channel 1, plus channels 2 and 3 when they are enabled.
      /// </summary>
      void ShowVideoSetupControls(bool bState)
      {
         if (bState == false)
         {
            videoControl1.Visible = bState;
            videoControl2.Visible = bState;
            videoControl3.Visible = bState;
            videoControl1.ZoomMode = false;
            videoControl2.ZoomMode = false;
            videoControl3.ZoomMode = false;
            return;
         }

         bool ZoomMode = videoControl1.ZoomMode;
         if (Properties.Settings.Default.Channel2Enabled)
         {
            ZoomMode = ZoomMode || videoControl2.ZoomMode;
         }
         if (Properties.Settings.Default.Channel3Enabled)
         {
            ZoomMode = ZoomMode || videoControl3.ZoomMode;
         }

         if (ZoomMode)
         {
            videoControl1.Visible = videoControl1.ZoomMode;
            if (Properties.Settings.Default.Channel2Enabled)
            {
               videoControl2.Visible = videoControl2.ZoomMode;
            }

            if (Properties.Settings.Default.Channel3Enabled)
            {
               videoControl3.Visible = videoControl3.ZoomMode;
            }
         }
         else
         {
            videoControl1.Visible = bState;

            if (Properties.Settings.Default.Channel2Enabled)
            {
               videoControl2.Visible = Properties.Settings.Default.Channel2Enabled & bState;
            }
            else
            {
               videoControl2.Visible = false;
            }
            if (Properties.Settings.Default.Channel3Enabled)
            {
               videoControl3.Visible = Properties.Settings.Default.Channel3Enabled & bState;
            }
            else
            {
               videoControl3.Visible = false;
            }
         }

      }
      /// <summary>
      /// Cycles 1, 2, ... 32, then 0, so each blank frame written in preview-only capture is a
      /// slightly different near-black gray and consecutive frames are never identical.
      /// </summary>
      int blankColor;
      Color NextBlankColor()
      {
         blankColor++;
         if (blankColor > 32)
            blankColor = 0;
         return Color.FromArgb(255, blankColor, blankColor, blankColor);
      }
      /// <summary>
      /// Disposes the graphics objects before their bitmaps. In Normal mode it then builds a
      /// composite sized by channel count: 640x480 for one channel, 1024x384 for two and 1024x256
      /// for three, each plus the 60-pixel top and 40-pixel bottom bands. Other modes leave both
      /// bitmaps null.
      /// </summary>
      void UpdateNormalModeBitmap()
      {
         if (bmpGC != null)
            bmpGC.Dispose();
         bmpGC = null;
         if (blankGC != null)
            blankGC.Dispose();
         blankGC = null;

         if (bmpNormal != null)
            bmpNormal.Dispose();
         bmpNormal = null;
         if (bmpBlank != null)
            bmpBlank.Dispose();
         bmpBlank = null;

         if (_programMode == ProgramMode.Normal)
         {
            int numVideo = 1;
            if (Properties.Settings.Default.Channel2Enabled)
               numVideo++;
            if (Properties.Settings.Default.Channel3Enabled)
               numVideo++;
            int defBmpWidth = 640;
            int defBmpHeight = 480;
            switch (numVideo)
            {
               case 2:
                  defBmpWidth = 1024;
                  defBmpHeight = 384;
                  break;
               case 3:
                  defBmpWidth = 1024;
                  defBmpHeight = 256;
                  break;
            }

            // One channel therefore gives 640x580, two give 1024x484 and three give 1024x356.
            defBmpHeight += topBandHeight + botBandHeight;

            bmpNormal = new Bitmap(defBmpWidth, defBmpHeight, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            bmpGC = Graphics.FromImage(bmpNormal);

            bmpBlank = new Bitmap(32, 32, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            blankGC = Graphics.FromImage(bmpBlank);
            blankGC.Clear(NextBlankColor());
         }

      }

      /// <summary>
      /// Runs at the target frame rate in Normal mode. It clears the composite and draws each
      /// enabled channel's latest frame into its slot in the middle band with a label. Caption,
      /// time stamp and annotation are added only when some channel is active. During capture the
      /// frame is sent to the file, and the form is repainted.
      /// </summary>
      private void frameTimer_Tick(object sender, EventArgs e)
      {
         if (bmpNormal == null)
         {
            return;
         }

         bmpGC.Clear(AnnotationBackColor);

         // In Playback the videoInput frame is scaled into the composite by aspect ratio before
         // the channel frames are drawn over it.
         if (_operationMode == OperationMode.Playback)
         {
            Bitmap bmp = videoInput.VideoFrame;
            if (bmp != null)
            {
               float f1 = (float)bmp.Width / bmp.Height;
               float f2 = (float)bmpNormal.Width / bmpNormal.Height;

               Rectangle rc = new Rectangle(0, 0, bmpNormal.Width, bmpNormal.Height);
               if (f1 > f2)
                  rc.Height = (int)(rc.Width / f1);
               else
                  rc.Width = (int)(rc.Height * f1);
               rc.X = (bmp.Width - rc.Width) / 2;
               rc.Y = (bmp.Height - rc.Height) / 2;

               bmpGC.DrawImage(bmp, rc);
            }
         }
         // Channel drawing is skipped in dictation and during preview-only capture, where only
         // blank frames are written.
         if (_programMode != ProgramMode.AudioDictation && !(Properties.Settings.Default.VideoPreviewOnly && _operationMode == OperationMode.Capture) )
         {

            int numVideo = 1;
            if (Properties.Settings.Default.Channel2Enabled)
               numVideo++;
            if (Properties.Settings.Default.Channel3Enabled)
               numVideo++;
            Rectangle rc = new Rectangle(0, 0, 1, 1);

            Bitmap bmp1 = videoControl1.VideoFrame;
            Bitmap bmp2 = videoControl2.VideoFrame;
            Bitmap bmp3 = videoControl3.VideoFrame;

            int iDisplay = 0;
            for (int i = 0; i < numVideo; i++)
            {
               // Slot i starts at x = i*W/n and is W/n wide, for example at 0, 341 and 682 for
               // three channels in 1024 pixels. It spans the full height between the bands, and
               // frames are stretched to fill it.
               rc.X = i * bmpNormal.Width / numVideo;
               rc.Y = topBandHeight;
               rc.Width = bmpNormal.Width / numVideo;
               rc.Height = bmpNormal.Height - topBandHeight - botBandHeight;
               switch (iDisplay)
               {
                  case 0:
                     if (bmp1 != null)
                     {
                        bmpGC.DrawImage(bmp1, rc);
                        DrawVideoLabel(videoControl1.Caption, rc.X);
                     }
                     break;
                  case 1:
                     if (bmp2 != null)
                     {
                        bmpGC.DrawImage(bmp2, rc);
                        DrawVideoLabel(videoControl2.Caption, rc.X);
                     }
                     break;
                  case 2:
                     if (bmp3 != null)
                     {
                        bmpGC.DrawImage(bmp3, rc);
                        DrawVideoLabel(videoControl3.Caption, rc.X);
                     }
                     break;
               }

               // Determine next channel to use.
               bool bFound = false;
               for (int j = iDisplay + 1; j < 3 && !bFound; j++)
               {
                     switch (j)
                     {
                        case 1:
                           if (Properties.Settings.Default.Channel2Enabled)
                           {
                              iDisplay = j;
                              bFound = true;
                           }
                           break;
                        case 2:
                           if (Properties.Settings.Default.Channel3Enabled)
                           {
                              iDisplay = j;
                              bFound = true;
                           }
                           break;
                     }
               }
               if (!bFound)
                  break;
            }

            if (videoControl1.ActiveVideo || videoControl2.ActiveVideo || videoControl3.ActiveVideo)
            {
               DrawNormalModeCaption();
               DrawNormalModeTimeStamp();
               DrawNormalModeAnnotation();
            }
         }

         if (_operationMode == OperationMode.Capture)
         {
            if (Properties.Settings.Default.VideoPreviewOnly)
            {
               blankGC.Clear(NextBlankColor());
               // Writes the 32x32 blank frame instead of the composite; its size matches the one
               // StartBmpToFile was given in preview-only mode.
               videoInput.SendBmpToFile(ref bmpBlank);
            }
            else
            {
               // Rotate180FlipX is a vertical flip. The writer receives the frame upside down, and
               // the second call flips it back before OnPaint draws it.
               bmpNormal.RotateFlip(RotateFlipType.Rotate180FlipX);
               videoInput.SendBmpToFile(ref bmpNormal);
               bmpNormal.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
         }

 
         Invalidate();
         return;
      }
 
      /// <summary>
      /// Draws the caption in 18-point Arial at the top-left corner, in the annotation color.
      /// </summary>
      void DrawNormalModeCaption()
      {
         Font f = new Font("Arial",18);
         SolidBrush b = new SolidBrush(AnnotationColor);
         SizeF sz = bmpGC.MeasureString(Caption, f);

          float x = 0;
          float y = 0;

         bmpGC.DrawString(Caption, f, b, x, y);

         f.Dispose();
         b.Dispose();
         
      }
      void DrawBlankModeCaption(Graphics gc, string Caption)
      {
         Font f = new Font("Arial", 18);
         SolidBrush b = new SolidBrush(AnnotationColor);
         SizeF sz = gc.MeasureString(Caption, f);

         float x = (bmpNormal.Width - sz.Width) / 2;
         float y = (bmpNormal.Height - sz.Height) / 2;

         gc.DrawString(Caption, f, b, x, y);

         f.Dispose();
         b.Dispose();
      }

      /// <summary>
      /// Shows the local date and time, right-aligned with a 5-pixel margin at the top of the
      /// bitmap; skipped when time stamps are off.
      /// </summary>
      void DrawNormalModeTimeStamp()
      {
         if (_showTimeStamp == false)
            return;

         DateTime DT = DateTime.Now;
         DT = DT.ToLocalTime();
         string s = DT.ToString();
         Font f = new Font("Arial",18);
         SolidBrush b = new SolidBrush(AnnotationColor);
         SizeF sz = bmpGC.MeasureString(s, f);

         float x = bmpNormal.Width - 5 - sz.Width;
         float y = 0;

         bmpGC.DrawString(s, f, b, x, y);

         f.Dispose();
         b.Dispose();
      }

      /// <summary>
      /// Draws the annotation text centered vertically in the 40-pixel bottom band, then the audio
      /// meter in its last 10 pixels. Both are skipped when annotations are off, and the meter also
      /// needs the shared showAudioMeterOnVideo flag.
      /// </summary>
      void DrawNormalModeAnnotation()
      {
         if (_showAnnotation == true)
         {
            string s = Annotation;
            Font f = new Font("Arial",18);
            SolidBrush b = new SolidBrush(AnnotationColor);
            SizeF sz = bmpGC.MeasureString(s, f);

            float x = 0;
            float y = bmpNormal.Height - botBandHeight + (botBandHeight - sz.Height) / 2;

            bmpGC.DrawString(s, f, b, x, y);

            f.Dispose();
            b.Dispose();

            int y1 = bmpNormal.Height - botAudioMeterHeight;
            // tsAudioLevelValue is used as a percentage of the width and is capped at 90, so the
            // green bar reaches at most 90 percent. With a 640-pixel bitmap and level 45 the bar
            // is 639*0.45 = 287 pixels wide, and the rest is filled black.
            int xLevel = (int)((bmpNormal.Width - 1) * (tsAudioLevelValue / 100.0));
            unsafe
            {
               if (SharedVariable != null)
                  if (SharedVariable->showAudioMeterOnVideo)
                  {
                     bmpGC.FillRectangle(Brushes.LightGreen, new Rectangle(0, y1, xLevel, botAudioMeterHeight));
                     bmpGC.FillRectangle(Brushes.Black, new Rectangle(xLevel, y1, bmpNormal.Width - xLevel, botAudioMeterHeight));
                  }
            }
         }
      }
      /// <summary>
      /// Draws the label at the slot's left edge, with its bottom 2 pixels above the video area.
      /// </summary>
      void DrawVideoLabel(string label, int xPos)
      {
         string s = label;
         Font f = new Font("Arial", 14);
         SolidBrush b = new SolidBrush(AnnotationColor);
         SizeF sz = bmpGC.MeasureString(s, f);

         float x = xPos;
         float y = topBandHeight - 2 - sz.Height;

         bmpGC.DrawString(s, f, b, x, y);

         f.Dispose();
         b.Dispose();
      }
      /// <summary>
      /// Scales the composite into rcNormal. Nothing is drawn while the form is disabled, or
      /// outside Normal mode, where bmpNormal is null.
      /// </summary>
      protected override void OnPaint(PaintEventArgs e)
      {
         base.OnPaint(e);
         Graphics g = e.Graphics;
         if (bmpNormal != null && Enabled)
         {
            g.DrawImage(bmpNormal, rcNormal);
         }
      }

      

      /// <summary>
      /// Saves img as JPEG at the given quality (callers pass 100), overwriting any file at path;
      /// it returns without writing if no JPEG encoder is installed.
      /// </summary>
      void saveJpeg(string path, Bitmap img, long quality)
      {
         System.Drawing.Imaging.EncoderParameter qualityParam = new System.Drawing.Imaging.EncoderParameter(System.Drawing.Imaging.Encoder.Quality, quality);

         System.Drawing.Imaging.ImageCodecInfo jpegCodec = getEncoderInfo("image/jpeg");
         if (jpegCodec == null)
         {
            return;
         }

         System.Drawing.Imaging.EncoderParameters encoderParams = new System.Drawing.Imaging.EncoderParameters(1);
         encoderParams.Param[0] = qualityParam;

         // Through a stream, which MONO_IOMAP maps: Image.Save(string) hands the path to libgdiplus as is.
         using (Stream file = File.Create(path)) img.Save(file, jpegCodec, encoderParams);
      }


      /// <summary>
      /// Linear search of the installed encoders by MIME type; returns null when none matches.
      /// </summary>
      System.Drawing.Imaging.ImageCodecInfo getEncoderInfo(string mimeType)
      {
         System.Drawing.Imaging.ImageCodecInfo[] codecs;
         codecs = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders();

         for (int i = 0; i < codecs.Length; i++)
         {
            if (codecs[i].MimeType == mimeType)
               return codecs[i];
         }
         return null;
      }

      /// <summary>
      /// One-shot: ends the 300 ms red bold highlight and, by disabling itself, lets snapshot
      /// clicks through again.
      /// </summary>
      private void timerSnapShot_Tick(object sender, EventArgs e)
      {
         timerSnapShot.Enabled = false;
         snapshotToolStripMenuItem.ForeColor = _oldSnapshotColor;
         snapshotToolStripMenuItem.Font = _oldSnapshotFont;
      }

      /// <summary>
      /// In dictation, recording starts only from AudioPreview, and any other state goes back to
      /// preview. The whole handler is ignored during the start delay.
      /// </summary>
      private void recordToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (_bDelayStart == true)
         {
            return;
         }

         switch (_programMode)
         {
            case ProgramMode.Normal:
                  // In Normal mode, recording starts only from Unknown, Preview or Stopped.
                  // Any other state goes to StopRecordStartPreview.
                  if ((_operationMode == OperationMode.Unknown) || (_operationMode == OperationMode.Preview) || (_operationMode == OperationMode.Stopped))
                  {
                     StartRecordFunction();
                  }
                  else
                  {
                     StopRecordStartPreview();
                  }
               break;
            case ProgramMode.AudioDictation:
               if (_operationMode != OperationMode.AudioPreview)
                  {
                     StopRecordStartPreview();
                  }
                  else
                  {
                     StartRecordFunction();
                  }
               break;
         }
      }

      /// <summary>
      /// Snapshot clicks are dropped during the start delay and during the 300 ms highlight, which
      /// limits how often shots are taken; outside Normal mode nothing happens.
      /// </summary>
      private void snapshotToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (_bDelayStart == true)
         {
            return;
         }
         if (timerSnapShot.Enabled == true)
            return;

         if (_programMode == ProgramMode.Normal)
         {
             TakeSnapshot();
         }
      }

      /// <summary>
      /// Saves the frame chosen by the SnapshotCameraSelect setting (1 to 3) when that channel is
      /// active; in every other case it saves the whole composite. With no active channel it only
      /// shows a warning, and the count is unchanged.
      /// </summary>
      public void TakeSnapshot()
      {
         int SnapshotCameraSelect = 0;
         if (videoControl1.ActiveVideo == true && Properties.Settings.Default.SnapshotCameraSelect == 1)
         {
             SnapshotCameraSelect = 1;
         }
         if (videoControl2.ActiveVideo == true && Properties.Settings.Default.SnapshotCameraSelect == 2)
         {
             SnapshotCameraSelect = 2;
         }
         if (videoControl3.ActiveVideo == true && Properties.Settings.Default.SnapshotCameraSelect == 3)
         {
             SnapshotCameraSelect = 3;
         }
         if (videoControl1.ActiveVideo == true || videoControl2.ActiveVideo == true || videoControl3.ActiveVideo == true)
         {
             SnapshotCount++;
             txtSnapshotsTaken.Text = SnapshotCount.ToString();
             string folderSlash = "";
             // SnapshotFolder must be non-empty here because its last character is read directly;
             // on the menu path it was set by the VIDEO role.
             if (SnapshotFolder[SnapshotFolder.Length - 1] != '\\')
             {
                 folderSlash = "\\";
             }
             String subDir = SnapshotFolder + folderSlash + "Biometrics";
             if (!Directory.Exists(subDir))
             {
                 Directory.CreateDirectory(subDir);
             }

             // The path is <SnapshotFolder>\Biometrics\<SnapshotPrefix><count>.jpg. The count is
             // not padded and goes up on every shot, including shots that fail to save.
             string fNameCompile = SnapshotFolder + folderSlash + @"Biometrics\" + SnapshotPrefix + SnapshotCount + ".jpg";
             switch (SnapshotCameraSelect)
             {
                 case 0:      // Take a full video snapshot
                     saveJpeg(fNameCompile, bmpNormal, 100);
                     break;
                 case 1:
                     saveJpeg(fNameCompile, videoControl1.VideoFrame, 100);
                     break;
                 case 2:
                     saveJpeg(fNameCompile, videoControl2.VideoFrame, 100);
                     break;
                 case 3:
                     saveJpeg(fNameCompile, videoControl3.VideoFrame, 100);
                     break;
                 default:        // Take a full video snapshot
                     saveJpeg(fNameCompile, bmpNormal, 100);
                     break;
             }

             // The current font and color are saved before the highlight so that
             // timerSnapShot_Tick can restore them.
             _oldSnapshotFont = snapshotToolStripMenuItem.Font;
             _oldSnapshotColor = snapshotToolStripMenuItem.ForeColor;

             Font f2 = new Font(_oldSnapshotFont, FontStyle.Bold);
             snapshotToolStripMenuItem.Font = f2;
             snapshotToolStripMenuItem.ForeColor = Color.Red;
             timerSnapShot.Interval = 300;
             timerSnapShot.Enabled = true;

             _soundPlayer.Play();

         }
         else
         {
             MessageBox.Show(MultiLang.ml.ml_string(85, "No need to waste a snapshot on an empty screen.") , MultiLang.ml.ml_string(86, "WARNING: No video running."));
         }
      }

      /// <summary>
      /// Fires once, about 2000 ms after construction. Session logging starts in the folder above
      /// any dictations subfolder. Then the wait cursor and mouse capture are released and record
      /// clicks are allowed.
      /// </summary>
      private void timerDelayedStart_Tick(object sender, EventArgs e)
      {
         timerDelayedStart.Enabled = false;

         if (argSessionFolder.Length > 0)
         {
            string sBase = argSessionFolder;
            // For a folder of the form session\dictations\, the log base becomes session.
            int pos = sBase.LastIndexOf("\\dictations\\");
            if (pos >= 0)
                sBase = sBase.Substring(0, pos);
            pSLM.StartSessionLogging(sBase);
            pSLM.LogMessage(argSessionFolder, "MultiVideo Window: " + argRole + " mode.");
         }

         Enabled = true;
         _bDelayStart = false;
         timerDelayedStart.Enabled = false;
         Capture = false;
         Cursor.Current = Cursors.Default;

         // The role from the command line decides the first action after the delay. AUDIO records
         // at once if a device is confirmed, unless started in AudioPreview. VIDEO records only if
         // started in Capture, or previews if the mode is Unknown or Preview. Without a role it
         // always previews.
         switch (_programRole)
         {
            case ProgramRole.AudioDictation:
               if (_operationMode == OperationMode.AudioCapture && _fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) > 0)
               {
                  StartRecordFunction();
               }
               else
               {
                  StopRecordStartPreview();
               }
               break;
            case ProgramRole.VideoRecorder:
               if ((_operationMode == OperationMode.Unknown) || (_operationMode == OperationMode.Preview))
               {
                  StopRecordStartPreview();
               }
               if (_operationMode == OperationMode.Capture)
               {
                  StartRecordFunction();
               }
               break;
            case ProgramRole.Normal:
               StopRecordStartPreview();
               break;
         }
      }
      #endregion *********************************************************

      /// <summary>
      /// Maps the mouse position inside rcNormal to a screen slot, walks that many enabled channels
      /// from channel 1, and opens that channel's settings. Outside Normal mode, or outside the
      /// picture, it does nothing.
      /// </summary>
      private void toolStripMenuCameraOptions_Click(object sender, EventArgs e)
      {

         if (_programMode == ProgramMode.Normal)
         {
            // Request from normal mode, open the setup window for the channe at the mouse position.
            if (_mouseX >= rcNormal.X && _mouseX <= rcNormal.Right && _mouseY >= rcNormal.Y && _mouseY <= rcNormal.Bottom)
            {
               int numVideo = 1;
               if (Properties.Settings.Default.Channel2Enabled)
                  numVideo++;
               if (Properties.Settings.Default.Channel3Enabled)
                  numVideo++;


               int videoWidth = rcNormal.Width / numVideo;
               // Example: rcNormal.X 100, width 600 and channels 1 and 3 enabled give 300-pixel
               // slots. A click at x 450 is slot (450-100)/300 = 1; one step of the walk skips
               // index 1 and lands on index 2, so channel 3's settings open.
               int iVideoChannel = ((_mouseX - rcNormal.X) / videoWidth);
               int iDisplay = 0;
               for (; iVideoChannel > 0; iVideoChannel--)
               {
                  // Determine next channel to use.
                  bool bFound = false;
                  for (int i = iDisplay + 1; i < 3 && !bFound; i++)
                  {
                        switch (i)
                        {
                           case 1:
                              if (Properties.Settings.Default.Channel2Enabled)
                              {
                                 iDisplay = i;
                                 bFound = true;
                              }
                              break;
                           case 2:
                              if (Properties.Settings.Default.Channel3Enabled)
                              {
                                 iDisplay = i;
                                 bFound = true;
                              }
                              break;
                        }
                  }
                  if (!bFound)
                     break;
               }
               // If the walk ran out of enabled channels before reaching the slot, the debug
               // message below is shown. This happens for a click exactly on the right edge, where
               // the slot number equals the channel count.
               if (iVideoChannel == 0)
               {
                  switch (iDisplay)
                  {
                     case 0:
                        videoControl1.ShowSettingsWindow();
                        return;
                     case 1:
                        videoControl2.ShowSettingsWindow();
                        return;
                     case 2:
                        videoControl3.ShowSettingsWindow();
                        return;
                  }
               }

               MessageBox.Show( MultiLang.ml.ml_string(89, "DEBUG: Unable to locate channel for camera setup."));
            }
         }

      }

      private void Form1_MouseMove(object sender, MouseEventArgs e)
      {
         _mouseX = e.X;
         _mouseY = e.Y;
      }

      /// <summary>
      /// Returns the text after the last backslash. With no backslash pos is -1, and the whole
      /// string comes back.
      /// </summary>
      public string ParseFileName(string path)
      {
         int pos = path.LastIndexOf('\\');
         return path.Remove(0, pos + 1);
      }

      /// <summary>
      /// Puts the form into Stopped after an audio error or stop: menus are re-enabled, the shared
      /// file path and recording flags are cleared, and the elapsed seconds are zeroed.
      /// StopVideoFunction does the same with the video icon and title.
      /// </summary>
      public void StopAudioFunction()
      {
         optionsToolStripMenuItem.Enabled = true;
         modeToolStripMenuItem.Enabled = true;
         recordToolStripMenuItem.Enabled = true;
         SetSharedMemoryFilePath("");

         recordToolStripMenuItem.BackColor = BackColor;
         recordToolStripMenuItem.Image = Properties.Resources.micro_32x32;
         _operationMode = OperationMode.Stopped;
         Text = MultiLang.ml.ml_string(90,"Multivideo - AUDIO STOPPED");
         unsafe
         {
            SharedVariable->runRecording = false;
            SharedVariable->chartRecording = false;
            SharedVariable->video1Seconds = 0;
         }
      }

      public void StopVideoFunction()
      {
         optionsToolStripMenuItem.Enabled = true;
         modeToolStripMenuItem.Enabled = true;
         recordToolStripMenuItem.Enabled = true;
         SetSharedMemoryFilePath("");

         recordToolStripMenuItem.BackColor = BackColor;
         recordToolStripMenuItem.Image = Properties.Resources.Record_Video_32x32;
         _operationMode = OperationMode.Stopped;
         Text = MultiLang.ml.ml_string(91, "Multivideo - VIDEO STOPPED");
         unsafe
         {
            SharedVariable->runRecording = false;
            SharedVariable->chartRecording = false;
            SharedVariable->video1Seconds = 0;
         }
      }
      
      /// <summary>
      /// Starts recording for the current mode. Pause is reset first, which also calls
      /// videoInput.Run. Every failure path shows a message and leaves the form in Stopped through
      /// the matching stop function.
      /// </summary>
      public void StartRecordFunction()
      {
         pauseToolStripMenuItem.Visible = false;
         SetPauseMode(  false );

         if (_programMode == ProgramMode.AudioDictation)
         {
            videoControl1.StopVideo();
            videoControl2.StopVideo();
            videoControl3.StopVideo();
            videoInput.Stop();

            // The pause button is shown only for audio recordings.
            pauseToolStripMenuItem.Visible = true;

            optionsToolStripMenuItem.Enabled = false;
            modeToolStripMenuItem.Enabled = false;
            recordToolStripMenuItem.Enabled = true;

            videoInput.CameraID = 0;
            // The confirmed device value is converted to videoInput's minus-one form. A value of 0
            // or less means no usable device and leads to the else branch below.
            videoInput.AudioID = _fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) - 1;
            audioDeviceStatus.Text = Properties.Settings.Default.NormalModeAudioDeviceName;


            if (_fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) > 0)
            {
               // A new wma name is picked so an earlier recording is not overwritten. Its path is
               // published to shared memory before the writer starts and is cleared again on
               // failure.
               AudioCaptureFile = BuildNextFileName(argSessionFolder, argFName, "wma");
               SetSharedMemoryFilePath(AudioCaptureFile);

               if (!videoInput.StartAudioToFile(AudioCaptureFile))
               {
                  MessageBox.Show(MultiLang.ml.ml_string(92,"Unable to start recording.  There is a device or file problem."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
                  StopAudioFunction();
                  return;
               }
               recordToolStripMenuItem.BackColor = Color.Red;
               recordToolStripMenuItem.Image = Properties.Resources.micro_32x32;
               _operationMode = OperationMode.AudioCapture;
               Text = MultiLang.ml.ml_string(93,"Multivideo - RECORDING AUDIO: ") + ParseFileName(AudioCaptureFile);
               mkRecordingIcon.Reset();
               unsafe
               {
                  SharedVariable->runRecording = true;
                  SharedVariable->chartRecording = true;
                  SharedVariable->video1Seconds = 0;
               }
            }
            else
            {
               MessageBox.Show("An audio device has not been selected or detected.", "MultiVideo Window");
               StopAudioFunction();
               return;
            }
         }

         if (_programMode == ProgramMode.Normal)
         {
            optionsToolStripMenuItem.Enabled = false;
            modeToolStripMenuItem.Enabled = false;
            recordToolStripMenuItem.Enabled = true;
 
            // Normal capture records the composite built from the channel previews. The channels
            // therefore restart as previews with no audio, and the audio device goes to videoInput
            // instead.
            videoControl1.StopVideo();
            videoControl2.StopVideo();
            videoControl3.StopVideo();
            videoInput.Stop();

            videoControl1.AudioID = 0;      // NO AUDIO
            videoControl2.AudioID = 0;      // NO AUDIO
            videoControl3.AudioID = 0;      // NO AUDIO
            videoInput.CameraID = 0;
            videoInput.AudioID = Properties.Settings.Default.NormalModeAudioDeviceIndex - 1;
            audioDeviceStatus.Text = Properties.Settings.Default.NormalModeAudioDeviceName;

            if (_fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) > 0)
            {
               if (_fOptions.GetConfirmedVideoDevice(Properties.Settings.Default.Channel1VideoDeviceIndex) > 0)
               {
                  videoControl1.StartPreview();
                  if (Properties.Settings.Default.Channel2Enabled)
                  {
                     videoControl2.StartPreview();               
                  }
                  if (Properties.Settings.Default.Channel3Enabled)
                  {
                     videoControl3.StartPreview();
                  }
                  // Recovers the frame rate from the timer period, for example 1000/66 = 15.
                  int fps = 1000 / frameTimer.Interval;

                  // The video file, the annotation xml and the shared path all use one base name,
                  // for example Test0003.wmv and Test0003.xml.
                  VideoCaptureFile = BuildNextFileName(argSessionFolder, argFName, "wmv");
                  XMLWorkspace = new AnnotationWorkspace();
                  VideoAnnotationFile = BuildXMLFileName(VideoCaptureFile);

                  SetSharedMemoryFilePath(VideoCaptureFile);

                  int videoWidth = bmpNormal.Width;
                  int videoHeight = bmpNormal.Height;
                  // Preview-only recording writes 32x32 blank frames, so the writer is opened at
                  // that size instead of the composite size.
                  if (Properties.Settings.Default.VideoPreviewOnly)
                  {
                     videoWidth = bmpBlank.Width;
                     videoHeight = bmpBlank.Height;
                  }
                  if (videoInput.StartBmpToFile(videoWidth, videoHeight, VideoCaptureFile, fps, Properties.Settings.Default.VideoQuality))
                  {
                     recordToolStripMenuItem.BackColor = Color.Red;
                     recordToolStripMenuItem.Image = Properties.Resources.Symbol_Stop_32x32;
                     _operationMode = OperationMode.Capture;
                     Text = MultiLang.ml.ml_string(102,"Multivideo - RECORDING VIDEO: ") + ParseFileName(VideoCaptureFile);
                     mkRecordingIcon.Reset();

                     unsafe
                     {
                        SharedVariable->video1Seconds = 0;
                        SharedVariable->runRecording = true;
                        SharedVariable->chartRecording = true;
                     }
                     return;
                  }
                  else
                  {
                     MessageBox.Show(MultiLang.ml.ml_string(95,"Video Record: Unspecified error.  Unable to set up the media stream."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
                     StopVideoFunction();
                     return;
                  }
               }
               else
               {
                  MessageBox.Show(MultiLang.ml.ml_string(96,"A video device has not been selected, or there had been a hardware change.  Go to Tools->Options to configure the hardware."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
                  StopVideoFunction();
                  return;
               }
            }
            else
            {
               // With no confirmed audio device, video recording does not start. StopAudioFunction
               // is used here, so the audio icon and title appear even in Normal mode.
               MessageBox.Show(MultiLang.ml.ml_string(97,"An audio device has not been selected, or there has been a hardware change.  Go to Tools->Options to configure the hardware."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
               StopAudioFunction();
               return;
            }
         }
   }
      /// <summary>
      /// Ends any recording and restarts preview for the current mode. The shared recording flags,
      /// the front-end list flag and the file path are cleared first.
      /// </summary>
      public void StopRecordStartPreview()
      {
         pauseToolStripMenuItem.Visible = false;
         SetPauseMode(false);

         unsafe
         {
            SharedVariable->runRecording = false;
            SharedVariable->chartRecording = false;
            SharedVariable->allowedToUpdateFrontEndList = 0;
         }
         SetSharedMemoryFilePath("");

         if (_programMode == ProgramMode.AudioDictation)
         {
            recordToolStripMenuItem.BackColor = BackColor;
            recordToolStripMenuItem.Image = Properties.Resources.micro_32x32;
            recordToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;
            optionsToolStripMenuItem.Enabled = true;

            videoInput.Stop();
            videoInput.CameraID = 0;
            videoInput.AudioID = Properties.Settings.Default.NormalModeAudioDeviceIndex-1;

            if (_fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) > 0)
            {
               audioDeviceStatus.Text = Properties.Settings.Default.NormalModeAudioDeviceName;

               // A preview that fails to start leaves the form in Stopped through
               // StopAudioFunction.
               if (!videoInput.StartAudioPreview())
               {
                  MessageBox.Show(MultiLang.ml.ml_string(98,"Unable to start the selected device."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
                  StopAudioFunction();
                  return;
               }

               _operationMode = OperationMode.AudioPreview;
               Text = MultiLang.ml.ml_string(100,"Multivideo - PREVIEW AUDIO");
            }
            else
            {
               MessageBox.Show(MultiLang.ml.ml_string(97,"An audio device has not been selected, or there has been a hardware change.  Go to Tools->Options to configure the hardware."),MultiLang.ml.ml_string(99,"MultiVideo Window"));
               StopAudioFunction();
               return;
            }
         }

         if (_programMode == ProgramMode.Normal)
         {
            recordToolStripMenuItem.BackColor = BackColor;
            recordToolStripMenuItem.Image = Properties.Resources.Record_Video_32x32;
            recordToolStripMenuItem.Enabled = true;

            optionsToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;

            videoInput.Stop();
            videoControl1.StopVideo();
            videoControl2.StopVideo();
            videoControl3.StopVideo();

            // Do not use all the audio devices, otherwise we can't stop the preview devices!
            videoControl1.AudioID = Properties.Settings.Default.NormalModeAudioDeviceIndex;
            videoControl2.AudioID = 0;      // NO AUDIO
            videoControl3.AudioID = 0;      // NO AUDIO

            // In Preview mode OnAudioLevelTimer reads peaks from channel 1, which is why only that
            // control gets the audio device.
            videoControl1.StartPreview();
            if (Properties.Settings.Default.Channel2Enabled) { videoControl2.StartPreview(); }
            if (Properties.Settings.Default.Channel3Enabled) { videoControl3.StartPreview(); }
            _operationMode = OperationMode.Preview;
            Text = MultiLang.ml.ml_string(101,"Multivideo - PREVIEW VIDEO");
         }
      }
      /// <summary>
      /// Stops recording and leaves the devices idle in Stopped without starting a preview; the
      /// shared flags and file path are cleared as in StopRecordStartPreview.
      /// </summary>
      public void StopAudioVideoRecord()
      {
         unsafe
         {
            SharedVariable->runRecording = false;
            SharedVariable->chartRecording = false;
         }
         SetSharedMemoryFilePath("");

         if (_programMode == ProgramMode.AudioDictation)
         {
            recordToolStripMenuItem.BackColor = BackColor;
            recordToolStripMenuItem.Image = Properties.Resources.micro_32x32;
            recordToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;
            optionsToolStripMenuItem.Enabled = true;

            videoInput.Stop();
            videoInput.CameraID = 0;
            videoInput.AudioID = _fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) - 1;

            _operationMode = OperationMode.Stopped;
            return;
         }
         if (_programMode == ProgramMode.Normal)
         {
            recordToolStripMenuItem.BackColor = BackColor;
            recordToolStripMenuItem.Image = Properties.Resources.Record_Video_32x32;
            recordToolStripMenuItem.Enabled = true;

            optionsToolStripMenuItem.Enabled = true;
            modeToolStripMenuItem.Enabled = true;

            videoInput.Stop();
            videoInput.AudioID = _fOptions.GetConfirmedAudioDevice(Properties.Settings.Default.NormalModeAudioDeviceIndex) - 1;
            
            videoControl1.StopVideo();
            videoControl2.StopVideo();
            videoControl3.StopVideo();

            // Do not use all the audio devices, otherwise we can't stop the preview devices!
            videoControl1.AudioID = 0;      // NO AUDIO
            videoControl2.AudioID = 0;      // NO AUDIO
            videoControl3.AudioID = 0;      // NO AUDIO


            _operationMode = OperationMode.Stopped;
            return;
         }
      }


      /// <summary>
      /// Runs at the default timer interval and rebuilds the title on each tick. While capturing,
      /// the title names the recording file. While minimized during a recording, it shows the
      /// elapsed time plus the file name, and the icon switches to the recording icon.
      /// </summary>
      private void timerRecordingIcon_Tick(object sender, EventArgs e)
      {
         string s = Text;

         if (_operationMode == OperationMode.AudioCapture)
         {
            s = MultiLang.ml.ml_string(93, "Multivideo - RECORDING AUDIO: ") + ParseFileName(AudioCaptureFile);
         }
         else if (_operationMode == OperationMode.Capture)
         {
            s = MultiLang.ml.ml_string(102, "Multivideo - RECORDING VIDEO: ") + ParseFileName(VideoCaptureFile);
         }

         if (WindowState == FormWindowState.Minimized)
         {
            if (_operationMode == OperationMode.AudioCapture || _operationMode == OperationMode.Capture)
            {
               s = "[" + mkRecordingIcon.ElapsedTimeString() + "] ";
               if (_operationMode == OperationMode.Capture)
               {
                  s += ParseFileName(VideoCaptureFile);
               }
               else
               {
                  s += ParseFileName(AudioCaptureFile);
               }
            }
         }

         // The title is written only when it differs, so an unchanged title is not reassigned on
         // every tick.
         if (s != Text)
         {
            Text = s;
         }
         if (WindowState != FormWindowState.Minimized)
         {
            Icon = _programIcon;
         }
         else
         {
            if (_operationMode == OperationMode.AudioCapture || _operationMode == OperationMode.Capture)
            {
               Icon = mkRecordingIcon.GetIcon();
            }
            else
            {
               Icon = _programIcon;
            }
         }
      }

      /// <summary>
      /// Reapplies the localized texts after a language change. It also resets the title, mode
      /// status, audio status and snapshot counter display to their default texts, whatever the
      /// current state.
      /// </summary>
      protected virtual void ml_UpdateControls()
      {
         Text = MultiLang.ml.ml_string(1, "MultiVideo - PREVIEW MODE");
         audioDeviceStatus.Text = MultiLang.ml.ml_string(5, "Off");
         audioDictationToolStripMenuItem.Text = MultiLang.ml.ml_string(15, "&Audio Dictation");
         exitToolStripMenuItem.Text = MultiLang.ml.ml_string(9, "&Exit");
         fileToolStripMenuItem.Text = MultiLang.ml.ml_string(10, "&File");
         modeToolStripMenuItem.Text = MultiLang.ml.ml_string(16, "&Mode");
         normalModeToolStripMenuItem.Text = MultiLang.ml.ml_string(14, "&Video");
         optionsToolStripMenuItem.Text = MultiLang.ml.ml_string(11, "&Options");
         recordToolStripMenuItem.Text = MultiLang.ml.ml_string(18, "&Record");
         recordToolStripMenuItem.ToolTipText = MultiLang.ml.ml_string(19, "Toggles record on/off.");
         snapshotToolStripMenuItem.Text = MultiLang.ml.ml_string(17, "&Snapshot");
         statusMode.Text = MultiLang.ml.ml_string(3, "Independent");
         toolsToolStripMenuItem.Text = MultiLang.ml.ml_string(12, "&Tools");
         toolStripMenuCameraOptions.Text = MultiLang.ml.ml_string(20, "&Camera Setup");
         toolStripStatusLabel1.Text = MultiLang.ml.ml_string(2, "Mode:");
         toolStripStatusLabel3.Text = MultiLang.ml.ml_string(4, "Audio:");
         toolStripStatusLabel5.Text = MultiLang.ml.ml_string(6, "Snapshots:");
         txtSnapshotsTaken.Text = MultiLang.ml.ml_string(7, "0");


         videoControl1.Annotation = MultiLang.ml.ml_string(69, "This is the annotation...");
         videoControl1.Caption = MultiLang.ml.ml_string(70, "Title");
         videoControl1.VideoName = MultiLang.ml.ml_string(5, "Off");
         videoControl2.Annotation = MultiLang.ml.ml_string(69, "This is the annotation...");
         videoControl2.Caption = MultiLang.ml.ml_string(70, "Title");
         videoControl2.VideoName = MultiLang.ml.ml_string(5, "Off");
         videoControl3.Annotation = MultiLang.ml.ml_string(69, "This is the annotation...");
         videoControl3.Caption = MultiLang.ml.ml_string(70, "Title");
         videoControl3.VideoName = MultiLang.ml.ml_string(5, "Off");
         videoInput.NoVideoMessage = MultiLang.ml.ml_string(68, "NO VIDEO");
         videoSetupToolStripMenuItem.Text = MultiLang.ml.ml_string(13, "&Individual");
      }

      /// <summary>
      /// Removing with a new delegate for the same method and target removes the earlier
      /// subscription, so the static language event no longer holds this form.
      /// </summary>
      public void Form1_Disposed(object sender, System.EventArgs e)
      {
          MLRuntime.MLRuntime.LanguageChanged -= new MLRuntime.MLRuntime.LanguageChangedDelegate(ml_UpdateControls);
      }

      /// <summary>
      /// Rewrites the entire workspace as UTF-8 XML, replacing the file each time. It logs the save
      /// in the file's folder through its own session log manager.
      /// </summary>
      public void SaveXMLWorkspace( AnnotationWorkspace Work, string XmlFilePath )
      {
          string sBase = XmlFilePath;
          // Keeps the folder part including the trailing backslash; with no backslash the result
          // is empty.
          sBase = sBase.Substring(0, sBase.LastIndexOf("\\") + 1);

          SessionLogManager.CSessionLogManager SLM = new SessionLogManager.CSessionLogManager();

          SLM.StartSessionLogging(sBase);
          SLM.LogMessage(sBase, MultiLang.ml.ml_string(145, "Saving video annotations: ") + XmlFilePath);

          XmlSerializer oSerializer = new XmlSerializer(typeof(AnnotationWorkspace));
          TextWriter oFileWriter = new StreamWriter(XmlFilePath, false, Encoding.UTF8);

          oSerializer.Serialize(oFileWriter, Work);
          oFileWriter.Close();

          SLM.StopSessionLogging(sBase);
      }



      /// <summary>
      /// Replaces the text after the last dot with xml, so Test0001.wmv becomes Test0001.xml. The
      /// name must contain a dot; BuildNextFileName always adds one.
      /// </summary>
      public string BuildXMLFileName(string fName)
      {
         int pos = fName.LastIndexOf('.');
         return fName.Substring(0, pos) + ".xml";
      }

      /// <summary>
      /// Annotations are accepted only while recording video in Normal mode. The time stamp is
      /// taken before the dialog opens, so it marks the click: 12.345 shared seconds become 12345
      /// ms. Cancelling the dialog adds nothing.
      /// </summary>
      private void addToolStripMenuItem_Click(object sender, EventArgs e)
      {
         if (_programMode == ProgramMode.Normal && _operationMode == OperationMode.Capture)
         {
            long tsAnnotation;
            unsafe
            {
               tsAnnotation = (long)(SharedVariable->video1Seconds * 1000.0);
            }
            NewAnnotationForm form = new NewAnnotationForm();
            if (form.ShowDialog() == DialogResult.OK)
            {
               AnnotationEntry ent = new AnnotationEntry();
               ent.Name = form.AnnotationName;
               ent.Text = form.AnnotationText;
               ent.TimeStamp = tsAnnotation;

               XMLWorkspace.Annotations.Add(ent);

               // Each added annotation rewrites the whole file, so the file on disk always holds
               // the full list.
               SaveXMLWorkspace(XMLWorkspace, VideoAnnotationFile);
            }
         }
         else
         {
            MessageBox.Show(MultiLang.ml.ml_string(146, "Annotations may only be added during a video recording."));
         }
      }

      private void pauseToolStripMenuItem_Click(object sender, EventArgs e)
      {
         SetPauseMode( !PauseMode );
      }


      bool PauseMode { get; set; }

      /// <summary>
      /// Keeps the flag, menu image and text in step with the writer: true pauses videoInput, and
      /// false resumes it.
      /// </summary>
      void SetPauseMode(bool bState)
      {
         PauseMode = bState;
         if (PauseMode)
         {
            pauseToolStripMenuItem.Image = Properties.Resources.Playback_32x32;
            pauseToolStripMenuItem.Text = MultiLang.ml.ml_string(147, "Continue");
            videoInput.Pause();
         }
         else
         {
            pauseToolStripMenuItem.Image = Properties.Resources.Pause_32x32;
            pauseToolStripMenuItem.Text = MultiLang.ml.ml_string(143, "Pause");
            videoInput.Run();
         }
      }


      /// <summary>
      /// Coefficients of the second-order recursive filter in MeterFilter. Their sums match (0.2929
      /// + 0.5858 + 0.2929 = 1.1716, and 1 + 0 + 0.1716 = 1.1716), so a steady input settles at the
      /// same value.
      /// </summary>
      double[] ACoef = { 0.2928932188133357, 0.5857864376266714, 0.2928932188133357 };
      double[] BCoef = { 1.0, 4.878E-17, 0.1715728752538099 };
      /// <summary>
      /// The last three inputs and outputs, newest at index 0; they carry over from tick to tick
      /// and are never reset.
      /// </summary>
      double[] y = { 0.0f, 0.0f, 0.0f };
      double[] x = { 0.0f, 0.0f, 0.0f };
      /// <summary>
      /// Filtered meter level from 0 to 90. OnAudioLevelTimer writes it, and
      /// DrawNormalModeAnnotation reads it as a percentage.
      /// </summary>
      double tsAudioLevelValue;
      /// <summary>
      /// Runs every 50 ms from form creation. In Unknown, Preview or Stopped it averages channel
      /// 1's left and right peaks; in every other state, including audio preview and capture, it
      /// uses videoInput's peaks.
      /// </summary>
      private void OnAudioLevelTimer(object sender, EventArgs e)
      {
         double v1 = 0;

         unsafe
         {
            if ((_operationMode == OperationMode.Unknown) || (_operationMode == OperationMode.Preview) || (_operationMode == OperationMode.Stopped))
            {
               v1 = videoControl1.GetAudioAmplitude();
               v1 = (videoControl1.VolumePeakL + videoControl1.VolumePeakR) / 2.0;
            }
            else
            {
               v1 = videoInput.GetAudioAmplitude();
               v1 = (videoInput.VolumePeakL + videoInput.VolumePeakR) / 2.0;
            }
         }
         // Converts the peak to decibels, subtracts 35 and scales by 2.25: a peak of 1000 gives
         // (60 - 35) * 2.25 = 56.25, and a peak of 100 gives 11.25. A zero peak gives negative
         // infinity, which the clamp turns into 0.
         double level2 = (20 * Math.Log10(v1)) - 35.0f;
         level2 *= 2.25;
         if (level2 > 90) { level2 = 90; }
         if (level2 < 0) { level2 = 0; } //cut-off setting from original code
         // Clamped again after filtering so the stored value stays between 0 and 90.
         level2 = MeterFilter(level2);
         if (level2 > 90) level2 = 90;
         if (level2 < 0) level2 = 0;

         tsAudioLevelValue = level2;
      }
      /// <summary>
      /// Shifts both histories by one, then computes y0 = A0*x0 + A1*x1 + A2*x2 - B1*y1 - B2*y2;
      /// BCoef[0] is not used.
      /// </summary>
      private double MeterFilter(double NewSample)
      {
         x[2] = x[1];
         x[1] = x[0];
         y[2] = y[1];
         y[1] = y[0];

         x[0] = NewSample;
         y[0] = ACoef[0] * x[0];
         for (int i = 1; i <= 2; i++) // AR filter
         {
            y[0] = y[0] + (ACoef[i] * x[i]) - ((BCoef[i] * y[i]));
         }

         return y[0];
      }
   }
}
