/*
 * Computes measurements over a time window of a chart's traces and builds derived post-test
 * channels with on-chart annotations. Calculate passes a measurement name to a routine that turns
 * start time and span into sample indices with GetTimeIndex, clamps samples to the caller's Y
 * range, and either scans the samples itself or hands them to a CSignalAnalyzer; distance results
 * are divided by a fraction of the channel's Y-axis span. The static Metric flag is shared state:
 * GetMeasurementType, GetInterval and GetFixed copy it from the settings, and GetUnits,
 * ToDistanceY, LineLengthY and LineLengthH read it, so one of the former must run with current
 * settings first. The CalculatePostTest methods clear their target channel and named annotations,
 * walk the chart's QUESTIONMARKER bands, store each result negated, draw its value, and optionally
 * compare each "R" question with its nearest "C" questions.
 */
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using UtilitiesLibrary;

namespace ZalriRio
{
    /// <summary>
    /// Every member is static; Metric is the only mutable field, so all callers share one unit
    /// mode.
    /// </summary>
    public class Measure
    {
        /// <summary>
        /// False until a settings-reading getter runs; while false, distance results and unit
        /// labels are in inches, and when true they are scaled by 2.5 and labelled CM.
        /// </summary>
        public static bool Metric = false;
        public const double tOffset = 2.0;
        #region Declarations

        /// <summary>
        /// Maps a channel name, trimmed and upper-cased, to the measurement type configured for it
        /// in Settings, for example "eda " matches "EDA". A null name throws from ToUpper before
        /// any lookup.
        /// </summary>
        public static string GetMeasurementType(string ChannelName, Common.SettingsData Settings)
        {
         
                // Side effect: refreshes the shared Metric flag, which later GetUnits and distance
                // conversions depend on.
                Metric = Settings.CvMetric;

                switch (ChannelName.ToUpper().Trim())
                {
                    case "EDA": return Settings.CvEDAMeasurement;
                    case "EDA RAW": return Settings.CvEDARawMeasurement;
                    case "RESP1": return Settings.CvResp1Measurement;
                    case "RESP2": return Settings.CvResp2Measurement;
                    case "CARDIO": return Settings.CvBPMeasurement;
                    case "EAR RAW": return Settings.CvEarRawMeasurement;
                    case "PGRAPH": return Settings.CvPGaugeMeasurement;
                    case "CM": return Settings.CvCMMeasurement;
                    case "PUPIL": return Settings.CvPupilMeasurement;
                    case "TEMP": return Settings.CvTemperatureMeasurement;
                    case "MMS IN 1": return Settings.CvMMS1Measurement;
                    case "MMS IN 2": return Settings.CvMMS2Measurement;
                    case "MMS IN 3": return Settings.CvMMS3Measurement;
                    case "MMS IN 4": return Settings.CvMMS4Measurement;
                    case "MMS IN 5": return Settings.CvMMS5Measurement;
                    case "MMS COMBINED": return Settings.CvMMSCombinedMeasurement;
                    case "AUX 1": return Settings.CvAux1Measurement;
                    case "AUX 2": return Settings.CvAux2Measurement;
                    case "O2":
                    return Settings.CvOxygenMeasurement;
                    // The post-test channels have fixed measurement types that do not come from
                    // Settings; Calculate and GetUnits recognise these exact strings.
                    case "POSTTESTHRV": return "Heart Rate Variability";
                    case "POSTTESTVMR": return "Vasomotor Response";
                    case "POSTTESTRE1": return "RE1";
                    case "POSTTESTRE2": return "RE2";
                }

                // Any channel not listed here falls back to a plain amplitude measurement rather
                // than failing.
                return "AMPLITUDE";
       }

        /// <summary>
        /// Returns the unit label for a measurement type, chosen by the Metric flag as it was last
        /// set; call a settings-reading getter first or the imperial labels are used.
        /// </summary>
        public static string GetUnits(string MeasurementType)
        {
            
            // The two tables differ only for distance-type measurements (amplitudes and line
            // lengths), which read CM or Inches; counts, rates, pressures and percentages are
            // labelled the same in both.
            if (Metric)
                {
                    switch (MeasurementType.ToUpper().Trim())
                    {
                        case "NONE": return "";
                        case "AMPLITUDE": return "CM";
                        case "EDA AMPLITUDE": return "CM";
                        case "CARDIO (DIASTOLIC) AMPLITUDE": return "CM";
                        case "SOLREREX CARDIO (DIASTOLIC) AMPLITUDE": return "CM";
                        case "LINE LENGTH EXCURSION": return "CM";
                        case "LINE LENGTH (Y)": return "CM";
                        case "LINE LENGTH LITERAL": return "CM";
                        case "LINE LENGTH (H)": return "CM";
                        case "CYCLES": return "Cycles";
                        case "FREQUENCY (CPM)": return "CPM";
                        case "INCHES": return "Inches";
                        case "CENTIMETERS": return "CM";
                        case "CARDIO (SYSTOLIC) AMPLITUDE": return "CM";
                        case "CARDIO (SYSTOLIC) MEAN BP": return "mmHg";
                        case "CARDIO (DIASTOLIC) MEAN BP": return "mmHg";
                        case "% OXYGEN": return "%";
                        // Matched in upper-cased form, since ToUpper turns the Greek small mu of
                        // "μS" into capital Mu.
                        case "ΜS": return "μS";
                        case "HEART RATE VARIABILITY": return "Cycles/Sec";
                        case "VASOMOTOR RESPONSE": return "";
                        case "RE1": return "";
                        case "RE2": return "";
                    }
                }
                else
                {
                    switch (MeasurementType.ToUpper().Trim())
                    {
                        case "NONE": return "";
                        case "AMPLITUDE": return "Inches";
                        case "EDA AMPLITUDE": return "Inches";
                        case "CARDIO (DIASTOLIC) AMPLITUDE": return "Inches";
                        case "SOLREREX CARDIO (DIASTOLIC) AMPLITUDE": return "Inches";
                        case "LINE LENGTH EXCURSION": return "Inches";
                        case "LINE LENGTH (Y)": return "Inches";
                        case "LINE LENGTH LITERAL": return "Inches";
                        case "LINE LENGTH (H)": return "Inches";
                        case "CYCLES": return "Cycles";
                        case "FREQUENCY (CPM)": return "CPM";
                        case "INCHES": return "Inches";
                        case "CENTIMETERS": return "CM";
                        case "CARDIO (SYSTOLIC) AMPLITUDE": return "Inches";
                        case "CARDIO (SYSTOLIC) MEAN BP": return "mmHg";
                        case "CARDIO (DIASTOLIC) MEAN BP": return "mmHg";
                        case "% OXYGEN": return "%";
                        case "ΜS": return "μS";
                        case "HEART RATE VARIABILITY": return "Cycles/Sec";
                        case "VASOMOTOR RESPONSE": return "";
                        case "RE1": return "";
                        case "RE2": return "";

                    }
                }
                // Unrecognised types get an empty label rather than an error.
                return "";
        }

