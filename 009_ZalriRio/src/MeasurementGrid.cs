/*
 * Builds one MeasurementCaliper for each pairing of a "QUESTIONMARKER" X band on the chart with
 * each non-empty channel whose settings allow scoring, skipping markers whose question type comes
 * out as X. The grid forwards each caliper's accept, ignore, auto-position, manual-score and
 * auto-snap events outward, keeping the caliper as sender. It collapses bursts of caliper
 * MeasurementUpdated events into a single MeasurementsUpdated event through a 200 ms one-shot
 * timer. The bulk operations (show/hide by type, reset, accept, recalculate) all iterate over the
 * Calipers list that InstallCalipers builds, and InstallCalipers can be called again to rebuild
 * it.
 */
using Common;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalriRio
{
    public class MeasurementGrid
    {
        /// <summary>
        /// Calipers are created against m_Scd, and m_Chart is m_Scd.Chart, so both always refer to
        /// the same chart.
        /// </summary>
        public SingleChartDialog m_Scd;
        public Plot m_Chart;

        /// <summary>
        /// Raised from the timer tick, not directly by each caliper, so listeners see one event per
        /// burst of caliper changes.
        /// </summary>
        public event EventHandler MeasurementsUpdated;
        public event EventHandler acceptItemEvent;
        public event EventHandler acceptEQItemEvent;
        public event EventHandler acceptECItemEvent;
        public event EventHandler ignoreItemEvent;
        public event EventHandler ignoreEQItemEvent;
        public event EventHandler ignoreECItemEvent;
        public event EventHandler autoPositionItemEvent;
        public event EventHandler autoPositionEQItemEvent;
        public event EventHandler autoPositionECItemEvent;
        public event EventHandler manualScoreItemEvent;
        public event MeasurementCaliper.MeasurementCaliperClick AutoSnap;

        /// <summary>
        /// A Windows Forms timer, so its Tick runs on the UI thread; it starts disabled and runs
        /// only after a caliper reports a change.
        /// </summary>
        private Timer UpdateTimer = new Timer();

        public List<MeasurementCaliper> Calipers = new List<MeasurementCaliper>();


        /// <summary>
        /// Distinct marker title texts with a non-X type, added before the caliper is built, so a
        /// label stays listed even if its caliper is later dropped.
        /// </summary>
        public List<string> QuestionLabels = new List<string>();
        public SettingsData Settings;

        /// <summary>
        /// The timer is wired before InstallCalipers, so any MeasurementUpdated raised during
        /// installation restarts it instead of reaching listeners directly.
        /// </summary>
        public MeasurementGrid(SingleChartDialog scd, SettingsData settings)
        {
            UpdateTimer.Interval = 200;
            UpdateTimer.Enabled = false;
            UpdateTimer.Tick += UpdateTimer_Tick;
            this.m_Scd = scd;
            this.m_Chart = m_Scd.Chart;
            this.Settings = settings;
            InstallCalipers();
        }

        /// <summary>
        /// Lets each caliper release its own resources; it neither empties the list nor detaches
        /// this grid's handlers.
        /// </summary>
        public void CleanupOnExit()
        {
            if (Calipers != null)
            {
                foreach (MeasurementCaliper mc in Calipers)
                {
                    mc.CleanupOnExit();
                }
            }
        }

        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Disabling first makes the timer one-shot: it fires once, then waits for the next
            // caliper change to restart it.
            UpdateTimer.Enabled = false;
            if (MeasurementsUpdated != null)
            {
                MeasurementsUpdated(this, e);
            }
        }

        public void InstallCalipers()
        {
            // Existing calipers are cleaned up before the list is emptied, so a rebuild does not
            // leave old caliper objects behind on the chart.
            CleanupOnExit();
            Calipers.Clear();
            QuestionLabels.Clear();
            // True only for the first caliper constructed in this pass, even if that caliper is
            // then discarded at the null check below.
            bool bBreak = true;
            foreach (PlotLimitBase pl in m_Chart.Limits)
            {
                // The exact type comparison excludes subclasses of PlotLimitBandX; the name match
                // is case-insensitive.
                if (pl.GetType() == typeof(PlotLimitBandX) && pl.Name.ToUpper() == "QUESTIONMARKER")
                {
                    PlotLimitBandX plb = pl as PlotLimitBandX;
                    foreach (PlotChannelBase pc in m_Chart.Channels)
                    {
                        if (pc.Count > 0 && IsScoreableChannel(pc.Name))
                        {
                            string TitleText = plb.TitleText;
                            string qt = GetQuestionType(plb.TitleText);
                            // Markers whose type is X produce neither a label nor a caliper; other
                            // types share one label entry across all channels.
                            if (!QuestionLabels.Contains(TitleText) && qt != "X")
                            {
                                QuestionLabels.Add(plb.TitleText);
                            }
                            if (qt != "X")
                            {
                                MeasurementCaliper mc = new MeasurementCaliper(m_Scd, Settings, pc.Name, TitleText, qt, bBreak);
                                bBreak = false;
                                // A caliper that failed to create its caliper or label object is
                                // cleaned up and dropped before any handler is attached.
                                if (mc.Caliper == null || mc.Label == null) { mc.CleanupOnExit(); continue; }
                                // Measurement stays suspended until every caliper exists; the loop
                                // after construction then lifts the suspension and measures each
                                // one once.
                                mc.SuspendMeasurement = true;
                                Calipers.Add(mc);
                                mc.MeasurementUpdated += CaliperMeasurementUpdated;
                                mc.acceptItemEvent += mcal_acceptItemEvent;
                                mc.acceptECItemEvent += mcal_acceptECItemEvent;
                                mc.acceptEQItemEvent += mcal_acceptEQItemEvent;
                                mc.ignoreItemEvent += mcal_ignoreItemEvent;
                                mc.ignoreECItemEvent += mcal_ignoreECItemEvent;
                                mc.ignoreEQItemEvent += mcal_ignoreEQItemEvent;
                                mc.autoPositionItemEvent += mcal_autoPositionItemEvent;
                                mc.autoPositionECItemEvent += mcal_autoPositionECItemEvent;
                                mc.autoPositionEQItemEvent += mcal_autoPositionEQItemEvent;
                                mc.manualScoreItemEvent += mcal_manualScoreItemEvent;
                                mc.AutoSnap += Mc_AutoSnap;
                            }
                        }
                    }
                }
            }
            foreach (MeasurementCaliper mc in Calipers)
            {
                mc.SuspendMeasurement = false;
                mc.UpdateMeasurement();
            }
        }

        private void Mc_AutoSnap(object sender, MeasurementClickEventArgs e)
        {
            // The handler is copied to a local before the null check, so a listener that
            // unsubscribes in between cannot turn the call into a null invocation.
            MeasurementCaliper.MeasurementCaliperClick del = AutoSnap;
            if (del != null)
            {
                del(sender, e);
            }
        }

        /// <summary>
        /// This handler and the ones below pass the original caliper as sender, so subscribers can
        /// tell which caliper raised the event.
        /// </summary>
        private void mcal_manualScoreItemEvent(object sender, EventArgs e)
        {
            if (manualScoreItemEvent != null)
            {
                manualScoreItemEvent(sender, e);
            }
        }

        private void mcal_autoPositionEQItemEvent(object sender, EventArgs e)
        {
            if (autoPositionEQItemEvent != null)
            {
                autoPositionEQItemEvent(sender, e);
            }
        }

        private void mcal_autoPositionECItemEvent(object sender, EventArgs e)
        {
            if (autoPositionECItemEvent != null)
            {
                autoPositionECItemEvent(sender, e);
            }
        }

        private void mcal_autoPositionItemEvent(object sender, EventArgs e)
        {
            if (autoPositionItemEvent != null)
            {
                autoPositionItemEvent(sender, e);
            }
        }

        private void mcal_ignoreEQItemEvent(object sender, EventArgs e)
        {
            if (ignoreEQItemEvent != null)
            {
                ignoreEQItemEvent(sender, e);
            }
        }

        private void mcal_ignoreECItemEvent(object sender, EventArgs e)
        {
            if (ignoreECItemEvent != null)
            {
                ignoreECItemEvent(sender, e);
            }
        }

        private void mcal_ignoreItemEvent(object sender, EventArgs e)
        {
            if (ignoreItemEvent != null)
            {
                ignoreItemEvent(sender, e);
            }
        }

        private void mcal_acceptEQItemEvent(object sender, EventArgs e)
        {
            if (acceptEQItemEvent != null)
            {
                acceptEQItemEvent(sender, e);
            }
        }

        private void mcal_acceptECItemEvent(object sender, EventArgs e)
        {
            if (acceptECItemEvent != null)
            {
                acceptECItemEvent(sender, e);
            }
        }

        private void mcal_acceptItemEvent(object sender, EventArgs e)
        {
            if (acceptItemEvent != null)
            {
                acceptItemEvent(sender, e);
            }
        }

        /// <summary>
        /// Debounce: each change restarts the 200 ms countdown; changes at 0, 150 and 300 ms
        /// produce one MeasurementsUpdated at about 500 ms.
        /// </summary>
        private void CaliperMeasurementUpdated(object sender, EventArgs e)
        {
            UpdateTimer.Stop();
            UpdateTimer.Enabled = true;
            UpdateTimer.Start();
        }

        /// <summary>
        /// Strips leading digits and spaces, then takes the first remaining letter in upper case;
        /// only I, R, C and X pass through, and anything else becomes O. For example, "12 r" gives
        /// "R", "3a" gives "O", and "" or "  " gives "O".
        /// </summary>
        public string GetQuestionType(string sIn)
        {
            // Leading tabs stop this loop, but the Trim below removes them, so "5\tI" still yields
            // "I".
            while (sIn.Length > 0 && " 0123456789".Contains(sIn.Substring(0, 1)))
            {
                sIn = sIn.Substring(1);
            }
            sIn = sIn.Trim().ToUpper();
            if (sIn.Length > 0)
            {
                sIn = sIn.Substring(0, 1);
            }
            else
            {
                sIn = "O";
            }
            if (sIn != "I" && sIn != "R" && sIn != "C" && sIn != "X")
            {
                sIn = "O";
            }
            return sIn;
        }

        public void HideCalipers()
        {
            foreach (MeasurementCaliper mc in Calipers)
            {
                mc.SetVisible(false);
            }
        }

        /// <summary>
        /// Returns false when the list is empty or every caliper is hidden.
        /// </summary>
        public bool IsCaliperVisible()
        {
            foreach (MeasurementCaliper mc in Calipers)
            {
                if (mc.GetVisible())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// sTypeList is matched by substring, so "IRC" shows the I, R and C calipers and hides O. A
        /// caliper is shown only if its channel is also visible, and only shown calipers are
        /// re-measured before the chart is redrawn.
        /// </summary>
        public void ShowHideScorableQuestionTypes(string sTypeList)
        {
            foreach (MeasurementCaliper mc in Calipers)
            {
                mc.SetVisible(mc.m_Chart.Channels[mc.m_Channel].Visible && sTypeList.Contains(mc.GetQuestionType()));
                if (mc.GetVisible())
                {
                    mc.UpdateMeasurement();
                }
            }
            m_Chart.Invalidate();
        }

        /// <summary>
        /// The match ignores case and surrounding whitespace. Two bands with the same title on one
        /// channel give two matching calipers, and the one earlier in the list wins; null means no
        /// match.
        /// </summary>
        public MeasurementCaliper FindCaliper(string Channel, string QuestionLabel)
        {
            foreach (MeasurementCaliper c in Calipers)
            {
                if (c.m_Channel.ToUpper().Trim() == Channel.ToUpper().Trim() &&
                    c.m_QuestionLabel.ToUpper().Trim() == QuestionLabel.ToUpper().Trim())
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Every caliper goes back to unaccepted, is re-measured in that state, and is then hidden.
        /// </summary>
        public void ResetAllCalipers()
        {
            foreach (MeasurementCaliper mc in Calipers)
            {
                mc.SetStatus(MeasurementCaliper.CALIPER_MODE_UNACCEPTED);
                mc.UpdateMeasurement();
                mc.SetVisible(false);
            }
        }

        /// <summary>
        /// Only unaccepted calipers are promoted; calipers in any other status are left as they
        /// are.
        /// </summary>
        public void AcceptAllCalipers()
        {
            foreach (MeasurementCaliper mc in Calipers)
            {
                if (mc.GetStatus() == MeasurementCaliper.CALIPER_MODE_UNACCEPTED)
                {
                    mc.SetStatus(MeasurementCaliper.CALIPER_MODE_ACCEPTED);
                    mc.UpdateMeasurement();
                }
            }
        }

        /// <summary>
        /// The channel name is trimmed and upper-cased, so " eda " reads the EDA setting; any name
        /// not listed here is never scoreable.
        /// </summary>
        public bool IsScoreableChannel(string Channel)
        {
            switch (Channel.Trim().ToUpper())
            {
                case "EDA":
                    return Settings.CvEDASubmitScore;
                case "EDA RAW":
                    return Settings.CvEDARawSubmitScore;
                case "CARDIO":
                    return Settings.CvBPSubmitScore;
                case "RESP1":
                    return Settings.CvResp1SubmitScore;
                case "RESP2":
                    return Settings.CvResp2SubmitScore;
                case "EAR RAW":
                    return Settings.CvEarRawSubmitScore;
                case "PGRAPH":
                    return Settings.CvPGaugeSubmitScore;
                case "TEMP":
                    return Settings.CvTemperatureSubmitScore;
                case "CM":
                    return Settings.CvCMSubmitScore;
                case "AUX 1":
                    return Settings.CvAux1SubmitScore;
                case "AUX 2":
                    return Settings.CvAux2SubmitScore;
                case "O2":
                    return Settings.CvO2SubmitScore;
                case "MMS IN 1":
                    return Settings.CvMMS1SubmitScore;
                case "MMS IN 2":
                    return Settings.CvMMS2SubmitScore;
                case "MMS IN 3":
                    return Settings.CvMMS3SubmitScore;
                case "MMS IN 4":
                    return Settings.CvMMS4SubmitScore;
                case "MMS IN 5":
                    return Settings.CvMMS5SubmitScore;
                case "MMS COMBINED":
                    return Settings.CvMMSCombinedSubmitScore;
                case "POSTTESTHRV":
                    return Settings.CvHRVSubmitScore;
                case "POSTTESTVMR":
                    return Settings.CvVMRSubmitScore;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Re-measures every caliper whether it is visible or not, unlike
        /// ShowHideScorableQuestionTypes.
        /// </summary>
        public void Recalculate()
        {
            foreach (MeasurementCaliper mc in Calipers)
            {
                mc.UpdateMeasurement();
            }
        }
    }
}
