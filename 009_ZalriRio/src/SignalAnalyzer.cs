/*
 * Detects rising edges in a sampled waveform and derives amplitude, mean and timing figures from
 * them. Samples go in through Add into fixed-size X and Y buffers. Analyze then smooths Y, finds
 * rising runs in the smoothed copy, refines their ends against the raw samples, drops weak edges
 * and records the extreme trough and peak values and their positions. The Get methods read the
 * kept edge list and those recorded indices, so they reflect the current samples only after
 * Analyze. Dump builds three piecewise-linear envelopes from the edges and writes them, with the
 * raw and smoothed data, as comma-separated text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


namespace ZalriRio
    {
    public class CSignalAnalyzer
        {
        /// <summary>
        /// Raw sample values, read by every statistic and by the edge refinement; the smoothed copy
        /// is used only to find rising runs and for Dump.
        /// </summary>
        public double[] InputDataY;
        /// <summary>
        /// X value of each sample, read only by the time-span methods GetHRVTimeSpan and
        /// Experimental.
        /// </summary>
        public double[] InputDataX;
        /// <summary>
        /// Number of samples added since construction or the last Clear; every loop stops here
        /// instead of at the array length.
        /// </summary>
        int Count;
        public double[] PosPeakData;
        /// <summary>
        /// PosPeakData, NegPeakData and WorkingData are written only by the DoConstruct methods
        /// that Dump calls: lines through edge ends, through edge starts, and through both in turn.
        /// </summary>
        public double[] NegPeakData;
        public double[] WorkingData;
        public double[] MedianData;
        /// <summary>
        /// Moving average of InputDataY written by DoSmoothing; DoLocateRisingEdges searches it for
        /// rising runs.
        /// </summary>
        public double[] SmoothData;
        public double[] SmoothData2;

        /// <summary>
        /// Extremes set by DoMinMaxValues: Input over all samples, PosPeak over edge end samples
        /// and NegPeak over edge start samples, each with the first index where it occurs.
        /// </summary>
        public double MinInput, MaxInput;
        public int MaxInputIdx, MinInputIdx;
        public double MinPosPeak, MaxPosPeak;
        public int MinPosPeakIdx, MaxPosPeakIdx;
        public double MinNegPeak, MaxNegPeak;
        public int MinNegPeakIdx, MaxNegPeakIdx;

        /// <summary>
        /// Each entry marks one rising run by start and end sample index; DoScreenRisingEdges
        /// replaces the list object, so a reference taken before screening keeps the unscreened
        /// entries.
        /// </summary>
        public List<CRisingEdge> RisingEdges;

        public CSignalAnalyzer(int nSamples)
            {
            // Capacity is fixed here: an Add after nSamples samples throws
            // IndexOutOfRangeException, and Clear does not resize.
            InputDataY = new double[nSamples];
            InputDataX = new double[nSamples];
            Count = 0;
            PosPeakData = new double[nSamples];
            NegPeakData = new double[nSamples];
            SmoothData = new double[nSamples];
            SmoothData2 = new double[nSamples];
            WorkingData = new double[nSamples];
            MedianData = new double[nSamples];
            MinInput = MaxInput = MinPosPeak = MaxPosPeak = MinNegPeak = MaxNegPeak = 0;
            RisingEdges = new List<CRisingEdge>();
            }

        public void Clear()
            {
            // Resets only the count, the extreme values and the edges; index fields and buffer
            // contents keep their old values.
            MinInput = MaxInput = MinPosPeak = MaxPosPeak = MinNegPeak = MaxNegPeak = 0;
            Count = 0;
            RisingEdges.Clear();
            }

        public void Add(double newX, double newY)
            {
            // The post-increment on the next line stores Y in the same slot as X before advancing
            // Count.
            InputDataX[Count] = newX;
            InputDataY[Count++] = newY;
            }

        public void Analyze()
            {            
            // Order matters: the edge search reads SmoothData, screening works on the found edges,
            // and the extremes are then taken only over the edges that survive.
            DoSmoothing(ref InputDataY, ref SmoothData);

            DoLocateRisingEdges();
            DoScreenRisingEdges();
            DoMinMaxValues();
            }

        public void DoMinMaxValues()
            {
            // With fewer than two edges every extreme value reads as zero and the NegPeak indices
            // point at sample 0, while MinPosPeakIdx, MaxPosPeakIdx and the Input indices keep
            // their previous values.
            if(RisingEdges.Count < 2)
                {
                MinInput = MinPosPeak = MinNegPeak = 0;
                MaxInput = MaxPosPeak = MaxNegPeak = 0;
                MinNegPeakIdx = MaxNegPeakIdx = 0;
                return;
                }
            // Sentinels so the first compared sample replaces them unless it lies beyond plus or
            // minus 1e20.
            MinInput = MinPosPeak = MinNegPeak = 1e20;
            MaxInput = MaxPosPeak = MaxNegPeak = -1e20;

            for (int i = 0; i < Count; i++)
                {
                if (InputDataY[i] < MinInput)
                    {
                    MinInput = InputDataY[i];
                    MinInputIdx = i;
                    }

                if (InputDataY[i] > MaxInput)
                    {
                    MaxInput = InputDataY[i];
                    MaxInputIdx = i;
                    }
                }

            // Edge starts are the troughs, so their extremes go into the NegPeak fields.
            for (int i = 0; i < RisingEdges.Count; i++)
                {
                double data = InputDataY[RisingEdges[i].Srt];
                int idx = RisingEdges[i].Srt;
                if (data < MinNegPeak)
                    {
                    MinNegPeak = data;
                    MinNegPeakIdx = idx;
                    }

                if (data > MaxNegPeak)
                    {
                    MaxNegPeak = data;
                    MaxNegPeakIdx = idx;
                    }
                }

            // Edge ends are the peaks and fill the PosPeak fields.
            for (int i = 0; i < RisingEdges.Count; i++)
                {
                double data = InputDataY[RisingEdges[i].Fin];
                int idx = RisingEdges[i].Fin;
                if (data < MinPosPeak)
                    {
                    MinPosPeak = data;
                    MinPosPeakIdx = idx;
                    }

                if (data > MaxPosPeak)
                    {
                    MaxPosPeak = data;
                    MaxPosPeakIdx = idx;
                    }
                }
            }

        /// <summary>
        /// Measures how far the troughs move from the first edge's start, using a tenth of the
        /// first rise as a dead band. Example: a start of 50 and a first peak of 150 give a
        /// threshold of 10; a later highest trough of 65 returns 15, while one of 55 fails, and a
        /// later lowest trough of 35 then returns -15. Relies on the NegPeak indices from
        /// DoMinMaxValues.
        /// </summary>
        public double GetSOLREREXCardioAmplitude()
            {
            if (RisingEdges.Count < 2)
                return 0;

            double minVal = InputDataY[MinNegPeakIdx];
            double maxVal = InputDataY[MaxNegPeakIdx];

            double startVal = InputDataY[RisingEdges[0].Srt];
            double threshold = (InputDataY[RisingEdges[0].Fin] - startVal) / 10.0;
            int startIdx = RisingEdges[0].Srt;
            double ret = 0;

            if (MaxNegPeakIdx > startIdx && maxVal > startVal)
                ret = maxVal - startVal;
            if (ret > threshold)
                return ret;

            // ret may still hold a small positive rise here, which cannot pass the negative test,
            // so only a drop beyond the threshold is returned.
            if (MinNegPeakIdx > startIdx && minVal < startVal)
                ret = minVal - startVal;
            if (ret < -1.0 * threshold)
                return ret;

            return 0;
            }

        /// <summary>
        /// Takes the highest trough value and subtracts the lowest trough at or before the first
        /// edge holding it, so the result is never negative. Example: troughs 40, 30, 60, 50 give
        /// 60 - 30 = 30.
        /// </summary>
        public double GetDiastolicCardioAmplitude()
            {
            if (RisingEdges.Count < 2)
                return 0;
            double max = -1e30;
            int maxIdx=-1;
            for (int loop = 0; loop < RisingEdges.Count; loop++)
                {
                if(InputDataY[RisingEdges[loop].Srt] > max)
                    {
                    max = InputDataY[RisingEdges[loop].Srt];
                    maxIdx = loop;
                    }
                }

            double end = InputDataY[MaxNegPeakIdx];
            double mag = end;
            for (int i = maxIdx; i >= 0; i--)
                {
                double ss = InputDataY[RisingEdges[i].Srt];
                if (ss < mag)
                    mag = ss;
                }
            return (end - mag);
            }
        /// <summary>
        /// Spread between the highest and lowest peak values recorded by DoMinMaxValues.
        /// </summary>
        public double GetSystolicCardioAmplitude()
            {
            if (RisingEdges.Count < 2)
                return 0;
            double start = InputDataY[MinPosPeakIdx];
            double end = InputDataY[MaxPosPeakIdx];
            return (end - start);
            }
        /// <summary>
        /// Average raw value at edge ends; fewer than two edges give 0.
        /// </summary>
        public double GetSystolicCardioMeanBP()
            {
            if (RisingEdges.Count < 2)
                return 0;
            double mean = 0;
            for (int loop = 0; loop < RisingEdges.Count; loop++)
                mean += InputDataY[RisingEdges[loop].Fin];
            mean /= RisingEdges.Count;

            return mean;
            }

        /// <summary>
        /// Average raw value at edge starts, with the same two-edge minimum.
        /// </summary>
        public double GetDiastolicCardioMeanBP()
            {
            if (RisingEdges.Count < 2)
                return 0;
            double mean = 0;
            for (int loop = 0; loop < RisingEdges.Count; loop++)
                mean += InputDataY[RisingEdges[loop].Srt];
            mean /= RisingEdges.Count;

            return mean;
            }
        /// <summary>
        /// Counts the whole cycles between the first and last edge start, then adds the samples
        /// outside that span at the mean cycle length. Example: 1000 samples and five edges
        /// starting at 100 and 900 give 4 cycles of 200 samples, plus 200 / 200, for 5.
        /// </summary>
        public double GetCycles()
            {
            if (RisingEdges.Count < 2)
                return 0;

            int totalWaveformPts = Count;
            int actWaveformPts = (RisingEdges[RisingEdges.Count - 1].Srt - RisingEdges[0].Srt);
            double cycles = (double)(RisingEdges.Count - 1);
            double avgCycleTimeSpan = (double)actWaveformPts / (double)cycles;
            return (cycles + (double)(totalWaveformPts - actWaveformPts) / avgCycleTimeSpan);
            }

        /// <summary>
        /// Averages samples i-2 to i+1, clipped at both ends, so the window sits half a sample
        /// early and sample 0 averages only samples 0 and 1. cnt never reaches zero because x = i
        /// is always in range. The SmoothData parameter hides the field of the same name, which
        /// Analyze passes in by reference.
        /// </summary>
        public void DoSmoothing(ref double[] InputData, ref double[] SmoothData)
            {
            int windowSize = 2;

            for(int i = 0; i < Count; i++)
                {
                double sum = 0;
                double cnt = 0;

                for(int x=i-windowSize;x<i+windowSize;x++)
                    {
                    if(x >= 0 && x < Count)
                        {
                        sum += InputData[x];
                        cnt++;
                        }
                    }
                sum /= cnt;
                SmoothData[i] = sum;
                }
            }

        /// <summary>
        /// The sum telescopes to (data[fin] - data[srt]) / (fin - srt), reading data[fin]; fin must
        /// exceed srt and lie inside the array.
        /// </summary>
        public double AvgSlope(int srt, int fin, double[] data)
            {
            double slope = 0;
            for (int loop = srt; loop < fin; loop++)
                {
                slope += (data[loop + 1] - data[loop]);
                }
            slope /= (fin - srt);
            return slope;
            }

        public void DoLocateRisingEdges()
            {
            int windowSize = 1;

            RisingEdges.Clear();

            for (int loop = 0; loop < Count-windowSize; loop++)
                {
                int srt = loop;
                int fin = (loop + windowSize);

                //Locate when we are reaching a local max
                if (AvgSlope(srt, fin, SmoothData) <= 0)
                    continue;
                // Advances fin while the next smoothed step still rises, stopping at the local
                // maximum or at the last sample.
                while (fin < Count-1)
                    {
                    double lastDelta = SmoothData[fin];
                    if ((SmoothData[fin + 1] - lastDelta) > 0)
                        fin++;
                    else
                        break;
                    }

                // Steps back one sample from the smoothed maximum. Example: smoothed values 5, 5,
                // 4, 5, 6, 7, 6 reached at loop 2 take fin to 5 and leave it at 4.
                fin--;

                bool foundStart = false;
                // Walks back while the step from srt to srt+1 still rises. The step from sample 0
                // to 1 is never tested, so a run whose first rise starts at sample 0 or 1 yields
                // no edge, and later loop values rescan it.
                while(srt > 0)
                    {
                    //Get the start
                    double lastD = SmoothData[srt];
                    if ((SmoothData[srt + 1] - lastD) <= 0)
                        {
                        foundStart = true;
                        break;
                        }
                    else
                        srt--;
                    }
                // Moves srt from the non-rising step to the first sample of the run; in the
                // example srt ends at 2, giving an edge from 2 to 4 before refinement.
                srt++;
                if (foundStart)
                    {
                    int len = fin - srt;
                    int newSrt = srt;
                    int newFin = fin;
                    // Searches newSrt-len to newSrt+len-1 for a lower raw sample and the same span
                    // around newFin for a higher one, moving srt and fin there; an offset counts
                    // only when both shifted indices are in range.
                    for (int i = -len; i < len; i++)
                        {
                        if (newSrt+i >= 0 && newFin + i >= 0 && newSrt + i < Count && newFin + i < Count)
                            {
                            if (InputDataY[newSrt + i] < InputDataY[srt])
                                srt = newSrt + i;

                            if (InputDataY[newFin + i] > InputDataY[fin])
                                fin = newFin + i;
                            }
                        }

                    CRisingEdge edge = new CRisingEdge();
                    edge.Srt = srt;
                    edge.Fin = fin;
                    RisingEdges.Add(edge);
                    // The for increment resumes scanning at newFin + 1, which is based on the
                    // unrefined end rather than the refined fin.
                    loop = newFin;
                    }
                }
            }

        /// <summary>
        /// Keeps edges whose raw rise is at least 80% of the mean rise, copying them into a new
        /// list. Example: rises of 10, 10 and 4 average 8, so the cutoff is 6.4 and the third edge
        /// is dropped.
        /// </summary>
        public void DoScreenRisingEdges()
            {
            if (RisingEdges.Count == 0)
                return;
            List<CRisingEdge> NewRisingEdges=new List<CRisingEdge>();

            double avgMag = 0;
            double minMag = 0;
            double maxMag = double.MinValue;
            double currMag;
            double maxMagStd;
            for (int loop = 0; loop < RisingEdges.Count; loop++)
                {
                currMag = InputDataY[RisingEdges[loop].Fin] - InputDataY[RisingEdges[loop].Srt];
                if (currMag > maxMag)
                    maxMag = currMag;
                avgMag += currMag;
                }
            avgMag /= RisingEdges.Count;
            maxMagStd = 100.0 * (maxMag - avgMag) / maxMag;
            minMag = avgMag * 0.8;
            for (int loop = 0; loop < RisingEdges.Count; loop++)
                {
                if ((InputDataY[RisingEdges[loop].Fin] - InputDataY[RisingEdges[loop].Srt]) >= minMag)
                    {
                    CRisingEdge edge = new CRisingEdge();
                    edge.Srt = RisingEdges[loop].Srt;
                    edge.Fin = RisingEdges[loop].Fin;
                    NewRisingEdges.Add(edge);
                    }
                }

            // With fewer than two survivors, the Get methods that need two edges return 0.
            RisingEdges = NewRisingEdges;
            }

        /// <summary>
        /// Draws lines from start to end to the next start and so on, copying raw samples before
        /// the first edge. Each segment stops one short of its end index, which the next segment
        /// writes, so with two or more edges every index below Count is filled once; with fewer the
        /// loop never runs and the array keeps its earlier contents.
        /// </summary>
        public void DoConstructWorkingWaveform()
            {
            for (int loop = 0; loop < RisingEdges.Count-1; loop++)
                {
                CRisingEdge curr = RisingEdges[loop];
                CRisingEdge next = RisingEdges[loop + 1];

                if(loop == 0 && curr.Srt > 0)
                    {
                    for (int loop1 = 0; loop1 < curr.Srt; loop1++)                    
                        WorkingData[loop1] = InputDataY[loop1];
                    }
                double slope, offset;

                slope = 0;
                offset = 0;

                slope = (InputDataY[curr.Fin] - InputDataY[curr.Srt]) / (curr.Fin - curr.Srt);
                offset = InputDataY[curr.Srt];
                for (int loop1 = curr.Srt; loop1 < curr.Fin; loop1++)
                    {
                    WorkingData[loop1] = offset;
                    offset += slope;
                    }

                slope = (InputDataY[next.Srt] - InputDataY[curr.Fin]) / (next.Srt - curr.Fin);
                offset = InputDataY[curr.Fin];
                for (int loop1 = curr.Fin; loop1 < next.Srt; loop1++)
                    {
                    WorkingData[loop1] = offset;
                    offset += slope;
                    }
                // Only the last pair also draws the final edge's rise and a tail to the end of the
                // data.
                if (loop == RisingEdges.Count-2)
                    {
                    slope = (InputDataY[next.Fin] - InputDataY[next.Srt]) / (next.Fin - next.Srt);
                    offset = InputDataY[next.Srt];
                    for (int loop1 = next.Srt; loop1 < next.Fin; loop1++)
                        {
                        WorkingData[loop1] = offset;
                        offset += slope;
                        }
                    }
                if(loop == RisingEdges.Count - 2)
                    {
                    offset = InputDataY[next.Fin];
                    // Dividing by Count - next.Fin ends the tail one step short of the last value:
                    // 10 at index 90, a last sample of 20 and Count 100 give slope 1, so index 99
                    // holds 19.
                    slope = (InputDataY[Count-1] - InputDataY[next.Fin]) / (Count - next.Fin);
                    for (int loop1 = next.Fin; loop1 < Count; loop1++)
                        {
                        WorkingData[loop1] = offset;
                        offset += slope;
                        }
                    }
                }
            }

        /// <summary>
        /// Lines join sample 0 to the first edge end, each edge end to the next, and the last end
        /// toward the final sample, with the same one-short segment bounds as the working waveform.
        /// </summary>
        public void DoConstructPosPeakWaveform()
            {
            for (int loop = 0; loop < RisingEdges.Count - 1; loop++)
                {
                CRisingEdge curr = RisingEdges[loop];
                CRisingEdge next = RisingEdges[loop + 1];
                double slope, offset;

                slope = 0;
                offset = 0;

                if(loop == 0)
                    {
                    offset = InputDataY[0];
                    slope = (InputDataY[curr.Fin] - offset) / (curr.Fin);
                    for (int loop1 = 0; loop1 < curr.Fin; loop1++)
                        {
                        PosPeakData[loop1] = offset;
                        offset += slope;
                        }                   
                    }

                offset = InputDataY[curr.Fin];
                slope = (InputDataY[next.Fin] - InputDataY[curr.Fin]) / (next.Fin - curr.Fin);
                for (int loop1 = curr.Fin; loop1 < next.Fin; loop1++)
                    {
                    PosPeakData[loop1] = offset;
                    offset += slope;
                    }
                if (loop == RisingEdges.Count - 2)
                    {
                    offset = InputDataY[next.Fin];
                    slope = (InputDataY[Count - 1] - InputDataY[next.Fin]) / (Count - next.Fin);
                    for (int loop1 = next.Fin; loop1 < Count; loop1++)
                        {
                        PosPeakData[loop1] = offset;
                        offset += slope;
                        }
                    }
                }
            }

        /// <summary>
        /// Same construction as the peak envelope, but through edge starts.
        /// </summary>
        public void DoConstructNegPeakWaveform()
            {
            for (int loop = 0; loop < RisingEdges.Count - 1; loop++)
                {
                CRisingEdge curr = RisingEdges[loop];
                CRisingEdge next = RisingEdges[loop + 1];
                double slope, offset;

                slope = 0;
                offset = 0;

                if (loop == 0)
                    {
                    offset = InputDataY[0];
                    slope = (InputDataY[curr.Srt] - offset) / (curr.Srt);
                    for (int loop1 = 0; loop1 < curr.Srt; loop1++)
                        {
                        NegPeakData[loop1] = offset;
                        offset += slope;
                        }
                    }

                offset = InputDataY[curr.Srt];
                slope = (InputDataY[next.Srt] - InputDataY[curr.Srt]) / (next.Srt - curr.Srt);
                for (int loop1 = curr.Srt; loop1 < next.Srt; loop1++)
                    {
                    NegPeakData[loop1] = offset;
                    offset += slope;
                    }
                if (loop == RisingEdges.Count - 2)
                    {
                    offset = InputDataY[next.Srt];
                    slope = (InputDataY[Count - 1] - InputDataY[next.Srt]) / (Count - next.Srt);
                    for (int loop1 = next.Srt; loop1 < Count; loop1++)
                        {
                        NegPeakData[loop1] = offset;
                        offset += slope;
                        }
                    }
                }
            }

        /// <summary>
        /// Average rise from start to end sample; unlike the other statistics, one edge is enough.
        /// </summary>
        public double GetMeanAmplitude()
            {
            if (RisingEdges.Count < 1)
                return 0;
            double amp = 0;

            for (int loop = 0; loop < RisingEdges.Count; loop++)
                {
                amp += InputDataY[RisingEdges[loop].Fin] - InputDataY[RisingEdges[loop].Srt];
                }
            amp /= (RisingEdges.Count);

            return amp;
            }

        /// <summary>
        /// Midpoint of the raw range: MinInput 40 and MaxInput 120 give 80; it is 0 after an
        /// analysis with fewer than two edges.
        /// </summary>
        public double GetMeanValue()
            {
            return (MinInput + (MaxInput - MinInput) / 2.0);
            }

        /// <summary>
        /// Returns the X distance between the consecutive edge ends that bracket nIndex, both
        /// inclusive, so an index on a shared end matches the earlier pair; an index outside all
        /// pairs returns 0.
        /// </summary>
        public double GetHRVTimeSpan(int nIndex)
        {
            for (int i = 0; i < RisingEdges.Count-1; i++)
            {
                if (RisingEdges[i].Fin <= nIndex && RisingEdges[i+1].Fin >= nIndex)
                    return InputDataX[RisingEdges[i + 1].Fin] - InputDataX[RisingEdges[i].Fin];
            }
            return 0;
        }

        /// <summary>
        /// Returns the mean X distance from each edge end to the next edge start over the count - 1
        /// gaps. Example: ends at X 1.0 and 2.0, followed by starts at 1.4 and 2.6, give (0.4 +
        /// 0.6) / 2 = 0.5.
        /// </summary>
        public double Experimental()
            {
            if (RisingEdges.Count < 2)
                return 0;
            double forward, backward, ret;
            int count;

            forward = 0;
            backward = 0;

            count = RisingEdges.Count;

            for(int loop=0;loop<count-1;loop++)
                {
                backward += InputDataX[RisingEdges[loop + 1].Srt] - InputDataX[RisingEdges[loop + 0].Fin];
                forward += InputDataX[RisingEdges[loop].Fin] - InputDataX[RisingEdges[loop].Srt];
                }

            forward /= (count - 1);
            backward /= (count - 1);

            ret = backward;

            return ret;
            }

        /// <summary>
        /// Rebuilds the three envelopes first so the columns match the current edges, then writes
        /// one line per sample with the raw, smoothed, peak, trough and working values at four
        /// decimals, replacing any existing file.
        /// </summary>
        public void Dump()
            {
            DoConstructWorkingWaveform();
            DoConstructPosPeakWaveform();
            DoConstructNegPeakWaveform();

            StringBuilder sb = new StringBuilder();
            string line = "";
            for (int loop = 0; loop < Count; loop++)
                {
                line = InputDataY[loop].ToString("F4") +","+ SmoothData[loop].ToString("F4") +","+ PosPeakData[loop].ToString("F4")+","+ NegPeakData[loop].ToString("F4")+","+ WorkingData[loop].ToString("F4");
                sb.AppendLine(line);
                }
            System.IO.File.WriteAllText(@"C:\Dump.csv", sb.ToString());
            }
        }
    /// <summary>
    /// Srt and Fin index the start and end samples of one rising run in the analyzer's buffers.
    /// </summary>
    public class CRisingEdge
        {
        public int Srt, Fin;
        public CRisingEdge() { }
        }
    }
