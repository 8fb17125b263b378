using System;
using System.IO;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Collections.Generic;
using MultiLang;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
        /// <summary>
        /// Pressing the button either ends the running chart or starts a new one. Both guards below
        /// make presses ignored rather than queued while an earlier chart is still being finished.
        /// </summary>
        private void ToggleChartStartStop()
        {
            // Ignore the button during post chart timing:

            if (PostChartTimer != null && PostChartTimer.Enabled)
            {
                return;
            }

            // Avoid overlapping record sessions:

            if (ChartEndingInterlock)
            {
                return;
            }

            if (RecordingAChart)
            {
                // The interlock is set before any stop work and is cleared only at the end of
                // FinalizeRecording. A second press cannot start a chart until the previous one
                // has been saved and numbered.
                ChartEndingInterlock = true;
                btnStartStop.Text = (Localizer.ml_string(13,"START"));
                btnStartStop.BackColor = Color.Green;
                RecordingAChart = false;
                // The VideoSync timer is held off while PollVideoSync runs once by hand, then
                // turned back on. This keeps the manual poll and a timer tick from running
                // together.
                VideoSync.Enabled = false;
                PollVideoSync();
                VideoSync.Enabled = true;
                // EndARecording either finalizes at once or leaves the post-chart timer running.
                // PrintLastChartFromMemory below runs right away in both cases.
                EndARecording();
                if (GlobalSettings.CrPrinterONOFF)
                {
                    PrintLastChartFromMemory();
                }
                
            }
            else
            {
                // If the session is a legacy session, issue a fatal error now that tells the user to create a new session:

                if (LegacyChartMode)
                {
                    // A legacy session cannot be recorded into, so the form closes instead of
                    // starting. RecordingAChart is never set on this path, so the closing handler
                    // does not block the close.
                    MessageBox.Show((Localizer.ml_string(85, "This version of ChartRecorder uses a new format to store charts.  It is not compatible with older 'legacy' sessions created with earlier versions ") + Localizer.ml_string(86, "of the software (anything prior to Version 4.0.0.0).  ChartRecorder will close now.  Please create a new session and record your charts there.")), Localizer.ml_string(87,"ERROR: Legacy Session Recording Attempt"));
                    Close();
                    return;
                }
                btnStartStop.Text = (Localizer.ml_string(88, "STOP"));
                btnStartStop.BackColor = Color.Red;

                // The flag is set before BeginARecording. The closing handler and
                // ImplementConfigurationChanges already see a running chart while it is being set
                // up.
                RecordingAChart = true;
                
                SetScrollingState(true);
                BeginARecording();
            }
        }

        private void btnStartStop_Click(object sender, EventArgs e)
        {
            ToggleChartStartStop();
        }

        /// <summary>
        /// Resets the chart, queue and clock, and stamps the header of a new chart. Acquisition
        /// stays suspended for the whole reset so no stale samples land before elapsed time zero.
        /// </summary>
        public void BeginARecording()
        {
            // Stop RS232 processing to PlotDataQueue; better sync:

            SuspendDataAcquisition = true;

            SetUIToRecordMode(true);
            // Gives the data collection threads time to notice the suspend flag before the queue
            // is emptied. Otherwise samples could be queued after the clear.
            Thread.Sleep(200);

            // Clear the data queue that is being populated by the data collection threads:

            lock (PlotDataQueue)
            {
                while (PlotDataQueue.Count > 0)
                {
                    PlotDataQueue.Dequeue();
                }
            }

            // Clear data of current chart:

            Plot Chart = singleChartDialog.Chart;

            // clear the chart before the time we use to start the channels:

            Chart.ClearAllData();

            // Clear annotations on the chart and remove stale annotations:

            Chart.Annotations.Clear();

            // Clear any movement limits:

            Chart.Limits.Clear();

            // Reset Elapsed Time:
            
            // begin recording time is zero'ed here:

            ResetElapsedTime();

            // Burn current values of meters into chart recording for all time (these may be user adjusted during recording):

            string StartBloodPressure = "";
            // Meter values are captured only for visible meters. A hidden meter leaves an empty
            // string in the chart header.
            if (meterBP.Visible)
            {
                StartBloodPressure = meterBP.Value.ToString("F1") + " mmHg";
            }

            string StartTemperature = "";
            if (meterTEMP.Visible)
            {
                StartTemperature = meterTEMP.Value.ToString("F1");
                if (GlobalSettings.CvMetric)
                {
                    StartTemperature += " °C";
                }else
                {
                    StartTemperature += " °F";
                }
                
            }

            // Burn the current data type(s) that are being taken into this chart:

            string dataSource = "Simulation Data";
            // The serial number must be read into a local under SerialNumberLock. The shared field
            // may change on another thread.
            string SE = "";

            // The session serial number is shared with other threads, so read it under its lock:

            lock (SerialNumberLock)
            {
                SE = SerialNumber;   
            }

            // Order sets precedence: Datapac overrides Paragon, and a non-empty serial number
            // overrides both. For example, with Paragon connected and serial "X" the source is
            // "X", or "X + MMS" when MMS is also connected.
            if (ParagonConnected)
            {
                dataSource = "Paragon";
            }
            if (DatapacConnected)
            {
                dataSource = "Datapac";
            }

            // A stored hardware serial number has overriden the "Grabbed Source":

            if (SE.Length > 0)
            {
                dataSource = SE;
            }


            // " + MMS" is appended only when real hardware is connected. A simulation-only source
            // never gets it, even with MMS connected.
            if ((ParagonConnected || DatapacConnected))
            {
                if (MMSConnected)
                {
                    dataSource += " + MMS";
                }
            }

            // Burn static info into the start of the chart:

            DateTime RecordStartTime = DateTime.Now;
            string shortDate = RecordStartTime.ToShortDateString();
            string shortTime = RecordStartTime.ToShortTimeString();

            // The first argument is the chart time at which the header is placed. It is 0 because
            // ResetElapsedTime has just zeroed the clock.
            singleChartDialog.MarkBeginChart(0,
                        ChartNumber.ToString(),
                        ExamNumber.ToString(),
                        SessionName,
                        Examiner,
                        Examinee,
                        shortDate,
                        shortTime,
                        ExamFile,
                        R1Sensitivity.ToString("F2"),
                        R2Sensitivity.ToString("F2"),
                        EDASensitivity.ToString("F2"),
                        BPSensitivity.ToString("F2"),
                        PGaugeSensitivity.ToString("F2"),
                        StartBloodPressure,
                        StartTemperature,
                        dataSource,
                        SimulationConnected,
                        GlobalSettings);


            
            // allow infinite annotations if recording; the x axis will shift all annotations toward ZERO time if not recording:
            Chart.XAxes[0].Min = -10000;

            // The minimum of -10000 together with tracking lets annotations placed at any time
            // stay on the axis while the chart scrolls.
            Chart.XAxes[0].Tracking.Enabled = true;

            QuestionTabs.ConstructTabListFromEXAMFile();

            questionTimer.Reset();

            ResponseTimer.Stop();
            ResponseTimer.Enabled = false;
            // Question and response timing restart with the chart, so no grace period carries over
            // from the previous chart.
            AskQuestionGracePeriod = false;
            

            // Finally resume the Plot Data Queue -> Chart process:

            SuspendDataAcquisition = false;
        }

        /// <summary>
        /// Same reset as BeginARecording but without stamping a chart header. The longer pause
        /// gives the collection threads a full second to stop feeding the queue.
        /// </summary>
        public void ResetChartContents()
        {
            // suspend incoming data; it is lost anyway:

            SuspendDataAcquisition = true;

            Thread.Sleep(1000);

            // Clear the data queue that is being populated by the data collection threads:

            lock (PlotDataQueue)
            {
                while (PlotDataQueue.Count > 0)
                {
                    PlotDataQueue.Dequeue();
                }
            }

            // Clear data of current chart:

            Plot Chart = singleChartDialog.Chart;

            // clear the chart before the time we use to start the channels:

            Chart.ClearAllData();

            // Clear annotations on the chart and remove stale annotations:

            Chart.Annotations.Clear();

            // Clear any movement limits:

            Chart.Limits.Clear();

            // Reset Elapsed Time:


            ResetElapsedTime();

            

            // allow infinite annotations if recording; the x axis will shift all annotations toward ZERO time if not recording:
            Chart.XAxes[0].Min = -10000;

            Chart.XAxes[0].Tracking.Enabled = true;

            // Finally resume the Plot Data Queue -> Chart process:

            SuspendDataAcquisition = false;
        }
        
        /// <summary>
        /// Stamps the chart tail and then either starts the post-chart countdown or finalizes at
        /// once. With a countdown, FinalizeRecording is not called here, and ChartEndingInterlock
        /// stays set until it runs.
        /// </summary>
        public void EndARecording()
        {
            // note: It is assumed here any pending 'mark end chart' actions are complete:

            // Go back to video sync state one (and kill any markers):

            SetVideoAnnotation("", Color.Gray);

            // Stop and reset question timer object:

            questionTimer.Reset();
            // Reset comes before Stop, so the question timer is left stopped at its start value.
            questionTimer.Stop();

            // Reset and stop the response timer:
            
            ResponseTimer.Stop();
            ResponseTimer.Enabled = false;
            // CaptureTime is copied here, before the tail is written. The end marker then sits at
            // the moment the stop was issued, not when saving finishes.
            AskQuestionGracePeriod = false;

            // Log the time at that the end of chart event was issued:

            double ChartEndingTime = CaptureTime;

            // Burn current values of meters into chart recording for all time (these may be user adjusted during recording):

            string EndOfChartBloodPressure = "";
            if (meterBP.Visible)
            {
                EndOfChartBloodPressure = meterBP.Value.ToString("F1") + " mmHg";
            }

            string EndOfChartTemperature = "";
            if (meterTEMP.Visible)
            {
                EndOfChartTemperature = meterTEMP.Value.ToString("F1");
                if (GlobalSettings.CvMetric)
                {
                    EndOfChartTemperature += " °C";
                }else
                {
                    EndOfChartTemperature += " °F";
                }
            }

            // Burn 'End of Chart' info into the chart tail; when finalized the chart will be saved as a LTC file:

            singleChartDialog.MarkEndChart(GlobalSettings,
                                           ChartEndingTime, 
                                           ChartNumber.ToString(), 
                                           EndOfChartBloodPressure,
                                           EndOfChartTemperature,
                                           GlobalSettings.CvoQuestionMarkerTextColor,
                                           GlobalSettings.CvoChartMarkerBackgroundColor);

            // Record the session end time:

            DateTime EndTime = DateTime.Now;
            string shortTime = EndTime.ToShortTimeString();


            // Only the time of day is recorded. The session end date is not updated here.
            singleChartDialog.SetSessionEndTime(shortTime);

            // load the timer and keep recording for the post chart period:
            if (GlobalSettings.CrSecToRecordAfterEndOfChart != 0)
            {
                // The count is in seconds. A zero setting skips the countdown and saves
                // immediately.
                PostChartCount = GlobalSettings.CrSecToRecordAfterEndOfChart;

                DownCounterForm = new DownCounterForm();
                DownCounterForm.Value = PostChartCount;
                DownCounterForm.Visible = true;
                // Stop before Start restarts the interval from zero in case the timer was left
                // running.
                PostChartTimer.Stop();
                PostChartTimer.Enabled = true;
                PostChartTimer.Start();
            }
            else
            {
                FinalizeRecording();
            }
        }

        /// <summary>
        /// Writes the chart to the next free file name in the session folder, logs the save, then
        /// advances the chart number and the question sequence. It ends by releasing
        /// ChartEndingInterlock.
        /// </summary>
        public void FinalizeRecording()
        {
            // Burn the current data type(s) that are being taken into this chart:

            string dataSource = "Simulation Data";

            // The data source is rebuilt at save time with the same precedence used at chart
            // start. A device connected or disconnected mid-chart can therefore make the saved
            // source differ from the header.
            string SE = "";

            lock (SerialNumberLock)
            {
                SE = SerialNumber;
            }

            if (ParagonConnected)
            {
                dataSource = "Paragon";
            }

            if (DatapacConnected)
            {
                dataSource = "Datapac";
            }

            // A stored hardware serial number has overriden the "Grabbed Source":

            if (SE.Length > 0)
            {
                dataSource = SE;
            }

            if ((ParagonConnected || DatapacConnected))
            {
                if (MMSConnected)
                {
                    dataSource += " + MMS";
                }
            }

            // the same chart may be re-recorded;
            // check for the presence of the file and move on to the next free chart number:

            string CompleteFileName = GetCurrentChartFileName();

            // A re-recorded chart number is never overwritten. The number is bumped until an
            // unused file name is found, and the search stops once the number passes 9999.
            if (File.Exists(CompleteFileName))
            {
                do
                {
                    ChartNumber++;
                    if (ChartNumber > 9999)
                    {
                        break;
                    }
                    CompleteFileName = GetCurrentChartFileName();
                }
                while (File.Exists(CompleteFileName));
            }

            SessionLogManager.CSessionLogManager  MyCSessionLogMgr = new SessionLogManager.CSessionLogManager();

            MyCSessionLogMgr.StartSessionLogging(SessionPath);
            // Logging is started and stopped around this one save for each chart, so each save
            // appears as its own entry in the session log.
            MyCSessionLogMgr.LogMessage(SessionPath, "Saving " + CompleteFileName);
            

            singleChartDialog.SaveChartLTC(CompleteFileName,
                                     QuestionTabs.ExportTabQuestionData(),
                                     ReadPenConfiguration(),
                                     ExamNumber,
                                     ChartNumber,
                                     SessionName,
                                     Examiner,
                                     Examinee,
                                     SessionDate,
                                     SessionTime,
                                     ExamFile,
                                     dataSource,
                                     SettingsText,
                                     false); // save user's chart

            MyCSessionLogMgr.StopSessionLogging(SessionPath);

            // have sequence go to the next one automatically; indicate that it did.

            ChartNumber++;

            // Sequence advance; protect from spinning beyond the end:

            int d = cbSequence.SelectedIndex;
            d++;
            // Wrapping the sequence back to 0 also moves to the next question set. On the last
            // set, the set index stays where it is and only the sequence wraps.
            if (d >= cbSequence.Items.Count)
            {
                d = 0;

                // Advance to the next question set at the end of the sequence list:

                int c = cbQuestionSet.SelectedIndex + 1;

                if (c < cbQuestionSet.Items.Count)
                {
                    cbQuestionSet.SelectedIndex = c;
                }
               
            }

            // Setting SelectedIndex on an empty list would throw, so the index is applied only
            // when there are items.
            if (cbSequence.Items.Count > 0)
            {
                cbSequence.SelectedIndex = d;
            }

            // Do they want to know? - Should we inform of BP decrease at the end of chart:

            if (GlobalSettings.CrBPCuffPressureCheckPopup)
            {
                double BPChange = singleChartDialog.GetChartBPChange();
                // The allowed drop is turned negative so it compares with a signed change. For
                // example, with a maximum of 10 the limit is -10, and a change of -12 mmHg shows
                // the warning while -8 does not.
                double BPLimit = -1.0 * GlobalSettings.CrMaxBPChangeAllowed;

                if (BPChange <= BPLimit)
                {
                    MessageBox.Show(Localizer.ml_string(113, "The blood pressure decreased beyond the threshold of ") + (-1.0 * BPLimit).ToString("F0") + " mmHg.", Localizer.ml_string(114, "MAX BP DROP EXCEEDED"));
                }
            }

            // Show the most recently completed chart in the ViewSessionChart Object:

            // Do they want to stay in ChartReview Mode?

            if (GlobalSettings.CrShowLastChartAfterEndChart)
            {
                ViewSession();
            }

            // Re-Establish record mode button:

            SetUIToRecordMode(false);


            // Cleared last, after the save and the UI reset, so the next start press is accepted
            // only when this chart is fully finished.
            ChartEndingInterlock = false;
        }

        /// <summary>
        /// Returns the lowest exam number from 1 to 999 whose first chart file (C001) is missing.
        /// Gaps left by deleted exams are reused before higher numbers, and 999 is returned when
        /// every slot is taken.
        /// </summary>
        public int GetNextAvailableExamNumber()
        {
            string xSearch = SessionPath + "\\" + SessionName + "_E";

            // Find the next available path to write a chart file; it needs to be in the session path folder now:

            // start at the beginning; any missing exam is a hole you can fill with a new exam:

            int xSlot = 0;

            for (xSlot = 1; xSlot <= 999; xSlot++)
            {
                if (!File.Exists(xSearch + PadToThreeDigits(xSlot) + "C001.ltc"))
                {
                    return xSlot;
                }
            }

            // return last 999 slot by overwrite if all filled.

            return 999;
        }

        /// <summary>
        /// Keeps the last three digits after left-padding with zeros. For example, 7 becomes "007",
        /// and 1234 becomes "234".
        /// </summary>
        public string PadToThreeDigits(int n)
        {
            string recordString = "000" + n.ToString();
            return recordString.Substring(recordString.Length - 3);
        }

        /// <summary>
        /// The file name is SessionName_EnnnCnnn.ltc. For example, exam 2 chart 15 gives
        /// "Name_E002C015.ltc".
        /// </summary>
        public string GetCurrentChartFileName()
        {
            // this version uses "E" and "C" to separate exams and charts:

            return SessionPath + "\\" + SessionName + "_E" + PadToThreeDigits(ExamNumber) + "C" + PadToThreeDigits(ChartNumber) + ".ltc";
        }

        // ChartRecorderFramework code below:

        private void btnHideShow_Click(object sender, EventArgs e)
        {
            ToggleHideShow();
        }

        /// <summary>
        /// Collapsing stores the current left offset in LeftMargin before anything moves. Expanding
        /// shifts everything back by that same stored amount, so the two branches must stay
        /// symmetric.
        /// </summary>
        private void ToggleHideShow()
        {
            if (Collapsed)
            {
                btnHideShow.Text = "";
                btnHideShow.Image = ChartRecorderNET.Properties.Resources.Arrow_Left;

                // Restore the meters:

                HideShowMeters();
               

                // Move all Buttons over:
                
                MoveButtonDxDy(btnHideShow, LeftMargin, 0);
                MoveButtonDxDy(btnF1, LeftMargin, 0);
                MoveButtonDxDy(btnF2, LeftMargin, 0);
                MoveButtonDxDy(btnF3, LeftMargin, 0);
                MoveButtonDxDy(btnF4, LeftMargin, 0);
                MoveButtonDxDy(btnF5, LeftMargin, 0);
                MoveButtonDxDy(btnF6, LeftMargin, 0);
                MoveButtonDxDy(btnF7, LeftMargin, 0);
                MoveButtonDxDy(btnF8, LeftMargin, 0);
                MoveButtonDxDy(btnF9, LeftMargin, 0);
                MoveButtonDxDy(btnF10, LeftMargin, 0);
                MoveButtonDxDy(btnF11, LeftMargin, 0);
                MoveButtonDxDy(btnF12, LeftMargin, 0);
                MoveButtonDxDy(btnInsertCustomAnnotation, LeftMargin, 0);
                MoveComboBoxDxDy(cbCustomAnnotation, LeftMargin, 0);

                MoveLabelDxDy(lblF1, LeftMargin, 0);
                MoveLabelDxDy(lblF2, LeftMargin, 0);
                MoveLabelDxDy(lblF3, LeftMargin, 0);
                MoveLabelDxDy(lblF4, LeftMargin, 0);
                MoveLabelDxDy(lblF5, LeftMargin, 0);
                MoveLabelDxDy(lblF6, LeftMargin, 0);
                MoveLabelDxDy(lblF7, LeftMargin, 0);
                MoveLabelDxDy(lblF8, LeftMargin, 0);
                MoveLabelDxDy(lblF9, LeftMargin, 0);
                MoveLabelDxDy(lblF10, LeftMargin, 0);
                MoveLabelDxDy(lblF11, LeftMargin, 0);
                MoveLabelDxDy(lblF12, LeftMargin, 0);


                questionTimer.Location = new Point(LeftMargin, questionTimer.Location.Y);
                singleChartDialog.Location = new Point(LeftMargin + questionTimer.Width, singleChartDialog.Location.Y);
                singleChartDialog.Width -= LeftMargin;

                QuestionTabs.Location = new Point(LeftMargin, QuestionTabs.Location.Y);
                QuestionTabs.Width -= LeftMargin;


            }
            else
            {
                // The offset has to be captured here, while the question timer is still at its
                // expanded position.
                LeftMargin = questionTimer.Location.X;
                
                btnHideShow.Text = "";
                btnHideShow.Image = ChartRecorderNET.Properties.Resources.Arrow_Right;

                // Meters are hidden directly on collapse. On expand, HideShowMeters restores only
                // the ones that settings allow, not necessarily all of these.
                meterEDAKOhms.Visible = false;
                meterBP.Visible = false;
                meterBPM.Visible = false;
                meterTEMP.Visible = false;
                meterO2.Visible = false;
                gazePanel.Visible = false;

                // Move all buttons:

                MoveButtonDxDy(btnHideShow, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF1, -1 *LeftMargin, 0);
                MoveButtonDxDy(btnF2, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF3, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF4, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF5, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF6, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF7, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF8, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF9, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF10, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF11, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnF12, -1 * LeftMargin, 0);
                MoveButtonDxDy(btnInsertCustomAnnotation, -1 * LeftMargin, 0);
                MoveComboBoxDxDy(cbCustomAnnotation, -1 * LeftMargin, 0);

                MoveLabelDxDy(lblF1, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF2, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF3, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF4, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF5, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF6, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF7, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF8, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF9, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF10, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF11, -1 * LeftMargin, 0);
                MoveLabelDxDy(lblF12, -1 * LeftMargin, 0);


                questionTimer.Location = new Point(0, questionTimer.Location.Y);
                singleChartDialog.Location = new Point(questionTimer.Width, singleChartDialog.Location.Y);
                singleChartDialog.Width += LeftMargin;

                QuestionTabs.Location = new Point(0, QuestionTabs.Location.Y);
                QuestionTabs.Width += LeftMargin;
            }

            Collapsed = !Collapsed;
        }

        private void MoveButtonDxDy(Button btn, int deltaX, int deltaY)
        {
            btn.Location = new Point(btn.Location.X + deltaX, btn.Location.Y + deltaY);
        }

        private void MoveLabelDxDy(Label lbl, int deltaX, int deltaY)
        {
            lbl.Location = new Point(lbl.Location.X + deltaX, lbl.Location.Y + deltaY);
        }

        private void MoveComboBoxDxDy(ComboBox combo, int deltaX, int deltaY)
        {
            combo.Location = new Point(combo.Location.X + deltaX, combo.Location.Y + deltaY);
        }

        /// <summary>
        /// Shutdown order matters. File watching and the plot timer stop first, then the collection
        /// threads are asked to stop and are waited on. Settings and the session are saved only
        /// after no thread is writing.
        /// </summary>
        private void OnChartRecorderClosing(object sender, FormClosingEventArgs e)
        {
            // Block close during post chart monitoring period:

            if (PostChartTimer != null && PostChartTimer.Enabled)
            {
                // Closing is cancelled silently while the post-chart countdown runs, so a chart
                // that is still finishing cannot be lost.
                e.Cancel = true;
                return;
            }

            // If recording, must stop first before shutting down:

            if (RecordingAChart)
            {
                MessageBox.Show(Localizer.ml_string(89, "There is a recording in progress.  Please stop the recording before shutting down the chart recorder."), "ChartRecorder");
                e.Cancel = true;
                return;
            }

            // Stop watching the exam file during shutdown:

            ExamFileWatcher.EnableRaisingEvents = false;

            // Shutdown new plot timer:

            PlotTimer.Enabled = false;

            // Stop the collection threads; allow the AcquireDataThread to terminate itself:

            AcquireDataThreadRun = false;
            // This waits without a timeout until the thread sets its terminated flag. Closing
            // blocks until that happens.
            while (!AcquireDataThreadTerminated)
            {
                // Wait for 1/10 second:
                Thread.Sleep(100);
            }

            // Allow the simulator thread to terminate itself:

            Thread.Sleep(100);
            SimulationDataThreadRun = false;
            while (!SimulationDataThreadTerminated)
            {
                // Wait for 1/10 second:
                Thread.Sleep(100);
            }

            // Save system configuration state space to file:

            Thread.Sleep(100);
            FinalSaveProgramOptions();

            // Remove hook for keyboard macro capture:

            UninstallKeyboardHook();


            FinalSessionSetup();

            GlobalSettings.Save();
        }

        /// <summary>
        /// Estimates pulse from the most recent Cardio samples by counting cycles over the span of
        /// time they cover.
        /// </summary>
        private void OnBPMTimer(Object sender, EventArgs e)
        {
            // See if there is a channel; bail out if there is no CM to condition:

            if (!CollectBP)
            {
                return;
            }

            // BPM is based on the 400 most recent samples of the cardio channel...slide a window to find peaks:
            // Bail out if there are not enough samples:

            int end = singleChartDialog.Chart.Channels["Cardio"].Count - 1;
            // A window needs at least 401 points (end minus 400 must be non-negative). Fewer
            // samples leave the meter unchanged.
            int beg = end - 400;
            if (end < 0 || beg < 0)
            {
                return;
            }

            // Put the 400 most recent samples into a time sync'ed signal and count peaks:

            Signal.Clear();

            // The loop takes the 400 samples from beg up to end minus 1. Dt below is measured from
            // beg to end.
            for (int i = beg; i < end; i++)
            {
                Signal.Add(singleChartDialog.Chart.Channels["Cardio"].GetX(i), singleChartDialog.Chart.Channels["Cardio"].GetY(i));
            }

            Signal.Analyze();

            // Figure window width in seconds:

            double Dt = singleChartDialog.Chart.Channels["Cardio"].GetX(end) - singleChartDialog.Chart.Channels["Cardio"].GetX(beg);

            // convert peaks by Dt into a BPM estimate:

            double BPM = Signal.GetCycles() * 60.0 / Dt;
            // Non-positive results are ignored, so the meter keeps its last reading when no cycles
            // are found.
            if (BPM > 0)
            {
                meterBPM.Value = BPM;
            }
        }

        /// <summary>
        /// Converts a raw reading to mmHg. The first matching source wins: simulation, then
        /// calibration INI, then Datapac, then Paragon. With none of these the result is 0.
        /// </summary>
        public double CalculateBloodPressure(double Xin)
        {
            // Compute estimated BP based on simulation, datapac, or paragon DAQ:

            double Out = -1.0;
            if (SimulationConnected)
            {
                // For example, a raw 0 gives 60.0, and 12600 gives about 100.0.
                Out = 0.003175 * Xin + 60.0;
            }
            else if (UseCalibrateINI)
            {
                Out = MSlope * Xin + MOffset;
            }
            else if (DatapacConnected)
            {
                // For example, a raw 5600 gives 0, and 36418 gives about 100.0.
                Out = 0.00324495 * (Xin - 5600.0);
            }
            else if (ParagonConnected)
            {
                Out = 0.0065448595 * (Xin - 4045.0);
            }

            // Negative results, including the -1 "no source" default, are clamped to 0.
            if (Out < 0.0)
            {
                Out = 0.0;
            }

            return Out;
        }

        public void ImplementConfigurationChanges()
        {
            // Tweak custom annotation buttons:

            LoadcbCustomAnnotation();

            // Preload the question timer, but only start if a chart is running:

            questionTimer.TimeLimit = GlobalSettings.CrQuestionLengthTimerValue;
            questionTimer.Reset();
            // The timer is reloaded with the new limit, but it runs only during a recording.
            if (RecordingAChart)
            {
                questionTimer.Start();
            }
            else
            {
                questionTimer.Stop();
            }

            // Set Flag:
            singleChartDialog.UsePlusMinusForYESNO = GlobalSettings.CrUsePlusMinusForYesNo;

            // Hide/show channels:

            HideShowChartChannels();
            
            // Hide Show Meters:

            HideShowMeters();
            
            // Hide Show Channel Buttons:

            HideShowButtons();

            // Jam button colors to channel colors:

            SyncButtonColorsToChartTraces();

            // Jam Text into F1 through F12 buttons:

            SyncFunctionButtonsToText();

            // Use visual options for Ruler and y-axis visibility:

            singleChartDialog.ImplementVisualOptions(GlobalSettings);
        }



        public void SyncFunctionButtonsToText()
        {
            btnF1.Text = (F1Text);
            btnF2.Text = (F2Text);
            btnF3.Text = (F3Text);
            btnF4.Text = (F4Text);


            btnF5.Text = (F5Text);
            btnF6.Text = (F6Text);
            btnF7.Text = (F7Text);
            btnF8.Text = (F8Text);


            btnF9.Text = (F9Text);
            btnF10.Text = (F10Text);
            btnF11.Text = (F11Text);
            btnF12.Text = (F12Text);
        }

        public void HideShowChartChannels()
        {
            // Plot Channels
            singleChartDialog.Chart.Channels["EDA"].Visible = (CollectEDA && ShowEDA);
            singleChartDialog.Chart.Channels["EDA Raw"].Visible = (CollectRaw && ShowRaw);
            singleChartDialog.Chart.Channels["Cardio"].Visible = (CollectBP && ShowBP);
            singleChartDialog.Chart.Channels["Resp1"].Visible = (CollectR1 && ShowR1);
            singleChartDialog.Chart.Channels["Resp2"].Visible = (CollectR2 && ShowR2);
            singleChartDialog.Chart.Channels["Ear Rate"].Visible = false; // DEPRECATED
            singleChartDialog.Chart.Channels["Ear Raw"].Visible = (CollectEarRaw && ShowEarRaw);
            singleChartDialog.Chart.Channels["PGraph"].Visible = (CollectPGAUGE && ShowPGAUGE);
            singleChartDialog.Chart.Channels["CM"].Visible = (CollectCM && ShowCM);
            singleChartDialog.Chart.Channels["B2B Cardio"].Visible = false; // DEPRECATED;
            singleChartDialog.Chart.Channels["B2B Ear Clip"].Visible = false; // DEPRECATED;
            singleChartDialog.Chart.Channels["Temp"].Visible = (CollectTEMP && ShowTEMP);
            singleChartDialog.Chart.Channels["MMS In 1"].Visible = (CollectMMS1 && ShowMMS1);
            singleChartDialog.Chart.Channels["MMS In 2"].Visible = (CollectMMS2 && ShowMMS2);
            singleChartDialog.Chart.Channels["MMS In 3"].Visible = (CollectMMS3 && ShowMMS3);
            singleChartDialog.Chart.Channels["MMS In 4"].Visible = (CollectMMS4 && ShowMMS4);
            singleChartDialog.Chart.Channels["MMS In 5"].Visible = (CollectMMS5 && ShowMMS5);
            singleChartDialog.Chart.Channels["MMS Combined"].Visible = (CollectMMSCOMBINED && ShowMMSCOMBINED);
            // MMS labels are synced after all MMS channel visibilities are set, so they read the
            // final state.
            singleChartDialog.SyncMMSLabelsToChannelVisible();
            singleChartDialog.Chart.Channels["Aux 1"].Visible = (CollectAUX1 && ShowAUX1);
            singleChartDialog.Chart.Channels["Aux 2"].Visible = (CollectAUX2 && ShowAUX2);
            singleChartDialog.Chart.Channels["O2"].Visible = (CollectO2 && ShowO2);
            singleChartDialog.Chart.Channels["Pupil"].Visible = (CollectPupil && ShowPupil);
            singleChartDialog.Chart.Channels["Blink"].Visible = (CollectBlink && ShowBlink);


            // Hide movement limit arrows when linked channels are hidden:

            for (int x = 0; x < singleChartDialog.Chart.Annotations.Count; x++)
            {
                
                // The exact type match excludes subclasses of PlotAnnotationText. Each movement
                // arrow's YAxisName must match a channel name, or the channel lookup below fails.
                if (singleChartDialog.Chart.Annotations[x].GetType() == typeof(PlotAnnotationText))
                {
                   
                    PlotAnnotationText tempAnnotation = singleChartDialog.Chart.Annotations[x] as PlotAnnotationText;

                    if (tempAnnotation.Name.ToUpper() == "MOVEMENTARROW")
                    {
                        tempAnnotation.Visible = singleChartDialog.Chart.Channels[tempAnnotation.YAxisName].Visible;

                    }

                }

            }
        }

        public void HideShowButtons()
        {
            MovingButtonPanel.mbEDA.Visible = (CollectEDA && ShowEDA);
            MovingButtonPanel.mbEDARaw.Visible = (CollectRaw && ShowRaw);
            MovingButtonPanel.mbBP.Visible = (CollectBP && ShowBP);
            MovingButtonPanel.mbResp1.Visible = (CollectR1 && ShowR1);
            MovingButtonPanel.mbResp2.Visible = (CollectR2 && ShowR2);
            MovingButtonPanel.mbEarRaw.Visible = (CollectEarRaw && ShowEarRaw);
            MovingButtonPanel.mbPGraph.Visible = (CollectPGAUGE && ShowPGAUGE);
            MovingButtonPanel.mbCM.Visible = (CollectCM && ShowCM);
            MovingButtonPanel.mbTemp.Visible = (CollectTEMP && ShowTEMP);
            MovingButtonPanel.mbMMS1.Visible = (CollectMMS1 && ShowMMS1);
            MovingButtonPanel.mbMMS2.Visible = (CollectMMS2 && ShowMMS2);
            MovingButtonPanel.mbMMS3.Visible = (CollectMMS3 && ShowMMS3);
            MovingButtonPanel.mbMMS4.Visible = (CollectMMS4 && ShowMMS4);
            MovingButtonPanel.mbMMS5.Visible = (CollectMMS5 && ShowMMS5);
            MovingButtonPanel.mbMMSCombined.Visible = (CollectMMSCOMBINED && ShowMMSCOMBINED);
            MovingButtonPanel.mbAux1.Visible = (CollectAUX1 && ShowAUX1);
            MovingButtonPanel.mbAux2.Visible = (CollectAUX2 && ShowAUX2);
            MovingButtonPanel.mbO2.Visible = (CollectO2 && ShowO2);
            MovingButtonPanel.mbHRV.Visible = false; // DEPRECATED;
            MovingButtonPanel.mbVMR.Visible = false; // DEPRECATED;
            MovingButtonPanel.mbRE1.Visible = false; // DEPRECATED;
            MovingButtonPanel.mbRE2.Visible = false; // DEPRECATED;
            MovingButtonPanel.mbPupil.Visible = (CollectPupil && ShowPupil);
            MovingButtonPanel.mbBlink.Visible = (CollectBlink && ShowBlink);
        }

        public void SyncButtonColorsToChartTraces()
        {
            MovingButtonPanel.mbEDA.Color = singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color;
            MovingButtonPanel.mbEDARaw.Color = singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color;
            MovingButtonPanel.mbBP.Color = singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color;
            MovingButtonPanel.mbResp1.Color = singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color;
            MovingButtonPanel.mbResp2.Color = singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color;
            MovingButtonPanel.mbEarRaw.Color = singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color;
            MovingButtonPanel.mbPGraph.Color = singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color;
            MovingButtonPanel.mbTemp.Color = singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Color;
            MovingButtonPanel.mbCM.Color = singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color;
            MovingButtonPanel.mbMMS1.Color = singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color;
            MovingButtonPanel.mbMMS2.Color = singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color;
            MovingButtonPanel.mbMMS3.Color = singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color;
            MovingButtonPanel.mbMMS4.Color = singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color;
            MovingButtonPanel.mbMMS5.Color = singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color;
            MovingButtonPanel.mbMMSCombined.Color = singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color;
            MovingButtonPanel.mbAux1.Color = singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color;
            MovingButtonPanel.mbAux2.Color = singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color;
            // O2 is an XY trace and is read through TraceXY. All the other buttons use Trace.
            MovingButtonPanel.mbO2.Color = singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color;
            MovingButtonPanel.mbPupil.Color = singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Color;
            MovingButtonPanel.mbBlink.Color = singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Color;
        }
    }
}
