/*
 * Handles the main window's menu, toolbar and timer events for viewing recorded charts: choosing
 * the time scale, starting helper programs, driving playback, keeping video, question tabs and the
 * chart cursor in step, and running autoscore. Playback centres on the TimeReference field in
 * seconds. Each playback tick advances it by the real time elapsed while playing, lets the video
 * pull it back into line, and then moves the chart's time axis so the first data cursor sits on
 * it. The time-scale handlers leave one checked menu item that mirrors
 * GlobalSettings.XAxisScaleFactor, with -1 standing for the compressed full-chart view. Scoring
 * work goes through ScoringForm, and autoscore runs as a timer-driven stage machine that visits
 * each chart to score before starting the scoring program.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ZalriRio;
using ChartViewerNET.Properties;

using MultiLang;

namespace ChartViewerNET
{
    public partial class ChartViewer : Form
    {
        /// <summary>
        /// Each time-scale handler runs the same sequence: save caliper settings, clear every scale
        /// check mark, rescale the chart, store the same value in GlobalSettings.XAxisScaleFactor,
        /// check its own item, stop scrolling, then restore caliper settings. Clearing before
        /// checking leaves the clicked item as the only checked one, which
        /// GetChartTimeScaleCurrentSetting needs to read the scale back correctly.
        /// </summary>
        private void secInchToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            // The push and pop calls bracket the rescale, so whatever PushDeltaXCaliperSettings
            // saves is put back after the time axis has changed.
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            // The chart and the global setting must get the same number; here both receive 12.5.
            singleChartDialog.SetChartTimeScale(12.5);
            GlobalSettings.XAxisScaleFactor = 12.5;
            secInchToolStripMenuItem4.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();

        }       // secInchToolStripMenuItem4_Click

        private void secInchToolStripMenuItem5_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(15.0);
            GlobalSettings.XAxisScaleFactor = 15;
            secInchToolStripMenuItem5.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();

        }       // secInchToolStripMenuItem5_Click

        private void secInchToolStripMenuItem6_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(20.0);
            GlobalSettings.XAxisScaleFactor = 20;
            secInchToolStripMenuItem6.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();

        }       // secInchToolStripMenuItem6_Click

        private void secInchToolStripMenuItem7_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(25.0);
            GlobalSettings.XAxisScaleFactor = 25;
            secInchToolStripMenuItem7.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();

        }       // secInchToolStripMenuItem7_Click

        private void secInchToolStripMenuItem8_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(30.0);
            GlobalSettings.XAxisScaleFactor = 30;
            secInchToolStripMenuItem8.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();
        }       // secInchToolStripMenuItem8_Click

        private void secInchToolStripMenuItem9_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(35.0);
            GlobalSettings.XAxisScaleFactor = 35;
            secInchToolStripMenuItem9.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();
        }       // secInchToolStripMenuItem9_Click

        private void secInchToolStripMenuItem10_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(40.0);
            GlobalSettings.XAxisScaleFactor = 40;
            secInchToolStripMenuItem10.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();
        }       // secInchToolStripMenuItem10_Click

        private void secInchToolStripMenuItem11_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(45.0);
            GlobalSettings.XAxisScaleFactor = 45;
            secInchToolStripMenuItem11.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();
        }       // secInchToolStripMenuItem11_Click

        private void secInchToolStripMenuItem12_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(50.0);
            GlobalSettings.XAxisScaleFactor = 50;
            secInchToolStripMenuItem12.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();
        }       // secInchToolStripMenuItem12_Click

        /// <summary>
        /// The compressed full-chart view is stored as -1. SetSecInchCheckMark and
        /// GetChartTimeScaleCurrentSetting use the same value for this item.
        /// </summary>
        private void compressedFullChartViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PushDeltaXCaliperSettings();
            ClearAllSecInchCheckMarks();
            singleChartDialog.SetChartTimeScale(-1.0);
            GlobalSettings.XAxisScaleFactor = -1;
            compressedFullChartViewToolStripMenuItem.Checked = true;
            singleChartDialog.StopScrolling();
            PopDeltaXCaliperSettings();
        }       // compressedFullChartViewToolStripMenuItem_Click

        /// <summary>
        /// Unchecks every time-scale item, including the compressed view. It has to run before an
        /// item is checked, because SetSecInchCheckMark only ever sets a check mark and never
        /// clears one.
        /// </summary>
        public void ClearAllSecInchCheckMarks()
        {
            secInchToolStripMenuItem.Checked = false;
            secInchToolStripMenuItem1.Checked = false;
            secInchToolStripMenuItem2.Checked = false;
            secInchToolStripMenuItem3.Checked = false;
            secInchToolStripMenuItem4.Checked = false;
            secInchToolStripMenuItem5.Checked = false;
            secInchToolStripMenuItem6.Checked = false;
            secInchToolStripMenuItem7.Checked = false;
            secInchToolStripMenuItem8.Checked = false;
            secInchToolStripMenuItem9.Checked = false;
            secInchToolStripMenuItem10.Checked = false;
            secInchToolStripMenuItem11.Checked = false;
            secInchToolStripMenuItem12.Checked = false;
            secInchToolStripMenuItem13.Checked = false;
            compressedFullChartViewToolStripMenuItem.Checked = false;
        }       // ClearAllSecInchCheckMarks

        /// <summary>
        /// Checks the item whose scale equals v exactly. A value outside the list, for example
        /// 17.5, checks nothing. Since nothing is unchecked here, call ClearAllSecInchCheckMarks
        /// first, or two items can end up checked. The names do not follow value order: 2.0 maps to
        /// secInchToolStripMenuItem13 and 2.5 to secInchToolStripMenuItem.
        /// </summary>
        public void SetSecInchCheckMark(double v)
        {
            if (v == 2.0)
            {
                secInchToolStripMenuItem13.Checked = true;
            }
            else if (v == 2.5)
            {
                secInchToolStripMenuItem.Checked = true;
            }
            else if (v == 5.0)
            {
                secInchToolStripMenuItem1.Checked = true;
            }
            else if (v == 7.5)
            {
                secInchToolStripMenuItem2.Checked = true;
            }
            else if (v == 10.0)
            {
                secInchToolStripMenuItem3.Checked = true;
            }
            else if (v == 12.5)
            {
                secInchToolStripMenuItem4.Checked = true;
            }
            else if (v == 15.0)
            {
                secInchToolStripMenuItem5.Checked = true;
            }
            else if (v == 20.0)
            {
                secInchToolStripMenuItem6.Checked = true;
            }
            else if (v == 25.0)
            {
                secInchToolStripMenuItem7.Checked = true;
            }
            else if (v == 30.0)
            {
                secInchToolStripMenuItem8.Checked = true;
            }
            else if (v == 35.0)
            {
                secInchToolStripMenuItem9.Checked = true;
            }
            else if (v == 40.0)
            {
                secInchToolStripMenuItem10.Checked = true;
            }
            else if (v == 45.0)
            {
                secInchToolStripMenuItem11.Checked = true;
            }
            else if (v == 50.0)
            {
                secInchToolStripMenuItem12.Checked = true;
            }
            else if (v == -1.0)
            {
                compressedFullChartViewToolStripMenuItem.Checked = true;
            }
        }       // SetSecInchCheckMark

        /// <summary>
        /// Reads the scale back from the check marks. The tests run in ascending order and each one
        /// overwrites, so if several items are checked the last passing test wins. For example, 5
        /// and 50 both checked returns 50, and the compressed view beats all the others.
        /// </summary>
        public double GetChartTimeScaleCurrentSetting()
        {
            // With no item checked the result is 10, the same value the secInchToolStripMenuItem3
            // item gives.
            double ScaleFactor = 10;
            if (secInchToolStripMenuItem13.Checked) ScaleFactor = 2.0;
            if (secInchToolStripMenuItem.Checked) ScaleFactor = 2.5;
            if (secInchToolStripMenuItem1.Checked) ScaleFactor = 5;
            if (secInchToolStripMenuItem2.Checked) ScaleFactor = 7.5;
            if (secInchToolStripMenuItem3.Checked) ScaleFactor = 10;
            if (secInchToolStripMenuItem4.Checked) ScaleFactor = 12.5;
            if (secInchToolStripMenuItem5.Checked) ScaleFactor = 15;
            if (secInchToolStripMenuItem6.Checked) ScaleFactor = 20;
            if (secInchToolStripMenuItem7.Checked) ScaleFactor = 25;
            if (secInchToolStripMenuItem8.Checked) ScaleFactor = 30;
            if (secInchToolStripMenuItem9.Checked) ScaleFactor = 35;
            if (secInchToolStripMenuItem10.Checked) ScaleFactor = 40;
            if (secInchToolStripMenuItem11.Checked) ScaleFactor = 45;
            if (secInchToolStripMenuItem12.Checked) ScaleFactor = 50;
            if (compressedFullChartViewToolStripMenuItem.Checked) ScaleFactor = -1;
            return ScaleFactor;
        }       // GetChartTimeScaleCurrentSetting

        private void toolStripButton3_Click(object sender, EventArgs e)
        {
            DoStackCharts();
        }       // toolStripButton3_Click

        /// <summary>
        /// An empty SessionFolder means no session is open, so the helper is not started.
        /// </summary>
        private void DoStackCharts()
        {
            if (SessionFolder.Length == 0)
            {
                MessageBox.Show(ml.ml_string(175, "Please open a session in ChartViewer first."), ml.ml_string(55, "Stack Charts"));
                return;
            }

            // The folder is wrapped in quotes so a path containing spaces stays one argument; it
            // is followed by the argument 1.
            RunExternalApp("ChartStacker.exe", "\"" + SessionFolder + "\" 1");
        }       // DoStackCharts

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunExternalApp("AboutPolygraphPro.exe", "-poly");
        }

        /// <summary>
        /// Starts appFile with the given argument string and returns at once without waiting for
        /// the program to exit. For example, with the executable at C:\Apps\Viewer.exe and appFile
        /// "X.exe", the path tried is C:\Apps\X.exe. If that file does not exist, nothing is
        /// started and the full path searched is shown in the message box.
        /// </summary>
        public void RunExternalApp(string appFile, string parameters)
        {
            string TargetPath = Application.ExecutablePath;
            // Helper programs are looked for in the folder of this executable, not in the current
            // directory. (The system's separator: Mono takes the started program's folder from this path.)
            TargetPath = TargetPath.Substring(0, TargetPath.LastIndexOf(Path.DirectorySeparatorChar));
            TargetPath = TargetPath + Path.DirectorySeparatorChar + appFile;

            if (File.Exists(TargetPath))
            {
                System.Diagnostics.Process pr = new System.Diagnostics.Process();
                pr.StartInfo.FileName = TargetPath;
                pr.StartInfo.Arguments = parameters;
                pr.Start();
                return;
            }

            MessageBox.Show(TargetPath, ml.ml_string(176, "External Application Not Found"));
            return;
        }       // RunExternalApp

        private void tsbGlobalOptions_Click(object sender, EventArgs e)
        {
            GlobalOptions.Show();
        }

        /// <summary>
        /// Returns early when the window is already open, so a second click does not refresh its
        /// contents. Otherwise the window is filled from singleChartDialog before it is shown.
        /// </summary>
        private void chartVitalStatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (VitalStatistics.Visible) return;

            VitalStatistics.Refresh(singleChartDialog);
            VitalStatistics.Visible = true;

        }       // chartVitalStatisticsToolStripMenuItem_Click

        private void toolStripButton7_Click(object sender, EventArgs e)
        {
            // Only opens the editor when it is hidden, so a click during editing keeps the text
            // already typed. When opened it starts empty, with YReference 50 and TimeReference
            // -9999.
            if (!singleChartDialog.NoteEditor.Visible)
            {
                singleChartDialog.NoteEditor.YReference = 50;
                singleChartDialog.NoteEditor.TimeReference = -9999;
                singleChartDialog.NoteEditor.Text = "";
                singleChartDialog.NoteEditor.Visible = true;
            }
        }       // toolStripButton7_Click

        private void tsbVideoPlayback_Click(object sender, EventArgs e)
        {
            DoVideoWindow();
        }

        /// <summary>
        /// Toggles the video window. Hiding it pauses playback and clears LastVideoLoaded, so when
        /// it is shown again CheckAndLoadVideo sees a new key, reloads the clip and seeks it.
        /// </summary>
        private void DoVideoWindow()
        {
            if (VideoPlayback.IsVisible())
            {
                VideoPlayback.Pause();
                VideoPlayback.Hide();
                LastVideoLoaded = "";
            }
            else VideoPlayback.Show();
        }       // DoVideoWindow

        private void OnFormLoad(object sender, EventArgs e)
        {
            if (GlobalSettings.CvRunDiagnosticsOnStartup)
                RunExternalApp("RuntimeDiagnostic.exe", "");

            // ShowHideToolbar is only called when the saved setting hides the toolbar; when the
            // setting is on, the toolbar is left as the form built it.
            showToolbarToolStripMenuItem.Checked = Settings.Default.ShowToolbar;
            if (!showToolbarToolStripMenuItem.Checked)
                ShowHideToolbar(showToolbarToolStripMenuItem.Checked);

            // Global settings are copied in before the Implement steps apply them. Channel collect
            // flags are synced before channels, buttons and meters are hidden or shown from them.
            CopyInGlobalSettings();
            LoadPenValueLocationPropertiesIntoLocalVars();
            CopyOutButtonLocationAndValues();
            ImplementConfigurationChanges();
            ImplementGlobalSettings();
            SyncCollectFlagsWithChartChannels();
            HideShowChartChannels();
            HideShowButtons();
            HideShowMeters();
        }       // OnFormLoad

        private void OnPlaybackTimer(object sender, EventArgs e)
        {
            // The timer is switched off for the pass and on again afterwards, so the next tick is
            // timed from the end of this pass and cannot start while DoPlaybackLogic is still
            // running.
            PlaybackTimer.Enabled = false;
            DoPlaybackLogic();
            PlaybackTimer.Enabled = true;
        }

        /// <summary>
        /// Runs one playback pass per timer tick, unless PlaybackLockout is set. Prescale1 is
        /// post-incremented and reset once the old value reaches 5, so starting from 0 it reads 1,
        /// 2, 3, 4, 5, 0, and the question-tab block runs on every sixth tick.
        /// </summary>
        public void DoPlaybackLogic()
        {
            if (PlaybackLockout) return;

            /* Syncs the question tabs - but only executes every N timer events */
            if (Prescale1++ >= 5) Prescale1 = 0;

            // Advances chart time only while playing; 120 ms elapsed adds 0.12 s. The counter
            // below is restarted on every pass, even while paused, so resuming does not add the
            // paused time.
            if (PlaybackState == PlaybackState.Play)
                TimeReference += (ElapsedTime.ElapsedMilliseconds / 1000.0);

            ElapsedTime.Reset();
            ElapsedTime.Start();

            /* Does the video logic (grab new video file when sync point crossed, seek to correct video point, video run controls */
            ZalriRio.VideoItem sync = singleChartDialog.GetCurrentVideoClip(TimeReference);
            // Video runs before the chart is moved, because CheckAndLoadVideo may replace
            // TimeReference with the video's own time.
            CheckAndLoadVideo(sync, TimeReference);

            /* Question Tabs Sync Logic - activates the question tab as the data is scrolled near a Question Tab.  If playing, ends up executing a caliper recalculation as well every N timer events */
            if (Prescale1 == 0)
            {
                // Reached only on the sixth tick. The tabs are synced to the question marker at
                // the current chart time.
                MarkerItem MarkerItem = singleChartDialog.GetCurrentQuestionMarker(TimeReference);
                SyncQuestionTabsToCurrentMarker(MarkerItem);

                // The caliper is recalculated only while playing, and CaliperFormRecalculate does
                // nothing when its form is hidden.
                if (PlaybackState == PlaybackState.Play)
                {
                    CaliperFormRecalculate();
                }
            }

            /* Sync the Charting Area to Central Playback Time Reference */
            SyncChartToTimeReference(TimeReference);
        }       // DoPlaybackLogic

        /// <summary>
        /// Skips the work while the caliper form is hidden; CaliperFormRecalculateAlways runs it
        /// regardless of visibility.
        /// </summary>
        public void CaliperFormRecalculate()
        {
            if (CaliperForm.Visible == false) return;
            CaliperFormRecalculateAlways();
        }       // CaliperFormRecalculate

        /// <summary>
        /// Start time is the earlier of the two delta-X points and the span is the distance between
        /// them, so the order of the points does not matter. For example, t1 = 12 and t2 = 8 give a
        /// start of 8 and a span of 4.
        /// </summary>
        public void CaliperFormRecalculateAlways()
        {
            double t1 = singleChartDialog.GetPositionDeltaXPt1();
            double t2 = singleChartDialog.GetPositionDeltaXPt2();
            double TimeSpan = Math.Abs(t1 - t2);
            double StartTime1 = t1;
            if (t2 < StartTime1) StartTime1 = t2;
            CaliperForm.StartTime = StartTime1;
            CaliperForm.TimeSpan = TimeSpan;

            CaliperForm.Calculate();
        }       // CaliperFormRecalculateAlways

        public void SyncQuestionTabsToCurrentMarker(MarkerItem Marker)
        {
            // A null marker leaves the selected question tab and its text unchanged.
            if (Marker != null)
            {
                QuestionTabs.SelectTabByName(Marker.Name);
                QuestionTabs.DisplayTheQuestionText();
            }
        }       // SyncQuestionTabsToCurrentMarker

        /// <summary>
        /// Called once per playback tick. The checks run in this order: a hidden window does
        /// nothing, a pending holdoff counts down, no clip at this time pauses and blanks the
        /// display, and a clip marked unavailable is skipped.
        /// </summary>
        public void CheckAndLoadVideo(ZalriRio.VideoItem vItem, double tRef)
        {
            if (!VideoPlayback.IsVisible())
                return;

            // After a load, the next five calls return here, which gives the player time to open
            // the file before it is seeked or its position is read.
            if (VideoHoldoff > 0)
            {
                VideoHoldoff--;
                return;
            }

            if (vItem == null)
            {
                VideoPlayback.Pause();
                VideoPlayback.DisplayOff();
                return;
            }

            // A clip marked unavailable because its file was missing is skipped on every later
            // tick without checking the disk again.
            if (!vItem.Available) return;

            // This flag is set by a load, so the first pass after the holdoff seeks to chart time
            // plus the clip offset. For example, 30 s plus a 5 s offset seeks to 35 s.
            if (VideoSeekRequired)
            {
                VideoSeekRequired = false;
                VideoPlayback.Seek(TimeReference + vItem.Offset);
            }

            // The session folder and clip file name are joined with a backslash.
            string filepath = SessionFolder + "\\" + vItem.VideoFile;
            // The path, trimmed and upper-cased, is the key compared with LastVideoLoaded, so a
            // change in case alone does not reload the same file; the file is tested and loaded as written.
            string key = filepath.Trim().ToUpper();
            if (key != LastVideoLoaded)
            {
                // A missing file marks the clip unavailable. LastVideoLoaded still takes the key
                // and the holdoff still starts, so the same clip is not retried.
                if (File.Exists(filepath))
                {
                    VideoPlayback.LoadMedia(filepath);
                }
                else
                {
                    vItem.Available = false;
                }

                LastVideoLoaded = key;

                VideoHoldoff = 5;
                VideoSeekRequired = true;
                return;
            }

            // Brings the player's run state into line with PlaybackState before the positions are
            // compared.
            if (PlaybackState == PlaybackState.Paused && VideoPlayback.Playing)
            {
                VideoPlayback.Pause();
            }
            else if (PlaybackState == PlaybackState.Play && !VideoPlayback.Playing)
            {
                VideoPlayback.Play();
            }

            VideoPlayback.DisplayOn();                                      // So it shows the video paused
            // GetPosition is read as milliseconds. For example, 65000 ms with a 5 s offset gives a
            // chart time of 60 s.
            double RealVideoTimeReference = VideoPlayback.GetPosition() / 1000.0 - vItem.Offset;   // Converted to Seconds
            double ChartTimeReference = TimeReference;

            double TRefDiff = Math.Abs(RealVideoTimeReference - ChartTimeReference);
            // With the video at 60 s and the chart at 62 s, the difference of 2 forces a seek to
            // 67 s and returns. Within a second while playing, the chart adopts the video time so
            // the video drives playback; while paused, chart time is left alone. A difference of
            // exactly 1.0 takes neither action.
            if (TRefDiff > 1.0)
            {
                //  Force a sync
                VideoPlayback.Seek(TimeReference + vItem.Offset);
                return;
            }
            else
            {
                if (PlaybackState == PlaybackState.Play && TRefDiff < 1.0)
                {
                    // Video is converging, so use the video time to drive the sync
                    TimeReference = RealVideoTimeReference;
                }
            }
        }       // CheckAndLoadVideo

        /// <summary>
        /// Moves the time axis so the first data cursor's Pointer1 lands on tRef. The pointer's
        /// Position is treated as a fraction of the visible span. For example, span 20 s and
        /// position 0.25 give 5 s, so for tRef 100 the axis minimum becomes 95.
        /// </summary>
        public void SyncChartToTimeReference(double tRef)
        {
            //  Pointer 1 is the channel data cursor - the Chart and playback are tracking using this pointer

            double pos = singleChartDialog.Chart.DataCursors[0].Pointer1.Position;
            double span1 = singleChartDialog.Chart.XAxes["Time"].Span;
            double min1 = singleChartDialog.Chart.XAxes["Time"].Min;
            pos = span1 * pos;
            singleChartDialog.Chart.XAxes["Time"].Min = tRef - pos;
        }       // SyncChartToTimeReference

        /// <summary>
        /// The inverse of SyncChartToTimeReference: axis minimum plus span times pointer position.
        /// With the numbers above it returns 100.
        /// </summary>
        public double GetCurrentDataCursorTime()
        {
            double pos = singleChartDialog.Chart.DataCursors[0].Pointer1.Position;
            double span1 = singleChartDialog.Chart.XAxes["Time"].Span;
            double min1 = singleChartDialog.Chart.XAxes["Time"].Min;
            pos = span1 * pos;
            double cursorTime = singleChartDialog.Chart.XAxes["Time"].Min + pos;
            return cursorTime;
        }       // GetCurrentDataCursorTime

        private void btnPlayPause_Click(object sender, EventArgs e)
        {
            // Toggles between playing and paused, then refreshes the button image and the delta-X
            // shading to match the new state.
            if (PlaybackState == PlaybackState.Play)
            {
                PlaybackState = PlaybackState.Paused;
            }
            else PlaybackState = PlaybackState.Play;
            UpdatePlayPauseButton();
            singleChartDialog.SyncDeltaXShading();
        }       // btnPlayPause_Click

        public void DoPlay()
        {
            PlaybackState = PlaybackState.Play;
            UpdatePlayPauseButton();
        }       // DoPlay

        public void DoPause()
        {
            PlaybackState = PlaybackState.Paused;
            UpdatePlayPauseButton();
        }       // DoPause

        /// <summary>
        /// Pauses first so the next playback tick does not advance time from the rewound position.
        /// </summary>
        public void DoRewind()
        {
            PlaybackState = PlaybackState.Paused;
            UpdatePlayPauseButton();

            //  Reset everything time related to start

            TimeReference = -1;         // Time of Chart Start

            // Restarting the counter means the first play tick adds only the time since the
            // rewind.
            ElapsedTime.Reset();
            ElapsedTime.Start();

            // Clearing the holdoff, the seek flag and the last loaded key makes the next tick with
            // the video showing reload the clip from scratch and seek it.
            VideoHoldoff = 0;
            VideoSeekRequired = false;
            LastVideoLoaded = "";

            // The question tabs are synced to the chart start at once instead of waiting for the
            // sixth-tick sync in DoPlaybackLogic.
            MarkerItem Marker = singleChartDialog.GetCurrentQuestionMarker(TimeReference);
            SyncQuestionTabsToCurrentMarker(Marker);
        }       // DoRewind

        public void UpdatePlayPauseButton()
        {
            // The button shows the action a click will take: the play image while paused, the
            // pause image otherwise.
            if (PlaybackState == PlaybackState.Paused)
            {
                btnPlayPause.Image = Properties.Resources.play;
                btnPlayPause.Text = "";
            }
            else
            {
                btnPlayPause.Image = Properties.Resources.pause;
                btnPlayPause.Text = "";
            }
        }       // UpdatePlayPauseButton

        private void btnRewind_Click(object sender, EventArgs e)
        {
            DoRewind();
        }

        /// <summary>
        /// Polls the video window for a remote command. Nothing runs when the window or chart
        /// dialog is missing or the window is hidden. Commands 1, 2 and 4 are handled and any other
        /// value is ignored.
        /// </summary>
        private void OnSubliminalVideoCmds(object sender, EventArgs e)
        {
            if (VideoPlayback == null)
                return;

            if (!VideoPlayback.IsVisible())
                return;

            if (singleChartDialog == null)
                return;

            int Command = VideoPlayback.PollForRemoteCommand();
            switch (Command)
            {
                case 1:         // Play
                    DoPlay();
                    break;

                case 2:         // Pause
                    DoPause();
                    break;

                // A seek parameter of 0 is treated as a rewind to the chart start; any other value
                // is taken as a video time.
                case 4:         // Seek
                    //  Seek to the specified Video Time

                    if (VideoPlayback.RemoteCommandParameter == 0)
                    {
                        DoRewind();
                        break;
                    }

                    // The clip is found at the current chart time, and its offset converts video
                    // time back to chart time. With no clip at that time the seek is ignored.
                    ZalriRio.VideoItem vItem = singleChartDialog.GetCurrentVideoClip(TimeReference);
                    if (vItem != null)
                    {
                        // For example, a parameter of 40 with a 5 s offset gives a TimeReference
                        // of 35. The counter is restarted and the chart is moved immediately.
                        TimeReference = VideoPlayback.RemoteCommandParameter - vItem.Offset;
                        ElapsedTime.Reset();
                        ElapsedTime.Start();
                        SyncChartToTimeReference(TimeReference);
                    }
                    break;
            }
        }       // OnSubliminalVideoCmds

        private void diagnosticResultsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunExternalApp("RuntimeDiagnostic.exe", "");
        }

        private void tsbCaliper_Click(object sender, EventArgs e)
        {
            if (CaliperForm.Visible)
            {
                CaliperForm.Visible = false;
            }
            else
            {
                CaliperForm.Visible = true;
            }
        }       // tsbCaliper_Click

        /// <summary>
        /// The timer is turned off before the work, so it fires only once each time something else
        /// enables it.
        /// </summary>
        private void OnCaliperRecalculate(object sender, EventArgs e)
        {
            CaliperRecalculateTimer.Enabled = false;
            CaliperFormRecalculate();
            singleChartDialog.SyncDeltaXShading();
        }

        /// <summary>
        /// Toggles the scoring window. Opening is refused while gbScoringAlgorithm is visible;
        /// otherwise the window is rebuilt in full through ReloadScoringForm rather than just
        /// shown.
        /// </summary>
        private void tsbMeasurements_Click(object sender, EventArgs e)
        {
            if (!ScoringForm.Visible)
            {
                if (!gbScoringAlgorithm.Visible)
                {
                    ReloadScoringForm();
                }
                else
                {
                    MessageBox.Show(ml.ml_string(213, "The Measurements & Scoring window can not be opened while the scoring tool is active."), ml.ml_string(214, "Measurements & Scoring"));
                }
            }
            else
            {
                ScoringForm.Hide();
            }
        }       // tsbMeasurements_Click

        public void ReloadScoringForm()
        {
            // Processes waiting window messages before the wait cursor appears and the long reload
            // starts.
            Application.DoEvents();
            Cursor.Current = Cursors.WaitCursor;

            // Worksheets and scratch pads are cleared before the session details change, and they
            // are loaded again only after the grid, measurements and chart list have been rebuilt
            // for the current session.
            ScoringForm.ClearAllSessionESSWorksheets();
            ScoringForm.ClearAllSessionScratchPads();

            ScoringForm.SessionFolder = SessionFolder;
            ScoringForm.SessionName = SessionName;
            ScoringForm.Examiner = Examiner;
            ScoringForm.Examinee = Examinee;
            ScoringForm.ExamDate = SessionDate;
            ScoringForm.InitializeMeasurementGrid();
            ScoringForm.RefreshMeasurements();

            SynchronizeMeasurementsWithWorkspace();

            ScoringForm.LoadAllSessionESSWorksheets();
            ScoringForm.LoadAllSessionScratchPads();
            ScoringForm.SyncCaliperVisibilityToPreferences();

            ScoringForm.Show();
            Cursor.Current = Cursors.Default;
        }       // ReloadScoringForm

        public void SynchronizeMeasurementsWithWorkspace()
        {
            ScoringForm.SessionFolder = SessionFolder;
            UpdateScoringFormChartList();
            ScoringForm.ShowHideSelectedQuestionTypes();
            ScoringForm.SyncCaliperVisibilityToPreferences();
        }       // SynchronizeMeasurementsWithWorkspace

        public void UpdateScoringFormChartList()
        {
            // The chart tabs are loaded first. If tabs exist but none is selected, the first one
            // is selected so that ActiveChart can be set from it.
            LoadChartsToScoreControl();

            // RunTest code starting charts fails on reference to a tabs selected index that has not been initialized
            if (tcChartSelect.TabPages.Count > 0 && tcChartSelect.SelectedTab == null)
            {
                tcChartSelect.SelectedIndex = 0;
            }

            if (tcChartSelect.SelectedTab != null)
            {
                ScoringForm.ActiveChart = tcChartSelect.SelectedTab.Text;
            }

            // Artifacts that alter question positions may have been added to charts since the scoring form chart list update
            ScoringForm.ClearChartList();

            // The list is rebuilt from the tabs. Only charts not marked excluded are added,
            // upper-cased, and the exclusion lookup uses the same upper-cased key. ActiveChart, by
            // contrast, receives the tab text as shown.
            foreach (TabPage tab in tcChartSelect.TabPages)
            {
                if (!ExcludeFromScoringList[tab.Text.ToUpper()])
                {
                    ScoringForm.ChartList_Add(tab.Text.ToUpper());
                }
            }

            if (tcChartSelect.TabPages.Count > 0 && tcChartSelect.SelectedTab == null)
            {
                tcChartSelect.SelectedIndex = 0;
            }

            if (tcChartSelect.SelectedTab != null)
            {
                ScoringForm.ActiveChart = tcChartSelect.SelectedTab.Text;
            }
        }       // UpdateScoringFormChartList

        private void excludeChartFromScoringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tcChartSelect.SelectedTab == null) return;
            // The chained assignment sets both the per-chart entry and the ExcludeFromScoring
            // field to true; the include handler sets both to false.
            ExcludeFromScoringList[tcChartSelect.SelectedTab.Text.ToUpper()] = ExcludeFromScoring = true;
            tcChartSelect.Refresh();                                                // Force the chart tabs to redraw so the tab for the current chart will now be in red
            UpdateScoringFormChartList();
        }       // excludeChartFromScoringToolStripMenuItem_Click

        private void includeChartInScoringToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (tcChartSelect.SelectedTab == null) return;
            ExcludeFromScoringList[tcChartSelect.SelectedTab.Text.ToUpper()] = ExcludeFromScoring = false;
            tcChartSelect.Refresh();                                                // Force the chart tabs to redraw so the tab for the current chart will now be in black
            UpdateScoringFormChartList();
        }       // includeChartInScoringToolStripMenuItem_Click

        private void OnDrawTabItem(object sender, DrawItemEventArgs e)
        {
            // Owner-draws each chart tab. Its text colour comes from the exclusion entry for the
            // tab's upper-cased name, and a missing entry counts as included.
            Graphics g = e.Graphics;
            Brush TextBrush;
            TabPage TabPage = tcChartSelect.TabPages[e.Index];
            // Excluded charts are drawn in red and included ones in black; the same upper-cased
            // key is used as in the exclude handlers.
            // Mono paints a tab as it is added, before GetExclusionStatusForTabs has its entry.
            bool IsExcluded; ExcludeFromScoringList.TryGetValue(TabPage.Text.ToUpper(), out IsExcluded);
            Rectangle TabRect = tcChartSelect.GetTabRect(e.Index);
            if (IsExcluded)
            {
                TextBrush = new SolidBrush(Color.Red);
            }
            else
            {
                TextBrush = new SolidBrush(Color.Black);
            }

            // The tab bounds are painted with the form's background colour before the text,
            // covering whatever was drawn there before.
            g.FillRectangle(new SolidBrush(this.BackColor), e.Bounds);
            Font font = null;
            // The selected tab is drawn bold and the others regular, both at 10 pixels, with the
            // text centred in the tab rectangle.
            if (e.State == DrawItemState.Selected)
            {
                font = new Font(e.Font.FontFamily, (float)10, FontStyle.Bold, GraphicsUnit.Pixel);
            }
            else
            {
                font = new Font(e.Font.FontFamily, (float)10, FontStyle.Regular, GraphicsUnit.Pixel);
            }

            StringFormat stringFlags = new StringFormat();
            stringFlags.Alignment = StringAlignment.Center;
            stringFlags.LineAlignment = StringAlignment.Center;

            g.DrawString(tcChartSelect.TabPages[e.Index].Text, font, TextBrush, TabRect, new StringFormat(stringFlags));
        }       // OnDrawTabItem

        private void OnScoringRecalculateTimer(object sender, EventArgs e)
        {
            ScoringRecalculateTimer.Enabled = false;
            ScoringForm.RefreshMeasurements();
        }

        public void RecalculatePostTestChannels(bool UpdateButtons = false)
        {
            // ChartDataEdited takes the result of the recalculation. With UpdateButtons set, the
            // same visibility sequence used in OnFormLoad runs again, so recalculated channels get
            // matching buttons and meters.
            ChartDataEdited = singleChartDialog.RecalculatePostTestChannels(GlobalSettings);

            if (UpdateButtons)
            {
                SyncCollectFlagsWithChartChannels();
                HideShowChartChannels();
                HideShowButtons();
                HideShowMeters();
            }
        }       // RecalculatePostTestChannels

        private void runDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RunExternalApp("RuntimeDiagnostic.exe", "");
        }

        public void SelectChartTabByName(string TabName)
        {
            // Selects the first tab whose text matches TabName exactly, comparing
            // case-sensitively. With no match, the current selection is left unchanged.
            for (int i = 0; i < tcChartSelect.TabPages.Count; i++)
            {
                if (tcChartSelect.TabPages[i].Text == TabName)
                {
                    tcChartSelect.SelectedIndex = i;
                    break;
                }
            }
        }       // SelectChartTabByName

        /// <summary>
        /// Closes any progress window and returns the stage, chart list and counter to their
        /// starting values, so the next autoscore starts again from initialization.
        /// </summary>
        public void ResetAutoscoreStateMachine()
        {
            if (ASProgress != null)
            {
                ASProgress.Close();
            }

            ASProgress = null;
            ASStage = 0;
            ASChartList = null;
            ASChartCount = 0;
        }       // ResetAutoscoreStateMachine

        public void ContinueAutoscore(int Delay)
        {
            // Restarts the autoscore timer with a new interval in milliseconds. Every stage except
            // the first ends by calling this, and AutoScoreSelectedCharts turns the timer off on
            // entry, so each tick runs exactly one stage.
            AutoScoreTimer.Enabled = false;
            AutoScoreTimer.Stop();
            AutoScoreTimer.Interval = Delay;
            AutoScoreTimer.Start();
            AutoScoreTimer.Enabled = true;
        }       // ContinueAutoscore

        /// <summary>
        /// Autoscore is implemented as a state machine and run from the AutoScoreTimer event.  This multi-step method is necessary to allow the application to
        /// drain the Windows event pump and ensure that command buttons, tabs, text boxes, and other dependent UI items are updated prior to progressing with
        /// the next step in the method.  Without the event pump being serviced, question selection opterations only work in the first pass through the chart loop.
        /// </summary>
        public void AutoScoreSelectedCharts()
        {
            AutoScoreTimer.Enabled = false;

            // With two charts, A and B, the stages run 0, 1 (A), 2, 3, 4, 1 (B), 2, 3, 4, 1, 9999,
            // 10000. Stage 4 returns to stage 1 until every chart has been visited.
            switch (ASStage)
            {
                case 0:         // Initialize
                    AutoscoreActive = true;
                    // Needs a selected chart tab; the name of the chart that was open is kept in
                    // OriginalChart.
                    OriginalChart = tcChartSelect.SelectedTab.Text;
                    ASChartList = ScoringForm.GetChartsToScore();
                    // With an empty list, the message is shown and the stage stays 0 with the
                    // timer off, so nothing further runs.
                    if (ASChartList.Count > 0)
                    {
                        Cursor.Current = Cursors.WaitCursor;
                        ASProgress = new AutoscoreProgress();
                        ASProgress.Visible = false;
                        ASProgress.Max = ASChartList.Count;
                        ASProgress.Current = 0;
                        ASProgress.Visible = true;
                        System.Windows.Forms.Application.DoEvents();
                        ASStage = 1;
                        ContinueAutoscore(500);
                    }
                    else
                    {
                        MessageBox.Show(ml.ml_string(177, "No charts have been selected for scoring.  Check charts to score in the 'Charts To Score' section and then try again."), ml.ml_string(182, "AUTOSCORE"), MessageBoxButtons.OK);
                        AutoscoreActive = false;
                    }
                    break;
                case 1:         // Start a chart
                    if (ASChartCount < ASChartList.Count)
                    {
                        // ASChartCount is post-incremented, so it serves both as the list index
                        // and as the count shown. The first chart uses index 0 and displays as 1
                        // of N.
                        ASCurrentChart = ASChartList[ASChartCount++];
                        ASProgress.Message = ml.ml_string(196, "Processing chart ") + ASChartCount.ToString() + ml.ml_string(197, " of ") + ASChartList.Count.ToString();
                        ASProgress.Current = ASChartCount;
                        System.Windows.Forms.Application.DoEvents();
                        SelectChartTabByName(ASCurrentChart);
                        // The tab is selected before the chart is loaded; the 500 ms delay before
                        // stage 2 lets the interface update for the new chart.
                        LoadSelectedChart(ASCurrentChart, false);
                        ASStage = 2;
                        ContinueAutoscore(500);
                    }
                    else
                    {
                        // All charts have been processed, so the machine moves on to starting the
                        // scoring program.
                        ASStage = 9999;
                        ContinueAutoscore(100);
                    }
                    break;
                case 2:         // Accept all measurements
                    ScoringForm.AcceptALL();
                    AllMeasurementsAccepted = true;
                    ASStage = 3;
                    ContinueAutoscore(100);
                    break;
                case 3:         // Create CSV files for scoring
                    ScoringForm.CreateCSVFile(ASCurrentChart);
                    ASStage = 4;
                    ContinueAutoscore(100);
                    break;
                case 4:         // Save chart
                    SaveSelectedChart(ASCurrentChart);
                    ASStage = 1;
                    ContinueAutoscore(100);
                    break;
                case 9999:      // Generate scoring parameter files and invoke the scoring program
                    ASProgress.Message = ml.ml_string(198, "Starting the scoring program...");
                    Application.DoEvents();
                    // The parameter files are generated and the scoring program is started only if
                    // BuildExamCSVFileList succeeds. Either way, wrap-up follows after 2 seconds.
                    if (ScoringForm.BuildExamCSVFileList())
                    {
                        ScoringForm.GenerateRelevantQuestionsFromSelectedExams();
                        ScoringForm.GenerateComparisonQuestionsFromSelectedExams();
                        ScoringForm.GenerateLTScoringConfig(false);
                        ScoringForm.InvokeScoringProgram();
                    }
                    else
                    {
                        MessageBox.Show(ml.ml_string(178, "One or more of the charts selected for scoring have not been processed.  Unable to continue with the Autoscore function."), ml.ml_string(182, "AUTOSCORE"));
                    }
                    ASStage = 10000;
                    ContinueAutoscore(2000);
                    break;
                case 10000:     // Wrap-up
                    // Resetting returns ASStage to 0, so the next autoscore run begins with
                    // initialization. AutoScoreClearTimer is then restarted.
                    ResetAutoscoreStateMachine();
                    Cursor.Current = Cursors.Default;
                    AutoScoreClearTimer.Stop();
                    AutoScoreClearTimer.Start();
                    AutoScoreClearTimer.Enabled = true;
                    AutoscoreActive = false;
                    break;
            }
        }       // AutoScoreSelectedCharts

    }       // ChartViewer
}   // ChartViewerNET
