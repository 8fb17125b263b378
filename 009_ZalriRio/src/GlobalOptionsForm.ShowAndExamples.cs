/*
 * Hosts the global options dialog and keeps its controls in step with the Settings values. Speech
 * options are read from and written to Settings through the voice, speed and enable controls. Two
 * preview charts are loaded from the embedded example data the first time the form is shown, then
 * shaped by the shared trace helpers. Showing or hiding the form raises GotFocus or LostFocus and
 * restarts a one-shot timer. Apply, Cancel and the close box only hide the form, so the same
 * instance is reused.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation;
using Microsoft.Win32;
using System.Diagnostics;
using System.IO;
using System.Speech.Synthesis;
using ZalriRio.Properties;

namespace ZalriRio
{
    public partial class GlobalOptionsForm : Form
    {
        /// <summary>
        /// Raised from OnVisibleChanged each time the form becomes visible; LostFocus is raised
        /// each time it is hidden, whether by Apply, Cancel or the close box.
        /// </summary>
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        /// <summary>
        /// Raised only by Apply, after the form values have been copied out and before the form is
        /// hidden.
        /// </summary>
        public event EventHandler ApplySettings;

        public GlobalOptionsForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A synthesizer is created only to list the installed voices, and is disposed at the end.
        /// Each voice appears by its description, and the saved voice is matched by exact string
        /// comparison. TrackBar throws ArgumentOutOfRangeException if TTSSpeechSpeed is outside
        /// tbSpeed's Minimum..Maximum.
        /// </summary>
        public void ReadSpeechConfigurationValues()
        {
            // speech
            SpeechSynthesizer synth = new SpeechSynthesizer();
            synth.SetOutputToDefaultAudioDevice();
            var voices = synth.GetInstalledVoices();
            cbVoiceSelect.Items.Clear();
            foreach (InstalledVoice iv in voices)
            {
                cbVoiceSelect.Items.Add(iv.VoiceInfo.Description);
            }
            if (voices.Count > 0)
            {
                cbVoiceSelect.SelectedIndex = 0;
            }

            tbSpeed.Value = Settings.TTSSpeechSpeed;
            cbEnableReadingText.Checked = Settings.TTSSpeechEnabled;
            string vname = Settings.TTSSpeechVoice;
            // Resets to the first voice before searching, so a saved voice name that is no longer
            // installed leaves the first entry selected. With no voices installed nothing is
            // selected.
            if (cbVoiceSelect.Items.Count > 0) cbVoiceSelect.SelectedIndex = 0;
            for (int i = 0; i < cbVoiceSelect.Items.Count; i++)
            {
                // Matching works because WriteSpeechConfigurationValues stores this same
                // description text.
                if ((string)cbVoiceSelect.Items[i] == vname)
                {
                    cbVoiceSelect.SelectedIndex = i;
                    break;
                }
            }

            synth.Dispose();
        }

        /// <summary>
        /// Mirrors ReadSpeechConfigurationValues, storing the speed, the enabled flag and the
        /// selected voice description.
        /// </summary>
        public void WriteSpeechConfigurationValues()
        {            
            Settings.TTSSpeechSpeed = tbSpeed.Value;
            Settings.TTSSpeechEnabled = cbEnableReadingText.Checked;
            // With no voice selected (SelectedIndex -1) the stored voice is kept.
            if (cbVoiceSelect.SelectedIndex >= 0)
                Settings.TTSSpeechVoice = (string)cbVoiceSelect.Items[cbVoiceSelect.SelectedIndex];
        }

        public void ShowMeasurementOptions()
        {
            // These Show methods only switch the tab page and do not display the form. Each index
            // is the page's position in tcMain, so reordering the pages changes what they select.
            tcMain.SelectedIndex = 7;
        }

        public void SetFocus()
        {
            btnApply.Focus();
        }

        public void ShowChartRecorderOptions()
        {
            tcMain.SelectedIndex = 1;
        }

        public void ShowChartViewerOptions()
        {
            tcMain.SelectedIndex = 2;
        }

        public void ShowChartStackerOptions()
        {
            tcMain.SelectedIndex = 3;
        }

        /// <summary>
        /// Values are copied out before ApplySettings is raised, so its handlers already see the
        /// new settings. Hiding the form afterwards raises LostFocus.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            CopyOutFromFormVariablesToSettings();
            if (ApplySettings != null)
            {
                ApplySettings(this, new EventArgs());
            }
            Visible = false;
        }

        /// <summary>
        /// Nothing is copied to Settings; the form is only hidden.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Visible = false;
        }

        /// <summary>
        /// Calling Stop and then Start restarts the timer's full interval even if it was already
        /// running, so every show starts a fresh countdown.
        /// </summary>
        void OnVisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                if (GotFocus != null)
                {
                    GotFocus(this, new EventArgs());
                }
                visibleOneShot.Stop();
                visibleOneShot.Start();
                visibleOneShot.Enabled = true;
            }
            else
            {
                if (LostFocus != null)
                {
                    LostFocus(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// WinForms raises Shown only the first time the form is displayed, so both previews are
        /// loaded once per form instance.
        /// </summary>
        private void OnFormShown(object sender, EventArgs e)
        {
            LoadChartExample();
            LoadChartPrintExample();            
        }

        /// <summary>
        /// LoadChartLTCFile reads from a path, so the embedded ExampleData is written to a temp
        /// file, loaded and deleted. The out values are discarded. Every step up to
        /// RestoreCurrentCulture runs under the preferred culture.
        /// </summary>
        public void LoadChartExample()
        {
            Common.CLocale cl = new Common.CLocale();
            cl.SetPreferredCulture();
            string temppath = System.IO.Path.GetTempFileName();

            // write it out to a file
            string s = System.Text.Encoding.UTF8.GetString(ZalriRio.Properties.Resources.ExampleData);
            System.IO.File.WriteAllText(temppath, s);

            // load the temp file
            string sessionTime, sessionFilepath;
            int minutes, seconds;
            string suser, sstudy, ssession, stime, sdate, scpuname, sgroup, scondition;
            singleChartDialog1.LoadChartLTCFile(temppath, out sessionTime, out sessionFilepath, out minutes, out seconds,
                out suser, out sstudy, out ssession, out stime, out sdate, out scpuname, out sgroup, out scondition);

            // load the chart
            System.IO.File.Delete(temppath);
            // These values match LoadChartPrintExample, so both previews show the same view.
            singleChartDialog1.AssignVisualOptionsFonts();
            singleChartDialog1.SetChartTimeScale(10);
            singleChartDialog1.Chart.XAxes[0].Min = -10;
            singleChartDialog1.Chart.Enabled = false; // no changes to chart, it is non-responsive ("trained" on how to use the chart Options)

            // Sensitivity runs before centering because CenterTrace reads YAxis.Span. Reversing
            // the order would centre each trace against the old span. Example: EDA at 30 gives a
            // span of 333.3, and centering at 60 then uses 200.
            AdjustTraceSensitivity(singleChartDialog1, "EDA", 30, 100);
            AdjustTraceSensitivity(singleChartDialog1, "Resp1", .8, 100);
            AdjustTraceSensitivity(singleChartDialog1, "Resp2", .8, 100);
            AdjustTraceSensitivity(singleChartDialog1, "Cardio", 9, 100);
            CenterTrace(singleChartDialog1, "EDA", 60);
            CenterTrace(singleChartDialog1, "Resp1", 90);
            CenterTrace(singleChartDialog1, "Resp2", 70);
            CenterTrace(singleChartDialog1, "Cardio", 25);
            SetTraceThickness(singleChartDialog1, "EDA", 1);
            SetTraceThickness(singleChartDialog1, "Resp1", 1);
            SetTraceThickness(singleChartDialog1, "Resp2", 1);
            SetTraceThickness(singleChartDialog1, "Cardio", 1);
            singleChartDialog1.SetQuestionLabelRotation(Settings.CvoRotateQuestionLabelsHorizontal);
            singleChartDialog1.SetSessionDetailsBeforeBeginChartMarker(Settings.CvoSessionDetailsBeforeBeginChart);
            singleChartDialog1.SetYESNOMarkerLinesThick(Settings.CvoThickLinesForYESNOResponses);

            cl.RestoreCurrentCulture();
        }

        /// <summary>
        /// Sets the on-screen preview to the Settings colours. The print preview turns all black
        /// when MonochromePrint is true. The loaders do not set colours, so this is a separate
        /// step.
        /// </summary>
        public void UpdateTraceColors()
        {
            // updated chart
            singleChartDialog1.Chart.Channels["EDA"].Color = Settings.TraceColorEDA;
            singleChartDialog1.Chart.Channels["Resp1"].Color = Settings.TraceColorResp1;
            singleChartDialog1.Chart.Channels["Resp2"].Color = Settings.TraceColorResp2;
            singleChartDialog1.Chart.Channels["Cardio"].Color = Settings.TraceColorCardio;

            // print ex chart
            if (MonochromePrint)
            {
                singleChartDialog2.Chart.Channels["EDA"].Color = Color.Black;
                singleChartDialog2.Chart.Channels["Resp1"].Color = Color.Black;
                singleChartDialog2.Chart.Channels["Resp2"].Color = Color.Black;
                singleChartDialog2.Chart.Channels["Cardio"].Color = Color.Black;
            }
            else
            {
                singleChartDialog2.Chart.Channels["EDA"].Color = Settings.TraceColorEDA;
                singleChartDialog2.Chart.Channels["Resp1"].Color = Settings.TraceColorResp1;
                singleChartDialog2.Chart.Channels["Resp2"].Color = Settings.TraceColorResp2;
                singleChartDialog2.Chart.Channels["Cardio"].Color = Settings.TraceColorCardio;
            }
        }

        /// <summary>
        /// Same steps as LoadChartExample, with singleChartDialog2 as the target. The two previews
        /// stay identical only while both methods are edited together.
        /// </summary>
        public void LoadChartPrintExample()
        {
            Common.CLocale cl = new Common.CLocale();
            cl.SetPreferredCulture();
            string temppath = System.IO.Path.GetTempFileName();

            // write it out to a file
            string s = System.Text.Encoding.UTF8.GetString(ZalriRio.Properties.Resources.ExampleData);
            System.IO.File.WriteAllText(temppath, s);

            string sessionTime, sessionFilepath;
            int minutes, seconds;
            string suser, sstudy, ssession, stime, sdate, scpuname, sgroup, scondition;
            singleChartDialog2.LoadChartLTCFile(temppath, out sessionTime, out sessionFilepath, out minutes, out seconds,
                out suser, out sstudy, out ssession, out stime, out sdate, out scpuname, out sgroup, out scondition);

            // load the chart
            System.IO.File.Delete(temppath);
            singleChartDialog2.AssignVisualOptionsFonts();
            singleChartDialog2.SetChartTimeScale(10);
            singleChartDialog2.Chart.XAxes[0].Min = -10;
            singleChartDialog2.Chart.Enabled = false; // no changes to chart, it is non-responsive ("trained" on how to use the chart Options)

            AdjustTraceSensitivity(singleChartDialog2, "EDA", 30, 100);
            AdjustTraceSensitivity(singleChartDialog2, "Resp1", .8, 100);
            AdjustTraceSensitivity(singleChartDialog2, "Resp2", .8, 100);
            AdjustTraceSensitivity(singleChartDialog2, "Cardio", 9, 100);
            CenterTrace(singleChartDialog2, "EDA", 60);
            CenterTrace(singleChartDialog2, "Resp1", 90);
            CenterTrace(singleChartDialog2, "Resp2", 70);
            CenterTrace(singleChartDialog2, "Cardio", 25);
            SetTraceThickness(singleChartDialog2, "EDA", 1);
            SetTraceThickness(singleChartDialog2, "Resp1", 1);
            SetTraceThickness(singleChartDialog2, "Resp2", 1);
            SetTraceThickness(singleChartDialog2, "Cardio", 1);
            singleChartDialog2.SetQuestionLabelRotation(Settings.CvoRotateQuestionLabelsHorizontal);
            singleChartDialog2.SetSessionDetailsBeforeBeginChartMarker(Settings.CvoSessionDetailsBeforeBeginChart);
            singleChartDialog2.SetYESNOMarkerLinesThick(Settings.CvoThickLinesForYESNOResponses);

            cl.RestoreCurrentCulture();
        }

        /// <summary>
        /// Position is a percentage of the axis span measured up from the axis minimum. The axis
        /// minimum is set so the midpoint of the channel's YMin..YMax lands there. Example:
        /// Position 60 with span 333.3 gives fpos 200. With YMin 0 and YMax 10 the midpoint is 5,
        /// so Min becomes 5 - 200 = -195, placing the midpoint 60% up the axis.
        /// </summary>
        public void CenterTrace(SingleChartDialog scd, string ChannelName, int Position)
        {
            double HeightPixels = scd.Chart.Height;
            double axisSpan = scd.Chart.YAxes[0].ScaleDisplay.PixelsSpan; // pixels!

            double fpos = (double)Position / 100.0;
            fpos = fpos * scd.Chart.Channels[ChannelName].YAxis.Span;
            double keep_pix = scd.Chart.Channels[ChannelName].YMin;
            double max = scd.Chart.Channels[ChannelName].YMax;
            double mov_pix = (max - keep_pix) / 2 + keep_pix - fpos;
            scd.Chart.Channels[ChannelName].YAxis.Min = mov_pix;
        }

        public void AdjustTraceSensitivity(SingleChartDialog scd, string ChannelName, double ButtonValue, double DefaultSpan)
        {
            // The axis is found through the channel's YAxisName, so channels sharing an axis share
            // its span.
            string axisName = scd.Chart.Channels[ChannelName].YAxisName;
            // ButtonValue is a percentage of DefaultSpan, so a larger value gives a narrower span
            // and a taller trace. Example: DefaultSpan 100 and ButtonValue 30 give 100 / 0.3 =
            // 333.3, while 0.8 gives 12500. A ButtonValue of zero gives DefaultSpan.
            double span = DefaultSpan / (ButtonValue / 100);
            if (double.IsInfinity(span))
                span = DefaultSpan;
            scd.Chart.YAxes[axisName].Span = span;
            // The read-back catches a negative ButtonValue, which gives a negative span. That case
            // also falls back to DefaultSpan.
            if (scd.Chart.YAxes[axisName].Span <= 0)
            {
                scd.Chart.YAxes[axisName].Span = DefaultSpan;
            }
        }

        /// <summary>
        /// Sets the line width of the named channel's trace. The loaders pass 1 for all four
        /// channels.
        /// </summary>
        public void SetTraceThickness(SingleChartDialog scd, string ChannelName, int Value)
        {
            scd.Chart.Channels.Trace[ChannelName].Trace.Thickness = Value;
        }

        /// <summary>
        /// A user close is cancelled and turned into a hide, so the instance survives for reuse.
        /// Other close reasons, such as application exit, are not cancelled, and the form is hidden
        /// either way.
        /// </summary>
        void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
            }
            Visible = false;
        }

        /// <summary>
        /// Each of the eight combos gets the same CgoQuestionTypes list. Clearing drops any current
        /// selection, so selections must be set after this call. A null list makes AddRange throw
        /// ArgumentNullException.
        /// </summary>
        public void PopulateQTypeNameCombos()
        {
            string[] qt = Settings.CgoQuestionTypes;
            cbQType2Name.Items.Clear();
            cbQType3Name.Items.Clear();
            cbQType4Name.Items.Clear();
            cbQType5Name.Items.Clear();
            cbQType6Name.Items.Clear();
            cbQType9Name.Items.Clear();
            cbQType10Name.Items.Clear();
            cbQType11Name.Items.Clear();

            cbQType2Name.Items.AddRange(qt);
            cbQType3Name.Items.AddRange(qt);
            cbQType4Name.Items.AddRange(qt);
            cbQType5Name.Items.AddRange(qt);
            cbQType6Name.Items.AddRange(qt);
            cbQType9Name.Items.AddRange(qt);
            cbQType10Name.Items.AddRange(qt);
            cbQType11Name.Items.AddRange(qt);
        }

        /// <summary>
        /// Maps stored rates 0 to 6 to their radio buttons. A rate of 7 or any other value selects
        /// rbUpdateRateMax. Example: 9 selects Max, and GetChartUpdateRateControls then returns 7,
        /// so out-of-range values become 7 after a round trip.
        /// </summary>
        public void SetChartUpdateRateControls(int rate)
        {
            switch (rate)
            {
                case 0:
                    {
                        rbUpdateRate2sec.Checked = true;
                        break;
                    }
                case 1:
                    {
                        rbUpdateRate1sec.Checked = true;
                        break;
                    }
                case 2:
                    {
                        rbUpdateRateHalfSec.Checked = true;
                        break;
                    }
                case 3:
                    {
                        rbUpdateRateQuarterSec.Checked = true;
                        break;
                    }
                case 4:
                    {
                        rbUpdateRateEighthSec.Checked = true;
                        break;
                    }
                case 5:
                    {
                        rbUpdateRateSixteenthSec.Checked = true;
                        break;
                    }
                case 6:
                    {
                        rbUpdateRateThirtySec.Checked = true;
                        break;
                    }
                case 7:
                default:
                    {
                        rbUpdateRateMax.Checked = true;
                        break;
                    }
            }
        }

        /// <summary>
        /// Inverse of SetChartUpdateRateControls. Buttons are tested in order and the first checked
        /// one wins. If none is checked, the method returns 7.
        /// </summary>
        public int GetChartUpdateRateControls()
        {
            if (rbUpdateRate2sec.Checked) return 0;
            if (rbUpdateRate1sec.Checked) return 1;
            if (rbUpdateRateHalfSec.Checked) return 2;
            if (rbUpdateRateQuarterSec.Checked) return 3;
            if (rbUpdateRateEighthSec.Checked) return 4;
            if (rbUpdateRateSixteenthSec.Checked) return 5;
            if (rbUpdateRateThirtySec.Checked) return 6;
            if (rbUpdateRateMax.Checked) return 7;
            return 7;
        }
    }
}
