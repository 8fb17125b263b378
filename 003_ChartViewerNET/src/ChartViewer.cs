 /*
  * Maps each button-panel pen to a named chart channel and applies the pen's settings to the chart
  * held by singleChartDialog. A pen's ButtonName, upper-cased, picks a channel name that is passed
  * to MovingButtonPanel's AdjustTraceSensitivity and CenterTrace, and some channels also refresh a
  * sensitivity annotation or the respiration readings. The same name-to-channel table appears in
  * the value-change handler, in CenterALLTraces and in the right-click handler, so all three
  * switches must be kept in step. After pen changes, button locations are copied in and the
  * caliper and scoring recalculations are rescheduled. The other methods copy GlobalSettings into
  * form fields and chart traces, and ImplementConfigurationChanges reapplies the views that depend
  * on those settings.
  */
 using Iocomp.Classes;
using ZalriRio;
using System;
using System.Drawing;
using System.IO.Ports;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Diagnostics;

namespace ChartViewerNET
{
  public partial class ChartViewer : Form
  {
    /// <summary>
    /// Handles a value change on one pen. It applies that pen's sensitivity and centering to its
    /// channel, updates any annotation tied to the channel, then runs the shared follow-up steps.
    /// Those follow-up steps run even when the button name matches no case, so location copying and
    /// recalculation scheduling happen for every change.
    /// </summary>
    private void mbpButtonPanel_ValueChanged(object sender, EventArgs e)
    {
      // The sender is taken as a ChartPen. Its ButtonName, Value and Delta drive everything below.
      ZalriRio.ChartPen pen = sender as ZalriRio.ChartPen;

      // Upper-casing the name lets a pen labelled "Resp1" or "resp1" reach the "RESP1" case. Every
      // case label is written in upper case for this reason, so new labels must be upper case too
      // or they will never match.
      switch (pen.ButtonName.ToUpper())
      {
        // Every case passes the same constant 100 to AdjustTraceSensitivity. Only the channel name
        // differs, and it must match a trace name used in CopyInGlobalSettings.
        case "EDA":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "EDA", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "EDA");
          // The annotation key selects the chart annotation to rewrite. F2 gives two decimals,
          // e.g. a Value of 1.236 becomes "EDA Sensitivity - 1.24".
          singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + pen.Value.ToString("F2"));

