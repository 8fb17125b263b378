/*
 * Runs the worker loop that polls up to three acquisition streams through DatastreamDLL, decodes
 * each frame into channel values, filters them, and queues timestamped PlotDataPacket items for
 * the chart. Each pass first restores connections in a fixed priority: the Paragon stream is tried
 * before the polygraph stream, and the MMS stream is polled only while one of those two is
 * connected. Decoded values live in locals that persist across passes, so a channel that the
 * current packet does not carry keeps its last value. The IF_ filter objects, PlotDataQueue, the
 * connection flags and xFactor are shared with the rest of the form, and the queue and xFactor are
 * touched under locks. When AcquireDataThreadRun turns false the loop exits, every stream and the
 * gaze reader are stopped, and AcquireDataThreadTerminated is set last.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Speech.Synthesis;

using Iocomp.Instrumentation;

using Kennedy.ManagedHooks;
using ChartRecorderNET.Properties;
using Common;
using ZalriRio;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
        /// <summary>
        /// Blocks until AcquireDataThreadRun is cleared, so it must run on its own thread rather
        /// than the UI thread.
        /// </summary>
        public void AcquireDataThread() //thread method
        {
            // Start is called only when IsGazepointInstalled reports true, while Stop and
            // StopGazepoint are called at exit either way.
            GazeptGP3HD150 GpIO = new GazeptGP3HD150();

            // Applied once on this worker thread before the loop starts, so any culture-dependent
            // work on this thread uses that setting.
            new CLocale().SetPreferredCulture();

            // Read error code that counts as a pause rather than a lost link: the connection flag
            // stays set, no restart is tried, and the pass simply has no data from that stream.
            const int POLY_ERROR_COMMSTOPPED = 997;
            int polyTimeoutMS;

            // Per-read timeout in milliseconds for every stream read; when all three reads time
            // out, one pass can block for about 450 ms plus the 5 ms sleep.
            polyTimeoutMS = 150;
            // Paragon frame: eight 24-bit channels in bytes 0-23, then single-byte Ear and O2
            // values in bytes 24 and 25; byte 26 is not read here.
            byte[] buff = new byte[27];
            // Polygraph and MMS frames share one layout: bytes 0-5 hold three big-endian 16-bit
            // values and byte 6 is the packet type.
            byte[] buffpoly = new byte[7];
            byte[] buffMMS = new byte[7];

            // Countdown of loop passes between MMS start attempts while MMS is disconnected.
            int CheckMMSTime = 30;
            // These channel values outlive each pass, so a channel missing from the current packet
            // is plotted with its previous value.
            double rawAutoVal = 0;
            double RawAutoGsr = 0;
            double tTempC = 0;
            double in1 = 0;
            double in2 = 0;
            double in3 = 0;
            double in4 = 0;
            double in5 = 0;
            double resp1 = 0;
            double resp2 = 0;
            double bp = 0;
            double gsr = 0;
            double cm = 0;
            double pgauge = 0;
            double basePGauge = 0;
            double combinedMMS = 0;
            double Pupil = 0;
            double aux1 = 0;
            double aux2 = 0;
            double Ear = 0;
            double O2 = 0;
            double UGaze = 0;
            double VGaze = 0;
            double UGazeSmooth = 0;
            double VGazeSmooth = 0;
            double Blink = 0;
            // LastPupil is the value plotted; LastValidPupil holds the last filtered non-negative
            // diameter so that a blink can repeat it.
            double LastPupil = 0;
            double LastValidPupil = 0;
            // Scale applied to every MMS input count before filtering, e.g. a count of 1000
            // becomes 200.
            const double INSQUARED = 0.2; //mV
            // Byte weights for the 24-bit Paragon decode; dividing by 256 drops the low byte,
            // while dividing by 16 keeps four more bits for the raw GSR channel.
            int scale1 = 65536;
            int scale2 = 256;
            int scale3 = 16;
            // INCREMENT and PointCount set the spacing in seconds and the number of plotted points
            // for one pass; both are reset each pass from changeInFilter.
            double INCREMENT;
            double CaptureTimeWork;
            double CaptureTimeStart;
            int PointCount;

            int i;

            // Copy of xFactor taken under xFactorLock so the rest of the pass works with a single
            // value.
            double changeInFilter;
            // Flips on each qualifying Paragon sample, so with xFactor 1 only every second sample
            // is plotted.
            bool SkipSample = false;

            // Every filter listed here starts with one level, matching the single point per pass
            // plotted before xFactor is applied; the blink and gaze filters get their levels only
            // in the xFactor block further down.
            IF_raw.Levels = 1;
            IF_gsr.Levels = 1;
            IF_r1.Levels = 1;
            IF_r2.Levels = 1;
            IF_bp.Levels = 1;
            IF_cm.Levels = 1;
            IF_pgauge.Levels = 1;
            IF_aux1.Levels = 1;
            IF_aux2.Levels = 1;
            IF_ear.Levels = 1;
            IF_o2.Levels = 1;
            IF_temp.Levels = 1;
            IF_Pupil.Levels = 1;


            // Gaze values are read later only while GpIO.TCPStatus is true, so without Start the
            // pupil, blink and gaze values stay at their starting zero.
            if (GpIO.IsGazepointInstalled())
                GpIO.Start();

            // The exit flag is checked once per pass; a pass already past this check runs to its
            // end before the shutdown calls.
            while (AcquireDataThreadRun)
            {
                // Short pause on every pass keeps the loop from spinning when reads return at
                // once.
                System.Threading.Thread.Sleep(5);

                // Per-pass flags marking what was decoded this pass; only SecondDataReady and
                // MMSPlotReady cause packets to be queued.
                bool ParagonDataReady = false;
                bool polyDataReady = false;
                bool MMSDataReady = false;
                bool SecondDataReady = false;
                bool MMSPlotReady = false;

                // Paragon has priority. A failed read with any error other than the pause code
                // marks it disconnected and tries one restart at once.
                if (ParagonConnected)
                {
                    if (!DatastreamDLL.ReadParagonDatastream(buff, buff.Length, polyTimeoutMS))
                    {
                        if (DatastreamDLL.GetLastPolyReadError() != POLY_ERROR_COMMSTOPPED)
                        {
                            ParagonConnected = false;

                            // A successful restart sets the flag again within the same pass, so
                            // the polygraph block below is skipped.
                            if (DatastreamDLL.StartParagonDatastream() > 0)
                            {
                                // This first read after a restart fills buff, but ParagonDataReady
                                // is not set, so that frame is neither decoded nor plotted.
                                DatastreamDLL.ReadParagonDatastream(buff, buff.Length, polyTimeoutMS);
                                ParagonConnected = true;
                                string sn = DatastreamDLL.GetParagonSerialNumber();

                                // The serial number is published under SerialNumberLock for other
                                // threads; an empty string leaves the previous number in place.
                                if (sn.Length > 0)
                                {
                                    lock (SerialNumberLock)
                                        SerialNumber = sn;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Each good frame adds 12.5 ms to the shared Paragon clock, so 80 frames
                        // advance it by one second.
                        lock (ParagonTimeMutex) //fast enough for now
                            _ParagonTime += 12.5 * .001;
                        ParagonDataReady = true;
                    }
                }
                else if (!DatapacConnected)
                {
                    ParagonConnected = false;

                    if (DatastreamDLL.StartParagonDatastream() > 0)
                    {
                        DatastreamDLL.ReadParagonDatastream(buff, buff.Length, polyTimeoutMS);
                        ParagonConnected = true;
                        string sn = DatastreamDLL.GetParagonSerialNumber();

                        if (sn.Length > 0)
                        {
                            lock (SerialNumberLock)
                                SerialNumber = sn;
                        }
                    }
                }

                // The polygraph path runs only without Paragon, including the pass in which a
                // Paragon start has just failed.
                if (!ParagonConnected)
                {
                    if (DatapacConnected)
                    {
                        // Same rule as for Paragon: the pause code keeps the link, and any other
                        // failure triggers one immediate restart.
                        if (!DatastreamDLL.ReadPolygraphDatastream(buffpoly, buffpoly.Length, polyTimeoutMS))
                        {
                            if (DatastreamDLL.GetLastPolyReadError() != POLY_ERROR_COMMSTOPPED)
                            {
                                DatapacConnected = false;

                                // Unlike the Paragon restart, no read follows here, so the next
                                // pass's read is the first one after the restart.
                                if (DatastreamDLL.StartPolygraphDatastream() > 0)
                                {
                                    DatapacConnected = true;
                                    string sn = DatastreamDLL.GetPolySerialNumber();

                                    if (sn.Length > 0)
                                    {
                                        lock (SerialNumberLock)
                                            SerialNumber = sn;
                                    }

                                    // After each start the GSR range setting gsrHi is sent to the
                                    // device and holdCount is set to 2.
                                    DatastreamDLL.SetPolygraphGSR(gsrHi);
                                    holdCount = 2;
                                }
                            }
                        }
                        else
                            polyDataReady = true;
                    }
                    else if (!ParagonConnected)
                    {
                        DatapacConnected = false;

                        if (DatastreamDLL.StartPolygraphDatastream() > 0)
                        {
                            DatapacConnected = true;
                            string sn = DatastreamDLL.GetPolySerialNumber();

                            if (sn.Length > 0)
                            {
                                lock (SerialNumberLock)
                                    SerialNumber = sn;
                            }

                            DatastreamDLL.SetPolygraphGSR(gsrHi);
                            holdCount = 2;
                        }
                    }
                }

                // MMS is an add-on stream: it is neither read nor started unless a main device is
                // connected.
                if (ParagonConnected || DatapacConnected)
                {
                    if (MMSConnected)
                    {
                        // Same failure rule as the main streams; on a lost link the countdown is
                        // reset to 30 before one immediate restart attempt.
                        if (!DatastreamDLL.ReadMMSDatastream(buffMMS, buffMMS.Length, polyTimeoutMS))
                        {
                            if (DatastreamDLL.GetLastPolyReadError() != POLY_ERROR_COMMSTOPPED)
                            {
                                MMSConnected = false;
                                CheckMMSTime = 30;

                                if (DatastreamDLL.StartMMSDatastream() > 0)
                                {
                                    // On success the stream is read normally from the next pass;
                                    // on failure the countdown below governs the next attempt.
                                    MMSConnected = true;
                                }
                            }
                        }
                        else
                            MMSDataReady = true;
                    }
                    else
                    {
                        // Countdown trace: starting at 30, thirty passes bring it to 0 and a start
                        // is tried on that pass; if that fails, the next pass resets it to 30, so
                        // attempts happen once every 31 passes.
                        MMSConnected = false;
                        if (CheckMMSTime > 0)
                            CheckMMSTime = CheckMMSTime - 1;
                        else
                            CheckMMSTime = 30;

                        // The count is 0 here only on the pass where it has just reached zero,
                        // because a 0 found at the start of a pass is reset to 30 above.
                        if (CheckMMSTime == 0 && DatastreamDLL.StartMMSDatastream() > 0)
                            MMSConnected = true;
                    }
                }

                // Any live hardware stream turns simulation off; nothing in this loop turns it
                // back on.
                if (MMSConnected || ParagonConnected || DatapacConnected)
                    SimulationConnected = false;

                // While suspended, the streams are still read, keeping connections and the Paragon
                // clock running, but nothing is decoded, filtered or queued.
                if (!SuspendDataAcquisition)
                {
                    if (ParagonDataReady)
                    {
                        // Each channel is a big-endian 24-bit value divided by 256, keeping the
                        // top 16 bits. Example: bytes 0x01, 0x02, 0x03 give 65536 + 512 + 3 =
                        // 66051, and 66051 / 256 = 258. All operands are int, so the division
                        // truncates before the result becomes a double.
                        resp1 = ((buff[0] * scale1) + (buff[1] * scale2) + buff[2]) / scale2;
                        resp2 = ((buff[3] * scale1) + (buff[4] * scale2) + buff[5]) / scale2;
                        bp = ((buff[6] * scale1) + (buff[7] * scale2) + buff[8]) / scale2;
                        cm = ((buff[9] * scale1) + (buff[10] * scale2) + buff[11]) / scale2;
                        // Raw GSR is divided by 16 instead, keeping 20 bits; the same bytes give
                        // 66051 / 16 = 4128.
                        rawAutoVal = ((buff[12] * scale1) + (buff[13] * scale2) + buff[14]) / scale3;
                        pgauge = ((buff[15] * scale1) + (buff[16] * scale2) + buff[17]) / scale2;
                        aux1 = ((buff[18] * scale1) + (buff[19] * scale2) + buff[20]) / scale2;
                        aux2 = ((buff[21] * scale1) + (buff[22] * scale2) + buff[23]) / scale2;
                        Ear = buff[24];
                        O2 = buff[25];

                        // These first-stage filters run on every decoded frame, including frames
                        // whose points are later dropped by the xFactor 1 decimation.
                        resp1 = ParagonRESP1DataAcquisitionDenoiseFilter(resp1);
                        resp2 = ParagonRESP2DataAcquisitionDenoiseFilter(resp2);
                        bp = ParagonBPDataAcquisitionDenoiseFilter(bp);
                        rawAutoVal = ParagonRAWGSRDataAcquisitionDenoiseFilter(rawAutoVal);
                        pgauge = ParagonPGAUGEDataAcquisitionDenoiseFilter(pgauge);
                        cm = ParagonCMDataAcquisitionDenoiseFilter(cm);
                        aux1 = ParagonAUX1DataAcquisitionDenoiseFilter(aux1);
                        // AUX2 is negated here, and the negated value feeds both the temperature
                        // conversion and the AUX2 plot.
                        aux2 = -ParagonAUX2DataAcquisitionDenoiseFilter(aux2);
                        Ear = ParagonEARDataAcquisitionDenoiseFilter(Ear);
                        O2 = ParagonOXYGENDataAcquisitionDenoiseFilter(O2);

                        // The GSR chain converts counts to kilohms and smooths them; the smoothed
                        // kilohm value feeds the raw GSR plot and meter.
                        RawAutoGsr = ConvertParagonGSRToKOhms(rawAutoVal);
                        RawAutoGsr = ParagonRAWGSRSmoothingFilter(RawAutoGsr);

                        // gsr is the negated kilohm value times 100 (250 becomes -25000), so it
                        // moves opposite to resistance; each later stage takes the previous
                        // stage's output, ending with integration.
                        gsr = (-RawAutoGsr) * 100;
                        gsr = ParagonGSRSmoothingFilter(gsr);
                        gsr = GSRParagonFilter1(gsr);
                        gsr = IntegrateParagonGSR(gsr);

                        // Pressure gauge filtering is optional; basePGauge keeps whichever value
                        // results, for use in the combined MMS sum.
                        if (FilterPGauge)
                        {
                            pgauge = ParagonPiezoLowPassPreFilter(pgauge);
                            pgauge = ParagonPGaugePiezoFilter(pgauge);
                        }

                        basePGauge = pgauge;

                        bp = ParagonCardioNoiseFilter(bp);
                        cm = ParagonCountermNoiseFilter(cm);
                        resp1 = ParagonResp1NoiseFilter(resp1);
                        resp2 = ParagonResp2NoiseFilter(resp2);
                        Ear = ParagonFilterEar(Ear);
                        aux1 = PiezoLowPassPreFilterParagon(aux1);

                        // Temperature comes from the negated AUX2 value and is then filtered; AUX2
                        // is still plotted as its own channel.
                        tTempC = ParagonRawToDegreesC(aux2);
                        tTempC = TEMPFilter1(tTempC);

                        // Pupil and gaze update only while the gaze link reports TCPStatus;
                        // otherwise the previous values are plotted again.
                        if (GpIO.TCPStatus)
                        {
                            Pupil = GpIO.GetMeanPupilDiameter();

                            // Valid diameters are non-negative. -9999 marks a blink: the last
                            // valid diameter is repeated and Blink is set to 1000. Any other
                            // negative value changes neither LastPupil nor Blink.
                            if (Pupil >= 0)
                            {
                                Pupil = PupilDiameterSmoothingFilter(Pupil);
                                Pupil = Paragon_pt5Hz_Pupilfilter(Pupil);
                                LastPupil = Pupil;
                                LastValidPupil = LastPupil;
                                Blink = 0;
                            }
                            else if (Pupil == -9999.0)
                            {
                                // If no valid diameter has arrived since start, LastValidPupil is
                                // still 0, so a blink repeats 0.
                                LastPupil = LastValidPupil;
                                Blink = 1000;
                            }

                            // When BPOGV is false the last filtered gaze point is held. X feeds
                            // VGaze and Y feeds UGaze, and these go into IF_GazeX and IF_GazeY
                            // respectively.
                            if (GpIO.BPOGV)
                            {
                                VGaze = Paragon1HzLPFGazeX(GpIO.BPOGX);
                                VGazeSmooth = VGaze;

                                UGaze = Paragon1HzLPFGazeY(GpIO.BPOGY);
                                UGazeSmooth = UGaze;
                            }
                            else
                            {
                                VGaze = VGazeSmooth;
                                UGaze = UGazeSmooth;
                            }
                        }
                        // Every good Paragon frame produces plot points; on the polygraph path
                        // only the 0x33 packet does.
                        SecondDataReady = true;
                    }
                    else if (polyDataReady)
                    {
                        // The packet type selects which three channels bytes 0-5 carry, each as a
                        // big-endian 16-bit value, e.g. 0x12, 0x34 gives 18 * 256 + 52 = 4660. An
                        // unlisted type changes nothing.
                        switch (buffpoly[6])//packet type
                        {
                            // Ear, temperature and RESP1.
                            case 0x30:  //0' - Resp1 Sample Packet
                                Ear = buffpoly[0] * 256 + buffpoly[1];
                                Ear = DatapacFilterEar(Ear);
                                tTempC = buffpoly[2] * 256 + buffpoly[3];
                                tTempC = DatapacRawToDegreesC(tTempC);
                                resp1 = buffpoly[4] * 256 + buffpoly[5];
                                resp1 = DatapacResp1NoiseFilter(resp1);
                                break;
                            // GSR, BP and RESP2; the EDA chain matches the Paragon one but
                            // converts with AutoRangeGSR and uses the polygraph filters.
                            case 0x31: //1' - EDA Sample Packet
                                rawAutoVal = (buffpoly[0] * 256 + buffpoly[1]);
                                RawAutoGsr = AutoRangeGSR(rawAutoVal);
                                RawAutoGsr = DatapacRAWGSRSmoothingFilter(RawAutoGsr);

                                gsr = (-RawAutoGsr) * 100;
                                gsr = DatapacGSRSmoothingFilter(gsr);
                                gsr = DatapacGSRFilter1(gsr);
                                gsr = DatapacIntegrateGSR(gsr);
                                bp = buffpoly[2] * 256 + buffpoly[3];
                                bp = DatapacCardioNoiseFilter(bp);
                                resp2 = buffpoly[4] * 256 + buffpoly[5];
                                resp2 = DatapacResp2NoiseFilter(resp2);

                                // The 60 offset and the clamp at zero come after gsr has been
                                // computed, so they change the raw GSR plot and meter but not EDA.
                                // Example: 75 becomes 15 and 40 becomes 0.
                                RawAutoGsr = RawAutoGsr - 60.0;
                                if (RawAutoGsr < 0.0) RawAutoGsr = 0.0;
                                break;
                            // Ear, temperature and CM.
                            case 0x32: //2' - LTD Sample Packet
                                Ear = buffpoly[0] * 256 + buffpoly[1];
                                Ear = DatapacFilterEar(Ear);
                                tTempC = buffpoly[2] * 256 + buffpoly[3];
                                tTempC = DatapacRawToDegreesC(tTempC);
                                cm = buffpoly[4] * 256 + buffpoly[5];
                                cm = DatapacCountermNoiseFilter(cm);
                                break;
                            // GSR, BP and pressure gauge, plus pupil and gaze; this is the only
                            // packet type that sets SecondDataReady, so it paces polygraph
                            // plotting.
                            case 0x33: // 3' Combo Packet
                                rawAutoVal = buffpoly[0] * 256 + buffpoly[1];
                                RawAutoGsr = AutoRangeGSR(rawAutoVal);
                                RawAutoGsr = DatapacRAWGSRSmoothingFilter(RawAutoGsr);

                                gsr = (-RawAutoGsr) * 100;
                                gsr = DatapacGSRSmoothingFilter(gsr);
                                gsr = DatapacGSRFilter1(gsr);
                                gsr = DatapacIntegrateGSR(gsr);

                                RawAutoGsr = RawAutoGsr - 60.0;
                                if (RawAutoGsr < 0.0) RawAutoGsr = 0.0;
                                bp = buffpoly[2] * 256 + buffpoly[3];
                                bp = DatapacCardioNoiseFilter(bp);
                                pgauge = buffpoly[4] * 256 + buffpoly[5];

                                if (FilterPGauge)
                                {
                                    pgauge = DatapacPiezoLowPassPreFilter(pgauge);
                                    pgauge = DatapacPGaugePiezoFilter(pgauge);
                                }

                                basePGauge = pgauge;

                                if (GpIO.TCPStatus)
                                {
                                    Pupil = GpIO.GetMeanPupilDiameter();

                                    if (Pupil >= 0)
                                    {
                                        Pupil = PupilDiameterSmoothingFilter(Pupil);
                                        Pupil = Datapac_pt5Hz_Pupilfilter(Pupil);
                                        LastPupil = Pupil;
                                        LastValidPupil = LastPupil;
                                        Blink = 0;
                                    }

                                    // This is a separate if rather than else-if, but -9999 fails
                                    // the non-negative test above, so the outcome matches the
                                    // Paragon path.
                                    if (Pupil == -9999.0)
                                    {
                                        LastPupil = LastValidPupil;
                                        Blink = 1000;
                                    }

                                    if (GpIO.BPOGV)
                                    {
                                        VGaze = Datapac1HzLPFGazeX(GpIO.BPOGX);
                                        VGazeSmooth = VGaze;

                                        UGaze = Datapac1HzLPFGazeY(GpIO.BPOGY);
                                        UGazeSmooth = UGaze;
                                    }
                                    else
                                    {
                                        VGaze = VGazeSmooth;
                                        UGaze = UGazeSmooth;
                                    }
                                }

                                SecondDataReady = true;
                                break;
                        }
                    }

                    if (MMSDataReady)
                    {
                        // MMS packets use the same 7-byte layout. Type 0x30 carries inputs 1, 3
                        // and 2 in that byte order.
                        switch (buffMMS[6])//packet type
                        {
                            case 0x30:  //0' - MMS1,2,3 Sample Packet
                                // When Paragon is the main device these inputs pass through its
                                // denoise stage first; in both cases the result is scaled and
                                // filtered below.
                                if (ParagonConnected)
                                {
                                    in1 = MMS1DataAcquisitionDenoiseFilter(buffMMS[0] * 256 + buffMMS[1]);
                                    in3 = MMS3DataAcquisitionDenoiseFilter(buffMMS[2] * 256 + buffMMS[3]);
                                    in2 = MMS2DataAcquisitionDenoiseFilter(buffMMS[4] * 256 + buffMMS[5]);
                                }
                                else
                                {
                                    in1 = buffMMS[0] * 256 + buffMMS[1];
                                    in3 = buffMMS[2] * 256 + buffMMS[3];
                                    in2 = buffMMS[4] * 256 + buffMMS[5];
                                }

                                // Counts are scaled by INSQUARED before the low-pass pre-filter
                                // and the piezo filter, e.g. 1000 counts become 200.
                                in1 *= INSQUARED;
                                in2 *= INSQUARED;
                                in3 *= INSQUARED;
                                in1 = MMSIn1PiezoFilter(MMSIn1LowPassPreFilter(in1));
                                in2 = MMSIn2PiezoFilter(MMSIn2LowPassPreFilter(in2));
                                in3 = MMSIn3PiezoFilter(MMSIn3LowPassPreFilter(in3));

                                break;

                            // Inputs 4 and 5; this packet completes the set, so only it sets
                            // MMSPlotReady and computes the combined value.
                            case 0x31: //1' - MMS4,5 Sample Packet
                                if (ParagonConnected)
                                {
                                    in4 = MMS4DataAcquisitionDenoiseFilter(buffMMS[0] * 256 + buffMMS[1]);
                                    in5 = MMS5DataAcquisitionDenoiseFilter(buffMMS[2] * 256 + buffMMS[3]);
                                }
                                else
                                {
                                    in4 = buffMMS[0] * 256 + buffMMS[1];
                                    in5 = buffMMS[2] * 256 + buffMMS[3];
                                }

                                in4 *= INSQUARED;
                                in5 *= INSQUARED;

                                in4 = MMSIn4PiezoFilter(MMSIn4LowPassPreFilter(in4));
                                in5 = MMSIn5PiezoFilter(MMSIn5LowPassPreFilter(in5));
                                // Adds a fifth of the latest base pressure gauge to the five
                                // inputs, e.g. basePGauge 500 and each input 10 give 100 + 50 =
                                // 150; inputs 1-3 come from the most recent 0x30 packet.
                                combinedMMS = ((basePGauge / 5) + in1 + in2 + in3 + in4 + in5);
                                MMSPlotReady = true;
                                break;
                        }
                    }

                    // Reset to -1 just before the comparison, so unless xFactor is -1 the level
                    // block runs on every Paragon pass; afterwards it holds xFactor for the rest
                    // of the pass.
                    changeInFilter = -1;

                    lock (xFactorLock)
                    {
                        if (changeInFilter != xFactor && ParagonConnected)
                        {
                            // Levels follow xFactor - 1, the same count as PointCount below, so
                            // Get(i) is called only for i below the level count. xFactor 3 gives 2
                            // levels, values of 1 or less give 1, and the cast truncates, so 3.7
                            // also gives 2.
                            if (xFactor > 1)
                            {
                                IF_raw.Levels = (int)(xFactor - 1);
                                IF_gsr.Levels = (int)(xFactor - 1);
                                IF_r1.Levels = (int)(xFactor - 1);
                                IF_r2.Levels = (int)(xFactor - 1);
                                IF_bp.Levels = (int)(xFactor - 1);
                                IF_cm.Levels = (int)(xFactor - 1);
                                IF_pgauge.Levels = (int)(xFactor - 1);
                                IF_aux1.Levels = (int)(xFactor - 1);
                                IF_aux2.Levels = (int)(xFactor - 1);
                                IF_ear.Levels = (int)(xFactor - 1);
                                IF_o2.Levels = (int)(xFactor - 1);
                                IF_temp.Levels = (int)(xFactor - 1);
                                IF_Pupil.Levels = (int)(xFactor - 1);
                                IF_Blink.Levels = (int)(xFactor - 1);
                                IF_GazeX.Levels = (int)(xFactor - 1);
                                IF_GazeY.Levels = (int)(xFactor - 1);
                            }
                            else
                            {
                                IF_raw.Levels = 1;
                                IF_gsr.Levels = 1;
                                IF_r1.Levels = 1;
                                IF_r2.Levels = 1;
                                IF_bp.Levels = 1;
                                IF_cm.Levels = 1;
                                IF_pgauge.Levels = 1;
                                IF_aux1.Levels = 1;
                                IF_aux2.Levels = 1;
                                IF_ear.Levels = 1;
                                IF_o2.Levels = 1;
                                IF_temp.Levels = 1;
                                IF_Pupil.Levels = 1;
                                IF_Blink.Levels = 1;
                                IF_GazeX.Levels = 1;
                                IF_GazeY.Levels = 1;
                            }
                        }

                        changeInFilter = xFactor;
                    }

                    // With xFactor exactly 1 on Paragon, every second frame is dropped here, so 80
                    // frames per second yield 40 plotted points. The continue skips the rest of
                    // the pass, including any MMS points decoded in it.
                    if (ParagonConnected && SecondDataReady && changeInFilter == 1)
                    {
                        SkipSample = !SkipSample;
                        if (SkipSample)
                            continue;
                    }

                    // Yields the rest of the time slice before feeding and plotting.
                    System.Threading.Thread.Sleep(0);

                    // The sample rate in Paragon is 80 samples per second, so 12.5 ms per sample.
                    CaptureTimeWork = CaptureTime;
                    // CaptureTime is read once per pass and is not advanced by this method; the
                    // points of one pass are spaced from this start.
                    CaptureTimeStart = CaptureTimeWork;
                    // Defaults give one point per pass; INCREMENT is used only when PointCount is
                    // above 1.
                    INCREMENT = 0.025;
                    PointCount = 1;

                    if (ParagonConnected)
                    {
                        // Spreads the points across one 12.5 ms frame: xFactor 3 gives 2 points
                        // 0.0125 / 2 = 0.00625 s apart.
                        if (changeInFilter > 1.0)
                        {
                            // The number of points queued this pass equals the filter level count
                            // set above, e.g. xFactor 5 gives 4 points.
                            PointCount = (int)(changeInFilter - 1);
                            INCREMENT = 0.0125 / (changeInFilter - 1);
                        }

                        // Each filter gets the current value once per pass; its output for each
                        // point is read back through Get(i) in the plot loop.
                        IF_raw.Filter(RawAutoGsr);
                        IF_gsr.Filter(gsr);
                        IF_r1.Filter(resp1);
                        IF_r2.Filter(resp2);
                        IF_bp.Filter(bp);
                        IF_cm.Filter(cm);
                        IF_pgauge.Filter(pgauge);
                        IF_aux1.Filter(aux1);
                        IF_aux2.Filter(aux2);
                        IF_ear.Filter(Ear);
                        IF_o2.Filter(O2);
                        IF_temp.Filter(tTempC);

                        IF_GazeX.Filter(VGaze);
                        IF_GazeY.Filter(UGaze);

                        // The pupil filter gets only non-negative values, the same test the plot
                        // loop uses.
                        if (LastPupil >= 0)
                            IF_Pupil.Filter(LastPupil);

                        IF_Blink.Filter(Blink);
                    }
                    else if (DatapacConnected)
                    {
                        IF_raw.Filter(RawAutoGsr);
                        IF_gsr.Filter(gsr);
                        IF_r1.Filter(resp1);
                        IF_r2.Filter(resp2);
                        IF_bp.Filter(bp);
                        IF_cm.Filter(cm);
                        IF_pgauge.Filter(pgauge);
                        IF_aux1.Filter(aux1);
                        IF_aux2.Filter(aux2);
                        IF_ear.Filter(Ear);
                        IF_o2.Filter(O2);
                        IF_temp.Filter(tTempC);

                        IF_GazeX.Filter(VGaze);
                        IF_GazeY.Filter(UGaze);

                        if (LastPupil >= 0)
                            IF_Pupil.Filter(LastPupil);

                        IF_Blink.Filter(Blink);
                    }

                    // For each point i, one packet per enabled channel is queued with the same
                    // time and with that channel's Offset value added to the filter output.
                    if (SecondDataReady)
                    {
                        for (i = 0; i < PointCount; i++)
                        {
                            // The first point uses the pass start time; each later point steps by
                            // INCREMENT.
                            if (i > 0)
                                CaptureTimeWork += INCREMENT;

                            PlotDataPacket PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.BASE;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = 0.0;
                            // PlotDataQueue is also the lock object, and the lock is held only for
                            // each single Enqueue.
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                            // When CrRightMarginGap is set, a zero-valued BASEOFFSET marker is
                            // also queued 2 seconds ahead of the point time.
                            if (GlobalSettings.CrRightMarginGap)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.BASEOFFSET;
                                PlotDataPackets.Time = CaptureTimeWork + 2;
                                PlotDataPackets.Value = 0.0;

                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            // The Collect flags are checked again for every point in the loop.
                            if (CollectPupil)
                            {
                                if (LastPupil >= 0)
                                {
                                    PlotDataPackets = new PlotDataPacket();

                                    PlotDataPackets.PacketType = PlotDataPacketType.PUPIL;
                                    PlotDataPackets.Time = CaptureTimeWork;
                                    // Queued only while a non-negative pupil value exists, the
                                    // same test used when feeding IF_Pupil.
                                    PlotDataPackets.Value = IF_Pupil.Get(i) + OffsetPupil;
                                    lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                                }
                            }

                            if (CollectBlink)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.BLINK;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_Blink.Get(i) + OffsetBlink;

                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            // Gaze X and Y are queued together under one flag, with no offset
                            // added.
                            if (CollectGaze)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.GAZEX;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_GazeX.Get(i);
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.GAZEY;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_GazeY.Get(i);
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectEDA)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.EDA;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_gsr.Get(i) + OffsetEDA;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectRaw)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.EDA_RAW;
                                PlotDataPackets.Time = CaptureTimeWork;
                                //Invert Raw GSR Plot
                                PlotDataPackets.Value = (-1.0) * IF_raw.Get(i) + OffsetRaw;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.KOHMSMETER;
                                PlotDataPackets.Time = CaptureTimeWork;
                                // The meter packet carries the kilohm value itself, after the 60
                                // offset on the polygraph path, and not the per-point filter
                                // output.
                                PlotDataPackets.Value = RawAutoGsr;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectR1)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.RESP1;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_r1.Get(i) + OffsetR1;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectR2)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.RESP2;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_r2.Get(i) + OffsetR2;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectBP)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.BP;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_bp.Get(i) + OffsetBP;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.BPMETER;
                                PlotDataPackets.Time = CaptureTimeWork;
                                // BPMETER carries bp as decoded and noise-filtered this pass, and
                                // BPMMETER reads meterBPM.Value from the form control on this
                                // worker thread.
                                PlotDataPackets.Value = bp;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.BPMMETER;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = meterBPM.Value;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectCM)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.CM;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_cm.Get(i) + OffsetCM;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectPGAUGE)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.PGRAPH;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_pgauge.Get(i) + OffsetPGAUGE;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectAUX1)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.AUX1;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_aux1.Get(i) + OffsetAUX1;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectAUX2)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.AUX2;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_aux2.Get(i) + OffsetAUX2;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectO2)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.O2;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_o2.Get(i) + OffsetO2;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.O2METER;
                                PlotDataPackets.Time = CaptureTimeWork;
                                // The O2 and TEMP meters use the filter output without the channel
                                // offset.
                                PlotDataPackets.Value = IF_o2.Get(i);
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectTEMP)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.TEMP;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_temp.Get(i) + OffsetTEMP;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);

                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.TEMPMETER;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_temp.Get(i);
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }

                            if (CollectEarRaw)
                            {
                                PlotDataPackets = new PlotDataPacket();

                                PlotDataPackets.PacketType = PlotDataPacketType.PLE;
                                PlotDataPackets.Time = CaptureTimeWork;
                                PlotDataPackets.Value = IF_ear.Get(i) + OffsetEarRaw;
                                lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                            }
                        }
                    }

                    // Restores the pass start so MMS points are stamped with the time of the first
                    // main point rather than the last spread point; on the polygraph path
                    // PointCount is 1, so CaptureTimeWork already equals the start.
                    if (ParagonConnected)
                    {
                        CaptureTimeWork = CaptureTimeStart;
                    }

                    // MMS points are queued once per completed 0x31 MMS packet; selecting the
                    // combined channel also queues all five separate inputs.
                    if (MMSPlotReady)
                    {
                        PlotDataPacket PlotDataPackets = null;

                        if (CollectMMS1 || CollectMMSCOMBINED)
                        {
                            PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.MMS1;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = in1 + OffsetMMS1;
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                        }

                        if (CollectMMS2 || CollectMMSCOMBINED)
                        {
                            PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.MMS2;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = in2 + OffsetMMS2;
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                        }

                        if (CollectMMS3 || CollectMMSCOMBINED)
                        {
                            PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.MMS3;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = in3 + OffsetMMS3;
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                        }

                        if (CollectMMS4 || CollectMMSCOMBINED)
                        {
                            PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.MMS4;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = in4 + OffsetMMS4;
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                        }

                        if (CollectMMS5 || CollectMMSCOMBINED)
                        {
                            PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.MMS5;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = in5 + OffsetMMS5;
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                        }

                        if (CollectMMSCOMBINED)
                        {
                            PlotDataPackets = new PlotDataPacket();

                            PlotDataPackets.PacketType = PlotDataPacketType.MMSCOMBINED;
                            PlotDataPackets.Time = CaptureTimeWork;
                            PlotDataPackets.Value = combinedMMS + OffsetMMSCOMBINED;
                            lock (PlotDataQueue) PlotDataQueue.Enqueue(PlotDataPackets);
                        }
                    }
                }
            }

            // Shutdown order: all three streams are stopped, then the gaze reader, and the
            // terminated flag is set last, so anyone polling it sees the devices already stopped.
            DatastreamDLL.StopPolygraphDataStream();
            DatastreamDLL.StopParagonDataStream();
            DatastreamDLL.StopMMSDataStream();
            // Stop and StopGazepoint are called even when Start was skipped because no gaze device
            // was found.
            GpIO.Stop();
            GpIO.StopGazepoint();
            AcquireDataThreadTerminated = true;

        }
    }
}