        /// <summary>
        /// Returns the configured interval for a channel, also refreshing Metric;
        /// GetRespirationExcursionValue and the RE channel builders use the Resp1 and Resp2
        /// intervals.
        /// </summary>
        public static int GetInterval(string ChannelName, Common.SettingsData Settings)
        {
 
            Metric = Settings.CvMetric;
            switch (ChannelName.ToUpper().Trim())
            {
                case "EDA": return Settings.CvEDAInterval;
                case "EDA RAW": return Settings.CvEDARawInterval;
                // Post-test RE channels share the interval of the respiration trace they are
                // derived from.
                case "POSTTESTRE1":
                case "RESP1":  return Settings.CvResp1Interval;
                case "POSTTESTRE2":
                case "RESP2": return Settings.CvResp2Interval;
                case "CARDIO": return Settings.CvBPInterval;
                case "EAR RAW": return Settings.CvEarRawInterval;
                case "PGRAPH": return Settings.CvPGaugeInterval;
                case "CM": return Settings.CvCMInterval;
                case "PUPIL": return Settings.CvPupilInterval;
                case "TEMP": return Settings.CvTemperatureInterval;
                case "MMS IN 1": return Settings.CvMMS1Interval;
                case "MMS IN 2": return Settings.CvMMS2Interval;
                case "MMS IN 3": return Settings.CvMMS3Interval;
                case "MMS IN 4": return Settings.CvMMS4Interval;
                case "MMS IN 5": return Settings.CvMMS5Interval;
                case "MMS COMBINED": return Settings.CvMMSCombinedInterval;
                case "AUX 1": return Settings.CvAux1Interval;
                case "AUX 2": return Settings.CvAux2Interval;
                case "O2": return Settings.CvOxygenInterval;
            }

            // Unknown channels yield 0.
            return 0;
        }

        /// <summary>
        /// Returns the configured fixed flag for a channel, with the same name matching and Metric
        /// refresh as GetInterval.
        /// </summary>
        public static bool GetFixed(string ChannelName, Common.SettingsData Settings)
        {
            
            Metric = Settings.CvMetric;
            switch (ChannelName.ToUpper().Trim())
                {
                    case "EDA": return Settings.CvEDAFixed;
                    case "EDA RAW": return Settings.CvEDARawFixed;
                    case "POSTTESTRE1":
                    case "RESP1": return Settings.CvResp1Fixed;
                    case "POSTTESTRE2":
                    case "RESP2": return Settings.CvResp2Fixed;
                    case "CARDIO": return Settings.CvBPFixed;
                    case "EAR RAW": return Settings.CvEarRawFixed;
                    case "PGRAPH": return Settings.CvPGaugeFixed;
                    case "CM": return Settings.CvCMFixed;
                    case "PUPIL": return Settings.CvPupilFixed;
                    case "TEMP": return Settings.CvTemperatureFixed;
                    case "MMS IN 1": return Settings.CvMMS1Fixed;
                    case "MMS IN 2": return Settings.CvMMS2Fixed;
                    case "MMS IN 3": return Settings.CvMMS3Fixed;
                    case "MMS IN 4": return Settings.CvMMS4Fixed;
                    case "MMS IN 5": return Settings.CvMMS5Fixed;
                    case "MMS COMBINED": return Settings.CvMMSCombinedFixed;
                    case "AUX 1": return Settings.CvAux1Fixed;
                    case "AUX 2": return Settings.CvAux2Fixed;
                    case "O2":
                    return Settings.CvOxygenFixed;

                }

                // Unknown channels yield false.
                return false;
           }

