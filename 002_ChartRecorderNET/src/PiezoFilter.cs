using System;

namespace ChartRecorderNET
{
    /// <summary>
    /// Baseline restore for the piezo sensors (pneumo gauge, motion pad): the output is the input
    /// less a baseline that follows it slowly, so a resting sensor's trace drifts back to zero.
    /// A change smaller than the noise rejection leaves the output where it was.
    /// </summary>
    public class PiezoFilter
    {
        private bool started = false;
        private double baseline = 0;
        private double output = 0;

        public double Filter(double input, double noiseRejection)
        {
            if (!started)
            {
                baseline = input;
                started = true;
            }
            baseline += (input - baseline) * 0.001;
            if (Math.Abs(input - baseline - output) >= noiseRejection)
            {
                output = input - baseline;
            }
            return output;
        }
    }
}
