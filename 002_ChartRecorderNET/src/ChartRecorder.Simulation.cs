/*
 * Turns chart-pen button changes into trace sensitivity and centering adjustments, converts raw
 * temperature readings to degrees C, and plays back the embedded SimulationData resource as plot
 * packets. The button handler maps each pen's upper-cased name to a trace name on the single chart
 * dialog and, for some pens, refreshes a sensitivity annotation. The simulation loop runs as its
 * own thread: it reads the resource line by line and stamps every packet from one line with a
 * single CaptureTime value. For each channel whose Collect flag is set, it enqueues a packet on
 * PlotDataQueue under a lock on that queue. The loop is steered by the form's
 * SimulationDataThreadRun, SimulationConnected and SuspendDataAcquisition flags, and it reports
 * its end through SimulationDataThreadTerminated.
 */
namespace ChartRecorderNET
{
    using ZalriRio;
    using System;
    using System.Collections.Generic;
    using System.Media;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Speech.Synthesis;
    using System.Threading;
    using System.Windows.Forms;

    public partial class ChartRecorder : Form
    {
        /// <summary>
        /// Handles a value change on one of the moving button panel's pens; the pen's name picks
        /// which chart trace has its sensitivity adjusted and, unless
        /// DisableAutoCenterSensitivityAdjust is set, recentered. Every case passes the same 100.0
        /// argument and calls AdjustTraceSensitivity before CenterTrace, so centering acts on the
        /// trace at its new sensitivity.
        /// </summary>
        public void mbpButtonPanel_ValueChanged(object sender, EventArgs e)
        {
            // The as cast yields null for any sender that is not a ChartPen, and reading
            // ButtonName on the next line then throws a NullReferenceException, so this handler
            // only works when wired to ChartPen events.
            ChartPen source = sender as ChartPen;
            // Upper-casing lets the cases match the name whatever its casing; ToUpper uses the
            // current culture. A name with no matching case falls through the switch and changes
            // nothing.
            string name = source.ButtonName.ToUpper();
            // The trace name handed on is not always the button name: BP drives "Cardio", PLE
            // drives "Ear Raw", SPO2 drives "O2", each MMS n drives "MMS In n" and MMS ALL drives
            // "MMS Combined".
            switch (name)
            {
                case "EDA":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "EDA", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "EDA");
                    }
                    // The annotation shows the pen's value with two decimals, so a value of 1.5
                    // reads "EDA Sensitivity - 1.50"; the decimal separator follows the current
                    // culture. Only the EDA, RESP1, RESP2, BP and PGRAPH/PGAUGE cases update an
                    // annotation.
                    this.singleChartDialog.SetAnnotationText("EDASensitivity", "EDA Sensitivity - " + source.Value.ToString("F2"));
                    // With gain mirroring on, mbEDARaw.SynchronizeChanges is called with true when
                    // Delta is positive and false when it is negative; a zero Delta makes no call
                    // at all.
                    if (this.GlobalSettings.CvEDAGainMirroring)
                    {
                        double delta = source.Delta;
                        if (delta != 0.0)
                        {
                            this.MovingButtonPanel.mbEDARaw.SynchronizeChanges(delta > 0.0);
                        }
                    }
                    break;

