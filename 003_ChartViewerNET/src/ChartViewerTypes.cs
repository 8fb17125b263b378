/*
 * Windows and helpers the chart viewer opens. Tool windows derive from ToolWindow, so a user close
 * only hides them and one instance is reused. The caller fills their public fields before Show,
 * because their VisibleChanged handlers read them. SelectSession is a modal picker of session
 * folders. CaliperForm measures the chart's channels over a time span, and CellArtifact collects a
 * manual score and raises ApplyChanges. VideoPlayback drives an external tool through one
 * shared-memory block: a command slot written parameter first and waited on until it reads zero,
 * plus a reverse slot drained by PollForRemoteCommand.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Common;
using ZalriRio;

// The viewer's helper types, with only the members the viewer calls.
namespace ChartViewerNET
{
    public enum PlaybackState { Play, Paused }

    public class RelevantQuestionEntry { public string Label = "", QuestionText = ""; }

    public class ComparisonQuestionEntry { public string Label = "", QuestionText = ""; }

    public class ReviewedStatusEntry { public string ChartName = "", Status = ""; }

    /// <summary>Base of the viewer's small tool windows: closing one only hides it.</summary>
    public class ToolWindow : Form
    {
        /// <summary>
        /// Centred and kept off the taskbar. Only closes the user starts are cancelled and turned
        /// into a hide, so contents survive to the next Show; closes for other reasons, such as
        /// application exit, go through.
        /// </summary>
        public ToolWindow(string title, int width, int height)
        {
            Text = title;
            ClientSize = new Size(width, height);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }
    }

    /// <summary>Lists the session folders under SessionsFolder; the chosen one is SelectedSession.</summary>
    public class SelectSession : Form
    {
        /// <summary>
        /// Set this before the dialog is shown, since the Load handler reads it once; a missing
        /// folder leaves the list empty.
        /// </summary>
        public string SessionsFolder = "";
        public string SelectedSession = "";
        private readonly ListBox lbSessions = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };

        public SelectSession()
        {
            Text = "Select Session";
            ClientSize = new Size(360, 320);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            // The Fill list is added before the bottom panel because WinForms docks later-added
            // controls first; in the other order the list would run under the buttons.
            Controls.Add(lbSessions);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            // Setting DialogResult on a modal form closes it, so double-clicking an item acts like
            // OK.
            lbSessions.DoubleClick += (s, e) => { if (lbSessions.SelectedItem != null) { DialogResult = DialogResult.OK; } };
            Load += (s, e) =>
            {
                // Only the bare names of the direct subfolders are listed, so SelectedSession
                // holds a folder name, not a path.
                if (Directory.Exists(SessionsFolder))
                    foreach (string d in Directory.GetDirectories(SessionsFolder))
                        lbSessions.Items.Add(Path.GetFileName(d));
                if (lbSessions.Items.Count > 0) lbSessions.SelectedIndex = 0;
            };
            FormClosing += (s, e) =>
            {
                // An OK with nothing selected, for example on an empty folder, becomes Cancel, so
                // an OK result always comes with a name in SelectedSession.
                if (DialogResult == DialogResult.OK && lbSessions.SelectedItem == null) DialogResult = DialogResult.Cancel;
                SelectedSession = lbSessions.SelectedItem as string ?? "";
            };
        }
    }

    /// <summary>The autoscore progress window: a message and a bar from 0 to Max.</summary>
    public class AutoscoreProgress : ToolWindow
    {
        private readonly Label lbMessage = new Label { Dock = DockStyle.Top, Height = 24 };
        private readonly ProgressBar pbProgress = new ProgressBar { Dock = DockStyle.Top };

        public AutoscoreProgress() : base("Autoscore", 320, 56)
        {
            Controls.Add(pbProgress);
            Controls.Add(lbMessage);
        }

        public int Max { get { return pbProgress.Maximum; } set { pbProgress.Maximum = value; } }
        /// <summary>
        /// Values above Max are clamped: with Max 50, setting 60 shows 50, so an overrunning count
        /// does not exceed the bar.
        /// </summary>
        public int Current { get { return pbProgress.Value; } set { pbProgress.Value = Math.Min(value, pbProgress.Maximum); } }
        public string Message { get { return lbMessage.Text; } set { lbMessage.Text = value; } }
    }

    /// <summary>Shows the colour and thickness of the trace of Channel (the viewer applies no change made here).</summary>
    public class TraceOptions : ToolWindow
    {
        public string Channel = "";
        private readonly Panel pnColor = new Panel { Dock = DockStyle.Top, Height = 24, BorderStyle = BorderStyle.FixedSingle };
        private readonly NumericUpDown nudThickness = new NumericUpDown { Dock = DockStyle.Top, Minimum = 0, Maximum = 10 };

        public TraceOptions() : base("Trace Options", 200, 48)
        {
            Controls.Add(nudThickness);
            Controls.Add(pnColor);
            // The title is copied from Channel on every show or hide, so set Channel before
            // calling Show.
            VisibleChanged += (s, e) => Text = Channel;
        }

        public Color TraceColor { get { return pnColor.BackColor; } set { pnColor.BackColor = value; } }
        /// <summary>
        /// Clamped to the up-down control's 0–10 range (14 becomes 10, -2 becomes 0), since an
        /// out-of-range Value would throw.
        /// </summary>
        public int Thickness { get { return (int)nudThickness.Value; } set { nudThickness.Value = Math.Max(0, Math.Min(10, value)); } }
    }

    /// <summary>
    /// The caliper window: for each shown channel of the chart, its measurement over the delta-X caliper
    /// (StartTime, TimeSpan), by the channel's measurement type from the settings.
    /// </summary>
    public class CaliperForm : ToolWindow
    {
        /// <summary>
        /// Caliper start and length on the chart's time axis; the viewer writes them before
        /// Calculate reads them.
        /// </summary>
        public double StartTime, TimeSpan;
        private readonly SingleChartDialog scd;
        private readonly SettingsData settings;
        private readonly DataGridView dgv = new DataGridView
        {
            Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        public CaliperForm(SingleChartDialog scd, SettingsData settings) : base("Calipers", 360, 300)
        {
            this.scd = scd;
            this.settings = settings;
            StartPosition = FormStartPosition.Manual;
            dgv.Columns.Add("Channel", "Channel");
            dgv.Columns.Add("Measurement", "Measurement");
            dgv.Columns.Add("Value", "Value");
            Controls.Add(dgv);
            // The window shows the chart's delta-X pointers while it is open; moving them recalculates (the viewer's CaliperRecalculateTimer).
            VisibleChanged += (s, e) => { scd.ShowHideDeltaX(Visible); if (Visible) { PopulateGrid(); scd.NotifyDeltaXPointersChanged(); } };
        }

        /// <summary>
        /// Rebuilds one row per channel that is visible, has samples and is not named "Base",
        /// leaving the Value cell empty. Calculate must follow to fill the values, and this must
        /// run again if the channels or settings change.
        /// </summary>
        public void PopulateGrid()
        {
            dgv.Rows.Clear();
            for (int i = 0; i < scd.Chart.Channels.Count; i++)
            {
                var ch = scd.Chart.Channels[i];
                if (ch.Visible && ch.Count > 0 && ch.Name != "Base")
                    dgv.Rows.Add(ch.Name, Measure.GetMeasurementType(ch.Name, settings), "");
            }
        }

        public void Calculate()
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                string type = (string)row.Cells[1].Value;
                // Channel name and type are read back from the grid cells, so only rows made by
                // PopulateGrid are measured.
                double v = Measure.Calculate(scd, (string)row.Cells[0].Value, type, StartTime, TimeSpan, double.MaxValue, double.MinValue);
                // Two decimals, then a space and the type's unit; for example 3.14159 shows as
                // "3.14" followed by the unit.
                row.Cells[2].Value = v.ToString("F2") + " " + Measure.GetUnits(type);
            }
        }
    }

    /// <summary>
    /// The manual score of one caliper: shows its measurement and lets the examiner set the artifact reason and
    /// the adjusted measurement; Apply raises ApplyChanges, on which the viewer saves them into the caliper.
    /// </summary>
    public class CellArtifact : ToolWindow
    {
        public int RowNum, ColNum;
        /// <summary>
        /// The VisibleChanged handler reads these to build the header, so set them before Show.
        /// </summary>
        public string QuestionLabel = "", ChannelName = "", ActualMeasurement = "";
        public event EventHandler ApplyChanges;
        private readonly Label lbText = new Label { Dock = DockStyle.Top, Height = 32 };
        private readonly TextBox tbReason = new TextBox { Dock = DockStyle.Top, TabIndex = 0 };
        private readonly TextBox tbAdjusted = new TextBox { Dock = DockStyle.Top, TabIndex = 1 };

        public CellArtifact() : base("Manual Score", 300, 150)
        {
            Button apply = new Button { Text = "Apply", Dock = DockStyle.Right };
            Button cancel = new Button { Text = "Cancel", Dock = DockStyle.Right };
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(apply);
            buttons.Controls.Add(cancel);
            // Top-docked controls are added bottom-up because the last one added docks topmost.
            // The header ends up first, then the reason, then the adjusted value.
            Controls.Add(tbAdjusted);
            Controls.Add(new Label { Text = "Adjusted measurement:", Dock = DockStyle.Top, Height = 18 });
            Controls.Add(tbReason);
            Controls.Add(new Label { Text = "Artifact reason:", Dock = DockStyle.Top, Height = 18 });
            Controls.Add(lbText);
            Controls.Add(buttons);
            VisibleChanged += (s, e) => lbText.Text = QuestionLabel + " " + ChannelName + "\r\nMeasurement: " + ActualMeasurement;
            // Cancel only hides, so the typed reason and value remain until they are set again.
            cancel.Click += (s, e) => Hide();
            apply.Click += (s, e) =>
            {
                double v;
                if (!double.TryParse(tbAdjusted.Text, out v)) return;
                // The window is already hidden when handlers run.
                Hide();
                ApplyChanges?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>
        /// Read trimmed, so a reason of only spaces comes back as "".
        /// </summary>
        public string ArtifactReason { get { return tbReason.Text.Trim(); } set { tbReason.Text = value; } }
        /// <summary>
        /// Written with two decimals: 1.236 shows as "1.24", so reading right after setting gives
        /// the rounded value.
        /// </summary>
        public double AdjustedMeasurement { get { return Convert.ToDouble(tbAdjusted.Text); } set { tbAdjusted.Text = value.ToString("F2"); } }
    }

    /// <summary>
    /// Plays a chart's video in "Video Annotation Tool.exe" started with REMOTE and driven through its shared
    /// memory (vatSharedVariables): command 1 play, 2 pause, 4 seek, 5 open FilePath and show, 6 close; the
    /// tool's own play/pause/seek come back as rcommand with rparameter.
    /// </summary>
    public unsafe class VideoPlayback
    {
        /// <summary>
        /// Binds the named shared block once per instance, sized to the struct; every member below
        /// reads and writes the tool's state through this pointer.
        /// </summary>
        private readonly CSharedMemory.vatSharedVariables* shared =
            (CSharedMemory.vatSharedVariables*)CSharedMemory.BindMemory("vatSharedVariables", sizeof(CSharedMemory.vatSharedVariables)).ToPointer();
        public bool Playing;
        public double RemoteCommandParameter;

        /// <summary>
        /// A zero window handle means the tool is not running or has not yet registered its window.
        /// </summary>
        public bool IsVisible() { return shared->windowHandle != 0 && shared->isVisible; }

        public void Show()
        {
            // Returns at once when the tool's window is already known, so calling Show again
            // starts no second process.
            if (shared->windowHandle != 0) return;
            shared->remoteEnabled = 1;
            string exe = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "Video Annotation Tool.exe");
            Process.Start(exe, "REMOTE PLAYBACK");
            // Waits up to 100 × 100 ms, about 10 s, for the tool to report a visible window. On
            // timeout it returns anyway, and Sends are dropped while the handle stays 0.
            for (int i = 0; i < 100 && !IsVisible(); i++) System.Threading.Thread.Sleep(100);
        }

        public void Hide() { Send(6, 0); }
        public void Close() { Send(6, 0); }
        public void Play() { Send(1, 0); Playing = true; }
        public void Pause() { Send(2, 0); Playing = false; }
        public void Seek(double Seconds) { Send(4, Seconds); }
        public double GetPosition() { return shared->positionOutput; }                 // milliseconds
        // The tool has no display switch: its window shows the frame at the position it is paused on.
        public void DisplayOn() { }
        public void DisplayOff() { }

        public void LoadMedia(string FileName)
        {
            // Waits for any pending command first, so the path is not rewritten while the tool may
            // still be acting on an earlier one.
            WaitForCommand();
            // At most 511 characters are copied so the terminator fits: a 600-character name is
            // cut to 511 with '\0' at index 511, while a 20-character name gets it at index 20.
            int n = Math.Min(FileName.Length, 511);
            for (int i = 0; i < n; i++) shared->FilePath[i] = FileName[i];
            shared->FilePath[n] = '\0';
            // When the tool is not running, Send writes nothing, yet the path stays in FilePath
            // and Playing is still cleared.
            Send(5, 0);
            Playing = false;
        }

        public int PollForRemoteCommand()
        {
            // A nonzero rcommand is a play, pause or seek made in the tool itself. Clearing it
            // after reading returns each one once, with its value left in RemoteCommandParameter.
            int c = (int)shared->rcommand;
            if (c == 0) return 0;
            RemoteCommandParameter = shared->rparameter;
            shared->rcommand = 0;
            return c;
        }

        private void Send(uint Command, double Parameter)
        {
            // Commands are dropped while no tool window is registered.
            if (shared->windowHandle == 0) return;
            WaitForCommand();
            // Parameter is written before Command, so when the tool sees a nonzero command its
            // parameter is already in place.
            shared->parameter = Parameter;
            shared->command = Command;
        }

        private void WaitForCommand()
        {
            // Nothing here clears command, so the tool sets it back to 0 once taken. After up to
            // 100 × 10 ms, about 1 s, the wait gives up and the next write replaces an unread
            // command.
            for (int i = 0; i < 100 && shared->command != 0; i++) System.Threading.Thread.Sleep(10);
        }
    }
}
