/*
 * Recenters chart traces and moves program settings between three places: the form's own fields,
 * the pen buttons on MovingButtonPanel, and the static GlobalSettings store. CenterAllTraces sends
 * each channel that is both collected and shown to AdjustCenterTrace. That method adds a computed
 * correction to the channel's offset field, passed by ref, and draws a movement arrow at the
 * capture time; SoftCenterAllTraces hands the same buttons to ForceCentering instead.
 * InitialLoadProgramOptions reads GlobalSettings into local ButtonLocation/ButtonValue fields,
 * pushes them onto the buttons, then applies the configuration; FinalSaveProgramOptions runs the
 * other way. CopyOutProgramSettings and CopyInProgramSettings mirror collect/show flags and F-key
 * texts between the form and GlobalSettings, and the options window is shown only after a CopyOut.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
 
        // Offset adjustment functions
        public void CenterAllTraces()
        {
            // set mms one shot variables back to 5
            if (this.MMSOneShotCounts != null)
            {
                // The null check skips the reset when the counts array has not been allocated, and
                // a zero-length array leaves the loop body unrun; otherwise every element is reset
                // whatever the array's length.
                for (int ii = 0; ii < this.MMSOneShotCounts.Length; ii++)
                    this.MMSOneShotCounts[ii] = 5;
            }

            // Each channel is gated on both its Collect and its Show flag, so a channel that is
            // collected but hidden keeps its offset untouched. Channels are handled one after
            // another in this fixed order, and each call draws its own arrow.
            if (this.CollectEDA && this.ShowEDA)
                this.AdjustCenterTrace(ref this.OffsetEDA, this.MovingButtonPanel.mbEDA, "EDA");
            if (this.CollectRaw && this.ShowRaw)
                this.AdjustCenterTrace(ref this.OffsetRaw, this.MovingButtonPanel.mbEDARaw, "EDA Raw");
            if (this.CollectBP && this.ShowBP)
                this.AdjustCenterTrace(ref this.OffsetBP, this.MovingButtonPanel.mbBP, "Cardio");
            if (this.CollectR1 && this.ShowR1)
                this.AdjustCenterTrace(ref this.OffsetR1, this.MovingButtonPanel.mbResp1, "Resp1");
            if (this.CollectR2 && this.ShowR2)
                this.AdjustCenterTrace(ref this.OffsetR2, this.MovingButtonPanel.mbResp2, "Resp2");
            if (this.CollectEarRaw && this.ShowEarRaw)
                this.AdjustCenterTrace(ref this.OffsetEarRaw, this.MovingButtonPanel.mbEarRaw, "Ear Raw");
            if (this.CollectPGAUGE && this.ShowPGAUGE)
                this.AdjustCenterTrace(ref this.OffsetPGAUGE, this.MovingButtonPanel.mbPGraph, "PGraph");
            if (this.CollectCM && this.ShowCM)
                this.AdjustCenterTrace(ref this.OffsetCM, this.MovingButtonPanel.mbCM, "CM");
            if (this.CollectMMS1 && this.ShowMMS1)
                this.AdjustCenterTrace(ref this.OffsetMMS1, this.MovingButtonPanel.mbMMS1, "MMS In 1");
            if (this.CollectMMS2 && this.ShowMMS2)
                this.AdjustCenterTrace(ref this.OffsetMMS2, this.MovingButtonPanel.mbMMS2, "MMS In 2");
            if (this.CollectMMS3 && this.ShowMMS3)
                this.AdjustCenterTrace(ref this.OffsetMMS3, this.MovingButtonPanel.mbMMS3, "MMS In 3");
            if (this.CollectMMS4 && this.ShowMMS4)
                this.AdjustCenterTrace(ref this.OffsetMMS4, this.MovingButtonPanel.mbMMS4, "MMS In 4");
            if (this.CollectMMS5 && this.ShowMMS5)
                this.AdjustCenterTrace(ref this.OffsetMMS5, this.MovingButtonPanel.mbMMS5, "MMS In 5");
            if (this.CollectMMSCOMBINED && this.ShowMMSCOMBINED)
                this.AdjustCenterTrace(ref this.OffsetMMSCOMBINED, this.MovingButtonPanel.mbMMSCombined, "MMS Combined");
            if (this.CollectAUX1 && this.ShowAUX1)
                this.AdjustCenterTrace(ref this.OffsetAUX1, this.MovingButtonPanel.mbAux1, "Aux 1");
            if (this.CollectAUX2 && this.ShowAUX2)
                this.AdjustCenterTrace(ref this.OffsetAUX2, this.MovingButtonPanel.mbAux2, "Aux 2");
            if (this.CollectO2 && this.ShowO2)
                this.AdjustCenterTrace(ref this.OffsetO2, this.MovingButtonPanel.mbO2, "O2");
            if (this.CollectTEMP && this.ShowTEMP)
                this.AdjustCenterTrace(ref this.OffsetTEMP, this.MovingButtonPanel.mbTemp, "Temp");
            if (this.CollectPupil && this.ShowPupil)
                this.AdjustCenterTrace(ref this.OffsetPupil, this.MovingButtonPanel.mbPupil, "Pupil");
            // Gaze is not in this list: it has no offset or pen here and appears only as a panel
            // in HideShowMeters.
            if (this.CollectBlink && this.ShowBlink)
                this.AdjustCenterTrace(ref this.OffsetBlink, this.MovingButtonPanel.mbBlink, "Blink");
        }

        // Offset adjustment functions
        public void SoftCenterAllTraces()
        {
            // set mms one shot variables back to 5
            if (this.MMSOneShotCounts != null)
            {
                for (int ii = 0; ii < this.MMSOneShotCounts.Length; ii++)
                    this.MMSOneShotCounts[ii] = 5;
            }
            // Unlike CenterAllTraces, this method passes no offset field and no channel name, only
            // the button. Nothing here changes an Offset field or draws an arrow; whatever moves
            // happens inside ForceCentering. The Collect and Show gating per channel is the same
            // as in the hard centering.
            if (this.CollectEDA && this.ShowEDA)
                ForceCentering(MovingButtonPanel.mbEDA);
            if (this.CollectRaw && this.ShowRaw)
                ForceCentering(MovingButtonPanel.mbEDARaw);
            if (this.CollectBP && this.ShowBP)
                ForceCentering(MovingButtonPanel.mbBP);
            if (this.CollectR1 && this.ShowR1)
                ForceCentering(MovingButtonPanel.mbResp1);
            if (this.CollectR2 && this.ShowR2)
                ForceCentering(MovingButtonPanel.mbResp2);
            if (this.CollectEarRaw && this.ShowEarRaw)
                ForceCentering(MovingButtonPanel.mbEarRaw);
            if (this.CollectPGAUGE && this.ShowPGAUGE)
                ForceCentering(MovingButtonPanel.mbPGraph);
            if (this.CollectCM && this.ShowCM)
                ForceCentering(MovingButtonPanel.mbCM);
            if (this.CollectMMS1 && this.ShowMMS1)
                ForceCentering(MovingButtonPanel.mbMMS1);
            if (this.CollectMMS2 && this.ShowMMS2)
                ForceCentering(MovingButtonPanel.mbMMS2);
            if (this.CollectMMS3 && this.ShowMMS3)
                ForceCentering(MovingButtonPanel.mbMMS3);
            if (this.CollectMMS4 && this.ShowMMS4)
                ForceCentering(MovingButtonPanel.mbMMS4);
            if (this.CollectMMS5 && this.ShowMMS5)
                ForceCentering(MovingButtonPanel.mbMMS5);
            if (this.CollectMMSCOMBINED && this.ShowMMSCOMBINED)
                ForceCentering(MovingButtonPanel.mbMMSCombined);
            if (this.CollectAUX1 && this.ShowAUX1)
                ForceCentering(MovingButtonPanel.mbAux1);
            if (this.CollectAUX2 && this.ShowAUX2)
                ForceCentering(MovingButtonPanel.mbAux2);
            if (this.CollectO2 && this.ShowO2)
                ForceCentering(MovingButtonPanel.mbO2);
            if (this.CollectTEMP && this.ShowTEMP)
                ForceCentering(MovingButtonPanel.mbTemp);
            if (this.CollectPupil && this.ShowPupil)
                ForceCentering(MovingButtonPanel.mbPupil);
            if (this.CollectBlink && this.ShowBlink)
                ForceCentering(MovingButtonPanel.mbBlink);
        }

        /// <summary>
        /// Precondition: ChannelName must be a key of singleChartDialog.Chart.Channels, and
        /// MovingButton should be the pen for that same channel, because the offset correction and
        /// the arrow position are both computed from the pair. Offset is the caller's own field,
        /// not a copy.
        /// </summary>
        public void AdjustCenterTrace(ref double Offset, ZalriRio.ChartPen MovingButton, string ChannelName)
        {
            // this function calculates amount pen line is outside of center data area
            // for specified parameters
            double temp_OffsetAdjustment
                = this.MovingButtonPanel.CalculateCenterTraceOffsetAdjustment(this.singleChartDialog.Chart, MovingButton, ChannelName);

            // update specified chart channel offset
            Offset += temp_OffsetAdjustment;

            // Adjust to bring arrow inside picture
            double temp_CenterTimeMs = this.CaptureTime;
            // The button's percent is flipped (1 − p/100) and then mapped onto the Y axis from Min
            // upward. With p = 25, Span = 200 and Min = −100, the fraction is 0.75, scaled to 150,
            // then shifted to 50. That is the data value at the button's height, where the arrow
            // is anchored.
            double temp_CenterYValue = 1.0 - MovingButton.PercentPosition / 100.0;
            temp_CenterYValue *=
                    this.singleChartDialog.Chart.Channels[ChannelName].YAxis.Span;

            // Span alone gives a distance from the axis bottom; adding Min turns it into an
            // absolute axis value, so axes that do not start at zero still place the arrow at the
            // button.
            temp_CenterYValue +=
                this.singleChartDialog.Chart.Channels[ChannelName].YAxis.Min;

            // The sign of the correction picks the arrow's first argument: a negative value passes
            // false, and zero or positive passes true. A zero correction therefore still draws an
            // arrow.
            if (temp_OffsetAdjustment < 0.0)
            {
                // Both branches draw at CaptureTime on the X axis with the same colour, centre
                // alignment and "MovementArrow" tag, and pass the signed correction along. Only
                // the leading boolean differs between them.
                this.singleChartDialog.DrawMovementArrow(
                    false, GlobalSettings.CvoMovementArrowColor, temp_CenterTimeMs,
                    temp_CenterYValue, ChannelName, temp_OffsetAdjustment, StringAlignment.Center,"MovementArrow");
            }
            else
            {
                this.singleChartDialog.DrawMovementArrow(
                    true, GlobalSettings.CvoMovementArrowColor, temp_CenterTimeMs, temp_CenterYValue,
                    ChannelName, temp_OffsetAdjustment, StringAlignment.Center, "MovementArrow");
            }

        }

        /// <summary>
        /// Visibility reflects the flags only at the moment of the call, so this must be called
        /// again after any Collect flag changes, for example after CopyInProgramSettings.
        /// </summary>
        public void HideShowMeters()
        {
            // The BP and BPM meters both need CollectBP in addition to their own meter flag, so
            // turning off BP collection hides both.
            this.meterBP.Visible = this.CollectMeterBP && this.CollectBP;
            this.meterBPM.Visible = this.CollectMeterBPM && this.CollectBP;
            // The kOhms meter depends only on its meter flag and not on CollectEDA or CollectRaw,
            // unlike the other meters.
            this.meterEDAKOhms.Visible = this.CollectMeterKOhms;
            this.meterO2.Visible = this.CollectMeterO2 && this.CollectO2;
            this.meterTEMP.Visible = this.CollectMeterTemperature && this.CollectTEMP;
            this.gazePanel.Visible = this.CollectGaze;
        }

        private void aboutToolStripMenuItem1_Click(object sender, EventArgs e)
        {
           
                // RunExternalApp looks up the companion executable in this program's own folder
                // and passes "-poly" as its whole command line.
                this.RunExternalApp("AboutPolygraphPro.exe", "-poly");
        }

        /// <summary>
        /// The path is built from this program's executable location, not from the current
        /// directory. On success the process is started and the method returns without waiting for
        /// it; on a missing file the user sees the full path it tried.
        /// </summary>
        public void RunExternalApp(string appFile, string parameters)
        {
            // runs application that is in program directory
            string temp_PathWithExe = Application.ExecutablePath;
            // The executable's file name is cut at the system's last separator, which leaves its folder.
            // The companion app is then looked up in that same folder (Mono gives it the folder from this path).
            temp_PathWithExe = temp_PathWithExe.Substring(0, temp_PathWithExe.LastIndexOf(Path.DirectorySeparatorChar));
            // Example: an executable at X\Rec.exe is cut to X, and then X\AboutPolygraphPro.exe is
            // built from it, with the platform's own separator in both steps.
            temp_PathWithExe += Path.DirectorySeparatorChar + appFile;


            // Only the file's existence is checked. Any exception thrown by Process.Start, for
            // example for a file that exists but cannot be run, is not caught in this method.
            if (File.Exists(temp_PathWithExe))
            {
                Process temp_Proc = new Process();

                temp_Proc.StartInfo.FileName = temp_PathWithExe;
                // The arguments go through as one unquoted string, so a parameter containing
                // spaces would be split into several by the started program.
                temp_Proc.StartInfo.Arguments = parameters;
                temp_Proc.Start();
            }
            else
            {
                // The message body is the full path that was tried, and the caption is localized
                // string 115, with the English text given as its fallback.
                MessageBox.Show(temp_PathWithExe, Localizer.ml_string(115, "External Application Not Found"));
                return;
            }
        }



        private void tsbOptions_Click(object sender, EventArgs e)
        {
            // If the options window is already open, the method returns before copying, so values
            // being edited there are not overwritten with the form's current ones.
            if (this.GlobalOptions.Visible)
            {
                return;
            }
            // The copy must come before Show so that GlobalSettings holds the form's current flags
            // and key texts by the time the window appears. Show is modeless, so the form stays
            // usable while the window is open.
            this.CopyOutProgramSettings();

            this.GlobalOptions.Show();
        }
        #region ProgramOptions

        /// <summary>
        /// Order matters: GlobalSettings are copied into the local fields first, the buttons are
        /// then set from those fields, and only then are configuration changes applied. Swapping
        /// the first two steps would push stale or default field values onto the buttons.
        /// </summary>
        public void InitialLoadProgramOptions()
        {
            this.LoadPropertiesIntoLocalVars();
            this.CopyOutButtonLocationAndValues();
            this.ImplementConfigurationChanges();
        }

        /// <summary>
        /// This is the reverse of the load. The buttons are read into the local fields before those
        /// fields are saved; swapped, it would save the positions from before the user last moved
        /// the buttons.
        /// </summary>
        public void FinalSaveProgramOptions()
        {
            this.CopyInButtonLocationAndValues();
            this.SavePropertiesFromLocalVars();
        } 
        #region CopyProgramSettings
        /// <summary>
        /// This copy is not symmetric with CopyInProgramSettings. StartVideoRecordInPreviewMode and
        /// the two auto-center flags are only read from GlobalSettings there and never written
        /// here, so they flow only inward through this pair.
        /// </summary>
        public void CopyOutProgramSettings()
        {
            // The voice checkbox is the only control read directly here; every other value comes
            // from a form field.
            GlobalSettings.TTSSpeechEnabled = cbVoiceEnable.Checked;
            GlobalSettings.CrCollectEDA = this.CollectEDA;
            GlobalSettings.CrCollectRaw = this.CollectRaw;
            GlobalSettings.CrCollectBP = this.CollectBP;
            GlobalSettings.CrCollectResp1 = this.CollectR1;
            GlobalSettings.CrCollectResp2 = this.CollectR2;
            GlobalSettings.CrCollectEarRaw = this.CollectEarRaw;
            GlobalSettings.CrCollectPGauge = this.CollectPGAUGE;
            GlobalSettings.CrCollectCM = this.CollectCM;
            GlobalSettings.CrCollectTemp = this.CollectTEMP;
            GlobalSettings.CrCollectMMS1 = this.CollectMMS1;
            GlobalSettings.CrCollectMMS2 = this.CollectMMS2;
            GlobalSettings.CrCollectMMS3 = this.CollectMMS3;
            GlobalSettings.CrCollectMMS4 = this.CollectMMS4;
            GlobalSettings.CrCollectMMS5 = this.CollectMMS5;
            GlobalSettings.CrCollectMMSCombined = this.CollectMMSCOMBINED;
            GlobalSettings.CrCollectAux1 = this.CollectAUX1;
            GlobalSettings.CrCollectAux2 = this.CollectAUX2;
            GlobalSettings.CrCollectO2 = this.CollectO2;
            GlobalSettings.CrCollectPupil = this.CollectPupil;
            GlobalSettings.CrCollectBlink = this.CollectBlink;
            // The meter flags are copied with the collect flags because HideShowMeters combines
            // the two sets when it decides which meters to show.
            GlobalSettings.CrCollectGaze = this.CollectGaze;
            GlobalSettings.CrCollectMeterKOhms = this.CollectMeterKOhms;
            GlobalSettings.CrCollectMeterBP = this.CollectMeterBP;
            GlobalSettings.CrCollectMeterBPM = this.CollectMeterBPM;
            GlobalSettings.CrCollectMeterTemperature = this.CollectMeterTemperature;
            GlobalSettings.CrCollectMeterO2 = this.CollectMeterO2;

            // There are twenty show flags, one per trace. Gaze has a collect flag but no show
            // flag, since it is shown only as a panel.
            GlobalSettings.CrShowEDA = this.ShowEDA;
            GlobalSettings.CrShowRaw = this.ShowRaw;
            GlobalSettings.CrShowBP = this.ShowBP;
            GlobalSettings.CrShowResp1 = this.ShowR1;
            GlobalSettings.CrShowResp2 = this.ShowR2;
            GlobalSettings.CrShowEarRaw = this.ShowEarRaw;
            GlobalSettings.CrShowPGauge = this.ShowPGAUGE;
            GlobalSettings.CrShowCM = this.ShowCM;
            GlobalSettings.CrShowTemp = this.ShowTEMP;
            GlobalSettings.CrShowMMS1 = this.ShowMMS1;
            GlobalSettings.CrShowMMS2 = this.ShowMMS2;
            GlobalSettings.CrShowMMS3 = this.ShowMMS3;
            GlobalSettings.CrShowMMS4 = this.ShowMMS4;
            GlobalSettings.CrShowMMS5 = this.ShowMMS5;
            GlobalSettings.CrShowMMSCombined = this.ShowMMSCOMBINED;
            GlobalSettings.CrShowAux1 = this.ShowAUX1;
            GlobalSettings.CrShowAux2 = this.ShowAUX2;
            GlobalSettings.CrShowO2 = this.ShowO2;
            GlobalSettings.CrShowPupil = this.ShowPupil;
            GlobalSettings.CrShowBlink = this.ShowBlink;

            // The texts of the twelve function keys are copied as string references. Strings are
            // immutable, so later edits on either side replace the reference and never change the
            // other copy.
            GlobalSettings.CrF1Text = this.F1Text;
            GlobalSettings.CrF2Text = this.F2Text;
            GlobalSettings.CrF3Text = this.F3Text;
            GlobalSettings.CrF4Text = this.F4Text;
            GlobalSettings.CrF5Text = this.F5Text;
            GlobalSettings.CrF6Text = this.F6Text;
            GlobalSettings.CrF7Text = this.F7Text;
            GlobalSettings.CrF8Text = this.F8Text;
            GlobalSettings.CrF9Text = this.F9Text;
            GlobalSettings.CrF10Text = this.F10Text;
            GlobalSettings.CrF11Text = this.F11Text;
            GlobalSettings.CrF12Text = this.F12Text;
        }

        /// <summary>
        /// This reverses CopyOutProgramSettings and also reads three settings that CopyOut never
        /// writes. It only sets fields and the checkbox; meters, traces and buttons are not
        /// refreshed here, so the caller must apply the new flags, for example through
        /// HideShowMeters.
        /// </summary>
        public void CopyInProgramSettings()
        {
            this.StartVideoRecordInPreviewMode = GlobalSettings.CrStartVideoRecordInPreviewMode;
            // Assigning Checked raises the checkbox's CheckedChanged event when the value actually
            // changes, so any handler on it runs during this copy.
            cbVoiceEnable.Checked = GlobalSettings.TTSSpeechEnabled;

            this.CollectEDA = GlobalSettings.CrCollectEDA;
            this.CollectRaw = GlobalSettings.CrCollectRaw;
            this.CollectBP = GlobalSettings.CrCollectBP;
            this.CollectR1 = GlobalSettings.CrCollectResp1;
            this.CollectR2 = GlobalSettings.CrCollectResp2;
            this.CollectEarRaw = GlobalSettings.CrCollectEarRaw;
            this.CollectPGAUGE = GlobalSettings.CrCollectPGauge;
            this.CollectCM = GlobalSettings.CrCollectCM;
            this.CollectTEMP = GlobalSettings.CrCollectTemp;
            this.CollectMMS1 = GlobalSettings.CrCollectMMS1;
            this.CollectMMS2 = GlobalSettings.CrCollectMMS2;
            this.CollectMMS3 = GlobalSettings.CrCollectMMS3;
            this.CollectMMS4 = GlobalSettings.CrCollectMMS4;
            this.CollectMMS5 = GlobalSettings.CrCollectMMS5;
            this.CollectMMSCOMBINED = GlobalSettings.CrCollectMMSCombined;
            this.CollectAUX1 = GlobalSettings.CrCollectAux1;
            this.CollectAUX2 = GlobalSettings.CrCollectAux2;
            this.CollectO2 = GlobalSettings.CrCollectO2;
            this.CollectPupil = GlobalSettings.CrCollectPupil;
            this.CollectBlink = GlobalSettings.CrCollectBlink;
            this.CollectGaze = GlobalSettings.CrCollectGaze;
            this.CollectMeterKOhms = GlobalSettings.CrCollectMeterKOhms;
            this.CollectMeterBP = GlobalSettings.CrCollectMeterBP;
            this.CollectMeterBPM = GlobalSettings.CrCollectMeterBPM;
            this.CollectMeterTemperature = GlobalSettings.CrCollectMeterTemperature;
            this.CollectMeterO2 = GlobalSettings.CrCollectMeterO2;

            this.ShowEDA = GlobalSettings.CrShowEDA;
            this.ShowRaw = GlobalSettings.CrShowRaw;
            this.ShowBP = GlobalSettings.CrShowBP;
            this.ShowR1 = GlobalSettings.CrShowResp1;
            this.ShowR2 = GlobalSettings.CrShowResp2;
            this.ShowEarRaw = GlobalSettings.CrShowEarRaw;
            this.ShowPGAUGE = GlobalSettings.CrShowPGauge;
            this.ShowCM = GlobalSettings.CrShowCM;
            this.ShowTEMP = GlobalSettings.CrShowTemp;
            this.ShowMMS1 = GlobalSettings.CrShowMMS1;
            this.ShowMMS2 = GlobalSettings.CrShowMMS2;
            this.ShowMMS3 = GlobalSettings.CrShowMMS3;
            this.ShowMMS4 = GlobalSettings.CrShowMMS4;
            this.ShowMMS5 = GlobalSettings.CrShowMMS5;
            this.ShowMMSCOMBINED = GlobalSettings.CrShowMMSCombined;
            this.ShowAUX1 = GlobalSettings.CrShowAux1;
            this.ShowAUX2 = GlobalSettings.CrShowAux2;
            this.ShowO2 = GlobalSettings.CrShowO2;
            this.ShowPupil = GlobalSettings.CrShowPupil;
            this.ShowBlink = GlobalSettings.CrShowBlink;

            this.F1Text = GlobalSettings.CrF1Text;
            this.F2Text = GlobalSettings.CrF2Text;
            this.F3Text = GlobalSettings.CrF3Text;
            this.F4Text = GlobalSettings.CrF4Text;
            this.F5Text = GlobalSettings.CrF5Text;
            this.F6Text = GlobalSettings.CrF6Text;
            this.F7Text = GlobalSettings.CrF7Text;
            this.F8Text = GlobalSettings.CrF8Text;
            this.F9Text = GlobalSettings.CrF9Text;
            this.F10Text = GlobalSettings.CrF10Text;
            this.F11Text = GlobalSettings.CrF11Text;
            this.F12Text = GlobalSettings.CrF12Text;
            // The field and setting names differ slightly (DisableAutoCenterSensitivityAdjust
            // against CrDisableAutoCenterOnSensitivityAdjust), so match the two by this line and
            // not by name.
            this.DisableAutoCenterSensitivityAdjust = GlobalSettings.CrDisableAutoCenterOnSensitivityAdjust;
            this.EnableAutoCenterOnPenControlDrag = GlobalSettings.CrEnableAutoCenterOnPenControlDrag;
        }

        /// <summary>
        /// Reads the percent position and the value of each of the twenty pen buttons into the
        /// form's local fields. FinalSaveProgramOptions calls it before saving, so the stored
        /// values are the ones on screen.
        /// </summary>
        public void CopyInButtonLocationAndValues()
        {
            ButtonLocationEDA = this.MovingButtonPanel.mbEDA.PercentPosition;
            ButtonLocationRaw = this.MovingButtonPanel.mbEDARaw.PercentPosition;
            ButtonLocationBP = this.MovingButtonPanel.mbBP.PercentPosition;
            ButtonLocationR1 = this.MovingButtonPanel.mbResp1.PercentPosition;
            ButtonLocationR2 = this.MovingButtonPanel.mbResp2.PercentPosition;
            ButtonLocationEarRaw = this.MovingButtonPanel.mbEarRaw.PercentPosition;
            ButtonLocationPGAUGE = this.MovingButtonPanel.mbPGraph.PercentPosition;
            ButtonLocationCM = this.MovingButtonPanel.mbCM.PercentPosition;
            ButtonLocationTEMP = this.MovingButtonPanel.mbTemp.PercentPosition;
            ButtonLocationMMS1 = this.MovingButtonPanel.mbMMS1.PercentPosition;
            ButtonLocationMMS2 = this.MovingButtonPanel.mbMMS2.PercentPosition;
            ButtonLocationMMS3 = this.MovingButtonPanel.mbMMS3.PercentPosition;
            ButtonLocationMMS4 = this.MovingButtonPanel.mbMMS4.PercentPosition;
            ButtonLocationMMS5 = this.MovingButtonPanel.mbMMS5.PercentPosition;
            ButtonLocationMMSCOMBINED = this.MovingButtonPanel.mbMMSCombined.PercentPosition;
            ButtonLocationAUX1 = this.MovingButtonPanel.mbAux1.PercentPosition;
            ButtonLocationAUX2 = this.MovingButtonPanel.mbAux2.PercentPosition;
            ButtonLocationO2 = this.MovingButtonPanel.mbO2.PercentPosition;
            ButtonLocationPupil = this.MovingButtonPanel.mbPupil.PercentPosition;
            ButtonLocationBlink = this.MovingButtonPanel.mbBlink.PercentPosition;

            // The values are read in the same channel order as the positions; the Value fields are
            // separate from the offsets that centering changes.
            ButtonValueEDA = this.MovingButtonPanel.mbEDA.Value;
            ButtonValueRaw = this.MovingButtonPanel.mbEDARaw.Value;
            ButtonValueBP = this.MovingButtonPanel.mbBP.Value;
            ButtonValueR1 = this.MovingButtonPanel.mbResp1.Value;
            ButtonValueR2 = this.MovingButtonPanel.mbResp2.Value;
            ButtonValueEarRaw = this.MovingButtonPanel.mbEarRaw.Value;
            ButtonValuePGAUGE = this.MovingButtonPanel.mbPGraph.Value;
            ButtonValueCM = this.MovingButtonPanel.mbCM.Value;
            ButtonValueTEMP = this.MovingButtonPanel.mbTemp.Value;
            ButtonValueMMS1 = this.MovingButtonPanel.mbMMS1.Value;
            ButtonValueMMS2 = this.MovingButtonPanel.mbMMS2.Value;
            ButtonValueMMS3 = this.MovingButtonPanel.mbMMS3.Value;
            ButtonValueMMS4 = this.MovingButtonPanel.mbMMS4.Value;
            ButtonValueMMS5 = this.MovingButtonPanel.mbMMS5.Value;
            ButtonValueMMSCOMBINED = this.MovingButtonPanel.mbMMSCombined.Value;
            ButtonValueAUX1 = this.MovingButtonPanel.mbAux1.Value;
            ButtonValueAUX2 = this.MovingButtonPanel.mbAux2.Value;
            ButtonValueO2 = this.MovingButtonPanel.mbO2.Value;
            ButtonValuePupil = this.MovingButtonPanel.mbPupil.Value;
            ButtonValueBlink = this.MovingButtonPanel.mbBlink.Value;
        }

        /// <summary>
        /// Same as CopyInButtonLocationAndValues but positions only: the ButtonValue fields keep
        /// whatever they held before.
        /// </summary>
        public void CopyInButtonLocation()
        {
            ButtonLocationEDA = this.MovingButtonPanel.mbEDA.PercentPosition;
            ButtonLocationRaw = this.MovingButtonPanel.mbEDARaw.PercentPosition;
            ButtonLocationBP = this.MovingButtonPanel.mbBP.PercentPosition;
            ButtonLocationR1 = this.MovingButtonPanel.mbResp1.PercentPosition;
            ButtonLocationR2 = this.MovingButtonPanel.mbResp2.PercentPosition;
            ButtonLocationEarRaw = this.MovingButtonPanel.mbEarRaw.PercentPosition;
            ButtonLocationPGAUGE = this.MovingButtonPanel.mbPGraph.PercentPosition;
            ButtonLocationCM = this.MovingButtonPanel.mbCM.PercentPosition;
            ButtonLocationTEMP = this.MovingButtonPanel.mbTemp.PercentPosition;
            ButtonLocationMMS1 = this.MovingButtonPanel.mbMMS1.PercentPosition;
            ButtonLocationMMS2 = this.MovingButtonPanel.mbMMS2.PercentPosition;
            ButtonLocationMMS3 = this.MovingButtonPanel.mbMMS3.PercentPosition;
            ButtonLocationMMS4 = this.MovingButtonPanel.mbMMS4.PercentPosition;
            ButtonLocationMMS5 = this.MovingButtonPanel.mbMMS5.PercentPosition;
            ButtonLocationMMSCOMBINED = this.MovingButtonPanel.mbMMSCombined.PercentPosition;
            ButtonLocationAUX1 = this.MovingButtonPanel.mbAux1.PercentPosition;
            ButtonLocationAUX2 = this.MovingButtonPanel.mbAux2.PercentPosition;
            ButtonLocationO2 = this.MovingButtonPanel.mbO2.PercentPosition;
            ButtonLocationPupil = this.MovingButtonPanel.mbPupil.PercentPosition;
            ButtonLocationBlink = this.MovingButtonPanel.mbBlink.PercentPosition;
        }

        /// <summary>
        /// Field-for-field reverse of CopyInButtonLocationAndValues, pushing all twenty positions
        /// and then all twenty values onto the buttons. InitialLoadProgramOptions calls it right
        /// after the fields are loaded from GlobalSettings.
        /// </summary>
        public void CopyOutButtonLocationAndValues()
        {
            this.MovingButtonPanel.mbEDA.PercentPosition = ButtonLocationEDA;
            this.MovingButtonPanel.mbEDARaw.PercentPosition = ButtonLocationRaw;
            this.MovingButtonPanel.mbBP.PercentPosition = ButtonLocationBP;
            this.MovingButtonPanel.mbResp1.PercentPosition = ButtonLocationR1;
            this.MovingButtonPanel.mbResp2.PercentPosition = ButtonLocationR2;
            this.MovingButtonPanel.mbEarRaw.PercentPosition = ButtonLocationEarRaw;
            this.MovingButtonPanel.mbPGraph.PercentPosition = ButtonLocationPGAUGE;
            this.MovingButtonPanel.mbCM.PercentPosition = ButtonLocationCM;
            this.MovingButtonPanel.mbTemp.PercentPosition = ButtonLocationTEMP;
            this.MovingButtonPanel.mbMMS1.PercentPosition = ButtonLocationMMS1;
            this.MovingButtonPanel.mbMMS2.PercentPosition = ButtonLocationMMS2;
            this.MovingButtonPanel.mbMMS3.PercentPosition = ButtonLocationMMS3;
            this.MovingButtonPanel.mbMMS4.PercentPosition = ButtonLocationMMS4;
            this.MovingButtonPanel.mbMMS5.PercentPosition = ButtonLocationMMS5;
            this.MovingButtonPanel.mbMMSCombined.PercentPosition = ButtonLocationMMSCOMBINED;
            this.MovingButtonPanel.mbAux1.PercentPosition = ButtonLocationAUX1;
            this.MovingButtonPanel.mbAux2.PercentPosition = ButtonLocationAUX2;
            this.MovingButtonPanel.mbO2.PercentPosition = ButtonLocationO2;
            this.MovingButtonPanel.mbPupil.PercentPosition = ButtonLocationPupil;
            this.MovingButtonPanel.mbBlink.PercentPosition = ButtonLocationBlink;

            this.MovingButtonPanel.mbEDA.Value = ButtonValueEDA;
            this.MovingButtonPanel.mbEDARaw.Value = ButtonValueRaw;
            this.MovingButtonPanel.mbBP.Value = ButtonValueBP;
            this.MovingButtonPanel.mbResp1.Value = ButtonValueR1;
            this.MovingButtonPanel.mbResp2.Value = ButtonValueR2;
            this.MovingButtonPanel.mbEarRaw.Value = ButtonValueEarRaw;
            this.MovingButtonPanel.mbPGraph.Value = ButtonValuePGAUGE;
            this.MovingButtonPanel.mbCM.Value = ButtonValueCM;
            this.MovingButtonPanel.mbTemp.Value = ButtonValueTEMP;
            this.MovingButtonPanel.mbMMS1.Value = ButtonValueMMS1;
            this.MovingButtonPanel.mbMMS2.Value = ButtonValueMMS2;
            this.MovingButtonPanel.mbMMS3.Value = ButtonValueMMS3;
            this.MovingButtonPanel.mbMMS4.Value = ButtonValueMMS4;
            this.MovingButtonPanel.mbMMS5.Value = ButtonValueMMS5;
            this.MovingButtonPanel.mbMMSCombined.Value = ButtonValueMMSCOMBINED;
            this.MovingButtonPanel.mbAux1.Value = ButtonValueAUX1;
            this.MovingButtonPanel.mbAux2.Value = ButtonValueAUX2;
            this.MovingButtonPanel.mbO2.Value = ButtonValueO2;
            this.MovingButtonPanel.mbPupil.Value = ButtonValuePupil;
            this.MovingButtonPanel.mbBlink.Value = ButtonValueBlink;
        }

        /// <summary>
        /// Positions only; the buttons keep their current Value, and the ButtonValue fields are not
        /// read.
        /// </summary>
        public void CopyOutButtonLocation()
        {
            this.MovingButtonPanel.mbEDA.PercentPosition = ButtonLocationEDA;
            this.MovingButtonPanel.mbEDARaw.PercentPosition = ButtonLocationRaw;
            this.MovingButtonPanel.mbBP.PercentPosition = ButtonLocationBP;
            this.MovingButtonPanel.mbResp1.PercentPosition = ButtonLocationR1;
            this.MovingButtonPanel.mbResp2.PercentPosition = ButtonLocationR2;
            this.MovingButtonPanel.mbEarRaw.PercentPosition = ButtonLocationEarRaw;
            this.MovingButtonPanel.mbPGraph.PercentPosition = ButtonLocationPGAUGE;
            this.MovingButtonPanel.mbCM.PercentPosition = ButtonLocationCM;
            this.MovingButtonPanel.mbTemp.PercentPosition = ButtonLocationTEMP;
            this.MovingButtonPanel.mbMMS1.PercentPosition = ButtonLocationMMS1;
            this.MovingButtonPanel.mbMMS2.PercentPosition = ButtonLocationMMS2;
            this.MovingButtonPanel.mbMMS3.PercentPosition = ButtonLocationMMS3;
            this.MovingButtonPanel.mbMMS4.PercentPosition = ButtonLocationMMS4;
            this.MovingButtonPanel.mbMMS5.PercentPosition = ButtonLocationMMS5;
            this.MovingButtonPanel.mbMMSCombined.PercentPosition = ButtonLocationMMSCOMBINED;
            this.MovingButtonPanel.mbAux1.PercentPosition = ButtonLocationAUX1;
            this.MovingButtonPanel.mbAux2.PercentPosition = ButtonLocationAUX2;
            this.MovingButtonPanel.mbO2.PercentPosition = ButtonLocationO2;
            this.MovingButtonPanel.mbPupil.PercentPosition = ButtonLocationPupil;
            this.MovingButtonPanel.mbBlink.PercentPosition = ButtonLocationBlink;
        }

        /// <summary>
        /// Fills the local position and value fields from GlobalSettings but does not touch the
        /// buttons; CopyOutButtonLocationAndValues has to follow to make the positions visible.
        /// </summary>
        public void LoadPropertiesIntoLocalVars()
        {
            // button positions
            ButtonLocationEDA = GlobalSettings.CrAutoEDALocation;
            // Several setting names differ from the field names (CrAutoEDALocation feeds
            // ButtonLocationEDA, CrRAWEDALocation feeds Raw, CrPLELocation feeds EarRaw). Pair
            // them by this list when adding a channel, not by name.
            ButtonLocationRaw = GlobalSettings.CrRAWEDALocation;
            ButtonLocationBP = GlobalSettings.CrBPLocation;
            ButtonLocationR1 = GlobalSettings.CrResp1Location;
            ButtonLocationR2 = GlobalSettings.CrResp2Location;
            ButtonLocationEarRaw = GlobalSettings.CrPLELocation;
            ButtonLocationPGAUGE = GlobalSettings.CrPGaugeLocation;
            ButtonLocationCM = GlobalSettings.CrCMLocation;
            ButtonLocationTEMP = GlobalSettings.CrTempLocation;
            ButtonLocationMMS1 = GlobalSettings.CrMMS1Location;
            ButtonLocationMMS2 = GlobalSettings.CrMMS2Location;
            ButtonLocationMMS3 = GlobalSettings.CrMMS3Location;
            ButtonLocationMMS4 = GlobalSettings.CrMMS4Location;
            ButtonLocationMMS5 = GlobalSettings.CrMMS5Location;
            ButtonLocationMMSCOMBINED = GlobalSettings.CrMMSCombinedLocation;
            ButtonLocationAUX1 = GlobalSettings.CrAux1Location;
            ButtonLocationAUX2 = GlobalSettings.CrAux2Location;
            ButtonLocationO2 = GlobalSettings.CrO2Location;
            ButtonLocationPupil = GlobalSettings.CrPupilLocation;
            ButtonLocationBlink = GlobalSettings.CrBlinkLocation;
            // button values
            ButtonValueEDA = GlobalSettings.CrAutoEDAValue;
            // The value settings follow the same naming mismatch as the locations (CrAutoEDAValue,
            // CrRAWEDAValue, CrPLEValue), so a new channel needs both a location line and a value
            // line here.
            ButtonValueRaw = GlobalSettings.CrRAWEDAValue;
            ButtonValueBP = GlobalSettings.CrBPValue;
            ButtonValueR1 = GlobalSettings.CrResp1Value;
            ButtonValueR2 = GlobalSettings.CrResp2Value;
            ButtonValueEarRaw = GlobalSettings.CrPLEValue;
            ButtonValuePGAUGE = GlobalSettings.CrPGaugeValue;
            ButtonValueCM = GlobalSettings.CrCMValue;
            ButtonValueTEMP = GlobalSettings.CrTempValue;
            ButtonValueMMS1 = GlobalSettings.CrMMS1Value;
            ButtonValueMMS2 = GlobalSettings.CrMMS2Value;
            ButtonValueMMS3 = GlobalSettings.CrMMS3Value;
            ButtonValueMMS4 = GlobalSettings.CrMMS4Value;
            ButtonValueMMS5 = GlobalSettings.CrMMS5Value;
            ButtonValueMMSCOMBINED = GlobalSettings.CrMMSCombinedValue;
            ButtonValueAUX1 = GlobalSettings.CrAux1Value;
            ButtonValueAUX2 = GlobalSettings.CrAux2Value;
            ButtonValueO2 = GlobalSettings.CrO2Value;
            ButtonValuePupil = GlobalSettings.CrPupilValue;
            ButtonValueBlink = GlobalSettings.CrBlinkValue;

            // The last step goes beyond the local fields: as its name says, it loads line
            // thickness and colour from GlobalSettings into the chart. It runs after every field
            // is set, as part of each InitialLoadProgramOptions.
            this.LoadThicknessColorIntoChartFromGlobalSettings();
        }
        #endregion CopyProgramSettingse
        #endregion ProgramOptions
    }
}
