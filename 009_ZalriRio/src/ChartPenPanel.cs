/*
 * Holds one ChartPen per chart channel, re-raises their events as its own, and offers helpers that
 * tie each pen's position and value to a Plot channel's Y axis. Pens can centre a trace at their
 * own height, convert between a pen value and a Y-axis span, or size the span from recent data.
 * Channels are looked up by fixed names, so the Plot must contain them. A timer keeps pens inside
 * the panel's bounds. The constructor and the loops over Controls cast every child to ChartPen, so
 * every child added to the panel must be one.
 */
using Iocomp.Instrumentation.Plotting;
using System;
using System.Windows.Forms;

namespace ZalriRio
{
    public partial class ChartPenPanel : UserControl
    {
        #region Events
        
        /// <summary>
        /// These declarations hide the inherited Control.GotFocus and LostFocus events; code
        /// holding a ChartPenPanel reference gets the pens' forwarded focus events instead.
        /// </summary>
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler ValueChanging;
        public event EventHandler ValueChanged;
        public event EventHandler IndicatorRightClicked;
        public event EventHandler IndicatorLeftClicked;
        public event EventHandler Moved;

        #endregion
        #region Constructors

        /// <summary>
        /// InitializeComponent must run first so Controls already holds the pens before each one's
        /// seven events are wired to the forwarding handlers below.
        /// </summary>
        public ChartPenPanel()
        {
            InitializeComponent();
            foreach (Control ctrl in this.Controls)
            {
                ChartPen ctrlX = ctrl as ChartPen;
                ctrlX.ValueChanging += new EventHandler(button_ValueChanging);
                ctrlX.ValueChanged += new EventHandler(button_ValueChanged);
                ctrlX.IndicatorRightClicked += new EventHandler(button_IndicatorRightClicked);
                ctrlX.IndicatorLeftClicked += new EventHandler(button_IndicatorLeftClicked);
                ctrlX.Moved += new EventHandler(button_Moved);
                ctrlX.GotFocus += new EventHandler(button_GotFocus);
                ctrlX.LostFocus += new EventHandler(button_LostFocus);
            }
        }

        #endregion
        #region Methods

