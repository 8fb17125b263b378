/*
 * Defines annotation image and position enums, plain data records for videos, markers and events,
 * a click delegate nested in the chart dialog, and a moving-average filter. SmoothingFilter keeps
 * a circular buffer of the last samples plus their running sum, so each Filter call costs constant
 * time; Seed refills that buffer with one value.
 */
using System.Windows.Forms;
using System.Media;

namespace ZalriRio
{
    public enum AnnotationImage
    {
        GreenCircle,
        RedCircle,
        WebcamStart,
        WebcamStop,
        FiveSecMarker,
        /// <summary>
        /// These aliases share the value of the member they name, so either name compares equal.
        /// </summary>
        VIDEOSTART = WebcamStart,
        VIDEOSTOP = WebcamStop
    }
    public enum AnnotationPosition
    {
        VR,
        RE1,
        RE2,
        Bottom,
        BottomCenter,
        Center,
        TopCenter,
        Top,
        L1,
        L2,
        L3,
        L4,
        L5,
        L6,
        L7,
        TOP = Top,
        BOTTOM = Bottom,
        LEFT,
        TopLeft,
        TopRight,
        TopLeft80,
        TopRight80,
        TopRight90,
        ChartTime,
        MarkerTop
    }
    public partial class SingleChartDialog : UserControl
    {
        public delegate void AnnotationClickDelegate(object sender, MouseEventArgs e);
    }
    public class VideoItem
    {
        public double StartTime = 0.0, StopTime = 0.0, Offset = 0.0;
        public string VideoFile = "";
        public bool Available = true;
    }
    public class MarkerItem
    {
        public double StartTime, StopTime;
        public string Name = "";
    }
    public class EventEntry
    {
        public int Begin;
        public int End;
        public int Answer;
        public string Label = "";
        public string Response = "";
    }
    public class SmoothingFilter
    {
        private int nSamples;
        private double[] pValues;
        double runningTotal;
        int nIndex;


        /// <summary>
        /// The buffer starts all zero, so early outputs are pulled toward zero until Seed or enough
        /// samples arrive.
        /// </summary>
        public SmoothingFilter(int samples)
        {
            nSamples = samples;
            pValues = new double[nSamples];
            for (int index = 0; index < nSamples; index++)
            {
                pValues[index] = 0;
            }
        }

        public double Filter(double input)
        {
            // The index walks backward and wraps to the end, so each call overwrites the oldest
            // sample and its value leaves the sum.
            nIndex--;

            if (nIndex < 0)
            {
                nIndex = nSamples - 1;
            }

            runningTotal -= pValues[nIndex];
            pValues[nIndex] = input;
            runningTotal += input;

            // The sum is always divided by the full window; with 4 samples at zero, input 8 gives
            // 2.
            return runningTotal / nSamples;
        }

        /// <summary>
        /// Filling every slot with the input makes the next outputs start near that level instead
        /// of ramping up from zero.
        /// </summary>
        public void Seed(double input)
        {
            runningTotal = 0;
            for (int index = 0; index < nSamples; index++)
            {
                runningTotal += input;
                pValues[index] = input;
            }
        }
    }
}
