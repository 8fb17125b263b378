/*
 * Keeps lists of video clips and question markers that are read back out of the chart's own
 * annotations and limit bands, and answers lookups against them by time index. After any chart
 * load, the Enumerate methods must run again, because the Get methods only search those lists. The
 * caliper methods convert data-cursor pointer positions, which are fractions of an axis span, into
 * axis values and back, and they keep a shaded band in line with each caliper pair. The two load
 * paths fill the chart first, then re-enumerate and restore cursors from saved settings. Printing
 * stores the stream and page counter in fields that the PrintPage handlers read and advance across
 * pages.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Drawing.Printing;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Classes;
using System.Linq;
using System.Threading;

namespace ZalriRio
{
    using Common;

    public partial class SingleChartDialog : UserControl
    {
        #region Annotation Support
        /// <summary>
        /// Sets the text of the first PlotAnnotationText whose name matches AnnoName, ignoring case
        /// and surrounding spaces on both sides; the loop stops after that match, and nothing
        /// changes when no annotation matches.
        /// </summary>
        public void SetAnnotationText(string AnnoName, string Value)
        {
            int c = Chart.Annotations.Count;
            for (int i = 0; i < c; i++)
            {
                // This is an exact type test, so annotations of types derived from
                // PlotAnnotationText are skipped here and in the other scans in this class.
                if (Chart.Annotations[i].GetType() == typeof(PlotAnnotationText))
                {
                    var annotation = Chart.Annotations[i] as PlotAnnotationText;
                    if (annotation.Name.ToUpper().Trim() == AnnoName.ToUpper().Trim())
                    {
                        annotation.Text = Value;
                        break;
                    }
                }
            }
        }

        #endregion
        #region Video functions

        /// <summary>
        /// Rebuilds VideoClips from scratch in annotation order; each VIDEOSTART text annotation
        /// opens a clip, and a later VIDEOSTOP annotation naming the same file closes it.
        /// </summary>
        public void EnumerateVideoClips()
        {
            int c = Chart.Annotations.Count;
            // Parts is reused for every annotation: slot 0 holds the file name and slot 1 holds
            // the offset text that follows it.
            string[] Parts = new string[2];
            int x = 0;

            // Build a list of all the video clip annotations
            VideoClips.Clear();
            VideoItem v = null;
            for (int ix = 0; ix < c; ix++)
            {
                if (Chart.Annotations[ix].GetType() == typeof(PlotAnnotationText))
                {
                    var annotation = Chart.Annotations[ix] as PlotAnnotationText;
                    if (annotation.Name.ToUpper().Trim() == "VIDEOSTART")
                    {
                        v = new VideoItem();
                        string AText = annotation.Text.Trim();      // the file name keeps its case (file names are case-sensitive here)
                        if (AText.ToUpper().Contains(".WMV"))
                        {
                            // With a .wmv name, for example "clip1.wmv 12.5": ".WMV " is found at
                            // 5, so x is 10, Parts[0] is "clip1.wmv" and Parts[1] is "12.5".
                            x = AText.ToUpper().LastIndexOf(".WMV ") + 5;
                            Parts[0] = AText.Substring(0, x - 1);
                            Parts[1] = AText.Substring(x);
                        }
                        else
                        {
                            // Without an extension, for example "clip1 12.5": the last space is at
                            // 5, so x is 6, Parts[0] becomes "clip1.WMV" and Parts[1] is "12.5".
                            x = AText.LastIndexOf(" ") + 1;
                            Parts[0] = AText.Substring(0, x - 1) + ".WMV";
                            Parts[1] = AText.Substring(x);
                        }
                        v.VideoFile = Parts[0];
                        v.StartTime = annotation.X;
                        // Leaving StopTime equal to StartTime marks the clip as unmatched, and
                        // GetCurrentVideoClip treats that equality as an open-ended clip.
                        v.StopTime = annotation.X; // dummy value until we find the stop position
                        // The offset is parsed with the current culture, so the decimal separator
                        // in the annotation must suit it.
                        v.Offset = Convert.ToDouble(Parts[1]);
                        VideoClips.Add(v); // add the video item to the list
                    }
                    else if (annotation.Name.ToUpper().Trim() == "VIDEOSTOP")
                    {
                        // The whole stop text is upper-cased, so file names are matched to start
                        // clips without regard to case.
                        string AText = annotation.Text.ToUpper().Trim();
                        if (AText.ToUpper().Contains(".WMV"))
                        {
                            x = AText.LastIndexOf(".WMV ") + 5;
                            Parts[0] = AText.Substring(0, x - 1);
                            Parts[1] = AText.Substring(x);
                        }
                        else
                        {
                            x = AText.LastIndexOf(" ") + 1;
                            Parts[0] = AText.Substring(0, x - 1) + ".WMV";
                            Parts[1] = AText.Substring(x);
                        }
                        // Match the video file and assign the stop position
                        for (int iVideo = 0; iVideo < VideoClips.Count; iVideo++)
                        {
                            // Only the first clip in the list with a matching file name receives
                            // the stop time, even if it already has one; a stop seen before any
                            // matching start is ignored.
                            v = VideoClips[iVideo];
                            if (v.VideoFile.ToUpper() == Parts[0].Trim().ToUpper())
                            {
                                v.StopTime = annotation.X;
                                break;
                            }
                        }
                    }
                }
            }


        }

        /// <summary>
        /// Returns the clip whose start-to-stop range contains tIndex, or null when none does. A
        /// ranged match ends the search at once. Open-ended clips, where start equals stop, match
        /// any tIndex at or after their start, and a later one in the list replaces an earlier one.
        /// Example with clips A(10,10) and B(20,40): at 30, A is taken first and then B replaces it
        /// and the search ends; at 50 only A matches.
        /// </summary>
        public VideoItem GetCurrentVideoClip(double tIndex)
        {
            VideoItem VF = null;

            // Determine if the current time index falls between one of the video start and stop times
            foreach (VideoItem v in VideoClips)
            {
                if (v.StartTime == v.StopTime)      // added logic for audio-only clips - start and stop are the same xIndex.
                {
                    if (v.StartTime <= tIndex)
                    {
                        VF = v;
                    }
                }
                else if (v.StartTime <= tIndex && tIndex <= v.StopTime)
                {
                    VF = v;
                    break;
                }
            }

            return VF;
        }

        #endregion
        #region Markers

        /// <summary>
        /// Rebuilds MarkerItems from X limit bands named QuestionMarker, ignoring case and spaces,
        /// in the order of the Limits collection; each marker takes its name from the band title
        /// and its range from XStart and XStop.
        /// </summary>
        public void EnumerateQuestionMarkers()
        {
            int c = Chart.Limits.Count;

            MarkerItems.Clear();
            MarkerItem m = null;
            for (int i = 0; i < c; i++)
            {
                if (Chart.Limits[i].GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX Band = Chart.Limits[i] as PlotLimitBandX;
                    if (Band.Name.ToUpper().Trim() == "QUESTIONMARKER")
                    {
                        m = new MarkerItem();
                        // The item is added before its fields are set, which is fine because the
                        // list holds the same reference.
                        MarkerItems.Add(m);
                        m.Name = Band.TitleText;
                        m.StartTime = Band.XStart;
                        m.StopTime = Band.XStop;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the last marker in list order whose start is at or before tIndex, and falls back
        /// to the first marker, so a time before every marker still returns the first one; an empty
        /// list gives null. With starts 5, 20 and 35, a time of 25 gives the marker at 20 and a
        /// time of 2 gives the marker at 5.
        /// </summary>
        public MarkerItem GetCurrentQuestionMarker(double tIndex)
        {
            MarkerItem m = null;

            if (MarkerItems.Count > 0)
            {
                m = MarkerItems[0];
            }

            // Determine the location of our last question detect
            foreach (MarkerItem mi in MarkerItems)
            {
                if (mi.StartTime <= tIndex)
                {
                    m = mi;
                }
            }
            return m;
        }

        /// <summary>
        /// Markers are matched by Name, so with duplicate names the first one decides; the loop
        /// stops one short of the end, so the last marker, or a name that is not found, returns
        /// Item itself.
        /// </summary>
        public MarkerItem GetNextQuestionMarker(MarkerItem Item)
        {
            int c = MarkerItems.Count - 1;

            for (int i = 0; i < c; i++)
            {
                if (MarkerItems[i].Name == Item.Name)
                {
                    return MarkerItems[i + 1];
                }
            }

            return Item;
        }

        /// <summary>
        /// Starting at index 1 means the first marker has no predecessor and returns Item itself,
        /// as does a name that is not found.
        /// </summary>
        public MarkerItem GetPrevQuestionMarker(MarkerItem Item)
        {
            int c = MarkerItems.Count;

            for (int i = 1; i < c; i++)
            {
                if (MarkerItems[i].Name == Item.Name)
                {
                    return MarkerItems[i - 1];
                }
            }

            return Item;
        }

        #endregion
        #region Chart Events
        /// <summary>
        /// Simply make the chart look like it was clicked - so events are processed by the parent.
        /// </summary>
        private void OnChartDoubleClick(object sender, EventArgs e)
        {
            // The chart is passed as the sender instead of the original sender, so parent handlers
            // see the same object as for its other events.
            if (ChartDoubleClick != null) ChartDoubleClick(Chart, new EventArgs());
        }

        #endregion
        #region Global Chart functions

        #region DeltaX/Y Caliper Handling

        /// <summary>
        /// Shows or hides the X caliper pair, DataCursors[1], and its shaded band, creating the
        /// band at the current pointer values the first time; after that only visibility changes
        /// here, and SyncDeltaXShading moves the band.
        /// </summary>
        public void ShowHideDeltaX(bool bShow)
        {

            Chart.DataCursors[1].Visible = bShow; // x Delta lines
            // A pointer position is a fraction of the visible Time axis: with Min 100 and Span 30,
            // a position of 0.5 is 100 + 15 = 115.
            double P1 = Chart.DataCursors[1].Pointer1.Position * Chart.XAxes["Time"].Span + Chart.XAxes["Time"].Min;
            double P2 = Chart.DataCursors[1].Pointer2.Position * Chart.XAxes["Time"].Span + Chart.XAxes["Time"].Min;
            PlotLimitBandX b = GetVerticalCaliperBand();
            if (b == null)
            {
                // create it
                VerticalCaliperBand(Color.LightBlue, P1, P2, "VerticalCaliperBand");
                b = GetVerticalCaliperBand();
            }
            b.Visible = bShow;
        }

        /// <summary>
        /// Same as ShowHideDeltaX for the Y caliper pair, DataCursors[2], on the "YAxis Grid" axis,
        /// with a yellow band.
        /// </summary>
        public void ShowHideDeltaY(bool bShow)
        {
            Chart.DataCursors[2].Visible = bShow; // y Delta lines
            double P1 = Chart.DataCursors[2].Pointer1.Position * Chart.YAxes["YAxis Grid"].Span + Chart.YAxes["YAxis Grid"].Min;
            double P2 = Chart.DataCursors[2].Pointer2.Position * Chart.YAxes["YAxis Grid"].Span + Chart.YAxes["YAxis Grid"].Min;
            PlotLimitBandY b = GetHorizontalCaliperBand();
            if (b == null)
            {
                // Create it
                HorizontalCaliperBand(Color.Yellow, P1, P2, "HorizontalCaliperBand");
                b = GetHorizontalCaliperBand();
            }
            b.Visible = bShow;
        }

        /// <summary>
        /// Moves the X band onto the caliper pointers and gives it the cursor's visibility; the
        /// pair is ordered first, so dragged pointers at 40 and 25 still give a band from 25 to 40.
        /// </summary>
        public void SyncDeltaXShading()
        {
            PlotLimitBandX b = GetVerticalCaliperBand();
            double P1 = Chart.DataCursors[1].Pointer1.Position * Chart.XAxes["Time"].Span + Chart.XAxes["Time"].Min;
            double P2 = Chart.DataCursors[1].Pointer2.Position * Chart.XAxes["Time"].Span + Chart.XAxes["Time"].Min;

            if (P1 > P2)
            {
                double V = P1;
                P1 = P2;
                P2 = V;
            }

            if (b == null)
            {
                // Create it
                VerticalCaliperBand(Color.LightBlue, P1, P2, "VerticalCaliperBand");
                b = GetVerticalCaliperBand();
            }

            // If the band still cannot be found after the create call, the band is left untouched.
            if (b != null)
            {
                b.XStart = P1;
                b.XStop = P2;
                b.Visible = Chart.DataCursors[1].Visible;
            }
        }
        /// <summary>
        /// Returns the caliper width in axis units, never negative: positions 0.2 and 0.5 on a Span
        /// of 30 give 9.
        /// </summary>
        public double GetDeltaXSpan()
        {
            double P1 = Chart.DataCursors[1].Pointer1.Position * Chart.XAxes["Time"].Span + Chart.XAxes["Time"].Min;
            double P2 = Chart.DataCursors[1].Pointer2.Position * Chart.XAxes["Time"].Span + Chart.XAxes["Time"].Min;

            if (P1 > P2)
            {
                double V = P1;
                P1 = P2;
                P2 = V;
            }
            return P2 - P1;
        }

        /// <summary>
        /// Y counterpart of SyncDeltaXShading, using DataCursors[2] and the "YAxis Grid" axis.
        /// </summary>
        public void SyncDeltaYShading()
        {

            PlotLimitBandY b = GetHorizontalCaliperBand();
            double P1 = Chart.DataCursors[2].Pointer1.Position * Chart.YAxes["YAxis Grid"].Span + Chart.YAxes["YAxis Grid"].Min;
            double P2 = Chart.DataCursors[2].Pointer2.Position * Chart.YAxes["YAxis Grid"].Span + Chart.YAxes["YAxis Grid"].Min;

            if (P1 > P2)
            {
                double V = P1;
                P1 = P2;
                P2 = V;
            }

            if (b == null)
            {
                // Create it
                HorizontalCaliperBand(Color.Yellow, P1, P2, "HorizontalCaliperBand");
                b = GetHorizontalCaliperBand();
            }

            if (b != null)
            {
                b.YStart = P1;
                b.YStop = P2;
                b.Visible = Chart.DataCursors[2].Visible;
            }
        }

        /// <summary>
        /// Inverse of the position formula. The values are ordered first, so Pointer1 always ends
        /// up on the lower value. With Min 100 and Span 30, a value of 115 becomes 0.5. Values
        /// outside the visible range give positions below 0 or above 1, and a zero span gives
        /// infinite or NaN positions.
        /// </summary>
        public void SetPositionDeltaX(double p1, double p2)
        {
            double ValueStart = Chart.XAxes[0].Min;
            double ValueLength = Chart.XAxes[0].Span;

            if (p1 > p2)
            {
                double Tmp = p1;
                p1 = p2;
                p2 = Tmp;
            }
            double p3 = (p1 - ValueStart) / ValueLength;
            double p4 = (p2 - ValueStart) / ValueLength;
            Chart.DataCursors[1].Pointer1.Position = p3;
            Chart.DataCursors[1].Pointer2.Position = p4;
        }
        /// <summary>
        /// The pointers are not ordered here, so Pt1 can be greater than Pt2 if the user dragged
        /// them past each other.
        /// </summary>
        public double GetPositionDeltaXPt1()
        {
            // Reports the calipers position
            double ValueStart = Chart.XAxes[0].Min;
            double ValueLength = Chart.XAxes[0].Span;

            return ValueStart + Chart.DataCursors[1].Pointer1.Position * ValueLength;
        }
        public double GetPositionDeltaXPt2()
        {
            // Reports the calipers position
            double ValueStart = Chart.XAxes[0].Min;
            double ValueLength = Chart.XAxes[0].Span;

            return ValueStart + Chart.DataCursors[1].Pointer2.Position * ValueLength; 
        }

        /// <summary>
        /// Pix is the fraction of the span equal to 10 axis units: a Span of 60 gives about 0.167,
        /// so the X caliper runs from the timing cursor to 10 units to its right. The bands are not
        /// updated here, so callers follow with the Sync methods.
        /// </summary>
        public void ResetManualCalipers()
        {
            double Pix = 10.00 / Chart.XAxes["Time"].Span; // 10 seconds wide by default
            Chart.DataCursors[1].Pointer1.Position = Chart.DataCursors[0].Pointer1.Position; // same as the timing cursor
            Chart.DataCursors[1].Pointer2.Position = Chart.DataCursors[0].Pointer1.Position + Pix; // same as the timing cursor

            // The Y caliper is placed at fixed fractions of the Y span.
            Chart.DataCursors[2].Pointer1.Position = 0.1;
            Chart.DataCursors[2].Pointer2.Position = 0.225;
        }
        #endregion

        /// <summary>
        /// Reads as true when either axis shows grid lines.
        /// </summary>
        public bool GridLinesVisible
        {
            get
            {
                return Chart.XAxes["Time"].GridLines.Visible || Chart.YAxes["YAxis Grid"].GridLines.Visible;
            }
            set
            {
                if (value)
                {
                    // Turning lines on goes through the GridSpacingX/Y setters with the stored
                    // spacing values, while turning them off hides both axes directly.
                    GridSpacingX = _GridSpacingX;
                    GridSpacingY = _GridSpacingY;
                }
                else
                {
                    Chart.XAxes["Time"].GridLines.Visible = value;
                    Chart.YAxes["YAxis Grid"].GridLines.Visible = value;
                }
            }
        }

        /// <summary>
        /// Copies Input into this chart through four separate memory streams: properties, data
        /// points, annotations and limits. They are loaded in that order. The video and marker
        /// lists are then rebuilt, because they are derived from the copied annotations and limits.
        /// Saving and loading both run under the preferred culture, which is restored at the end.
        /// </summary>
        public void LoadFromChart(Plot Input, SettingsData Settings)
        {
            // Handles the chart transfer from the export dialog preview to the interactive chart.

            // make sure we are working in the preferred locale
            CLocale prefLocal = new CLocale();
            prefLocal.SetPreferredCulture();

            ClearChartContents();

            // note we do not copy or remove any data from the Preview Chart - we copy 
            // the contents of the preview chart through memory copy.
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms);

            MemoryStream ms2 = new MemoryStream();
            StreamWriter sw2 = new StreamWriter(ms2);

            MemoryStream ms3 = new MemoryStream();
            StreamWriter sw3 = new StreamWriter(ms3);

            MemoryStream ms4 = new MemoryStream();
            StreamWriter sw4 = new StreamWriter(ms4);

            // transfer the chart properties & settings to our new chart
            Input.SavePropertiesToStream(sw4);
            // Each writer must be flushed and its stream rewound to 0 before reading; otherwise
            // the reader would start at the end and load nothing.
            sw4.Flush();
            ms4.Seek(0, SeekOrigin.Begin);

            // Save the chart to a temporary memory location.
            Input.SaveDataToStream(ms, out sw);
            // The data stream is flushed and rewound the same way, through the writer handed back
            // by SaveDataToStream.
            sw.Flush();
            ms.Seek(0, SeekOrigin.Begin);

            // Save and copy over the annotations
            Input.Annotations.SavePropertiesToStream(sw2);
            sw2.Flush();
            ms2.Seek(0, SeekOrigin.Begin);

            // Save and copt over the limit markes 
            Input.Limits.SavePropertiesToStream(sw3);
            sw3.Flush();
            ms3.Seek(0, SeekOrigin.Begin);

            // Create reader for the collections - this allows loading properties after the stream is closed :o)
            StreamReader sr2 = new StreamReader(ms2);
            StreamReader sr3 = new StreamReader(ms3);
            StreamReader sr4 = new StreamReader(ms4);

            // Properties are loaded first and then data, annotations and limits, matching the
            // order in which each was saved from Input.
            Chart.LoadPropertiesFromStream(sr4);
            Chart.LoadDataFromStream(ms);
            Chart.Annotations.LoadPropertiesFromStream(sr2);
            Chart.Limits.LoadPropertiesFromStream(sr3);

            // Post load settings
            EnumerateVideoClips();
            // Both lists were cleared of their old content only by rebuilding, so they must be
            // enumerated after the annotation and limit loads above.
            EnumerateQuestionMarkers();
            AssignAnnotationFonts(Settings.CvoChartFontSize);
            Chart.XAxes[0].Visible = Input.XAxes[0].Visible;    // Should always be true for CVO ( that or legacy charts just magically appeared )
            Chart.YAxes["YAxis Grid"].Visible = Input.YAxes["YAxis Grid"].Visible;

            // Grid colour and the major, mid and minor line styles are copied one by one from
            // Input for both axes.
            Chart.XAxes[0].GridLines.Color = Input.XAxes[0].GridLines.Color;
            Chart.YAxes["YAxis Grid"].GridLines.Color = Input.YAxes["YAxis Grid"].GridLines.Color;

            Chart.XAxes[0].GridLines.Major.Style = Input.XAxes[0].GridLines.Major.Style;
            Chart.XAxes[0].GridLines.Mid.Style = Input.XAxes[0].GridLines.Mid.Style;
            Chart.XAxes[0].GridLines.Minor.Style = Input.XAxes[0].GridLines.Minor.Style;

            Chart.YAxes["YAxis Grid"].GridLines.Major.Style = Input.YAxes["YAxis Grid"].GridLines.Major.Style;
            Chart.YAxes["YAxis Grid"].GridLines.Mid.Style = Input.YAxes["YAxis Grid"].GridLines.Mid.Style;
            Chart.YAxes["YAxis Grid"].GridLines.Minor.Style = Input.YAxes["YAxis Grid"].GridLines.Minor.Style;

            // Grid spacing and time scale are copied only when Input's parent is a
            // SingleChartDialog; otherwise the current values are kept.
            SingleChartDialog dlg = Input.Parent as SingleChartDialog;
            if (dlg != null)
            {
                GridSpacingX = dlg.GridSpacingX;
                GridSpacingY = dlg.GridSpacingY;
                SetChartTimeScale(dlg.GetChartTimeScale()); // this will force an X axis recalculation as well
            }

            // The view is returned to an X minimum of 0 after the time scale is applied.
            Chart.XAxes[0].Min = 0;

            GenerateXAxisTickList(); // Better be after the style is copied!
            Chart.Update();
            // Blocks the calling thread for 100 ms.
            Thread.Sleep(100); // force extra render!
            prefLocal.RestoreCurrentCulture();
        }
        #endregion
        #region Printing functions

        /// <summary>
        /// The reader goes into txtStreamToPrint because txt_PrintPageHandler reads it a line at a
        /// time across successive PrintPage calls. The PrintDocument is kept and reused, so a
        /// printer picked earlier in the dialog stays in use for later default prints. A new
        /// document is made only when asked to select a printer or when none exists yet. The
        /// finally closes the reader even when the dialog is cancelled or printing throws, and any
        /// error is shown in a message box instead of being rethrown.
        /// </summary>
        public void PrintText(StreamReader streamReader, Font font, bool selectPrinter = false)
        {
            try
            {
                txtStreamToPrint = streamReader;
                try
                {
                    txtPrintFont = font;

                    if (selectPrinter || txtPrintDocument == null)
                    {
                        txtPrintDocument = new PrintDocument();
                        txtPrintDocument.PrintPage += new PrintPageEventHandler(txt_PrintPageHandler);
                    }

                    if (selectPrinter)
                    {
                        PrintDialog dlg = new PrintDialog();
                        dlg.Document = txtPrintDocument;
                        if (dlg.ShowDialog() == DialogResult.OK)
                        {
                            txtPrintDocument.Print();
                        }

                    }
                    else
                    {
                        // Use the default printer!
                        txtPrintDocument.Print();
                    }

                }
                finally
                {
                    txtStreamToPrint.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Errors in opening the file, such as a missing path, are caught here; the inner overload
        /// closes the reader once it is open.
        /// </summary>
        public void PrintText(string FileName, Font font, bool selectPrinter = false)
        {
            try
            {
                StreamReader streamToPrint = new StreamReader(FileName);
                PrintText(streamToPrint, font, selectPrinter);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Prints one page per call from the shared reader, starting at the top margin and
        /// advancing one font height per line.
        /// </summary>
        private void txt_PrintPageHandler(object sender, PrintPageEventArgs ev)
        {
            // linesPerPage stays fractional, so a margin height of 1000 and a line height of 15
            // give 66.67 and allow 67 lines, counts 0 to 66.
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
       
            float leftMargin = ev.MarginBounds.Left;
            float topMargin = ev.MarginBounds.Top;
            string line = null;

            // Calculate the number of lines per page.
            linesPerPage = ev.MarginBounds.Height / txtPrintFont.GetHeight(ev.Graphics);

            // Print each line of the file.
            while (count < linesPerPage &&
                   ((line = txtStreamToPrint.ReadLine()) != null))
            {
                yPos = topMargin + (count * txtPrintFont.GetHeight(ev.Graphics));
                ev.Graphics.DrawString(line, txtPrintFont, Brushes.Black,
                   leftMargin, yPos, new StringFormat());
                // When the loop ends on the count limit, line still holds the last printed text
                // and is not null, so another page is requested; that next call finds the end of
                // the text and stops.
                count++;
            }

            // If more lines exist, print another page.
            if (line != null)
                ev.HasMorePages = true;
            else
                ev.HasMorePages = false;
        }


        /// <summary>
        /// CutSheetCount is reset before each job because plot_PrintPageHandler advances it once
        /// per page. The document is set to landscape with 25-unit margins, in hundredths of an
        /// inch, and is reused like the text document. The preferred culture is set for the job and
        /// restored afterwards.
        /// </summary>
        public void PrintCutSheets(bool selectPrinter = false)
        {
            CLocale prefLocale = new CLocale();
            prefLocale.SetPreferredCulture();

            try
            {
                CutSheetCount = 0;
                if (selectPrinter || chartPrintDocument == null)
                {
                    chartPrintDocument = new PrintDocument();
                    chartPrintDocument.PrintPage += new PrintPageEventHandler(plot_PrintPageHandler);
                    chartPrintDocument.DefaultPageSettings.Landscape = true;

                    Margins margins = new Margins(25, 25, 25, 25);
                    chartPrintDocument.DefaultPageSettings.Margins = margins;

                }

                if (selectPrinter)
                {
                    PrintDialog dlg = new PrintDialog();
                    dlg.Document = chartPrintDocument;
                    if (dlg.ShowDialog() == DialogResult.OK)
                    {
                        chartPrintDocument.Print();
                    }

                }
                else
                {
                    // Use the default printer!
                    chartPrintDocument.Print();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            prefLocale.RestoreCurrentCulture();
        }

        /// <summary>
        /// Prints one horizontal slice of the chart per page, one Time-axis span wide.
        /// </summary>
        private void plot_PrintPageHandler(object sender, PrintPageEventArgs ev)
        {
            CLocale prefLocale = new CLocale();
            prefLocale.SetPreferredCulture();

            // Total page count
            double ChartStart = GetChartStartTime();
            double ChartEnd = GetChartEndTime();
            double PageSpan = Chart.XAxes["Time"].Span;

            // The page count is 1 plus the whole number of spans in the chart's length: start 0,
            // end 125 and span 60 give 1 + 2 = 3 pages, starting at 0, 60 and 120.
            int PageCount = (int)(1 + ((ChartEnd - ChartStart) / PageSpan));

            // Each page shifts the Time axis to CutSheetCount * span measured from the chart start,
            // and then draws the snapshot; the view is left on the last page
            // afterwards.
            Chart.XAxes["Time"].Min = ChartStart + CutSheetCount * PageSpan;

            Graphics gfx = ev.Graphics;
            // The snapshot is cropped by 3 pixels at the left and top, then stretched into the
            // page's margin bounds, so its aspect ratio follows the page.
            Rectangle bounds = new Rectangle(3, 3, Chart.SnapShot.Width - 3, Chart.SnapShot.Height - 3);
            gfx.DrawImage(Chart.SnapShot.Clone(bounds, System.Drawing.Imaging.PixelFormat.Format32bppArgb), ev.MarginBounds);

            // The page counter is compared against PageCount after it advances, so the third call
            // in the example above ends the job.
            CutSheetCount++;
            if (CutSheetCount < PageCount)
            {
                ev.HasMorePages = true; // tells the framework to print more pages
            }
            else
            {
                ev.HasMorePages = false; // done here, no additional pages.
            }
            prefLocale.RestoreCurrentCulture();
        }

        /// <summary>
        /// Retrieves the timestamp for the first datapoint in the first channel
        /// </summary>
        /// <returns></returns>
        public double GetChartStartTime()
        {
            // Takes the X value of the first point of the first channel that has any data, or 0
            // when no channel has any.
            double t = 0;
            double tAnno;

            foreach (PlotChannelBase c in Chart.Channels)
            {
                if (c.Count > 0)
                {
                    t = c.GetX(0);
                    break;
                }
            }

            // Use the session name annotation!
            tAnno = GetTextAnnotationTime("SessionName");
            // Returns whichever is earlier, the data start or the SessionName annotation time.
            if (tAnno < t) return tAnno; else return t;
        }

        /// <summary>
        /// Retrieves the timestamp for the last datapoint in the first channel
        /// </summary>
        /// <returns></returns>
        public double GetChartEndTime()
        {
            // Uses the first channel with data, in collection order, and returns 0 when every
            // channel is empty.
            foreach (PlotChannelBase c in Chart.Channels)
            {
                if (c.Count > 0)
                {
                    // Note: location of the last element is Count - 1
                    return c.GetX(c.Count - 1);
                }
            }

            return 0;
        }
        #endregion
        #region BP and HR Operations

        /// <summary>
        /// Parses the leading number of the BPSTARTVALUE and BPENDVALUE text annotations; their
        /// names are upper-cased but not trimmed. For example, "120 mmHg" and "135 mmHg" give 15.
        /// Text without a space, or a number that will not parse, is caught and leaves that value
        /// at -1. Scanning stops at the first end annotation, so start annotations after it are not
        /// seen. A -1 on either side returns 0.
        /// </summary>
        public double GetChartBPChange()
        {
            double start = -1;
            double end = -1;
            foreach (PlotAnnotationBase annotation in Chart.Annotations)
            {
                int ix;
                if (annotation.GetType() == typeof(PlotAnnotationText))
                {
                    var t = annotation as PlotAnnotationText;
                    if (t.Name.ToUpper() == "BPSTARTVALUE")
                    {
                        try
                        {
                            string y = t.Text.Trim();
                            ix = y.IndexOf(' ');
                            start = Convert.ToDouble(y.Substring(0, ix));
                        }
                        catch (Exception)
                        { }
                    }
                    else if (t.Name.ToUpper() == "BPENDVALUE")
                    {

                        try
                        {
                            string y = t.Text.Trim();
                            ix = y.IndexOf(' ');
                            end = Convert.ToDouble(y.Substring(0, ix));
                            break;  // we're done
                        }
                        catch (Exception)
                        {
                            break;
                        }
                    }
                }
            }

            if (end == -1)
                return 0;
            if (start == -1)
                return 0;

            return end - start;
        }

        #endregion

        // Need to convert integer values to string in the format 'nnn' - eg. 3 -> '003'
        public string Pad000(int n)
        {
            // Keeps only the last three characters: 3 gives "0003" and then "003", while 1234
            // gives "234".
            string Tmp = "000" + n.ToString();
            return Tmp.Substring(Tmp.Length - 3);
        }

        public string Pad000(string n)
        {
            // Same as the integer version for text: "12" gives "012".
            string Tmp = "000" + n;
            return Tmp.Substring(Tmp.Length - 3);
        }


        /// <summary>
        /// Probes the folders E1 to E98 under the session folder, and C1 to C98 inside each exam
        /// folder that exists; the result is true if any E&lt;n&gt;\C&lt;m&gt; folder exists.
        /// </summary>
        public bool TestLegacyChartMode(string SessionFolder)
        {
            List<string> chartlist = new List<string>();
            for (int ex = 1; ex < 99; ex++)
            {
                if (Directory.Exists(SessionFolder + "\\E" + ex.ToString()))
                {
                    for (int ch = 1; ch < 99; ch++)
                    {
                        if (Directory.Exists(SessionFolder + "\\E" + ex.ToString() + "\\C" + ch.ToString()))
                            chartlist.Add("E" + ex.ToString() + "/C" + ch.ToString());
                    }
                }
            }

            return chartlist.Count > 0;
        }

        /// <summary>
        /// Loads one chart and returns its session details through the out parameters. Legacy
        /// folders without an .ltc file are imported and their details are read from annotations;
        /// otherwise the .ltc file, or its .ltcX sibling, is loaded. Either way, channels are
        /// recalculated, exam text is rebuilt when missing, and caliper and cursor positions are
        /// reset and then restored from the saved settings.
        /// </summary>
        public void GlobalLoadSelectedChart(string SessionFolder, string ChartName, out bool LegacyChartMode, out string ExamFileText, out string PenConfigText, out int ExamNumber, out int ChartNumber, out string SessionName, out string Examiner, out string Examinee, out string SessionDate, out string SessionTime, out string ExamFile, out string Device, out string SettingsText, out bool ChartChanged, out bool ExcludeFromScoring, SettingsData Settings, bool ReloadLTC = false)
        {
            // Every out parameter gets a value up front because only some are filled on the legacy
            // path.
            LegacyChartMode = false;
            // dummy initializations
            ExamFileText = "";      // Content of the current ".exm" file
            PenConfigText = "";     // content of the current ".but" file
            ExamNumber = 0;         // Current exam step
            ChartNumber = 0;        // Current chart sequence
            SessionName = "";       // Name of the LTP
            Examiner = "";          // Examiner Profile Name (User)
            Examinee = "";          // Examine name
            SessionDate = "";       // Date of the start of the session
            SessionTime = "";       // Time of the start of the session
            ExamFile = "";          // Name of the exam file
            Device = "";            // Data acquisition device
            SettingsText = "";      // Instrument settings used in DVA session file
            ChartChanged = false;   // Recalculated Post test channels...
            ExcludeFromScoring = false; // used to exclude specific charts from scoring when needed....

            // With ChartName "E2/C5", s is "002" and e is "005", so the file becomes
            // <folder>\<last folder name>_E002C005.ltc.
            string s = Pad000(ChartName.Substring(0, ChartName.LastIndexOf("/")).Substring(1));
            string e = Pad000(ChartName.Substring(ChartName.LastIndexOf("C")).Substring(1));
            SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf("\\") + 1);
            string LTCFile = SessionFolder + "\\" +  SessionName + "_E" + s + "C" + e + ".ltc";

            // Test for legacy operations...
            LegacyChartMode = TestLegacyChartMode(SessionFolder);
            bool LegacyImport = false;
            // Importing happens only when legacy folders exist and no .ltc file has been written
            // yet; in that case the .ltc load below is skipped.
            if (LegacyChartMode && !File.Exists(LTCFile))
            {
                // convert and Import the non-standard format files..
                LegacyChartImportModule Importer = new LegacyChartImportModule(this, Settings);

                // The same "E2/C5" form gives exam 2 and chart 5; text that is not numeric makes
                // Convert.ToInt32 throw.
                string ExamNum = ChartName.Substring(1, ChartName.IndexOf('/') - 1);
                string ChartNum = ChartName.Substring(ChartName.IndexOf('C') + 1);
                int number = Convert.ToInt32(ExamNum);
                int count = Convert.ToInt32(ChartNum);
                Importer.ImportChart(SessionFolder, number, count);
                ExamFileText = Importer.ExportQuestionData();
                PenConfigText = Importer.DefaultButtonData();
                ExamNumber = number;
                ChartNumber = count;
                Examiner = GetAnnotationText("Examiner");
                // Substring(10) removes the first ten characters, the length of "Examiner: ",
                // which assumes the prefix is at the start of the text.
                if (Examiner.Contains("Examiner: "))
                    Examiner = Examiner.Substring(10); // skip the 'Examiner: ' prefix!

                Examinee = GetAnnotationText("Examinee");
                if (Examinee.Contains("Examinee: "))
                    Examinee = Examinee.Substring(10);

                // Six characters is the length of "Date: " and of "Exam: ".
                SessionDate = GetAnnotationText("SessionDate");
                if (SessionDate.Contains("Date: "))
                    SessionDate = SessionDate.Substring(6); // skip the "Date: " prefix
                
                ExamFile = GetAnnotationText("ExamFile");
                if (ExamFile.Contains("Exam: "))
                    ExamFile = ExamFile.Substring(6);       // skip the 'Exam: ' prefix!

                Device = GetAnnotationText("AcquisitionDevice");

                // extract the markers..
                EnumerateVideoClips();
                // The lists are rebuilt from the imported chart's annotations and bands.
                EnumerateQuestionMarkers();
                LegacyImport = true;
            }

            // Load from LTC file...
            Cursor.Current = Cursors.WaitCursor;
            // FirstLoad decides whether the saved cursor and view positions are restored, which
            // happens only when the .ltcX file is used.
            bool FirstLoad = true;

            // We're testing to see if a '.ltcx' bigger than allow file size is present.
            if (ReloadLTC == false)
            {
                // The X is appended to the .ltc path, giving ".ltcX"; ReloadLTC forces the plain
                // .ltc file to be used.
                if (File.Exists(LTCFile + "X"))
                {
                    // Load all information from the smaller ltcx file instead!
                    LTCFile += "X";
                    FirstLoad = false;
                }
            }
            // Load everything or just the chart points for the LTCX file...
            if (LegacyImport == false)
                LoadChartLTCFile(LTCFile, out ExamFileText, out PenConfigText, out ExamNumber, out ChartNumber, out SessionName, out Examiner, out Examinee, out SessionDate, out SessionTime, out ExamFile, out Device, out SettingsText);

            // In either case, recalculate any channels.
            ChartChanged = RecalculatePostTestChannels(Settings); // may have changed, return True if the chart has changed.  

            // verify that we have exam file text - that is LTC chart does not - so build it from the chart markers instead...
            if (!ExamFileText.Trim().Contains('~'))
                ExamFileText = BuildExamFromChart();

            // Annotation fonts
            AssignAnnotationFonts(Settings.CvoChartFontSize);

            // Recover the "hidden" settings...
            string S;

            // Missing settings come back as empty text and keep the defaults; values that are
            // present are parsed with the current culture.
            S = GetSettingsValue("ChartXMin", SettingsText);
            double ChartXMin = 0;
            if (S.Length > 0)
                ChartXMin = Convert.ToDouble(S);


            S = GetSettingsValue("ChartDataCursor", SettingsText);
            double v1 = 0.1;
            if (S.Length > 0)
                v1 = Convert.ToDouble(S);

            // Reset manual calipers...
            ResetManualCalipers();

            // setup the visible region of the delta X/Y lines
            SyncDeltaXShading();
            // The calipers are reset and synced before their saved values are read, so the reset
            // positions act as defaults for any missing key.
            SyncDeltaYShading();

            S = GetSettingsValue("CaliperXP1", SettingsText);
            double CXP1 = Chart.DataCursors[1].Pointer1.Position;
            if (S.Length > 0)
                CXP1 = Convert.ToDouble(S);

            S = GetSettingsValue("CaliperXP2", SettingsText);
            double CXP2 = Chart.DataCursors[1].Pointer2.Position;
            if (S.Length > 0)
                CXP2 = Convert.ToDouble(S);

            S = GetSettingsValue("CaliperYP1", SettingsText);
            double CYP1 = Chart.DataCursors[2].Pointer1.Position;
            if (S.Length > 0)
                CYP1 = Convert.ToDouble(S);

            S = GetSettingsValue("CaliperYP2", SettingsText);
            double CYP2 = Chart.DataCursors[2].Pointer2.Position;
            if (S.Length > 0)
                CYP2 = Convert.ToDouble(S);

            S = GetSettingsValue("ExcludeFromScoring", SettingsText);
            // Only "Y", in either case, excludes the chart from scoring.
            if (S.ToUpper() == "Y")
                ExcludeFromScoring = true;
            else
                ExcludeFromScoring = false;
            
            
            // as required set position and sync...
            if (FirstLoad == false) // we have chart visuals saved already in the .ltcx file
            {
                // The saved timing-cursor position and X minimum are restored together.
                Chart.DataCursors[0].Pointer1.Position = v1;
                SyncChartToTimeReference(ChartXMin);

                Chart.DataCursors[1].Pointer1.Position = CXP1;
                Chart.DataCursors[1].Pointer2.Position = CXP2;

                Chart.DataCursors[2].Pointer1.Position = CYP1;
                Chart.DataCursors[2].Pointer2.Position = CYP2;
            }
            else // first load so position the view to the start of the chart.
            {
                // A first load puts the timing cursor at 10% of the span and the view at time 0.
                Chart.DataCursors[0].Pointer1.Position = 0.1;
                SyncChartToTimeReference(0);
            }

            // Synced again because the pointer positions may have changed after the earlier sync.
            SyncDeltaXShading();
            SyncDeltaYShading();
        }

        /// <summary>
        /// Builds one exam record per text annotation named exactly "QuestionMarker". The name test
        /// is case-sensitive, unlike the limit-band scan. Each record ends with "~", which is the
        /// mark GlobalLoadSelectedChart checks for. With no such annotations the result is empty.
        /// </summary>
        public string BuildExamFromChart()
        {

            string e = "";
            foreach (PlotAnnotationBase a in Chart.Annotations)
            {
                if (a.GetType() == typeof(PlotAnnotationText))
                {
                    var t = a as PlotAnnotationText;
                    if (a.Name == "QuestionMarker")
                    {
                        // Fields: Key|Possible Cue|Possible Response|Default Btn|Respond During Cue|Max Time|BaseLine|Time
                        string s = t.Text;
                        // The time is the last space-separated token of the text, or the whole
                        // text if it has no space, and "X" or "XX" get "0". For example, "R1 45.2"
                        // gives "R1 45.2|Exam file not included.|none|NO|NO|0|0|45.2|~".
                        string v = "0";
                        if(!(s=="X" || s== "XX"))
                            v = s.Substring(s.LastIndexOf(' ')+1);
                        e += s + "|Exam file not included.|none|NO|NO|0|0|" + v + "|~";
                    }
                }
            }
            return e;
        }
    }
}