          // When gain mirroring is on, a change to this pen is passed on to the raw pen's button.
          if (GlobalSettings.CvEDAGainMirroring)
          {
            // Delta is read as the signed size of the latest change.
            double SensitivitySwing = pen.Delta;

            // A zero Delta means no direction, so nothing is sent to the raw pen in that case.
            if (SensitivitySwing != 0)
            {
              // Only the direction reaches the raw pen, not the size. A Delta of +0.5 sends true,
              // and a Delta of -3 sends false.
              MovingButtonPanel.mbEDARaw.SynchronizeChanges(SensitivitySwing > 0);
            }
          }
          break;
        // The raw pen only adjusts and centers its own trace, and it does not mirror back to the
        // processed pen.
        case "EDA RAW":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "EDA Raw", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "EDA Raw");
          break;
        // Both respiration cases also refresh the excursion readings after the trace is rescaled,
        // so the readings follow the new sensitivity.
        case "RESP1":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Resp1", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Resp1");
          singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + pen.Value.ToString("F2"));
          UpdateChartRespirationExcursionReadings();
          break;
        case "RESP2":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Resp2", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Resp2");
          singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + pen.Value.ToString("F2"));
          UpdateChartRespirationExcursionReadings();
          break;
        // The "BP" button drives the chart channel named "Cardio", so the button label and the
        // channel name differ here.
        case "BP":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Cardio", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Cardio");
          singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + pen.Value.ToString("F2"));
          break;
        // The "PLE" button maps to the "Ear Raw" channel.
        case "PLE":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Ear Raw", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Ear Raw");
          break;
        // Both button names fall through to the single "PGraph" channel and share one annotation.
        case "PGRAPH":
        case "PGAUGE":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PGraph", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PGraph");
          singleChartDialog.SetAnnotationText("PGaugeSensitivity", "PGauge Sensitivity - " + pen.Value.ToString("F2"));
          break;
        case "CM":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "CM", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "CM");
          break;
        case "TEMP":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Temp", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Temp");
          break;
        // The five numbered buttons map to channels named "MMS In 1" through "MMS In 5", and "MMS
        // ALL" maps to "MMS Combined".
        case "MMS 1":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 1", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 1");
          break;
        case "MMS 2":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 2", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 2");
          break;
        case "MMS 3":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 3", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 3");
          break;
        case "MMS 4":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 4", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 4");
          break;
        case "MMS 5":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 5", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 5");
          break;
        case "MMS ALL":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS Combined", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS Combined");
          break;
        case "AUX 1":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Aux 1", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Aux 1");
          break;
        case "AUX 2":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Aux 2", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Aux 2");
          break;
        // The "SPO2" button maps to "O2". That channel lives in the chart's TraceXY collection
        // rather than Trace, as the right-click handler and CopyInGlobalSettings show.
        case "SPO2":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "O2", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "O2");
          break;
        // The HRV, V. R., RE1 and RE2 buttons map to channels prefixed "PostTest".
        case "HRV":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestHRV", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestHRV");
          break;
        case "V. R.":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestVMR", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestVMR");
          break;
        case "RE1":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestRE1", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestRE1");
          break;
        case "RE2":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestRE2", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestRE2");
          break;
        case "PUPIL":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Pupil", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Pupil");
          break;
        case "BLINK":
          MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Blink", 100d);
          MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Blink");
          break;
      }

      // Runs after the switch, so any location change made above is captured whichever channel was
      // adjusted.
      CopyInButtonLocation();

      // The caliper recalculation is only rescheduled while its form is shown.
      if (this.CaliperForm.Visible)
      {
        // Stopping before starting resets any pending tick, so a quick run of pen changes pushes
        // the recalculation back instead of queueing several.
        CaliperRecalculateTimer.Stop();
        CaliperRecalculateTimer.Enabled = true;
        CaliperRecalculateTimer.Start();
      }

      // The scoring form's timer follows the same stop-then-start pattern as the caliper timer.
      if (this.ScoringForm.Visible)
      {
        ScoringRecalculateTimer.Stop();
        ScoringRecalculateTimer.Enabled = true;
        ScoringRecalculateTimer.Start();
      }
      // Runs whether or not either form is visible.
      TriggerScoringToolRecalculateOneShot();
    }
    /// <summary>
    /// Applies the same per-channel logic as the value-change handler to every pen on the panel in
    /// one pass. The follow-up steps then run once after the loop instead of once per pen. With
    /// both respiration pens present, the excursion readings are refreshed twice, once for each
    /// pen.
    /// </summary>
    public void CenterALLTraces()
    {
      // Controls are visited in the panel's collection order. That order decides which channel is
      // adjusted first, and which pen triggers EDA mirroring.
      foreach (var control in MovingButtonPanel.Controls)
      {
        // Each control is taken as a ChartPen and its ButtonName is read straight away.
        var pen = control as ZalriRio.ChartPen;

        // Uses the same upper-cased mapping as mbpButtonPanel_ValueChanged. A change to one table
        // needs the same change in the other two.
        switch (pen.ButtonName.ToUpper())
        {
          case "EDA":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "EDA", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "EDA");
            singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + pen.Value.ToString("F2"));

            // Mirroring here reuses whatever Delta the EDA pen last recorded, so a pass over all
            // traces can push a step to the raw pen.
            if (GlobalSettings.CvEDAGainMirroring)
            {
              double SensitivitySwing = pen.Delta;

              if (SensitivitySwing != 0)
              {
                MovingButtonPanel.mbEDARaw.SynchronizeChanges(SensitivitySwing > 0);
              }
            }
            break;
          case "EDA RAW":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "EDA Raw", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "EDA Raw");
            break;
          case "RESP1":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Resp1", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Resp1");
            singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + pen.Value.ToString("F2"));
            // Each respiration pen in the panel refreshes the readings as it is visited.
            UpdateChartRespirationExcursionReadings();
            break;
          case "RESP2":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Resp2", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Resp2");
            singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + pen.Value.ToString("F2"));
            UpdateChartRespirationExcursionReadings();
            break;
          case "BP":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Cardio", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Cardio");
            singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + pen.Value.ToString("F2"));
            break;
          case "PLE":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Ear Raw", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Ear Raw");
            break;
          case "PGRAPH":
          case "PGAUGE":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PGraph", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PGraph");
            singleChartDialog.SetAnnotationText("PGaugeSensitivity", "PGauge Sensitivity - " + pen.Value.ToString("F2"));
            break;
          case "CM":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "CM", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "CM");
            break;
          case "TEMP":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Temp", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Temp");
            break;
          case "MMS 1":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 1", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 1");
            break;
          case "MMS 2":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 2", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 2");
            break;
          case "MMS 3":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 3", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 3");
            break;
          case "MMS 4":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 4", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 4");
            break;
          case "MMS 5":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS In 5", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS In 5");
            break;
          case "MMS ALL":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "MMS Combined", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "MMS Combined");
            break;
          case "AUX 1":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Aux 1", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Aux 1");
            break;
          case "AUX 2":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Aux 2", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Aux 2");
            break;
          case "SPO2":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "O2", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "O2");
            break;
          case "HRV":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestHRV", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestHRV");
            break;
          case "V. R.":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestVMR", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestVMR");
            break;
          case "RE1":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestRE1", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestRE1");
            break;
          case "RE2":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "PostTestRE2", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "PostTestRE2");
            break;
          case "PUPIL":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Pupil", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Pupil");
            break;
          case "BLINK":
            MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, pen, "Blink", 100d);
            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, pen, "Blink");
            break;
        }
      }

      // Runs once after the whole loop, so all pens are adjusted before locations are copied in.
      CopyInButtonLocation();

      // The caliper and scoring timers are restarted once per call, not once per pen.
      if (this.CaliperForm.Visible)
      {
        CaliperRecalculateTimer.Stop();
        CaliperRecalculateTimer.Enabled = true;
        CaliperRecalculateTimer.Start();
      }

      if (this.ScoringForm.Visible)
      {
        ScoringRecalculateTimer.Stop();
        ScoringRecalculateTimer.Enabled = true;
        ScoringRecalculateTimer.Start();
      }
      // Runs once per call, whether or not either form is visible.
      TriggerScoringToolRecalculateOneShot();
    }
    /// <summary>
    /// Opens the trace options form for the pen that was right-clicked. The channel is set first,
    /// then the form reads that channel's color and thickness, and the form is shown last.
    /// </summary>
    public void MovingButtonPanel_IndicatorRightClicked(object sender, EventArgs e)
    {
      // Uses the same button-to-channel table as the other two switches. If no case matches,
      // Channel keeps whatever value it already held, and that channel's settings are then loaded.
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
        // Both names select the single "PGraph" channel.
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
        // "O2" is the one channel read from TraceXY in the lookup further down.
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

      // Channel is read back after the switch, so this holds either the new mapping or the value
      // left from an earlier call.
      string ChannelName = TraceOptionsForm.Channel;
      // These defaults are overwritten by both branches of the next switch.
      TraceOptionsForm.TraceColor = Color.Black;
      TraceOptionsForm.Thickness = 0;

      // The channel name is upper-cased before matching, so "O2" matches however Channel was
      // written.
      switch (ChannelName.ToUpper())
      {
        // O2 is read from TraceXY, and using the Trace indexer for it would look in the other
        // collection.
        case "O2":
          TraceOptionsForm.TraceColor = singleChartDialog.Chart.Channels.TraceXY[ChannelName].Trace.Color;
          TraceOptionsForm.Thickness = (int)singleChartDialog.Chart.Channels.TraceXY[ChannelName].Trace.Thickness;
          break;
        // Every channel other than O2 is looked up in the Trace collection by its exact name.
        default:
          TraceOptionsForm.TraceColor = singleChartDialog.Chart.Channels.Trace[ChannelName].Trace.Color;
          TraceOptionsForm.Thickness = (int)singleChartDialog.Chart.Channels.Trace[ChannelName].Trace.Thickness;
          break;
      }

      // The form is shown only after Channel, TraceColor and Thickness are all set, so it opens
      // with the current values.
      TraceOptionsForm.Visible = true;
    }
    /// <summary>
    /// Reapplies the settings that depend on GlobalSettings after a configuration change. It
    /// switches the third data cursor's axis, recalculates the caliper, rebuilds the HRV data,
    /// refreshes visibility and colors, then refills the caliper grid and applies the visual
    /// options.
    /// </summary>
    public void ImplementConfigurationChanges()
    {
      // CvMetric chooses which named Y axis the cursor at index 2 reads from.
      if (GlobalSettings.CvMetric)
      {
        singleChartDialog.Chart.DataCursors[2].YAxisName = "YAxis Metric";
      }
      else
      {
        singleChartDialog.Chart.DataCursors[2].YAxisName = "YAxis Grid";
      }

      // Calculate runs before PopulateGrid further down in this method, so the grid is filled only
      // after this pass's calculation.
      CaliperForm.Calculate();
      // The HRV channel data is regenerated from the current settings before the hide and show
      // steps run.
      singleChartDialog.GenerateHRVChannelData(GlobalSettings);
      // Channels, meters and buttons are shown or hidden in turn, and only then are button colors
      // synced to the traces.
      HideShowChartChannels();
      HideShowMeters();
      HideShowButtons();
      SyncButtonColorsToChartTraces();
      // Refills the caliper grid after the visibility and color steps have run.
      CaliperForm.PopulateGrid();
      // Visual options are applied last, after every other step in this method.
      singleChartDialog.ImplementVisualOptions(GlobalSettings);
    }
    /// <summary>
    /// Copies the show and calculate flags from GlobalSettings into the form's fields. It then
    /// pushes each channel's color and thickness onto the chart traces, using the same channel
    /// names as the switches above.
    /// </summary>
    public void CopyInGlobalSettings()
    {
      // Some field names shorten the setting names: ShowR1 takes CvShowResp1, ShowEarRaw takes
      // CvShowEarRaw, and ShowPGAUGE takes CvShowPGauge.
      ShowEDA = GlobalSettings.CvShowEDA;
      ShowRaw = GlobalSettings.CvShowRaw;
      ShowBP = GlobalSettings.CvShowBP;
      ShowR1 = GlobalSettings.CvShowResp1;
      ShowR2 = GlobalSettings.CvShowResp2;
      ShowEarRaw = GlobalSettings.CvShowEarRaw;
      ShowPGAUGE = GlobalSettings.CvShowPGauge;
      ShowCM = GlobalSettings.CvShowCM;
      ShowTEMP = GlobalSettings.CvShowTemp;
      ShowMMS1 = GlobalSettings.CvShowMMS1;
      ShowMMS2 = GlobalSettings.CvShowMMS2;
      ShowMMS3 = GlobalSettings.CvShowMMS3;
      ShowMMS4 = GlobalSettings.CvShowMMS4;
      ShowMMS5 = GlobalSettings.CvShowMMS5;
      ShowMMSCOMBINED = GlobalSettings.CvShowMMSCombined;
      ShowAUX1 = GlobalSettings.CvShowAux1;
      ShowAUX2 = GlobalSettings.CvShowAux2;
      ShowO2 = GlobalSettings.CvShowO2;
      ShowHRV = GlobalSettings.CvShowHRV;
      ShowVMR = GlobalSettings.CvShowVMR;
      ShowRE1 = GlobalSettings.CvShowRE1;
      ShowRE2 = GlobalSettings.CvShowRE2;
      ShowPupil = GlobalSettings.CvShowPupil;
      ShowBlink = GlobalSettings.CvShowBlink;

      // Only these four channels have calculate flags, and these are the channels with the
      // "PostTest" prefix.
      CalculateHRV = GlobalSettings.CvCalculateHRV;
      CalculateVMR = GlobalSettings.CvCalculateVMR;
      CalculateRE1 = GlobalSettings.CvCalculateRE1;
      CalculateRE2 = GlobalSettings.CvCalculateRE2;

      // Each trace is looked up by its exact channel name. A name that differs from the one used
      // in the switches would point at a different trace or none.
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
      // O2 is written through TraceXY, which matches where the right-click handler reads it back.
      singleChartDialog.Chart.Channels.TraceXY["O2"].Trace.Color = GlobalSettings.TraceColorO2;
      singleChartDialog.Chart.Channels.Trace["PostTestHRV"].Trace.Color = GlobalSettings.TraceColorHRV;
      singleChartDialog.Chart.Channels.Trace["PostTestVMR"].Trace.Color = GlobalSettings.TraceColorVMR;
      singleChartDialog.Chart.Channels.Trace["PostTestRE1"].Trace.Color = GlobalSettings.TraceColorRE1;
      singleChartDialog.Chart.Channels.Trace["PostTestRE2"].Trace.Color = GlobalSettings.TraceColorRE2;
      singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Color = GlobalSettings.TraceColorPupil;
      singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Color = GlobalSettings.TraceColorBlink;

      // Thickness follows the same channel order as the colors above, with O2 again written
      // through TraceXY.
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
      singleChartDialog.Chart.Channels.Trace["PostTestHRV"].Trace.Thickness = GlobalSettings.TraceThicknessHRV;
      singleChartDialog.Chart.Channels.Trace["PostTestVMR"].Trace.Thickness = GlobalSettings.TraceThicknessVMR;
      singleChartDialog.Chart.Channels.Trace["PostTestRE1"].Trace.Thickness = GlobalSettings.TraceThicknessRE1;
      singleChartDialog.Chart.Channels.Trace["PostTestRE2"].Trace.Thickness = GlobalSettings.TraceThicknessRE2;
      singleChartDialog.Chart.Channels.Trace["Pupil"].Trace.Thickness = GlobalSettings.TraceThicknessPupil;
      singleChartDialog.Chart.Channels.Trace["Blink"].Trace.Thickness = GlobalSettings.TraceThicknessBlink;
    }
    /// <summary>
    /// Copies each pen's stored location and value from GlobalSettings into the form's fields, in
    /// two blocks with the same channel order. The setting names do not always follow the field
    /// names.
    /// </summary>
    public void LoadPenValueLocationPropertiesIntoLocalVars()
    {
      // The EDA location comes from CvAutoEDALocation, and the raw location comes from
      // CvRAWEDALocation. The PLE setting fills ButtonLocationEarRaw, and CvVRLocation fills
      // ButtonLocationVMR.
      ButtonLocationEDA = GlobalSettings.CvAutoEDALocation;
      ButtonLocationRaw = GlobalSettings.CvRAWEDALocation;
      ButtonLocationBP = GlobalSettings.CvBPLocation;
      ButtonLocationR1 = GlobalSettings.CvResp1Location;
      ButtonLocationR2 = GlobalSettings.CvResp2Location;
      ButtonLocationEarRaw = GlobalSettings.CvPLELocation;
      ButtonLocationPGAUGE = GlobalSettings.CvPGaugeLocation;
      ButtonLocationCM = GlobalSettings.CvCMLocation;
      ButtonLocationTEMP = GlobalSettings.CvTempLocation;
      ButtonLocationMMS1 = GlobalSettings.CvMMS1Location;
      ButtonLocationMMS2 = GlobalSettings.CvMMS2Location;
      ButtonLocationMMS3 = GlobalSettings.CvMMS3Location;
      ButtonLocationMMS4 = GlobalSettings.CvMMS4Location;
      ButtonLocationMMS5 = GlobalSettings.CvMMS5Location;
      ButtonLocationMMSCOMBINED = GlobalSettings.CvMMSCombinedLocation;
      ButtonLocationAUX1 = GlobalSettings.CvAux1Location;
      ButtonLocationAUX2 = GlobalSettings.CvAux2Location;
      ButtonLocationO2 = GlobalSettings.CvO2Location;
      ButtonLocationHRV = GlobalSettings.CvHRVLocation;
      ButtonLocationVMR = GlobalSettings.CvVRLocation;
      ButtonLocationRE1 = GlobalSettings.CvRE1Location;
      ButtonLocationRE2 = GlobalSettings.CvRE2Location;
      ButtonLocationPupil = GlobalSettings.CvPupilLocation;
      ButtonLocationBlink = GlobalSettings.CvBlinkLocation;

      // Values mirror the location block above, pen for pen, with the same pairings such as
      // CvPLEValue into ButtonValueEarRaw and CvVRValue into ButtonValueVMR.
      ButtonValueEDA = GlobalSettings.CvAutoEDAValue;
      ButtonValueRaw = GlobalSettings.CvRAWEDAValue;
      ButtonValueBP = GlobalSettings.CvBPValue;
      ButtonValueR1 = GlobalSettings.CvResp1Value;
      ButtonValueR2 = GlobalSettings.CvResp2Value;
      ButtonValueEarRaw = GlobalSettings.CvPLEValue;
      ButtonValuePGAUGE = GlobalSettings.CvPGaugeValue;
      ButtonValueCM = GlobalSettings.CvCMValue;
      ButtonValueTEMP = GlobalSettings.CvTempValue;
      ButtonValueMMS1 = GlobalSettings.CvMMS1Value;
      ButtonValueMMS2 = GlobalSettings.CvMMS2Value;
      ButtonValueMMS3 = GlobalSettings.CvMMS3Value;
      ButtonValueMMS4 = GlobalSettings.CvMMS4Value;
      ButtonValueMMS5 = GlobalSettings.CvMMS5Value;
      ButtonValueMMSCOMBINED = GlobalSettings.CvMMSCombinedValue;
      ButtonValueAUX1 = GlobalSettings.CvAux1Value;
      ButtonValueAUX2 = GlobalSettings.CvAux2Value;
      ButtonValueO2 = GlobalSettings.CvO2Value;
      ButtonValueHRV = GlobalSettings.CvHRVValue;
      ButtonValueVMR = GlobalSettings.CvVRValue;
      ButtonValueRE1 = GlobalSettings.CvRE1Value;
      ButtonValueRE2 = GlobalSettings.CvRE2Value;
      ButtonValuePupil = GlobalSettings.CvPupilValue;
      ButtonValueBlink = GlobalSettings.CvBlinkValue;
    }
  }
}
