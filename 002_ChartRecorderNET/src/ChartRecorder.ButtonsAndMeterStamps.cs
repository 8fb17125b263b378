/*
 * Keeps the chart recorder form's trace styling and risk-assessment button settings in step with
 * GlobalSettings, and handles the button, key and meter-stamp events that write annotations onto
 * the chart. Trace colors and thicknesses move from GlobalSettings into the chart in one method,
 * and move back out in another, together with button locations and values, before that method
 * persists them. A timer-driven two-phase sequence clears the chart on one tick and restores the
 * start button on a later tick, with CenterOneShotPart2 as the phase flag. The F1–F12 handlers and
 * the YES/NO handlers act only while RecordingAChart is true, whereas the meter stamps do not
 * check it; all of them place their marks at CaptureTime through singleChartDialog.VerticalLine,
 * MarkYes or MarkNo.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Speech.Synthesis;
using System.Text;
using Kennedy.ManagedHooks;
using ZalriRio;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : System.Windows.Forms.Form
    {
        /// <summary>
        /// Pushes the stored color and thickness for each of twenty named traces into the chart;
        /// the string keys must match the channel names the chart holds. O2 is looked up in the
        /// TraceXY collection while every other name is in Trace. SavePropertiesFromLocalVars reads
        /// the same twenty traces back, so a trace added here needs the matching lines there to
        /// survive a save.
        /// </summary>
        public void LoadThicknessColorIntoChartFromGlobalSettings()
        {
            // Write the global settings immediately into the corresponding chart trace colors
            singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color = GlobalSettings.TraceColorEDA;
            singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color = GlobalSettings.TraceColorEDARaw;
            singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color = GlobalSettings.TraceColorResp1;
            singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color = GlobalSettings.TraceColorResp2;
            singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color = GlobalSettings.TraceColorCardio;
            singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color = GlobalSettings.TraceColorEarRaw;
            singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color = GlobalSettings.TraceColorPGraph;
            singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color = GlobalSettings.TraceColorCM;
            singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Color = GlobalSettings.TraceColorTemp;
            singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color = GlobalSettings.TraceColorMMSInput1;
            singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color = GlobalSettings.TraceColorMMSInput2;
            singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color = GlobalSettings.TraceColorMMSInput3;
            singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color = GlobalSettings.TraceColorMMSInput4;
            singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color = GlobalSettings.TraceColorMMSInput5;
            singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color = GlobalSettings.TraceColorMMSCombined;
            singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color = GlobalSettings.TraceColorAux1;
            singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color = GlobalSettings.TraceColorAux2;
            // O2 is held in the TraceXY collection rather than Trace, which is why this line
            // differs from its neighbours; the same split applies to its thickness below.
            singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color = GlobalSettings.TraceColorO2;
            singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Color = GlobalSettings.TraceColorPupil;
            singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Color = GlobalSettings.TraceColorBlink;

            // Write the global settings immediately into the corresponding chart trace thicknesses
            singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Thickness = GlobalSettings.TraceThicknessEDA;
            singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Thickness = GlobalSettings.TraceThicknessEDARaw;
            singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Thickness = GlobalSettings.TraceThicknessResp1;
            singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Thickness = GlobalSettings.TraceThicknessResp2;
            singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Thickness = GlobalSettings.TraceThicknessCardio;
            singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Thickness = GlobalSettings.TraceThicknessEarRaw;
            singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Thickness = GlobalSettings.TraceThicknessPGraph;
            singleChartDialog.Chart.Channels.Trace["CM"].Trace.Thickness = GlobalSettings.TraceThicknessCM;
            singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Thickness = GlobalSettings.TraceThicknessTemp;
            singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Thickness = GlobalSettings.TraceThicknessMMSInput1;
            singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Thickness = GlobalSettings.TraceThicknessMMSInput2;
            singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Thickness = GlobalSettings.TraceThicknessMMSInput3;
            singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Thickness = GlobalSettings.TraceThicknessMMSInput4;
            singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Thickness = GlobalSettings.TraceThicknessMMSInput5;
            singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Thickness = GlobalSettings.TraceThicknessMMSCombined;
            singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Thickness = GlobalSettings.TraceThicknessAux1;
            singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Thickness = GlobalSettings.TraceThicknessAux2;
            singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Thickness = GlobalSettings.TraceThicknessO2;
            singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Thickness = GlobalSettings.TraceThicknessPupil;
            singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Thickness = GlobalSettings.TraceThicknessBlink;
        }

        /// <summary>
        /// Copies the in-memory button locations and values, and the chart's current trace colors
        /// and thicknesses, into GlobalSettings, then calls Save once at the end. Because colors
        /// and thicknesses are read from the chart rather than from local fields, any change made
        /// to a trace since LoadThicknessColorIntoChartFromGlobalSettings ran is what gets stored.
        /// </summary>
        public void SavePropertiesFromLocalVars()
        {
            // Store Risk Assessment button locations
            GlobalSettings.CrAutoEDALocation = ButtonLocationEDA;
            GlobalSettings.CrRAWEDALocation = ButtonLocationRaw;
            GlobalSettings.CrBPLocation = ButtonLocationBP;
            GlobalSettings.CrResp1Location = ButtonLocationR1;
            GlobalSettings.CrResp2Location = ButtonLocationR2;
            // CrPLELocation is paired with ButtonLocationEarRaw, and CrPGaugeLocation below with
            // ButtonLocationPGAUGE; the settings names and local names do not follow one pattern,
            // so each pairing has to be kept exactly as written when channels are added or
            // renamed.
            GlobalSettings.CrPLELocation = ButtonLocationEarRaw;
            GlobalSettings.CrPGaugeLocation = ButtonLocationPGAUGE;
            GlobalSettings.CrCMLocation = ButtonLocationCM;
            GlobalSettings.CrTempLocation = ButtonLocationTEMP;
            GlobalSettings.CrMMS1Location = ButtonLocationMMS1;
            GlobalSettings.CrMMS2Location = ButtonLocationMMS2;
            GlobalSettings.CrMMS3Location = ButtonLocationMMS3;
            GlobalSettings.CrMMS4Location = ButtonLocationMMS4;
            GlobalSettings.CrMMS5Location = ButtonLocationMMS5;
            GlobalSettings.CrMMSCombinedLocation = ButtonLocationMMSCOMBINED;
            GlobalSettings.CrAux1Location = ButtonLocationAUX1;
            GlobalSettings.CrAux2Location = ButtonLocationAUX2;
            GlobalSettings.CrO2Location = ButtonLocationO2;
            GlobalSettings.CrPupilLocation = ButtonLocationPupil;
            GlobalSettings.CrBlinkLocation = ButtonLocationBlink;

            // Store Risk Assessment button values
            GlobalSettings.CrAutoEDAValue = ButtonValueEDA;
            GlobalSettings.CrRAWEDAValue = ButtonValueRaw;
            GlobalSettings.CrBPValue = ButtonValueBP;
            GlobalSettings.CrResp1Value = ButtonValueR1;
            GlobalSettings.CrResp2Value = ButtonValueR2;
            // Value pairings mirror the location pairings above, e.g. CrPLEValue takes
            // ButtonValueEarRaw and CrAutoEDAValue takes ButtonValueEDA.
            GlobalSettings.CrPLEValue = ButtonValueEarRaw;
            GlobalSettings.CrPGaugeValue = ButtonValuePGAUGE;
            GlobalSettings.CrCMValue = ButtonValueCM;
            GlobalSettings.CrTempValue = ButtonValueTEMP;
            GlobalSettings.CrMMS1Value = ButtonValueMMS1;
            GlobalSettings.CrMMS2Value = ButtonValueMMS2;
            GlobalSettings.CrMMS3Value = ButtonValueMMS3;
            GlobalSettings.CrMMS4Value = ButtonValueMMS4;
            GlobalSettings.CrMMS5Value = ButtonValueMMS5;
            GlobalSettings.CrMMSCombinedValue = ButtonValueMMSCOMBINED;
            GlobalSettings.CrAux1Value = ButtonValueAUX1;
            GlobalSettings.CrAux2Value = ButtonValueAUX2;
            GlobalSettings.CrO2Value = ButtonValueO2;
            GlobalSettings.CrPupilValue = ButtonValuePupil;
            GlobalSettings.CrBlinkValue = ButtonValueBlink;

            // Store chart trace colors
            GlobalSettings.TraceColorEDA = singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Color;
            GlobalSettings.TraceColorEDARaw = singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Color;
            GlobalSettings.TraceColorResp1 = singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Color;
            GlobalSettings.TraceColorResp2 = singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Color;
            GlobalSettings.TraceColorCardio = singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Color;
            GlobalSettings.TraceColorEarRaw = singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Color;
            GlobalSettings.TraceColorPGraph = singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Color;
            GlobalSettings.TraceColorCM = singleChartDialog.Chart.Channels.Trace["CM"].Trace.Color;
            GlobalSettings.TraceColorTemp = singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Color;
            GlobalSettings.TraceColorMMSInput1 = singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Color;
            GlobalSettings.TraceColorMMSInput2 = singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Color;
            GlobalSettings.TraceColorMMSInput3 = singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Color;
            GlobalSettings.TraceColorMMSInput4 = singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Color;
            GlobalSettings.TraceColorMMSInput5 = singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Color;
            GlobalSettings.TraceColorMMSCombined = singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Color;
            GlobalSettings.TraceColorAux1 = singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Color;
            GlobalSettings.TraceColorAux2 = singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Color;
            GlobalSettings.TraceColorO2 = singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color;
            GlobalSettings.TraceColorPupil = singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Color;
            GlobalSettings.TraceColorBlink = singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Color;

            // Store chart trace thicknesses
            GlobalSettings.TraceThicknessEDA = (int)singleChartDialog.Chart.Channels.Trace["EDA"].Trace.Thickness;
            // The explicit int cast drops any fractional part toward zero, so if a trace's
            // Thickness held 2.9 it is stored as 2, and the next load brings back 2 rather than
            // the original value.
            GlobalSettings.TraceThicknessEDARaw = (int)singleChartDialog.Chart.Channels.Trace["EDA Raw"].Trace.Thickness;
            GlobalSettings.TraceThicknessResp1 = (int)singleChartDialog.Chart.Channels.Trace["Resp1"].Trace.Thickness;
            GlobalSettings.TraceThicknessResp2 = (int)singleChartDialog.Chart.Channels.Trace["Resp2"].Trace.Thickness;
            GlobalSettings.TraceThicknessCardio = (int)singleChartDialog.Chart.Channels.Trace["Cardio"].Trace.Thickness;
            GlobalSettings.TraceThicknessEarRaw = (int)singleChartDialog.Chart.Channels.Trace["Ear Raw"].Trace.Thickness;
            GlobalSettings.TraceThicknessPGraph = (int)singleChartDialog.Chart.Channels.Trace["PGraph"].Trace.Thickness;
            GlobalSettings.TraceThicknessCM = (int)singleChartDialog.Chart.Channels.Trace["CM"].Trace.Thickness;
            GlobalSettings.TraceThicknessTemp = (int)singleChartDialog.Chart.Channels.Trace["Temp"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput1 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 1"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput2 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 2"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput3 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 3"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput4 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 4"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSInput5 = (int)singleChartDialog.Chart.Channels.Trace["MMS In 5"].Trace.Thickness;
            GlobalSettings.TraceThicknessMMSCombined = (int)singleChartDialog.Chart.Channels.Trace["MMS Combined"].Trace.Thickness;
            GlobalSettings.TraceThicknessAux1 = (int)singleChartDialog.Chart.Channels.Trace["Aux 1"].Trace.Thickness;
            GlobalSettings.TraceThicknessAux2 = (int)singleChartDialog.Chart.Channels.Trace["Aux 2"].Trace.Thickness;
            GlobalSettings.TraceThicknessO2 = (int)singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Thickness;
            GlobalSettings.TraceThicknessPupil = (int)singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Thickness;
            GlobalSettings.TraceThicknessBlink = (int)singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Thickness;

            // Save is called once, after every field above is assigned, so the persisted settings
            // reflect this whole snapshot rather than part of it.
            GlobalSettings.Save();
        }

        private void OnFormResize(object sender, System.EventArgs e)
        {
            // Empty resize handler
        }

        /// <summary>
        /// Starts the tick sequence handled by OnTraceCenterOneShot; the timer keeps running until
        /// that handler's second phase disables it.
        /// </summary>
        private void TriggerTraceCenterOneShot()
        {
            TraceCenterOneShot.Start();
            TraceCenterOneShot.Enabled = true;
        }

        /// <summary>
        /// Runs a two-step reset across consecutive ticks of TraceCenterOneShot. While
        /// CenterOneShotPart2 is false it clears the chart, pauses 100 ms and sets the flag without
        /// stopping the timer, so the next tick takes the other branch, which stops the timer,
        /// re-issues button values and restores the UI. This handler only ever sets the flag to
        /// true, so the clearing step runs only on a tick that finds the flag false.
        /// </summary>
        private void OnTraceCenterOneShot(object sender, System.EventArgs e)
        {
            if (CenterOneShotPart2 == true)
            {
                // Disable the timer
                TraceCenterOneShot.Enabled = false;

                // Update the chart state
                this.MovingButtonPanel.IssueButtonValueChangedForEachButton();

                // Put the "Please Wait..." button back to START
                if (btnStartStop.Text.ToUpper() == Localizer.ml_string(116, "Please Wait").ToUpper())
                {
                    // Reached only when the button shows the localized "Please Wait" text,
                    // compared upper-cased on both sides so casing differences do not block it;
                    // the button is re-enabled in green with the localized START label, and any
                    // other text leaves the button untouched.
                    btnStartStop.BackColor = System.Drawing.Color.Green;
                    btnStartStop.Enabled = true;
                    btnStartStop.Text = Localizer.ml_string(13, "START");
                }	    // End:  if (btnStartStop.Text.ToUpper() == ml_string(116, "Please Wait").ToUpper())

                // Release mouse
                Cursor.Current = Cursors.Default;

            }	// End:  if (CenterOneShotPart2 = true)
            else
            {
                // Clear out all the old plots                
                ClearChartContents();

                // Let the screen refresh
                System.Threading.Thread.Sleep(100);

                // Switch to the next part
                CenterOneShotPart2 = true;
            }	// End:  if (CenterOneShotPart2 = false)
        }

        /// <summary>
        /// Empties the pending plot queue and every chart layer, then restarts the time axis at
        /// zero. SuspendDataAcquisition stays true from the first step to the last, so code that
        /// reads the flag sees the reset in progress. The queue is drained under its own lock, so
        /// other code that locks PlotDataQueue cannot add or remove items partway through the
        /// drain.
        /// </summary>
        public void ClearChartContents()
        {
            SuspendDataAcquisition = true;
            lock (PlotDataQueue)
            {
                while (PlotDataQueue.Count > 0)
                {
                    PlotDataQueue.Dequeue();
                } // End:  while (PlotDataQueue.Count > 0)						
            } // End:  lock (PlotDataQueue)
            Iocomp.Instrumentation.Plotting.Plot myPlot = singleChartDialog.Chart;
            myPlot.ClearAllData();
            myPlot.Annotations.Clear();
            myPlot.Limits.Clear();
            ResetElapsedTime();
            // The X axis restarts at 0 and tracking is switched back on, so the view starts again
            // from the beginning of the axis instead of staying wherever it was scrolled.
            myPlot.XAxes[0].Min = 0.0;
            myPlot.XAxes[0].Tracking.Enabled = true;
            SuspendDataAcquisition = false;
        }

        /// <summary>
        /// Rebuilds the status text, its color and the window title from the connection flags, then
        /// hands over to RefreshScrollingState. The device label is chosen by overwriting: Paragon
        /// before Datapac, a non-empty serial number replaces either, and simulation mode replaces
        /// everything. For example, Datapac and MMS connected with an empty serial number gives
        /// "Datapac + MMS"; with serial "A1" it gives "A1 + MMS".
        /// </summary>
        private void OnInputDeviceAndStatusUpdate(object sender, System.EventArgs e)
        {
            StringBuilder HardwareStateBuilder = new System.Text.StringBuilder();

            // Issues the corresponding hardware status information
            string LocalSerialNumber = "";
            // SerialNumber is copied under SerialNumberLock, so the rest of the method works on
            // one value even if code holding the same lock replaces it meanwhile.
            lock (SerialNumberLock)
            {
                LocalSerialNumber = SerialNumber;
            }   // End:   lock (SerialNumberLock)

            string deviceDescription = "";
            if (ParagonConnected == true)
            {
                deviceDescription = "Paragon";
            }
            else if (DatapacConnected == true)
            {
                deviceDescription = "Datapac";
            }
            // Checked after the device-type branch so a known serial number takes priority over
            // the generic Paragon or Datapac label.
            if (LocalSerialNumber.Length > 0)
            {
                deviceDescription = LocalSerialNumber;
            }   // End:   if (LocalSerialNumber.Length > 0)
            // Checked last, so the simulation label wins over any hardware label or serial number.
            if (SimulationConnected == true)
            {
                deviceDescription = Localizer.ml_string(125, "Simulation Mode");
            }   // End:   if (SimulationConnected == true)

            // Start with the serial number/device type, if any
            HardwareStateBuilder.Append(deviceDescription);

            // Report the existence of an MMS
            if ((ParagonConnected == true) || (DatapacConnected == true))
            {
                // The " + MMS" suffix depends on the Paragon or Datapac flags, not on the label
                // chosen above, so in simulation mode with either flag still set the text becomes
                // the simulation label followed by " + MMS".
                if (MMSConnected == true)
                {
                    HardwareStateBuilder.Append(" + MMS");
                }   // End:   if (MMSConnected = true)
            }   // End:   if ((ParagonConnected == true) || (DatapacConnected == true))

            // Convert the entire thing into a string from a StringBuilder object
            string statusMessage = HardwareStateBuilder.ToString();

            // Double check to see if there is a message to write
            if (statusMessage.Length == 0)
            {
                // Reached when no label was chosen, for example with no device flag set and an
                // empty serial number; this fallback text is not passed through Localizer and is
                // still colored light green below.
                statusMessage = "Not Connected";
            }   // End:   if (statusMessage.Length == 0)
            
            // Update the chart		 
            tbDataInputMode.Text = statusMessage;
            tbDataInputMode.ForeColor = System.Drawing.Color.LightGreen;
            // Yellow marks simulation mode; every other state, including "Not Connected", stays
            // light green.
            if (SimulationConnected == true)
            {
                tbDataInputMode.ForeColor = System.Drawing.Color.Yellow;
            }

            // Update the window title bar
            Text = Localizer.ml_string(124, "Polygraph Pro Suite |ChartRecorder| [") + SessionName + "   Exam: " + ExamNumber + "   Chart: " + ChartNumber + "]";

            // Call the display state coordinator
            RefreshScrollingState();
        }

        private void btnConnect_Click(object sender, System.EventArgs e)
        {
            TestForPrimaryInputHardware();
        }

        /// <summary>
        /// The click routes through DoF1Key, so the recording check and the empty-text check apply
        /// to button clicks as well.
        /// </summary>
        private void btnF1_Click(object sender, System.EventArgs e)
        {
            DoF1Key();
        }

        /// <summary>
        /// Does nothing unless a chart is being recorded, and also does nothing when F1Text is
        /// empty, so an unassigned key leaves no mark. Otherwise a vertical line labeled with
        /// F1Text is drawn at CaptureTime, at the position GetITP returns and with the
        /// "GeneralAnnotation" tag, which all twelve function keys share.
        /// </summary>
        private void DoF1Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F1Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F1Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF2_Click(object sender, System.EventArgs e)
        {
            DoF2Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F2Text: no mark outside recording or when the text is
        /// empty.
        /// </summary>
        private void DoF2Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F2Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F2Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF3_Click(object sender, System.EventArgs e)
        {
            DoF3Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F3Text; GetITP is called again on each press, so the
        /// position is taken when the key is pressed.
        /// </summary>
        private void DoF3Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F3Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F3Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF4_Click(object sender, System.EventArgs e)
        {
            DoF4Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F4Text.
        /// </summary>
        private void DoF4Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F4Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F4Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF5_Click(object sender, System.EventArgs e)
        {
            DoF5Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F5Text; the line and text colors come from GlobalSettings
        /// at the moment of the press.
        /// </summary>
        private void DoF5Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F5Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F5Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF6_Click(object sender, System.EventArgs e)
        {
            DoF6Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F6Text.
        /// </summary>
        private void DoF6Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F6Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F6Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF7_Click(object sender, System.EventArgs e)
        {
            DoF7Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F7Text.
        /// </summary>
        private void DoF7Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F7Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F7Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF8_Click(object sender, System.EventArgs e)
        {
            DoF8Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F8Text.
        /// </summary>
        private void DoF8Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F8Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F8Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF9_Click(object sender, System.EventArgs e)
        {
            DoF9Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F9Text.
        /// </summary>
        private void DoF9Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F9Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F9Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF10_Click(object sender, System.EventArgs e)
        {
            DoF10Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F10Text.
        /// </summary>
        private void DoF10Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F10Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F10Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF11_Click(object sender, System.EventArgs e)
        {
            DoF11Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F11Text.
        /// </summary>
        private void DoF11Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F11Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F11Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        private void btnF12_Click(object sender, System.EventArgs e)
        {
            DoF12Key();
        }

        /// <summary>
        /// Same rules as DoF1Key, using F12Text; since every key uses the same tag, marks from
        /// different keys are told apart only by their text.
        /// </summary>
        private void DoF12Key()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            if (F12Text.Length > 0)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, F12Text, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, GetITP(), "GeneralAnnotation", true, false);
            }
        }

        /// <summary>
        /// Meter stamps are not gated on RecordingAChart, unlike the function keys, so a reading is
        /// written onto the chart whenever this event fires.
        /// </summary>
        private void OnEDAMeterStamp(object sender, System.EventArgs e)
        {
            MarkKOhmsOnChart();
        }

        /// <summary>
        /// The reading is formatted with "F1", one decimal place in the current culture, so 12.345
        /// is shown as "EDA:12.3 K Ohms"; this label has no space after the colon, unlike the other
        /// stamps. The TopLeft position and "KOHMSMeterMarker" tag set this stamp apart from the
        /// others.
        /// </summary>
        private void MarkKOhmsOnChart()
        {
            singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, "EDA:" + meterEDAKOhms.Value.ToString("F1") + " K Ohms", CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.TopLeft, "KOHMSMeterMarker", true, false);
        }

        private void OnBPMeterStamp(object sender, System.EventArgs e)
        {
            MarkBPOnChart();
        }

        /// <summary>
        /// Uses TopRight and the "BPMeterMarker" tag; a meter value of 118.04 appears as "BP: 118.0
        /// mmHg".
        /// </summary>
        private void MarkBPOnChart()
        {
            singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, "BP: " + meterBP.Value.ToString("F1") + " mmHg", CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.TopRight, "BPMeterMarker", true, false);
        }

        /// <summary>
        /// Routes to MarkBPMOnChart, the heart-rate stamp.
        /// </summary>
        private void OnBMPMeterStamp(object sender, System.EventArgs e)
        {
            MarkBPMOnChart();
        }

        /// <summary>
        /// Placed at TopLeft80 with the "BPMMeterMarker" tag; a value of 72 becomes "Heart Rate:
        /// 72.0 BPM" because "F1" always prints one decimal.
        /// </summary>
        private void MarkBPMOnChart()
        {
            singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, "Heart Rate: " + meterBPM.Value.ToString("F1") + " BPM", CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.TopLeft80, "BPMMeterMarker", true, false);
        }

        private void OnTempMeterStamp(object sender, System.EventArgs e)
        {
            MarkTempOnChart();
        }

        /// <summary>
        /// Only the unit suffix depends on CvMetric; the meter value is printed as it stands with
        /// no conversion here, so the label is right only if the meter already holds the value in
        /// that unit. Both branches use TopRight80 and the "TempMeterMarker" tag.
        /// </summary>
        private void MarkTempOnChart()
        {
            if (GlobalSettings.CvMetric == true)
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, "Temp: " + meterTEMP.Value.ToString("F1") + " °C", CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.TopRight80, "TempMeterMarker", true, false);
            } // End:  if (@global.CvMetric = true)
            else
            {
                singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, "Temp: " + meterTEMP.Value.ToString("F1") + " °F", CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.TopRight80, "TempMeterMarker", true, false);
            } // End:  if (@global.CvMetric = true)
        }

        private void OnO2MeterStamp(object sender, System.EventArgs e)
        {
            MarkspO2OnChart();
        }

        /// <summary>
        /// Uses TopRight90 and the "O2MeterMarker" tag; 97.66 shows as "O2: 97.7 %".
        /// </summary>
        private void MarkspO2OnChart()
        {
            singleChartDialog.VerticalLine(GlobalSettings.CvoChartFontSize, "O2: " + meterO2.Value.ToString("F1") + " %", CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoUserEventMarkerLineColor, AnnotationPosition.TopRight90, "O2MeterMarker", true, false);
        }

        private void btnYESResponse_Click(object sender, System.EventArgs e)
        {
            DoYesResponse();
        }

        /// <summary>
        /// Ignored outside recording. While recording, a YES mark is drawn only if
        /// NoResponseRequired is false, but the grace-period flag is cleared and ResponseTimer is
        /// stopped in every recording case, so an answer ends the waiting period even when no mark
        /// is drawn.
        /// </summary>
        private void DoYesResponse()
        {
            if (RecordingAChart == false)
            {
                return;
            }

            // Check to see if this is a second-chance yes response
            if (NoResponseRequired == false)
            {
                singleChartDialog.MarkYes(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.Bottom,
                    GlobalSettings.CvoThickLinesForYESNOResponses);
            }	// End: if (NoResponseRequired == false)

            // Shut off the grace period timer
            AskQuestionGracePeriod = false;
            ResponseTimer.Stop();
            ResponseTimer.Enabled = false;
        }

        private void btnNOResponse_Click(object sender, System.EventArgs e)
        {
            DoNoResponse();
        }


        /// <summary>
        /// Mirrors DoYesResponse with MarkNo; both use the YES/NO line color, the Bottom position
        /// and the thick-line setting, so the two marks differ only in what MarkYes and MarkNo
        /// draw.
        /// </summary>
        private void DoNoResponse()
        {
            if (RecordingAChart == false)
            {
                return;
            }
            // Check to see if this is a second-chance no response
            if (NoResponseRequired == false)
            {
                singleChartDialog.MarkNo(GlobalSettings, CaptureTime, GlobalSettings.CvoAnnotationTextColor, GlobalSettings.CvoYESNOResponseLineColor, AnnotationPosition.Bottom,
                    GlobalSettings.CvoThickLinesForYESNOResponses);
            }   // End: if (NoResponseRequired == false)

            // Shut off the grace period timer
            AskQuestionGracePeriod = false;
            ResponseTimer.Stop();
            ResponseTimer.Enabled = false;
        }

        /// <summary>
        /// Capturing the mouse on press means the matching release is delivered to this button even
        /// if the pointer has moved off it, so OnAskBtnUp can still end the question.
        /// </summary>
        private void OnAskBtnDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Cause all mouse events to go here
            btnAskQuestion.Capture = true;
            AskQuestionStart();
        }

        /// <summary>
        /// Ends the question when the button still holds capture or a question is flagged as in
        /// progress. If neither holds, the release is ignored and AskQuestionStop is not called.
        /// The false argument is passed on every release that gets through this check.
        /// </summary>
        private void OnAskBtnUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only do releasing if not already released (Mono lets go of the capture before MouseUp).
            if (btnAskQuestion.Capture == true || AskQuestionInProgress)
            {
                //  Release the button.
                btnAskQuestion.Capture = false;

                // End the grace period... Tell the code to accept the next YES/NO we receive
                // because they technically released the button
                AskQuestionStop(false);
            }
        }
    }
}
