/*
 * Runs the question cycle of a chart recording and the form actions around it. A spacebar press
 * goes to AskQuestionStart, which centers traces, marks optional readings and shows a cursor. The
 * release goes to AskQuestionStop, which draws the labelled question band and opens a response
 * grace period on ResponseTimer. A second AskQuestionStart inside that window marks the answer
 * instead of starting a new question. The same form also keeps two time-scale menus in step with
 * the chart, draws video start and stop markers from the VideoVars state, speaks question text on
 * worker threads, and loads, edits and adds .exam question sets under SessionPath\QuestionSets.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.InteropServices;

using System.Speech.Synthesis;
using Microsoft.Win32;
using ZalriRio;
using UtilitiesLibrary;


namespace ChartRecorderNET
{
    public partial class ChartRecorder : System.Windows.Forms.Form
    {

        #region Question Handling
        /// <summary>
        /// The method has two roles. If a grace period left by AskQuestionStop is open, it only
        /// marks the answer at the current CaptureTime and ends the grace period. Otherwise it
        /// passes several guards and opens a new question. It is unsafe because it reads shared
        /// video state through the VideoVars pointer.
        /// </summary>
        public unsafe void AskQuestionStart()
        {

            #region Mark Y/N on chart
            // AskQuestionGracePeriod is set by AskQuestionStop and cleared by OnResponseTimer. A
            // press inside that window counts as a response mark, not as a new question, and it
            // uses ExpectedResponseIsYES and ResponseText as they were stored at the previous
            // release.
            if (AskQuestionGracePeriod)
            {
                if (ExpectedResponseIsYES)
                {
                    // NoResponseRequired is true for labels whose first word is X or XX, so those
                    // questions get no response mark.
                    if (!NoResponseRequired)
                    {
                        singleChartDialog.MarkYes(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.TOP, GlobalSettings.CvoThickLinesForYESNOResponses);
                    }
                }

                else
                {
                    // This test compares ResponseText as stored, while the switch below compares
                    // an upper-cased copy. "NO" reaches the default case there and draws nothing
                    // more.
                    if (!NoResponseRequired && ResponseText == "NO")
                    {
                        singleChartDialog.MarkNo(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.TOP, GlobalSettings.CvoThickLinesForYESNOResponses);
                    }

                    if (!NoResponseRequired)
                    {
                        // Any response text other than SILENT, ANSWER or REPEAT, such as NONE,
                        // falls to the default case and draws no mark.
                        switch (ResponseText.ToUpper())
                        {
                            case "SILENT":
                                singleChartDialog.MarkSilent(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.TOP, GlobalSettings.CvoThickLinesForYESNOResponses);
                                break;

                            case "ANSWER":
                                singleChartDialog.MarkAnswer(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.TOP, GlobalSettings.CvoThickLinesForYESNOResponses);
                                break;

                            case "REPEAT":
                                singleChartDialog.MarkRepeat(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.TOP, GlobalSettings.CvoThickLinesForYESNOResponses);
                                break;

                            default:
                                break;
                        }
                    }

                }


                // The grace period ends whatever was marked. Stopping and disabling ResponseTimer
                // keeps OnResponseTimer from firing later for this question.
                AskQuestionGracePeriod = false;
                ResponseTimer.Stop();
                ResponseTimer.Enabled = false;

                // A response press never opens the next question as well; the next question needs
                // its own press after this one.
                return;
            }
            #endregion

            // These guards ignore a press while a question is already open, while no chart is
            // recording, or while the enforced question-length timer is still running and has not
            // expired. A press refused here leaves AskQuestionInProgress false, so the matching
            // release is ignored too.
            if (AskQuestionInProgress)
            {
                return;
            }
            if (!RecordingAChart)
            {
                return;
            }
            // When the timer is not running, as before the first timed question, the press is not
            // delayed.
            if (GlobalSettings.CrEnforceQuestionLengthTimer && questionTimer.Running)
            {
                if (!questionTimer.Expired)
                {
                    return;
                }
            }
            // CrNoCenteringArrows chooses between soft centering and arrow centering. The choice
            // applies only when auto-centering before each question is on.
            if (GlobalSettings.CrAutoCenterBeforeEachQuestion)
            {
                if (GlobalSettings.CrNoCenteringArrows)
                {
                    SoftCenterAllTraces();
                }
                else
                {
                    CenterAllTraces();
                }
            }

            // AskQuestionStop uses this start time for the band's left edge and for its one-second
            // minimum width.
            AskQuestionStartCaptureTime = CaptureTime;

            // The label sets the band color, the X/XX measurement decisions and the video
            // annotation text. AskQuestionStop calls GenerateNextLabel again for the band label
            // and the response rule.
            string Label = QuestionTabs.GenerateNextLabel();


            // The alpha comes from CvoQuestionMarkerIntensity, and the RGB comes from the color
            // band assigned to this label.
            Color VertLineColor = Color.FromArgb(GlobalSettings.CvoQuestionMarkerIntensity, Utilities.GetQuestionColorBandColor(Label, GlobalSettings));


            // All five measurement blocks below follow one rule: the ALL setting wins; otherwise
            // the X/XX setting marks only when the classified type is exactly "X" or "XX". For
            // example, with CrMarkBPOnALLQuestions false, CrMarkBPOnXAndXXQuestions true and a
            // type of "R", no BP mark is drawn.
            var qt = Utilities.ClassifyQuestionType(Label);
            if (GlobalSettings.CrMarkKOhmsOnALLQuestions)
            {
                MarkKOhmsOnChart();
            }
            else if (GlobalSettings.CrMarkKOhmsOnXAndXXQuestions)
            {
                if (qt == "X" || qt == "XX") { MarkKOhmsOnChart(); }
            }


            if (GlobalSettings.CrMarkBPOnALLQuestions)
            {
                MarkBPOnChart();
            }
            else if (GlobalSettings.CrMarkBPOnXAndXXQuestions)
            {
                if (qt == "X" || qt == "XX") { MarkBPOnChart(); }
            }


            if (GlobalSettings.CrMarkBPMOnALLQuestions)
            {
                MarkBPMOnChart();
            }
            else if (GlobalSettings.CrMarkBPMOnXAndXXQuestions)
            {
                if (qt == "X" || qt == "XX") { MarkBPMOnChart(); }
            }

            if (GlobalSettings.CrMarkTempOnALLQuestions)
            {
                MarkTempOnChart();
            }
            else if (GlobalSettings.CrMarkTempOnXAndXXQuestions)
            {
                if (qt == "X" || qt == "XX") { MarkTempOnChart(); }
            }

            if (GlobalSettings.CrMarkspO2OnALLQuestions)
            {
                MarkspO2OnChart();
            }
            else if (GlobalSettings.CrMarkspO2OnXAndXXQuestions)
            {
                if (qt == "X" || qt == "XX") { MarkspO2OnChart(); }
            }

            #region Spacebar Cursor
            // The cursor spans 30 seconds of chart time from the start of the question.
            // AskQuestionStop hides it on release.
            singleChartDialog.ShowSpacebarCursor(AskQuestionStartCaptureTime, AskQuestionStartCaptureTime + 30.00, VertLineColor);
            // The video annotation is written only while annotationReady in the shared video state
            // is false. With CrShowQTypesOnVideo off, an empty gray annotation is written instead
            // of the label.
            if (!this.VideoVars->annotationReady)
            {
                if (GlobalSettings.CrShowQTypesOnVideo)
                {
                    SetVideoAnnotation(Label, VertLineColor);
                }
                else
                {
                    SetVideoAnnotation("", Color.Gray);
                }

            }
            #endregion


            #region Move highlight system to start
            // SpacebarDown pairs with the SpacebarUp call in AskQuestionStop.
            QuestionTabs.SpacebarDown();
            #endregion

            // This flag is set only after every guard has passed. AskQuestionStop does nothing
            // unless it is true.
            AskQuestionInProgress = true;
            // CrStartTimerOnSBRelease picks when questionTimer restarts: here on the press, or in
            // AskQuestionStop on the release. In both cases the next press waits for it to expire
            // when the length timer is enforced.
            if (!GlobalSettings.CrStartTimerOnSBRelease)
            {
                questionTimer.Reset();
                questionTimer.Start();
            }
            // Speak hands the text to a new thread, so this handler returns without waiting for
            // the speech.
            if (cbVoiceEnable.Checked)
            {
                Speak(QuestionTabs.SelectedQuestionText);
            }
        }

        /// <summary>
        /// With AbortQuestion true the method changes no state, so AskQuestionInProgress stays true
        /// and the cursor stays on the chart. A normal release closes the question and may open the
        /// response grace period.
        /// </summary>
        public void AskQuestionStop(bool AbortQuestion = false)
        {
            if (AskQuestionInProgress)
            {
                if (!AbortQuestion)
                {
                    AskQuestionInProgress = false;
                    singleChartDialog.HideSpacebarCursor();
                    AskQuestionEndCaptureTime = CaptureTime;
                    // This gives the band a width of at least one second. A press at 100.0 and a
                    // release at 100.4 gives an end of 101.0, so a quick tap still leaves a
                    // visible band.
                    if (AskQuestionEndCaptureTime - AskQuestionStartCaptureTime < 1.0)
                    {
                        AskQuestionEndCaptureTime = AskQuestionStartCaptureTime + 1.0;
                    }


                    string Label = QuestionTabs.GenerateNextLabel();

                    Color VertLineColor = Color.FromArgb(GlobalSettings.CvoQuestionMarkerIntensity, Utilities.GetQuestionColorBandColor(Label, GlobalSettings));
                    // The expected answer and ResponseText are captured before the question tabs
                    // are updated below. The grace-period branch of AskQuestionStart reads them on
                    // the next press.
                    ExpectedResponseIsYES = QuestionTabs.IsResponseYES();

                    ResponseText = QuestionTabs.ResponseText;

                    // The band runs from the stored start time to the adjusted end time and is
                    // tagged "QuestionMarker".
                    singleChartDialog.VerticalBand(GlobalSettings.CvoQuestionLabelPosition, GlobalSettings.CvoChartFontSize, Label, VertLineColor, GlobalSettings.CvoQuestionMarkerTextColor , AskQuestionStartCaptureTime, AskQuestionEndCaptureTime, "QuestionMarker", GlobalSettings.CvoRotateQuestionLabelsHorizontal);

                    QuestionTabs.SpacebarUp();

                    // The on-video label is cleared on release only when both settings are on. The
                    // brightness reduction below depends only on CrShowQTypesOnVideo.
                    if (GlobalSettings.CrClearQTypeOnSBRelease && GlobalSettings.CrShowQTypesOnVideo)
                    {
                        SetVideoAnnotation("", VertLineColor);
                    }

                    if (GlobalSettings.CrShowQTypesOnVideo)
                    {
                        ReduceVideoAnnotationBrightness();
                    }

                    if (GlobalSettings.CrStartTimerOnSBRelease)
                    {
                        questionTimer.Reset();
                        questionTimer.Start();
                    }

                    #region Handle Grace Period After Releasing Spacebar

                    QuestionTabs.MarkCurrentQuestionAsAsked();
                    QuestionTabs.GetCurrentQuestion();

                    // Only the first word of the label decides the rule. For "XX 3" it is "XX", so
                    // NoResponseRequired becomes true; for "R1" it becomes false. Split always
                    // returns at least one element, so sWords[0] exists even for an empty label.
                    String[] sWords = Label.Split(' ');
                    sWords[0] = sWords[0].ToUpper().Trim();
                    if (sWords[0] != "X" && sWords[0] != "XX")
                    {
                        NoResponseRequired = false;
                    }
                    else
                    {
                        NoResponseRequired = true;
                    }

                    // With CrNoSpacebarNONE on and a NONE response, no grace period opens, and the
                    // next press starts a new question.
                    if (GlobalSettings.CrNoSpacebarNONE && ResponseText == "NONE")
                    {
                        //
                        //  No Response required so abort Grace Period.
                        //
                        AskQuestionGracePeriod = false;
                        ResponseTimer.Stop();
                        ResponseTimer.Enabled = false;
                    }
                    else
                    {
                        //
                        // start grace period timer.
                        //
                        AskQuestionGracePeriod = true;
                        // Stopping before starting makes the response window count again from the
                        // full interval even if the timer was already running.
                        ResponseTimer.Stop();
                        ResponseTimer.Enabled = true;
                        ResponseTimer.Start();
                    }

                    #endregion
                }

            }
        }

        /// <summary>
        /// Runs when the response window lapses. The timer stops itself, so it ends one grace
        /// period per start.
        /// </summary>
        private void OnResponseTimer(object sender, EventArgs e)
        {
            ResponseTimer.Stop();
            ResponseTimer.Enabled = false;
            AskQuestionGracePeriod = false;
        }

        /// <summary>
        /// Runs when DataWatchdog elapses without being reset. It clears ReceivingData and stops
        /// the watchdog, so this message is not raised again until the watchdog is restarted.
        /// </summary>
        private void OnWatchdogTimer(object sender, EventArgs e)
        {
            ReceivingData = false;
            DataWatchdog.Stop();
            StringBuilder sbMsg = new StringBuilder();
            // Datapac is named first if both flags are set. Only the text for neither device is
            // localized, under string id 91.
            if (DatapacConnected)
            {
                sbMsg.Append("Datapac: ");
            }
            else if (ParagonConnected)
            {
                sbMsg.Append("Paragon: ");
            }
            else if (DatapacConnected == false && ParagonConnected == false)
            {
                sbMsg.Append(Localizer.ml_string(91, "Datapac or Paragon: "));
            }
            sbMsg.Append("Has stopped receiving data.  Please reconnect the device and try again.");

            // The simulation-mode hint is added only when that mode is off.
            if (!GlobalSettings.CrEnableSimulationMode)
            {
                sbMsg.Append("  Simulation Mode is not enabled.  If you wish to use simulation mode you must click on Options->ChartRecorder Options->Misc Rec Options to enable it, then restart ChartRecorder.");
            }
            MessageBox.Show(sbMsg.ToString(), Localizer.ml_string(92, "Data Acquisition Stopped"));
        }

        private void cbQuestionSet_SelectedIndexChanged(object sender, EventArgs e)
        {
            QuestionSetIndexChanged();
        }

        /// <summary>
        /// The selected .exam file is loaded from SessionPath\QuestionSets and reset to its first
        /// sequence. The sequence combo is then rebuilt with items "1" to SequenceCount, and it
        /// always holds at least "1". After Items.Clear the selected index is -1, so setting it to
        /// 0 raises cbSequence_SelectedIndexChanged, which builds the tab list again for sequence
        /// 0.
        /// </summary>
        private void QuestionSetIndexChanged()
        {
            // With no selection nothing is loaded and the exam and chart numbers stay as they are.
            if (this.cbQuestionSet.SelectedIndex < 0)
            {
                return;
            }

            QuestionTabs.OpenExamFile(SessionPath + "\\QuestionSets\\" + this.cbQuestionSet.Items[this.cbQuestionSet.SelectedIndex] + ".exam");
            QuestionTabs.CurrentSequenceIndex = 0;
            QuestionTabs.ConstructTabListFromEXAMFile();

            cbSequence.Items.Clear();
            cbSequence.Items.Add((1).ToString());
            for (int i = 1; i < QuestionTabs.SequenceCount; ++i)
            {
                cbSequence.Items.Add((i + 1).ToString());
            }
            cbSequence.SelectedIndex = 0;
            String s = GetLastExamFileUsed();

            ExamFile = cbQuestionSet.SelectedItem.ToString() + ".exam";

            // If the chosen set matches the last exam file used (trimmed, case-insensitive),
            // ExamNumber and ChartNumber are kept. An empty last name or a different set starts
            // the next free exam number at chart 1.
            if (s.Length > 0 && s.Trim().ToUpper() == cbQuestionSet.SelectedItem.ToString().ToUpper())
            {
                return;
            }

            ExamNumber = GetNextAvailableExamNumber();
            ChartNumber = 1;


        }

        private void cbSequence_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbSequence.SelectedIndex < 0)
            {
                return;
            }

            // The combo index is the sequence index: item "1" is index 0.
            QuestionTabs.CurrentSequenceIndex = cbSequence.SelectedIndex;
            QuestionTabs.ConstructTabListFromEXAMFile();
        }

        #endregion

        #region Set View Interval

        /// <summary>
        /// The chart decides the scale. The value is read back after being set, copied to
        /// XAxisScaleFactor, and used to rebuild the check marks in both menus. The menus therefore
        /// show what GetChartTimeScale returns, not what was requested.
        /// </summary>
        private void SyncUIToChartTimeScale()
        {
            ClearAllSecInchCheckMarks();
            double v = this.singleChartDialog.GetChartTimeScale();
            GlobalSettings.XAxisScaleFactor = v;
            SetSecInchCheckMark(v);
            RefreshScrollingState();
        }


        /// <summary>
        /// Each of these handlers sets one fixed seconds-per-inch value and then resyncs the UI.
        /// The compressed full-chart item below passes -1.0 instead.
        /// </summary>
        private void secInchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(2.5);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(5.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem2_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(7.5);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(10.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem4_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(12.5);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem5_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(15.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem6_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(20.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem7_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(25.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem8_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(30.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem9_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(35.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem10_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(40.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem11_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(45.0);
            SyncUIToChartTimeScale();
        }

        private void secInchToolStripMenuItem12_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(50.0);
            SyncUIToChartTimeScale();
        }

        private void compressedFullChartViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(-1.0);
            SyncUIToChartTimeScale();
        }

        /// <summary>
        /// Two parallel menus hold the scale items: the unnumbered item through item 12 plus one
        /// compressed item, and items 13 to 27 plus a second compressed item. Both sets are
        /// cleared, so SetSecInchCheckMark starts from nothing checked.
        /// </summary>
        public void ClearAllSecInchCheckMarks()
        {
            this.secInchToolStripMenuItem.Checked = false;
            this.secInchToolStripMenuItem1.Checked = false;
            this.secInchToolStripMenuItem2.Checked = false;
            this.secInchToolStripMenuItem3.Checked = false;
            this.secInchToolStripMenuItem4.Checked = false;
            this.secInchToolStripMenuItem5.Checked = false;
            this.secInchToolStripMenuItem6.Checked = false;
            this.secInchToolStripMenuItem7.Checked = false;
            this.secInchToolStripMenuItem8.Checked = false;
            this.secInchToolStripMenuItem9.Checked = false;
            this.secInchToolStripMenuItem10.Checked = false;
            this.secInchToolStripMenuItem11.Checked = false;
            this.secInchToolStripMenuItem12.Checked = false;
            this.compressedFullChartViewToolStripMenuItem.Checked = false;

            this.secInchToolStripMenuItem13.Checked = false;
            this.secInchToolStripMenuItem14.Checked = false;
            this.secInchToolStripMenuItem15.Checked = false;
            this.secInchToolStripMenuItem16.Checked = false;
            this.secInchToolStripMenuItem17.Checked = false;
            this.secInchToolStripMenuItem18.Checked = false;
            this.secInchToolStripMenuItem19.Checked = false;
            this.secInchToolStripMenuItem20.Checked = false;
            this.secInchToolStripMenuItem21.Checked = false;
            this.secInchToolStripMenuItem22.Checked = false;
            this.secInchToolStripMenuItem23.Checked = false;
            this.secInchToolStripMenuItem24.Checked = false;
            this.secInchToolStripMenuItem25.Checked = false;
            this.secInchToolStripMenuItem26.Checked = false;
            this.secInchToolStripMenuItem27.Checked = false;
            this.compressedFullChartViewToolStripMenuItem1.Checked = false;
        }


        /// <summary>
        /// Exact double comparisons match only the literal values listed here. A value such as 60.0
        /// leaves every item unchecked. A value of 2.0 checks items 26 and 27, and no handler in
        /// this form sets 2.0.
        /// </summary>
        public void SetSecInchCheckMark(double v)
        {
            if (v == 2.0) { this.secInchToolStripMenuItem26.Checked = true; }
            if (v == 2.0) { this.secInchToolStripMenuItem27.Checked = true; }
            if (v == 2.5) { this.secInchToolStripMenuItem.Checked = true; }
            if (v == 5.0) { this.secInchToolStripMenuItem1.Checked = true; }
            if (v == 7.5) { this.secInchToolStripMenuItem2.Checked = true; }
            if (v == 10.0) { this.secInchToolStripMenuItem3.Checked = true; }
            if (v == 12.5) { this.secInchToolStripMenuItem4.Checked = true; }
            if (v == 15.0) { this.secInchToolStripMenuItem5.Checked = true; }
            if (v == 20.0) { this.secInchToolStripMenuItem6.Checked = true; }
            if (v == 25.0) { this.secInchToolStripMenuItem7.Checked = true; }
            if (v == 30.0) { this.secInchToolStripMenuItem8.Checked = true; }
            if (v == 35.0) { this.secInchToolStripMenuItem9.Checked = true; }
            if (v == 40.0) { this.secInchToolStripMenuItem10.Checked = true; }
            if (v == 45.0) { this.secInchToolStripMenuItem11.Checked = true; }
            if (v == 50.0) { this.secInchToolStripMenuItem12.Checked = true; }
            if (v == -1.0) { this.compressedFullChartViewToolStripMenuItem.Checked = true; }

            if (v == 2.5) { this.secInchToolStripMenuItem13.Checked = true; }
            if (v == 5.0) { this.secInchToolStripMenuItem14.Checked = true; }
            if (v == 7.5) { this.secInchToolStripMenuItem15.Checked = true; }
            if (v == 10.0) { this.secInchToolStripMenuItem16.Checked = true; }
            if (v == 12.5) { this.secInchToolStripMenuItem17.Checked = true; }
            if (v == 15.0) { this.secInchToolStripMenuItem18.Checked = true; }
            if (v == 20.0) { this.secInchToolStripMenuItem19.Checked = true; }
            if (v == 25.0) { this.secInchToolStripMenuItem20.Checked = true; }
            if (v == 30.0) { this.secInchToolStripMenuItem21.Checked = true; }
            if (v == 35.0) { this.secInchToolStripMenuItem22.Checked = true; }
            if (v == 40.0) { this.secInchToolStripMenuItem23.Checked = true; }
            if (v == 45.0) { this.secInchToolStripMenuItem24.Checked = true; }
            if (v == 50.0) { this.secInchToolStripMenuItem25.Checked = true; }
            if (v == -1.0) { this.compressedFullChartViewToolStripMenuItem1.Checked = true; }
        }


        /// <summary>
        /// Resets to the 10 seconds-per-inch scale through the same resync path as the menu items.
        /// </summary>
        private void OnTimeScaleDefaultClicked(object sender, EventArgs e)
        {
            this.singleChartDialog.SetChartTimeScale(10.0);
            SyncUIToChartTimeScale();
        }



        #endregion

        #region Toolbar

        /// <summary>
        /// The editor is cleared only when it is hidden, so a note already being typed is kept.
        /// </summary>
        private void tsbAddNote_Click(object sender, EventArgs e)
        {
            if (singleChartDialog.NoteEditor.Visible == false)
            {
                this.singleChartDialog.NoteEditor.Text = "";
                this.singleChartDialog.NoteEditor.Visible = true;

            }
        }
        private void btnCenterALL_Click(object sender, EventArgs e)
        {
            CenterAllTraces();

            // Focus goes back to the chart after centering, so later key presses reach the chart
            // instead of the button.
            if (singleChartDialog.CanFocus) { singleChartDialog.Focus(); }
        }



        /// <summary>
        /// "Active" needs a nonzero video handle, both run flags and a chart being recorded.
        /// IsVideoRecordingOpen below needs only the nonzero handle.
        /// </summary>
        public unsafe bool IsVideoRecordingActive()
        {
            return (this.VideoVars->app1Video != 0 && this.VideoVars->runRecording && this.VideoVars->runIsVideo && RecordingAChart == true);
        }

        public unsafe bool IsVideoRecordingOpen()
        {
            return (this.VideoVars->app1Video != 0);
        }
        public unsafe double GetVideoSeconds()
        {
            return this.VideoVars->video1Seconds;
        }




        //
        // Video Recording Sync
        // Incorporate start and stop recording times into the chart recording itself so that during
        // data examination, the user can tell when the video recording is happening.
        //



        private void OnVideoSync(object sender, EventArgs e)
        {
            PollVideoSync();
        }

        /// <summary>
        /// LastVideoFile carries state between polls. While recording is active and the file name
        /// changes (trimmed, case-insensitive), a VIDEOSTART image is drawn at CaptureTime with the
        /// file name and the video seconds minus CaptureTime; for example, 12.5 and 40.0 give
        /// "-27.5000". When recording is not active, a VIDEOSTOP image is drawn once, two seconds
        /// before CaptureTime. LastVideoFile is then cleared, so later polls draw nothing.
        /// </summary>
        public void PollVideoSync()
        {

            if (IsVideoRecordingActive())
            {
                string v = GetVideoFileName();

                if (v.ToUpper().Trim() != LastVideoFile.ToUpper().Trim())
                {
                    LastVideoFile = v;
                    // With no backslash, LastIndexOf returns -1, the start becomes 0 and the whole
                    // name is used.
                    string q = LastVideoFile.Substring(LastVideoFile.LastIndexOf('\\') + 1);
                    double dtime = GetVideoSeconds() - CaptureTime;
                    singleChartDialog.DrawImage(AnnotationImage.VIDEOSTART, q + " " + dtime.ToString("F4"), CaptureTime, 3.0, "VideoStart", true, "Base", true);
                }
            }
            else
            {
                if (LastVideoFile.Length > 0)
                {
                    string q = LastVideoFile.Substring(LastVideoFile.LastIndexOf('\\') + 1);
                    // The stop label shows the raw video seconds, not an offset from CaptureTime.
                    double dtime = GetVideoSeconds();
                    if (q.Length > 0)
                    {
                        singleChartDialog.DrawImage(AnnotationImage.VIDEOSTOP, q + " " + dtime.ToString("F4"), CaptureTime - 2.0, 3.0, "VideoStop", true, "Base", true);
                    }
                }
                LastVideoFile = "";
            }
        }

        private void tsbVideo_Click(object sender, EventArgs e)
        {
            DoVideo();
        }

        #endregion

        /// <summary>
        /// Nothing is launched while a video recording is already open. The arguments are each
        /// wrapped in double quotes (0x22): session path, session name and VIDEO, then PREVIEW only
        /// when StartVideoRecordInPreviewMode is set.
        /// </summary>
        public void DoVideo()
        {
            if (IsVideoRecordingOpen())
            {
                return;
            }
            StringBuilder sb = new StringBuilder();

            sb.Append((char)0x22);
            sb.Append(SessionPath);
            sb.Append((char)0x22);
            sb.Append(' ');
            sb.Append((char)0x22);
            sb.Append(SessionName);
            sb.Append((char)0x22);
            sb.Append(' ');
            sb.Append((char)0x22);
            sb.Append("VIDEO");
            sb.Append((char)0x22);
            sb.Append(' ');
            if (StartVideoRecordInPreviewMode)
            {
                sb.Append((char)0x22);
                sb.Append("PREVIEW");
                sb.Append((char)0x22);
            }
            RunExternalApp("GlobalVideo.exe", sb.ToString());

        }

        #region Multi Lingual Support

        /// <summary>
        /// Runs of underscores are collapsed to one, and each remaining underscore is spoken as the
        /// word "blank". For example, "Did you ____ it?" becomes "Did you blank it?". Each call
        /// starts its own thread.
        /// </summary>
        public void Speak(string sText)
        {

            string sNewMsg = sText;
            while (sNewMsg.Contains("__"))
            {
                sNewMsg = sNewMsg.Replace("__", "_");
            }
            sNewMsg = sNewMsg.Replace("_", "blank");


            Thread t = new Thread(new ParameterizedThreadStart(SpeakWorker));

            t.Start(sNewMsg);
        }

        /// <summary>
        /// Only the part of the voice setting before the first '-' is matched, case-insensitively,
        /// against installed voice names. The match does not check whether that voice is enabled.
        /// Without a match the first enabled voice is used and saved back to TTSSpeechVoice. With
        /// no enabled voice a message box is shown and nothing is spoken.
        /// </summary>
        public void SpeakWorker(object obj)
        {
            string text = obj as string;


            SpeechSynthesizer s = new SpeechSynthesizer();
            s.SetOutputToDefaultAudioDevice();

            string sCS = GlobalSettings.TTSSpeechVoice;

            if (sCS.IndexOf('-') >= 0)
            {
                sCS = sCS.Substring(0, sCS.IndexOf('-')).Trim();
            }


            InstalledVoice FirstInstalledVoice = null;
            bool bVoiceFound = false;
            foreach (InstalledVoice iv in s.GetInstalledVoices())
            {
                if (iv.Enabled)
                {
                    if (FirstInstalledVoice == null)
                    {
                        FirstInstalledVoice = iv;
                    }
                }
                if (sCS.ToUpper() == iv.VoiceInfo.Name.ToUpper())
                {
                    bVoiceFound = true;
                }
            }

            if (bVoiceFound)
            {
                s.SelectVoice(sCS);
            }
            else
            {
                if (FirstInstalledVoice == null)
                {
                    MessageBox.Show(Localizer.ml_string(93, "Unable to select a voice.  Go to options and pick one."), Localizer.ml_string(94, "Text To Speech"));
                    return;
                }
                else
                {
                    s.SelectVoice(FirstInstalledVoice.VoiceInfo.Name);
                    GlobalSettings.TTSSpeechVoice = FirstInstalledVoice.VoiceInfo.Name;
                }
            }


            // SpeechSynthesizer.Speak is synchronous, so this worker thread stays blocked until
            // the text has been spoken and only then disposes the synthesizer.
            s.Rate = GlobalSettings.TTSSpeechSpeed;
            s.Speak(text);

            s.Dispose();
        }

        #endregion


        #region Custom Annotation Handling

        /// <summary>
        /// CrInitialTextPosition values 0, 1 and 2 map to TOP, LEFT and BOTTOM. Any other value
        /// falls back to TOP.
        /// </summary>
        private AnnotationPosition GetITP()
        {
            switch (GlobalSettings.CrInitialTextPosition)
            {
                case 0: return AnnotationPosition.TOP;
                case 1: return AnnotationPosition.LEFT;
                case 2: return AnnotationPosition.BOTTOM;
            }
            return AnnotationPosition.TOP;
        }


  



        /// <summary>
        /// Works only while recording and only with non-empty trimmed text. Text not yet in the
        /// combo is added and passed to UpdateCustomAnnotationList; Items.Contains compares
        /// exactly, so a difference in case counts as a new entry. The line is drawn at CaptureTime
        /// and tagged "GeneralAnnotation".
        /// </summary>
        private void btnInsertCustomAnnotation_Click(object sender, EventArgs e)
        {
            if (!RecordingAChart)
            {
                return;
            }
            string s = cbCustomAnnotation.Text.Trim();
            if (s.Length == 0)
            {
                return;
            }

            if (!this.cbCustomAnnotation.Items.Contains(s))
            {
                this.cbCustomAnnotation.Items.Add(s);
                UpdateCustomAnnotationList(s);
            }
            cbCustomAnnotation.Text = "";

            singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, s, CaptureTime, GlobalSettings.CvoAnnotationTextColor , GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);

        }

        #endregion

        #region Options Form


        private void optionsToolStripMenuItem3_Click(object sender, EventArgs e)
        {
            // The current program settings are copied out before the options form is shown, so it
            // opens with the values in use.
            CopyOutProgramSettings();
            GlobalOptions.Visible = true;
        }
        #endregion

        #region Scrolling Handling

        /// <summary>
        /// The menu text names the action the next click will take, not the current state.
        /// </summary>
        private void tsmiStartStopScrolling_Click(object sender, EventArgs e)
        {
            if (ChartScrollingState)
            {
                SetScrollingState(false);
                this.tsmiStartStopScrolling.Text = "Start Scrolling";
            }
            else
            {
                SetScrollingState(true);
                this.tsmiStartStopScrolling.Text = "Stop Scrolling";
            }
        }
        #endregion

        #region Session Management





        public string GetLastChartFile()
        {
            // The file found last in name order (the newest chart) is used. If a file with the same
            // name plus "X" exists, that file is returned instead.
            IEnumerable<string> fileList = Directory.EnumerateFiles(SessionPath, "*.ltc").OrderBy(f => f);

            string sLb = "";
            foreach (string file_path in fileList)
            {
                // An "*.ltc" search pattern can also match longer extensions that begin with ltc,
                // and this check keeps only names ending exactly in .LTC. With no match the method
                // returns an empty string.
                if (file_path.ToUpper().Trim().EndsWith(".LTC"))
                {
                    sLb = file_path.Trim();
                }
            }

            if (sLb.Length == 0)
            {
                return "";
            }

            if (File.Exists(sLb + "X"))
            {
                return sLb + "X";
            }

            return sLb;
        }



        private void tsbViewSession_Click(object sender, EventArgs e)
        {
            ViewSession();
        }


        /// <summary>
        /// Removes every leading zero: "007" becomes "7", and "000" becomes an empty string.
        /// </summary>
        private string TrimLeading0(string s)
        {
            while (s.Length > 0 && s[0] == '0')
            {
                s = s.Substring(1);
            }
            return s;
        }
        #endregion

        /// <summary>
        /// Events are switched off while the watcher is pointed at SessionPath\QuestionSets and
        /// then switched back on, so saving from the external editor reaches OnExamFileWatcher. The
        /// edit is logged before the editor starts.
        /// </summary>
        private void btnEditQuestions_Click(object sender, EventArgs e)
        {
            if (this.cbQuestionSet.SelectedIndex < 0)
            {
                return;
            }

            string s = SessionPath + "\\QuestionSets\\" + cbQuestionSet.SelectedItem.ToString() + ".exam";

            SessionLogManager.CSessionLogManager s1 = new SessionLogManager.CSessionLogManager();
            s1.StartSessionLogging(SessionPath);
            s1.LogMessage(SessionPath, "ChartRecorder: Examiner is invoking the editor for file: " + cbQuestionSet.SelectedItem.ToString() + ".exam");

            this.ExamFileWatcher.EnableRaisingEvents = false;
            this.ExamFileWatcher.Path = SessionPath + "\\QuestionSets";
            this.ExamFileWatcher.EnableRaisingEvents = true;

            s1.StopSessionLogging(SessionPath);

            RunExternalApp("QuestionEditor+.exe", "\"" + s + "\"");
        }

        /// <summary>
        /// Removes the last three characters only when the string is longer than three and all
        /// three are digits. "Exam012" becomes "Exam"; "123" and "A12" are returned unchanged.
        /// </summary>
        private string StripPadding(string sIn)
        {
            string d = "0123456789";
            if (sIn.Length > 3)
            {
                if (d.Contains(sIn[sIn.Length - 1]) && d.Contains(sIn[sIn.Length - 2]) && d.Contains(sIn[sIn.Length - 3]))
                {
                    return sIn.Substring(0, sIn.Length - 3);
                }
            }
            return sIn;
        }

        /// <summary>
        /// Runs when a watched file changes. Names not ending in .EXAM are ignored. For an existing
        /// file, the base name is appended to ExamOrder.dat, the list is reloaded, the last entry
        /// is selected and loaded, and the edit is logged.
        /// </summary>
        private void OnExamFileWatcher(object sender, FileSystemEventArgs e)
        {
            string sFullPath = e.FullPath;
            if (!sFullPath.ToUpper().EndsWith(".EXAM")) { return; }

            btnEditQuestions.Enabled = true;
            cbQuestionSet.Enabled = true;

            if (File.Exists(sFullPath))
            {
                // The extension search ignores case. "C:\S\QuestionSets\Test.exam" yields "Test".
                string s = sFullPath.Substring(0, sFullPath.LastIndexOf(".exam", StringComparison.OrdinalIgnoreCase));
                s = s.Substring(s.LastIndexOf('\\') + 1);

                AppendExamOrderText(SessionPath + "\\QuestionSets\\" + "ExamOrder.dat", s);
                LoadExamFileList(SessionPath);
                // Changing SelectedIndex can raise cbQuestionSet_SelectedIndexChanged, and
                // QuestionSetIndexChanged is also called directly. The set is then opened again
                // and reset to sequence 0.
                this.cbQuestionSet.SelectedIndex = this.cbQuestionSet.Items.Count - 1;
                QuestionSetIndexChanged();
                QuestionTabs.OpenExamFile(SessionPath + "\\QuestionSets\\" + this.cbQuestionSet.Items[this.cbQuestionSet.SelectedIndex] + ".exam");
                QuestionTabs.CurrentSequenceIndex = 0;
                QuestionTabs.ConstructTabListFromEXAMFile();
                SessionLogManager.CSessionLogManager csl = new SessionLogManager.CSessionLogManager();
                csl.StartSessionLogging(SessionPath);
                csl.LogMessage(SessionPath, "     Question Set: " + this.cbQuestionSet.Items[this.cbQuestionSet.SelectedIndex]);
                csl.LogMessage(SessionPath, "Edited prior to Exam: " + ExamNumber.ToString() + " Chart: " + ChartNumber.ToString());
                csl.StopSessionLogging(SessionPath);
                // The log records the numbers before this check. A new exam starts only if a chart
                // beyond the first has already been recorded under the current exam number.
                if (ChartNumber > 1)
                {
                    ExamNumber = GetNextAvailableExamNumber();
                    ChartNumber = 1;
                }

            }
        }

        private void editSequenceToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            EditSequence();
        }

        #region Single Question Edit

        private void editThisQuestionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Only one single-question edit can be open at a time.
            if (SingleQuestionEdit.Visible)
            {
                return;
            }
            SingleQuestionEdit.QuestionText = QuestionTabs.SelectedQuestionText;
            SingleQuestionEdit.Visible = true;
        }

        private void SingleQuestionEdit_ModifiedText(object sender, EventArgs e)
        {
            // Any change to the question starts a new exam at chart 1 before logging, so the
            // logged "Prior to Exam" line carries the new number. The replacement text is trimmed
            // before it reaches the tabs.
            ExamNumber = GetNextAvailableExamNumber();
            ChartNumber = 1;
            SessionLogManager.CSessionLogManager csl = new SessionLogManager.CSessionLogManager();
            csl.StartSessionLogging(SessionPath);
            csl.LogMessage(SessionPath, "Original Question: " + SingleQuestionEdit.OriginalText.ToString());
            csl.LogMessage(SessionPath, "       Changed to: " + SingleQuestionEdit.QuestionText.ToString());
            csl.LogMessage(SessionPath, "    Prior to Exam: " + ExamNumber.ToString() + " Chart: " + ChartNumber.ToString());
            csl.StopSessionLogging(SessionPath);
            QuestionTabs.ReplaceQuestionText(SingleQuestionEdit.QuestionText.Trim());
        }


        #endregion

        private void chooseFontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The font is saved to settings only when the dialog returns OK.
            FontDialog dlg = new FontDialog();
            dlg.Font = QuestionTabs.rtbQuestionText.Font;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                QuestionTabs.rtbQuestionText.Font = dlg.Font;
                GlobalSettings.QuestionTabsAreaFont = dlg.Font;
                GlobalSettings.Save();
            }
        }

        /// <summary>
        /// The startup order is fixed. The diagnostic app is launched if enabled, and the toolbar
        /// is hidden only when the saved setting is off. The camera prompt appears only when a
        /// camera is found and no video is open. InitialLoadProgramOptions runs last.
        /// </summary>
        private void OnFormLoad(object sender, EventArgs e)
        {
            if (GlobalSettings.CrRunDiagnosticsOnStartup)
            {
                RunExternalApp("RuntimeDiagnostic.exe", "");
            }

            this.showToolbarToolStripMenuItem.Checked = Properties.Settings.Default.ShowToolBar;
            if (!this.showToolbarToolStripMenuItem.Checked)
            {
                ShowHideTsMain(this.showToolbarToolStripMenuItem.Checked);
            }



            if (GlobalSettings.CrCheckForCameraOnStartup)
            {
                if (IsCameraConnected())
                {
                    if (IsVideoRecordingOpen() == false)
                    {
                        VideoRecordCheck vr = new VideoRecordCheck();
                        if (vr.ShowDialog() == System.Windows.Forms.DialogResult.Yes)
                        {
                            DoVideo();
                        }
                        // Ticking "don't show again" turns the startup camera check off, whether
                        // or not recording was started.
                        GlobalSettings.CrCheckForCameraOnStartup = !vr.DontShowAgain;
                    }

                }
            }

            InitialLoadProgramOptions();

        }

        private void addExamToolStripMenuItem1_Click(object sender, EventArgs e)
        {
            AddExam();
        }

        /// <summary>
        /// The chosen file is copied into SessionPath\QuestionSets, which is created if needed. A
        /// file of the same name is refused. The base name is appended to ExamOrder.dat, ExamFile
        /// is set, the list is reloaded and the current selection is loaded. Forward slashes are
        /// turned into backslashes so the name extraction by backslash also works for paths written
        /// with '/'.
        /// </summary>
        public void AddExam()
        {
            this.addExamFileDialog.Title = "Add Exam File";
            if (this.addExamFileDialog.ShowDialog() == DialogResult.OK)
            {
                string fn = addExamFileDialog.FileName.Replace('/', '\\');

                string s = fn.Substring(fn.LastIndexOf('\\') + 1);

                Directory.CreateDirectory(SessionPath + "\\QuestionSets");

                s = SessionPath + "\\QuestionSets\\" + s;
                if (File.Exists(s))
                {
                    MessageBox.Show(Localizer.ml_string(98, "Unable to overwrite existing exam: ") + fn.Substring(fn.LastIndexOf('\\') + 1), "ERROR");
                    return;
                }

                File.Copy(fn, s, true);

                // This search ignores case, like the one in OnExamFileWatcher. A name without
                // ".exam" in any case makes LastIndexOf return -1, and Substring then
                // throws.
                string sz = s.Substring(0, s.LastIndexOf(".exam", StringComparison.OrdinalIgnoreCase));
                sz = sz.Substring(sz.LastIndexOf('\\') + 1);

                AppendExamOrderText(SessionPath + "\\QuestionSets\\" + "ExamOrder.dat", sz);

                ExamFile = s.Substring(s.LastIndexOf('\\') + 1);

                LoadExamFileList(SessionPath);
                // QuestionSetIndexChanged loads whatever the combo has selected after the reload
                // and returns early if nothing is selected.
                QuestionSetIndexChanged();
            }
        }


    }
}