        /// <summary>
        /// Focus events are re-raised with the panel as sender, so listeners learn that some pen
        /// changed focus but not which one.
        /// </summary>
        private void button_LostFocus(object sender, EventArgs e)
        {
            EventHandler handler = LostFocus;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void button_GotFocus(object sender, EventArgs e)
        {
            EventHandler handler = GotFocus;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Click, move and value events keep the pen as sender so listeners can tell which channel
        /// acted.
        /// </summary>
        private void button_IndicatorLeftClicked(object sender, EventArgs e)
        {
            EventHandler handler = IndicatorLeftClicked;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }

        private void button_Moved(object sender, EventArgs e)
        {
            EventHandler handler = Moved;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }

        private void button_IndicatorRightClicked(object sender, EventArgs e)
        {
            EventHandler handler = IndicatorRightClicked;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }

        private void button_ValueChanged(object sender, EventArgs e)
        {
            EventHandler handler = ValueChanged;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }

        private void button_ValueChanging(object sender, EventArgs e)
        {
            EventHandler handler = ValueChanging;
            if (handler != null)
                handler(sender, EventArgs.Empty);
        }

        /// <summary>
        /// Copies colour and visibility from named plot channels onto pens; mbVMR and mbBlink are
        /// not updated here and keep their designer settings.
        /// </summary>
        public void SyncButtonsToChartChannels(Plot Chart)
        {
            SetButtonColorAndVisibility(mbEDA, Chart.Channels["EDA"].Color, Chart.Channels["EDA"].Visible);
            SetButtonColorAndVisibility(mbEDARaw, Chart.Channels["EDA RAW"].Color, Chart.Channels["EDA RAW"].Visible);
            SetButtonColorAndVisibility(mbBP, Chart.Channels["Cardio"].Color, Chart.Channels["Cardio"].Visible);
            SetButtonColorAndVisibility(mbResp1, Chart.Channels["Resp1"].Color, Chart.Channels["Resp1"].Visible);
            SetButtonColorAndVisibility(mbResp2, Chart.Channels["Resp2"].Color, Chart.Channels["Resp2"].Visible);
            SetButtonColorAndVisibility(mbEarRaw, Chart.Channels["Ear Rate"].Color, Chart.Channels["Ear Rate"].Visible);
            SetButtonColorAndVisibility(mbPGraph, Chart.Channels["PGraph"].Color, Chart.Channels["PGraph"].Visible);
            SetButtonColorAndVisibility(mbTemp, Chart.Channels["Temp"].Color, Chart.Channels["Temp"].Visible);
            SetButtonColorAndVisibility(mbCM, Chart.Channels["CM"].Color, Chart.Channels["CM"].Visible);
            SetButtonColorAndVisibility(mbMMS1, Chart.Channels["MMS In 1"].Color, Chart.Channels["MMS In 1"].Visible);
            SetButtonColorAndVisibility(mbMMS2, Chart.Channels["MMS In 2"].Color, Chart.Channels["MMS In 2"].Visible);
            SetButtonColorAndVisibility(mbMMS3, Chart.Channels["MMS In 3"].Color, Chart.Channels["MMS In 3"].Visible);
            SetButtonColorAndVisibility(mbMMS4, Chart.Channels["MMS In 4"].Color, Chart.Channels["MMS In 4"].Visible);
            SetButtonColorAndVisibility(mbMMS5, Chart.Channels["MMS In 5"].Color, Chart.Channels["MMS In 5"].Visible);
            SetButtonColorAndVisibility(mbMMSCombined, Chart.Channels["MMS Combined"].Color, Chart.Channels["MMS Combined"].Visible);
            SetButtonColorAndVisibility(mbAux1, Chart.Channels["Aux 1"].Color, Chart.Channels["Aux 1"].Visible);
            SetButtonColorAndVisibility(mbAux2, Chart.Channels["Aux 2"].Color, Chart.Channels["Aux 2"].Visible);
            SetButtonColorAndVisibility(mbO2, Chart.Channels["O2"].Color, Chart.Channels["O2"].Visible);
            SetButtonColorAndVisibility(mbHRV, Chart.Channels["PostTestHRV"].Color, Chart.Channels["PostTestHRV"].Visible);
            SetButtonColorAndVisibility(mbRE1, Chart.Channels["PostTestRE1"].Color, Chart.Channels["PostTestRE1"].Visible);
            SetButtonColorAndVisibility(mbRE2, Chart.Channels["PostTestRE2"].Color, Chart.Channels["PostTestRE2"].Visible);
            SetButtonColorAndVisibility(mbPupil, Chart.Channels["Pupil"].Color, Chart.Channels["Pupil"].Visible);
        }

        /// <summary>
        /// Shifts the axis so the recent mean sits at the pen's height. Min becomes mean +
        /// vNorm·Span − Span, so the mean lies vNorm·Span below Min + Span. Example: Position 100,
        /// Height 400, Span 20 gives vNorm 0.25 and adjustment 5; with mean 50, Min becomes 35.
        /// </summary>
        public void CenterTrace(Plot Chart, ChartPen Button, string ChannelName)
        {
            // Center the trace onto the screen, trace indicator will be at centered position.
            double vNorm = (double)Button.Position / (double)Height;
            double vOffsetAdj = 0.0;

            // we only computer the amount the trace need to shift to have the indicator at the left button center.
            vOffsetAdj = vNorm * (Chart.Channels[ChannelName].YAxis.Span);
            // next, determine the mean value of the last 4 seconds.
            vOffsetAdj = CalculateLastYMeanOnScreen(Chart, ChannelName) + vOffsetAdj;
            // Adjust the y axis min to compensate for centering
            Chart.Channels[ChannelName].YAxis.Min = vOffsetAdj - Chart.Channels[ChannelName].YAxis.Span;

        }

        /// <summary>
        /// Picks the newest sample index to average from. With tracking on, or when the last sample
        /// is at or before the X-axis maximum, that is the last index. Otherwise it searches for
        /// the sample nearest the visible maximum.
        /// </summary>
        public int GetLastTimeIndexVisible(Plot Chart, string ChannelName)
        {
            int vLastIndex = Chart.Channels[ChannelName].Count - 1;
            if (Chart.XAxes[0].Tracking.Enabled == true) // tracking is on
                return vLastIndex;
            double vLastX = Chart.Channels[ChannelName].GetX(vLastIndex);
            // Is the LastIndex value inside the XAxis Range
            if ((vLastX >= Chart.XAxes[0].Min) && (vLastX <= Chart.XAxes[0].Max))
                return vLastIndex;
            // Is the LastIndex value at lower than the XAxis Minimum
            if (vLastX < Chart.XAxes[0].Min)
                return vLastIndex;
            // Last index is higher than the XAxis, maximum
            vLastX = Chart.XAxes[0].Max;
            return GetTimeIndex(Chart, ChannelName, vLastX);

        }

        /// <summary>
        /// Binary search over X values, which must be ascending. It stops on an exact match or when
        /// the midpoint repeats. Example: X = 0..4, Time 2.5 gives midpoints 2, 3, 2, 2 and returns
        /// 2. ResultCurrent starts at −1 so the loop runs at least once; any exception yields −1.
        /// </summary>
        public int GetTimeIndex(Plot Chart, string Channel, double Time)
        {

            try
            {
                int ResultLast = 0;
                int ResultCurrent = -1;
                int Start = 0;
                int Finish = Chart.Channels[Channel].Count - 1;

                double xValue = 0.0;
                while (ResultCurrent != ResultLast)
                {
                    ResultLast = ResultCurrent;
                    ResultCurrent = Start + ((Finish - Start) / 2);
                    xValue = Chart.Channels[Channel].GetX(ResultCurrent);
                    if (xValue == Time)
                        return ResultCurrent;
                    if (xValue < Time)
                        Start = ResultCurrent;
                    if (xValue > Time)
                        Finish = ResultCurrent;
                }

                return ResultCurrent;

            }
            catch (Exception)
            {

            }

            return -1;
        }

        /// <summary>
        /// Averages Y over about four seconds, ending just before the last visible sample. The gap
        /// between the last two samples picks the rate: a gap above 0.025 means a 100-sample
        /// window, otherwise 320. A result of −1 or 0 from the index lookup returns 0.
        /// </summary>
        public double CalculateLastYMeanOnScreen(Plot Chart, string ChannelName)
        {
            if (Chart.Channels[ChannelName].Count <= 0)
                return 0;
            int vIndexLast = GetLastTimeIndexVisible(Chart, ChannelName);
            int vIndex = vIndexLast - 1;
            if (vIndex < 0)
                return 0;
            double vStart = Chart.Channels[ChannelName].GetX(vIndex);
            double vEnd = Chart.Channels[ChannelName].GetX(vIndexLast);
            int TimeSpan = 4; //seconds.

            if ((vEnd - vStart) > 0.025) // We are looking at 25 sec/s
                vIndex = vIndexLast - (TimeSpan * 25);
            else // we are looking at 80 sec/s
                vIndex = vIndexLast - (TimeSpan * 80);

            // The window is clamped at the first sample; vIndex stays below vIndexLast, so the
            // division below is never by zero.
            if (vIndex < 0)
                vIndex = 0;

            double vSum = 0;
            for (int i = vIndex; i < vIndexLast; i++)
                vSum += Chart.Channels[ChannelName].GetY(i);
            vSum = vSum / (vIndexLast - vIndex);
            return vSum;
        }

        /// <summary>
        /// Returns how far the trace must move so its last value sits at the pen's height. vNorm
        /// measures from the bottom. Example: Position 100, Height 400, Span 20, YLast 60, Min 50
        /// gives 0.75·20 − 10 = 5. The guard tests Chart.Height, but the division uses the panel's
        /// Height.
        /// </summary>
        public double CalculateCenterTraceOffsetAdjustment(Plot Chart, ChartPen Button, string ChannelName)
        {

            // This method will calculate the difference for the trace to be centered.
            if (Chart.Channels[ChannelName].Count <= 0)
                return 0.0;

            if (Chart.Height <= 0)
                return 0.0;

            double vNorm = 1.0 - (double)Button.Position / (double)Height;
            double Offset = Chart.Channels[ChannelName].YLast - Chart.Channels[ChannelName].YAxis.Min;

            return (vNorm * Chart.Channels[ChannelName].YAxis.Span) - Offset;

        }

        /// <summary>
        /// Span is DefaultSpan / (Magnitude·Value/100). Example: DefaultSpan 10, Value 200,
        /// Magnitude 1 gives 5. Value 0 yields infinity and falls back to DefaultSpan. A negative
        /// Value gives a negative span, which the check after assignment resets. Channel-name
        /// matches are exact and case-sensitive.
        /// </summary>
        public void AdjustTraceSensitivity(Plot Chart, ChartPen Button, string ChannelName, double DefaultSpan)
        {
            // Adjust trace sensitivity with vertical magnification
            // The higher the button value, the more the trace is magnified.
            string yAxisName = Chart.Channels[ChannelName].YAxisName;
            double Magnitude = 1.0;
            if (ChannelName == "PostTestVMR")
                Magnitude = 250;
            if (ChannelName == "EDA Raw")
                Magnitude = 72;
            if (ChannelName == "Pupil")
                Magnitude = 100;
            double vSpan = DefaultSpan / (Magnitude * Button.Value / 100);
            if (double.IsInfinity(vSpan))
                vSpan = DefaultSpan;
            Chart.YAxes[yAxisName].Span = vSpan;
            if (Chart.YAxes[yAxisName].Span <= 0.0)
                Chart.YAxes[yAxisName].Span = DefaultSpan;
        }

        /// <summary>
        /// Inverse of AdjustTraceSensitivity: DefaultSpan 10 and Span 5 with Magnitude 1 give 200,
        /// the value that produced that span. A non-positive span is treated as DefaultSpan, giving
        /// 100/Magnitude.
        /// </summary>
        public double GetPenValueFromChannel(Plot Chart, string ChannelName, double DefaultSpan)
        {
            double Magnitude = 1.0;
            if (ChannelName == "PostTestVMR")
                Magnitude = 250;
            if (ChannelName == "EDA Raw")
                Magnitude = 72;
            if (ChannelName == "Pupil")
                Magnitude = 100;
            double Span = Chart.Channels[ChannelName].YAxis.Span;
            if (Span <= 0.0)
                Span = DefaultSpan;
            return 100 * DefaultSpan / (Span * Magnitude);
        }

        /// <summary>
        /// Counts every visible child control, whichever channel it belongs to.
        /// </summary>
        public int GetPensVisible()
        {
            int vCount = 0;
            foreach (var Pen in Controls)
            {
                if ((Pen as Control).Visible)
                    vCount++;
            }
            return vCount;
        }
        /// <summary>
        /// Sizes the span from the data. Only the middle 40% of samples, from 30% up to 70%, are
        /// scanned for low and high. Example: 100 samples scans indices 30–69. No Magnitude is
        /// applied here.
        /// </summary>
        public void AutoAdjustTraceSensitivity(Plot Chart, ChartPen Button, string ChannelName, double DefaultSpan)
        {
            if (!Chart.Channels[ChannelName].Visible)
                return;

            string yAxisName = Chart.Channels[ChannelName].YAxisName;

            int TotalCount = Chart.Channels[ChannelName].Count;
            if (TotalCount <= 0)
                return;


            //find the high and low values to calculate the span
            int START_INDEX = (int)((double)TotalCount * 0.3);
            int END_INDEX = (int)((double)TotalCount * 0.7);

            double Low = double.MaxValue;
            double High = double.MinValue;

            for (int i = START_INDEX; i < END_INDEX; i++)
            {
                double vValue = Chart.Channels[ChannelName].GetY(i);

                if (vValue < Low)
                    Low = vValue;
                if (vValue > High)
                    High = vValue;
            }

            double scaleFactor = 5.0; // adjust this value to get the desired trace size
            if (ChannelName == "EDA")
                scaleFactor = 2.0;
            if (ChannelName == "RAW")
                scaleFactor = 2.0;
            if(ChannelName == "BP")
                scaleFactor=2.0;
            // If Button.Value stores PenValue unchanged, the resulting span equals vDataframe.
            // Example: range 2 with factor 5 gives span 10 whatever DefaultSpan is.
            double vDataframe = (High - Low) * scaleFactor;

            double PenValue = (100 * DefaultSpan) / vDataframe;
            
            Button.Value = PenValue;

            // For flat data, range 0 makes PenValue infinite and vSpan 0, not infinite. The check
            // after assignment then restores DefaultSpan.
            double vSpan = DefaultSpan / (Button.Value / 100);
            if (double.IsInfinity(vSpan))
                vSpan = DefaultSpan;
            Chart.YAxes[yAxisName].Span = vSpan;
            
            if (Chart.YAxes[yAxisName].Span <= 0.0)
                Chart.YAxes[yAxisName].Span = DefaultSpan;
        }

        private void SetButtonColorAndVisibility(ChartPen Button, System.Drawing.Color Color, bool Visible)
        {
            Button.Color = Color;
            Button.Visible = Visible;
        }

        /// <summary>
        /// Raises the panel's ValueChanged once per child with that child as sender, so listeners
        /// can reapply every pen's value in one pass.
        /// </summary>
        public void IssueButtonValueChangedForEachButton()
        {
            foreach (Control ctrl in this.Controls)
            {
                ChartPen ctrlX = ctrl as ChartPen;
                EventHandler handler = ValueChanged;
                if (handler != null)
                    handler(ctrlX, EventArgs.Empty);
            }

        }

        #endregion
        #region Event handlers

        /// <summary>
        /// Runs every 3000 ms from the designer timer and clamps each pen inside the panel. The top
        /// edge is checked first. Example: Height 400, pen height 30, Bottom 420 moves Top to 370.
        /// A zero Height is skipped so pens are not pushed to negative positions.
        /// </summary>
        private void OnButtonLocationWatchdog(object sender, EventArgs e)
        {
            if (Height == 0)
                return;
            foreach (Control ctrl in this.Controls)
            {
                ChartPen ctrlX = ctrl as ChartPen;
                if (ctrlX.Top < 0)
                    ctrlX.Top = 0;
                else if (ctrlX.Bottom > this.Height)
                    ctrlX.Top = this.Height - ctrlX.Height;
            }
        }

        #endregion

    }
}