        /// <summary>
        /// Dispatches a measurement name (trimmed, case-insensitive) to the routine that computes
        /// it over the window StartTime to StartTime + TimeSpan, with samples clamped to
        /// fMinY..fMaxY where the routine applies clamping.
        /// </summary>
        public static double Calculate(SingleChartDialog scd, string Channel, string Measurement, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            switch (Measurement.ToUpper().Trim())
            {
            case "NONE": return 0.0;
            case "AMPLITUDE": return Amplitude(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "EDA AMPLITUDE": return EDAAmplitude(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "CARDIO (DIASTOLIC) AMPLITUDE": return Cardio_Diastolic_Amplitude(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "SOLREREX CARDIO (DIASTOLIC) AMPLITUDE": return SOLREREX_Cardio_Diastolic_Amplitude(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            // Excursion and (Y) are two names for the same vertical line-length measure, as
            // Literal and (H) are for the path-length measure.
            case "LINE LENGTH EXCURSION": return LineLengthY(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "LINE LENGTH (Y)": return LineLengthY(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "LINE LENGTH LITERAL": return LineLengthH(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "LINE LENGTH (H)": return LineLengthH(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "CYCLES": return Cycles(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "FREQUENCY (CPM)": return Frequency(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "INCHES": return Inches(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "CENTIMETERS": return Centimeters(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "CARDIO (SYSTOLIC) AMPLITUDE": return Cardio_Systolic_Amplitude(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "CARDIO (SYSTOLIC) MEAN BP": return Cardio_Systolic_Mean_BP(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "CARDIO (DIASTOLIC) MEAN BP": return Cardio_Diastolic_Mean_BP(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "% OXYGEN": return PercentOxygen(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            case "ΜS": return MicroSiemens(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            // Reads the single sample at StartTime from the channel; TimeSpan is not used.
            case "HEART RATE VARIABILITY":
                return GetInstantaniousValue(scd, Channel, StartTime, fMaxY, fMinY);
            // On the raw ear trace the ratio is computed from the signal; on any other channel,
            // such as the post-test VMR channel, the stored value at StartTime is read.
            case "VASOMOTOR RESPONSE":
                if (Channel.ToUpper().Trim() == "EAR RAW")
                    return GetVasomotorRatio(scd, Channel, StartTime, fMaxY, fMinY);
                else
                    return GetInstantaniousValue(scd, Channel, StartTime, fMaxY, fMinY);
            // Both RE names recompute the vertical excursion from the underlying respiration trace
            // over the selected span.
            case "RE1":
                return GetRespirationExcursionValue(scd, Channel, StartTime, TimeSpan);
            case "RE2":
                return GetRespirationExcursionValue(scd, Channel, StartTime, TimeSpan);

                
         }

            // Sentinel for an unrecognised measurement name, distinguishable from the 0 that
            // routines return on empty windows.
            return -9999.99;
        }
        #endregion

        #region Measurement Utilities
        /// <summary>
        /// Binary search over the channel's X values for Time, returning the index of an exact
        /// match or the last midpoint probed; -1 only if reading the channel throws.
        /// </summary>
        public static int GetTimeIndex(SingleChartDialog scd,string Channel, double Time)
        {
            try
            {
                int old = 0;
                // mid starts at -1 so it differs from old and the loop runs at least once.
                int mid = -1;
                int min = 0;
                int max = scd.Chart.Channels[Channel].Count-1;
                double temp = 0;
                // The loop ends when the midpoint repeats, that is, when min and max are adjacent
                // or equal and no further narrowing is possible.
                while (mid != old)
                {
                    old = mid;
                    mid = min + (max - min) / 2;
                    temp = scd.Chart.Channels[Channel].GetX(mid);
                    if (temp == Time)
                        return mid;
                    else if (temp < Time)
                        min = mid;
                    else if (temp > Time)
                        max = mid;
                   
                }
                // For X = 0,1,2,3,4 and Time 2.5, midpoints run 2, 3, 2, 2 and index 2 (the sample
                // just below) is returned. Times outside the data resolve near the ends: Time -5
                // gives 0, and Time 10 gives 3, because max stays at the last index and min stops
                // one short.
                return mid;

            }
            catch (Exception)
            {
            }
            // Reached only when an exception is swallowed; callers treat a negative index as an
            // empty window.
            return -1;
        }
        /// <summary>
        /// Finds the lowest and highest clamped Y between two sample indices, inclusive, returning
        /// them through the ref parameters.
        /// </summary>
        public static void GetMinMax(SingleChartDialog scd,string Channel, int srtIndex, int finIndex, ref double Min, ref double Max,double fMaxY,double fMinY)
        {
            Min = Max = 0.0;
            // Start at the opposite extremes so the first sample sets both; an empty range
            // (srtIndex greater than finIndex) leaves them at double.MaxValue and double.MinValue.
            double min = double.MaxValue;
            double max = double.MinValue;
            double temp = 0;
            try
            {
                for (int i = srtIndex; i <= finIndex; i++)
                {
                    temp = scd.Chart.Channels[Channel].GetY(i);
                    
                    // Clipping to the caller's Y range keeps values outside it from widening the
                    // span.
                    if (temp > fMaxY)
                        temp = fMaxY;
                    if (temp < fMinY)
                        temp = fMinY;
                    if (temp > max)
                    {
                        max = temp;
                    }
                    if (temp < min)
                    {
                        min = temp;
                    }

                }
            }
            catch (Exception)
            {
                // On a failed read the extremes found so far are still returned.
                Min = min;
                Max = max;
                return;

            }

            Min = min;
            Max = max;

        }

        /// <summary>
        /// Sums the straight-line length of the trace between two indices, each step measured in
        /// both directions after converting to distance units.
        /// </summary>
        public static double GetLineLengthH(SingleChartDialog scd, string Channel, int srtIndex,int finIndex, double fMaxY,double fMinY)
        {
            // A vertical move equal to the full Y span counts as 8.5 units and a horizontal move
            // equal to the full X span as 11.0, so both axes are in comparable units.
            double DistY = ((PlotAxis)((PlotXYAxisReferenceBase)scd.Chart.Channels[Channel]).YAxis).Span / 8.5;
            double DistX = ((PlotAxis)((PlotXYAxisReferenceBase)scd.Chart.Channels[Channel]).XAxis).Span / 11.0;
            double sum = 0;
            try
            {
                for (int i = srtIndex + 1; i <= finIndex; i++)
                {
                    double HDifference = scd.Chart.Channels[Channel].GetX(i) - scd.Chart.Channels[Channel].GetX(i - 1);
                    double Y1 = scd.Chart.Channels[Channel].GetY(i);
                    double Y2 = scd.Chart.Channels[Channel].GetY(i - 1);
                    
                    if (Y1 > fMaxY)
                        Y1 = fMaxY;
                    if (Y1 < fMinY)
                        Y1 = fMinY;
                    if (Y2 > fMaxY)
                        Y2 = fMaxY;
                    if (Y2 < fMinY)
                        Y2 = fMinY;
                    // Only the magnitude matters because the difference is squared below.
                    double YDifference = Y2 - Y1;

                    YDifference = YDifference / DistY;
                    HDifference = HDifference / DistX;

                    HDifference = HDifference * HDifference;
                    YDifference = YDifference * YDifference;


                    // Pythagorean step length: a step of 3 units across and 4 up adds 5.
                    sum = sum + Math.Sqrt(HDifference + YDifference);

                }
            }
            catch (Exception)
            {

                // Any failure discards the partial sum and reports 0. Unlike GetLineLengthY, the
                // result is not rounded.
                return 0;

            }
            return sum;

        }

        /// <summary>
        /// Returns the clamped Y at one sample index.
        /// </summary>
        public static double GetInstantaniousValue(SingleChartDialog scd, string Channel, int srtIndex, double fMaxY, double fMinY)
        {
            double value = 0;

            try
            {
                value = scd.Chart.Channels[Channel].GetY(srtIndex);

            }
            catch (Exception)
            {

                
            }
            // Clamping also applies after a failed read, so a missing sample gives 0 pulled into
            // range; with a range of 5 to 10 it gives 5.
            if (value > fMaxY)
                value = fMaxY;
            if (value < fMinY)
                value = fMinY;

            return value;
        }
        /// <summary>
        /// Resolves Time to a sample index and returns that sample's clamped value.
        /// </summary>
        public static double GetInstantaniousValue(SingleChartDialog scd, string Channel, double Time, double fMaxY, double fMinY)
        {
            int index = GetTimeIndex(scd, Channel,Time);
            // The post-test VMR channel stores ratios negated, so negating here reports the
            // positive ratio; clamping is applied to the stored negative value before the sign
            // flip.
            if(Channel.ToUpper()== "POSTTESTVMR")
                return -1.0*GetInstantaniousValue(scd, Channel, index,fMaxY, fMinY);
             else
                return GetInstantaniousValue(scd, Channel, index, fMaxY, fMinY);

        }
        /// <summary>
        /// Sums the absolute vertical steps between consecutive samples, in distance units, rounded
        /// to two decimals; this is the vertical excursion of the trace.
        /// </summary>
        public static double GetLineLengthY(SingleChartDialog scd, string Channel, int srtIndex, int finIndex, double fMaxY, double fMinY)
        {
            double DistY = ((PlotAxis)((PlotXYAxisReferenceBase)scd.Chart.Channels[Channel]).YAxis).Span / 8.5;

            double sum = 0;
            try
            {
                for (int i = srtIndex + 1; i <= finIndex; i++)
                {
                    double Y1 = scd.Chart.Channels[Channel].GetY(i);
                    double Y2 = scd.Chart.Channels[Channel].GetY(i - 1);
                    
                    if (Y1 > fMaxY)
                        Y1 = fMaxY;
                    if (Y1 < fMinY)
                        Y1 = fMinY;
                    if (Y2 > fMaxY)
                        Y2 = fMaxY;
                    if (Y2 < fMinY)
                        Y2 = fMinY;
                    // With a Y span of 17 (DistY 2) and samples 0, 4, 2, the sum is 4/2 + 2/2 =
                    // 3.0.
                    sum = sum + Math.Abs(Y2 - Y1) / DistY;

                }
            }
            catch (Exception)
            {

                return 0;

            }
            // Rounding happens here, before any metric scaling applied by callers.
            return RoundMe(sum,2);

        }
        /// <summary>
        /// Finds the first highest sample in the range and then the lowest sample at or before it,
        /// so the pair describes the rise leading up to the peak.
        /// </summary>
        public static void GetMaxReverseToMin(SingleChartDialog scd, string Channel, int srtIndex, int finIndex, ref double Min, ref double Max, double fMaxY, double fMinY)
        {
            Min = Max = 0.0;

            double min = double.MaxValue;
            double max = double.MinValue;
            int MaximumLocation = 0;
            try
            {
                
                
                for (int i = srtIndex; i <= finIndex; i++)
                {
                    double Temp = scd.Chart.Channels[Channel].GetY(i);
                   
                    // Strict comparison keeps the earliest of equal peaks.
                    if (Temp > max)
                    {
                        max = Temp;
                        MaximumLocation = i;
                    }

                }
                // The backward scan includes the peak itself, so Min never exceeds Max.
                min = max;
                // For samples 3, 1, 5, 0 the peak is 5 at the third sample and the scan back finds
                // Min 1; the 0 after the peak is ignored.
                for (int i = MaximumLocation ; i >= srtIndex; i--)
                {
                    double Temp = scd.Chart.Channels[Channel].GetY(i);
                    
                    if (Temp < min)
                    {
                        min = Temp;
                    }

                }
            }
            catch (Exception)
            {

            }
            Min = min;
            Max = max;
        }


        /// <summary>
        /// Builds and analyses a CSignalAnalyzer from the clamped samples in the time window;
        /// returns null when either end cannot be indexed, and callers report 0 in that case.
        /// </summary>
        public static CSignalAnalyzer GetSignalAnalyzer(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMax, double fMin)
        {
            
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            // GetTimeIndex signals failure with -1.
            if (srtIndex < 0 || finIndex <0)
                return null;
            int count = scd.Chart.Channels[Channel].Count;
            if (srtIndex >=count  || finIndex >= count )
                return null;

            // Constructed with the inclusive sample count, for example indices 10 to 19 give 10.
            CSignalAnalyzer csa = new CSignalAnalyzer(finIndex - srtIndex + 1);
                

            for (int i = srtIndex; i <= finIndex; i++)
            {
                double Temp = scd.Chart.Channels[Channel].GetY(i);

                    // Clamping happens before the analyzer sees the data, so peaks outside the
                    // caller's range are flattened.
                    if (Temp > fMax)
                       Temp = fMax;
                    if (Temp < fMin)
                        Temp = fMin;

                double tim = scd.Chart.Channels[Channel].GetX(i);
                csa.Add(tim, Temp);

            }

            
            // Analyze must run after all samples are added and before any result getter is called.
            csa.Analyze();
            return csa;
        }


        /// <summary>
        /// Rebuilds the PostTestHRV channel as a per-sample rate derived from the cardio trace, or
        /// from the raw ear trace when the cardio trace is empty.
        /// </summary>
        public static void CalculatePostTestHRVChannel(SingleChartDialog scd)
        {
            scd.Chart.Channels["PostTestHRV"].Clear();

            string Channel = "Cardio";

            // Fallback source when no cardio data was recorded.
            if (scd.Chart.Channels[Channel].Count == 0)
                Channel = "Ear Raw";

            if (scd.Chart.Channels[Channel].Count == 0)
                return;

            int count = scd.Chart.Channels[Channel].Count;

            // Fewer than five samples are not analysed and leave the channel empty.
            if (count < 5)
                return;
           
            double chartStart = scd.Chart.Channels[Channel].GetX(0);
            double chartEnd = scd.Chart.Channels[Channel].GetX(count - 1);
            // Passing double.MaxValue and double.MinValue disables clamping for the whole-trace
            // analysis.
            CSignalAnalyzer srtCsa = GetSignalAnalyzer(scd, Channel, chartStart, chartEnd- chartStart,double.MaxValue,double.MinValue);

            double PV = 0;
            // Every sample except the last gets one output point at the same X.
            for (int i = 0; i < count - 1; i++)
            {
               
                    double x = scd.Chart.Channels[Channel].GetX(i);

                // Queries the analyzer for the time span associated with sample i.
                double rate = srtCsa.GetHRVTimeSpan(i);
                {
                    // A span of 0.8 becomes 60 / 0.8 = 75 per minute; a zero span repeats the
                    // previous rate, which is 0 before any nonzero span.
                    if (rate != 0)
                        rate = 60.0 / rate;
                    else
                        rate = PV;
                }

                // Carried forward for the zero-span case.
                PV = rate;

                    scd.Chart.Channels["PostTestHRV"].AddXY(x, rate);
                

            }
         }

        /// <summary>
        /// Rebuilds the PostTestVMR channel with one vasomotor ratio per question band, draws each
        /// value, and when enabled labels each "R" question against its nearest "C" questions.
        /// </summary>
        public static void CalculatePostTestVMRChannel(SingleChartDialog scd,Common.SettingsData Settings)
        {
            scd.Chart.Channels["PostTestVMR"].Clear();

            // Removing earlier markers first keeps repeated rebuilds from stacking duplicate
            // annotations.
            ClearPointMarkerAnnotations(scd, "VMRPointMarker");
            ClearPointMarkerAnnotations(scd, "VMRPointMarker");
            ClearPointMarkerAnnotations(scd,  "VMRPointMarkerRA"); 
            ClearPointMarkerAnnotations(scd,  "VMRPointMarkerRB"); 
            ClearPointMarkerAnnotations(scd,  "VMRPointMarkerCA"); 
            ClearPointMarkerAnnotations(scd,  "VMRPointMarkerCB"); 


            string Channel = "Ear Raw";

            if (scd.Chart.Channels[Channel].Count == 0)
                return;

            int count = scd.Chart.Channels[Channel].Count;

            // Short traces produce no points, only the clearing above.
            if (count < 5)
                return;

            double chartStart = scd.Chart.Channels[Channel].GetX(0);
            double chartEnd = scd.Chart.Channels[Channel].GetX(count - 1);


            List<double> qXPos = new List<double>();
            List<double> qRatio = new List<double>();

            List<string> qType = new List<string>();
            List<double> qBandStart = new List<double>();
            List<double> qBandStop = new List<double>();
          
            // Limits are walked in collection order, so markers and lists follow that order.
            foreach (PlotLimitBase PLB in scd.Chart.Limits)
            {
                // An exact type check, so only plain X bands are considered.
                if (PLB.GetType() == typeof(PlotLimitBandX))
                {
                    if (PLB.Name.Trim().ToUpper() == "QUESTIONMARKER")
                    {
                        PlotLimitBandX x = PLB as PlotLimitBandX;
                        double PointX = x.XStart;
                        // The ratio is taken at the band start with clamping disabled.
                        double ratio = GetVasomotorRatio(scd, Channel, PointX, double.MaxValue, double.MinValue);
                        try
                        {
                            // Stored negated; GetInstantaniousValue flips the sign back when
                            // reading this channel.
                            scd.Chart.Channels["PostTestVMR"].AddXY(PointX, -1.0 * ratio);
                            qXPos.Add(PointX);
                            qRatio.Add(ratio);
                            qBandStart.Add(x.XStart);
                            qBandStop.Add(x.XStop); 

                            // The five lists are parallel and are indexed together in the drawing
                            // pass below.
                            string Mode = Utilities.ClassifyQuestionType(PLB.TitleText.ToUpper());
                            qType.Add(Mode);

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            
            // Drawing runs as a second pass because the indicators need the neighbouring
            // questions' ratios.
            for (int i = 0; i < qXPos.Count; i++)
            {
                double x = qXPos[i];
                double vmr = qRatio[i];
                
                // Labels the point with the ratio to two decimals, placed at the positive ratio
                // value.
                scd.DrawPointMarker(vmr.ToString("F2"), Settings.CvoAnnotationTextColor, x, vmr, true, -3.0, StringAlignment.Center, "VMRPointMarker", "PostTestVMR", 14, 0.0, true);

                if (Settings.cvVRIndicators)
                {
                    bool RIsBigger = false;
                    // Indicators are drawn only for questions classified "R".
                    if (qType[i] == "R")
                    {

                        // Either neighbour may be missing, in which case -1 skips that side.
                        int Cindex = GetPreviousCompIndex(i, qType);
                        int Cnext = GetNextCompIndex(i, qType);
                        if (Cindex >= 0)
                        {
                            // Ties count as the "R" ratio being bigger.
                            RIsBigger = qRatio[i] >= qRatio[Cindex];
                            // For a "C" ratio 0.6 and an "R" ratio 0.9 the score is 0.9 / 0.6 =
                            // 1.5 with RIsBigger true.
                            string status = GetVRRQStatus(GetRCRatioForVMR(qRatio[Cindex], qRatio[i]), Settings, RIsBigger);

                            // The earlier comparison is drawn just before the band start, aligned
                            // Near; the later one just after the band stop, aligned Far.
                            scd.DrawText(status, Settings.CvoAnnotationTextColor, qBandStart[i] - 2.0, qRatio[i], StringAlignment.Near, "VMRPointMarkerRA", 14, 0.0, true, false, "PostTestVMR", true);
                        }
                        if (Cnext >= 0)
                        {
                            RIsBigger = qRatio[i] >= qRatio[Cnext];
                            string status = GetVRRQStatus(GetRCRatioForVMR(qRatio[Cnext], qRatio[i]), Settings, RIsBigger);

                            scd.DrawText(status, Settings.CvoAnnotationTextColor, qBandStop[i] + 2.0, qRatio[i], StringAlignment.Far, "VMRPointMarkerRB", 14, 0.0, true, false, "PostTestVMR", true);
                        }
                    }
                }


            }
        }
          
        /// <summary>
        /// Recomputes a respiration excursion for a post-test RE channel by measuring the matching
        /// raw respiration trace over the given interval.
        /// </summary>
        public static double GetRespirationExcursionValue(SingleChartDialog scd, string Channel, double StartTime, double Interval)
        {
            // Other names are measured on the named channel directly.
            switch (Channel.ToUpper().Trim())
            {
                case "POSTTESTRE1": Channel = "Resp1"; break;
                case "POSTTESTRE2": Channel = "Resp2"; break;

            }

            // The window comes from the caller's span, not the configured interval and not the
            // shifted response point used when building the RE channels.
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + Interval);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            return GetLineLengthY(scd, Channel, srtIndex, finIndex,double.MaxValue,double.MinValue);



        }

        /// <summary>
        /// Removes every chart annotation whose name matches, ignoring case and surrounding spaces.
        /// </summary>
        public static void ClearPointMarkerAnnotations(SingleChartDialog scd, string annoName)
        {
            for (int i = 0; i < scd.Chart.Annotations.Count; i++)
            {
                if (scd.Chart.Annotations[i].Name.ToUpper().Trim() == annoName.ToUpper().Trim())
                {
                    scd.Chart.Annotations.RemoveAt(i);
                    // Stepping back re-examines the slot that the next annotation shifted into
                    // after removal.
                    i--;
                }
            }
        }

        /// <summary>
        /// Rebuilds the PostTestRE1 channel with one Resp1 excursion per question band, draws each
        /// value, and when enabled labels each "R" question against its nearest "C" questions.
        /// </summary>
        public static void CalculatePostTestRE1Channel(SingleChartDialog scd, Common.SettingsData Settings)
        {
            scd.Chart.Channels["PostTestRE1"].Clear();

            ClearPointMarkerAnnotations(scd,  "RE1PointMarker"); 
            ClearPointMarkerAnnotations(scd,  "RE1PointMarkerRA"); 
            ClearPointMarkerAnnotations(scd, "RE1PointMarkerRB"); 
            ClearPointMarkerAnnotations(scd, "RE1PointMarkerCA"); 
            ClearPointMarkerAnnotations(scd, "RE1PointMarkerCB"); 

            string Channel = "Resp1";

            if (scd.Chart.Channels[Channel].Count == 0)
                return;

            int count = scd.Chart.Channels[Channel].Count;

            if (count < 5)
                return;

            double chartStart = scd.Chart.Channels[Channel].GetX(0);
            double chartEnd = scd.Chart.Channels[Channel].GetX(count - 1);


            List<double> qXPos = new List<double>();
            List<double> qRatio = new List<double>();

            List<string> qType = new List<string>();
            List<double> qStart = new List<double>();
            List<double> qStop = new List<double>();

            // The excursion window length is the configured Resp1 interval.
            double RespInterval = Convert.ToDouble(Settings.CvResp1Interval);
            foreach (PlotLimitBase PLB in scd.Chart.Limits)
            {
                if (PLB.GetType() == typeof(PlotLimitBandX))
                {
                    if (PLB.Name.Trim().ToUpper() == "QUESTIONMARKER")
                    {
                        PlotLimitBandX x = PLB as PlotLimitBandX;
                        double PointX = x.XStart;

                        // Optionally moves the measurement start from the band start to the
                        // response point located after the question.
                        if(Settings.CvMeasureRESPQAnswer)
                            PointX = LocateQuestionResponse(PLB.TitleText, PointX, scd);


                        int srtIndex = GetTimeIndex(scd, Channel, PointX);
                        int finIndex = GetTimeIndex(scd, Channel, PointX + RespInterval);

                        // Unclamped vertical excursion from the start point over the configured
                        // interval.
                        double excursion = GetLineLengthY(scd, Channel, srtIndex, finIndex, double.MaxValue, double.MinValue);

                        try
                        {
                            // Stored negated, matching the VMR channel convention.
                            scd.Chart.Channels["PostTestRE1"].AddXY(PointX , -1.0 * excursion);
                            qXPos.Add(PointX);
                            qRatio.Add(excursion);
                            qStart.Add(x.XStart);
                            qStop.Add(x.XStop);

                            string Mode = Utilities.ClassifyQuestionType(PLB.TitleText.ToUpper());
                            qType.Add(Mode);

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            
            for (int i = 0; i < qXPos.Count; i++)
            {
                double x = qXPos[i];
                double vmr = qRatio[i];
                
                // The point marker sits at the possibly shifted start, while the indicators below
                // use the band edges.
                scd.DrawPointMarker(vmr.ToString("F2"), Settings.CvoAnnotationTextColor, x, vmr, true, -3.0, StringAlignment.Center, "RE1PointMarker", "PostTestRE1", 14, 0.0, true);
                
                if (Settings.cvRE1RE2Indicators)
                {
                    if (qType[i] == "R")
                    {
                        int Cindex = GetPreviousCompIndex(i, qType);
                        int Cnext = GetNextCompIndex(i, qType);

                        // True when the "R" excursion is strictly smaller than the compared "C"
                        // excursion.
                        bool CIsBigger = false;
                        if (Cindex >= 0)
                        {
                            // GetRCRatio gives larger over smaller, so the score is at least 1 for
                            // positive excursions.
                            double status = GetRCRatio(qRatio[Cindex],qRatio[i]);
                            CIsBigger = (qRatio[i] < qRatio[Cindex]);
                            
                            string s = GetRERQStatus(status, Settings, CIsBigger);

                            // Drawn at the same offsets and alignments as the VMR indicators.
                            scd.DrawText(s, Settings.CvoAnnotationTextColor, qStart[i] - 2.0, qRatio[i], StringAlignment.Near, "RE1PointMarkerRA", 14, 0.0, true, false, "PostTestRE1", true);
                        }
                        if (Cnext >= 0)
                        {
                            double status = GetRCRatio(qRatio[Cnext], qRatio[i]);
                            CIsBigger = (qRatio[i] < qRatio[Cnext]);
                            string s = GetRERQStatus(status, Settings, CIsBigger);

                            scd.DrawText(s, Settings.CvoAnnotationTextColor, qStop[i] + 2.0, qRatio[i], StringAlignment.Far, "RE1PointMarkerRB", 14, 0.0, true, false, "PostTestRE1", true);
                        }
                    }
                }


            }
        }

        /// <summary>
        /// Turns an RE score into a bracketed indicator: up to Threshold1 the first, up to
        /// Threshold2 the second (RQ or CQ variant by RQLower), otherwise the third.
        /// </summary>
        private static string GetRERQStatus(double score, Common.SettingsData Settings, bool RQLower)
        {
            // With thresholds 1.2 and 1.5, a score of 1.1 gives indicator 1, and 1.3 with RQLower
            // gives the RQ form of indicator 2.
            if (score >= 1.0 && score <= Settings.cvRE12Threshold1)
                return "[" + Settings.cvRE12RQIndicator1 + "]"; //RE Normal
            else if (score > Settings.cvRE12Threshold1 && score <= Settings.cvRE12Threshold2 )
            {
                // The direction flag picks which second-level indicator text is shown.
                if(RQLower)
                    return "[" + Settings.cvRE12RQIndicator2 + "]"; // RE Abnormal
                else
                    return "[" + Settings.cvRE12CQIndicator2 + "]"; // RE Abnormal

            }
            // Scores above Threshold2, below 1.0 or NaN (from two zero excursions) all land here.
            return "[" + Settings.cvRE12RQIndicator3 + "]"; // RE Abnormal

        }

        /// <summary>
        /// The CQ counterpart of GetRERQStatus, with no direction choice in the middle band.
        /// </summary>
        private static string GetRECQStatus(double score, Common.SettingsData Settings)
        {
            if (score >= 1.0 && score <= Settings.cvRE12Threshold1)
                return "[" + Settings.cvRE12CQIndicator1 + "]"; //RE Normal
            else if (score > Settings.cvRE12Threshold1 && score <= Settings.cvRE12Threshold2)
                return "[" + Settings.cvRE12CQIndicator2 + "]"; // RE Abnormal

            return "[" + Settings.cvRE12CQIndicator3 + "]"; // RE Abnormal

        }
        /// <summary>
        /// Same banding as GetRERQStatus but with the vasomotor thresholds and indicator texts.
        /// </summary>
        private static string GetVRRQStatus(double score, Common.SettingsData Settings, bool RIsBigger)
        {
            if(score>=1.0 && score <=Settings.cvVRThreshold1)
                return "[" + Settings.cvVRRQIndicator1 + "]"; // Vasomotor Normal
            else if (score >  Settings.cvVRThreshold1 && score <= Settings.cvVRThreshold2)
            {
                // In the middle band, a bigger "R" ratio selects the CQ text and a smaller one the
                // RQ text.
                if (RIsBigger)
                    return "[" + Settings.cvVRCQIndicator2+ "]"; // Vasomotor Abnormal
                else
                    return "[" + Settings.cvVRRQIndicator2 + "]"; // Vasomotor Abnormal


            }
            return  "[" + Settings.cvVRRQIndicator3 + "]"; // Vasomotor Abnormal

        }
        /// <summary>
        /// Returns the nearest earlier index classified "C", or -1 if there is none.
        /// </summary>
        private static int GetPreviousCompIndex(int currentIndex, List<string> qType)
        {
            int prev = currentIndex - 1;
            if (prev < 0)
                return -1;
            
            for (int i = prev; i >= 0; i--)
            {
                if (qType[i] == "C")
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the nearest earlier index classified "R", or -1.
        /// </summary>
        private static int GetPreviousRelIndex(int currentIndex, List<string> qType)
        {
            int prev = currentIndex - 1;
            if (prev < 0)
                return -1;

            for (int i = prev; i >= 0; i--)
            {
                if (qType[i] == "R")
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the nearest later index classified "C", or -1.
        /// </summary>
        private static int GetNextCompIndex(int currentIndex, List<string> qType)
        {
            int next = currentIndex + 1;
            if (next >= qType.Count)
                return -1;

            for (int i = next; i < qType.Count; i++)
            {
                if (qType[i] == "C")
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Returns the nearest later index classified "R", or -1.
        /// </summary>
        private static int GetNextRelIndex(int currentIndex, List<string> qType)
        {
            int next = currentIndex +1;
            if (next >= qType.Count)
                return -1;

            for (int i = next; i < qType.Count; i++)
            {
                if (qType[i] == "R")
                    return i;
            }
            return -1;
        }
        /// <summary>
        /// Caps both ratios at 1.0 and returns larger over smaller, rounded to two decimals.
        /// </summary>
        private static double GetRCRatioForVMR(double A, double B)
        {
            //CALCULATE VMR
            if (A > 1.0)
                A = 1.0;
            if (B > 1.0)
                B = 1.0;


            double r = A / B;
            if (B > A)
                r = B / A;

            // A = 1.4 and B = 0.8 become 1.0 and 0.8, giving 1.25.
            return Math.Round(r, 2, MidpointRounding.AwayFromZero);

        }
        /// <summary>
        /// Larger over smaller without capping, rounded away from zero: 2 and 3 give 1.5. A zero B
        /// with positive A yields infinity, which falls to the third indicator.
        /// </summary>
        private static double GetRCRatio(double A, double B)
        {


            double r = A / B;
            if (B > A)
                r = B / A;

            return Math.Round(r, 2, MidpointRounding.AwayFromZero);

        }

        /// <summary>
        /// True only when A is strictly greater.
        /// </summary>
        private static bool GetBigger(double A , double B)
        {
            if (A > B)
                return true;

            return false;

        }


        /// <summary>
        /// Finds the time of the first X line limit after a question and before the next question
        /// or end marker, falling back to srtTime when either search finds nothing.
        /// </summary>
        public static double LocateQuestionResponse(string QLabel,double srtTime, SingleChartDialog scd)
        {
            double Result = srtTime;
            double endTime = srtTime;

            int i = 0;
            int count = scd.Chart.Limits.Count;

            if(count ==0)
                return srtTime;


            bool found = false;

            // Only the first band whose title matches QLabel, ignoring case, is used; names here
            // are upper-cased but not trimmed.
            for(i=0;i<count;i++)
            {
               PlotLimitBase PLB =  scd.Chart.Limits[i];
                                if (PLB.Name.ToUpper() == "QUESTIONMARKER" && PLB.TitleText.ToUpper() == QLabel.ToUpper() && PLB.GetType() == typeof(PlotLimitBandX))
                                {
                                    int pos = i + 1;

                                    while (pos < count)
                                    {
                                        
                                        PlotLimitBase x = scd.Chart.Limits[pos];

                                        // The scan skips other limits until it meets the next
                                        // question or end marker; its start is a band's XStart or
                                        // a line's XReference.
                                        if(x.Name.ToUpper()=="QUESTIONMARKER" || x.Name.ToUpper()== "ENDCHARTMARKER" )
                                        {
                                            if(x.GetType()== typeof(PlotLimitBandX))
                                            {
                                                found = true;
                                                endTime= (x as PlotLimitBandX).XStart;
                                            }
                                            else if(x.GetType()== typeof(PlotLimitLineX))
                                            {
                                                found = true;
                                                endTime = (x as PlotLimitLineX).XReference;
                                            }
                                        }
                                        pos++;
                                        // The position is advanced before the break, but only
                                        // found and endTime are used afterwards.
                                        if (found)
                                            break;
                                    }


                                    break;

 

                                }

            }

            // Without a following marker there is no upper bound, so the original time is kept.
            if(found==false)
                return Result;


            double EndPoint = endTime;
            double tempPoint = endTime;
            found = false;
            // Any X line limit qualifies here, whatever its name.
            for (i = 0; i < count; i++)
            {
                PlotLimitBase PLB = scd.Chart.Limits[i];
                if (PLB.GetType() == typeof(PlotLimitLineX))
                {
                    double x = (PLB as PlotLimitLineX).XReference;
                    // Each hit lowers EndPoint, so the earliest line strictly between the question
                    // and the bound wins.
                    if (x > srtTime && x < EndPoint)
                    {
                        found = true;
                        EndPoint = x;
                    }
                }
            }
            if (found == false)
                                        return Result;










            // With a question at 10, the next question at 30 and lines at 18 and 14, the result is
            // 14.
            return EndPoint;
        }

        /// <summary>
        /// Rebuilds the PostTestRE2 channel in the same way as RE1, using the Resp2 trace, the
        /// Resp2 interval and RE2 annotation names.
        /// </summary>
        public static void CalculatePostTestRE2Channel(SingleChartDialog scd, Common.SettingsData Settings)
        {
            scd.Chart.Channels["PostTestRE2"].Clear();


            ClearPointMarkerAnnotations(scd, "RE2PointMarker");
            ClearPointMarkerAnnotations(scd, "RE2PointMarkerRA");
            ClearPointMarkerAnnotations(scd, "RE2PointMarkerRB"); 
            ClearPointMarkerAnnotations(scd, "RE2PointMarkerCA"); 
            ClearPointMarkerAnnotations(scd, "RE2PointMarkerCB"); 

            string Channel = "Resp2";

            if (scd.Chart.Channels[Channel].Count == 0)
                return;

            int count = scd.Chart.Channels[Channel].Count;

            if (count < 5)
                return;

            double chartStart = scd.Chart.Channels[Channel].GetX(0);
            double chartEnd = scd.Chart.Channels[Channel].GetX(count - 1);


            List<double> qXPos = new List<double>();
            List<double> qRatio = new List<double>();

            List<string> qType = new List<string>();
            List<double> qStart = new List<double>();
            List<double> qStop = new List<double>();

            double RespInterval = Convert.ToDouble(Settings.CvResp2Interval);
            foreach (PlotLimitBase PLB in scd.Chart.Limits)
            {
                if (PLB.GetType() == typeof(PlotLimitBandX))
                {
                    if (PLB.Name.Trim().ToUpper() == "QUESTIONMARKER")
                    {
                        PlotLimitBandX x = PLB as PlotLimitBandX;
                        double PointX = x.XStart;
                        if (Settings.CvMeasureRESPQAnswer)
                            PointX = LocateQuestionResponse(PLB.TitleText, PointX, scd);

                        int srtIndex = GetTimeIndex(scd, Channel, PointX);
                        int finIndex = GetTimeIndex(scd, Channel, PointX + RespInterval);

                        double excursion = GetLineLengthY(scd, Channel, srtIndex, finIndex, double.MaxValue, double.MinValue);

                        try
                        {
                            scd.Chart.Channels["PostTestRE2"].AddXY(PointX, -1.0 * excursion);
                            qXPos.Add(PointX);
                            qRatio.Add(excursion);
                            qStart.Add(x.XStart);
                            qStop.Add(x.XStop);

                            string Mode = Utilities.ClassifyQuestionType(PLB.TitleText.ToUpper());
                            qType.Add(Mode);

                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            
            for (int i = 0; i < qXPos.Count; i++)
            {
                double x = qXPos[i];
                double vmr = qRatio[i];
                
                scd.DrawPointMarker(vmr.ToString("F2"), Settings.CvoAnnotationTextColor, x, vmr, true, -3.0, StringAlignment.Center, "RE2PointMarker", "PostTestRE2", 14, 0.0, true);

                if (Settings.cvRE1RE2Indicators)
                {
                    if (qType[i] == "R")
                    {
                        int Cindex = GetPreviousCompIndex(i, qType);
                        int Cnext = GetNextCompIndex(i, qType);

                        bool CIsBigger = false;
                        if (Cindex >= 0)
                        {
                            double status = GetRCRatio(qRatio[Cindex], qRatio[i]);

                            CIsBigger = (qRatio[i] < qRatio[Cindex]);
                            string s = GetRERQStatus(status, Settings, CIsBigger);
                            scd.DrawText(s, Settings.CvoAnnotationTextColor, qStart[i] - 2.0, qRatio[i], StringAlignment.Near, "RE2PointMarkerRA", 14, 0.0, true, false, "PostTestRE2", true);
                        }
                        if (Cnext >= 0)
                        {
                            double status = GetRCRatio(qRatio[Cnext], qRatio[i]);
                            CIsBigger = (qRatio[i] < qRatio[Cnext]);
                            string s = GetRERQStatus(status, Settings, CIsBigger);

                            scd.DrawText(s, Settings.CvoAnnotationTextColor, qStop[i] + 2.0, qRatio[i], StringAlignment.Far, "RE2PointMarkerRB", 14, 0.0, true, false, "PostTestRE2", true);
                        }
                    }
                }


            }
        }

        #endregion

        #region Utililities
        /// <summary>
        /// Rounds half away from zero, so 1.125 becomes 1.13 instead of the banker's 1.12.
        /// </summary>
        public static double RoundMe(double v, int decimals)
        {
            return Math.Round(v, decimals, MidpointRounding.AwayFromZero);
        }
        /// <summary>
        /// Counts signal cycles in the window; windows shorter than 4 seconds are estimated from a
        /// 4-second window.
        /// </summary>
        public static double GetSignalCycles(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMax, double fMin)
        {

            CSignalAnalyzer csa = null;
            double minInterval = 4;
            double defaultInterval = 4;
            double cycles = 0;

            // Windows of at least 4 are analysed as given; a null analyzer leaves 0.
            if (TimeSpan >= minInterval)
            {
                csa = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMax, fMin);
                if (csa != null)
                {
                    cycles = csa.GetCycles();
                }
            }
            else
            {
                csa = GetSignalAnalyzer(scd, Channel, StartTime, defaultInterval, fMax, fMin);
                if (csa != null)
                {

                    // A 4-second window with no cycles reports -1 rather than 0.
                    if (csa.GetCycles() == 0)
                    {
                        cycles = -1;
                    }
                    else
                    {
                        // Scales by the fraction of the default window: 3 cycles in 4 seconds with
                        // a span of 2 gives 1.5.
                        cycles = (TimeSpan / defaultInterval ) *  csa.GetCycles();

                    }
                }
            }

           return cycles;
        }

        /// <summary>
        /// Ratio of the mean amplitude 5 to 10 seconds after StartTime to that over the 3 seconds
        /// before it, or 0 when either window cannot be indexed or the earlier mean is 0.
        /// </summary>
        public static double GetVasomotorRatio(SingleChartDialog scd, string Channel, double StartTime, double fMax, double fMin)
        {
            // Start times under 4 would leave too little signal before the point, and give 0.
            if (StartTime < 4)
                return 0;

            double AveVolBefore = 0.0;

            // The before window covers StartTime - 3 to StartTime.
            int srtIndex = GetTimeIndex(scd, Channel, StartTime - 3);
            int finIndex = GetTimeIndex(scd, Channel, StartTime);
            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            CSignalAnalyzer csaBeforeSignal = new CSignalAnalyzer(finIndex - srtIndex + 1);
            if (csaBeforeSignal == null)
                return 0.0;
            // The end index is excluded, and X is passed as 0 since only amplitudes are used.
            for (int i = srtIndex; i < finIndex; i++)
            {
                double Temp = scd.Chart.Channels[Channel].GetY(i);

                if (Temp > fMax)
                    Temp = fMax;
                if (Temp < fMin)
                    Temp = fMin;

                csaBeforeSignal.Add(0, Temp);

            }
            csaBeforeSignal.Analyze();
            AveVolBefore = csaBeforeSignal.GetMeanAmplitude();

            double AveAfter = 0.0;


            // The after window starts 5 seconds past the point and ends 10 seconds past it.
            srtIndex = GetTimeIndex(scd, Channel, StartTime + 5);
            finIndex = GetTimeIndex(scd, Channel, StartTime + 10);
            if (srtIndex < 0 || finIndex < 0)
                return 0.0;
            AveAfter = 0;
            CSignalAnalyzer csaAfterSignal = new CSignalAnalyzer(finIndex - srtIndex + 1);
            for (int i = srtIndex; i < finIndex; i++)
            {
                double Temp = scd.Chart.Channels[Channel].GetY(i);

                if (Temp > fMax)
                    Temp = fMax;
                if (Temp < fMin)
                    Temp = fMin;

                csaAfterSignal.Add(0, Temp);

            }
            csaAfterSignal.Analyze();
            AveAfter = csaAfterSignal.GetMeanAmplitude();

            //CALCULATE VMR
            if (AveVolBefore != 0.0)
            {
                // A before mean of 2.0 and an after mean of 1.5 give 0.75.
                return AveAfter / AveVolBefore;
            }
            return 0;

        }

        #endregion

        #region Conversions
        /// <summary>
        /// Converts a Y difference to distance: the Y span divided by 8.5 is one unit, and Metric
        /// multiplies by 2.5; with a span of 17 a value of 3 gives 1.5, or 3.75 in metric.
        /// </summary>
        public static double ToDistanceY(SingleChartDialog scd, string Channel, double Value)
        {
            double DistY = ((PlotAxis)((PlotXYAxisReferenceBase)scd.Chart.Channels[Channel]).YAxis).Span / 8.5;

            double Result = Value / DistY;

            // Reads the shared Metric flag as last set by a settings getter.
            if (Metric)
                Result *= 2.5;

            return Result;
        }
        /// <summary>
        /// Same conversion as ToDistanceY but never scaled, whatever Metric holds.
        /// </summary>
        public static double ToInchesY(SingleChartDialog scd, string Channel, double Value)
        {
            double DistY = ((PlotAxis)((PlotXYAxisReferenceBase)scd.Chart.Channels[Channel]).YAxis).Span / 8.5;

            double Result = Value / DistY;


            return Result;
        }
        /// <summary>
        /// Same conversion as ToDistanceY but always multiplied by 2.5.
        /// </summary>
        public static double ToCentimetersY(SingleChartDialog scd, string Channel, double Value)
        {
            double DistY = ((PlotAxis)((PlotXYAxisReferenceBase)scd.Chart.Channels[Channel]).YAxis).Span / 8.5;

            double Result = Value / DistY;

            Result *= 2.5;
            return Result;
        }

        #endregion

        #region Compensation

        /// <summary>
        /// Always measures the Cardio trace whatever Channel is passed, returning the analyzer's
        /// Experimental result.
        /// </summary>
        public static double Experimental(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            Channel = "Cardio";

            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Result = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY).Experimental();




            return Result;
        }

        /// <summary>
        /// Returns the analyzer's systolic amplitude as is, without the distance conversion applied
        /// to the diastolic amplitude.
        /// </summary>
        public static double Cardio_Systolic_Amplitude(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {

            CSignalAnalyzer csa = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            if (csa == null)
                return 0.0;
            double Result = csa.GetSystolicCardioAmplitude();

            return Result;
        }
        /// <summary>
        /// Returns the analyzer's systolic mean in the trace's own units; 0 when the window cannot
        /// be indexed.
        /// </summary>
        public static double Cardio_Systolic_Mean_BP(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {

            CSignalAnalyzer csa = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            if (csa == null)
                return 0.0;
            double Result = csa.GetSystolicCardioMeanBP(); ;

            return Result;
        }
        /// <summary>
        /// Like the systolic mean BP, this is returned in the trace's own units (mmHg), with no
        /// distance conversion.
        /// </summary>
        public static double Cardio_Diastolic_Mean_BP(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            // A null analyzer means the window could not be indexed.
            CSignalAnalyzer csa = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            if (csa == null)
                return 0.0;
            double Result = csa.GetDiastolicCardioMeanBP();
            return Result;
        }
        /// <summary>
        /// Reads the MeterO2 trace at StartTime, whatever Channel is passed, and returns 1000
        /// divided by that value.
        /// </summary>
        public static double PercentOxygen(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            Channel = "MeterO2";

            int srtIndex = GetTimeIndex(scd, Channel, StartTime);


            double MaxVol = GetInstantaniousValue(scd, Channel, srtIndex,fMaxY, fMinY);

            // Zero or negative readings become a tiny positive value so the division stays finite.
            if (MaxVol <= 0)
                MaxVol = 0.000000001;


            // A reading of 20 gives 1000 / 20 = 50.
            MaxVol = 1000 / MaxVol;


            return MaxVol;
        }
        /// <summary>
        /// Measures the rise before the peak on the EDA RAW trace, whatever Channel is passed, and
        /// returns 1000 divided by it.
        /// </summary>
        public static double MicroSiemens(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {

            // Channel names are matched by the chart's channel collection, so this exact spelling
            // is used.
            Channel = "EDA RAW";

            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Min = 0;
            double Max = 0;
            GetMaxReverseToMin(scd, Channel, srtIndex, finIndex, ref Min, ref Max,fMaxY,fMinY);

            double Result = (Max - Min);
            Result = Math.Abs(Result);

            // A peak of 700 after a low of 200 gives 1000 / 500 = 2.0; a rise of 0 gives infinity.
            Result = 1000 / Result;

            return Result;
        }
        /// <summary>
        /// Peak-to-peak span of the clamped samples, converted by ToDistanceY so it follows the
        /// Metric flag.
        /// </summary>
        public static double Amplitude(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Min = 0;
            double Max = 0;
            GetMinMax(scd, Channel, srtIndex, finIndex, ref Min, ref Max,fMaxY,fMinY);

            double Result = (Max - Min);

            Result = ToDistanceY(scd, Channel, Result);
            return Result;
        }
        /// <summary>
        /// Rise from the lowest point before the peak up to the peak, never negative, converted by
        /// ToDistanceY.
        /// </summary>
        public static double EDAAmplitude(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Min = 0;
            double Max = 0;
            GetMaxReverseToMin(scd, Channel, srtIndex, finIndex, ref Min, ref Max, fMaxY, fMinY);

            double Result = (Max - Min);
            // Clipped at zero so a falling trace never reports a negative amplitude.
            if (Result < 0)
                Result = 0;
            Result = ToDistanceY(scd, Channel, Result);
            return Result;
        }

        /// <summary>
        /// Returns 0 when the window cannot be indexed.
        /// </summary>
        public static double Cardio_Diastolic_Amplitude(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            // Uses the analyzer's diastolic amplitude, then converts it to distance.
            CSignalAnalyzer csa = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);

            if (csa == null)
                return 0.0;

            double Result = csa.GetDiastolicCardioAmplitude();

            Result = ToDistanceY(scd, Channel, Result);

            return Result;
        }
        /// <summary>
        /// Uses the analyzer's SOLREREX amplitude, converted to distance like the diastolic
        /// amplitude.
        /// </summary>
        public static double SOLREREX_Cardio_Diastolic_Amplitude(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {

            CSignalAnalyzer csa = GetSignalAnalyzer(scd, Channel, StartTime, TimeSpan, fMaxY, fMinY);
            if (csa == null)
                return 0.0;
            double Result = csa.GetSOLREREXCardioAmplitude(); ;

            Result = ToDistanceY(scd, Channel, Result);

            return Result;
        }
        /// <summary>
        /// Vertical excursion over the window, already rounded to two decimals by GetLineLengthY.
        /// </summary>
        public static double LineLengthY(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Result = GetLineLengthY(scd, Channel, srtIndex, finIndex, fMaxY,fMinY);

            // Scaling follows rounding, so 1.23 becomes 3.075 in metric.
            if (Metric)
                Result *= 2.5;
            return Result;
        }
        /// <summary>
        /// Path length of the trace over the window in both directions, unrounded, scaled by 2.5 in
        /// metric.
        /// </summary>
        public static double LineLengthH(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Result = GetLineLengthH(scd, Channel, srtIndex, finIndex,fMaxY,fMinY);

            if (Metric)
                Result *= 2.5;
            return Result;
        }
        /// <summary>
        /// Cycle count over the window, with the short-window estimate and -1 case of
        /// GetSignalCycles.
        /// </summary>
        public static double Cycles(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {



            double Result = GetSignalCycles(scd, Channel, StartTime, TimeSpan,fMaxY,fMinY);

            return Result;
        }
        /// <summary>
        /// Cycles per minute over the window; a zero or negative span gives -1.
        /// </summary>
        public static double Frequency(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            if (TimeSpan <= 0)
                return -1;

            double Result = GetSignalCycles(scd, Channel, StartTime, TimeSpan, fMaxY,fMinY);
            // 5 cycles over 20 seconds give 15; a -1 cycle result over 2 seconds gives -30.
            Result = (Result / TimeSpan) * 60;

            return Result;
        }
        /// <summary>
        /// Peak-to-peak span always in inches, whatever the Metric flag holds.
        /// </summary>
        public static double Inches(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Min = 0;
            double Max = 0;
            GetMinMax(scd, Channel, srtIndex, finIndex, ref Min, ref Max, fMaxY, fMinY);

            double Result = (Max - Min);

            Result = ToInchesY(scd, Channel, Result);
            return Result;
        }
        /// <summary>
        /// Peak-to-peak span always in the 2.5-scaled unit, whatever the Metric flag holds.
        /// </summary>
        public static double Centimeters(SingleChartDialog scd, string Channel, double StartTime, double TimeSpan, double fMaxY, double fMinY)
        {
            int srtIndex = GetTimeIndex(scd, Channel, StartTime);
            int finIndex = GetTimeIndex(scd, Channel, StartTime + TimeSpan);

            if (srtIndex < 0 || finIndex < 0)
                return 0.0;

            double Min = 0;
            double Max = 0;
            GetMinMax(scd, Channel, srtIndex, finIndex, ref Min, ref Max,fMaxY,fMinY);

            double Result = (Max - Min);

            Result = ToCentimetersY(scd, Channel, Result);
            return Result;
        }
        #endregion
    }
}