                // The EDA RAW case only adjusts and centers its own trace; it sets no annotation
                // and makes no mirroring call back to the EDA pen.
                case "EDA RAW":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "EDA Raw", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "EDA Raw");
                    }
                    break;

                case "RESP1":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Resp1", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Resp1");
                    }
                    this.singleChartDialog.SetAnnotationText("RESP1Sensitivity", "RESP1 Sensitivity - " + source.Value.ToString("F2"));
                    break;

                case "RESP2":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Resp2", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Resp2");
                    }
                    this.singleChartDialog.SetAnnotationText("RESP2Sensitivity", "RESP2 Sensitivity - " + source.Value.ToString("F2"));
                    break;

                case "BP":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Cardio", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Cardio");
                    }
                    this.singleChartDialog.SetAnnotationText("BPSensitivity", "BP Sensitivity - " + source.Value.ToString("F2"));
                    break;

                case "PLE":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Ear Raw", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Ear Raw");
                    }
                    break;

                // PGRAPH and PGAUGE share one case, so either button name drives the same "PGraph"
                // trace and the same "PGaugeSensitivity" annotation.
                case "PGRAPH":
                case "PGAUGE":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "PGraph", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "PGraph");
                    }
                    this.singleChartDialog.SetAnnotationText("PGaugeSensitivity", "PGauge Sensitivity - " + source.Value.ToString("F2"));
                    break;

                case "CM":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "CM", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "CM");
                    }
                    break;

                case "TEMP":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Temp", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Temp");
                    }
                    break;

                case "MMS 1":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "MMS In 1", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "MMS In 1");
                    }
                    break;

                case "MMS 2":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "MMS In 2", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "MMS In 2");
                    }
                    break;

                case "MMS 3":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "MMS In 3", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "MMS In 3");
                    }
                    break;

                case "MMS 4":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "MMS In 4", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "MMS In 4");
                    }
                    break;

                case "MMS 5":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "MMS In 5", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "MMS In 5");
                    }
                    break;

                // MMS ALL adjusts the "MMS Combined" trace rather than any single MMS input trace.
                case "MMS ALL":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "MMS Combined", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "MMS Combined");
                    }
                    break;

                case "AUX 1":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Aux 1", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Aux 1");
                    }
                    break;

                case "AUX 2":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Aux 2", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Aux 2");
                    }
                    break;

                case "SPO2":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "O2", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "O2");
                    }
                    break;

                case "PUPIL":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Pupil", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Pupil");
                    }
                    break;

                case "BLINK":
                    this.MovingButtonPanel.AdjustTraceSensitivity(this.singleChartDialog.Chart, source, "Blink", 100.0);
                    if (!this.DisableAutoCenterSensitivityAdjust)
                    {
                        this.MovingButtonPanel.CenterTrace(this.singleChartDialog.Chart, source, "Blink");
                    }
                    break;
            }
        }

        /// <summary>
        /// Closing through the base Form.Close raises the form's closing events, and a handler that
        /// cancels FormClosing keeps the form open.
        /// </summary>
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Converts a raw Datapac reading to degrees C with a cubic polynomial in x. Inputs outside
        /// 35000 to 55489 return the sentinel -9999.0 instead of extrapolating, so both 30000 and
        /// 60000 give -9999.0, and a caller that does not test for it will treat it as a real
        /// temperature.
        /// </summary>
        public double DatapacRawToDegreesC(double x)
        {
            // Both bounds are inclusive: exactly 35000.0 or exactly 55489.0 still goes through the
            // polynomial.
            if ((x > 55489.0) || (x < 35000.0))
            {
                return -9999.0;
            }
            // x is cubed directly; for x up to 55489 the cube is about 1.7E14, which a double
            // holds without overflow.
            return ((((-1.6109471151786099E-12 * (x * (x * x))) + (0.000000191736210573376 * (x * x))) - (0.00923991939941859 * x)) + 197.726788421498);
        }

        /// <summary>
        /// Counterpart for Paragon readings, whose valid range is negative: x must lie from -27800
        /// to -17300 inclusive, so -10000 (above the upper bound) or -30000 (below the lower one)
        /// returns -9999.0.
        /// </summary>
        public double ParagonRawToDegreesC(double x)
        {
            if ((x > -17300.0) || (x < -27800.0))
            {
                return -9999.0;
            }
            // Unlike the Datapac formula, the linear term here is added rather than subtracted,
            // which matches the negative input range.
            return (((1.23758259986351E-11 * (x * (x * x))) + (0.000000732757967565441 * (x * x))) + (0.017688566761521 * x) + 191.251718462955);
        }

        /// <summary>
        /// Producer loop for simulated acquisition; it keeps cycling through the resource's lines
        /// until SimulationDataThreadRun is cleared, then sets SimulationDataThreadTerminated.
        /// </summary>
        public void SimulationDataThread()
        {
            new Common.CLocale().SetPreferredCulture();
            // Splitting on '\n' alone leaves any trailing '\r' on each line; the Trim applied to
            // each line removes it before the fields are split.
            string[] strArray = ChartRecorderNET.Properties.Resources.SimulationData.Split(new char[] { '\n' });
            int index = 1;
            // captureTime is reread once per accepted line, so every packet from one line carries
            // the same Time even if CaptureTime changes while that line is being processed.
            double captureTime = this.CaptureTime;
            // num3 holds the last raw field 7 value. It is only updated when CollectPGAUGE is on,
            // so with that flag off the MMS combined sum uses 0.0, or whatever field 7 held the
            // last time the flag was on.
            double num3 = 0.0;
            // Clearing SimulationDataThreadRun ends the loop only when control returns here, which
            // can take up to about 100 ms of sleep plus one line's processing.
            while (this.SimulationDataThreadRun)
            {
                // While disconnected the thread polls every 100 ms and keeps its place in the
                // data, so reconnecting resumes at the same line.
                if (!this.SimulationConnected)
                {
                    Thread.Sleep(100);
                    continue;
                }
                // The 10 ms sleep paces playback to at most about 100 lines a second; parsing time
                // and the system timer's resolution make the real rate lower.
                Thread.Sleep(10);
                // While suspended, index does not advance, so playback pauses on the current line
                // rather than skipping ahead.
                if (!this.SuspendDataAcquisition)
                {
                    string[] strArray2 = strArray[index].Trim().Split(new char[] { ',' });
                    // A line whose first field is empty, such as a blank line, or contains "THE
                    // END" produces no packets, but index still advances past it.
                    if ((strArray2[0].Length > 0) && !strArray2[0].Contains("THE END"))
                    {
                        captureTime = this.CaptureTime;
                        // A BASE packet with value 0 is queued first for every accepted line,
                        // ahead of any channel packet and whichever channels are collected.
                        Common.PlotDataPacket item = new Common.PlotDataPacket {
                            PacketType = Common.PlotDataPacketType.BASE,
                            Time = captureTime,
                            Value = 0.0
                        };
                        // Each Enqueue takes the queue's lock on its own, so the packets from one
                        // line are added in separate lock acquisitions rather than as one batch.
                        Queue<Common.PlotDataPacket> plotDataQueue = this.PlotDataQueue;
                        lock (plotDataQueue)
                        {
                            this.PlotDataQueue.Enqueue(item);
                        }
                        // With the right-margin gap setting on, an extra BASEOFFSET packet is
                        // stamped 2.0 after the line's time, so a line at 12.5 also yields a
                        // BASEOFFSET at 14.5.
                        if (this.GlobalSettings.CrRightMarginGap)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.BASEOFFSET,
                                Time = captureTime + 2.0,
                                Value = 0.0
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // Channel values are the parsed field plus that channel's Offset property,
                        // so an offset of 0.5 turns a field of 3.0 into 3.5; the meter packets
                        // further down are queued without any offset.
                        if (this.CollectEDA)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.EDA,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0]) + this.OffsetEDA
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // The raw channel queues two packets: field 1 plus OffsetRaw, and field 18
                        // unchanged as a KOHMSMETER reading.
                        if (this.CollectRaw)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.EDA_RAW,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[1]) + this.OffsetRaw
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.KOHMSMETER,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x12])
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // BP queues three packets with the same time: field 2 plus OffsetBP, field
                        // 19 unchanged as BPMETER, and the meterBPM control's current Value as
                        // BPMMETER.
                        if (this.CollectBP)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.BP,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[2]) + this.OffsetBP
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.BPMETER,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x13])
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.BPMMETER,
                                Time = captureTime,
                                Value = this.meterBPM.Value
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // RESP1 and RESP2 come from fields 3 and 4 with their own offsets.
                        if (this.CollectR1)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.RESP1,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[3]) + this.OffsetR1
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        if (this.CollectR2)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.RESP2,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[4]) + this.OffsetR2
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // Field 7 is parsed twice: once raw into num3 for the MMS combined sum,
                        // and once with OffsetPGAUGE added for the plotted PGRAPH value.
                        if (this.CollectPGAUGE)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.PGRAPH,
                                Time = captureTime
                            };
                            num3 = Convert.ToDouble(strArray2[7]);
                            item.Value = Convert.ToDouble(strArray2[7]) + this.OffsetPGAUGE;
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // Temperature queues field 8 plus OffsetTEMP and field 20 unchanged as
                        // TEMPMETER; neither value passes through DatapacRawToDegreesC or
                        // ParagonRawToDegreesC here.
                        if (this.CollectTEMP)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.TEMP,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[8]) + this.OffsetTEMP
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.TEMPMETER,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[20])
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // The PLE packet comes from field 6, and the CM packet below comes from
                        // field 9.
                        if (this.CollectEarRaw)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.PLE,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[6]) + this.OffsetEarRaw
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        if (this.CollectCM)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.CM,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[9]) + this.OffsetCM
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // A "*" in field 10 skips all six MMS packets for the line, the combined
                        // one included. Only field 10 is tested, so fields 11 to 14 must be
                        // numeric whenever field 10 is not "*" and an MMS flag that reads them is
                        // on.
                        if (strArray2[10] != "*")
                        {
                            if (this.CollectMMS1)
                            {
                                item = new Common.PlotDataPacket {
                                    PacketType = Common.PlotDataPacketType.MMS1,
                                    Time = captureTime,
                                    Value = Convert.ToDouble(strArray2[10]) + this.OffsetMMS1
                                };
                                plotDataQueue = this.PlotDataQueue;
                                lock (plotDataQueue)
                                {
                                    this.PlotDataQueue.Enqueue(item);
                                }
                            }
                            if (this.CollectMMS2)
                            {
                                item = new Common.PlotDataPacket {
                                    PacketType = Common.PlotDataPacketType.MMS2,
                                    Time = captureTime,
                                    Value = Convert.ToDouble(strArray2[11]) + this.OffsetMMS2
                                };
                                plotDataQueue = this.PlotDataQueue;
                                lock (plotDataQueue)
                                {
                                    this.PlotDataQueue.Enqueue(item);
                                }
                            }
                            if (this.CollectMMS3)
                            {
                                item = new Common.PlotDataPacket {
                                    PacketType = Common.PlotDataPacketType.MMS3,
                                    Time = captureTime,
                                    Value = Convert.ToDouble(strArray2[12]) + this.OffsetMMS3
                                };
                                plotDataQueue = this.PlotDataQueue;
                                lock (plotDataQueue)
                                {
                                    this.PlotDataQueue.Enqueue(item);
                                }
                            }
                            if (this.CollectMMS4)
                            {
                                item = new Common.PlotDataPacket {
                                    PacketType = Common.PlotDataPacketType.MMS4,
                                    Time = captureTime,
                                    Value = Convert.ToDouble(strArray2[13]) + this.OffsetMMS4
                                };
                                plotDataQueue = this.PlotDataQueue;
                                lock (plotDataQueue)
                                {
                                    this.PlotDataQueue.Enqueue(item);
                                }
                            }
                            if (this.CollectMMS5)
                            {
                                item = new Common.PlotDataPacket {
                                    PacketType = Common.PlotDataPacketType.MMS5,
                                    Time = captureTime,
                                    Value = Convert.ToDouble(strArray2[14]) + this.OffsetMMS5
                                };
                                plotDataQueue = this.PlotDataQueue;
                                lock (plotDataQueue)
                                {
                                    this.PlotDataQueue.Enqueue(item);
                                }
                            }
                            if (this.CollectMMSCOMBINED)
                            {
                                // The sum is fields 10 through 14 plus a fifth of num3: with those
                                // fields at 1, 2, 3, 4 and 5 and num3 at 10 it is 15 + 2 = 17,
                                // before OffsetMMSCOMBINED is added. All five fields are parsed
                                // here even when the single MMS flags are off.
                                item = new Common.PlotDataPacket {
                                    PacketType = Common.PlotDataPacketType.MMSCOMBINED,
                                    Time = captureTime,
                                    Value = ((((Convert.ToDouble(strArray2[14]) + Convert.ToDouble(strArray2[13])) + Convert.ToDouble(strArray2[12])) + Convert.ToDouble(strArray2[11])) + Convert.ToDouble(strArray2[10])) + (num3 / 5.0)
                                };
                                item.Value += this.OffsetMMSCOMBINED;
                                plotDataQueue = this.PlotDataQueue;
                                lock (plotDataQueue)
                                {
                                    this.PlotDataQueue.Enqueue(item);
                                }
                            }
                        }
                        // AUX1 and AUX2 read fields 15 and 16 with their own offsets.
                        if (this.CollectAUX1)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.AUX1,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[15]) + this.OffsetAUX1
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        if (this.CollectAUX2)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.AUX2,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x10]) + this.OffsetAUX2
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // O2 queues field 17 plus OffsetO2, and field 21 unchanged as O2METER.
                        if (this.CollectO2)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.O2,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x11]) + this.OffsetO2
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.O2METER,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x15])
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // Pupil reads field 23 with OffsetPupil added.
                        if (this.CollectPupil)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.PUPIL,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x17]) + this.OffsetPupil
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // Gaze queues an X packet from field 24 and a Y packet from field 25, both
                        // without any offset.
                        if (this.CollectGaze)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.GAZEX,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x18])
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.GAZEY,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x19])
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                        // Blink reads field 26, the highest field index this loop uses.
                        if (this.CollectBlink)
                        {
                            item = new Common.PlotDataPacket {
                                PacketType = Common.PlotDataPacketType.BLINK,
                                Time = captureTime,
                                Value = Convert.ToDouble(strArray2[0x1a]) + this.OffsetBlink
                            };
                            plotDataQueue = this.PlotDataQueue;
                            lock (plotDataQueue)
                            {
                                this.PlotDataQueue.Enqueue(item);
                            }
                        }
                    }
                    // When not suspended, index advances after every line, whether or not the line
                    // produced packets, and wraps to 1 at the end, so the data repeats until the
                    // thread is told to stop.
                    index++;
                    if (index >= strArray.Length)
                    {
                        index = 1;
                    }
                    // Sleep(0) gives up the rest of the current time slice to other ready threads
                    // before the next pass.
                    Thread.Sleep(0);
                }
            }
            // Signals that the loop has ended. An exception thrown inside the loop leaves the
            // method before this line, so in that case the flag stays unset.
            this.SimulationDataThreadTerminated = true;
        }
    }
}
