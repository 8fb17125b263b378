using Common;
using Kennedy.ManagedHooks;
using ZalriRio;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;

using System.Runtime.InteropServices;

using System.Text;
using System.Timers;

using System.Windows.Forms;

using Timer = System.Windows.Forms.Timer;


namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
        #region Keyboard Event Processing

        /// <summary>
        /// Install keyboard hook to intercept function keys and prevent them from being used by the rest of the system.
        /// </summary>
        public void InstallKeyboardHook()
        {
            // The handler is attached before the hook is installed, so no event arrives without a
            // listener.
            keyboardTracking = new KeyboardTracking();

            keyboardTracking.KeyboardEvent += new KeyboardHook.KeyboardEventHandler(OnGlobalKeyboardEvent);

            keyboardTracking.InstallHook();
        }

        /// <summary>
        /// Uninstall keyboard hook so chart is functional after application closes.
        /// </summary>
        public void UninstallKeyboardHook()
        {
            // Removing the hook gives the function keys, Space and Return back to the rest of the
            // system once the tool stops.
            keyboardTracking.UninstallHook();
            keyboardTracking.Dispose();
            keyboardTracking = null;
        }

        /// <summary>
        /// Toggle between red/black text when displaying global data entry box (when using keypad for PC data entry)
        /// </summary>
        /// <param name="msg">Text to display in data entry field.</param>
        public void PseudoPort(string msg)
        {
            // The colour alternates on every call, so repeated messages that show the same text
            // still look different on screen.
            tbDataEntryMode.Visible = true;

            if (tbDataEntryMode.ForeColor == Color.Black)
                tbDataEntryMode.ForeColor = Color.Red;
            else
                tbDataEntryMode.ForeColor = Color.Black;

            tbDataEntryMode.BackColor = Color.LightGreen;

            tbDataEntryMode.Text = msg;
        }

        /// <summary>
        /// Global event sink that captures all keyboard events in the system regardless of the having application focus.
        /// </summary>
        public IntPtr OnGlobalKeyboardEvent(KeyboardEvents kEvent, Keys key)
        {
            // Returning -1 ends handling of that key here, whether or not this process has focus.
            // In diagnostic mode only Space goes on to the handlers while the app is in the
            // background; every other key still needs focus.
            if (GlobalSettings.CrDevDiagnosticMode1)
            {
                if (key != Keys.Space && !ApplicationIsActivated())
                    return (new IntPtr(-1));    // if development diagnostic mode allow spacebar pressed outside of the app.
            }
            else
            {
                if (!ApplicationIsActivated())
                    return (new IntPtr(-1));    // otherwise ignore all user input that occurs outside of the main program.
            }

            // Only the four known event kinds are dispatched; any other kind falls through to -1.
            if (kEvent == KeyboardEvents.KeyDown)
                return (DoKeyDown(key));
            else if (kEvent == KeyboardEvents.KeyUp)
                return (DoKeyUp(key));
            else if (kEvent == KeyboardEvents.SysKeyDown)
                return (DoSysKeyDown(key));
            else if (kEvent == KeyboardEvents.SysKeyUp)
                return (DoSysKeyUp(key));

            return (new IntPtr(-1));
        }

        /// <summary>
        /// Poll keyboard input queue and process events received.
        /// </summary>
        public void PollKeyboardEventQ()
        {
            KeyboardEventPacket kbEvent = null;

            // The queue is held locked for the whole drain, so hook callbacks that enqueue wait
            // until every pending event has been handled on the UI thread.
            lock (KeyboardDataQueue)
            {
                while (KeyboardDataQueue.Count > 0)
                {
                    kbEvent = KeyboardDataQueue.Dequeue();

                    if (kbEvent.kEvent == KeyboardEvents.KeyDown)
                        DoKeyDownQ(kbEvent.key);
                    else if (kbEvent.kEvent == KeyboardEvents.KeyUp)
                        DoKeyUpQ(kbEvent.key);
                    else if (kbEvent.kEvent == KeyboardEvents.SysKeyDown)
                        DoSysKeyDownQ(kbEvent.key);
                    else if (kbEvent.kEvent == KeyboardEvents.SysKeyUp)
                        DoSysKeyUpQ(kbEvent.key);
                }
            }
        }

        /// <summary>
        /// Determine if application has active focus.
        /// </summary>
        /// <returns>TRUE application is active, FALSE application is not active</returns>
        public static bool ApplicationIsActivated()
        {
            // A zero handle, with no foreground window, counts as not active.
            IntPtr activatedHandle = GetForegroundWindow();
            if (activatedHandle == IntPtr.Zero)
            {
                return false;       // No window is currently activated
            }

            int activeProcId = Process.GetCurrentProcess().Id;
            int activatedProcId;
            // The foreground window's owning process is compared with this process, so any window
            // of this process counts as active, not only the main form.
            GetWindowThreadProcessId(activatedHandle, out activatedProcId);

            return activatedProcId == activeProcId;
        }

        /// <summary>
        /// Process key down event and place into the input queue of needed.
        /// </summary>
        /// <param name="key">Key pressed</param>
        /// <returns>IntPtr indicating to the calling function whether the key event should be aborted (-1), allowed (0)</returns>
        public IntPtr DoKeyDown(Keys key)
        {
            // Read once so that the whole method uses one value even if the setting changes.
            bool TestMode = GlobalSettings.CrDevDiagnosticMode1;

            // allow text input for textbox entry or other moac text edit box entry
            if (FocusInputMode)
                return (new IntPtr(-1));

            // Space is queued for the UI thread and not handled inside the hook callback, so form
            // controls are only touched from the message loop.
            if (key == Keys.Space)
            {
                lock (KeyboardDataQueue)
                {
                    KeyboardDataQueue.Enqueue(new KeyboardEventPacket(KeyboardEvents.KeyDown, key));
                }

                if (!TestMode)       // pass space bar on unless in test mode.
                    return (new IntPtr(0));     // 0 allow
                else
                    return (new IntPtr(-1));
            }
            else if (key == Keys.Return)
            {
                // for return key, allow the action as well as detecting the event.
                lock (KeyboardDataQueue)
                {
                    KeyboardDataQueue.Enqueue(new KeyboardEventPacket(KeyboardEvents.KeyDown, key));
                }

                return (new IntPtr(0));    // 0 allow, -1 reject
            }

            // Every key other than Space and Return gets -1 on key-down and is not queued.
            return (new IntPtr(-1));    // don't let any other global keyboard events pass going forward.
        }

        /// <summary>
        /// Process key down event in main application message loop.
        /// </summary>
        /// <param name="key">Key pressed</param>
        public void DoKeyDownQ(Keys key)
        {
            // SpaceBarPressed makes the question start only on the first key-down while Space is
            // held, so auto-repeat does not start it again. Start/Stop and Ask Question stay
            // disabled until Space is released.
            if (key == Keys.Space && !FocusInputMode && !SpaceBarPressed && RecordingAChart)
            {
                SpaceBarPressed = true;

                btnStartStop.Enabled = false;

                btnAskQuestion.Enabled = false;

                AskQuestionStart();
            }
            else if (key == Keys.Return && !FocusInputMode)
            {
                // Return toggles recording only while the Start/Stop button is enabled, so it does
                // nothing while Space is held.
                if (btnStartStop.Enabled)
                    ToggleChartStartStop();
            }
        }

        /// <summary>
        /// Check for key up event and process if needed.
        /// </summary>
        /// <param name="key">Key released</param>
        /// <returns>IntPtr indicating to the calling function whether the key event should be aborted (-1), allowed (0)</returns>
        public IntPtr DoKeyUp(Keys key)
        {
            // In diagnostic mode a Space release is queued before the FocusInputMode check, so it
            // is queued even during text entry; DoKeyUpQ still ignores it while FocusInputMode is
            // set.
            if (GlobalSettings.CrDevDiagnosticMode1 && key == Keys.Space)
            {
                lock (KeyboardDataQueue)
                {
                    KeyboardDataQueue.Enqueue(new KeyboardEventPacket(KeyboardEvents.KeyUp, key));
                }
                return (new IntPtr(-1));
            }

            // Stays -1 for keys not listed below, so only F1 to F12, Return, Space, plus and minus
            // are queued. The value returned goes back to the hook as well.
            int ReturnVal = -1;

            if (FocusInputMode)
                return (new IntPtr(-1));

            switch (key)
            {
                case Keys.F1:
                    ReturnVal = 0;
                    break;
                case Keys.F2:
                    ReturnVal = 0;
                    break;
                case Keys.F3:
                    ReturnVal = 0;
                    break;
                case Keys.F4:
                    ReturnVal = 0;
                    break;
                case Keys.F5:
                    ReturnVal = 0;
                    break;
                case Keys.F6:
                    ReturnVal = 0;
                    break;
                case Keys.F7:
                    ReturnVal = 0;
                    break;
                case Keys.F8:
                    ReturnVal = 0;
                    break;
                case Keys.F9:
                    ReturnVal = 0;
                    break;
                case Keys.F10:
                    ReturnVal = 0;
                    break;
                case Keys.F11:
                    ReturnVal = 0;
                    break;
                case Keys.F12:
                    ReturnVal = 0;
                    break;
                case Keys.Return:
                    ReturnVal = 0;
                    break;
                case Keys.Space:
                    ReturnVal = 0;
                    break;

                case Keys.Oemplus:
                case Keys.Add:
                    ReturnVal = 0;
                    break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    ReturnVal = 0;
                    break;
            }

            if (ReturnVal == 0)
                lock (KeyboardDataQueue)
                {
                    KeyboardDataQueue.Enqueue(new KeyboardEventPacket(KeyboardEvents.KeyUp, key));
                }

            return (new IntPtr(ReturnVal));
        }

        /// <summary>
        /// Process key up event in main application message loop.
        /// </summary>
        /// <param name="key">Key that was released</param>
        public void DoKeyUpQ(Keys key)
        {
            // Key releases act only while a chart is recording and no text field has input focus.
            if (RecordingAChart && !FocusInputMode)
            {
                switch (key)
                {
                    case Keys.F1:
                        DoF1Key();
                        break;
                    case Keys.F2:
                        DoF2Key();
                        break;
                    case Keys.F3:
                        DoF3Key();
                        break;
                    case Keys.F4:
                        DoF4Key();
                        break;
                    case Keys.F5:
                        DoF5Key();
                        break;
                    case Keys.F6:
                        DoF6Key();
                        break;
                    case Keys.F7:
                        DoF7Key();
                        break;
                    case Keys.F8:
                        DoF8Key();
                        break;
                    case Keys.F9:
                        DoF9Key();
                        break;
                    case Keys.F10:
                        DoF10Key();
                        break;
                    case Keys.F11:
                        DoF11Key();
                        break;
                    case Keys.F12:
                        DoF12Key();
                        break;
                    case Keys.Space:
                        if (AskQuestionInProgress)
                            AskQuestionStop(false);
                        // Releasing Space always clears the held state and re-enables Start/Stop,
                        // even when no question was in progress. Ask Question becomes available
                        // again only while a chart is recording.
                        SpaceBarPressed = false;
                        btnStartStop.Enabled = true;
                        btnAskQuestion.Enabled = RecordingAChart;
                        break;
                    case Keys.Add:
                    case Keys.Oemplus:
                        DoYesResponse();
                        break;
                    case Keys.Subtract:
                    case Keys.OemMinus:
                        DoNoResponse();
                        break;
                }
            }
        }

        /// <summary>
        /// Process sys key down event and place into the input queue if needed.
        /// </summary>
        /// <param name="key">Key pressed</param>
        /// <returns>IntPtr indicating to the calling function whether the key event should be aborted (-1), allowed (0)</returns>

        public IntPtr DoSysKeyDown(Keys key)
        {
            return (new IntPtr(-1));
        }

        /// <summary>
        /// Process sys key down event in the main application message loop.
        /// </summary>
        /// <param name="key">Key pressed</param>
        public void DoSysKeyDownQ(Keys key)
        {
        }

        /// <summary>
        /// Check for sys key up event and process if needed.
        /// </summary>
        /// <param name="key">Key released</param>
        /// <returns>IntPtr indicating to the calling function whether the key event should be aborted (-1), allowed (0)</returns>

        public IntPtr DoSysKeyUp(Keys key)
        {
            return (new IntPtr(-1));
        }

        /// <summary>
        /// Process sys key up event in main application message loop.
        /// </summary>
        /// <param name="key">Key that was released</param>
        public void DoSysKeyUpQ(Keys key)
        {
        }
        #endregion

        #region Trace Options & Color Selection
        /// <summary>
        /// Event handler for right click on annotation button to allow change of trace color/thickness.
        /// </summary>
        public void MovingButtonPanel_IndicatorRightClicked(object sender, EventArgs e)
        {
            // The pen name is matched without regard to case. A pen name not listed leaves Channel
            // as it was, so the form opens on the previous channel.
            switch ((sender as ChartPen).ButtonName.ToUpper())
            {
                case "EDA":
                    TraceOptionsForm.Channel = "EDA";
                    break;
                case "EDA RAW":
                    TraceOptionsForm.Channel = "EDA Raw";
                    break;
                case "RESP1":
                    TraceOptionsForm.Channel = "Resp1";
                    break;
                case "RESP2":
                    TraceOptionsForm.Channel = "Resp2";
                    break;
                case "BP":
                    TraceOptionsForm.Channel = "Cardio";
                    break;
                case "PLE":
                    TraceOptionsForm.Channel = "Ear Raw";
                    break;
                case "PGRAPH":
                case "PGAUGE":
                    TraceOptionsForm.Channel = "PGraph";
                    break;
                case "CM":
                    TraceOptionsForm.Channel = "CM";
                    break;
                case "TEMP":
                    TraceOptionsForm.Channel = "Temp";
                    break;
                case "MMS 1":
                    TraceOptionsForm.Channel = "MMS In 1";
                    break;
                case "MMS 2":
                    TraceOptionsForm.Channel = "MMS In 2";
                    break;
                case "MMS 3":
                    TraceOptionsForm.Channel = "MMS In 3";
                    break;
                case "MMS 4":
                    TraceOptionsForm.Channel = "MMS In 4";
                    break;
                case "MMS 5":
                    TraceOptionsForm.Channel = "MMS In 5";
                    break;
                case "MMS ALL":
                    TraceOptionsForm.Channel = "MMS Combined";
                    break;
                case "AUX 1":
                    TraceOptionsForm.Channel = "Aux 1";
                    break;
                case "AUX 2":
                    TraceOptionsForm.Channel = "Aux 2";
                    break;
                case "SPO2":
                    TraceOptionsForm.Channel = "O2";
                    break;

                case "HRV":
                    TraceOptionsForm.Channel = "PostTestHRV";
                    break;
                case "V. R.":
                    TraceOptionsForm.Channel = "PostTestVMR";
                    break;
                case "RE1":
                    TraceOptionsForm.Channel = "PostTestRE1";
                    break;
                case "RE2":
                    TraceOptionsForm.Channel = "PostTestRE2";
                    break;

                case "PUPIL":
                    TraceOptionsForm.Channel = "Pupil";
                    break;
                case "BLINK":
                    TraceOptionsForm.Channel = "Blink";
                    break;
            }
            // The SpO2 pen reads from the XY trace group and all others from the standard trace
            // group; a name missing from its group is not handled here.
            string s = TraceOptionsForm.Channel;
            // segment below required because of inconsistency in coding practice with regards to case and logic to select chart object channel
            if (s.ToUpper() == "O2")        // SPO2 (Oxygen) pen is the only one which is within the xy channel group.
            {
                TraceOptionsForm.TraceColor = singleChartDialog.Chart.Channels.TraceXY[s].Trace.Color;
                TraceOptionsForm.Thickness = (int)singleChartDialog.Chart.Channels.TraceXY[s].Trace.Thickness;
            }
            else
            {
                TraceOptionsForm.TraceColor = singleChartDialog.Chart.Channels.Trace[s].Trace.Color;
                TraceOptionsForm.Thickness = (int)singleChartDialog.Chart.Channels.Trace[s].Trace.Thickness;
            }

            TraceOptionsForm.Visible = true;
        }

        /// <summary>
        /// Maps a pen button name to its chart channel and returns that trace's thickness,
        /// truncated to int. Post-test pens (HRV, V. R., RE1, RE2) always return 0.
        /// </summary>
        public int TraceThicknessFromPenName(string PenName)
        {
            string sChannel = "";

            switch (PenName.ToUpper())
            {
                case "EDA":
                    sChannel = "EDA";
                    break;
                case "EDA RAW":
                    sChannel = "EDA Raw";
                    break;
                case "RESP1":
                    sChannel = "Resp1";
                    break;
                case "RESP2":
                    sChannel = "Resp2";
                    break;
                case "BP":
                    sChannel = "Cardio";
                    break;
                case "PLE":
                    sChannel = "Ear Raw";
                    break;
                case "PGRAPH":
                case "PGAUGE":
                    sChannel = "PGraph";
                    break;
                case "CM":
                    sChannel = "CM";
                    break;
                case "TEMP":
                    sChannel = "Temp";
                    break;
                case "MMS 1":
                    sChannel = "MMS In 1";
                    break;
                case "MMS 2":
                    sChannel = "MMS In 2";
                    break;
                case "MMS 3":
                    sChannel = "MMS In 3";
                    break;
                case "MMS 4":
                    sChannel = "MMS In 4";
                    break;
                case "MMS 5":
                    sChannel = "MMS In 5";
                    break;
                case "MMS ALL":
                    sChannel = "MMS Combined";
                    break;
                case "AUX 1":
                    sChannel = "Aux 1";
                    break;
                case "AUX 2":
                    sChannel = "Aux 2";
                    break;
                case "SPO2":
                    sChannel = "O2";
                    break;
                case "PUPIL":
                    sChannel = "Pupil";
                    break;
                case "BLINK":
                    sChannel = "Blink";
                    break;

                case "HRV":
                    return(0);
                case "V. R.":
                    return (0);
                case "RE1":
                    return (0);
                case "RE2":
                    return (0);
            }

            // A pen name not listed leaves sChannel empty, and that empty name is then looked up
            // in the standard trace group.
            if (sChannel.ToUpper() == "O2")        // SPO2 (Oxygen) pen is the only one which is within the xy channel group.
            {
                return ((int)singleChartDialog.Chart.Channels.TraceXY[sChannel].Trace.Thickness);
            }
            else
            {
                return ((int)singleChartDialog.Chart.Channels.Trace[sChannel].Trace.Thickness);
            }
        }

        /// <summary>
        /// Writes one block of Name=Value lines per pen, with a blank line after each block, in the
        /// order of the panel's controls. Every control in the panel must be a ChartPen, since the
        /// cast result is used without a null check.
        /// </summary>
        public string ReadPenConfiguration()
        {
            StringBuilder sr = new StringBuilder();

            foreach (Control ctrl in MovingButtonPanel.Controls)
            {
                ChartPen cp = ctrl as ChartPen;

                sr.AppendLine("PenName=" + cp.ButtonName );
                sr.AppendLine("PenPosition=" + cp.PercentPosition.ToString() );

                if (cp.Visible == true)
                    sr.AppendLine("PenVisible=" + "YES");
                else
                    sr.AppendLine("PenVisible=" + "NO");

                sr.AppendLine("PenThickness=" + TraceThicknessFromPenName(cp.ButtonName).ToString() );
                sr.AppendLine("PenColor=" + ColorToString(cp.Color));

                // The value is written with four decimal places, in the current culture's format.
                sr.AppendLine("PenValue=" + cp.Value.ToString("F4"));

                sr.AppendLine();
            }

            return (sr.ToString());
        }

        /// <summary>
        /// Writes the colour as "A,R,G,B" in decimal. Example: opaque red gives "255,255,0,0".
        /// </summary>
        public string ColorToString(Color c)
        {
            StringBuilder sr = new StringBuilder();

            sr.Append(c.A.ToString() + ",");
            sr.Append(c.R.ToString() + ",");
            sr.Append(c.G.ToString() + ",");
            sr.Append(c.B.ToString());

            return (sr.ToString());
        }

        /// <summary>
        /// Event handler for trace options form to set trace thickness for selected channel.
        /// </summary>
        public void TraceOptionsForm_TraceThicknessChanged(object sender, EventArgs e)
        {
            string s = TraceOptionsForm.Channel;
            // segment below required because of inconsistency in coding practice with regards to case and logic to select chart object channel
            if (s.ToUpper() == "O2")        // SPO2 (Oxygen) pen is the only one which is within the xy channel group.
            {
                singleChartDialog.Chart.Channels.TraceXY[s].Trace.Thickness = TraceOptionsForm.Thickness;
            }
            else
            {
                singleChartDialog.Chart.Channels.Trace[s].Trace.Thickness = TraceOptionsForm.Thickness;
            }
        }

        /// <summary>
        /// Event handler for trace options form to set trace color for selected channel.
        /// </summary>
        public void TraceOptionsForm_TraceColorChanged(object sender, EventArgs e)
        {
            string s = TraceOptionsForm.Channel;
            // segment below required because of inconsistency in coding practice with regards to case and logic to select chart object channel
            if (s.ToUpper() == "O2")        // SPO2 (Oxygen) pen is the only one which is within the xy channel group.
            {
                singleChartDialog.Chart.Channels.TraceXY[s].Trace.Color = TraceOptionsForm.TraceColor;
            }
            else
            {
                singleChartDialog.Chart.Channels.Trace[s].Trace.Color = TraceOptionsForm.TraceColor;
            }

            // The pen buttons are updated after the trace colour changes, so they show the same
            // colour as the chart.
            SyncButtonColorsToChartTraces();
        }

        /// <summary>
        /// Event handler for trace options form to undo changes made and set original trace color/thickness for selected channel.
        /// </summary>
        public void TraceOptionsForm_TraceChangesCancelled(object sender, EventArgs e)
        {
            string s = TraceOptionsForm.Channel;
            // segment below required because of inconsistency in coding practice with regards to case and logic to select chart object channel
            if (s.ToUpper() == "O2")        // SPO2 (Oxygen) pen is the only one which is within the xy channel group.
            {
                // Both colour and thickness return to the values saved when the form opened; the
                // buttons are synced before the form is hidden.
                singleChartDialog.Chart.Channels.TraceXY[s].Trace.Color = TraceOptionsForm.OriginalColor;
                singleChartDialog.Chart.Channels.TraceXY[s].Trace.Thickness = TraceOptionsForm.OriginalThickness;
            }
            else
            {
                singleChartDialog.Chart.Channels.Trace[s].Trace.Color = TraceOptionsForm.OriginalColor;
                singleChartDialog.Chart.Channels.Trace[s].Trace.Thickness = TraceOptionsForm.OriginalThickness;
            }

            SyncButtonColorsToChartTraces();
            TraceOptionsForm.Visible = false;
        }

        /// <summary>
        /// Event handler for trace options form to make the changes made to color/thickness long-term and save program options file.
        /// </summary>
        public void TraceOptionsForm_TraceChangesPermanent(object sender, EventArgs e)
        {
            // Makes the changes permanent only by saving program options; the trace itself was
            // already changed by the live handlers.
            TraceOptionsForm.Visible = false;
            FinalSaveProgramOptions();
        }

        #endregion


        /// <summary>
        /// Simulation is used only when neither Paragon nor Datapac hardware is connected.
        /// </summary>
        public void TestForPrimaryInputHardware()
        {
            if (!ParagonConnected && !DatapacConnected)
                SimulationConnected = true;
            else
                SimulationConnected = false;
        }


        /// <summary>
        /// Turn off/on all inactive controls on main form based on recording vs. configure mode.
        /// </summary>
        /// <param name="Yes">true, enable all controls that should be during recording; false, enable all controls that should not be enabled during recording</param>

        public void SetUIToRecordMode(bool Yes)
        {
            // Exit stays available in both modes.
            exitToolStripMenuItem1.Enabled = true;

            if (Yes)
            {
                btnConnect.Enabled = false;

                btnF1.Enabled = true;
                btnF2.Enabled = true;
                btnF3.Enabled = true;
                btnF4.Enabled = true;
                btnF5.Enabled = true;
                btnF6.Enabled = true;
                btnF7.Enabled = true;
                btnF8.Enabled = true;
                btnF9.Enabled = true;
                btnF10.Enabled = true;
                btnF11.Enabled = true;
                btnF12.Enabled = true;

                tsbAddNote.Enabled = true;
                addNoteToolStripMenuItem1.Enabled = true;  // popup menu

                btnEditQuestions.Enabled = false;
                cbQuestionSet.Enabled = false;
                cbSequence.Enabled = false;

                tsbAddExam.Enabled = false;
                tsbPrintLast.Enabled = false;
                tsbViewSession.Enabled = false;

                btnConnect.Enabled = false;
                btnInsertCustomAnnotation.Enabled = true;
                cbCustomAnnotation.Enabled = true;
                btnYESResponse.Enabled = true;
                btnNOResponse.Enabled = true;
                btnAskQuestion.Enabled = true;

                meterEDAKOhms.Enabled = true;
                meterBP.Enabled = true;
                meterBPM.Enabled = true;
                meterTEMP.Enabled = true;
                meterO2.Enabled = true;
            }
            else
            {
                btnConnect.Enabled = true;


                btnF1.Enabled = false;
                btnF2.Enabled = false;
                btnF3.Enabled = false;
                btnF4.Enabled = false;
                btnF5.Enabled = false;
                btnF6.Enabled = false;
                btnF7.Enabled = false;
                btnF8.Enabled = false;
                btnF9.Enabled = false;
                btnF10.Enabled = false;
                btnF11.Enabled = false;
                btnF12.Enabled = false;

                tsbAddNote.Enabled = false;
                addNoteToolStripMenuItem1.Enabled = false;  // popup menu

                btnEditQuestions.Enabled = true;
                cbQuestionSet.Enabled = true;
                cbSequence.Enabled = true;

                tsbAddExam.Enabled = true;
                tsbPrintLast.Enabled = true;
                tsbViewSession.Enabled = true;

                btnConnect.Enabled = true;
                btnInsertCustomAnnotation.Enabled = false;
                cbCustomAnnotation.Enabled = false;
                btnYESResponse.Enabled = false;
                btnNOResponse.Enabled = false;
                btnAskQuestion.Enabled = false;

                meterEDAKOhms.Enabled = false;
                meterBP.Enabled = false;
                meterBPM.Enabled = false;
                meterTEMP.Enabled = false;
                meterO2.Enabled = false;
            }
        }


        public void FindExamAndChartNumberOnStartup()   // uses exam and chart files.
        {
            // Exam number is taken as one below the next free number, so it names the exam last
            // written; at 1 it stays 1 because no earlier exam can exist.
            ExamNumber = GetNextAvailableExamNumber();

            if (ExamNumber > 1)
                ExamNumber--;

            ChartNumber = 1;

            string cFile = "";
            // Counts upward from chart 1 until a chart file is missing, so ChartNumber ends on the
            // first free chart of this exam. A gap in the numbering stops the scan early, and
            // later charts beyond the gap are not seen.
            while (true)
            {
                cFile = GetCurrentChartFileName();

                if (!File.Exists(cFile))
                    break;

                ChartNumber++;
            }

            // The step back to the last existing chart is temporary: its file name is captured,
            // then ChartNumber is restored to the free slot. Example: charts 1 to 3 exist, the
            // scan stops at 4, the name for 3 is read, and ChartNumber returns to 4.
            bool BackOffOneChart = false;
            if (ChartNumber > 1)
            {
                BackOffOneChart = true;
                ChartNumber--;
            }

            cFile = GetCurrentChartFileName();

            if (BackOffOneChart)
                ChartNumber++;

            // A file with an "X" appended to the chart name is preferred over the plain name when
            // both exist.
            if (File.Exists(cFile + "X"))
                cFile = cFile + "X";

            if (File.Exists(cFile))
            {
                string ptLastName, ptFirstName;
                int ptAge, ptGender;
                string ReportGroup, Notes, testLocation, testDate, testTime, examFile, otherInfo1, otherInfo2;

                singleChartDialog.GetChartVitalStatistics(cFile, out ptLastName, out ptFirstName, out ptAge, out ptGender, out ReportGroup, out Notes, out testLocation, out testDate, out testTime, out examFile, out otherInfo1, out otherInfo2);

                // The exam name stored in the chart is compared case-blind and without its ".EXAM"
                // extension. For example " Pre.exam" becomes "PRE", matching a question set listed
                // as "Pre".
                examFile = examFile.ToUpper().Trim();
                if (examFile.EndsWith(".EXAM"))
                    examFile = examFile.Substring(0, (examFile.Length - 5));

                string sNextExamName = "";

                // Selecting the first set here is the default; FindAndSetExamCombo may replace it
                // below, but only when ExamFileCmd is "ADDCHART".
                if (cbQuestionSet.Items.Count > 0)
                    cbQuestionSet.SelectedIndex = 0;

                if (ExamFileCmd == "ADDCHART")
                    sNextExamName = FindAndSetExamCombo(examFile);   // If not in session ChartRecorder query examFile

                // When the last chart's exam cannot be matched to a question set, or no lookup was
                // made, a new exam is started at chart 1 rather than appending to the old one.
                // Outside "ADDCHART" sNextExamName stays empty, so this branch always runs.
                if (sNextExamName == "" || sNextExamName.ToUpper() != examFile.ToUpper())
                {
                    ExamNumber++;
                    ChartNumber = 1;
                }

                if (cbSequence.Items.Count > 0)
                {
                    int sequenceCount = cbSequence.Items.Count;
                    // Sequences repeat in order across charts. Example: with 3 sequences, chart 4
                    // gives (4 - 1) % 3 = 0, the first sequence again. ChartNumber is at least 1
                    // here, so the index is never negative.
                    int sequenceIndex = (ChartNumber - 1) % sequenceCount;
                    cbSequence.SelectedIndex = sequenceIndex;
                }

                // Covers a selection that was not accepted by the combo box, so a non-empty
                // sequence list always ends with an item selected.
                if (cbSequence.Items.Count > 0 && cbSequence.SelectedIndex < 0)
                    cbSequence.SelectedIndex = 0;
            }
        }

        public void FindLastUsedExamAndChartNumber()   // uses exam and chart files.
        {
            // Same scan as FindExamAndChartNumberOnStartup, except the question set is always
            // looked up from the last chart's exam name, whatever ExamFileCmd holds.
            ExamNumber = GetNextAvailableExamNumber();

            if (ExamNumber > 1)
                ExamNumber--;

            ChartNumber = 1;

            string cFile = "";
            while (true)
            {
                cFile = GetCurrentChartFileName();

                if (!File.Exists(cFile))
                    break;

                ChartNumber++;
            }

            bool BackOffOneChart = false;
            if (ChartNumber > 1)
            {
                BackOffOneChart = true;
                ChartNumber--;
            }

            cFile = GetCurrentChartFileName();

            if (BackOffOneChart)
                ChartNumber++;

            if (File.Exists(cFile + "X"))
                cFile = cFile + "X";

            if (File.Exists(cFile))
            {
                string ptLastName, ptFirstName;
                int ptAge, ptGender;
                string ReportGroup, Notes, testLocation, testDate, testTime, examFile, otherInfo1, otherInfo2;

                singleChartDialog.GetChartVitalStatistics(cFile, out ptLastName, out ptFirstName, out ptAge, out ptGender, out ReportGroup, out Notes, out testLocation, out testDate, out testTime, out examFile, out otherInfo1, out otherInfo2);

                examFile = examFile.ToUpper().Trim();
                if (examFile.EndsWith(".EXAM"))
                    examFile = examFile.Substring(0, (examFile.Length - 5));

                // The combo is set to the matching set, or to the first set when there is no
                // match, and the returned name decides below whether a new exam starts.
                string sNextExamName = FindAndSetExamCombo(examFile);

                if (sNextExamName == "" || sNextExamName.ToUpper() != examFile.ToUpper())
                {
                    ExamNumber++;
                    ChartNumber = 1;
                }

                if (cbSequence.Items.Count > 0)
                {
                    int sequenceCount = cbSequence.Items.Count;
                    int sequenceIndex = (ChartNumber - 1) % sequenceCount;
                    cbSequence.SelectedIndex = sequenceIndex;
                }

                if (cbSequence.Items.Count > 0 && cbSequence.SelectedIndex < 0)
                    cbSequence.SelectedIndex = 0;
            }
        }

        public string GetLastExamFileUsed()
        {
            // Runs the same exam and chart scan as the methods above, so it also overwrites
            // ExamNumber and ChartNumber as a side effect.
            ExamNumber = GetNextAvailableExamNumber();

            if (ExamNumber > 1)
                ExamNumber--;

            ChartNumber = 1;
            string cFile = "";

            while (true)
            {
                cFile = GetCurrentChartFileName();

                if (!File.Exists(cFile))
                    break;

                ChartNumber++;
            }

            // Here the step back is not undone until a chart is found; when no chart file exists,
            // ChartNumber is left at 1.
            if (ChartNumber > 1)    //If CurrentChart was not located proceed to locate
                ChartNumber--;

            cFile = GetCurrentChartFileName();

            if (File.Exists(cFile + "X"))
                cFile = cFile + "X";

            if (File.Exists(cFile))
            {
                string ptLastName, ptFirstName;
                int ptAge, ptGender;
                string ReportGroup, Notes, testLocation, testDate, testTime, examFile, otherInfo1, otherInfo2;

                singleChartDialog.GetChartVitalStatistics(cFile, out ptLastName, out ptFirstName, out ptAge, out ptGender, out ReportGroup, out Notes, out testLocation, out testDate, out testTime, out examFile, out otherInfo1, out otherInfo2);

                examFile = examFile.ToUpper().Trim();
                if (examFile.EndsWith(".EXAM"))
                    examFile = examFile.Substring(0, (examFile.Length - 5));

                // After a chart is read, ChartNumber points at the next free chart slot. When the
                // exam has no charts, ChartNumber stays 1 and an empty string is returned.
                ChartNumber += 1;   //Increment to make preferable the chart which may soon be recorded
                return (examFile);
            }
            return ("");                //Return if not opened properly.
        }

        /// <summary>
        /// Search question set combobox for named set and when founds set to current selected item; if not fond, select first Q set item.
        /// </summary>
        /// <param name="sName">Name of question set to select (exactly) or to default to first one (if not found).</param>
        /// <returns>string; Question set name</returns>
        public string FindAndSetExamCombo(string sName)     {
            // The match is case-blind and ignores spaces around combo items, but sName itself is
            // not trimmed, so callers pass an already trimmed name. The name is returned as the
            // caller gave it, not as the combo item spells it.
            for (int i = 0; i < cbQuestionSet.Items.Count; i++)
            {
                if (cbQuestionSet.Items[i].ToString().ToUpper().Trim() == sName.ToUpper())
                {
                    cbQuestionSet.SelectedIndex = i;
                    return (sName);
                }
            }

            // return result into 'next chart' variables.
            if (cbQuestionSet.Items.Count > 0)
            {
                cbQuestionSet.SelectedIndex = 0;
                return (cbQuestionSet.Items[0].ToString());     // return the name of the examfile name as a string
            }
            else
                return "";      // signal that no exam files exist.
        }


        /// <summary>
        /// Read list of exam files from session preference file and load into combo box.
        /// </summary>
        /// <param name="sessionPath">Operating session folder; full path.</param>
        public void LoadExamFileList(string sessionPath)
        {
            // The list is emptied first, so a missing ExamOrder.dat leaves no question sets and
            // ExamFile is left unchanged.
            cbQuestionSet.Items.Clear();

            if (!File.Exists(sessionPath + "\\QuestionSets\\ExamOrder.dat"))
                return;

            CTextFileRead sr;
            sr = new CTextFileRead(sessionPath + "\\QuestionSets\\ExamOrder.dat");

            string s = sr.ReadAllText();

            // Accepts both CRLF and LF line endings. Blank or whitespace-only lines are skipped
            // for the combo box.
            string[] s1 = s.Replace("\r", "").Split('\n');

            foreach (string s2 in s1)
            {
                if (s2.Trim().Length > 0)
                {
                    cbQuestionSet.Items.Add(s2.Trim());
                }
            }

            // Split always returns at least one element, so this test is always true. The default
            // exam comes from the first raw line, which is not trimmed and may be blank, unlike
            // the combo items.
            if (s1.Length > 0)
            {
                if (ExamFile.Length == 0)
                    ExamFile = s1[0] + ".exam";
            }

            // The file is closed only on this path; the return above it exits before the reader is
            // opened.
            sr.Close();

            if (ExamFile.Length == 0)
            {
                MessageBox.Show("This should never happen.  No exam file was specified, nor could it be determined from input data.", "ERROR");
                return;
            }

            if (cbQuestionSet.Items.Count > 0)
                cbQuestionSet.SelectedIndex = 0;
        }


    }
}
