/*
 * Handles the pen controls on the moving button panel of the chart recorder form. Each pen's
 * button name is upper-cased and mapped to a chart channel name (for example PLE to Ear Raw, BP to
 * Cardio, SPO2 to O2, MMS ALL to MMS Combined), and that channel is then re-centered or re-scaled.
 * A left click and a pen drag both route to AdjustCenterTrace, passing the channel's offset field
 * by reference. The exceptions are that a click goes straight to MovingButtonPanel.CenterTrace
 * when DisableAutoCenterSensitivityAdjust is set, and a drag does nothing unless
 * EnableAutoCenterOnPenControlDrag is set. DoSwimLanes sizes each visible channel's Y axis from
 * its recent data range and the count of visible pens, then positions it from the pen's place on
 * the panel. ForceCentering resets a pen's sensitivity at 100, centers its trace on the
 * single-chart dialog, and refreshes a sensitivity annotation for a few channels.
 */
using System;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;
using ZalriRio;
using System.Runtime.CompilerServices;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : System.Windows.Forms.Form
    {
        /// <summary>
        /// Event handler for a left click on a pen indicator; it re-centers the channel that
        /// belongs to the clicked pen, either through the offset-tracking path or directly on the
        /// single-chart dialog.
        /// </summary>
        public void MovingButtonPanel_IndicatorLeftClicked(object sender, EventArgs e)
        {
            // The sender must be a ChartPen: any other sender makes this null, and the ButtonName
            // read in the switch below then throws a NullReferenceException.
            ChartPen button = sender as ChartPen;

            // With the flag clear, AdjustCenterTrace gets the channel's offset field by ref, so it
            // can write a new offset back into that field, plus the panel's own pen member for
            // that channel; with the flag set, the else branch centers on singleChartDialog.Chart
            // and passes no offset at all.
            if (!DisableAutoCenterSensitivityAdjust)
            {
                // Matching is done on the upper-cased button name, so "Eda Raw" and "EDA RAW" take
                // the same case; a name that matches no case leaves the trace untouched.
                switch (button.ButtonName.ToUpper())
                {
                    case "EDA":
                        {
                            AdjustCenterTrace(ref OffsetEDA, MovingButtonPanel.mbEDA, "EDA");
                        }
                        break;
                    // The case label is the pen's button text and the third argument is the chart
                    // channel name; the two differ for several pens, so both must be kept in step
                    // when a pen is added or renamed.
                    case "EDA RAW":
                        {
                            AdjustCenterTrace(ref OffsetRaw, MovingButtonPanel.mbEDARaw, "EDA Raw");
                        }
                        break;
                    // The BP pen drives the channel named Cardio.
                    case "BP":
                        {
                            AdjustCenterTrace(ref OffsetBP, MovingButtonPanel.mbBP, "Cardio");
                        }
                        break;
                    case "RESP1":
                        {
                            AdjustCenterTrace(ref OffsetR1, MovingButtonPanel.mbResp1, "Resp1");
                        }
                        break;
                    case "RESP2":
                        {
                            AdjustCenterTrace(ref OffsetR2, MovingButtonPanel.mbResp2, "Resp2");
                        }
                        break;
                    // The PLE pen drives the channel named Ear Raw, using the OffsetEarRaw field.
                    case "PLE":
                        {
                            AdjustCenterTrace(ref OffsetEarRaw, MovingButtonPanel.mbEarRaw, "Ear Raw");
                        }
                        break;
                    // Two button names, PGRAPH and PGAUGE, share one channel, one offset field and
                    // one panel pen.
                    case "PGRAPH":
                    case "PGAUGE":
                        {
                            AdjustCenterTrace(ref OffsetPGAUGE, MovingButtonPanel.mbPGraph, "PGraph");
                        }
                        break;
                    case "CM":
                        {
                            AdjustCenterTrace(ref OffsetCM, MovingButtonPanel.mbCM, "CM");
                        }
                        break;
                    case "TEMP":
                        {
                            AdjustCenterTrace(ref OffsetTEMP, MovingButtonPanel.mbTemp, "Temp");
                        }
                        break;
                    // Each MMS pen n maps to the channel "MMS In n" and to its own offset field.
                    case "MMS 1":
                        {
                            AdjustCenterTrace(ref OffsetMMS1, MovingButtonPanel.mbMMS1, "MMS In 1");
                        }
                        break;
                    case "MMS 2":
                        {
                            AdjustCenterTrace(ref OffsetMMS2, MovingButtonPanel.mbMMS2, "MMS In 2");
                        }
                        break;
                    case "MMS 3":
                        {
                            AdjustCenterTrace(ref OffsetMMS3, MovingButtonPanel.mbMMS3, "MMS In 3");
                        }
                        break;
                    case "MMS 4":
                        {
                            AdjustCenterTrace(ref OffsetMMS4, MovingButtonPanel.mbMMS4, "MMS In 4");
                        }
                        break;
                    case "MMS 5":
                        {
                            AdjustCenterTrace(ref OffsetMMS5, MovingButtonPanel.mbMMS5, "MMS In 5");
                        }
                        break;
                    // MMS ALL maps to the combined MMS channel.
                    case "MMS ALL":
                        {
                            AdjustCenterTrace(ref OffsetMMSCOMBINED, MovingButtonPanel.mbMMSCombined, "MMS Combined");
                        }
                        break;
                    case "AUX 1":
                        {
                            AdjustCenterTrace(ref OffsetAUX1, MovingButtonPanel.mbAux1, "Aux 1");
                        }
                        break;
                    case "AUX 2":
                        {
                            AdjustCenterTrace(ref OffsetAUX2, MovingButtonPanel.mbAux2, "Aux 2");
                        }
                        break;
                    // SPO2 maps to the channel named O2.
                    case "SPO2":
                        {
                            AdjustCenterTrace(ref OffsetO2, MovingButtonPanel.mbO2, "O2");
                        }
                        break;
                    case "PUPIL":
                        {
                            AdjustCenterTrace(ref OffsetPupil, MovingButtonPanel.mbPupil, "Pupil");
                        }
                        break;
                    case "BLINK":
                        {
                            AdjustCenterTrace(ref OffsetBlink, MovingButtonPanel.mbBlink, "Blink");
                        }
                        break;
                }
            }
            else
            {
                // This branch uses the clicked pen itself, not the panel's named pen member, and
                // keeps no offset, so repeated clicks depend only on what CenterTrace computes
                // from the chart.
                switch (button.ButtonName.ToUpper())
                {
                    case "EDA":
                        {
                            // The channel names here match those in the first branch, so either
                            // branch acts on the same trace.
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "EDA");
                        }
                        break;
                    case "EDA RAW":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "EDA Raw");
                        }
                        break;
                    case "RESP1":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Resp1");
                        }
                        break;
                    case "RESP2":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Resp2");
                        }
                        break;
                    case "BP":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Cardio");
                        }
                        break;
                    case "PLE":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Ear Raw");
                        }
                        break;
                    case "PGRAPH":
                    case "PGAUGE":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "PGraph");
                        }
                        break;
                    case "CM":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "CM");
                        }
                        break;
                    case "TEMP":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Temp");
                        }
                        break;
                    case "MMS 1":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 1");
                        }
                        break;
                    case "MMS 2":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 2");
                        }
                        break;
                    case "MMS 3":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 3");
                        }
                        break;
                    case "MMS 4":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 4");
                        }
                        break;
                    case "MMS 5":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 5");
                        }
                        break;
                    case "MMS ALL":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS Combined");
                        }
                        break;
                    case "AUX 1":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Aux 1");
                        }
                        break;
                    case "AUX 2":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Aux 2");
                        }
                        break;
                    case "SPO2":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "O2");
                        }
                        break;
                    case "PUPIL":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Pupil");
                        }
                        break;
                    case "BLINK":
                        {
                            MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Blink");
                        }
                        break;
                }
            }
        }


        /// <summary>
        /// Event handler raised when a pen control has been dragged; it re-runs the offset-tracking
        /// center for that pen's channel.
        /// </summary>
        public void MovingButtonPanel_PenControlMoved(object sender, EventArgs e)
        {         
            // Dragging re-centers only when this option is enabled; otherwise the drag leaves the
            // trace scale and offset as they are.
            if(!EnableAutoCenterOnPenControlDrag)
            {
                return;
            }

            // As in the click handler, the sender must be a ChartPen or the switch below throws.
            ChartPen button = sender as ChartPen;

            // This switch has the same cases as the click handler's first branch except TEMP, so
            // dragging a pen named TEMP changes nothing.
            switch (button.ButtonName.ToUpper())
            {
                case "EDA":
                {
                    AdjustCenterTrace(ref OffsetEDA, MovingButtonPanel.mbEDA, "EDA");
                }
                break;
                case "EDA RAW":
                {
                    AdjustCenterTrace(ref OffsetRaw, MovingButtonPanel.mbEDARaw, "EDA Raw");
                }
                break;
                case "BP":
                {
                    AdjustCenterTrace(ref OffsetBP, MovingButtonPanel.mbBP, "Cardio");
                }
                break;
                case "RESP1":
                {
                    AdjustCenterTrace(ref OffsetR1, MovingButtonPanel.mbResp1, "Resp1");
                }
                break;
                case "RESP2":
                {
                   AdjustCenterTrace(ref OffsetR2, MovingButtonPanel.mbResp2, "Resp2");
                }
                break;
                case "PLE":
                {
                    AdjustCenterTrace(ref OffsetEarRaw, MovingButtonPanel.mbEarRaw, "Ear Raw");
                }
                break;
                // PGRAPH and PGAUGE again share the PGraph channel and the OffsetPGAUGE field.
                case "PGRAPH":
                case "PGAUGE":
                {
                    AdjustCenterTrace(ref OffsetPGAUGE, MovingButtonPanel.mbPGraph, "PGraph");
                }
                break;
                case "CM":
                {
                    AdjustCenterTrace(ref OffsetCM, MovingButtonPanel.mbCM, "CM");
                }
                break;
                case "MMS 1":
                {
                    AdjustCenterTrace(ref OffsetMMS1, MovingButtonPanel.mbMMS1, "MMS In 1");
                }
                break;
                case "MMS 2":
                {
                    AdjustCenterTrace(ref OffsetMMS2, MovingButtonPanel.mbMMS2, "MMS In 2");
                }
                break;
                case "MMS 3":
                {
                    AdjustCenterTrace(ref OffsetMMS3, MovingButtonPanel.mbMMS3, "MMS In 3");
                }
                break;
                case "MMS 4":
                {
                    AdjustCenterTrace(ref OffsetMMS4, MovingButtonPanel.mbMMS4, "MMS In 4");
                }
                break;
                case "MMS 5":
                {
                    AdjustCenterTrace(ref OffsetMMS5, MovingButtonPanel.mbMMS5, "MMS In 5");
                }
                break;
                // The combined MMS pen uses its own offset field, separate from the five single
                // MMS offsets.
                case "MMS ALL":
                {
                    AdjustCenterTrace(ref OffsetMMSCOMBINED,MovingButtonPanel.mbMMSCombined , "MMS Combined");
                }
                break;
                case "AUX 1":
                {
                    AdjustCenterTrace(ref OffsetAUX1, MovingButtonPanel.mbAux1, "Aux 1");
                }
                break;
                case "AUX 2":
                {
                    AdjustCenterTrace(ref OffsetAUX2, MovingButtonPanel.mbAux2, "Aux 2");
                }
                break;
                case "SPO2":
                {
                    AdjustCenterTrace(ref OffsetO2, MovingButtonPanel.mbO2, "O2");
                }
                break;
                case "PUPIL":
                {
                    AdjustCenterTrace(ref OffsetPupil, MovingButtonPanel.mbPupil, "Pupil");
                }
                break;
                case "BLINK":
                {
                    AdjustCenterTrace(ref OffsetBlink, MovingButtonPanel.mbBlink, "Blink");
                }
                break;
            }
        }

        /// <summary>
        /// Lays out the visible pens' channels on the given plot. Each channel's Y axis is sized
        /// from the spread of its data inside the current X window, and the axis minimum is set
        /// from the pen's vertical position on the panel.
        /// </summary>
        public void DoSwimLanes(Plot Chart)
        {
            double Max;
            double Min;
            double Span;

            //put the Exisiting Values on each of the channels
            double Range = Chart.XAxes[0].Span;

            // The visible pen count scales every axis span below. With no visible pens the method
            // returns before touching any axis, which keeps every span from being multiplied by
            // zero.
            double pensVisible = MovingButtonPanel.GetPensVisible();
            if (pensVisible == 0) return;

            // Every panel control is visited, but only visible ones are used; a visible control is
            // cast to ChartPen, so a visible control of another type would make p null and fail at
            // the ButtonName read.
            foreach (Control c in MovingButtonPanel.Controls)
            {
                if (c.Visible)
                {
                    ChartPen p = c as ChartPen;
                    string cName = p.ButtonName;
                    // Maps button text to the channel name used as the key into Chart.Channels;
                    // names with no case, such as EDA or RESP1, keep the button's own spelling and
                    // case.
                    switch (cName.ToUpper())
                    {
                        case "PGAUGE": cName = "PGRAPH"; break;
                        case "PLE": cName = "EAR RAW"; break;
                        case "BP": cName = "CARDIO"; break;
                        // EAR appears only in this mapping and becomes EAR RATE; the handlers
                        // above have no EAR case.
                        case "EAR": cName = "EAR RATE"; break;
                        case "MMS 1": cName = "MMS IN 1";break;
                        case "MMS 2": cName = "MMS IN 2"; break;
                        case "MMS 3": cName = "MMS IN 3"; break;
                        case "MMS 4": cName = "MMS IN 4"; break;
                        case "MMS 5": cName = "MMS IN 5";break;
                        case "MMS ALL":cName = "MMS COMBINED";break;
                        case "SPO2": cName = "O2"; break;
                    }
                    
                    // Count is the number of stored points; a channel with no points is skipped
                    // entirely, leaving its axis as it was.
                    int LastEntry = Chart.Channels[cName].Count;
                    if (LastEntry > 0)
                    {
                        // The X of the newest point is the right edge of the window being
                        // measured.
                        double xValue = Chart.Channels[cName].GetX(LastEntry - 1);
                        // Look back one full X-axis span from the newest point; for example a
                        // newest X of 100 with an axis span of 30 gives a scan start of 70.
                        double scanBackValue = xValue - Range;
                        double Stepping = 1;
                        double Steps;

                        // Clamped at zero so that a recording shorter than one axis span scans
                        // from its beginning.
                        if (scanBackValue < 0) scanBackValue = 0;
                        // Converts the scan start X into the index of the nearest stored point;
                        // the loop casts it to int to use it as a start index.
                        double startValue = Chart.Channels[cName].CalculateXValueNearestIndex(scanBackValue);
                        // Sample budget: the loop stride is derived from this so that roughly this
                        // many points are read.
                        int nPoints = 160; //choose approximately 160 points
                        // The variables are named the other way round: Max starts at the largest
                        // double and ends as the lowest Y seen, and Min starts at the smallest
                        // double and ends as the highest Y seen.
                        Max = Double.MaxValue;
                        Min = Double.MinValue;

                        // A window narrower than 5 X units is not measured, and the channel's axis
                        // is left unchanged for this pass.
                        if ((xValue - scanBackValue) < 5)
                        {
                            //Skip, not enough points
                        }
                        else
                        {
                            // The stride is LastEntry / 160 + 1 using integer division over the
                            // whole point count, not just the window; 1600 points give a stride of
                            // 11, and any count below 160 gives a stride of 1, reading every
                            // point.
                            for (int i = (int)startValue; i < LastEntry; i = (i + (LastEntry / nPoints)) + 1)
                            {
                                // Min keeps the highest sample and Max the lowest, as set up
                                // above.
                                double Ycheck = Chart.Channels[cName].GetY(i);
                                if (Ycheck > Min) Min = Ycheck;
                                if (Ycheck < Max) Max = Ycheck;
                            }

                            // Span is highest minus lowest, the vertical spread of the sampled
                            // data in the window.
                            Span = Min - Max;
                            // The spread is floored at 30 so that a flat or nearly flat trace
                            // still gets a usable axis span; a spread of 4 becomes 30.
                            if (Span < 30.0) Span = 30.0;

                            // Selects a scale factor per channel: EDA and EDA RAW get 0.5 and
                            // every other channel, listed or not, gets 1.5, so the listed MMS,
                            // PGRAPH and combined cases give the same result as the default.
                            switch (cName.ToUpper())
                            {
                                case "CARDIO": Stepping = 1.5; break;
                                case "EDA": Stepping = 0.5; break;
                                case "EDA RAW": Stepping = 0.5; break;
                                case "MMS IN 1":
                                case "MMS IN 2":
                                case "MMS IN 3":
                                case "MMS IN 4":
                                case "MMS IN 5":
                                case "PGRAPH": Stepping = 1.5; break;
                                case "MMS COMBINED": Stepping = 1.5; break;
                                default: Stepping = 1.5; break;
                            }

                            // Axis span = factor × visible pens × data spread; with 3 pens, a
                            // spread of 30 and factor 1.5 this is 135, so the data fills about a
                            // third of a third of the axis height.
                            Chart.Channels[cName].YAxis.Span = Stepping * pensVisible * Span;

                            // The pen's position as a fraction of the chart height, for example
                            // 100 / 400 = 0.25; both are cast to double so the division does not
                            // truncate to 0.
                            double v = (double)p.Position / (double)Chart.Height;

                            Steps = 0;
                            // Converts the fractional pen position into Y-axis units.
                            Steps = (v * Chart.Channels[cName].YAxis.Span);
                            // Adds the lowest sample and half the spread to that offset, giving
                            // the value that will sit at the top of the axis (the data midpoint
                            // shifted by the pen position).
                            Steps = Max + (Span / 2) + Steps;
                            
                            // Min is set so that Min + Span equals Steps. Worked example: lowest
                            // 10, highest 50 gives a spread of 40; EDA with 2 pens gives an axis
                            // span of 0.5 × 2 × 40 = 40; a pen at 0.25 of the height gives 10;
                            // Steps = 10 + 20 + 10 = 40; Min = 40 − 40 = 0.
                            Chart.Channels[cName].YAxis.Min = Steps - Chart.Channels[cName].YAxis.Span;
                            // Once the axis is final, the pen's ZapValue is read back from the
                            // channel through the panel, using 100 as the third argument.
                            p.ZapValue = MovingButtonPanel.GetPenValueFromChannel(Chart, cName, 100);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resets one pen's trace on the single-chart dialog: sensitivity is set first, at 100, and
        /// then the trace is centered, for the channel chosen by the pen's upper-cased button name.
        /// </summary>
        public void ForceCentering(ChartPen button)
        {
            // The name-to-channel mapping matches the click handler; a name with no case does
            // nothing.
            switch (button.ButtonName.ToUpper())
            {
                case "EDA":
                {
                    // Sensitivity is applied before centering, so CenterTrace works on the axis
                    // left by AdjustTraceSensitivity.
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "EDA", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "EDA");
                    // The annotation text is built from button.Value after both calls and
                    // formatted to two decimals; only EDA, RESP1, RESP2, BP and PGRAPH/PGAUGE
                    // update an annotation, and each uses its own annotation key.
                    singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + button.Value.ToString("F2"));
                }
                break;
                case "EDA RAW":
                {
                    // EDA RAW is re-scaled and centered but sets no annotation, as with every case
                    // below that has no SetAnnotationText call.
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "EDA Raw", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "EDA Raw");
                }
                break;
                case "RESP1":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Resp1", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Resp1");
                    singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + button.Value.ToString("F2"));
                }
                break;
                case "RESP2":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Resp2", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Resp2");
                    singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + button.Value.ToString("F2"));
                }
                break;
                case "BP":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Cardio", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Cardio");
                    singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + button.Value.ToString("F2"));
                }
                break;
                case "PLE":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Ear Raw", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Ear Raw");
                }
                break;
                // Both names share the PGraph channel and the PGaugeSensitivity annotation key.
                case "PGRAPH":
                case "PGAUGE":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "PGraph", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "PGraph");
                    singleChartDialog.SetAnnotationText("PGaugeSensitivity", "PGauge Sensitivity - " + button.Value.ToString("F2"));
                }
                break;
                case "CM":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "CM", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "CM");
                }
                break;
                case "TEMP":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Temp", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Temp");
                }
                break;
                case "MMS 1":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 1", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 1");
                }
                break;
                case "MMS 2":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 2", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 2");
                }
                break;
                case "MMS 3":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 3", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 3");
                }
                break;
                case "MMS 4":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 4", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 4");
                }
                break;
                case "MMS 5":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS In 5", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS In 5");
                }
                break;
                case "MMS ALL":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "MMS Combined", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "MMS Combined");
                }
                break;
                case "AUX 1":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Aux 1", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Aux 1");
                }
                break;
                case "AUX 2":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Aux 2", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Aux 2");
                }
                break;
                case "SPO2":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "O2", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "O2");
                }
                break;
                case "PUPIL":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Pupil", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Pupil");
                }
                break;
                // BLINK is the last mapped name; a pen added to the panel needs a case here and in
                // the handlers above, or forcing its center has no effect.
                case "BLINK":
                {
                    MovingButtonPanel.AdjustTraceSensitivity(singleChartDialog.Chart, button, "Blink", 100);
                    MovingButtonPanel.CenterTrace(singleChartDialog.Chart, button, "Blink");
                }
                break;
            }
        }
    }
}
