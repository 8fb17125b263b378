/*
 * Maintains marker, pen and trace settings on a chart hosted in a UserControl. The five-second
 * response-window markers are rebuilt from the question bands or YES/NO response lines already in
 * the chart's Limits, then given matching vertical lines. Pen settings arrive as Key=Value text,
 * which ParsePenConfiguration feeds to ConfigureButtonAndTrace. That method updates the pen button
 * and then calls SetTraceThickness and SetTraceColor, both of which resolve the chart channel
 * through ChannelNameFromPenName. Point-marker annotations can also be recolored to match a trace
 * color.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Common;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Classes;
using System.Linq.Expressions;

namespace ZalriRio
{
    public partial class SingleChartDialog : UserControl
    {
        /// <summary>
        /// Returns true on every path. When markers are switched off, existing ones are only
        /// hidden, not removed. Otherwise old markers are deleted and rebuilt, and stimulus-end
        /// placement takes precedence if both placement options are set.
        /// </summary>
        public bool GenerateFiveSecondResponseWindowMarkers(SettingsData Settings)
        {
            bool bMarkers = Settings.CvFiveSecondResponseWindowMarkers;
            bool bMarkerType1 = Settings.CvFiveSecondMarkerOptionFromStimulusEnd;
            bool bMarkerType2 = Settings.CvFiveSecondMarkerOptionFromResponse;
            if (!bMarkers)
            {
                // Hide all 5 second markers
                HideShow5SecondMarkers(false);
                return true;
            }

            string name = "FiveSecondMarker";
            // The i-- after a removal makes the loop re-check the same index, so the element that
            // shifts into that slot is not skipped. For example, with markers at 3 and 4, removing
            // index 3 moves the second marker to 3, and i-- checks 3 again.
            for (int i = 0; i < Chart.Annotations.Count; i++)
            {
                PlotAnnotationBase annot = Chart.Annotations[i];
                if (annot.Name == name)
                {
                    Chart.Annotations.Remove(annot);
                    i--;
                }
            }

            for (int i = 0; i < Chart.Limits.Count; i++)
            {
                PlotLimitBase lim = Chart.Limits[i];
                if (lim.Name == name)
                {
                    Chart.Limits.Remove(lim);
                    i--;
                }
            }

            // Each marker is placed 5 units on the X axis past the end of a question band. A band
            // with XStop 120 gives a marker at 125.
            if (bMarkerType1)
            {
                foreach (PlotLimitBase lim in Chart.Limits)
                {
                    if (lim.Name == "QuestionMarker")
                    {
                        // Limits named QuestionMarker are read as X bands so their XStop can be
                        // used.
                        double pos = (lim as PlotLimitBandX).XStop + 5;
                        DrawImage(AnnotationImage.FiveSecMarker, "", pos, 1, name, true, "Base", false);
                    }
                }
                // The lines are added only after all marker images exist, because
                // AddVerticalLineTo5SecMarkers finds positions by scanning annotations for the
                // marker name.
                AddVerticalLineTo5SecMarkers(Settings);
                return true;
            }
            // This branch is reached only when the stimulus-end option is off. Each marker goes 5
            // units past a YES or NO response line's XReference, so a line at 40 gives a marker at
            // 45.
            if (bMarkerType2)
            {
                foreach (PlotLimitBase lim in Chart.Limits)
                {
                    if (lim.Name == "YESMarker" || lim.Name == "NOMarker")
                    {
                        double pos = (lim as PlotLimitLineX).XReference + 5;
                        DrawImage(AnnotationImage.FiveSecMarker, "", pos, 1, name, true, "Base", false);
                    }
                }
                AddVerticalLineTo5SecMarkers(Settings);
                return true;
            }

            // If markers are enabled but neither placement option is set, the old markers have
            // been removed and nothing new is drawn.
            return true;
        }

        /// <summary>
        /// Draws one vertical line at the X of each five-second marker annotation. It uses the
        /// YES/NO response line color and thickness setting and passes the marker name along.
        /// </summary>
        public void AddVerticalLineTo5SecMarkers(SettingsData Settings)
        {
            string name = "FiveSecondMarker";
            foreach (PlotAnnotationBase annot in Chart.Annotations)
            {
                if (annot.Name == name)
                {
                    VerticalLine((double)annot.X, Settings.CvoYESNOResponseLineColor, name, false,
                        Settings.CvoThickLinesForYESNOResponses);
                }
            }
        }

        /// <summary>
        /// Toggles visibility of both the annotations and the limits that carry the marker name,
        /// without adding to or removing from either collection.
        /// </summary>
        public void HideShow5SecondMarkers(bool bShow)
        {
            string name = "FiveSecondMarker";
            foreach (PlotAnnotationBase annot in Chart.Annotations)
            {
                if (annot.Name == name)
                {
                    annot.Visible = bShow;
                }
            }
            foreach (PlotLimitBase lim in Chart.Limits)
            {
                if (lim.Name == name)
                {
                    lim.Visible = bShow;
                }
            }
        }

        /// <summary>
        /// Expects one Key=Value pair per line. Stripping carriage returns lets both CRLF and LF
        /// text split on '\n'. Values collect in locals until a PenValue line, which applies the
        /// current set to one pen. Each pen's block must therefore end with PenValue, and keys left
        /// out of a block keep the previous block's values. Blank lines and unknown keys are
        /// ignored.
        /// </summary>
        public void ParsePenConfiguration(ChartPenPanel Panel, string ConfigText)
        {
            ConfigText = ConfigText.Replace("\r", "");
            string[] sl = ConfigText.Split('\n');
            string Name = "";
            bool Visible = false;
            int thick = 0;
            Color c = Color.Red;
            double d = 0.0;
            int pos = 50;

            foreach (string s in sl)
            {
                if (s.Length == 0)
                    continue;
                // The key is the text before the first '=' and the value is the text after it.
                string[] param = s.Split('=');

                switch (param[0])
                {
                    case "PenName":
                        Name = param[1];
                        break;
                    case "PenPosition":
                        pos = Convert.ToInt32(param[1]);
                        break;
                    case "PenVisible":
                        Visible = (param[1] == "YES");
                        break;
                    case "PenThickness":
                        thick = Convert.ToInt32(param[1]);
                        break;
                    case "PenColor":
                        // The color is written as comma-separated A,R,G,B integers.
                        c = this.TextToColor(param[1]);
                        break;
                    case "PenValue":
                        d = Convert.ToDouble(param[1]);
                        ConfigureButtonAndTrace(Panel, Name, pos, Visible, thick, c, d);
                        break;
                }
            }
        }

        /// <summary>
        /// Parses four comma-separated decimal integers in alpha, red, green, blue order. For
        /// example, "255,0,128,0" gives an opaque green with green at 128. Color.FromArgb throws
        /// ArgumentException if any component falls outside 0 to 255.
        /// </summary>
        public Color TextToColor(String argbIn)
        {
            String[] argb = argbIn.Split(',');
            int a = Convert.ToInt32(argb[0]);
            int r = Convert.ToInt32(argb[1]);
            int g = Convert.ToInt32(argb[2]);
            int b = Convert.ToInt32(argb[3]);
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Only the first control whose ButtonName matches PenName exactly, including case, is
        /// updated, and the loop then stops. If no control matches, nothing changes. Every control
        /// in the panel is treated as a ChartPen.
        /// </summary>
        public void ConfigureButtonAndTrace(ChartPenPanel Panel, string PenName, int PenPosition,
        bool PenVisible, int PenThickness, Color PenColor, double PenValue)
        {
            foreach (object o in Panel.Controls)
            {
                ChartPen pen;
                pen = o as ChartPen;
                if (pen.ButtonName == PenName)
                {
                    pen.Value = PenValue;
                    // The trace lookup matches case-insensitively through ChannelNameFromPenName,
                    // unlike the exact button-name match above.
                    SetTraceThickness(PenName, PenThickness);
                    SetTraceColor(PenName, PenColor);
                    pen.Color = PenColor;
                    break;
                }
            }
        }

        /// <summary>
        /// Unrecognised pen names map to an empty string and leave the chart unchanged. The O2
        /// channel is looked up in the TraceXY collection; every other channel is looked up in
        /// Trace.
        /// </summary>
        public void SetTraceThickness(string PenName, int thickness)
        {
            string ChanName = ChannelNameFromPenName(PenName);
            if (ChanName.Length > 0)
            {
                if (ChanName.ToUpper() == "O2")
                {
                    Chart.Channels.TraceXY[ChanName].Trace.Thickness = (double)thickness;
                    return;
                }

                Chart.Channels.Trace[ChanName].Trace.Thickness = (double)thickness;
            }
        }

        /// <summary>
        /// Uses the same channel resolution and O2 special case as SetTraceThickness.
        /// </summary>
        public void SetTraceColor(string PenName, Color color)
        {
            string ChanName = ChannelNameFromPenName(PenName);
            if (ChanName.Length > 0)
            {
                if (ChanName.ToUpper() == "O2")
                {
                    Chart.Channels.TraceXY[ChanName].Trace.Color = color;
                    return;
                }

                Chart.Channels.Trace[ChanName].Trace.Color = color;
            }
        }

        /// <summary>
        /// Maps pen labels, compared upper-cased, to chart channel names. For example, "bp" maps to
        /// "Cardio", and both PGRAPH and PGAUGE map to "PGraph". Any label without a case returns
        /// an empty string.
        /// </summary>
        public string ChannelNameFromPenName(string PenName)
        {
            string ChanName = "";
            switch (PenName.ToUpper())
            {
                case "EDA":
                    ChanName = "EDA";
                    break;
                case "EDA RAW":
                    ChanName = "EDA Raw";
                    break;
                case "RESP1":
                    ChanName = "Resp1";
                    break;
                case "RESP2":
                    ChanName = "Resp2";
                    break;
                case "BP":
                    ChanName = "Cardio";
                    break;
                case "PLE":
                    ChanName = "Ear Raw";
                    break;
                case "PGRAPH":
                case "PGAUGE":
                    ChanName = "PGraph";
                    break;
                case "CM":
                    ChanName = "CM";
                    break;
                case "TEMP":
                    ChanName = "Temp";
                    break;
                case "MMS 1":
                    ChanName = "MMS In 1";
                    break;
                case "MMS 2":
                    ChanName = "MMS In 2";
                    break;
                case "MMS 3":
                    ChanName = "MMS In 3";
                    break;
                case "MMS 4":
                    ChanName = "MMS In 4";
                    break;
                case "MMS 5":
                    ChanName = "MMS In 5";
                    break;
                case "MMS ALL":
                    ChanName = "MMS Combined";
                    break;
                case "AUX 1":
                    ChanName = "Aux 1";
                    break;
                case "AUX 2":
                    ChanName = "Aux 2";
                    break;
                case "SPO2":
                    ChanName = "O2";
                    break;
                case "HRV":
                    ChanName = "PostTestHRV";
                    break;
                case "V. R.":
                    ChanName = "PostTestVMR";
                    break;
                case "RE1":
                    ChanName = "PostTestRE1";
                    break;
                case "RE2":
                    ChanName = "PostTestRE2";
                    break;
                default:
                    break;
            }
            return ChanName;
        }

        /// <summary>
        /// Recolors every annotation whose exact runtime type is PlotAnnotationText and whose name
        /// matches the marker, ignoring case and surrounding whitespace. Subclasses of
        /// PlotAnnotationText are not matched.
        /// </summary>
        private void SyncPointMarkerColorToTrace(string channel, string marker, Color c)
        {
            for (int i = 0; i < Chart.Annotations.Count; i++)
            {
                PlotAnnotationBase annot = Chart.Annotations[i];
                if (annot.GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText annotText = annot as PlotAnnotationText;
                    if (annotText.Name.ToUpper().Trim() == marker.ToUpper().Trim())
                        annotText.ForeColor = c;
                }
            }
        }

        /// <summary>
        /// Gives the RE1, RE2 and VMR point markers the same color.
        /// </summary>
        public void SyncPointMarkerColorsToTrace(Color c)
        {
            SyncPointMarkerColorToTrace("PostTestRE1", "RE1PointMarker", c);
            SyncPointMarkerColorToTrace("PostTestRE2", "RE2PointMarker", c);
            SyncPointMarkerColorToTrace("PostTestVMR", "VMRPointMarker", c);
        }

        private void OnChartResize(object sender, EventArgs e)
        {
            // On each chart resize, the update frame rate is reset to the value held in
            // lastUpdateFrameRate.
            UpdateFrameRate = lastUpdateFrameRate;
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The component container is disposed only on an explicit Dispose call, while the base
            // class is always told to clean up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
