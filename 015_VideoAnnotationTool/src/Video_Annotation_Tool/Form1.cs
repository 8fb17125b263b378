/*
 * Drives a Windows Forms tool that opens a still image or video file, shows it, and keeps a list
 * of named text annotations in an XML file beside the media. Each annotation appears in three
 * views built in the same order: the XMLWorkspace list, one row in dgvMain and one tab in tcMain.
 * Because of that shared order, one index picks the same entry in all three, and
 * SyncronizeSelectedItems keeps them aligned and seeks video to the entry's millisecond timestamp.
 * A 32 ms timer copies video frames and the playing position into the picture box and trackbar.
 * With the REMOTE argument, the form binds a named shared-memory block, publishes visibility,
 * position and length there, and posts play, pause and seek commands once WaitForRCommand returns.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Xml.Serialization;
using System.Text;
using System.ComponentModel;

using VideoInputDLL;

using SessionLogManager;

using Common;


using MultiLang;
using MLRuntime;


namespace Video_Annotation_Tool
{
    /// <summary>
    /// DoLayout enables the transport controls and trackbar for Video and disables them for None;
    /// Still leaves them as they were.
    /// </summary>
    public enum ImageMode
    {
        None,
        Video,
        Still
    };

    /// <summary>
    /// Annotation shows the grid, tabs and annotation buttons; Playback hides them and shrinks the
    /// window.
    /// </summary>
    public enum ViewMode
    {
        Annotation,
        Playback
    };

    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    public partial class Form1 : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private PictureBox pbMain;
        private MenuStrip menuStrip1;

        private ToolStripMenuItem fileToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ToolStripMenuItem saveToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem exitToolStripMenuItem;
        private TrackBar2 tbMain;
        private Button btnPlayPause;
        private Button btnStop;
        private Button btnAddAnno;
        private Button btnDelAnno;
        private Button btnRewind;
        private ToolStripMenuItem annotationToolStripMenuItem;
        private ToolStripMenuItem addToolStripMenuItem;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripMenuItem clearALLToolStripMenuItem;
        private OpenFileDialog openMediaFileDialog;
        private TabControl tcMain;
        private GroupBox gbVideoControls;
        private GroupBox gbAnnotation;
        private DataGridView dgvMain;
        private DataGridViewTextBoxColumn Annotations;
        private System.Windows.Forms.Timer timerVideoPlayback;
        private ToolStripMenuItem printToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator2;
        private Label lblTimeIndicator;
        private ToolStripMenuItem viewToolStripMenuItem;
        private ToolStripMenuItem playbackToolStripMenuItem;
        private ToolStripMenuItem annotationToolStripMenuItem1;
        public System.Windows.Forms.Timer timerSubliminalCommands;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem deleteToolStripMenuItem1;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem renameToolStripMenuItem;

        public ImageMode ImageMode = ImageMode.None;
        public ViewMode ViewMode = ViewMode.Annotation;

        /// <summary>
        /// The mode the panels were last laid out for. DoLayout compares it with ViewMode to decide
        /// whether the window must grow or shrink by 140 by 156 pixels, so it should only be
        /// changed there.
        /// </summary>
        private ViewMode CurrentViewMode = ViewMode.Annotation;

        /// <summary>
        /// Replaced with a new object when a workspace file is loaded, so code reads it through
        /// this field rather than keeping a reference.
        /// </summary>
        public AnnotationWorkspace XMLWorkspace = new AnnotationWorkspace();

        public VideoInputDLL.VideoInput VideoInput = new VideoInputDLL.VideoInput();

        /// <summary>
        /// Set only by the REMOTE argument; every SendRemote method returns at once without it, and
        /// it enables the command timer.
        /// </summary>
        private bool RemoteMode = false;
        /// <summary>
        /// Null unless REMOTE was passed. Shared-memory writes test it first, and window geometry
        /// is restored and stored only while it is null.
        /// </summary>
        private unsafe CSharedMemory.vatSharedVariables* SharedMemory = null;

        /// <summary>
        /// When true, the finalizer and Form1_Disposed leave the shared window handle alone.
        /// </summary>
        private bool Aborting = false;

        private bool VideoDisplayEnable = true;
        /// <summary>
        /// True while the left button holds the trackbar, so the playback timer stops overwriting
        /// tbMain.Value and Scroll events seek the video.
        /// </summary>
        private bool TrackbarSeekMode = false;

        private bool SubliminalCloseCommand = false;
        /// <summary>
        /// Re-entrancy guard: setting the grid cell or tab inside SyncronizeSelectedItems raises
        /// events that call it again. Add, delete and load also hold it so rebuilding the views
        /// does not trigger seeks.
        /// </summary>
        private bool SyncronizeItems_Busy = false;
        /// <summary>
        /// Set at the start of OpenMediaFile and cleared by the playback timer once display is
        /// enabled; it picks which placeholder image shows while display is disabled.
        /// </summary>
        private bool OpeningMedia = false;
        private bool bSubliminalBusy = false;



        public unsafe Form1()
        {

            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();


            // Everything below is skipped in the designer, which must not parse arguments, bind
            // shared memory or start the video engine.
            if (!DesignMode)
            {

                // Element 0 is the program path, so the loop starts at 1. Keywords match
                // case-insensitively, and any other argument is taken as the media file, with the
                // last one winning. Example: "PLAYBACK clip.avi" gives Playback mode and
                // sMediaFile "clip.avi".
                string[] CommandLine = Environment.GetCommandLineArgs();

                //
                // Default to annotation mode.
                //
                ViewMode = ViewMode.Annotation;
                // These override the designer's TopMost and no-taskbar settings; only REMOTE sets
                // them back.
                ShowInTaskbar = true;
                TopMost = false;

                //
                // Parse out the command-line arguments
                //

                string sMediaFile = "";

                for (int i = 1; i < CommandLine.Length; i++)
                {
                    string s = CommandLine[i];

                    if (s.ToUpper() == "ANNOTATION")
                    {
                        ViewMode = ViewMode.Annotation;
                    }
                    else
                    if (s.ToUpper() == "PLAYBACK")
                    {
                        ViewMode = ViewMode.Playback;
                    }
                    else
                    if (s.ToUpper() == "REMOTE")
                    {
                        TopMost = true;
                        RemoteMode = true;
                        ShowInTaskbar = false;
                        // Binds the block named vatSharedVariables at the struct's size and keeps
                        // a raw pointer to it for the form's lifetime.
                        SharedMemory = (Common.CSharedMemory.vatSharedVariables*)Common.CSharedMemory.BindMemory("vatSharedVariables", sizeof(Common.CSharedMemory.vatSharedVariables)).ToPointer();


                        // The handle is claimed only when it is zero, so a window that already
                        // holds it keeps it; the finalizer and Disposed handler reset it to zero.
                        if (SharedMemory->windowHandle == 0)
                        {
                            SharedMemory->windowHandle = (uint)(int)this.Handle;
                        }
                    }
                    else
                    {
                        sMediaFile = s;
                    }
                }

                // Runs after argument parsing, so a remote instance with SharedMemory set keeps
                // its default geometry.
                RestoreLastKnownPosition();

                if (SharedMemory != null)
                {
                    SharedMemory->isVisible = this.Visible;
                }

                // Laid out before any media opens, so the transport controls start disabled under
                // ImageMode.None.
                DoLayout();

                // The video engine must be initialised before OpenMediaFile can start playback of
                // a file named on the command line.
                VideoInput.Initialize();
                VideoInput.CameraID = 0;
                VideoInput.Hide();

                sMediaFile = sMediaFile.Trim();

                if (sMediaFile.Length > 0)
                {
                    OpenMediaFile(sMediaFile);
                }

                // The command timer polls only in remote mode.
                timerSubliminalCommands.Enabled = RemoteMode;

            }

            // A static event, so it holds this form until Form1_Disposed unsubscribes.
            MLRuntime.MLRuntime.LanguageChanged += ml_UpdateControls;

            this.Disposed += new System.EventHandler(this.Form1_Disposed);
        }

        unsafe ~Form1()
        {
            // Stops and shuts down the video engine when the form is finalized, whichever path
            // closed it.
            VideoInput.Stop();
            VideoInput.Shutdown();

            //
            // On Fast exit, another VAT may have taken control of the session, though
            // we will show the vat as visible, still it should not be controlled by subliminal
            // or it may have pushed item
            //
            if (!Aborting && SharedMemory != null)
            {
               
                SharedMemory->windowHandle = 0;
            }
        }
        //
        // Main File Toolstrip
        //

        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenMediaFile();
        }

        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveAnnotations();
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        //
        // Anno menu
        //
        private void addToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddNewAnnotation();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteCurrentAnnotation();
        }

        private void clearALLToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // NewWorkspace only empties the list and the views; the XML file on disk changes only
            // at a later save.
            if (DialogResult.Yes == MessageBox.Show(LocalizedStrings.ml_string(32, "Are you sure?  This will erase all of your annotations?"), "", MessageBoxButtons.YesNo))
            {
                NewWorkspace();
            }
        }

        //
        // Media Controls and Trackbar
        //

        private void btnAddAnno_Click(object sender, EventArgs e)
        {
            AddNewAnnotation();
        }

        private void btnDelAnno_Click(object sender, EventArgs e)
        {
            DeleteCurrentAnnotation();
        }

        private void btnPlayPause_Click(object sender, EventArgs e)
        {
            // Play, pause and rewind act on the local engine first, then mirror the command
            // through shared memory in remote mode.
            VideoInput.RunMedia();

            SendRemotePlay();

        }

        private void btnStop_Click(object sender, EventArgs e)
        {
            VideoInput.PauseMedia();

            SendRemotePause();
        }

        private void btnRewind_Click(object sender, EventArgs e)
        {
            // Rewind is a seek to 0 seconds.
            VideoInput.SeekMedia(0);

            SendRemoteRewind();
        }

        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            // Only drags started with the left button seek; other trackbar moves leave the video
            // alone.
            if (TrackbarSeekMode)
            {
                // Trackbar units are milliseconds: a value of 65000 seeks to 65.0 seconds and
                // shows 00:01:05.
                double seekPos = (double)tbMain.Value / 1000.0;
                lblTimeIndicator.Text = TimeString(seekPos);
                VideoInput.SeekMedia(seekPos);
            }
        }

        private void tbMain_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                TrackbarSeekMode = true;
            }
        }

        private void tbMain_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The remote side gets a single seek when the button is released, not one per
                // scroll step.
                SendRemoteSeek((double)tbMain.Value / 1000.0);
                TrackbarSeekMode = false;
            }
        }
        
        //
        // Form Events
        //
        private void Form1_Load(object sender, EventArgs e)
        {
        }


        /// <summary>
        /// Queries WMI for every process with this executable name and counts those whose command
        /// line contains fileName, ignoring case. The running instance is one of them, so true
        /// means at least one other process names the same file.
        /// </summary>
        private bool IsAnotherInstanceOpen(string fileName)
        {

            var searcher = new System.Management.ManagementObjectSearcher(
            string.Format("select CommandLine from Win32_Process where Name='{0}'", "Video Annotation Tool.exe"));

            var objCollection = searcher.Get();

            int nCount = 0;

            foreach (var obj in objCollection)
            {
                string commandline = (string)obj["CommandLine"];

                if (commandline.ToUpper().IndexOf(fileName.ToUpper()) >= 0)
                {
                    nCount ++;
                }
            }

            return nCount > 1;
        }
        void SavePreferences()
        {
            Mutex propertiesMutex = null;
            bool bCreatedNew = false;


            // A named mutex makes settings saves from separate running instances take turns; its
            // name passes through ml_string like other strings.
            propertiesMutex = new Mutex(true, LocalizedStrings.ml_string(33, "VideoAnnotationProperties"), out bCreatedNew);

            if (propertiesMutex != null)
            {
                // Created with initial ownership, so a new mutex is already held; an existing one
                // is waited for until the other holder releases it.
                if (!bCreatedNew)
                {
                    propertiesMutex.WaitOne();
                }

                Properties.Settings.Default.Save();

                propertiesMutex.ReleaseMutex();
            }
        }
        private unsafe void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Geometry and view mode are saved first, so they persist whether or not the close is
            // cancelled below.
            StoreLastKnownPosition();

            Properties.Settings.Default.LastViewMode = (int)CurrentViewMode;

            SavePreferences();
           
            
            // Annotations are written only when a media file is known and at least one tab exists,
            // so an emptied workspace is not written at close.
            if (Properties.Settings.Default.LastMediaFile.Length > 0 && tcMain.TabPages.Count > 0)
            {
                SaveAnnotations();
            }

            //
            // If this was built for subliminal only, close will just put VAT back in subliminal mode
            // allowing it to appear only when web-requests are coming in
            //
            if (SubliminalCloseCommand || SharedMemory == null)
            {
                // A standalone form, or one closed through SubliminalCloseCommand, shuts the video
                // engine down and really closes.
                VideoInput.Stop();
                VideoInput.Shutdown();

                e.Cancel = false;
            }
            else
            {
                // In remote mode a user close only hides the window and cancels, keeping the
                // shared-memory binding; other close reasons proceed.
                if (e.CloseReason == CloseReason.UserClosing)
                {
                    this.Hide();
                    e.Cancel = true;
                }
            }



        }

        //
        // Synchronize trackbar position to annotation index
        //
        private void dgvMain_CurrentCellChanged(object sender, EventArgs e)
        {

            // CurrentCell is null while the grid is cleared or has no rows.
            if (((DataGridView)sender).CurrentCell == null)
            {
                return;
            }

            int nIndex = ((DataGridView)sender).CurrentCell.RowIndex;

            // The row is mapped to a workspace entry through the displayed name rather than used
            // as an index directly.
            nIndex = GetDGVAnnoIndex(nIndex);
    
            SyncronizeSelectedItems(nIndex);

 
        }

        /// <summary>
        /// Reads the grid's current cell rather than the row passed in. The cell text is TimeString
        /// (8 characters, HH:MM:SS) plus " - " (3 characters) and the name, so Substring(11) leaves
        /// the name: "00:01:05 - Intro" gives "Intro". Returns the workspace index of the first
        /// entry with that name, or -1 for an empty cell or no match.
        /// </summary>
        int GetDGVAnnoIndex(int nIndex)
        {
            string sAnnoString = (string)(dgvMain.CurrentCell.Value);

            if (sAnnoString == null)
            {
                return -1;
            }

            sAnnoString = sAnnoString.Substring(11).Trim();

            //
            // Sync the index to the matching workspace index, in case they are out of order
            //
            for (int i = 0; i < XMLWorkspace.Annotations.Count; i++)
            {
                if (sAnnoString == XMLWorkspace.Annotations[i].Name)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Repeats the CurrentCellChanged path, so clicking the row that is already current still
        /// selects its tab and seeks again.
        /// </summary>
        private void dgvMain_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (((DataGridView)sender).CurrentCell == null)
            {
                return;
            }

            int nIndex = ((DataGridView)sender).CurrentCell.RowIndex;

            nIndex = GetDGVAnnoIndex(nIndex);

            SyncronizeSelectedItems(nIndex);

        }


        private void tcMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tab order matches list order, so the tab index serves as the workspace index.
            int nIndex = ((TabControl)sender).SelectedIndex;

            SyncronizeSelectedItems(nIndex);

  
 
        }

        private void tcMain_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicking the tab that is already selected raises no SelectedIndexChanged, so the
            // click handler syncs and seeks as well.
            int nIndex = ((TabControl)sender).SelectedIndex;

            SyncronizeSelectedItems(nIndex);
        }
        /// <summary>
        /// Returns the next line of at most lineLength characters and removes it from sIn. A string
        /// shorter than lineLength is returned whole and sIn becomes empty. Otherwise the first
        /// lineLength characters are cut back to their last space, if one lies past position 0.
        /// Example with 80: a 100-character text whose last space in the first 80 is at index 75
        /// returns 75 characters and leaves 25 starting with that space. With no space the line is
        /// cut hard at 80.
        /// </summary>
        string DoWordWrap(int lineLength, ref string sIn)
        {
            string sOut = sIn;

            if (sIn.Length < lineLength)
            {
                sIn = "";
                return sOut;
            }

            sOut = sIn.Substring(0, lineLength);

            int nBreak = sOut.LastIndexOf(" ");
            if (nBreak > 0)
            {
                sOut = sOut.Substring(0, nBreak);
            }

            sIn = sIn.Substring(sOut.Length);

            return sOut;
        }
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (XMLWorkspace.Annotations.Count == 0)
            {
                MessageBox.Show(LocalizedStrings.ml_string(34, "There are no annotations to print, the workspace is empty."));
                return;
            }

            StringWriter strWorkspace = new StringWriter();

            strWorkspace.WriteLine(LocalizedStrings.ml_string(35, "ANNOTATIONS: ") + Properties.Settings.Default.LastMediaFile);
            strWorkspace.WriteLine("--------------------------------------------------------------------------------");

            // Pulls text typed into tabs into the entries, so the printout matches the screen.
            ResyncAnnotationsWithTabControl();

            foreach (AnnotationEntry Anno in XMLWorkspace.Annotations)
            {
                strWorkspace.WriteLine(LocalizedStrings.ml_string(36, " TAG: ") + Anno.Name);
          
                // TimeStamp is in milliseconds, so 65432 prints as 65.43 Seconds.
                strWorkspace.WriteLine(LocalizedStrings.ml_string(37, "TIME: ") + ((double)Anno.TimeStamp / 1000.0).ToString("F2") + LocalizedStrings.ml_string(38, " Seconds"));



                string sAnnoText = Anno.Text;

                sAnnoText = sAnnoText.Trim();

               // Ends because each DoWordWrap call removes at least one character, and the Trim
               // drops the space left at the start of the remainder.
               while(sAnnoText.Length > 0)
                {
                    strWorkspace.WriteLine(DoWordWrap(80, ref sAnnoText));
                    sAnnoText = sAnnoText.Trim();
                }

                strWorkspace.WriteLine("");
            }

            strWorkspace.WriteLine("--------------------------------------------------------------------------------");

            TextPrinter printer = new TextPrinter();


            printer.Clear();
            printer.Write(strWorkspace.ToString());

            // Prints only if the user confirms the print dialog.
            if (printer.PrintDialog() == DialogResult.OK)
            {
                printer.Print();
            }

        }



        private unsafe void timerVideoPlayback_Tick(object sender, EventArgs e)
        {
            // While display is disabled, a placeholder replaces video: the loading image during an
            // open, otherwise the about image.
            if (VideoDisplayEnable == false)
            {
                if(OpeningMedia)
                {
                    pbMain.Image = global::Video_Annotation_Tool.Properties.Resources.Loading_Media;
                }
                else
                {
                    pbMain.Image = global::Video_Annotation_Tool.Properties.Resources.About;
                }
                return;
            }


            if (VideoDisplayEnable == true)
            {
                OpeningMedia = false;
            }

            if (ImageMode == ImageMode.Video)
            {
                // A fresh frame is taken from the engine on every tick while a video is open.
                pbMain.Image = VideoInput.VideoFrame;


                // Skipped during a drag, so the thumb follows the mouse instead of the playing
                // position.
                if (TrackbarSeekMode == false)
                {
                    double nPosition = VideoInput.MediaPosition();

                    // Position and length are published to shared memory before any clamping.
                    if (SharedMemory != null)
                    {
                        SharedMemory->positionOutput = nPosition;
                    }

                    double nLength = VideoInput.MediaDuration();

                    if (SharedMemory != null)
                    {
                        SharedMemory->videoLength = nLength;
                    }


                    // Duration is read as seconds and the trackbar range is kept in milliseconds:
                    // a 90.5 second clip gives Maximum 90500.
                    tbMain.Maximum = (int)(nLength * 1000);

                    // Clamped into 0..Maximum before it is assigned to the trackbar.
                    if (nPosition < 0) nPosition = 0;

                    if (nPosition > tbMain.Maximum) nPosition = tbMain.Maximum;

                    tbMain.Value = (int)nPosition;

                    lblTimeIndicator.Text = TimeString((double)nPosition / 1000.0);
                }
            }


        }

        private void playbackToolStripMenuItem_Click(object sender, EventArgs e)
        {

            // The choice is saved at once rather than at close; DoLayout then resizes and rebuilds
            // the menus.
            Properties.Settings.Default.LastViewMode = (int)ViewMode.Playback;
            ViewMode = ViewMode.Playback;
            SavePreferences();


            DoLayout();
        }

        private void annotationToolStripMenuItem1_Click(object sender, EventArgs e)
        {

            Properties.Settings.Default.LastViewMode = (int)ViewMode.Annotation;
            ViewMode = ViewMode.Annotation;
            SavePreferences();

            DoLayout();
}

        private void timerSubliminalCommands_Tick(object sender, EventArgs e)
        {
           // Runs every 30 ms; the constructor enables this timer only in remote mode.
           DoSubliminalCommands();
        }

 

        private void pbMain_DoubleClick(object sender, EventArgs e)
        {
            // Adds an annotation stamped with the current trackbar time.
            AddNewAnnotation();
        }

        private void deleteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            DeleteCurrentAnnotation();
        }

        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RenameCurrentAnnotation();
        }

        //
        // Custom methods
        //

        public void DoLayout()
        {
            // Layout is suspended so the many property changes below apply in one pass.
            SuspendLayout();

            //
            // Adjust menus for viewmode
            //
            foreach (ToolStripMenuItem mi in menuStrip1.Items)
            {
                // Menus are found by their displayed text, so each compared string must match what
                // ml_string returns for the current language.
                if (mi.Text == LocalizedStrings.ml_string(9, "&View"))
                {
                    foreach (ToolStripMenuItem mi2 in mi.DropDownItems)
                    {
                        if (mi2.Text == LocalizedStrings.ml_string(7, "Playback"))
                            mi2.Checked = ViewMode == ViewMode.Playback;

                        if (mi2.Text == LocalizedStrings.ml_string(8, "Annotation"))
                            mi2.Checked = ViewMode == ViewMode.Annotation;
                    }
                }
                // In Playback the Annotation menu is hidden, and Save and Print are disabled.
                if (mi.Text == LocalizedStrings.ml_string(13, "&Annotation"))
                {
                    mi.Visible = ViewMode == ViewMode.Annotation;
                }

                if (mi.Text == LocalizedStrings.ml_string(6, "&File"))
                {
                    foreach (ToolStripItem mi2 in mi.DropDownItems)
                    {
                        if (mi2.Text == LocalizedStrings.ml_string(3, "&Save"))
                            mi2.Enabled = ViewMode == ViewMode.Annotation;

                        if (mi2.Text == LocalizedStrings.ml_string(4, "&Print"))
                            mi2.Enabled = ViewMode == ViewMode.Annotation;

                    }
                }
            }


            //
            // Adjust the media elements for media type
            //

            if (ImageMode == ImageMode.Video)
            {
                // Still is not handled here, so the transport controls keep whatever state they
                // had before.
                btnPlayPause.Enabled = true;
                btnStop.Enabled = true;
                btnRewind.Enabled = true;
                tbMain.Enabled = true;
                lblTimeIndicator.Visible = true;

            }
            else if (ImageMode == ImageMode.None)
            {
                btnPlayPause.Enabled = false;
                btnStop.Enabled = false;
                btnRewind.Enabled = false;
                tbMain.Enabled = false;
                lblTimeIndicator.Visible = false;

            }

            // Margins in pixels shared by both layouts.
            int xpad = 12;
            int ypad = 6;

            //
            // Adjust the panels for view mode
            //
            MinimumSize = new Size(0, 0);

            // MinimumSize was cleared just above, so the shrink in Playback is not blocked by the
            // Annotation layout's larger minimum.
            if (ViewMode == ViewMode.Annotation)
            {
                // The window grows only on a real switch from Playback, tracked by
                // CurrentViewMode, so repeated layouts in one mode keep the size.
                if (CurrentViewMode == ViewMode.Playback)
                {
                    this.Width += 140;
                    this.Height += 156;
                }

                CurrentViewMode = ViewMode.Annotation;

                dgvMain.Visible = true;
                tbMain.Visible = true;
                gbAnnotation.Visible = true;
                gbVideoControls.Visible = true;
                tcMain.Visible = true;

                // Panels are placed bottom-up: video controls above the tab control, the trackbar
                // above those, and the picture fills what is left. Example: a 200-pixel grid puts
                // the picture at x = 218.
                pbMain.Left = dgvMain.Width + xpad + ypad;
                pbMain.Width = this.ClientRectangle.Right - xpad - pbMain.Left;


                tbMain.Left = pbMain.Left;
                tbMain.Width = pbMain.Width;

                gbVideoControls.Left = pbMain.Left;
                gbVideoControls.Top = this.ClientRectangle.Bottom - tcMain.Height - ypad - gbVideoControls.Height;

                tbMain.Top = gbVideoControls.Top - ypad - tbMain.Height;

                int nPic2BottomSpan = tbMain.Top - ypad;

                pbMain.Height = nPic2BottomSpan - pbMain.Top;


                MinimumSize = new Size(402, 397);

            }
            else if (ViewMode == ViewMode.Playback)
            {
                // Mirrors the growth above, so switching back and forth returns the window to the
                // same size.
                if (CurrentViewMode == ViewMode.Annotation)
                {
                    this.Width -= 140;
                    this.Height -= 156;
                }

                CurrentViewMode = ViewMode.Playback;
                
                dgvMain.Visible = false;
                tbMain.Visible = true;
                gbAnnotation.Visible = false;
                gbVideoControls.Visible = true;
                tcMain.Visible = false;



                // Without the grid, the picture spans the client width less a 12-pixel margin on
                // each side.
                pbMain.Left = xpad;
                pbMain.Width = this.ClientRectangle.Width - 2 * xpad;


                tbMain.Left = pbMain.Left;
                tbMain.Width = pbMain.Width;


                gbVideoControls.Left = pbMain.Left;
                gbVideoControls.Top = this.ClientRectangle.Height - xpad - gbVideoControls.Height;

                tbMain.Top = gbVideoControls.Top - ypad - tbMain.Height;

                int nPic2BottomSpan = tbMain.Top - ypad;

                pbMain.Height = nPic2BottomSpan - pbMain.Top;

                MinimumSize = new Size(275, 300);

            }


            ResumeLayout();

        }

        /// <summary>
        /// Splits seconds into two-digit hours, minutes and whole seconds and drops the fraction:
        /// 3725.4 gives 01:02:05. A -1 ms timestamp, as stored for stills, gives -0.001 and yields
        /// 00:00:00.
        /// </summary>
        public string TimeString(double tSeconds)
        {
            int ipart;
            double fpart;

            fpart = tSeconds;

            ipart = (int)(fpart / 3600);
            fpart = fpart - (ipart * 3600);
            string hr = ipart.ToString("D2");

            ipart = (int)(fpart / 60);
            fpart = fpart - (ipart * 60);
            string min = ipart.ToString("D2");


            ipart = (int)(fpart);
            fpart = fpart - ipart;
            string sec = ipart.ToString("D2");
            string psec = fpart.ToString("F2").Substring(1); ;



            return "" + hr + ":" + min + ":" + sec ;
        }

        public void SyncronizeSelectedItems(int nIndex)
        {
            // A -1 from GetDGVAnnoIndex or an empty tab control stops here.
            if (nIndex < 0)
            {
                return;
            }

            //
            // Prevent feedback
            //
            if (SyncronizeItems_Busy)
            {
                return;
            }

            // Every path from here on must reach the reset at the end, or later calls would return
            // at once.
            SyncronizeItems_Busy = true;


            int Idx = -1;
            if (dgvMain.CurrentCell != null)
            {
                Idx = GetDGVAnnoIndex(dgvMain.CurrentCell.RowIndex);
            }

            // The grid moves only when it shows a different entry and the row exists; its
            // CurrentCellChanged event then hits the busy flag and does nothing.
            if (Idx != nIndex && nIndex < dgvMain.Rows.Count)
            {
                dgvMain.CurrentCell = dgvMain.Rows[nIndex].Cells[0];
            }

            Idx = tcMain.SelectedIndex;

            if (Idx != nIndex)
            {
                tcMain.SelectedIndex = nIndex;
            }

            if (ImageMode == ImageMode.Video)
            {
                // Seeks to the entry's timestamp converted from milliseconds: 65432 seeks to
                // 65.432 seconds, both locally and on the remote side.
                if (XMLWorkspace.Annotations.Count > 0)
                {
                    double tSeek;
                    tSeek = (double)XMLWorkspace.Annotations[nIndex].TimeStamp / 1000.0;

                    VideoInput.SeekMedia(tSeek);

                    SendRemoteSeek(tSeek);

                }

            }

            SyncronizeItems_Busy = false;
        }

        unsafe private void RestoreLastKnownPosition()
        {

            //
            // Window location only relevant if not in web mode
            //
            if (SharedMemory == null)
            {
                // A negative stored value leaves the designer's size or place; Top is applied only
                // for values above zero.
                int n;

                n = Properties.Settings.Default.ApplicationWidth;

                if (n >= 0)
                    this.Width = n;

                n = Properties.Settings.Default.ApplicationHeight;

                if (n >= 0)
                    this.Height = n;

                n = Properties.Settings.Default.ApplicationX;

                if (n >= 0)
                    this.Left = n;

                n = Properties.Settings.Default.ApplicationY;

                if (n > 0)
                    this.Top = n;
            }
        }

        unsafe private void StoreLastKnownPosition()
        {

            // Geometry is stored only for a standalone window; in remote mode the stored values
            // are left untouched.
            if (SharedMemory == null)
            {
                Properties.Settings.Default.ApplicationHeight = this.Height;
                Properties.Settings.Default.ApplicationWidth = this.Width;
                Properties.Settings.Default.ApplicationX = this.Left;
                Properties.Settings.Default.ApplicationY = this.Top;


                SavePreferences();


            }
        }

        //
        // Workspace and Annotation Handling
        //

        public void SaveXMLWorkspace(AnnotationWorkspace Work, string XmlFilePath)
        {
            //
            // Logging
            // 

            string sDataDirectory = XmlFilePath;

            // Keeps the directory with its trailing backslash: C:\data\clip.xml gives C:\data\. A
            // path without a backslash gives an empty string.
            sDataDirectory = sDataDirectory.Substring(0, sDataDirectory.LastIndexOf("\\") + 1);

            // Each save opens and closes a session log in that directory, recording the target
            // file and any error.
            CSessionLogManager SessionManager = new CSessionLogManager();
            SessionManager.StartSessionLogging(sDataDirectory);
            SessionManager.LogMessage(sDataDirectory, LocalizedStrings.ml_string(39, "Saving video annotations: ") + XmlFilePath);


            try
            {
                XmlSerializer mySerializer = new XmlSerializer(typeof(AnnotationWorkspace));
                // Overwrites any existing file, written as UTF-8.
                TextWriter myWriter = new StreamWriter(XmlFilePath, false, Encoding.UTF8);
                mySerializer.Serialize(myWriter, Work);

                myWriter.Close();
            }
            catch (Exception E)
            {
                // Errors are logged and shown but not rethrown, so the caller cannot tell the save
                // failed.
                SessionManager.LogMessage(sDataDirectory, E.Message);
                MessageBox.Show(E.Message, XmlFilePath);
            }

            SessionManager.StopSessionLogging(sDataDirectory);

        }

        public AnnotationWorkspace LoadXMLWorkspace(string XmlFilePath)
        {
            // Returned when deserialisation fails, so callers get an empty workspace rather than
            // an exception.
            AnnotationWorkspace Work = new AnnotationWorkspace();

            try
            {
                // Create an instance of the XmlSerializer.
                XmlSerializer mySerializer = new XmlSerializer(typeof(AnnotationWorkspace));

                // Automatically detect the file encoding. 
                TextReader myReader = new StreamReader(XmlFilePath);

                // Call the Deserialize method and cast to the object type.
                Work = (AnnotationWorkspace)mySerializer.Deserialize(myReader);

                myReader.Close();

            }
            catch (Exception E)
            {
                Work = new AnnotationWorkspace();
                // Keeps a copy of the unreadable file, since the next save replaces it.
                try
                {
                    File.Copy(XmlFilePath, XmlFilePath + ".bak", true);
                }
                catch (Exception)
                {
                }
                MessageBox.Show(E.Message, XmlFilePath);
            }

            return Work;
        }

        public string GetAnnotationText(string sName)
        {
            // The first entry with the name wins; an unknown name gives an empty string.
            foreach (AnnotationEntry ann in XMLWorkspace.Annotations)
            {
                if (ann.Name == sName)
                {
                    return ann.Text;
                }
            }

            return "";
        }

        public bool AnnotationNameExists(string sName)
        {
            // Exact, case-sensitive match. Add and rename use it to keep names unique, which the
            // name-based tab and grid lookups depend on.
            foreach (AnnotationEntry ann in XMLWorkspace.Annotations)
            {
                if (ann.Name == sName)
                {
                    return true;
                }

            }
            return false;

        }

        public void AddNewTab(AnnotationEntry anno)
        {
            tcMain.SuspendLayout();

            TabPage page = new TabPage(anno.Name);
            RichTextBox rtb = new RichTextBox();

            // Each tab holds one RichTextBox as Controls[0], which ResyncAnnoWithTabText casts
            // when reading text back.
            page.Controls.Add(rtb);
            rtb.Dock = DockStyle.Fill;
            rtb.Text = anno.Text;

            tcMain.Controls.Add(page);

            tcMain.ResumeLayout();
        }

        //
        // Make sure the text data tab.text is preserved in the annotation entry
        // before tab is closed
        //
        public void ResyncAnnoWithTabText(AnnotationEntry anno)
        {


            foreach (TabPage page in tcMain.TabPages)
            {
                // Tabs are matched to entries by title, so this relies on names being unique.
                if (page.Text == anno.Name)
                {
                    RichTextBox rtb = (RichTextBox)page.Controls[0];

                    anno.Text = rtb.Text;


                }
            }
        }
        public void ResyncAnnotationsWithTabControl()
        {
            foreach (AnnotationEntry ae in XMLWorkspace.Annotations)
            {
                ResyncAnnoWithTabText(ae);
            }
        }

        public void ResyncTabControlWithAnnotations()
        {
            // Rebuilds one tab per entry in list order, keeping tab index equal to list index.
            // Clearing discards tab text, so edits must be pulled into the entries first.
            tcMain.SuspendLayout();
            tcMain.TabPages.Clear();

            foreach (AnnotationEntry anno in XMLWorkspace.Annotations)
            {
                AddNewTab(anno);

            }
            tcMain.ResumeLayout();
        }

        public void ResyncDataGridViewWithAnnotations()
        {
            dgvMain.SuspendLayout();
            // Rebuilds one row per entry in list order, as "HH:MM:SS - name", the form
            // GetDGVAnnoIndex parses back.
            dgvMain.Rows.Clear();

            foreach (AnnotationEntry anno in XMLWorkspace.Annotations)
            {
                int ri = dgvMain.Rows.Add();

                dgvMain.Rows[ri].Cells[0].Value = TimeString((double)anno.TimeStamp / 1000.0) + " - " + anno.Name;
            }
            dgvMain.ResumeLayout();
        }

        public void ResyncUIWithAnnotations()
        {


            // The order matters: tab text is copied into entries before the tabs are destroyed and
            // rebuilt, and the grid follows.
            ResyncAnnotationsWithTabControl();

            ResyncTabControlWithAnnotations();

            ResyncDataGridViewWithAnnotations();
        }
        public void NewWorkspace()
        {
            // After the list is replaced, the resync finds no entries to copy tab text into, so
            // unsaved tab edits are dropped and every view empties.
            XMLWorkspace.Annotations = new System.Collections.Generic.List<AnnotationEntry>();
            ResyncUIWithAnnotations();


        }
        public void RenameCurrentAnnotation()
        {
            GetAnnotationRename getDlg = new GetAnnotationRename();
            // The tab control has no selection when it is empty.
            if (tcMain.SelectedIndex < 0)
            {
                return;
            }
            // The tab index serves as the list index.
            AnnotationEntry anno = XMLWorkspace.Annotations[tcMain.SelectedIndex];


            getDlg.AnnotationName = anno.Name;
            if (getDlg.ShowDialog(this) == DialogResult.OK)
            {
                if (getDlg.AnnotationName.Length == 0)
                {
                    MessageBox.Show(LocalizedStrings.ml_string(40, "An new annotation name was not entered.  The rename has been cancelled."));
                }
                else if (getDlg.AnnotationName != anno.Name && AnnotationNameExists(getDlg.AnnotationName))
                {
                    MessageBox.Show(getDlg.AnnotationName + " already exists in the list.  The rename has been cancelled.");
                }
                else
                {
                    anno.Name = getDlg.AnnotationName;

                    // The grid row to relabel comes from the grid's own selection and the tab from
                    // the tab control; SyncronizeSelectedItems normally keeps both on this entry.
                    int idx = dgvMain.SelectedCells[0].RowIndex;
                    int tidx = tcMain.SelectedIndex;

                    dgvMain.Rows[idx].Cells[0].Value = TimeString((double)anno.TimeStamp / 1000.0) + " - " + anno.Name;

                    tcMain.TabPages[tidx].Text = anno.Name;
                }

            }
        }

        public void AddNewAnnotation()
        {
            // Held while the views are rebuilt and the new entry selected, so those selection
            // events cause no seek.
            SyncronizeItems_Busy = true;

            GetAnnotationName getDlg = new GetAnnotationName();

            if (getDlg.ShowDialog(this) == DialogResult.OK)
            {
                if (getDlg.AnnotationName.Length == 0)
                {
                    MessageBox.Show(LocalizedStrings.ml_string(41, "An annotation name was not entered.  Press 'Add' to try again."));
                }
                else if (AnnotationNameExists(getDlg.AnnotationName) == true)
                {
                    MessageBox.Show(getDlg.AnnotationName + LocalizedStrings.ml_string(42, " already exists in the list.  Please press 'Add' to try again."));
                }
                else
                {
                    AnnotationEntry anno = new AnnotationEntry();

                    anno.Name = getDlg.AnnotationName;
                    anno.Text = "";
                    // -1 marks an entry with no video time, as for stills.
                    anno.TimeStamp = -1;
                    if (ImageMode == ImageMode.Video)
                    {
                        // The timestamp is the trackbar value in milliseconds, not a fresh query
                        // to the engine.
                        anno.TimeStamp = tbMain.Value;
                    }

                    XMLWorkspace.Annotations.Add(anno);

                    ResyncUIWithAnnotations();

                    if (ViewMode == ViewMode.Annotation)
                    {
                        // The new entry is last in every view, so both select the final index.
                        tcMain.SelectedIndex = tcMain.TabPages.Count - 1;
                        dgvMain.CurrentCell = dgvMain.Rows[tcMain.TabPages.Count - 1].Cells[0];
                    }

                }
            }

            SyncronizeItems_Busy = false;
        }
        public void DeleteCurrentAnnotation()
        {

            SyncronizeItems_Busy = true;

            int Idx = tcMain.SelectedIndex;

            if (Idx < 0)
            {
                return;
            }

            // The tab index serves as the list index.
            XMLWorkspace.Annotations.RemoveAt(Idx);


            ResyncUIWithAnnotations();

            // Picks the entry to select afterward. Example: with three entries, deleting index 2
            // leaves two tabs, and since 2 >= 1, index 1 is selected.
            if (Idx >= tcMain.TabPages.Count - 1)
            {
                Idx--;
            }

            if (Idx < 0)
            {
                return;
            }




            // Cleared before the call, or SyncronizeSelectedItems would return at once.
            SyncronizeItems_Busy = false;
            SyncronizeSelectedItems(Idx);
        }


        
        //
        // File Utilities
        //


        System.Drawing.Imaging.ImageFormat ImageFormatFromFileName(string fName)
        {
            // The extension is the text after the last dot, upper-cased; a name without a dot is
            // compared whole. Unknown extensions give null, which IsMediaFile and IsStillImage
            // test for. Only the four-letter TIFF spelling is listed.
            string sExt = fName.Substring(fName.LastIndexOf('.') + 1).ToUpper();

            System.Drawing.Imaging.ImageFormat ifmt = System.Drawing.Imaging.ImageFormat.Png;

            switch (sExt)
            {
                case "PNG":
                    ifmt = System.Drawing.Imaging.ImageFormat.Png;
                    break;
                case "BMP":
                    ifmt = System.Drawing.Imaging.ImageFormat.Bmp;
                    break;
                case "GIF":
                    ifmt = System.Drawing.Imaging.ImageFormat.Gif;
                    break;
                case "TIFF":
                    ifmt = System.Drawing.Imaging.ImageFormat.Tiff;
                    break;
                case "EXIF":
                    ifmt = System.Drawing.Imaging.ImageFormat.Exif;
                    break;
                case "WMF":
                    ifmt = System.Drawing.Imaging.ImageFormat.Wmf;
                    break;
                case "EMF":
                    ifmt = System.Drawing.Imaging.ImageFormat.Emf;
                    break;
                case "JPG":
                    ifmt = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                case "JPEG":
                    ifmt = System.Drawing.Imaging.ImageFormat.Jpeg;
                    break;
                default:
                    ifmt = null;
                    break;

            }

            return ifmt;
        }

        VideoFormat VideoFormatFromFileName(string fName)
        {
            // Only WMV and AVI count as video; anything else is Unknown.
            string sExt = fName.Substring(fName.LastIndexOf('.') + 1).ToUpper();

            VideoFormat vfmt = VideoFormat.Wmv;

            switch (sExt)
            {
                case "WMV":
                    vfmt = VideoFormat.Wmv;
                    break;
                case "AVI":
                    vfmt = VideoFormat.Avi;
                    break;
                default:
                    vfmt = VideoFormat.Unknown;
                    break;

            }

            return vfmt;
        }
        private string GetLastMediaDataFileName()
        {
            string sDataFile = Properties.Settings.Default.LastMediaFile.Trim();

            if (sDataFile.Length == 0)
            {
                return sDataFile;
            }

            // Keeps only the file name after the last backslash; an empty string is returned when
            // no media file is stored.
            sDataFile = sDataFile.Substring(sDataFile.LastIndexOf('\\') + 1);

            return sDataFile;
        }

        private void OpenMediaFile()
        {
            string DataFileName = GetLastMediaDataFileName();


            if (DataFileName.Length > 0)
            {
                openMediaFileDialog.InitialDirectory = DataFileName;
                openMediaFileDialog.FileName = GetLastMediaDataFileName();

            }

            // Filter entries are description|pattern pairs; the first, all files, is selected by
            // default.
            openMediaFileDialog.Filter = "All Files (*.*)|*.*|"
                                         + "PNG files|*.png|"
                                         + "BMP files|*.bmp|"
                                         + "GIF files|*.gif|"
                                         + "TIFF files|*.tiff|"
                                         + "EXIF files|*.exif|"
                                         + "WMF files|*.wmf|"
                                         + "EMF files|*.emf|"
                                         + "JPG files|*.jpg|"
                                         + "JPEG files|*.jpeg|"
                                         + "WMV files|*.wmv|"
                                         + "AVI files|*.avi";

            openMediaFileDialog.RestoreDirectory = true;
            openMediaFileDialog.AddExtension = true;

            if (openMediaFileDialog.ShowDialog() == DialogResult.OK)
            {
                OpenMediaFile(openMediaFileDialog.FileName);



            }

        }

        public void OpenMediaFile(string fName)
        {
            OpeningMedia = true;

            // Lets pending window messages, timer ticks included, run before the blocking work
            // below.
            Application.DoEvents();

            //
            // Close any previously opened video
            //
            if (ImageMode == ImageMode.Video)
            {
                // The previous video is stopped and given 500 ms before anything else is opened.
                VideoInput.StopMedia();
                VideoInput.Stop();
                Thread.Sleep(500);
            }

            //
            // Make sure the last annotations are saved before this one is loaded
            //
            if (Properties.Settings.Default.LastMediaFile.Length > 0 && tcMain.TabPages.Count > 0)
            {
                // Runs while LastMediaFile still names the previous file, so its annotations reach
                // that file's XML before the workspace is cleared.
                SaveAnnotations();
            }

            //
            // Then open the new media file and its XML workspace
            //
            if (IsMediaFile(fName))
            {
                //
                // Clear anno workspace and GUI, then set new last media file path and name
                // and  save as persistent value
                //

                NewWorkspace();

                // Set only after the name passes IsMediaFile, so an invalid choice keeps the
                // previous file as the save target.
                Properties.Settings.Default.LastMediaFile = fName;
                SavePreferences();



                if (IsVideoFile(fName))
                {
                    ImageMode = ImageMode.Video;

                    DoLayout();

                    VideoInput.StartPlayFromFile(fName);

                    // The trackbar starts at its minimum; the playback timer then sets the range
                    // from the duration.
                    tbMain.Value = tbMain.Minimum;

                    timerVideoPlayback.Enabled = true;

                }
                else if (IsStillImage(fName))
                {


                    ImageMode = ImageMode.Still;

                    DoLayout();

                    // Make a temp copy of the image to avoid lock issues when loading with system.drawing
                    Bitmap img = (Bitmap)Image.FromFile(fName);
                    pbMain.Image = new Bitmap(img);
                    img.Dispose();

                    // The timer stays off for stills, so the copied bitmap is not replaced by
                    // frames.
                    timerVideoPlayback.Enabled = false;

                }

                string AnnoFileName;
                // The workspace file sits beside the media: clip.avi pairs with clip.xml.
                AnnoFileName = BuildXMLFileName(fName);

                // Without such a file, the empty workspace from NewWorkspace stays in place.
                if (File.Exists(AnnoFileName))
                {
                    XMLWorkspace = LoadXMLWorkspace(AnnoFileName);

                }

                // Held as AddNewAnnotation does: under Mono the first tab added raises SelectedIndexChanged before the grid has rows.
                SyncronizeItems_Busy = true;
                ResyncUIWithAnnotations();
                SyncronizeItems_Busy = false;
                // Selecting tab 0 after the flag is released syncs the grid and the seek to the
                // first entry.
                if (tcMain.TabPages.Count > 0)
                {
                    tcMain.SelectedIndex = 0;
                }
            }
            else
            {
                // A non-media file changes nothing else, though the previous annotations were
                // already saved and any video stopped.
                MessageBox.Show(fName + LocalizedStrings.ml_string(43, " is not a valid media file.  Please try opening another file."), LocalizedStrings.ml_string(44, "Error Loading Media"));
            }


        }

        public void SaveAnnotations()
        {
            // Tab edits are pulled in first, then the whole workspace overwrites the XML beside
            // LastMediaFile; nothing happens when no media file is stored.
            if (Properties.Settings.Default.LastMediaFile.Length > 0)
            {
                ResyncAnnotationsWithTabControl();
                string sXMLFile = BuildXMLFileName(Properties.Settings.Default.LastMediaFile);


                SaveXMLWorkspace(XMLWorkspace, sXMLFile);

            }
        }

        public bool IsMediaFile(string fName)
        {
            if (ImageFormatFromFileName(fName) != null || VideoFormatFromFileName(fName) != VideoFormat.Unknown)
            {
                return true;
            }

            return false;
        }

        public bool IsStillImage(string fName)
        {
            if (ImageFormatFromFileName(fName) != null)
            {
                return true;
            }

            return false;
        }

        public bool IsVideoFile(string fName)
        {
            if (VideoFormatFromFileName(fName) != VideoFormat.Unknown)
            {
                return true;
            }

            return false;
        }

        public string BuildXMLFileName(string fName)
        {
            // Replaces everything from the last dot: C:\v\clip.avi gives C:\v\clip.xml.
            return fName.Substring(0, fName.LastIndexOf('.')) + ".xml";

        }
        unsafe void WaitForRCommand()
        {
            if (SharedMemory == null)
                return;

           
            // Spins, yielding its time slice, while remote control is enabled and a previous
            // command and its status are both nonzero. Returns as soon as any of the three is
            // zero, with no timeout.
            while (SharedMemory->remoteEnabled > 0 && SharedMemory->rcommand > 0 && SharedMemory->rstatus > 0)
            {
                Thread.Sleep(0);
            }


        }

        private unsafe void SendRemotePlay()
        {
            if (RemoteMode == false)
            {
                return;
            }

            WaitForRCommand();

            // Written only after the previous command has cleared.
            SharedMemory->rcommand = 1;

        }

        private unsafe void SendRemotePause()
        {
            if (RemoteMode == false)
            {
                return;
            }

            WaitForRCommand();

            SharedMemory->rcommand = 2;

        }

        private unsafe void SendRemoteRewind()
        {
            if (RemoteMode == false)
            {
                return;
            }

            WaitForRCommand();

            // The parameter is written before the command, so a reader that sees the command
            // already has its parameter. Rewind is sent as a seek to zero seconds.
            SharedMemory->rparameter = 0;
            SharedMemory->rcommand = 4;

        }

        private unsafe void SendRemoteSeek(double seconds)
        {
            if (RemoteMode == false)
            {
                return;
            }

            WaitForRCommand();

            // The parameter is in seconds, not trackbar milliseconds.
            SharedMemory->rparameter = seconds;
            SharedMemory->rcommand = 4;

        }

        #region Language Change Stuff

        /// <summary>
        /// Change the language of this control code 
        /// </summary>
        protected virtual void ml_UpdateControls()
        {
            // Reapplies resource strings and properties for the current UI culture to the form and
            // its designer-made controls; tabs and grid rows built at run time are not touched.
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            resources.ApplyResources(this, "$this");
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            resources.ApplyResources(this.Annotations, "Annotations");
            resources.ApplyResources(this.annotationToolStripMenuItem, "annotationToolStripMenuItem");
            resources.ApplyResources(this.annotationToolStripMenuItem1, "annotationToolStripMenuItem1");
            resources.ApplyResources(this.btnAddAnno, "btnAddAnno");
            resources.ApplyResources(this.btnDelAnno, "btnDelAnno");
            resources.ApplyResources(this.btnPlayPause, "btnPlayPause");
            resources.ApplyResources(this.btnRewind, "btnRewind");
            resources.ApplyResources(this.btnStop, "btnStop");
            resources.ApplyResources(this.clearALLToolStripMenuItem, "clearALLToolStripMenuItem");
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            resources.ApplyResources(this.deleteToolStripMenuItem1, "deleteToolStripMenuItem1");
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            resources.ApplyResources(this.gbAnnotation, "gbAnnotation");
            resources.ApplyResources(this.gbVideoControls, "gbVideoControls");
            resources.ApplyResources(this.lblTimeIndicator, "lblTimeIndicator");
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            resources.ApplyResources(this.playbackToolStripMenuItem, "playbackToolStripMenuItem");
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");






        }

        public unsafe void Form1_Disposed(object sender, System.EventArgs e)
        {
            // MLRuntime.MLRuntime fires the static LanguageChanged event as App terminates
            MLRuntime.MLRuntime.LanguageChanged -= ml_UpdateControls;
            // The closed tool gives up its slot here too, as ~Form1 does: not every runtime finalizes at exit.
            if (!Aborting && SharedMemory != null)
            {
                SharedMemory->windowHandle = 0;
                SharedMemory->isVisible = false;
            }
        }
        #endregion

        unsafe private void OnVisibleChanged(object sender, EventArgs e)
        {
            if (SharedMemory != null)
            {
                // Keeps the shared-memory visibility flag current, including hides caused by a
                // cancelled close.
                SharedMemory->isVisible = this.Visible;
            }


        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.pbMain = new System.Windows.Forms.PictureBox();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.playbackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.annotationToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.annotationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.clearALLToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnPlayPause = new System.Windows.Forms.Button();
            this.btnStop = new System.Windows.Forms.Button();
            this.btnAddAnno = new System.Windows.Forms.Button();
            this.btnDelAnno = new System.Windows.Forms.Button();
            this.btnRewind = new System.Windows.Forms.Button();
            this.openMediaFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.tcMain = new System.Windows.Forms.TabControl();
            this.gbVideoControls = new System.Windows.Forms.GroupBox();
            this.lblTimeIndicator = new System.Windows.Forms.Label();
            this.gbAnnotation = new System.Windows.Forms.GroupBox();
            this.dgvMain = new System.Windows.Forms.DataGridView();
            this.Annotations = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timerVideoPlayback = new System.Windows.Forms.Timer(this.components);
            this.timerSubliminalCommands = new System.Windows.Forms.Timer(this.components);
            this.tbMain = new TrackBar2();
            ((System.ComponentModel.ISupportInitialize)(this.pbMain)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.gbVideoControls.SuspendLayout();
            this.gbAnnotation.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbMain
            // 
            resources.ApplyResources(this.pbMain, "pbMain");
            this.pbMain.BackColor = System.Drawing.Color.Black;
            this.pbMain.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pbMain.Name = "pbMain";
            this.pbMain.TabStop = false;
            this.pbMain.DoubleClick += new System.EventHandler(this.pbMain_DoubleClick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.viewToolStripMenuItem,
            this.annotationToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.toolStripSeparator1,
            this.printToolStripMenuItem,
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
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            resources.ApplyResources(this.saveToolStripMenuItem, "saveToolStripMenuItem");
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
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
            // viewToolStripMenuItem
            // 
            this.viewToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.playbackToolStripMenuItem,
            this.annotationToolStripMenuItem1});
            this.viewToolStripMenuItem.Name = "viewToolStripMenuItem";
            resources.ApplyResources(this.viewToolStripMenuItem, "viewToolStripMenuItem");
            // 
            // playbackToolStripMenuItem
            // 
            this.playbackToolStripMenuItem.Name = "playbackToolStripMenuItem";
            resources.ApplyResources(this.playbackToolStripMenuItem, "playbackToolStripMenuItem");
            this.playbackToolStripMenuItem.Click += new System.EventHandler(this.playbackToolStripMenuItem_Click);
            // 
            // annotationToolStripMenuItem1
            // 
            this.annotationToolStripMenuItem1.Checked = true;
            this.annotationToolStripMenuItem1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.annotationToolStripMenuItem1.Name = "annotationToolStripMenuItem1";
            resources.ApplyResources(this.annotationToolStripMenuItem1, "annotationToolStripMenuItem1");
            this.annotationToolStripMenuItem1.Click += new System.EventHandler(this.annotationToolStripMenuItem1_Click);
            // 
            // annotationToolStripMenuItem
            // 
            this.annotationToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.toolStripSeparator2,
            this.clearALLToolStripMenuItem});
            this.annotationToolStripMenuItem.Name = "annotationToolStripMenuItem";
            resources.ApplyResources(this.annotationToolStripMenuItem, "annotationToolStripMenuItem");
            // 
            // addToolStripMenuItem
            // 
            this.addToolStripMenuItem.Name = "addToolStripMenuItem";
            resources.ApplyResources(this.addToolStripMenuItem, "addToolStripMenuItem");
            this.addToolStripMenuItem.Click += new System.EventHandler(this.addToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // clearALLToolStripMenuItem
            // 
            this.clearALLToolStripMenuItem.Name = "clearALLToolStripMenuItem";
            resources.ApplyResources(this.clearALLToolStripMenuItem, "clearALLToolStripMenuItem");
            this.clearALLToolStripMenuItem.Click += new System.EventHandler(this.clearALLToolStripMenuItem_Click);
            // 
            // btnPlayPause
            // 
            resources.ApplyResources(this.btnPlayPause, "btnPlayPause");
            this.btnPlayPause.Name = "btnPlayPause";
            this.btnPlayPause.UseVisualStyleBackColor = true;
            this.btnPlayPause.Click += new System.EventHandler(this.btnPlayPause_Click);
            // 
            // btnStop
            // 
            resources.ApplyResources(this.btnStop, "btnStop");
            this.btnStop.Name = "btnStop";
            this.btnStop.UseVisualStyleBackColor = true;
            this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
            // 
            // btnAddAnno
            // 
            resources.ApplyResources(this.btnAddAnno, "btnAddAnno");
            this.btnAddAnno.Name = "btnAddAnno";
            this.btnAddAnno.UseVisualStyleBackColor = true;
            this.btnAddAnno.Click += new System.EventHandler(this.btnAddAnno_Click);
            // 
            // btnDelAnno
            // 
            resources.ApplyResources(this.btnDelAnno, "btnDelAnno");
            this.btnDelAnno.Name = "btnDelAnno";
            this.btnDelAnno.UseVisualStyleBackColor = true;
            this.btnDelAnno.Click += new System.EventHandler(this.btnDelAnno_Click);
            // 
            // btnRewind
            // 
            resources.ApplyResources(this.btnRewind, "btnRewind");
            this.btnRewind.Name = "btnRewind";
            this.btnRewind.UseVisualStyleBackColor = true;
            this.btnRewind.Click += new System.EventHandler(this.btnRewind_Click);
            // 
            // tcMain
            // 
            resources.ApplyResources(this.tcMain, "tcMain");
            this.tcMain.Name = "tcMain";
            this.tcMain.SelectedIndex = 0;
            this.tcMain.SelectedIndexChanged += new System.EventHandler(this.tcMain_SelectedIndexChanged);
            this.tcMain.MouseClick += new System.Windows.Forms.MouseEventHandler(this.tcMain_MouseClick);
            // 
            // gbVideoControls
            // 
            resources.ApplyResources(this.gbVideoControls, "gbVideoControls");
            this.gbVideoControls.Controls.Add(this.lblTimeIndicator);
            this.gbVideoControls.Controls.Add(this.btnPlayPause);
            this.gbVideoControls.Controls.Add(this.btnStop);
            this.gbVideoControls.Controls.Add(this.btnRewind);
            this.gbVideoControls.Name = "gbVideoControls";
            this.gbVideoControls.TabStop = false;
            // 
            // lblTimeIndicator
            // 
            resources.ApplyResources(this.lblTimeIndicator, "lblTimeIndicator");
            this.lblTimeIndicator.ForeColor = System.Drawing.Color.Black;
            this.lblTimeIndicator.Name = "lblTimeIndicator";
            // 
            // gbAnnotation
            // 
            resources.ApplyResources(this.gbAnnotation, "gbAnnotation");
            this.gbAnnotation.Controls.Add(this.btnDelAnno);
            this.gbAnnotation.Controls.Add(this.btnAddAnno);
            this.gbAnnotation.Name = "gbAnnotation";
            this.gbAnnotation.TabStop = false;
            // 
            // dgvMain
            // 
            this.dgvMain.AllowUserToAddRows = false;
            this.dgvMain.AllowUserToDeleteRows = false;
            this.dgvMain.AllowUserToResizeColumns = false;
            this.dgvMain.AllowUserToResizeRows = false;
            resources.ApplyResources(this.dgvMain, "dgvMain");
            this.dgvMain.BackgroundColor = System.Drawing.SystemColors.Control;
            this.dgvMain.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgvMain.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvMain.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Annotations});
            this.dgvMain.ContextMenuStrip = this.contextMenuStrip1;
            this.dgvMain.MultiSelect = false;
            this.dgvMain.Name = "dgvMain";
            this.dgvMain.ReadOnly = true;
            this.dgvMain.RowHeadersVisible = false;
            this.dgvMain.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgvMain_CellClick);
            this.dgvMain.CurrentCellChanged += new System.EventHandler(this.dgvMain_CurrentCellChanged);
            // 
            // Annotations
            // 
            this.Annotations.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(this.Annotations, "Annotations");
            this.Annotations.Name = "Annotations";
            this.Annotations.ReadOnly = true;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem1,
            this.toolStripSeparator4,
            this.renameToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuStrip1, "contextMenuStrip1");
            // 
            // deleteToolStripMenuItem1
            // 
            this.deleteToolStripMenuItem1.Name = "deleteToolStripMenuItem1";
            resources.ApplyResources(this.deleteToolStripMenuItem1, "deleteToolStripMenuItem1");
            this.deleteToolStripMenuItem1.Click += new System.EventHandler(this.deleteToolStripMenuItem1_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.renameToolStripMenuItem_Click);
            // 
            // timerVideoPlayback
            // 
            this.timerVideoPlayback.Enabled = true;
            this.timerVideoPlayback.Interval = 32;
            this.timerVideoPlayback.Tick += new System.EventHandler(this.timerVideoPlayback_Tick);
            // 
            // timerSubliminalCommands
            // 
            this.timerSubliminalCommands.Interval = 30;
            this.timerSubliminalCommands.Tick += new System.EventHandler(this.timerSubliminalCommands_Tick);
            // 
            // tbMain
            // 
            resources.ApplyResources(this.tbMain, "tbMain");
            this.tbMain.Maximum = 1000;
            this.tbMain.Minimum = 0;
            this.tbMain.Name = "tbMain";
            this.tbMain.Value = 0;
            this.tbMain.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            this.tbMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tbMain_MouseDown);
            this.tbMain.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbMain_MouseUp);
            // 
            // Form1
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dgvMain);
            this.Controls.Add(this.gbAnnotation);
            this.Controls.Add(this.gbVideoControls);
            this.Controls.Add(this.tcMain);
            this.Controls.Add(this.tbMain);
            this.Controls.Add(this.pbMain);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "Form1";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.VisibleChanged += new System.EventHandler(this.OnVisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.pbMain)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.gbVideoControls.ResumeLayout(false);
            this.gbVideoControls.PerformLayout();
            this.gbAnnotation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgvMain)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
