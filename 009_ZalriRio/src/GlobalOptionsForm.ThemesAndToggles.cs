/*
 * Keeps two live preview charts in step with the options on this form: singleChartDialog1 shows
 * the on-screen style and singleChartDialog2 the print style. Each color choice is held only in
 * the BackColor of its swatch button. Theme buttons fill the swatches with preset colors, or with
 * saved Settings values on undo, and then call a DisplayExample method that copies every swatch,
 * grid-spacing radio and intensity slider into its chart. Single radio, checkbox and slider
 * handlers change one chart property directly. The print side also has a MonochromePrint flag that
 * blackens the band limits and is cleared by reloading the print example. Checking a "Show"
 * channel checkbox forces its "Collect" checkbox on, and a one-shot timer does the first load from
 * settings.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalriRio
{
    public partial class GlobalOptionsForm : Form
    {
        /// <summary>
        /// Standard screen theme: dark text and green grid on a white background. Setting the
        /// swatches alone does not change the preview; the closing call to
        /// DisplayExampleOfCurrentFormSettings is what pushes the colors into singleChartDialog1.
        /// </summary>
        private void btnStandardTheme_Click(object sender, System.EventArgs e)
        {
            btnChartBackgroundColor.BackColor = Color.White;
            btnXAxisLabelColor.BackColor = Color.Black;
            btnXAxisGridColor.BackColor = Color.Green;
            btnYAxisGridColor.BackColor = Color.Green;
            btnExamDetailsColor.BackColor = Color.Black;
            btnChartMarkerBackgroundColor.BackColor = Color.LightGray;
            btnQuestionMarkerTextColor.BackColor = Color.Black;
            btnAnnotationTextColor.BackColor = Color.Black;
            btnYESNOResponseLineColor.BackColor = Color.DarkRed;
            btnUserEventMarkerLineColor.BackColor = Color.Black;
            btnPlaybackDataCursorColor.BackColor = Color.Black;
            btnAnalysisDataCursorColor.BackColor = Color.Black;
            // Without this call the swatches would show the theme while the preview kept its old
            // colors until some other handler refreshed it.
            DisplayExampleOfCurrentFormSettings();
        }

        /// <summary>
        /// Midnight screen theme: a black background with white or light text, a light green grid
        /// and yellow exam details. The chart marker background (LightGray) and the YES/NO line
        /// (DarkRed) stay the same as in the standard theme.
        /// </summary>
        private void btnMidnightTheme_Click(object sender, System.EventArgs e)
        {
            btnChartBackgroundColor.BackColor = Color.Black;
            btnXAxisLabelColor.BackColor = Color.White;
            btnXAxisGridColor.BackColor = Color.LightGreen;
            btnYAxisGridColor.BackColor = Color.LightGreen;
            btnExamDetailsColor.BackColor = Color.Yellow;
            btnChartMarkerBackgroundColor.BackColor = Color.LightGray;
            btnQuestionMarkerTextColor.BackColor = Color.White;
            btnAnnotationTextColor.BackColor = Color.White;
            btnYESNOResponseLineColor.BackColor =  Color.DarkRed;
            btnUserEventMarkerLineColor.BackColor = Color.White;
            btnPlaybackDataCursorColor.BackColor = Color.White;
            btnAnalysisDataCursorColor.BackColor = Color.White;
            DisplayExampleOfCurrentFormSettings();
        }

        /// <summary>
        /// Undo drops any unsaved screen colors by reloading each swatch from its Cvo value in
        /// Settings, then refreshes the preview. It touches colors only; grid spacing, intensity
        /// and the checkboxes keep their current state.
        /// </summary>
        private void btnUndoTheme_Click(object sender, System.EventArgs e)
        {
            btnChartBackgroundColor.BackColor = Settings.CvoChartBackgroundColor;
            btnXAxisLabelColor.BackColor = Settings.CvoXAxisLabelColor;
            btnXAxisGridColor.BackColor = Settings.CvoXAxisGridColor;
            btnYAxisGridColor.BackColor = Settings.CvoYAxisGridColor;
            btnExamDetailsColor.BackColor = Settings.CvoExamDetailsColor;
            btnChartMarkerBackgroundColor.BackColor = Settings.CvoChartMarkerBackgroundColor;
            btnQuestionMarkerTextColor.BackColor = Settings.CvoQuestionMarkerTextColor;
            btnAnnotationTextColor.BackColor = Settings.CvoAnnotationTextColor;
            btnYESNOResponseLineColor.BackColor = Settings.CvoYESNOResponseLineColor;
            btnUserEventMarkerLineColor.BackColor = Settings.CvoUserEventMarkerLineColor;
            btnPlaybackDataCursorColor.BackColor = Settings.CvoPlaybackDataCursorColor;
            btnAnalysisDataCursorColor.BackColor = Settings.CvoAnalysisDataCursorColor;
            DisplayExampleOfCurrentFormSettings();
        }

        /// <summary>
        /// Copies the whole on-screen option state into singleChartDialog1: chart colors, then
        /// named limit and annotation colors, data cursor colors, grid spacing in both axes and
        /// band intensity. Each theme and undo handler calls it after filling the swatches, so it
        /// has to read every swatch and control again rather than rely on earlier state.
        /// </summary>
        public void DisplayExampleOfCurrentFormSettings()
        {
            // Application.DoEvents handles queued window messages, such as the repaint of swatches
            // just recolored, before the chart is restyled; other event handlers can also run at
            // this point.
            Application.DoEvents();
            singleChartDialog1.SetChartBackgroundColor(btnChartBackgroundColor.BackColor);
            singleChartDialog1.SetXAxisLabelColor(btnXAxisLabelColor.BackColor);
            singleChartDialog1.SetXGridColor(btnXAxisGridColor.BackColor);
            singleChartDialog1.SetYGridColor(btnYAxisGridColor.BackColor);
            singleChartDialog1.SetExamDetailsColor(btnExamDetailsColor.BackColor);
            // One swatch colors both the begin and end chart marker bands. The QuestionMarker band
            // is not recolored here; only its intensity is set at the end of the method.
            singleChartDialog1.SetPlotLimitBandXColorByName("BeginChartMarker", btnChartMarkerBackgroundColor.BackColor);
            singleChartDialog1.SetPlotLimitBandXColorByName("EndChartMarker", btnChartMarkerBackgroundColor.BackColor);
            // The question marker text swatch is shared by three labels: begin chart, end chart
            // and question markers.
            singleChartDialog1.SetTextAnnotationColorByName("BeginChartMarker", btnQuestionMarkerTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("EndChartMarker",   btnQuestionMarkerTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("QuestionMarker",   btnQuestionMarkerTextColor.BackColor);
            // Every other named annotation takes the one annotation text swatch. A new annotation
            // name has to be added both here and in DisplayExampleOfCurrentPrintSettings to follow
            // the theme on both previews.
            singleChartDialog1.SetTextAnnotationColorByName("YESMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("NOMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("KOhmsMeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("BPMeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("BPMMeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("TempMeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("O2MeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("VMRMeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("HRVMeterMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("GeneralAnnotation", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("AnnotationMarker", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("MMSMarker1", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("MMSMarker2", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("MMSMarker3", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("MMSMarker4", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("MMSMarker5", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("ExamineePhoto", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("ExamineeFingerprint", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("ExaminerFingerprint", btnAnnotationTextColor.BackColor);
            singleChartDialog1.SetTextAnnotationColorByName("AnnotationNote", btnAnnotationTextColor.BackColor);
            // Limit lines are colored separately from their labels: YES and NO lines share the
            // YES/NO swatch, and the AnnotationMarker line takes the user event swatch.
            singleChartDialog1.SetPlotLimitLineXColorByName("YESMarker", btnYESNOResponseLineColor.BackColor);
            singleChartDialog1.SetPlotLimitLineXColorByName("NOMarker", btnYESNOResponseLineColor.BackColor);
            singleChartDialog1.SetPlotLimitLineXColorByName("AnnotationMarker", btnUserEventMarkerLineColor.BackColor);
            // Cursor 0 takes the playback color, and cursors 1 and 2 both take the analysis color,
            // so the chart must hold at least three data cursors.
            singleChartDialog1.Chart.DataCursors[0].Color = btnPlaybackDataCursorColor.BackColor;
            singleChartDialog1.Chart.DataCursors[1].Color = btnAnalysisDataCursorColor.BackColor;
            singleChartDialog1.Chart.DataCursors[2].Color = btnAnalysisDataCursorColor.BackColor;

            // Spacing starts at -1.0, the value the Off radio handlers also set, and is replaced
            // only if Inch, Half or Quarter is checked. For example, with rbXAxisHalf checked
            // rSpace ends as 0.5, and with Off checked it stays -1.0.
            double rSpace = -1.0;
            if (rbXAxisInch.Checked) rSpace = 1.0;
            if (rbXAxisHalf.Checked) rSpace = 0.5;
            if (rbXAxisQuarter.Checked) rSpace = 0.25;
            singleChartDialog1.GridSpacingX = rSpace;

            // The Y axis is worked out the same way from its own radio group. rSpace is reset to
            // -1.0 first so the X result cannot carry over.
            rSpace = -1.0;
            if (rbYAxisInch.Checked) rSpace = 1.0;
            if (rbYAxisHalf.Checked) rSpace = 0.5;
            if (rbYAxisQuarter.Checked) rSpace = 0.25;
            singleChartDialog1.GridSpacingY = rSpace;

            // The slider value goes to all three bands, the question marker band included, which
            // uses the same intensity as the begin and end chart markers.
            singleChartDialog1.SetPlotLimitBandXIntensityByName("QuestionMarker", tbIntensity.Value);
            singleChartDialog1.SetPlotLimitBandXIntensityByName("BeginChartMarker", tbIntensity.Value);
            singleChartDialog1.SetPlotLimitBandXIntensityByName("EndChartMarker", tbIntensity.Value);
        }
        /// <summary>
        /// The print-side counterpart of DisplayExampleOfCurrentFormSettings. It reads the
        /// btnp/rbp/tbp controls into singleChartDialog2, runs a monochrome pass first and
        /// refreshes trace colors. Theme and undo handlers for print call it after setting swatches
        /// and the MonochromePrint flag.
        /// </summary>
        public void DisplayExampleOfCurrentPrintSettings()
        {
            Application.DoEvents();
            // In monochrome mode each limit whose exact type is PlotLimitBandX is painted black;
            // the exact type test does not match subclasses. The named calls below then recolor
            // only the begin and end bands, so the QuestionMarker band stays black. Turning
            // MonochromePrint off does not undo this here, so leaving monochrome means reloading
            // the print example first, as the standard and undo print handlers do.
            if (MonochromePrint == true)
            {
                foreach (Iocomp.Classes.PlotLimitBase Limit in singleChartDialog2.Chart.Limits)
                {
                    if (Limit.GetType() == typeof(Iocomp.Classes.PlotLimitBandX))
                    {
                        Limit.Color = Color.Black;
                    }
                }
            }

            // Trace colors are refreshed before the chart styling that follows.
            UpdateTraceColors();

            // From here the steps match the screen method one for one, using the print swatches
            // and singleChartDialog2.
            singleChartDialog2.SetChartBackgroundColor(btnpChartBackgroundColor.BackColor);
            singleChartDialog2.SetXAxisLabelColor(btnpXAxisLabelColor.BackColor);
            singleChartDialog2.SetXGridColor(btnpXAxisGridColor.BackColor);
            singleChartDialog2.SetYGridColor(btnpYAxisGridColor.BackColor);
            singleChartDialog2.SetExamDetailsColor(btnpExamDetailsColor.BackColor);
            singleChartDialog2.SetPlotLimitBandXColorByName("BeginChartMarker", btnpChartMarkerBackgroundColor.BackColor);
            singleChartDialog2.SetPlotLimitBandXColorByName("EndChartMarker", btnpChartMarkerBackgroundColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("BeginChartMarker", btnpQuestionMarkerTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("EndChartMarker",   btnpQuestionMarkerTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("QuestionMarker",   btnpQuestionMarkerTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("YESMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("NOMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("KOhmsMeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("BPMeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("BPMMeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("TempMeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("O2MeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("VMRMeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("HRVMeterMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("GeneralAnnotation", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("AnnotationMarker", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("MMSMarker1", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("MMSMarker2", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("MMSMarker3", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("MMSMarker4", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("MMSMarker5", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("ExamineePhoto", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("ExamineeFingerprint", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("ExaminerFingerprint", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetTextAnnotationColorByName("AnnotationNote", btnpAnnotationTextColor.BackColor);
            singleChartDialog2.SetPlotLimitLineXColorByName("YESMarker", btnpYESNOResponseLineColor.BackColor);
            singleChartDialog2.SetPlotLimitLineXColorByName("NOMarker", btnpYESNOResponseLineColor.BackColor);
            singleChartDialog2.SetPlotLimitLineXColorByName("AnnotationMarker", btnpUserEventMarkerLineColor.BackColor);
            // As on screen, cursor 0 takes the playback color and cursors 1 and 2 share the
            // analysis color.
            singleChartDialog2.Chart.DataCursors[0].Color = btnpPlaybackDataCursorColor.BackColor;
            singleChartDialog2.Chart.DataCursors[1].Color = btnpAnalysisDataCursorColor.BackColor;
            singleChartDialog2.Chart.DataCursors[2].Color = btnpAnalysisDataCursorColor.BackColor;

            // Same derivation as the screen grid: -1.0 unless the print Inch, Half or Quarter
            // radio is checked, for example 0.25 for rbpXAxisQuarter.
            double rSpace = -1.0;
            if (rbpXAxisInch.Checked) rSpace = 1.0;
            if (rbpXAxisHalf.Checked) rSpace = 0.5;
            if (rbpXAxisQuarter.Checked) rSpace = 0.25;
            singleChartDialog2.GridSpacingX = rSpace;

            rSpace = -1.0;
            if (rbpYAxisInch.Checked) rSpace = 1.0;
            if (rbpYAxisHalf.Checked) rSpace = 0.5;
            if (rbpYAxisQuarter.Checked) rSpace = 0.25;
            singleChartDialog2.GridSpacingY = rSpace;

            // The print intensity slider sets the same three bands on the print preview.
            singleChartDialog2.SetPlotLimitBandXIntensityByName("QuestionMarker", tbpIntensity.Value);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("BeginChartMarker", tbpIntensity.Value);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("EndChartMarker", tbpIntensity.Value);
        }

        /// <summary>
        /// The grid radio handlers set spacing on the screen preview without waiting for a full
        /// refresh. The values -1.0, 0.25, 0.5 and 1.0 match those that
        /// DisplayExampleOfCurrentFormSettings derives, so the two must be changed together.
        /// CheckedChanged is raised on uncheck as well as check, and these handlers write their
        /// value without testing Checked; a later full refresh recomputes spacing from whichever
        /// radio is checked.
        /// </summary>
        private void rbXAxisOff_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingX = -1.0;
        }

        private void rbXAxisQuarter_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingX = 0.25;
        }

        private void rbXAxisHalf_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingX = 0.5;
        }
        
        private void rbXAxisInch_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingX = 1.0;
        }

        /// <summary>
        /// The Y axis radios follow the same scheme on GridSpacingY.
        /// </summary>
        private void rbYAxisOff_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingY = -1.0;
        }

        private void rbYAxisQuarter_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingY = 0.25;
        }

        private void rbYAxisHalf_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingY = 0.5;
        }
        
        private void rbYAxisInch_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.GridSpacingY = 1.0;
        }

        /// <summary>
        /// Repeats the intensity step of DisplayExampleOfCurrentFormSettings, so moving the slider
        /// updates the three bands right away.
        /// </summary>
        private void OnIntensityChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.SetPlotLimitBandXIntensityByName("QuestionMarker", tbIntensity.Value);
            singleChartDialog1.SetPlotLimitBandXIntensityByName("BeginChartMarker", tbIntensity.Value);
            singleChartDialog1.SetPlotLimitBandXIntensityByName("EndChartMarker", tbIntensity.Value);
        }

        /// <summary>
        /// Solid grid lines are applied only through this handler; the DisplayExample methods do
        /// not set SolidGridLines, so a refresh leaves the current value in place.
        /// </summary>
        private void cbUseSolidGridLines_CheckedChanged(object sender, System.EventArgs e)
        {
            singleChartDialog1.SolidGridLines = cbUseSolidGridLines.Checked;
        }

        /// <summary>
        /// Each print swatch handler passes its own button to ChangeColor by ref. The chosen color
        /// lives in that button's BackColor until DisplayExampleOfCurrentPrintSettings reads it.
        /// </summary>
        private void btnpChartBackgroundColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpChartBackgroundColor);
        }

        private void btnpXAxisLabelColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpXAxisLabelColor);
        }

        private void btnpXAxisGridColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpXAxisGridColor);
        }

        private void btnpYAxisGridColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpYAxisGridColor);
        }

        private void btnpExamDetailsColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpExamDetailsColor);
        }

        private void btnpChartMarkerBackgroundColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpChartMarkerBackgroundColor);
        }

        private void btnpQuestionMarkerTextColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpQuestionMarkerTextColor);
        }

        private void btnpAnnotationTextColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpAnnotationTextColor);
        }
        
        private void btnpYESNOResponseLineColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpYESNOResponseLineColor);
        }
        
        private void btnpUserEventMarkerLineColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpUserEventMarkerLineColor);
        }
        
        private void btnpPlaybackDataCursorColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpPlaybackDataCursorColor);
        }
       
        private void btnpAnalysisDataCursorColor_Click(object sender, System.EventArgs e)
        {
            ChangeColor(ref btnpAnalysisDataCursorColor);
        }
        
        /// <summary>
        /// Undo for print. If monochrome is active, the flag is cleared and the print example
        /// reloaded first, because DisplayExampleOfCurrentPrintSettings never restores blackened
        /// bands. The flag is then set from the saved Settings.CpoChartPrintMonochrome, so a saved
        /// monochrome choice blackens the bands again during the refresh at the end.
        /// </summary>
        private void btnpUndoTheme_Click(object sender, EventArgs e)
        {
            if (MonochromePrint == true)
            {
                MonochromePrint = false;
                LoadChartPrintExample();
            }
            MonochromePrint = Settings.CpoChartPrintMonochrome;
            // Each print swatch is reloaded from its Cpo value in Settings before the preview is
            // refreshed.
            btnpChartBackgroundColor.BackColor = Settings.CpoChartBackgroundColor;
            btnpXAxisLabelColor.BackColor = Settings.CpoXAxisLabelColor;
            btnpXAxisGridColor.BackColor = Settings.CpoXAxisGridColor;
            btnpYAxisGridColor.BackColor = Settings.CpoYAxisGridColor;
            btnpExamDetailsColor.BackColor = Settings.CpoExamDetailsColor;
            btnpChartMarkerBackgroundColor.BackColor = Settings.CpoChartMarkerBackgroundColor;
            btnpQuestionMarkerTextColor.BackColor = Settings.CpoQuestionMarkerTextColor;
            btnpAnnotationTextColor.BackColor = Settings.CpoAnnotationTextColor;
            btnpYESNOResponseLineColor.BackColor = Settings.CpoYESNOResponseLineColor;
            btnpUserEventMarkerLineColor.BackColor = Settings.CpoUserEventMarkerLineColor;
            btnpPlaybackDataCursorColor.BackColor = Settings.CpoPlaybackDataCursorColor;
            btnpAnalysisDataCursorColor.BackColor = Settings.CpoAnalysisDataCursorColor;
            DisplayExampleOfCurrentPrintSettings();
        }

        /// <summary>
        /// Despite its name, this print theme is a black-on-white monochrome scheme, not the dark
        /// screen theme. MonochromePrint is set before the refresh so every band limit turns black,
        /// and white question marker text is then drawn against those black bands.
        /// </summary>
        private void btnpMidnightTheme_Click(object sender, EventArgs e)
        {
            MonochromePrint = true;
            btnpChartBackgroundColor.BackColor = Color.White;
            btnpXAxisLabelColor.BackColor = Color.Black;
            btnpXAxisGridColor.BackColor = Color.Black;
            btnpYAxisGridColor.BackColor = Color.Black;
            btnpExamDetailsColor.BackColor = Color.Black;
            btnpChartMarkerBackgroundColor.BackColor = Color.Black;
            btnpQuestionMarkerTextColor.BackColor = Color.White;
            btnpAnnotationTextColor.BackColor = Color.Black;
            btnpYESNOResponseLineColor.BackColor = Color.Black;
            btnpUserEventMarkerLineColor.BackColor = Color.Black;
            btnpPlaybackDataCursorColor.BackColor = Color.Black;
            btnpAnalysisDataCursorColor.BackColor = Color.Black;
            DisplayExampleOfCurrentPrintSettings();
        }

        /// <summary>
        /// Standard print theme. Monochrome is left first by clearing the flag and reloading the
        /// print example, so that the bands it blackened pick up colors again, and only then are
        /// the standard colors applied. The colors match the standard screen theme.
        /// </summary>
        private void btnpStandardTheme_Click(object sender, EventArgs e)
        {
            if (MonochromePrint == true)
            {
                MonochromePrint = false;
                LoadChartPrintExample();
            }

            btnpChartBackgroundColor.BackColor = Color.White;
            btnpXAxisLabelColor.BackColor = Color.Black;
            btnpXAxisGridColor.BackColor =  Color.Green;
            btnpYAxisGridColor.BackColor =  Color.Green;
            btnpExamDetailsColor.BackColor = Color.Black;
            btnpChartMarkerBackgroundColor.BackColor = Color.LightGray;
            btnpQuestionMarkerTextColor.BackColor = Color.Black;
            btnpAnnotationTextColor.BackColor = Color.Black;
            btnpYESNOResponseLineColor.BackColor =  Color.DarkRed;
            btnpUserEventMarkerLineColor.BackColor = Color.Black;
            btnpPlaybackDataCursorColor.BackColor = Color.Black;
            btnpAnalysisDataCursorColor.BackColor =  Color.Black;
            DisplayExampleOfCurrentPrintSettings();
        }

        /// <summary>
        /// Print counterpart of the solid grid line checkbox, applied only to singleChartDialog2.
        /// </summary>
        private void cbpUseSolidGridLines_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.SolidGridLines = cbpUseSolidGridLines.Checked;
        }

        /// <summary>
        /// Print counterpart of OnIntensityChanged, using tbpIntensity on the print preview.
        /// </summary>
        private void OnPrtIntensityChanged(object sender, EventArgs e)
        {
            singleChartDialog2.SetPlotLimitBandXIntensityByName("QuestionMarker", tbpIntensity.Value);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("BeginChartMarker", tbpIntensity.Value);
            singleChartDialog2.SetPlotLimitBandXIntensityByName("EndChartMarker", tbpIntensity.Value);
        }

        /// <summary>
        /// Print grid radios use the same spacing values as the screen radios, applied to
        /// singleChartDialog2.
        /// </summary>
        private void rbpXAxisOff_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingX = -1.0;
        }

        private void rbpXAxisQuarter_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingX = 0.25;
        }

        private void rbpXAxisHalf_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingX = 0.5;
        }

        private void rbpXAxisInch_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingX = 1.0;
        }

        private void rbpYAxisOff_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingY = -1.0;
        }

        private void rbpYAxisQuarter_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingY = 0.25;
        }

        private void rbpYAxisHalf_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingY = 0.5;
        }

        private void rbpYAxisInch_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog2.GridSpacingY = 1.0;
        }

        /// <summary>
        /// One checkbox controls both previews, since question label rotation is not split between
        /// screen and print.
        /// </summary>
        private void cbRotateQLabelsHorizontal_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog1.SetQuestionLabelRotation(cbRotateQLabelsHorizontal.Checked);
            singleChartDialog2.SetQuestionLabelRotation(cbRotateQLabelsHorizontal.Checked);
        }

        /// <summary>
        /// Whether session details come before the begin chart marker is likewise shared by both
        /// previews.
        /// </summary>
        private void cbSessionDetailsBeforeChart_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog1.SetSessionDetailsBeforeBeginChartMarker(cbSessionDetailsBeforeChart.Checked);
            singleChartDialog2.SetSessionDetailsBeforeBeginChartMarker(cbSessionDetailsBeforeChart.Checked);
        }


        /// <summary>
        /// Thick YES/NO marker lines are shared by both previews too.
        /// </summary>
        private void cbThickYESNOLines_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog1.SetYESNOMarkerLinesThick(cbThickYESNOLines.Checked);
            singleChartDialog2.SetYESNOMarkerLinesThick(cbThickYESNOLines.Checked);
        }

        /// <summary>
        /// Two checkboxes show the same EDA gain mirroring option and copy each other's state. The
        /// loop stops after one round trip, because setting Checked to the value it already has
        /// raises no CheckedChanged.
        /// </summary>
        private void cbEDAGainMirror2_CheckedChanged(object sender, EventArgs e)
        {
            cbEDAGainMirroring.Checked = cbEDAGainMirror2.Checked;
        }

        private void cbEDAGainMirroring_CheckedChanged(object sender, EventArgs e)
        {
            cbEDAGainMirror2.Checked = cbEDAGainMirroring.Checked;
        }

        /// <summary>
        /// A channel that is shown must also be collected, so checking Show turns Collect on.
        /// Unchecking Show leaves Collect as it was, and nothing here stops Collect being unchecked
        /// later. The handlers that follow apply the same rule to one channel each.
        /// </summary>
        private void cbShowEDA_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowEDA.Checked == true)
            {
                cbCollectEDA.Checked = true;
            }
        }

        private void cbShowRaw_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowRaw.Checked == true)
            {
                cbCollectRaw.Checked = true;
            }
        }

        private void cbShowBP_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowBP.Checked == true)
            {
                cbCollectBP.Checked = true;
            }
        }

        private void cbShowResp1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowResp1.Checked == true)
            {
                cbCollectResp1.Checked = true;
            }
        }
        
        private void cbShowResp2_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowResp2.Checked == true)
            {
                cbCollectResp2.Checked = true;
            }
        }

        private void cbShowEarRaw_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowEarRaw.Checked == true)
            {
                cbCollectEarRaw.Checked = true;
            }
        }

        private void cbShowPGauge_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowPGauge.Checked == true)
            {
                cbCollectPGauge.Checked = true;
            }
        }

        private void cbShowCM_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowCM.Checked == true)
            {
                cbCollectCM.Checked = true;
            }
        }

        private void cbShowTemp_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowTemp.Checked == true)
            {
                cbCollectTemp.Checked = true;
            }
        }

        private void cbShowAux1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowAux1.Checked == true)
            {
                cbCollectAux1.Checked = true;
            }
        }

        private void cbShowAux2_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowAux2.Checked == true)
            {
                cbCollectAux2.Checked = true;
            }
        }

        private void cbShowO2_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowO2.Checked == true)
            {
                cbCollectO2.Checked = true;
            }
        }

        private void cbShowMMS1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowMMS1.Checked == true)
            {
                cbCollectMMS1.Checked = true;
            }
        }

        private void cbShowMMS2_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowMMS2.Checked == true)
            {
                cbCollectMMS2.Checked = true;
            }
        }

        private void cbShowMMS3_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowMMS3.Checked == true)
            {
                cbCollectMMS3.Checked = true;
            }
        }

        private void cbShowMMS4_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowMMS4.Checked == true)
            {
                cbCollectMMS4.Checked = true;
            }
        }

        private void cbShowMMS5_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowMMS5.Checked == true)
            {
                cbCollectMMS5.Checked = true;
            }
        }

        /// <summary>
        /// The combined MMS display needs all five MMS channels, so it turns on Collect for each of
        /// them and for the combined channel.
        /// </summary>
        private void cbShowMMSCombined_CheckedChanged(object sender, EventArgs e)
        {
            if (cbShowMMSCombined.Checked == true)
            {
                cbCollectMMS1.Checked = true;
                cbCollectMMS2.Checked = true;
                cbCollectMMS3.Checked = true;
                cbCollectMMS4.Checked = true;
                cbCollectMMS5.Checked = true;
                cbCollectMMSCombined.Checked = true;
            }
        }

        /// <summary>
        /// Runs once, when the visibleOneShot timer first fires: the timer is disabled before any
        /// work is done so the handler cannot run again. Settings are copied into the form controls
        /// before both previews are drawn from those controls, so the order of these calls matters.
        /// UpdateTraceColors also runs inside the print refresh and runs again at the end.
        /// </summary>
        private void OnVisibleOneShot(object sender, EventArgs e)
        {
            visibleOneShot.Enabled = false;
            CopyInFromSettingsToFormVariables();
            DisplayExampleOfCurrentFormSettings();
            DisplayExampleOfCurrentPrintSettings();
            UpdateTraceColors();
        }

        private void rbSmallFont_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void rbMediumFont_CheckedChanged(object sender, EventArgs e)
        {
        }
       
        private void rbLargeFont_CheckedChanged(object sender, EventArgs e)
        {
        }
            
        /// <summary>
        /// Question label position is sent as a code to both previews: 2 for top, 1 for middle and
        /// 0 for bottom.
        /// </summary>
        private void rbQLabelTop_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog1.ApplyQuestionMarkerPositionOption(2);
            singleChartDialog2.ApplyQuestionMarkerPositionOption(2);
        }

        private void rbQLabelMiddle_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog1.ApplyQuestionMarkerPositionOption(1);
            singleChartDialog2.ApplyQuestionMarkerPositionOption(1);
        }

        private void rbQLabelBottom_CheckedChanged(object sender, EventArgs e)
        {
            singleChartDialog1.ApplyQuestionMarkerPositionOption(0);
            singleChartDialog2.ApplyQuestionMarkerPositionOption(0);
        }

        /// <summary>
        /// Each chart-type swatch passes its own button to ChangeColor by ref. These handlers do
        /// not refresh either preview.
        /// </summary>
        private void btnCBType0_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType0);
        }

        private void btnCBType1_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType1);
        }

        private void btnCBType2_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType2);
        }

        private void btnCBType3_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType3);
        }

        private void btnCBType4_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType4);
        }

        private void btnCBType5_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType5);
        }

        private void btnCBType6_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType6);
        }

        private void btnCBType7_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType7);
        }

        private void btnCBType8_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType8);
        }

        private void btnCBType9_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType9);
        }

        private void btnCBType10_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType10);
        }

        private void btnCBType11_Click(object sender, EventArgs e)
        {
            ChangeColor(ref btnCBType11);
        }
    }
}
