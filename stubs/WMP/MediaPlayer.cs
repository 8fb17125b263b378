// Stands in for the Windows Media Player ActiveX control (AxWMPLib.AxWindowsMediaPlayer and the WMPLib types
// it hands out), which cannot be had. Written from the caller (009 Screen2Presentation): a plain control that
// keeps the player's state and decodes and shows nothing. Playing advances the position with the clock up to
// the media's duration, which is read only from files in the suite's own recording format (what the
// videoInputDLL stand-in writes for GlobalVideo's .wmv/.wma); any other file counts as 0 s long, so its play
// ends at once. OcxState is kept and not read.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WMPLib
{
    public enum WMPPlayState { wmppsUndefined, wmppsStopped, wmppsPaused, wmppsPlaying, wmppsMediaEnded, wmppsTransitioning }

    public class Media
    {
        public double duration { get; internal set; }
    }

    public class Controls
    {
        readonly Stopwatch clock = new Stopwatch();
        double start;
        bool paused;
        internal Media media;

        public double currentPosition
        {
            get { return media == null ? 0 : Math.Min(start + clock.Elapsed.TotalSeconds, media.duration); }
            set { start = value; if (clock.IsRunning) clock.Restart(); else clock.Reset(); }
        }

        public void play()
        {
            if (media == null) return;
            if (State == WMPPlayState.wmppsMediaEnded) stop();
            paused = false;
            clock.Start();
        }

        public void pause()
        {
            if (State != WMPPlayState.wmppsPlaying) return;
            start = currentPosition;
            clock.Reset();
            paused = true;
        }

        public void stop()
        {
            clock.Reset();
            start = 0;
            paused = false;
        }

        internal WMPPlayState State
        {
            get
            {
                if (media == null) return WMPPlayState.wmppsUndefined;
                if (clock.IsRunning) return start + clock.Elapsed.TotalSeconds < media.duration ? WMPPlayState.wmppsPlaying : WMPPlayState.wmppsMediaEnded;
                return paused ? WMPPlayState.wmppsPaused : WMPPlayState.wmppsStopped;
            }
        }
    }
}

namespace AxWMPLib
{
    public class AxWindowsMediaPlayer : Control, ISupportInitialize
    {
        readonly WMPLib.Controls controls = new WMPLib.Controls();
        string url = "";

        public AxWindowsMediaPlayer() { BackColor = Color.Black; }

        public AxHost.State OcxState { get; set; }

        public WMPLib.Controls Ctlcontrols { get { return controls; } }
        public WMPLib.Media currentMedia { get { return controls.media; } }
        public WMPLib.WMPPlayState playState { get { return controls.State; } }

        /// <summary>Setting it stops the player and opens the media; "" leaves none open.</summary>
        public string URL
        {
            get { return url; }
            set
            {
                controls.stop();
                url = value ?? "";
                controls.media = url.Length == 0 ? null : new WMPLib.Media { duration = Duration(url) };
            }
        }

        /// <summary>The time of the closing record of a file in the videoInputDLL stand-in's format, else 0.</summary>
        static double Duration(string path)
        {
            try
            {
                using (var r = new BinaryReader(File.OpenRead(path)))
                {
                    if (Encoding.ASCII.GetString(r.ReadBytes(8)) != "VISTUB1\0") return 0;
                    r.ReadBytes(12);
                    double t = 0;
                    for (int n = 1; n != 0 && r.BaseStream.Position + 12 <= r.BaseStream.Length; r.BaseStream.Seek(n, SeekOrigin.Current))
                    {
                        t = r.ReadDouble();
                        n = r.ReadInt32();
                    }
                    return t;
                }
            }
            catch (Exception) { return 0; }
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
