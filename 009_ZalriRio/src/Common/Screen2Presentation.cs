/*
 * A borderless form that shows captions, still images, video and audio. It uses the first
 * non-primary monitor if there is one; otherwise it opens a quarter-size window at the top-left of
 * the primary screen. DoLayout sizes the form, stretches the caption across it and gives the
 * picture box and media player the same area below the caption, and moves and resizes rerun it.
 * Captions and images each have their own timer that clears them on its first tick, while video
 * and audio go through the player. IsMediaPlaying reports busy while either timer runs or the
 * player is active, and StopALL, also run on closing, clears everything.
 */
using System;
using System.Media;
using System.Drawing;
using System.Windows.Forms;

namespace Common
{
    //=======================
    // SCREEN2PRESENTTATION
    //=======================

    public partial class Screen2Presentation : Form
    {
        public Screen2Presentation()
        {
            InitializeComponent();
            // Starts with an empty caption until PlayMessage sets one; the label's height still
            // decides where DoLayout puts the media area.
            tbMain.Text = "";
        }

        //======================================
        // IS SECONDARY SCREEN AVAILABLE
        //======================================

        public bool IsSecondaryScreenAvailable
        {
            get
            {
                // Only the first non-primary screen found matters, so the answer is true as soon
                // as one exists.
                Screen[] Screens = Screen.AllScreens;
                Screen S = null;
                foreach (Screen l_S in Screens)
                    if (!l_S.Primary)
                    {
                        S = l_S;
                        break;
                    }
                return S != null;
            }
        }
        //=================
        // DO LAYOUT
        //=================

        public void DoLayout()
        {
            // Skipped inside the designer so the design host's screens never size the form.
            if (DesignMode)
                return;
            Screen[] Screens = Screen.AllScreens;
            Screen S = null;
            foreach (Screen l_S in Screens)
                if (!l_S.Primary)
                {
                    S = l_S;
                    break;
                }
            // With no second monitor, a 1920x1040 working area gives a 480x260 window at (0,0).
            if (S == null)
            {
                Width = Screen.PrimaryScreen.WorkingArea.Width / 4;
                Height = Screen.PrimaryScreen.WorkingArea.Height / 4;
                Location = new Point(0, 0);
                // Keeps the caption at least as wide as the form so it spans the whole top edge.
                tbMain.MinimumSize = new System.Drawing.Size(Width, 0);
            }
            else
            {
                Width = S.WorkingArea.Width;
                Height = S.WorkingArea.Height;
                Location = S.WorkingArea.Location;
                tbMain.MinimumSize = new System.Drawing.Size(Width, 0);
            }
            // Picture box and player share one rectangle under the caption, so whichever is
            // visible fills it; a 260-high form with a 20-high caption leaves 240.
            axWindowsMediaPlayer.Location = pbMain.Location = new Point(0, tbMain.Height);
            axWindowsMediaPlayer.Width  = pbMain.Width  = Width;
            axWindowsMediaPlayer.Height = pbMain.Height = Height - tbMain.Height;
        }

        /// <summary>
        /// Every resize or move, including those DoLayout itself causes, snaps the form back onto
        /// the chosen screen area.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            DoLayout();
        }

        private void OnMove(object sender, EventArgs e)
        {
            DoLayout();
        }

        //==================
        // IS MEDIA PLAYING
        //=================

        public bool IsMediaPlaying()
        {
            // Pumps pending messages first so timer ticks and player state changes are handled
            // before the checks; callers polling in a loop depend on this.
            Application.DoEvents();
            if (MediaTimer.Enabled || MessageTimer.Enabled)
                return true;
            if (axWindowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsPlaying ||
                axWindowsMediaPlayer.playState == WMPLib.WMPPlayState.wmppsTransitioning)
                return true;
            return false;
        }

        //=====================
        // MEDIA LENGTH
        //=====================

        public double MediaLength
        {
            // Duration of the loaded item in seconds, as the player reports it.
            get { return axWindowsMediaPlayer.currentMedia.duration; }
        }

        public double MediaPosition
        { 
            get { return axWindowsMediaPlayer.Ctlcontrols.currentPosition; }
        }


