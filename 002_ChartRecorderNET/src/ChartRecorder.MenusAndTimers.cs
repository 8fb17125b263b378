/*
 * Menu, toolbar and timer handlers for the chart recorder form. Most handlers forward to form
 * methods or change shared state: GlobalSettings, RecordingAChart and singleChartDialog. The
 * sequence editor is a two-step flow: EditSequence starts the external editor and a poll timer,
 * and OnEditSequenceTimer tears it down once the editor process has exited. The custom annotation
 * combo box and the CrCustomAnnotations setting share a '|'-separated list. OnKeyDownCustomAnno
 * blocks that character from being typed, UpdateCustomAnnotationList saves new entries, and
 * LoadcbCustomAnnotation rebuilds the list. The other timers count ticks to end a post-chart
 * delay, wear down one-shot counters, and restart long recordings.
 */
namespace ChartRecorderNET
{
    using Common;
    using ZalriRio;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using System.IO.Ports;
    using System.Media;
    using System.Net.Mail;
    using System.Net.Sockets;
    using System.Runtime.CompilerServices;
    using System.Speech.Synthesis;
    using System.Text;
    using System.Windows.Forms;

    public partial class ChartRecorder : Form
    {
        /// <summary>
        /// Adds Txt as a line of the file unless it is already there. Existing lines are read
        /// first, and the file is written only when Txt is new; a missing file is treated as empty.
        /// </summary>
        public void AppendExamOrderText(string FileName, string Txt)
        {
            List<string> list = new List<string>();
            if (File.Exists(FileName))
            {
                CTextFileRead cread = new CTextFileRead(FileName);
                while (!cread.Eof())
                {
                    list.Add(cread.ReadLine());
                }
                cread.Close();
            }
            // The check compares Txt with the lines exactly as read, before any trimming. If Txt
            // is already present, the file is not touched, so blank lines in it survive.
            if (!list.Contains(Txt))
            {
                // When written, the old lines come back trimmed, with blank ones dropped, followed
                // by Txt. For example, lines "A", "" and " B" plus Txt "C" give A, B, C.
                CTextFileWrite write = new CTextFileWrite(FileName, TEXTENCODING.UNICODE, false);
                foreach (string str in list)
                {
                    if (str.Trim().Length > 0)
                    {
                        write.WriteLine(str.Trim());
                    }
                }
                write.WriteLine(Txt);
                write.Close();
            }
        }

        private void tsbAddExam_Click(object sender, EventArgs e)
        {
            this.AddExam();
        }

        private void viewSessionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ViewSession();
        }

