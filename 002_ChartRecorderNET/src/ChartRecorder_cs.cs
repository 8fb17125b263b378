/*
 * Turns raw physiological samples into plotted chart data. A family of fixed-coefficient recursive
 * filters does this, each keeping its past inputs and outputs in its own field arrays, so every
 * method must be called once per new sample, in sample order, for its channel. GSR readings are
 * mapped to resistance through lookup tables with linear interpolation. AutoRangeGSR switches the
 * hardware GSR range with hysteresis and holds the last value for a few samples after each switch.
 * OnPlotTimer drains a locked packet queue into named chart channels and meters. For
 * movement-sensor packets it calls MarkMMSCheck, which uses an envelope test and a running mean of
 * the combined trace to place one-shot labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZalriRio;
using System.Runtime.InteropServices;
using Iocomp.Instrumentation.Plotting;
using System.Net.NetworkInformation;
using ZalriRio;
using Iocomp.Classes;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
        //--------------------------------
        public double ConvertParagonGSRToKOhms(double gsr)
        {
            // Piecewise-linear lookup. ParagonGSRDomain must descend, and its entries pair with
            // ParagonGSROhmsValues by index. The scan starts at index 1 and stops at the first
            // domain entry below gsr. Example: domain {10, 8, 6} and ohms {100, 200, 300} with gsr
            // 7 stop at i = 2, giving slope (300-200)/(6-8) = -50 and value -50*(7-8)+200 = 250.
            int l = ParagonGSRDomain.Length;
            double value = 0;
            int i = 1;
            for (; i < l; i++)
            {
                if (gsr > ParagonGSRDomain[i])
                {
                    break;
                }
            }
            // gsr at or below every entry from index 1 on clamps to the last ohms value. A
            // one-entry table always lands here. An empty table would index -1.
            if (i >= l)
            {
                value = ParagonGSROhmsValues[l - 1];
            }
            else
            {
                // Interpolates between entries i-1 and i. When i is 1 and gsr is above domain[0],
                // the same line extrapolates past the first point instead of clamping.
                double m = (ParagonGSROhmsValues[i] - ParagonGSROhmsValues[i - 1]) /
                    (ParagonGSRDomain[i] - ParagonGSRDomain[i - 1]);
                double b = ParagonGSROhmsValues[i - 1];

                value = (m * (gsr - ParagonGSRDomain[i - 1])) + b;
            }
            return value;
        }
        //--------------------------------
        public double ParagonGSRSmoothingFilter(double gsr)
        {
            // The smoothing and denoise wrappers below each forward the sample to a separate
            // field. Whatever state those objects keep advances on every call, so each must be
            // called exactly once per sample of its own channel.
            return Paragon_GSR_Smoothing_Filter.Filter(gsr);
        }
        //--------------------------------
        public double DatapacGSRSmoothingFilter(double gsr)
        {
            return Datapac_GSR_Smoothing_Filter.Filter(gsr);
        }
        //--------------------------------
        public double ParagonRAWGSRSmoothingFilter(double gsr)
        {
            return Paragon_RAWGSR_Smoothing_Filter.Filter(gsr);
        }
        //--------------------------------
        public double ParagonRAWGSRDataAcquisitionDenoiseFilter(double v)
        {
            // AutoFilter takes only the sample. Any tuning it uses comes from the object itself,
            // not from this caller.
            return Paragon_RAWGSR_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonBPDataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_BP_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonRESP1DataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_RESP1_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonRESP2DataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_RESP2_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonPGAUGEDataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_PGAUGE_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonCMDataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_CM_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonAUX1DataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_AUX1_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonAUX2DataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_AUX2_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonEARDataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_EAR_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double ParagonOXYGENDataAcquisitionDenoiseFilter(double v)
        {
            return Paragon_OXYGEN_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }

        //--------------------------------
        public double MMS1DataAcquisitionDenoiseFilter(double v)
        {
            return MMS1_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double MMS2DataAcquisitionDenoiseFilter(double v)
        {
            return MMS2_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double MMS3DataAcquisitionDenoiseFilter(double v)
        {
            return MMS3_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double MMS4DataAcquisitionDenoiseFilter(double v)
        {
            return MMS4_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }
        //--------------------------------
        public double MMS5DataAcquisitionDenoiseFilter(double v)
        {
            return MMS5_DataAcquisitionDenoise_Filter.AutoFilter(v);
        }

        //--------------------------------
        public double PupilDiameterSmoothingFilter(double pupil)
        {
            // Returns the sample unchanged, so pupil data reaching this method is passed through
            // without smoothing.
            return pupil;
        }
        //--------------------------------
        public double DatapacRAWGSRSmoothingFilter(double gsr)
        {
            return Datapac_RAWGSR_Smoothing_Filter.Filter(gsr);
        }
        //--------------------------------
        public double ParagonPGaugePiezoFilter(double input)
        {
            // The noise-rejection setting is read again on every call, so a change in
            // GlobalSettings applies from the next sample on.
            return Paragon_PGauge_Piezo_Filter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }

        //--------------------------------
        public double DatapacPGaugePiezoFilter(double input)
        {
            return Datapac_PGauge_Piezo_Filter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }
        //--------------------------------
        public double GSRParagonFilter1(double nInput)
        {
            // First-order recursion y[n] = (x[n] + x[n-1])/NZEROS1 + NPOLES1*y[n-1]. Because the
            // feedback is close to 1, the output builds up under a steady input. From zero state,
            // a constant input of 1 gives 0.998 on the first call and 2.992 on the second.
            double NZEROS1 = 1.001570798;
            double NPOLES1 = 0.9968633318;

            // Index 0 holds the previous sample and index 1 the newest. The old value has to be
            // copied down before index 1 is overwritten, or the previous sample would be lost.
            inputHistory0[0] = inputHistory0[1];
            inputHistory0[1] = nInput / NZEROS1;
            outputHistory0[0] = outputHistory0[1];
            outputHistory0[1] = (inputHistory0[0] + inputHistory0[1]) + (NPOLES1 * outputHistory0[0]);
            return outputHistory0[1];
        }
        //--------------------------------
        public double IntegrateParagonGSR(double raw)
        {
            // Takes the first difference of the scaled input and adds decaying feedback. A
            // constant input therefore fades out. From zero state, a constant 128.32 gives 1 on
            // the first call, then 0.984, then 0.969, shrinking by NPOLES1 each sample.
            double NZEROS1 = 128.3213365;
            double NPOLES1 = 0.9844141274;

            inputHistory1[0] = inputHistory1[1];
            inputHistory1[1] = raw / NZEROS1;
            outputHistory1[0] = outputHistory1[1];
            outputHistory1[1] = inputHistory1[1] - inputHistory1[0] + (NPOLES1 * outputHistory1[0]);
            return outputHistory1[1];
        }
        //--------------------------------
        public double ParagonPiezoLowPassPreFilter(double input)
        {
            // Second-order low-pass with numerator taps 1, 2, 1 and the highest index as the
            // newest sample. The gain is set so a constant input settles to itself: 4/21.677 =
            // 0.18453, which matches 1 - 1.30729 + 0.49181. Its history arrays need at least three
            // slots.
            double NZEROS2 = 21.67702007;

            inputHistory2[0] = inputHistory2[1];
            inputHistory2[1] = inputHistory2[2];
            inputHistory2[2] = input / NZEROS2;
            outputHistory2[0] = outputHistory2[1];
            outputHistory2[1] = outputHistory2[2];
            outputHistory2[2] = (inputHistory2[0] + inputHistory2[2]) + (2d * inputHistory2[1])
                          + (-0.4918122372 * outputHistory2[0])
                          + (1.3072850288 * outputHistory2[1]);
            return outputHistory2[2];
        }
        //--------------------------------
        public double DatapacPiezoLowPassPreFilter(double input)
        {
            // Same coefficients as the Paragon pre-filter, but it uses the *Alt history arrays, so
            // the two device paths never mix samples.
            double NZEROS2 = 21.67702007;

            inputHistory2Alt[0] = inputHistory2Alt[1];
            inputHistory2Alt[1] = inputHistory2Alt[2];
            inputHistory2Alt[2] = input / NZEROS2;
            outputHistory2Alt[0] = outputHistory2Alt[1];
            outputHistory2Alt[1] = outputHistory2Alt[2];
            outputHistory2Alt[2] = (inputHistory2Alt[0] + inputHistory2Alt[2]) + (2d * inputHistory2Alt[1])
                          + (-0.4918122372 * outputHistory2Alt[0])
                          + (1.3072850288 * outputHistory2Alt[1]);
            return outputHistory2Alt[2];
        }
        //--------------------------------
        private double Paragon1HzLPFPupil(double NewSample)
        {
            int i;
            // Direct-form recursion driven by the coefficient arrays rather than by constants.
            // Here index 0 is the newest sample, the reverse of the NZEROS-style filters. The
            // shift loop counts down from 2 so each slot is copied before it is overwritten. Both
            // scratch arrays need at least three slots.
            for (i = 2; i > 0; i--)
            {
                inputScratch3[i] = inputScratch3[i - 1];
                outputScratch3[i] = outputScratch3[i - 1];
            }

            inputScratch3[0] = NewSample;
            // denominatorCoef3[0] is never read. The recursion treats the leading feedback
            // coefficient as 1, and the rest are subtracted.
            outputScratch3[0] = numeratorCoef3[0] * inputScratch3[0];
            for (i = 1; i <= 2; i++)
            {
                outputScratch3[0] += ((numeratorCoef3[i] * inputScratch3[i]) - (denominatorCoef3[i] * outputScratch3[i]));
            }

            return outputScratch3[0];
        }
        //--------------------------------
        public double Paragon_pt5Hz_Pupilfilter(double input)
        {
            // Same low-pass shape as the piezo pre-filter, with a much smaller bandwidth. Unity
            // gain at a constant input still holds: 4/2666.17 = 0.0015003, which matches 1 -
            // 1.94448 + 0.94598.
            double NZEROS99 = 2666.171709;

            inputHistory99[0] = inputHistory99[1];
            inputHistory99[1] = inputHistory99[2];
            inputHistory99[2] = input / NZEROS99;
            outputHistory99[0] = outputHistory99[1];
            outputHistory99[1] = outputHistory99[2];
            outputHistory99[2] = (inputHistory99[0] + inputHistory99[2]) + (2d * inputHistory99[1])
                          + (-0.9459779362 * outputHistory99[0])
                          + (1.9444776578 * outputHistory99[1]);
            return outputHistory99[2];
        }
        //--------------------------------
        public double Datapac_pt5Hz_Pupilfilter(double input)
        {
            // A Datapac variant with its own coefficients and history. It is also unity gain for a
            // constant input: 4/276.115 = 0.014487, which matches 1 - 1.82269 + 0.83718.
            double NZEROS999 = 276.1148367;

            inputHistory999[0] = inputHistory999[1];
            inputHistory999[1] = inputHistory999[2];
            inputHistory999[2] = input / NZEROS999;
            outputHistory999[0] = outputHistory999[1];
            outputHistory999[1] = outputHistory999[2];
            outputHistory999[2] = (inputHistory999[0] + inputHistory999[2]) + (2d * inputHistory999[1])
                          + (-0.8371816513 * outputHistory999[0])
                          + (1.8226949252 * outputHistory999[1]);
            return outputHistory999[2];
        }
        //--------------------------------
        private double Paragon1HzLPFGazeX(double NewSample)
        {
            // Same recursion as Paragon1HzLPFPupil. It uses the set-5 coefficient and scratch
            // arrays, so the gaze X state stays separate from pupil and gaze Y.
            int i;
            for (i = 2; i > 0; i--)
            {
                inputScratch5[i] = inputScratch5[i - 1];
                outputScratch5[i] = outputScratch5[i - 1];
            }

            inputScratch5[0] = NewSample;
            outputScratch5[0] = numeratorCoef5[0] * inputScratch5[0];
            for (i = 1; i <= 2; i++)
            {
                outputScratch5[0] += ((numeratorCoef5[i] * inputScratch5[i]) - (denominatorCoef5[i] * outputScratch5[i]));
            }

            return outputScratch5[0];
        }
        //--------------------------------
        private double Paragon1HzLPFGazeY(double NewSample)
        {
            // Gaze Y counterpart, using the set-6 arrays.
            int i;
            for (i = 2; i > 0; i--)
            {
                inputScratch6[i] = inputScratch6[i - 1];
                outputScratch6[i] = outputScratch6[i - 1];
            }

            inputScratch6[0] = NewSample;
            outputScratch6[0] = numeratorCoef6[0] * inputScratch6[0];
            for (i = 1; i <= 2; i++)
            {
                outputScratch6[0] += ((numeratorCoef6[i] * inputScratch6[i]) - (denominatorCoef6[i] * outputScratch6[i]));
            }

            return outputScratch6[0];
        }
        //------------------------------------
        private double Datapac1HzLPFPupil(double NewSample)
        {
            // Datapac pupil path, using the set-4 arrays. The shift-then-sum order is the same as
            // in the other coefficient-array filters.
            int i;
            for (i = 2; i > 0; i--)
            {
                inputScratch4[i] = inputScratch4[i - 1];
                outputScratch4[i] = outputScratch4[i - 1];
            }

            inputScratch4[0] = NewSample;
            outputScratch4[0] = numeratorCoef4[0] * inputScratch4[0];
            for (i = 1; i <= 2; i++)
            {
                outputScratch4[0] += ((numeratorCoef4[i] * inputScratch4[i]) - (denominatorCoef4[i] * outputScratch4[i]));
            }

            return outputScratch4[0];
        }
        //------------------------------------
        private double Datapac1HzLPFGazeX(double NewSample)
        {
            // Datapac gaze X path, using the set-7 arrays. Gaze Y below uses set 8.
            int i;
            for (i = 2; i > 0; i--)
            {
                inputScratch7[i] = inputScratch7[i - 1];
                outputScratch7[i] = outputScratch7[i - 1];
            }

            inputScratch7[0] = NewSample;
            outputScratch7[0] = numeratorCoef7[0] * inputScratch7[0];
            for (i = 1; i <= 2; i++)
            {
                outputScratch7[0] += ((numeratorCoef7[i] * inputScratch7[i]) - (denominatorCoef7[i] * outputScratch7[i]));
            }

            return outputScratch7[0];
        }
        //------------------------------------
        private double Datapac1HzLPFGazeY(double NewSample)
        {
            int i;
            for (i = 2; i > 0; i--)
            {
                inputScratch8[i] = inputScratch8[i - 1];
                outputScratch8[i] = outputScratch8[i - 1];
            }

            inputScratch8[0] = NewSample;
            outputScratch8[0] = numeratorCoef8[0] * inputScratch8[0];
            for (i = 1; i <= 2; i++)
            {
                outputScratch8[0] += ((numeratorCoef8[i] * inputScratch8[i]) - (denominatorCoef8[i] * outputScratch8[i]));
            }

            return outputScratch8[0];
        }
        //------------------------------------
        public double ParagonCardioNoiseFilter(double nInput)
        {
            // Third-order version of the coefficient-array recursion. ACoef3 supplies the input
            // taps and BCoef3 the subtracted feedback taps, and BCoef3[0] is unused. The arrays
            // are shifted oldest first, so all four history slots are needed before the new sample
            // goes into slot 0.
            inputHistory3[3] = inputHistory3[2];
            inputHistory3[2] = inputHistory3[1];
            inputHistory3[1] = inputHistory3[0];
            outputHistory3[3] = outputHistory3[2];
            outputHistory3[2] = outputHistory3[1];
            outputHistory3[1] = outputHistory3[0];

            inputHistory3[0] = nInput;
            outputHistory3[0] = (ACoef3[0] * inputHistory3[0]);
            for (int i = 1; i <= 3; i++)
            {
                outputHistory3[0] += ((ACoef3[i] * inputHistory3[i]) - (BCoef3[i] * outputHistory3[i]));
            }
            return outputHistory3[0];
        }
        //------------------------------------
        public double DatapacCardioNoiseFilter(double nInput)
        {
            // Third-order low-pass with binomial taps 1, 3, 3, 1 and the newest sample at index 3.
            // A constant input settles to itself: 8/10.149 = 0.78825, which matches 1 - 0.57724 +
            // 0.42179 - 0.05630.
            double NZEROS1 = 10.14907356;

            inputHistory3Alt[0] = inputHistory3Alt[1];
            inputHistory3Alt[1] = inputHistory3Alt[2];
            inputHistory3Alt[2] = inputHistory3Alt[3];
            inputHistory3Alt[3] = nInput / NZEROS1;
            outputHistory3Alt[0] = outputHistory3Alt[1];
            outputHistory3Alt[1] = outputHistory3Alt[2];
            outputHistory3Alt[2] = outputHistory3Alt[3];
            outputHistory3Alt[3] = ((inputHistory3Alt[0] + inputHistory3Alt[3]) + 3d * (inputHistory3Alt[1] + inputHistory3Alt[2]))
                           + (0.0562972365 * outputHistory3Alt[0])
                           + (-0.4217870487 * outputHistory3Alt[1])
                           + (0.5772405248 * outputHistory3Alt[2]);
            return outputHistory3Alt[3];
        }
        //-------------------------------------------
        public double ParagonCountermNoiseFilter(double nInput)
        {
            // Same coefficients as the cardio filter. Its set-4 history arrays keep this channel's
            // state separate.
            double NZEROS1 = 10.14907356;

            inputHistory4[0] = inputHistory4[1];
            inputHistory4[1] = inputHistory4[2];
            inputHistory4[2] = inputHistory4[3];
            inputHistory4[3] = nInput / NZEROS1;
            outputHistory4[0] = outputHistory4[1];
            outputHistory4[1] = outputHistory4[2];
            outputHistory4[2] = outputHistory4[3];
            outputHistory4[3] = ((inputHistory4[0] + inputHistory4[3]) + 3d * (inputHistory4[1] + inputHistory4[2]))
                           + (0.0562972365 * outputHistory4[0])
                           + (-0.4217870487 * outputHistory4[1])
                           + (0.5772405248 * outputHistory4[2]);
            return outputHistory4[3];
        }
        //-------------------------------------------
        public double DatapacCountermNoiseFilter(double nInput)
        {
            double NZEROS1 = 10.14907356;

            inputHistory4Alt[0] = inputHistory4Alt[1];
            inputHistory4Alt[1] = inputHistory4Alt[2];
            inputHistory4Alt[2] = inputHistory4Alt[3];
            inputHistory4Alt[3] = nInput / NZEROS1;
            outputHistory4Alt[0] = outputHistory4Alt[1];
            outputHistory4Alt[1] = outputHistory4Alt[2];
            outputHistory4Alt[2] = outputHistory4Alt[3];
            outputHistory4Alt[3] = ((inputHistory4Alt[0] + inputHistory4Alt[3]) + 3d * (inputHistory4Alt[1] + inputHistory4Alt[2]))
                           + (0.0562972365 * outputHistory4Alt[0])
                           + (-0.4217870487 * outputHistory4Alt[1])
                           + (0.5772405248 * outputHistory4Alt[2]);
            return outputHistory4Alt[3];
        }
        //-------------------------------------------
        public double ParagonResp1NoiseFilter(double nInput)
        {
            // The respiration filters below repeat the same third-order low-pass. The only
            // difference between them is which history arrays they use.
            double NZEROS1 = 10.14907356;

            inputHistory5[0] = inputHistory5[1];
            inputHistory5[1] = inputHistory5[2];
            inputHistory5[2] = inputHistory5[3];
            inputHistory5[3] = nInput / NZEROS1;
            outputHistory5[0] = outputHistory5[1];
            outputHistory5[1] = outputHistory5[2];
            outputHistory5[2] = outputHistory5[3];
            outputHistory5[3] = ((inputHistory5[0] + inputHistory5[3]) + 3d * (inputHistory5[1] + inputHistory5[2]))
                           + (0.0562972365 * outputHistory5[0])
                           + (-0.4217870487 * outputHistory5[1])
                           + (0.5772405248 * outputHistory5[2]);
            return outputHistory5[3];
        }
        //-------------------------------------------
        public double ParagonResp2NoiseFilter(double nInput)
        {
            double NZEROS1 = 10.14907356;

            inputHistory6[0] = inputHistory6[1];
            inputHistory6[1] = inputHistory6[2];
            inputHistory6[2] = inputHistory6[3];
            inputHistory6[3] = nInput / NZEROS1;
            outputHistory6[0] = outputHistory6[1];
            outputHistory6[1] = outputHistory6[2];
            outputHistory6[2] = outputHistory6[3];
            outputHistory6[3] = ((inputHistory6[0] + inputHistory6[3]) + 3d * (inputHistory6[1] + inputHistory6[2]))
                           + (0.0562972365 * outputHistory6[0])
                           + (-0.4217870487 * outputHistory6[1])
                           + (0.5772405248 * outputHistory6[2]);
            return outputHistory6[3];
        }
        //-------------------------------------------
        public double DatapacResp1NoiseFilter(double nInput)
        {
            double NZEROS1 = 10.14907356;

            inputHistory5Alt[0] = inputHistory5Alt[1];
            inputHistory5Alt[1] = inputHistory5Alt[2];
            inputHistory5Alt[2] = inputHistory5Alt[3];
            inputHistory5Alt[3] = nInput / NZEROS1;
            outputHistory5Alt[0] = outputHistory5Alt[1];
            outputHistory5Alt[1] = outputHistory5Alt[2];
            outputHistory5Alt[2] = outputHistory5Alt[3];
            outputHistory5Alt[3] = ((inputHistory5Alt[0] + inputHistory5Alt[3]) + 3d * (inputHistory5Alt[1] + inputHistory5Alt[2]))
                           + (0.0562972365 * outputHistory5Alt[0])
                           + (-0.4217870487 * outputHistory5Alt[1])
                           + (0.5772405248 * outputHistory5Alt[2]);
            return outputHistory5Alt[3];
        }
        //-------------------------------------------
        public double DatapacResp2NoiseFilter(double nInput)
        {
            double NZEROS1 = 10.14907356;

            inputHistory6Alt[0] = inputHistory6Alt[1];
            inputHistory6Alt[1] = inputHistory6Alt[2];
            inputHistory6Alt[2] = inputHistory6Alt[3];
            inputHistory6Alt[3] = nInput / NZEROS1;
            outputHistory6Alt[0] = outputHistory6Alt[1];
            outputHistory6Alt[1] = outputHistory6Alt[2];
            outputHistory6Alt[2] = outputHistory6Alt[3];
            outputHistory6Alt[3] = ((inputHistory6Alt[0] + inputHistory6Alt[3]) + 3d * (inputHistory6Alt[1] + inputHistory6Alt[2]))
                           + (0.0562972365 * outputHistory6Alt[0])
                           + (-0.4217870487 * outputHistory6Alt[1])
                           + (0.5772405248 * outputHistory6Alt[2]);
            return outputHistory6Alt[3];
        }
        //-------------------------------------------
        public double ParagonFilterEar(double input)
        {
            // Second-order filter with numerator taps 1, -2, 1, which removes a constant or slowly
            // drifting level. A steady input decays toward zero.
            double NZEROS7 = 1.031891412;
            inputHistory7[0] = inputHistory7[1];
            inputHistory7[1] = inputHistory7[2];
            inputHistory7[2] = input / NZEROS7;

            outputHistory7[0] = outputHistory7[1];
            outputHistory7[1] = outputHistory7[2];
            outputHistory7[2] = (inputHistory7[0] + inputHistory7[2]) - (2d * inputHistory7[1])
                          + (-0.9405141135 * outputHistory7[0])
                          + (1.9358627547 * outputHistory7[1]);
            // The high-passed value goes through a second smoothing stage before it is returned.
            // That stage's state also advances once per call.
            return Paragon_Filter_Ear_Smoothing.Filter(outputHistory7[2]);
        }
        //-------------------------------------------
        public double DatapacFilterEar(double input)
        {
            // Datapac ear path. It has the same coefficients but uses the *Alt history and a
            // separate smoothing object.
            double NZEROS7 = 1.031891412;

            inputHistory7Alt[0] = inputHistory7Alt[1];
            inputHistory7Alt[1] = inputHistory7Alt[2];
            inputHistory7Alt[2] = input / NZEROS7;

            outputHistory7Alt[0] = outputHistory7Alt[1];
            outputHistory7Alt[1] = outputHistory7Alt[2];
            outputHistory7Alt[2] = (inputHistory7Alt[0] + inputHistory7Alt[2]) - (2d * inputHistory7Alt[1])
                          + (-0.9405141135 * outputHistory7Alt[0])
                          + (1.9358627547 * outputHistory7Alt[1]);
            return Datapac_Filter_Ear_Smoothing.Filter(outputHistory7Alt[2]);
        }
        //-----------------------------------------------
        public double PiezoLowPassPreFilterParagon(double input)
        {
            // Same coefficients as ParagonPiezoLowPassPreFilter, but it uses the set-8 history.
            // The two methods do not share state and can be used on different streams.
            double NZEROS8 = 21.67702007;

            inputHistory8[0] = inputHistory8[1];
            inputHistory8[1] = inputHistory8[2];
            inputHistory8[2] = input / NZEROS8;
            outputHistory8[0] = outputHistory8[1];
            outputHistory8[1] = outputHistory8[2];
            outputHistory8[2] = (inputHistory8[0] + inputHistory8[2]) + (2d * inputHistory8[1])
                          + (-0.4918122372 * outputHistory8[0])
                          + (1.3072850288 * outputHistory8[1]);
            return outputHistory8[2];
        }
        //----------------------------------------
        public double TEMPFilter1(double nInput)
        {
            // First-order low-pass with unity gain at a constant input: 2/100.468 = 0.019907,
            // which matches 1 - 0.98009.
            double NZEROS9 = 100.4684884;

            inputHistory9[0] = inputHistory9[1];
            inputHistory9[1] = nInput / NZEROS9;
            outputHistory9[0] = outputHistory9[1];
            outputHistory9[1] = (inputHistory9[0] + inputHistory9[1]) + (0.9800932608 * outputHistory9[0]);
            return outputHistory9[1];
        }
        //--------------------------------------------------------
        public double AutoRangeGSR(double rawGSR)
        {
            // Converts with the current range unless a hold is pending. During a hold it repeats
            // the last converted value and counts the hold down.
            double retValue = 0;

            if (holdCount == 0)
            {
                retValue = GSR_To_Ohms(rawGSR, gsrHi);
                lastGSR = retValue;
            }
            else
            {
                holdCount--;
                retValue = lastGSR;
            }

            // Hysteresis: the range drops from high to low below 130 and rises from low to high
            // above 160. Values between 130 and 160 leave the range as it is, so a reading near
            // one threshold cannot flip the range on every sample.
            if (gsrHi == true && retValue < 130)
            {
                gsrHi = false;
                DatastreamDLL.SetPolygraphGSR(gsrHi);
                // After a switch, the next two calls return the last value instead of converting.
                // Example: on high range a reading converts to 120, so the range goes low and the
                // next two calls return 120. The third call converts with the low table.
                holdCount = 2;
            }
            else if (!gsrHi && retValue > 160)
            {
                gsrHi = true;
                DatastreamDLL.SetPolygraphGSR(gsrHi);
                holdCount = 2;
            }

            return retValue;
        }

        // Conducts conversion of GSR Volts to Ohms (based on a Volts to Ohms graph)
        //------------------------------------------------------
        public double GSR_To_Ohms(double dValue, bool range)
        {
            // Both tables end with a -1 entry and descend. The scan advances while dValue is at or
            // below the current entry, stopping at the first entry below dValue or at the end
            // marker. Example: a2d {4, 3, 2, -1} with ohms {10, 20, 40} and dValue 2.5 stops at
            // index 2. That gives (2.5-2)/(3-2) = 0.5 and 0.5*(20-40)+40 = 30.
            int iIndex = 0;

            if (range == true)
            {
                while ((a2d_in[iIndex] != -1) && (dValue <= a2d_in[iIndex])) iIndex++;

                // Reaching the end marker means dValue is at or below every entry, so the result
                // clamps to the last ohms value. An end marker at index 0 would index -1.
                if (a2d_in[iIndex] < 0)
                {
                    return ohms_out_hi[iIndex - 1];
                }
                // Index 0 means dValue is above the first entry, so the result clamps to the first
                // ohms value instead of extrapolating.
                if (iIndex < 1)
                {
                    return ohms_out_hi[iIndex];
                }

                // Interpolates between the bracketing entries iIndex-1 and iIndex.
                return (((dValue - a2d_in[iIndex]) / (a2d_in[iIndex - 1] - a2d_in[iIndex])) * (ohms_out_hi[iIndex - 1] - ohms_out_hi[iIndex])) + ohms_out_hi[iIndex];
            }
            else
            {
                while ((a2d_low_in[iIndex] != -1) && dValue <= a2d_low_in[iIndex]) iIndex++;

                // The low-range branch repeats the same clamping and interpolation rules, using
                // the low tables.
                if (a2d_low_in[iIndex] < 0)
                {
                    return ohms_out_lo[iIndex - 1];
                }
                if (iIndex < 1)
                {
                    return ohms_out_lo[iIndex];
                }
                return (((dValue - a2d_low_in[iIndex]) / (a2d_low_in[iIndex - 1] - a2d_low_in[iIndex])) * (ohms_out_lo[iIndex - 1] - ohms_out_lo[iIndex])) + ohms_out_lo[iIndex];
            }
        }
        //-----------------------------------------
        public double DatapacGSRFilter1(double nInput)
        {
            // Same form as GSRParagonFilter1, with different constants. Its gain at a constant
            // input is about 2/1.005 / 0.010, roughly 199, not 1.
            double NZEROS1 = 1.005026591;

            inputHistory10[0] = inputHistory10[1];
            inputHistory10[1] = nInput / NZEROS1;
            outputHistory10[0] = outputHistory10[1];
            outputHistory10[1] = (inputHistory10[0] + inputHistory10[1]) + (0.9899970993 * outputHistory10[0]);
            return outputHistory10[1];
        }
        //------------------------------------
        public double DatapacIntegrateGSR(double raw)
        {
            // Difference-plus-decay form, like IntegrateParagonGSR, so a constant input fades out.
            // Here it fades by a factor of 0.951 per sample.
            double NZEROS1 = 40.78035784;

            inputHistory11[0] = inputHistory11[1];
            inputHistory11[1] = raw / NZEROS1;
            outputHistory11[0] = outputHistory11[1];
            outputHistory11[1] = inputHistory11[1] - inputHistory11[0] + (0.9509567815 * outputHistory11[0]);

            return outputHistory11[1];
        }
        //--------------------------------------------
        public double MMSIn1LowPassPreFilter(double input)
        {
            // MMSIn1 to MMSIn5 all use the piezo pre-filter coefficients. Each keeps its own
            // history (sets 12 to 16), so each input channel must be fed only its own samples.
            double NZEROS2 = 21.67702007;

            inputHistory12[0] = inputHistory12[1];
            inputHistory12[1] = inputHistory12[2];
            inputHistory12[2] = input / NZEROS2;
            outputHistory12[0] = outputHistory12[1];
            outputHistory12[1] = outputHistory12[2];
            outputHistory12[2] = (inputHistory12[0] + inputHistory12[2]) + (2d * inputHistory12[1])
                          + (-0.4918122372 * outputHistory12[0])
                          + (1.3072850288 * outputHistory12[1]);

            // The parameter is reused to hold the result. That has no effect outside the method.
            input = outputHistory12[2];
            return input;
        }
        //-------------------------------------
        public double MMSIn2LowPassPreFilter(double input)
        {
            double NZEROS2 = 21.67702007;

            inputHistory13[0] = inputHistory13[1];
            inputHistory13[1] = inputHistory13[2];
            inputHistory13[2] = input / NZEROS2;
            outputHistory13[0] = outputHistory13[1];
            outputHistory13[1] = outputHistory13[2];
            outputHistory13[2] = (inputHistory13[0] + inputHistory13[2]) + (2d * inputHistory13[1])
                          + (-0.4918122372 * outputHistory13[0])
                          + (1.3072850288 * outputHistory13[1]);
            input = outputHistory13[2];
            return input;
        }
        //------------------------------------------
        public double MMSIn3LowPassPreFilter(double input)
        {
            double NZEROS2 = 21.67702007;

            inputHistory14[0] = inputHistory14[1];
            inputHistory14[1] = inputHistory14[2];
            inputHistory14[2] = input / NZEROS2;
            outputHistory14[0] = outputHistory14[1];
            outputHistory14[1] = outputHistory14[2];
            outputHistory14[2] = (inputHistory14[0] + inputHistory14[2]) + (2d * inputHistory14[1])
                          + (-0.4918122372 * outputHistory14[0])
                          + (1.3072850288 * outputHistory14[1]);
            input = outputHistory14[2];
            return input;
        }
        //----------------------------------------
        public double MMSIn4LowPassPreFilter(double input)
        {
            double NZEROS2 = 21.67702007;

            inputHistory15[0] = inputHistory15[1];
            inputHistory15[1] = inputHistory15[2];
            inputHistory15[2] = input / NZEROS2;
            outputHistory15[0] = outputHistory15[1];
            outputHistory15[1] = outputHistory15[2];
            outputHistory15[2] = (inputHistory15[0] + inputHistory15[2]) + (2d * inputHistory15[1])
                          + (-0.4918122372 * outputHistory15[0])
                          + (1.3072850288 * outputHistory15[1]);
            input = outputHistory15[2];
            return input;
        }
        //---------------------------------
        public double MMSIn5LowPassPreFilter(double input)
        {
            double NZEROS2 = 21.67702007;

            inputHistory16[0] = inputHistory16[1];
            inputHistory16[1] = inputHistory16[2];
            inputHistory16[2] = input / NZEROS2;
            outputHistory16[0] = outputHistory16[1];
            outputHistory16[1] = outputHistory16[2];
            outputHistory16[2] = (inputHistory16[0] + inputHistory16[2]) + (2d * inputHistory16[1])
                          + (-0.4918122372 * outputHistory16[0])
                          + (1.3072850288 * outputHistory16[1]);
            input = outputHistory16[2];
            return input;
        }

        //-----------------------------------
        public double MMSIn1PiezoFilter(double input)
        {
            // Each MMS piezo filter object is paired with one input channel. All of them take the
            // same noise-rejection setting.
            return MMSIn1_PiezoFilter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }
        //-----------------------------------
        public double MMSIn2PiezoFilter(double input)
        {
            return MMSIn2_PiezoFilter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }
        //-----------------------
        public double MMSIn3PiezoFilter(double input)
        {
            return MMSIn3_PiezoFilter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }
        //-----------------------
        public double MMSIn4PiezoFilter(double input)
        {
            return MMSIn4_PiezoFilter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }
        //--------
        public double MMSIn5PiezoFilter(double input)
        {
            return MMSIn5_PiezoFilter.Filter(input, GlobalSettings.CrPGaugeMMSNoiseRejection);
        }
        //-----------------------
        public double TrackMMSCombinedPosition()
        {
            // Allocates the 160-slot ring buffer on first use. Index and count start at zero
            // together.
            if (MMSComBuffer == null)
            {
                MMSComBuffer = new double[160];
                MMSComBufferIndex = 0;
                MMSComBufferCount = 0;
            }

            int Last = singleChartDialog.Chart.Channels["MMS Combined"].Count;
            if (Last == 0)
            {
                // An empty channel returns 0 without touching the buffer.
                return 0;
            }
            // Stores the channel's current last point even if no new point has arrived since the
            // previous call. The mean therefore covers the last 160 calls, not the last 160
            // distinct points.
            MMSComBuffer[MMSComBufferIndex++] = singleChartDialog.Chart.Channels["MMS Combined"].GetY(Last - 1);
            if (MMSComBufferIndex >= MMSComBuffer.Length)
            {
                MMSComBufferIndex = 0;
            }
            if (MMSComBufferCount < MMSComBuffer.Length)
            {
                MMSComBufferCount++;
            }

            double Total = 0;
            // Until the buffer wraps, slots 0 to count-1 are exactly the stored values. After
            // that, the count stays at 160 and every slot is included.
            for (int i = 0; i < MMSComBufferCount; i++)
            {
                Total += MMSComBuffer[i];
            }
            return Total / MMSComBufferCount;
        }
        //-------------------------------
        public void MarkMMSCheck(int MMSNumber, double Value, double Time)
        {
            // The position is updated on every call, including calls that return early below, so
            // the running mean keeps advancing for every MMS and PGraph packet.
            double Pos = TrackMMSCombinedPosition();
            if (MMSOneShotCounts == null)
            {
                MMSOneShotCounts = new int[6];
                for (int i = 0; i < MMSOneShotCounts.Length; i++)
                {
                    MMSOneShotCounts[i] = 0;
                }
            }

            // Index 0 to 4 are MMS inputs 1 to 5, and index 5 is the PGraph channel passed as 6.
            // MMSNumber must be 1 to 6, the size of the counter array.
            if (!TestMMSForMovement(MMSNumber - 1, Value))
            {
                return;
            }
            // A nonzero count blocks new labels for this channel. Only a return to zero lets a
            // later label through.
            if (MMSOneShotCounts[MMSNumber - 1] != 0)
            {
                return;
            }
            string LabelText = "";
            // A number with no case leaves the label text empty.
            switch (MMSNumber)
            {
                case 1:
                    LabelText = GlobalSettings.CrMMS1Label;
                    break;
                case 2:
                    LabelText = GlobalSettings.CrMMS2Label;
                    break;
                case 3:
                    LabelText = GlobalSettings.CrMMS3Label;
                    break;
                case 4:
                    LabelText = GlobalSettings.CrMMS4Label;
                    break;
                case 5:
                    LabelText = GlobalSettings.CrMMS5Label;
                    break;
                case 6:
                    LabelText = GlobalSettings.CrPGaugeLabel;
                    break;
            }

            // Labels are staggered so they do not overlap. Even-numbered channels shift 1.5 along
            // time, and each channel rises by half of 5% of the Y span. Example: span 100 gives
            // SpanMMS5 = 5 and Increment = 2.5. MMS3 sits at Pos and Time, while MMS2 sits at
            // Pos-2.5 and Time+1.5.
            double Span = singleChartDialog.Chart.Channels["MMS Combined"].YAxis.Span;
            double SpanMMS5 = 0.05 * Span;
            double Increment = SpanMMS5 / 2;

            singleChartDialog.DrawMMSLabel(MMSNumber, LabelText,
                                           System.Drawing.Color.Red,
                                           Time + 1.5 * ((MMSNumber - 1) % 2),
                                           Pos + ((MMSNumber - 1) * Increment) - SpanMMS5,
                                           System.Drawing.StringAlignment.Center,
                                           8f, 0, false);

            // Arms the one-shot block for this channel.
            MMSOneShotCounts[MMSNumber - 1] = 3;
        }
        //----------------------------------------
        private bool TestMMSForMovement(int nChannel, double value)
        {
            // Movement means the channel's decaying min/max envelope is wider than 1% of the
            // combined channel's Y span. Example: span 100 gives a threshold of 1.
            double Span = singleChartDialog.Chart.Channels["MMS Combined"].YAxis.Span;
            double SpanMMS5 = 0.01 * Span;

            // smooth it out
            MMSMax[nChannel] = MMSMax[nChannel] - (MMSMax[nChannel] - MMSMin[nChannel]) / 10;
            // The min step uses the max just lowered on the line above. Example: max 10 and min 0
            // become max 9 and min 0.9. A steady signal lets the envelope close in on it.
            MMSMin[nChannel] = MMSMin[nChannel] + (MMSMax[nChannel] - MMSMin[nChannel]) / 10;

            // The shrink steps cannot cross an ordered pair. This only catches an envelope that
            // was already crossed and collapses it onto the sample.
            if (MMSMax[nChannel] < MMSMin[nChannel])
            {
                MMSMax[nChannel] = MMSMin[nChannel] = value;
            }
            // Widens the envelope to cover the new sample, so a sudden jump opens the gap at once.
            if (MMSMax[nChannel] < value)
            {
                MMSMax[nChannel] = value;
            }
            if (MMSMin[nChannel] > value)
            {
                MMSMin[nChannel] = value;
            }

            return ((MMSMax[nChannel] - MMSMin[nChannel]) > SpanMMS5) ? true : false;
        }
        //-----------------------------------
        private void OnPlotTimer(object sender, EventArgs e)
        {
            // A tick that finds the previous one still marked busy returns at once, so queued work
            // is never processed by two overlapping ticks.
            if (OnPlotTimerBusy)
            {
                // We're behind.  Don't allow this timer to bunch up.
                return;
            }
            OnPlotTimerBusy = true;

            // Packets waiting, or acquisition being suspended, both count as live data. In either
            // case the watchdog is restarted and ReceivingData is set.
            if (PlotDataQueue.Count > 0 || SuspendDataAcquisition)
            {
                // Stop followed by Start restarts the watchdog's interval from now.
                DataWatchdog.Stop();
                DataWatchdog.Start();
                ReceivingData = true;
                // While suspended, the queue is left untouched. The busy flag must be cleared
                // before returning, or every later tick would return at once.
                if (SuspendDataAcquisition)
                {
                    OnPlotTimerBusy = false;
                    return;
                }
            }

            Iocomp.Instrumentation.Plotting.Plot PlotArea = singleChartDialog.Chart;
            Common.PlotDataPacket pxyTemp = null;
            // The count is read outside the lock, but each Dequeue happens inside it, so a
            // producer locking the same queue cannot interleave with a removal.
            while (PlotDataQueue.Count > 0)
            {

                lock (PlotDataQueue)
                {
                    pxyTemp = PlotDataQueue.Dequeue();

                }

                // The channel names here must match the chart's channel names exactly. A packet
                // type with no case is dequeued and dropped.
                switch (pxyTemp.PacketType)
                {
                    case Common.PlotDataPacketType.BASEOFFSET:

                        PlotArea.Channels["BASEOFFSET"].AddXY(pxyTemp.Time, pxyTemp.Value);

                        break;
                    case Common.PlotDataPacketType.BASE:

                        PlotArea.Channels["BASE"].AddXY(pxyTemp.Time, pxyTemp.Value);
 
                        break;
                    case Common.PlotDataPacketType.PUPIL:

                        PlotArea.Channels["Pupil"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.BLINK:

                        PlotArea.Channels["Blink"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.GAZEX:

                        PlotArea.Channels["GazeX"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        gazeMeter.GazeX = pxyTemp.Value;
                        break;
                    case Common.PlotDataPacketType.GAZEY:

                        PlotArea.Channels["GazeY"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        gazeMeter.GazeY = pxyTemp.Value;
                        break;
                    case Common.PlotDataPacketType.EDA:

                        PlotArea.Channels["EDA"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.EDA_RAW:

                        PlotArea.Channels["EDA Raw"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.BP:

                        PlotArea.Channels["Cardio"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.RESP1:
                        PlotArea.Channels["Resp1"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.RESP2:

                        PlotArea.Channels["Resp2"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.PLE:

                        PlotArea.Channels["Ear Raw"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.PGRAPH:

                        PlotArea.Channels["PGraph"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        MarkMMSCheck(6, pxyTemp.Value, pxyTemp.Time);
                        break;
                    case Common.PlotDataPacketType.CM:
                        PlotArea.Channels["CM"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.TEMP:

                        PlotArea.Channels["TEMP"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.AUX2:

                        PlotArea.Channels["Aux 2"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.TEMPMETER:
                        // The meter shows Fahrenheit when metric display is off (37 becomes 98.6).
                        // The recorded channel always receives the unconverted value.
                        if (GlobalSettings.CvMetric == true)
                        {
                            meterTEMP.Value = pxyTemp.Value;
                        }
                        else
                        {
                            meterTEMP.Value = pxyTemp.Value * 1.8 + 32.0;
                        }
                        if (CollectMeterTemperature)
                        {
                            PlotArea.Channels["MeterTemperature"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        }
                        break;
                    case Common.PlotDataPacketType.BPMETER:
                        // Unlike the other meters, the channel records the computed blood-pressure
                        // value, not the raw packet value.
                        meterBP.Value = CalculateBloodPressure(pxyTemp.Value);
                        if (CollectMeterBP)
                        {
                            PlotArea.Channels["MeterBP"].AddXY(pxyTemp.Time, meterBP.Value);
                        }
                        break;
                    case Common.PlotDataPacketType.KOHMSMETER:
                        meterEDAKOhms.Value = pxyTemp.Value;
                        if (CollectMeterKOhms)
                        {
                            PlotArea.Channels["MeterKOhms"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        }
                        break;
                    case Common.PlotDataPacketType.BPMMETER:
                        if (CollectMeterBPM)
                        {
                            // Only while collecting, values below 0 or above 300 are recorded as
                            // 0. No meter is updated for this packet type.
                            if (pxyTemp.Value < 0 || pxyTemp.Value > 300)
                                pxyTemp.Value = 0;
                            PlotArea.Channels["MeterBPM"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        }
                        break;
                    case Common.PlotDataPacketType.O2METER:
                        meterO2.Value = pxyTemp.Value;
                        if (CollectMeterO2)
                        {
                            PlotArea.Channels["MeterO2"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        }
                        break;
                    case Common.PlotDataPacketType.O2:
                        PlotArea.Channels["O2"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.MMS1:
                        PlotArea.Channels["MMS In 1"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        MarkMMSCheck(1, pxyTemp.Value, pxyTemp.Time);
                        break;
                    case Common.PlotDataPacketType.MMS2:
                        PlotArea.Channels["MMS In 2"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        MarkMMSCheck(2, pxyTemp.Value, pxyTemp.Time);
                        break;
                    case Common.PlotDataPacketType.MMS3:
                        PlotArea.Channels["MMS In 3"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        MarkMMSCheck(3, pxyTemp.Value, pxyTemp.Time);
                        break;
                    case Common.PlotDataPacketType.MMS4:
                        PlotArea.Channels["MMS In 4"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        MarkMMSCheck(4, pxyTemp.Value, pxyTemp.Time);
                        break;
                    case Common.PlotDataPacketType.MMS5:
                        PlotArea.Channels["MMS In 5"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        MarkMMSCheck(5, pxyTemp.Value, pxyTemp.Time);
                        break;
                    case Common.PlotDataPacketType.MMSCOMBINED:
                        PlotArea.Channels["MMS Combined"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                    case Common.PlotDataPacketType.AUX1:
                        PlotArea.Channels["Aux 1"].AddXY(pxyTemp.Time, pxyTemp.Value);
                        break;
                }
            }
            // Cleared only after the queue is empty, so the next tick can run.
            OnPlotTimerBusy = false;
        }
    }
}
