/*
 * Applies display and print colour schemes to the chart inside this control, and rebuilds the
 * derived post-test channels. Text annotations and X-axis limits are found by name, compared
 * without regard to case or surrounding spaces, and recoloured. ImplementVisualOptions (screen)
 * and ImplementPrintVisualOptions (print) call the same helpers with two different groups of
 * settings. Their order matters: whole-colour setters run before the intensity pass, and the
 * intensity pass keeps the red, green and blue values while replacing the alpha.
 * RecalculatePostTestChannels clears and regenerates four named channels, then refreshes the
 * response markers.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using UtilitiesLibrary;
using Common;

namespace ZalriRio
{
    public partial class SingleChartDialog : UserControl
    {
        #region MyCode


        /// <summary>
        /// Returns a new bitmap of exactly newWidth by newHeight, with the source stretched to fill
        /// it, so the aspect ratio is not kept. The output is 24 bits per pixel with no alpha
        /// channel, so any transparency in bmpIn is lost. The caller owns the returned bitmap.
        /// </summary>
        public Bitmap ResizeImage(Bitmap bmpIn, Int32 newWidth, Int32 newHeight)
        {
            // A 24bpp RGB format is used, so the new surface has no alpha channel.
            Bitmap bmpOut = new Bitmap(newWidth, newHeight, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            Graphics gfx = Graphics.FromImage(bmpOut);
            //force high resolution
            gfx.CompositingQuality = CompositingQuality.HighQuality;
            // High-quality compositing and smoothing affect how the scaled copy is blended and
            // drawn.
            gfx.SmoothingMode = SmoothingMode.HighQuality;
            //draw, scaling
            gfx.DrawImage(bmpIn, 0, 0, newWidth, newHeight);

            // Only bmpOut is returned; bmpIn is left unchanged.
            return bmpOut;

        }
        /// <summary>
        /// Sets the fore colour of every text annotation whose name matches Name. The match ignores
        /// case and leading or trailing spaces, so " examinee " matches "Examinee". Every matching
        /// annotation is recoloured, not just the first. If none match, nothing happens.
        /// </summary>
        public void SetTextAnnotationColorByName(String Name,Color color)
        {
            foreach (PlotAnnotationBase pa in Chart.Annotations)
            {              
                     
                // The exact-type test skips subclasses of PlotAnnotationText as well as other
                // annotation kinds that share the name.
                if (pa.Name.ToUpper().Trim() == Name.ToUpper().Trim() && pa.GetType() == typeof(PlotAnnotationText))
                {
                    
                    (pa as PlotAnnotationText).ForeColor = color;                      
                }
            }
        }
        /// <summary>
        /// Recolours every vertical limit line (PlotLimitLineX) whose name matches, using the same
        /// case-insensitive, trimmed comparison. Bands with the same name are not touched.
        /// </summary>
        public void SetPlotLimitLineXColorByName(String Name, Color color)
        {
            foreach (PlotLimitBase pl in Chart.Limits)
            {

                // GetType() equality accepts only PlotLimitLineX itself, so a band that shares the
                // name is not changed here.
                if (pl.Name.ToUpper().Trim() == Name.ToUpper().Trim() && pl.GetType() == typeof(PlotLimitLineX))
                {                
                    (pl as PlotLimitLineX).Color = color;
                }                
                

            }
        }
        /// <summary>
        /// Replaces the whole colour, alpha included, of every matching PlotLimitBandX. Any
        /// transparency set earlier is lost, so the intensity pass must run after this one.
        /// </summary>
        public void SetPlotLimitBandXColorByName(String Name, Color color)
        {
            foreach (PlotLimitBase pl in Chart.Limits)
            {

                // The same name and exact-type filter as the other setters, here limited to X
                // bands.
                if (pl.Name.ToUpper().Trim() == Name.ToUpper().Trim() && pl.GetType() == typeof(PlotLimitBandX))
                {
                    (pl as PlotLimitBandX).Color = color;
                }
                

            }
        }
        /// <summary>
        /// Keeps the band's red, green and blue values and replaces only its alpha with Intensity.
        /// For example, a band at (255, 200, 0, 0) with Intensity 64 becomes (64, 200, 0, 0). Every
        /// matching band is changed.
        /// </summary>
        public void SetPlotLimitBandXIntensityByName(String Name, Int32 Intensity)
        {
            // Indexes the list directly; the loop only changes properties of existing items and
            // does not add or remove any.
            for (Int32 i=0;i<Chart.Limits.Count;i++)
            {
                PlotLimitBase pl = Chart.Limits[i];
                // Matches on trimmed, upper-cased names and on the exact PlotLimitBandX type.
                if (pl.Name.ToUpper().Trim() == Name.ToUpper().Trim() && pl.GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX plb = pl as PlotLimitBandX;
                    Color c = plb.Color;
                    // The cast to Byte keeps the low 8 bits in an unchecked context. Values 0–255
                    // pass through unchanged; 300 would become 44.
                    Byte b = (Byte)Intensity;
                    Byte R = c.R;
                    Byte G = c.G;
                    Byte B = c.B;
                    // Color.FromArgb takes alpha first, so Intensity becomes the opacity and the
                    // colour itself stays the same.
                    plb.Color = Color.FromArgb(b, R, G, B);
                }


            }
        }
        /// <summary>
        /// Colours each band named QuestionMarker by looking at the text of any QuestionMarker text
        /// annotation whose X lies inside that band. The colour comes from
        /// Utilities.GetQuestionColorBandColor for that text. The band's existing alpha is kept, so
        /// only the hue changes.
        /// </summary>
        public void SetALLPlotLimitBandXColorByQuestionTypeLabel(SettingsData Settings)
        {
            for (Int32 i = 0; i < Chart.Limits.Count; i++)
            {
                PlotLimitBase pl = Chart.Limits[i];
                // Only bands named QuestionMarker are coloured by label. Begin and end chart
                // markers are set separately by the callers.
                if (pl.Name.ToUpper().Trim() == "QUESTIONMARKER" && pl.GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX plb = pl as PlotLimitBandX;
                    Color rc, c = plb.Color;

                    // The alpha is read once, before the inner loop, so the band keeps its
                    // original transparency even if several annotations match it.
                    Byte A = c.A;
                                       
                    // Every annotation is scanned for every band. If more than one label falls
                    // inside a band, the colour from the last matching annotation in the list is
                    // the one that remains.
                    for (Int32 j=0;j < Chart.Annotations.Count; j++)
                    {
                        PlotAnnotationBase pa = Chart.Annotations[j];
                        if (pa.Name.ToUpper().Trim() == "QUESTIONMARKER" && pa.GetType() == typeof(PlotAnnotationText))
                        {
                                PlotAnnotationText pat = pa as PlotAnnotationText;
                                // The containment test is inclusive at both ends. A label exactly
                                // at XStart or XStop still colours the band.
                                if (pat.X >= plb.XStart && pat.X <= plb.XStop)
                                {
                                    // The label text and the settings decide the colour; the
                                    // band's own name plays no part beyond the QuestionMarker
                                    // filter.
                                    rc = Utilities.GetQuestionColorBandColor(pat.Text, Settings);
                                    Byte R = rc.R;
                                    Byte G = rc.G;
                                    Byte B = rc.B;
                                    // The original alpha A is combined with the looked-up RGB
                                    // values.
                                    plb.Color = Color.FromArgb(A, R, G, B);
                                }
                            
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only the first X axis is recoloured; any further X axes keep their grid colour.
        /// </summary>
        public void SetXGridColor(Color color)
        {
            Chart.XAxes[0].GridLines.Color = color;


        }
        /// <summary>
        /// The Y grid lives on the axis named "YAxis Grid", not on the first Y axis, so this lookup
        /// depends on an axis with that name existing.
        /// </summary>
        public void SetYGridColor(Color color)
        {
            Chart.YAxes["YAxis Grid"].GridLines.Color = color;

        }
  
        
        /// <summary>
        /// Reports true when the major X grid lines are solid. The getter reads only that one
        /// style, while the setter sets all six major, mid and minor styles on both grid axes.
        /// </summary>
        public Boolean SolidGridLines
        {
            // Mid and minor styles, and the Y axis, are not checked. Their states are inferred
            // from the X major style alone.
            get { return (Chart.XAxes[0].GridLines.Major.Style == Iocomp.Types.PlotPenStyle.Solid); }

            // True gives solid lines everywhere; false gives dashed lines everywhere, so there is
            // no mixed state from this setter.
            set
            {

                // Each branch sets the same six pen styles: major, mid and minor on the first X
                // axis and on the "YAxis Grid" axis.
                if (value)
                {
                    Chart.XAxes[0].GridLines.Major.Style = Iocomp.Types.PlotPenStyle.Solid;
                    Chart.XAxes[0].GridLines.Mid.Style = Iocomp.Types.PlotPenStyle.Solid;
                    Chart.XAxes[0].GridLines.Minor.Style = Iocomp.Types.PlotPenStyle.Solid;
                    Chart.YAxes["YAxis Grid"].GridLines.Major.Style = Iocomp.Types.PlotPenStyle.Solid;
                    Chart.YAxes["YAxis Grid"].GridLines.Mid.Style = Iocomp.Types.PlotPenStyle.Solid;
                    Chart.YAxes["YAxis Grid"].GridLines.Minor.Style = Iocomp.Types.PlotPenStyle.Solid;

                }
                else
                {
                    // The false branch uses Dash, not dotted or hidden lines.
                    Chart.XAxes[0].GridLines.Major.Style = Iocomp.Types.PlotPenStyle.Dash;
                    Chart.XAxes[0].GridLines.Mid.Style = Iocomp.Types.PlotPenStyle.Dash;
                    Chart.XAxes[0].GridLines.Minor.Style = Iocomp.Types.PlotPenStyle.Dash;
                    Chart.YAxes["YAxis Grid"].GridLines.Major.Style = Iocomp.Types.PlotPenStyle.Dash;
                    Chart.YAxes["YAxis Grid"].GridLines.Mid.Style = Iocomp.Types.PlotPenStyle.Dash;
                    Chart.YAxes["YAxis Grid"].GridLines.Minor.Style = Iocomp.Types.PlotPenStyle.Dash;
                }
            }
        }
        /// <summary>
        /// Sets the chart control's BackColor.
        /// </summary>
        public void SetChartBackgroundColor(Color color)
        {
            Chart.BackColor = color;
        }
        /// <summary>
        /// Only the first X axis's colour is set.
        /// </summary>
        public void SetXAxisLabelColor(Color color)
        {
            // Only the first X axis is coloured, matching SetXGridColor.
            Chart.XAxes[0].Color = color;
        }
        /// <summary>
        /// Applies one colour to 16 header annotations: session, examinee, examiner, file, times,
        /// channel sensitivities and exam or chart numbers. Any name with no matching annotation is
        /// skipped silently.
        /// </summary>
        public void SetExamDetailsColor(Color color)
        {
            // Each call scans the whole annotation list, so this method makes 16 full passes.
            SetTextAnnotationColorByName("SessionName", color);
            SetTextAnnotationColorByName("Examinee", color);
            SetTextAnnotationColorByName("ExamFile", color);
            SetTextAnnotationColorByName("Examiner", color);
            SetTextAnnotationColorByName("SessionDate", color);
            SetTextAnnotationColorByName("SessionTime", color);
            SetTextAnnotationColorByName("SessionEndTime", color);
            SetTextAnnotationColorByName("RESP1Sensitivity", color);
            SetTextAnnotationColorByName("RESP2Sensitivity", color);
            SetTextAnnotationColorByName("EDASensitivity", color);
            SetTextAnnotationColorByName("BPSensitivity", color);
            SetTextAnnotationColorByName("PGaugeSensitivity", color);
            SetTextAnnotationColorByName("ExamNumber", color);
            SetTextAnnotationColorByName("ChartNumber", color);
            SetTextAnnotationColorByName("ExamDetails1", color);
            SetTextAnnotationColorByName("ExamDetails2", color);
        }

        /// <summary>
        /// Passes "End: " followed by the supplied time to SetAnnotationText for the SessionEndTime
        /// annotation.
        /// </summary>
        public void SetSessionEndTime(String sEndTime)
        {
            // The prefix is added here, so callers pass only the bare time text.
            SetAnnotationText("SessionEndTime", "End: " + sEndTime);
        }
        /// <summary>
        /// Applies the screen colour scheme (Cvo settings). Question bands are coloured from their
        /// labels first. Then the background, axis, grid and header colours are set, followed by
        /// band, text and line colours, the cursor colours, grid spacing and band intensity. The
        /// grid style and question-label position come last.
        /// </summary>
        public void ImplementVisualOptions(SettingsData Settings)
        {
            // This runs before the intensity pass at the end, so the band's label-based hue
            // survives and only its alpha is changed later.
            SetALLPlotLimitBandXColorByQuestionTypeLabel(Settings);
            // Background, X-axis label, grid and header colours follow; each one is independent of
            // the others.
            SetChartBackgroundColor(Settings.CvoChartBackgroundColor);
            SetXAxisLabelColor(Settings.CvoXAxisLabelColor);
            SetXGridColor(Settings.CvoXAxisGridColor);
            SetYGridColor(Settings.CvoYAxisGridColor);
            SetExamDetailsColor(Settings.CvoExamDetailsColor);

            //SetMarkerBackgroundColors;
            SetPlotLimitBandXColorByName("BeginChartMarker", Settings.CvoChartMarkerBackgroundColor);
            // These calls replace the begin and end marker band colours completely, alpha
            // included; opacity is restored by the intensity calls that follow.
            SetPlotLimitBandXColorByName("EndChartMarker", Settings.CvoChartMarkerBackgroundColor);
            //SetMarkerTextColors;
            SetTextAnnotationColorByName("BeginChartMarker", Settings.CvoQuestionMarkerTextColor);
            // Begin, end and question labels all share the question-marker text colour.
            SetTextAnnotationColorByName("EndChartMarker", Settings.CvoQuestionMarkerTextColor);
            // This colours the QuestionMarker text only; its band was already coloured by label
            // above.
            SetTextAnnotationColorByName("QuestionMarker", Settings.CvoQuestionMarkerTextColor);
            // The response and meter markers below all use the shared annotation text colour.
            SetTextAnnotationColorByName("YESMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("NOMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("SilentMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("AnswerMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("RepeatMarker", Settings.CvoAnnotationTextColor);
            // MovementArrow takes its own movement-arrow colour instead of the shared text colour.
            SetTextAnnotationColorByName("MovementArrow", Settings.CvoMovementArrowColor);
            SetTextAnnotationColorByName("KOhmsMeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("BPMeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("BPMMeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("TempMeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("O2MeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("VMRMeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("HRVMeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("RE1MeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("RE2MeterMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("RE1PointMarker", Settings.CvoAnnotationTextColor);
            // Point markers for RE1 and RE2 share the annotation text colour as well.
            SetTextAnnotationColorByName("RE2PointMarker", Settings.CvoAnnotationTextColor);

            // General annotations, notes, MMS markers and photo or fingerprint captions use the
            // annotation text colour.
            SetTextAnnotationColorByName("GeneralAnnotation", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("AnnotationMarker", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker1", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker2", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker3", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker4", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker5", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker6", Settings.CvoAnnotationTextColor);
            // Photo and fingerprint captions are also covered by the same text colour.
            SetTextAnnotationColorByName("ExamineePhoto", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("ExamineeFingerprint", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("ExaminerFingerprint", Settings.CvoAnnotationTextColor);
            SetTextAnnotationColorByName("AnnotationNote", Settings.CvoAnnotationTextColor);
            // These later calls run after the annotation-colour calls above, so MMSMarker1 to
            // MMSMarker6 end up red whatever the setting is.
            SetTextAnnotationColorByName("MMSMarker1", Color.Red);
            SetTextAnnotationColorByName("MMSMarker2", Color.Red);
            SetTextAnnotationColorByName("MMSMarker3", Color.Red);
            SetTextAnnotationColorByName("MMSMarker4", Color.Red);
            SetTextAnnotationColorByName("MMSMarker5", Color.Red);
            SetTextAnnotationColorByName("MMSMarker6", Color.Red);

            //SetMarkerLineColors;
            SetPlotLimitLineXColorByName("YESMarker", Settings.CvoYESNOResponseLineColor);
            // The response-type marker lines (yes, no, answer, silent, repeat) share one line
            // colour.
            SetPlotLimitLineXColorByName("NOMarker", Settings.CvoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("AnswerMarker", Settings.CvoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("SilentMarker", Settings.CvoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("RepeatMarker", Settings.CvoYESNOResponseLineColor);
            // Annotation and meter marker lines use the user-event line colour. The name lookup
            // ignores case, so "KOHMSMeterMarker" matches "KOhmsMeterMarker".
            SetPlotLimitLineXColorByName("AnnotationMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("KOHMSMeterMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("BPMeterMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("BPMMeterMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("TempMeterMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("O2MeterMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("VMRMeterMarker", Settings.CvoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("HRVMeterMarker", Settings.CvoUserEventMarkerLineColor);

            // Data cursor 0 gets the playback colour and cursors 1 and 2 get the analysis colour;
            // at least three cursors must exist.
            Chart.DataCursors[0].Color = Settings.CvoPlaybackDataCursorColor;
            Chart.DataCursors[1].Color = Settings.CvoAnalysisDataCursorColor;
            Chart.DataCursors[2].Color = Settings.CvoAnalysisDataCursorColor;

            // Grid spacing is applied through the GridSpacingX and GridSpacingY properties.
            GridSpacingX = Settings.CvoXGridSpacing;
            GridSpacingY = Settings.CvoYGridSpacing;
            // This comes after every whole-colour setter, so these three band kinds end with the
            // configured alpha and their earlier hues unchanged.
            SetPlotLimitBandXIntensityByName("QuestionMarker", Settings.CvoQuestionMarkerIntensity);
            SetPlotLimitBandXIntensityByName("BeginChartMarker", Settings.CvoQuestionMarkerIntensity);
            SetPlotLimitBandXIntensityByName("EndChartMarker", Settings.CvoQuestionMarkerIntensity);
            // Grid styles for both axes are set in a single assignment.
            SolidGridLines = Settings.CvoSolidGridLines;
            // The position index selects top, middle or bottom placement for question labels.
            ApplyQuestionMarkerPositionOption(Settings.CvoQuestionLabelPosition);

        }
        /// <summary>
        /// Moves every QuestionMarker text label to one of three vertical positions: 0 puts it at Y
        /// 5, 1 at Y 50 and 2 at Y 95. Any other value leaves the labels unchanged.
        /// </summary>
        public void ApplyQuestionMarkerPositionOption(Int32 VPosition)
        {
            // All annotations are checked, so every question label in the chart gets the same
            // position.
            for (Int32 j = 0; j < Chart.Annotations.Count; j++)
            {
                PlotAnnotationBase pa = Chart.Annotations[j];
                // Filters on the exact text-annotation type first, then on the trimmed,
                // upper-cased name.
                if ( pa.GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText pat = pa as PlotAnnotationText;
                    if (pat.Name.ToUpper().Trim() == "QUESTIONMARKER")
                    {
                        // Any non-zero rotation takes this branch, so the alignment of the text
                        // along its own axis also changes to suit the chosen end.
                        if (pat.Rotation != 0)//vertical case
                        {
                            switch (VPosition)
                            {
                                // Top pairs Y 5 with Far alignment.
                                case 0://top
                                    pat.Y = 5;
                                    pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Far;
                                    break;
                                // Middle pairs Y 50 with Center alignment.
                                case 1://middle
                                    pat.Y = 50;
                                    pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                                    break;
                                // Bottom pairs Y 95 with Near alignment.
                                case 2://bottom
                                    pat.Y = 95;
                                    pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Near;
                                    break;
                            }
                        }
                        else//horizontal case
                        {
                            // Unrotated labels always stay horizontally centred; only their Y
                            // changes.
                            switch (VPosition)
                            {
                                case 0://top
                                    pat.Y = 5;
                                    pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                                    break;
                                case 1://middle
                                    pat.Y = 50;
                                    pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                                    break;
                                case 2://bottom
                                    pat.Y = 95;
                                    pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                                    break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Applies the print scheme (Cpo settings) in the same order as the screen scheme, then
        /// hides all three data cursors. When Monochrome is true it then turns traces and every X
        /// band black. Screen settings are not restored here, so the chart keeps the print look
        /// until the screen scheme is applied again.
        /// </summary>
        public void ImplementPrintVisualOptions(SettingsData Settings, Boolean Monochrome)
        {
            
            // Label-based band colours are computed the same way as on screen, then adjusted by
            // the Cpo settings below.
            SetALLPlotLimitBandXColorByQuestionTypeLabel(Settings);
            SetChartBackgroundColor(Settings.CpoChartBackgroundColor);
            SetXAxisLabelColor(Settings.CpoXAxisLabelColor);
            SetXGridColor(Settings.CpoXAxisGridColor);
            SetYGridColor(Settings.CpoYAxisGridColor);
            // Header colour for print uses the Cpo exam details colour.
            SetExamDetailsColor(Settings.CpoExamDetailsColor);

            //SetMarkerBackgroundColors;
            SetPlotLimitBandXColorByName("BeginChartMarker", Settings.CpoChartMarkerBackgroundColor);
            // These replace the begin and end band colours in full; the intensity calls later set
            // their alpha again.
            SetPlotLimitBandXColorByName("EndChartMarker", Settings.CpoChartMarkerBackgroundColor);
            //SetMarkerTextColors;
            SetTextAnnotationColorByName("BeginChartMarker", Settings.CpoQuestionMarkerTextColor);
            // Begin, end and question labels share the print question-marker text colour.
            SetTextAnnotationColorByName("EndChartMarker", Settings.CpoQuestionMarkerTextColor);
            SetTextAnnotationColorByName("QuestionMarker", Settings.CpoQuestionMarkerTextColor);
            SetTextAnnotationColorByName("YESMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("NOMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("SilentMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("AnswerMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("RepeatMarker", Settings.CpoAnnotationTextColor);
            // This call targets annotations named MovementMarker.
            SetTextAnnotationColorByName("MovementMarker", Settings.CpoMovementArrowColor);
            SetTextAnnotationColorByName("KOhmsMeterMarker", Settings.CpoAnnotationTextColor);           
            SetTextAnnotationColorByName("BPMeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("BPMMeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("TempMeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("O2MeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("VMRMeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("HRVMeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("RE1MeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("RE2MeterMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("RE1PointMarker", Settings.CpoAnnotationTextColor);
            // RE1 and RE2 point markers use the shared print annotation text colour.
            SetTextAnnotationColorByName("RE2PointMarker", Settings.CpoAnnotationTextColor);

            // General annotations, notes, MMS markers and captions take the print annotation
            // colour.
            SetTextAnnotationColorByName("GeneralAnnotation", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("AnnotationMarker", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker1", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker2", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker3", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker4", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker5", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("MMSMarker6", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("ExamineePhoto", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("ExamineeFingerprint", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("ExaminerFingerprint", Settings.CpoAnnotationTextColor);
            SetTextAnnotationColorByName("AnnotationNote", Settings.CpoAnnotationTextColor);
            // As on screen, these later calls leave MMSMarker1 to MMSMarker6 red.
            SetTextAnnotationColorByName("MMSMarker1", Color.Red);
            SetTextAnnotationColorByName("MMSMarker2", Color.Red);
            SetTextAnnotationColorByName("MMSMarker3", Color.Red);
            SetTextAnnotationColorByName("MMSMarker4", Color.Red);
            SetTextAnnotationColorByName("MMSMarker5", Color.Red);
            SetTextAnnotationColorByName("MMSMarker6", Color.Red);

            //SetMarkerLineColors;
            SetPlotLimitLineXColorByName("YESMarker", Settings.CpoYESNOResponseLineColor);
            // Response and event marker lines use the print line colours.
            SetPlotLimitLineXColorByName("NOMarker", Settings.CpoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("AnswerMarker", Settings.CpoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("SilentMarker", Settings.CpoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("RepeatMarker", Settings.CpoYESNOResponseLineColor);
            SetPlotLimitLineXColorByName("AnnotationMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("KOHMSMeterMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("BPMeterMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("BPMMeterMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("TempMeterMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("O2MeterMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("VMRMeterMarker", Settings.CpoUserEventMarkerLineColor);
            SetPlotLimitLineXColorByName("HRVMeterMarker", Settings.CpoUserEventMarkerLineColor);

            // The cursors are hidden instead of recoloured, so they do not show in the printed
            // chart.
            Chart.DataCursors[0].Visible = false;
            Chart.DataCursors[1].Visible = false;
            Chart.DataCursors[2].Visible = false;

            // Grid spacing comes from the print settings.
            GridSpacingX = Settings.CpoXGridSpacing;
            GridSpacingY = Settings.CpoYGridSpacing;
            // This runs after all whole-colour setters, so the three band kinds end with the print
            // intensity as their alpha.
            SetPlotLimitBandXIntensityByName("QuestionMarker", Settings.CpoQuestionMarkerIntensity);
            SetPlotLimitBandXIntensityByName("BeginChartMarker", Settings.CpoQuestionMarkerIntensity);
            SetPlotLimitBandXIntensityByName("EndChartMarker", Settings.CpoQuestionMarkerIntensity);
            // Grid style comes from the print setting.
            SolidGridLines = Settings.CpoSolidGridLines;
            // The label position for print is read from CvoQuestionLabelPosition, the same setting
            // the screen scheme uses.
            ApplyQuestionMarkerPositionOption(Settings.CvoQuestionLabelPosition);

            // Monochrome runs last, so it overrides the label-based band hues and trace colours
            // set earlier.
            if(Monochrome)
            {
                // The same unchecked byte cast as in the intensity pass: 0–255 is kept as is,
                // larger values wrap.
                Byte bMarkerBkgdOpacity = (Byte)Settings.CpoQuestionMarkerIntensity;
                //turn everything black and set transparency
                for (Int32 i=0; i<Chart.Channels.Count;i++)
                {
                    // Both lists are read by the same index, and either entry may be null, so each
                    // is checked on its own before it is recoloured.
                    if (Chart.Channels.Trace[i]!=null)
                    Chart.Channels.Trace[i].Trace.Color = Color.Black;
                    // Trace and TraceXY are handled independently, so a channel can have both
                    // recoloured.
                    if (Chart.Channels.TraceXY[i]!=null)
                        Chart.Channels.TraceXY[i].Trace.Color = Color.Black;
                }
                // Every X band is blackened whatever its name, with the print intensity as alpha;
                // line limits and text are left as they were.
                foreach (PlotLimitBase pb in Chart.Limits)
                {
                    if(pb.GetType()==typeof(PlotLimitBandX))
                    {
                        // Color.FromArgb(alpha, baseColor) keeps black's RGB and applies the given
                        // opacity.
                        pb.Color = Color.FromArgb(bMarkerBkgdOpacity, Color.Black);
                    }
                }
               
                // Only these two blood pressure value labels are forced to black; other text keeps
                // its print colour.
                SetTextAnnotationColorByName("BPStartValue", Color.Black);
                SetTextAnnotationColorByName("BPEndValue", Color.Black);
            }
        }
        /// <summary>
        /// Replaces the text of the SessionName, Examinee and Examiner annotations with fixed
        /// masked strings. The old text is overwritten and this method keeps no copy of it.
        /// </summary>
        public void MaskSessionDetails()
        {
            foreach (PlotAnnotationBase pa in Chart.Annotations)
            {

                // Only exact PlotAnnotationText items are considered, and names are compared
                // trimmed and upper-cased.
                if (pa.GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText pat = pa as PlotAnnotationText;
                    if (pat.Name.ToUpper().Trim() == "SESSIONNAME")
                    {
                       
                            // The SessionName annotation is shown with a "Folder:" prefix.
                            pat.Text = "Folder: ***Masked***";

                    }
                    // The checks are separate ifs, not else-ifs, but a name can match only one of
                    // them.
                    if (pat.Name.ToUpper().Trim() == "EXAMINEE")
                    {
                        
                            pat.Text = "Examinee: ***Masked***";

                    }
                    if (pat.Name.ToUpper().Trim() == "EXAMINER")
                    {
                        
                            pat.Text = "Examiner: ***Masked***";

                    }
                }
            }
        }
        /// <summary>
        /// Regenerates the four post-test channels, lets pending UI messages run, syncs
        /// point-marker colours and then rebuilds the five-second response markers. The return
        /// value comes only from that last step; the results of the channel generators are ignored.
        /// </summary>
        public Boolean RecalculatePostTestChannels(SettingsData Settings)
        {
            // Each generator clears its channel even when its setting is off, so disabled channels
            // end up empty.
            this.GenerateHRVChannelData(Settings);
            this.GenerateVMRChannelData(Settings);
            this.GenerateRE1ChannelData(Settings);
            this.GenerateRE2ChannelData(Settings);
            // Application.DoEvents processes queued window messages here, between channel
            // generation and the marker work, so other event handlers can run at this point.
            Application.DoEvents();
            //regardless of the channel visibility, we are updating the color of the Responses, etc. 
     
            this.SyncPointMarkerColorsToTrace(Settings.CvoAnnotationTextColor);

            // Returns whatever GenerateFiveSecondResponseWindowMarkers reports.
            return GenerateFiveSecondResponseWindowMarkers(Settings);

        }

        
        /// <summary>
        /// Clears the PostTestHRV channel, then fills it only when CvCalculateHRV is set. Returns
        /// true when the calculation ran and false when it was skipped.
        /// </summary>
        public Boolean GenerateHRVChannelData(SettingsData Settings)
        {
            Boolean myBool = Settings.CvCalculateHRV;
            // The channel is cleared before the flag is checked, so stale data never outlives a
            // disabled setting.
            Chart.Channels["PostTestHRV"].Clear();

            if (myBool == false) return false;
            // Unlike the other three generators, this call does not pass Settings; the control
            // itself is the only input given.
            Measure.CalculatePostTestHRVChannel(this);
            return true;
        }
        /// <summary>
        /// Same clear-then-maybe-calculate pattern for PostTestVMR, controlled by CvCalculateVMR.
        /// </summary>
        public Boolean GenerateVMRChannelData(SettingsData Settings)
        {
            Boolean myBool = Settings.CvCalculateVMR;
            Chart.Channels["PostTestVMR"].Clear();
            // Returning false means the setting was off and the channel is left empty.
            if (myBool == false) return false;
            Measure.CalculatePostTestVMRChannel(this,Settings);
            return true;
        }
        /// <summary>
        /// Clears PostTestRE1 and recomputes it only when CvCalculateRE1 is true.
        /// </summary>
        public Boolean GenerateRE1ChannelData(SettingsData Settings)
        {
            Boolean myBool =Settings.CvCalculateRE1;
            Chart.Channels["PostTestRE1"].Clear();

            // A disabled RE1 setting leaves the cleared channel empty and returns false.
            if (myBool == false) return false;
            Measure.CalculatePostTestRE1Channel(this,Settings);
            return true;
        }
        /// <summary>
        /// Clears PostTestRE2 and recomputes it only when CvCalculateRE2 is true.
        /// </summary>
        public Boolean GenerateRE2ChannelData(SettingsData Settings)
        {
            Boolean myBool = Settings.CvCalculateRE2;
            Chart.Channels["PostTestRE2"].Clear();

            // A disabled RE2 setting leaves the cleared channel empty and returns false.
            if (myBool == false) return false;
            Measure.CalculatePostTestRE2Channel(this,Settings);
            return true;
        }
        #endregion MyCode
    }
}