        private void editSequenceToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.EditSequence();
        }

        public void EditSequence()
        {
            // The busy flag blocks a second editor. It is cleared by the poll timer once the
            // editor process has exited, or at once if the editor fails to start.
            if (!this.EditSequenceBusy)
            {
                this.EditSequenceBusy = true;
                // Logging starts here and is stopped in OnEditSequenceTimer once the editor closes
                // normally.
                SessionLogManager.CSessionLogManager manager = new SessionLogManager.CSessionLogManager();
                manager.StartSessionLogging(this.SessionPath);
                manager.LogMessage(this.SessionPath, Localizer.ml_string(99, "Editing question sequence: ") + this.ExamFile);
                this.SeqEditor = new SequenceEditorPlusIO(this.SessionPath + @"\QuestionSets\" + this.ExamFile);
                // The poll timer is enabled only when the remote editor is seen running; otherwise
                // the busy flag is released at once.
                if (this.SeqEditor.IsRemoteProgramRunning())
                {
                    this.EditSequenceTimer.Enabled = true;
                }
                else
                {
                    this.EditSequenceBusy = false;
                    MessageBox.Show(Localizer.ml_string(100, "Unable to start the sequence editor."), "ERROR");
                }
            }
        }

        /// <summary>
        /// Polls the external sequence editor and acts only after its process has exited. The
        /// editor object is then closed, the reference cleared and the timer stopped, so no later
        /// tick acts again.
        /// </summary>
        private void OnEditSequenceTimer(object sender, EventArgs e)
        {
            if (this.SeqEditor != null)
            {
                if (!this.SeqEditor.IsRemoteProgramRunning())
                {
                    // If a chart is recording when the editor exits, the result is not reloaded
                    // and the user is warned.
                    if (this.RecordingAChart)
                    {
                        this.EditSequenceBusy = false;
                        this.SeqEditor.Close();
                        this.SeqEditor = null;
                        this.EditSequenceTimer.Enabled = false;
                        MessageBox.Show(Localizer.ml_string(0x65, "Unable to modify a sequence when a chart is running."), "Sequence Editor");
                    }
                    else
                    {
                        SessionLogManager.CSessionLogManager manager = new SessionLogManager.CSessionLogManager();
                        // Stops the logging started in EditSequence, then reloads the exam list
                        // from the session path so an edited sequence shows up.
                        manager.StopSessionLogging(this.SessionPath);
                        this.LoadExamFileList(this.SessionPath);
                        this.EditSequenceBusy = false;
                        this.SeqEditor.Close();
                        this.SeqEditor = null;
                        this.EditSequenceTimer.Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// Flips grid-line visibility on the live chart dialog.
        /// </summary>
        private void gridLinesToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (this.singleChartDialog.GridLinesVisible)
            {
                this.singleChartDialog.GridLinesVisible = false;
            }
            else
            {
                this.singleChartDialog.GridLinesVisible = true;
            }
        }

        private void tsbPrintLast_Click(object sender, EventArgs e)
        {
            this.PrintLastChartFromDisk();
        }

        /// <summary>
        /// Prints through a separate hidden dialog loaded from the live chart rather than the
        /// visible one. Its size is 0x780 by 0x400, which is 1920 by 1024 pixels.
        /// </summary>
        public void PrintLastChartFromMemory()
        {
            SingleChartDialog dialog = new SingleChartDialog {
                Visible = false,
                Width = 0x780,
                Height = 0x400
            };
            dialog.LoadFromChart(this.singleChartDialog.Chart, this.GlobalSettings);
            dialog.PrintCutSheets(true);
        }

        public void PrintLastChartFromDisk()
        {
            // An empty string means no chart file was found, so the user is told to record one
            // first.
            string lastChartFile = this.GetLastChartFile();
            if (lastChartFile.Length == 0)
            {
                MessageBox.Show(Localizer.ml_string(0x66, "Create a chart first before using this function."), "ERROR");
            }
            else
            {
                // Uses the same hidden 1920 by 1024 dialog as PrintLastChartFromMemory, but fills
                // it from the saved chart file.
                SingleChartDialog dialog = new SingleChartDialog {
                    Visible = false,
                    Width = 0x780,
                    Height = 0x400
                };
                string annoFontName;
                string penXmlData;
                int annotationsFontScale;
                int unusedValue;
                string sessionPath;
                string examName;
                string attendantID;
                string accountNumber;
                string patientName;
                string settingsText;
                // Several out arguments share one variable. C# assigns them in order, so examName
                // and annoFontName keep the value of their last position. The settings get their
                // own, since the load reads them back. Only penXmlData and sessionPath are used below.
                dialog.LoadChartLTCFile(lastChartFile, out annoFontName, out penXmlData, out annotationsFontScale, out unusedValue, out sessionPath, out examName, out attendantID, out accountNumber, out patientName, out examName, out annoFontName, out settingsText);
                string polyFolder = this.GetPolyFolder();
                // The biometrics folder is the session name read from the file, placed under the
                // Sessions folder of the poly folder.
                string sessionFolder = polyFolder + @"\Sessions\" + sessionPath;
                // Display options from GlobalSettings are applied after the file is loaded and
                // before pen configuration and printing, so the printout follows the current
                // settings.
                dialog.UpdateBiometrics(sessionFolder, this.GlobalSettings.CvoShowBiometrics);
                dialog.SetQuestionLabelRotation(this.GlobalSettings.CvoRotateQuestionLabelsHorizontal);
                dialog.SetSessionDetailsBeforeBeginChartMarker(this.GlobalSettings.CvoSessionDetailsBeforeBeginChart);
                dialog.AssignAnnotationFonts(this.GlobalSettings.CvoChartFontSize);
                dialog.ConfigureFromPenData(penXmlData);
                // The three data cursors are hidden so they do not appear on the printed sheets.
                dialog.Chart.DataCursors[0].Visible = false;
                dialog.Chart.DataCursors[1].Visible = false;
                dialog.Chart.DataCursors[2].Visible = false;
                dialog.PrintCutSheets(true);
            }
        }

        private void tsbPrinterONOFF_Click(object sender, EventArgs e)
        {
            this.TogglePrinterONOFF();
        }

        private void printerONOFFToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.TogglePrinterONOFF();
        }

        /// <summary>
        /// Flips the printer setting and saves it at once. The menu item, the toolbar button's
        /// checked state and the button's label are then all set from the same new value, so they
        /// stay in step.
        /// </summary>
        private void TogglePrinterONOFF()
        {
            bool b = this.GlobalSettings.CrPrinterONOFF;
            b = !b;
            this.GlobalSettings.CrPrinterONOFF = b;
            this.GlobalSettings.Save();
            this.printerONOFFToolStripMenuItem1.Checked = b;
            this.tsbPrinterONOFF.Checked = b;
            if (b)
            {
                this.tsbPrinterONOFF.Text = Localizer.ml_string(0x54, "Printer ON");
            }
            else
            {
                this.tsbPrinterONOFF.Text = Localizer.ml_string(0x2e, "Printer OFF");
            }
        }

        /// <summary>
        /// Called once per post-chart timer tick. PostChartCount counts down and is mirrored on the
        /// countdown form if one is shown.
        /// </summary>
        private void OnPostChartTimer(object sender, EventArgs e)
        {
            this.PostChartCount--;
            if (this.DownCounterForm != null)
            {
                this.DownCounterForm.Value = this.PostChartCount;
            }
            // At zero or below, the countdown form is hidden and released and the timer stopped
            // before FinalizeRecording runs. This way later ticks cannot count further or finalize
            // a second time.
            if (this.PostChartCount <= 0)
            {
                if (this.DownCounterForm != null)
                {
                    this.DownCounterForm.Visible = false;
                }
                this.DownCounterForm = null;
                this.PostChartTimer.Enabled = false;
                this.FinalizeRecording();
            }
        }

        /// <summary>
        /// Lowers each positive entry by one per tick and stops at zero. For example, [2, 0, 1]
        /// becomes [1, 0, 0]. A null array means nothing to do.
        /// </summary>
        private void OnMMSOneShotTimer(object sender, EventArgs e)
        {
            if (this.MMSOneShotCounts != null)
            {
                for (int i = 0; i < this.MMSOneShotCounts.Length; i++)
                {
                    if (this.MMSOneShotCounts[i] > 0)
                    {
                        this.MMSOneShotCounts[i]--;
                    }
                }
            }
        }

        private void runDiagnosticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RunExternalApp("RuntimeDiagnostic.exe", "");
        }

        /// <summary>
        /// Notes are only allowed while recording. An editor that is already open keeps its text
        /// instead of being cleared.
        /// </summary>
        private void addNoteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (!this.RecordingAChart)
            {
                MessageBox.Show(Localizer.ml_string(0x67, "I can only add notes when a chart is being recorded."), Localizer.ml_string(0x68, "ADD A NOTE"));
            }
            else if (!this.singleChartDialog.NoteEditor.Visible)
            {
                this.singleChartDialog.NoteEditor.Text = "";
                this.singleChartDialog.NoteEditor.Visible = true;
            }
        }

        /// <summary>
        /// Toggles the check mark, moves the layout to match, and saves the choice in the user
        /// settings so it persists.
        /// </summary>
        private void showToolbarToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.showToolbarToolStripMenuItem.Checked = !this.showToolbarToolStripMenuItem.Checked;
            this.ShowHideTsMain(this.showToolbarToolStripMenuItem.Checked);
            Properties.Settings.Default.ShowToolBar = this.showToolbarToolStripMenuItem.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Moves the form's controls by the toolbar's height. When the toolbar is shown, everything
        /// below it moves down. The chart dialog, the moving button panel and the question timer
        /// also shrink by the same height, so their bottom edges stay where they were; when hidden,
        /// the reverse happens.
        /// </summary>
        private void ShowHideTsMain(bool Show)
        {
            this.tsMain.Visible = Show;
            int height = this.tsMain.Height;
            // The shift is relative, so each call must pass the opposite of the current
            // visibility. Two calls with the same value would shift the controls twice.
            if (Show)
            {
                this.btnToolbarRolluup.Top += height;
                this.singleChartDialog.Top += height;
                this.singleChartDialog.Height -= height;
                this.MovingButtonPanel.Top += height;
                this.MovingButtonPanel.Height -= height;
                this.questionTimer.Top += height;
                this.questionTimer.Height -= height;
                this.tbDataInputMode.Top += height;
                this.btnConnect.Top += height;
                this.btnF1.Top += height;
                this.btnF2.Top += height;
                this.btnF3.Top += height;
                this.btnF4.Top += height;
                this.btnF5.Top += height;
                this.btnF6.Top += height;
                this.btnF7.Top += height;
                this.btnF8.Top += height;
                this.btnF9.Top += height;
                this.btnF10.Top += height;
                this.btnF11.Top += height;
                this.btnF12.Top += height;
                this.btnInsertCustomAnnotation.Top += height;
                this.cbCustomAnnotation.Top += height;
                this.btnHideShow.Top += height;
                this.lblF1.Top += height;
                this.lblF2.Top += height;
                this.lblF3.Top += height;
                this.lblF4.Top += height;
                this.lblF5.Top += height;
                this.lblF6.Top += height;
                this.lblF7.Top += height;
                this.lblF8.Top += height;
                this.lblF9.Top += height;
                this.lblF10.Top += height;
                this.lblF11.Top += height;
                this.lblF12.Top += height;
                this.meterBP.Top += height;
                this.meterBPM.Top += height;
                this.meterEDAKOhms.Top += height;
                this.meterO2.Top += height;
                this.meterTEMP.Top += height;
            }
            else
            {
                this.btnToolbarRolluup.Top -= height;
                this.singleChartDialog.Top -= height;
                this.singleChartDialog.Height += height;
                this.MovingButtonPanel.Top -= height;
                this.MovingButtonPanel.Height += height;
                this.questionTimer.Top -= height;
                this.questionTimer.Height += height;
                this.tbDataInputMode.Top -= height;
                this.btnConnect.Top -= height;
                this.btnF1.Top -= height;
                this.btnF2.Top -= height;
                this.btnF3.Top -= height;
                this.btnF4.Top -= height;
                this.btnF5.Top -= height;
                this.btnF6.Top -= height;
                this.btnF7.Top -= height;
                this.btnF8.Top -= height;
                this.btnF9.Top -= height;
                this.btnF10.Top -= height;
                this.btnF11.Top -= height;
                this.btnF12.Top -= height;
                this.btnInsertCustomAnnotation.Top -= height;
                this.cbCustomAnnotation.Top -= height;
                this.btnHideShow.Top -= height;
                this.lblF1.Top -= height;
                this.lblF2.Top -= height;
                this.lblF3.Top -= height;
                this.lblF4.Top -= height;
                this.lblF5.Top -= height;
                this.lblF6.Top -= height;
                this.lblF7.Top -= height;
                this.lblF8.Top -= height;
                this.lblF9.Top -= height;
                this.lblF10.Top -= height;
                this.lblF11.Top -= height;
                this.lblF12.Top -= height;
                this.meterBP.Top -= height;
                this.meterBPM.Top -= height;
                this.meterEDAKOhms.Top -= height;
                this.meterO2.Top -= height;
                this.meterTEMP.Top -= height;
            }
            // The roll-up button shows an up arrow while the toolbar is visible and a down arrow
            // while it is hidden.
            if (this.tsMain.Visible)
            {
                this.btnToolbarRolluup.Text = "";
                this.btnToolbarRolluup.Image = Properties.Resources.Arrow_Up;
            }
            else
            {
                this.btnToolbarRolluup.Text = "";
                this.btnToolbarRolluup.Image = Properties.Resources.Arrow_Down;
            }
            // Passing true also repaints the child controls that were moved.
            base.Invalidate(true);
        }

        private void printLastToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PrintLastChartFromDisk();
        }

        private void viewSessionToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.ViewSession();
        }

        /// <summary>
        /// Opens the note editor whatever the recording state. The text is cleared only if the
        /// editor was hidden.
        /// </summary>
        private void addNoteToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            if (!this.singleChartDialog.NoteEditor.Visible)
            {
                this.singleChartDialog.NoteEditor.Text = "";
                this.singleChartDialog.NoteEditor.Visible = true;
            }
        }

        private void videoToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DoVideo();
        }

        /// <summary>
        /// Each of these handlers sets a fixed time scale on the live chart. SyncUIToChartTimeScale
        /// then follows, so the menu and toolbar reflect the new scale.
        /// </summary>
        private void secInchToolStripMenuItem13_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(2.5);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem14_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(5.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem15_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(7.5);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem16_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(10.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem17_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(12.5);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem18_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(15.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem19_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(20.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem20_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(25.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem21_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(30.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem22_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(35.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem23_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(40.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem24_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(45.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem25_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(50.0);
            this.SyncUIToChartTimeScale();
        }

        /// <summary>
        /// Passes -1.0 instead of one of the positive scales the other handlers use, for the
        /// compressed full-chart view.
        /// </summary>
        private void compressedFullChartViewToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(-1.0);
            this.SyncUIToChartTimeScale();
        }

        /// <summary>
        /// Counts ticks spent in the current recording state. Any change between recording and idle
        /// resets the count to zero.
        /// </summary>
        private void OnRunLengthWatchdogTimer(object sender, EventArgs e)
        {
            this.RunLengthIntervalCount += 1.0;
            if (this.RecordingAChart != this.LastRunLengthRecordState)
            {
                this.LastRunLengthRecordState = this.RecordingAChart;
                this.RunLengthIntervalCount = 0.0;
            }
            // After more than 3600 ticks in one state, the watchdog acts. An idle chart is
            // cleared; a running recording is ended and a new one begun at once. For example, tick
            // 3601 with no state change triggers this, and the count starts over.
            if (this.RunLengthIntervalCount > 3600.0)
            {
                if (!this.RecordingAChart)
                {
                    this.ResetChartContents();
                }
                else
                {
                    this.EndARecording();
                    this.BeginARecording();
                }
                // The state is sampled again after the restart so the next tick does not count it
                // as a change.
                this.LastRunLengthRecordState = this.RecordingAChart;
                this.RunLengthIntervalCount = 0.0;
            }
        }

        /// <summary>
        /// The busy flag stops this timer from running DoSwimLanes again while a previous pass is
        /// still in progress. Tracking runs only while the swim-lanes button is checked.
        /// </summary>
        private void OnAutoTrackingTimer(object sender, EventArgs e)
        {
            if (!this.AutoTrackingBusy)
            {
                this.AutoTrackingBusy = true;
                if (this.tsbSwimLanes.Checked)
                {
                    this.DoSwimLanes(this.singleChartDialog.Chart);
                }
                this.AutoTrackingBusy = false;
            }
        }

        /// <summary>
        /// Reports the button's checked state as it is after the click.
        /// </summary>
        private void tsbSwimLanes_Click(object sender, EventArgs e)
        {
            if (this.tsbSwimLanes.Checked)
            {
                MessageBox.Show(Localizer.ml_string(0x69, "Auto tracking enabled."), "|ChartRecorder|");
            }
            else
            {
                MessageBox.Show(Localizer.ml_string(0x6a, "Auto tracking has been disabled."), "|ChartRecorder|");
            }
        }

        public bool IsCameraConnected()
        {
            // A new VideoInputDLL is created on each call. Any camera count above zero counts as
            // connected.
            return new VideoInputDLL().CameraCount > 0;
        }

        /// <summary>
        /// Does the same as showToolbarToolStripMenuItem_Click, so the menu check mark stays the
        /// source of truth for toolbar visibility.
        /// </summary>
        private void btnToolbarRolluup_Click(object sender, EventArgs e)
        {
            this.showToolbarToolStripMenuItem.Checked = !this.showToolbarToolStripMenuItem.Checked;
            this.ShowHideTsMain(this.showToolbarToolStripMenuItem.Checked);
            Properties.Settings.Default.ShowToolBar = this.showToolbarToolStripMenuItem.Checked;
            Properties.Settings.Default.Save();
        }

        private void OnEnterCustomAnno(object sender, EventArgs e)
        {
            this.ExternalInputGotFocus(sender, e);
        }

        private void OnLeaveCustomAnno(object sender, EventArgs e)
        {
            this.ExternalInputLostFocus(sender, e);
        }

        private void OnKeyDownCustomAnno(object sender, KeyEventArgs e)
        {
            // Prevent the | character from ending up in the annotation text box.

            if (e.Shift && !e.Alt && !e.Control && e.KeyCode == Keys.OemPipe)
            {
                e.SuppressKeyPress = true;
                return;
            }
            if (e.KeyCode == Keys.Return)
            {
                // If the user types Return in the textbox, it will place the annotation text
                // on the chart instead of having them click the Annotate button.

                if (!this.RecordingAChart)
                {
                    e.SuppressKeyPress = true;
                    return;
                }
                string txt = this.cbCustomAnnotation.Text.Trim();
                if (txt.Length == 0)
                {
                    // Blank input returns without suppressing the key.
                    return;
                }
                // New text is added to the combo and saved to settings; text already in the list
                // is not added again.
                if (!this.cbCustomAnnotation.Items.Contains(txt))
                {
                    this.cbCustomAnnotation.Items.Add(txt);
                    this.UpdateCustomAnnotationList(txt);
                }
                this.cbCustomAnnotation.Text = "";
                // The annotation goes on as a vertical line at the current capture time, using the
                // user event marker colors. Focus then moves to the Annotate button.
                this.singleChartDialog.VerticalLine(this.GlobalSettings.CvoChartFontSize, txt, this.CaptureTime, this.GlobalSettings.CvoAnnotationTextColor,
                this.GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.ChartTime, "GeneralAnnotation", false, false);
                this.btnInsertCustomAnnotation.Focus();
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Rebuilds the combo from scratch. The F1 to F12 texts come first, with empty ones
        /// skipped. Then come the saved custom annotations, split on '|' with blank pieces dropped;
        /// "A|B|" yields A and B. An entry found in both sources appears twice.
        /// </summary>
        private void LoadcbCustomAnnotation()
        {
            this.cbCustomAnnotation.Items.Clear();
            if (this.GlobalSettings.CrF1Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF1Text);
            }
            if (this.GlobalSettings.CrF2Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF2Text);
            }
            if (this.GlobalSettings.CrF3Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF3Text);
            }
            if (this.GlobalSettings.CrF4Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF4Text);
            }
            if (this.GlobalSettings.CrF5Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF5Text);
            }
            if (this.GlobalSettings.CrF6Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF6Text);
            }
            if (this.GlobalSettings.CrF7Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF7Text);
            }
            if (this.GlobalSettings.CrF8Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF8Text);
            }
            if (this.GlobalSettings.CrF9Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF9Text);
            }
            if (this.GlobalSettings.CrF10Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF10Text);
            }
            if (this.GlobalSettings.CrF11Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF11Text);
            }
            if (this.GlobalSettings.CrF12Text.Length > 0)
            {
                this.cbCustomAnnotation.Items.Add(this.GlobalSettings.CrF12Text);
            }
            string[] strArray = this.GlobalSettings.CrCustomAnnotations.Split(new char[] { '|' });
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i].Trim().Length > 0)
                {
                    this.cbCustomAnnotation.Items.Add(strArray[i].Trim());
                }
            }
        }

        /// <summary>
        /// Rebuilds the saved list from its trimmed, non-blank entries and adds newEntry if it is
        /// new. It writes every entry back followed by '|' and saves. For example, "A|B|" with
        /// newEntry "C" becomes "A|B|C|". A duplicate or blank newEntry leaves the list's content
        /// as it was, but it is still saved.
        /// </summary>
        private void UpdateCustomAnnotationList(string newEntry)
        {
            string[] strArray = this.GlobalSettings.CrCustomAnnotations.Split(new char[] { '|' });
            List<string> list = new List<string>();
            for (int i = 0; i < strArray.Length; i++)
            {
                if (strArray[i].Trim().Length > 0)
                {
                    list.Add(strArray[i].Trim());
                }
            }
            newEntry = newEntry.Trim();
            if ((newEntry.Length > 0) && !list.Contains(newEntry))
            {
                list.Add(newEntry);
            }
            StringBuilder builder = new StringBuilder();
            foreach (string str in list)
            {
                if (str.Length > 0)
                {
                    builder.Append(str + "|");
                }
            }
            this.GlobalSettings.CrCustomAnnotations = builder.ToString();
            this.GlobalSettings.Save();
        }

        private void secInchToolStripMenuItem26_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(2.0);
            this.SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem27_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(2.0);
            this.SyncUIToChartTimeScale();
        }

        /// <summary>
        /// Reads a slope and offset from Calibrate.ini in the poly folder's Configuration
        /// subfolder. The first line is skipped; the second and third give the slope and offset.
        /// </summary>
        public void ReadCalibrateINI()
        {
            string file;
            // The flag starts false so a missing or unreadable file leaves calibration off.
            this.UseCalibrateINI = false;
            file = this.GetPolyFolder() + @"\Configuration\Calibrate.ini";
            if (File.Exists(file))
            {
                CTextFileRead read = new CTextFileRead(file);
                if (read.IsOpen())
                {
                    read.ReadLine();
                    string slopeText = read.ReadLine();
                    string offsetText = read.ReadLine();
                    read.Close();
                    // The value is the text after the first '='. For example, "Slope = 1.25" gives
                    // "1.25". A line with no '=' gives IndexOf -1, so the whole trimmed line is
                    // used.
                    slopeText = slopeText.Substring(slopeText.IndexOf('=') + 1).Trim();
                    offsetText = offsetText.Substring(offsetText.IndexOf('=') + 1).Trim();
                    this.MSlope = Convert.ToDouble(slopeText);
                    this.MOffset = Convert.ToDouble(offsetText);
                    // Set only after both values parse.
                    this.UseCalibrateINI = true;
                }
            }
        }

        /// <summary>
        /// Each tick drains the keyboard event queue through PollKeyboardEventQ.
        /// </summary>
        private void OnPollKeyboardTimer(object sender, EventArgs e)
        {
            this.PollKeyboardEventQ();
        }

        private void OnGazeMeterButtonPressed(object sender, EventArgs e)
        {
            this.MarkGazeOnChart();
        }

        /// <summary>
        /// Labels the marker with the gaze meter's current quadrant and places it at the marker top
        /// at the current capture time. It is tagged "GAZEMeterMarker", not "GeneralAnnotation",
        /// which keeps it apart from typed annotations.
        /// </summary>
        private void MarkGazeOnChart()
        {
            this.singleChartDialog.VerticalLine(this.GlobalSettings.CvoChartFontSize, "GAZE: " + gazeMeter.GetQuadrant(), this.CaptureTime, this.GlobalSettings.CvoAnnotationTextColor,
                this.GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.MarkerTop, "GAZEMeterMarker", true, false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit Dispose, not during
            // finalization; the base form then releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