        public void Play()
        {
            axWindowsMediaPlayer.Ctlcontrols.play();
        }
        public void Pause()
        {
            axWindowsMediaPlayer.Ctlcontrols.pause();
        }
        public void Stop()
        {
            axWindowsMediaPlayer.Ctlcontrols.stop();
        }



        //=====================
        // PLAY MESSAGE
        //=====================

        public void PlayMessage(string Msg, double Timeout)
        {
            MessageTimer.Enabled = false;
            // Timeout is in seconds: 2.5 becomes 2500 ms, and it must come to at least 1 ms for
            // the timer to accept it. Disabling and re-enabling restarts the countdown, so a new
            // message gets its full time.
            MessageTimer.Interval = (int)(1000.0 * Timeout);
            MessageTimer.Stop();
            MessageTimer.Enabled = true;
            MessageTimer.Start();
            tbMain.Text = Msg;
        }

        //===================
        // PLAY MOVIE
        //====================

        public void PlayMovie(string URL)
        {
            // Restores the full player size that PlayAudio may have set to zero.
            DoLayout();
            pbMain.Visible = false;
            axWindowsMediaPlayer.Visible = true;
            axWindowsMediaPlayer.URL = URL;
            axWindowsMediaPlayer.Ctlcontrols.play();
        }

        public void PlayAudio(string URL)
        {
            // A zero-sized player plays the sound with no video area showing.
            axWindowsMediaPlayer.Height = 0;
            axWindowsMediaPlayer.Width = 0;
            pbMain.Visible = false;
            axWindowsMediaPlayer.Visible = true;
            axWindowsMediaPlayer.URL = URL;
            axWindowsMediaPlayer.Ctlcontrols.play();
        }

        //====================
        // PLAY IMAGE
        //====================

        public void PlayImage(Bitmap Img, double Timeout)
        {
            // Same timer restart as PlayMessage; the player is stopped so no video runs behind the
            // image.
            MediaTimer.Enabled = false;
            MediaTimer.Interval = (int)(1000.0 * Timeout);
            MediaTimer.Stop();
            MediaTimer.Enabled = true;
            MediaTimer.Start();
            pbMain.Image = Img;
            pbMain.Visible = true;
            axWindowsMediaPlayer.Visible = false;
            axWindowsMediaPlayer.Ctlcontrols.stop();
        }

        public void PlayImage(String ImageFile, double Timeout)
        {
            MediaTimer.Enabled = false;
            MediaTimer.Interval = (int)(1000.0 * Timeout);
            MediaTimer.Stop();
            MediaTimer.Enabled = true;
            MediaTimer.Start();
            // Shows a Bitmap copy of the loaded file rather than the loaded image itself.
            Bitmap Bmp = new Bitmap(Image.FromFile(ImageFile));
            pbMain.Image = Bmp;
            pbMain.Visible = true;
            axWindowsMediaPlayer.Visible = false;
            axWindowsMediaPlayer.Ctlcontrols.stop();
        }

        //====================
        // ON MEDIA TIMER
        //===================

        private void OnMediaTimer(object sender, EventArgs e)
        {
            // The timer fires once, then clears the image; the picture box stays visible, so the
            // area turns black.
            MediaTimer.Enabled = false;
            MediaTimer.Stop();
            pbMain.Image = null;
        }

        //=======================
        // ON MESSAGE TIMER
        //======================

        private void OnMessageTimer(object sender, EventArgs e)
        {
            MessageTimer.Enabled = false;
            MessageTimer.Stop();
            tbMain.Text = "";
        }

        //================
        // STOP ALL
        //===============

        public void StopALL()
        {
            MediaTimer.Enabled = false;
            MediaTimer.Stop();
            MessageTimer.Enabled = false;
            MessageTimer.Stop();
            tbMain.Text = "";
            axWindowsMediaPlayer.Ctlcontrols.stop();
            // An empty URL unloads the current media from the player.
            axWindowsMediaPlayer.URL = "";
            pbMain.Image = null;
        }

        //================
        // ON FORM CLSOSING
        //==============

        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            StopALL();
        }
    }
}
