using System;
using System.Collections.Generic;
using System.Linq;

namespace ZalriRio
{
    public class DataAcquisitionDenoiseFilter
    {
        private double[] buffer;
        private double[] sortBuff;
        private int[] indices;
        private double buffSize;
        //initialize filter with filter size given in # of samples at 100Hz update rate. Min filter loop size is 3 samples
        public DataAcquisitionDenoiseFilter(int samples)
        {
            // Smaller sizes are raised to 3, so every filter holds at least 4 values.
            if (samples < 3)
            {
                samples = 3;
            }
            buffSize = samples;
            // One slot more than the sample count. With 3 samples the window holds 4 values, the
            // newest plus 3 older ones.
            buffer = new double[samples + 1];
            sortBuff = new double[samples + 1];//allocate scratch memory for sorted array
        }
        /// <summary>
        /// AutoCorrellation denoising filter
        /// </summary>
        /// <param name="input"></param>
        /// <returns>the filtered value</returns>
        public double AutoFilter(double input)
        {
            double output;
            //shift data buffers on each call
            for (int i = (buffer.Length - 1); i > 0; i--)
            {
                buffer[i] = buffer[i - 1];
            }
            buffer[0] = input; //take the latest input
            //find the autocorrellation sum of the data
            output = 0;
            for (int i = 0; i < (buffer.Length - 1); i++)
            {
                // Pairs each value with its mirror slot. With 4 slots the sum is b0*b3 + b1*b2 +
                // b2*b1, then it is divided by 3.
                output = output + (buffer[i] * buffer[(buffer.Length - 1) - i]);
            }
            //scale by number of data points
            output = output / buffSize;
            output = Math.Sqrt(output);
            return output;
        }
        /// <summary>
        /// Median Denoising Filter, sorts a copy of the buffer to find its median value
        /// </summary>
        /// <param name="input">the value to be added to the buffer in double format</param>
        /// <returns>the double value for the newest median of the buffer</returns>
        public double MedianFilter(double input)
        {
            //shift data buffers on each call
            for (int i = (buffer.Length - 1); i > 0; i--)
            {
                buffer[i] = buffer[i - 1];
            }
            buffer[0] = input; //take the latest input 

            //find the median value of the data
            buffer.CopyTo(sortBuff, 0); //destructive sort, copy data into sort buffers
            //sort array and bring the indices along
            indices = Enumerable.Range(0, buffer.Length).ToArray();
            // Sorts every slot, including the extra one.
            Array.Sort(sortBuff, indices);//destructive sort method.
            //buffSize/2 is 1/2 the number of samples.
            return sortBuff[(int)(buffSize / 2)];
        }
    }
}
