/*
 * Draws and manages annotations on the chart held in Chart: text labels, image markers, movement
 * arrows, begin and end chart bands, and response markers. Each one gets a Name that later methods
 * look up to change its visibility, move it or restyle it. The Draw and Mark methods build Iocomp
 * plot annotations on the "Time" X axis and a named Y axis. The Sync, Set and Get methods find
 * them again by walking Chart.Annotations or Chart.Limits and comparing names and exact runtime
 * types. MarkBeginChart lays out the session-details block by name, and
 * SetSessionDetailsBeforeBeginChartMarker depends on those names. The remaining methods turn the
 * annotation collection and exam text into space-separated hex lines, read them back, and also
 * accept the older plain-text forms.
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Classes;

namespace ZalriRio
{
    public partial class SingleChartDialog : UserControl
    {

        /// <summary>
        /// Adds a bold text label on the "MMS Combined" axis. Its name is built from MMSNumber, so
        /// SyncMMSLabelsToChannelVisible can later find every label of this kind through the shared
        /// "MMSMarker" prefix.
        /// </summary>
        public void DrawMMSLabel(int MMSNumber, string Text, Color Color, double Time, double YPos, StringAlignment StrAlign = StringAlignment.Center, float Size = 8, double Rotation = 0,  bool UserCanMove = false)
        {
            PlotAnnotationText annotation = new PlotAnnotationText();
            annotation.Text = Text;
            // MMSNumber 5 gives the name "MMSMarker5". Two labels with the same number share a
            // name, and both are still added.
            annotation.Name = "MMSMarker" + MMSNumber;
            annotation.XAxisName = "Time";
            annotation.YAxisName = "MMS Combined";
            annotation.X = Time + 0.00001;
            annotation.Y = YPos;
            annotation.FixedSize = true;
            annotation.Font = new Font("Arial", Size, FontStyle.Bold);
            annotation.Rotation = Rotation;
            annotation.Layer = 6;
            annotation.ForeColor = Color;
            annotation.TextLayout.AlignmentHorizontal.Style = StrAlign;
            // Visibility is copied from the channel only at creation. Later changes to the channel
            // need SyncMMSLabelsToChannelVisible to bring the labels in line.
            annotation.Visible = Chart.Channels["MMS Combined"].Visible;
            annotation.CanFocus = false;
            annotation.Enabled = true;
            annotation.UserCanMove = UserCanMove;
            Chart.Annotations.Add(annotation);
        }

        /// <summary>
        /// Places a text marker on the Y axis named by Channel. That same name is also used to look
        /// up the channel whose visibility the marker copies, so Channel must name both an axis and
        /// a channel.
        /// </summary>
        public void DrawPointMarker(string Text, Color Color, double Time, double YPos, bool InvertedScale, double PercentOffset = -3, StringAlignment StrAlign = StringAlignment.Center, string AnnotationName = "GeneralAnnotation", string Channel = "Base", float Size = 14, double Rotation = 0, bool UserCanMove = false)
        {
            PlotAnnotationText annotation = new PlotAnnotationText();
            annotation.Text = Text;
            annotation.ForeColor = Color;
            annotation.Name = AnnotationName;
            annotation.XAxisName = "Time";
            annotation.YAxisName = Channel;
            annotation.X = Time + 3;

            // With InvertedScale set, YPos is negated. For example, YPos 20 is stored as Y = -20,
            // and YPos 20 on a normal scale stays Y = 20.
            double FactorToCompensateForInversion = InvertedScale ? -1.0 : 1.0;

            annotation.Y = YPos * FactorToCompensateForInversion;
            annotation.FixedSize = true;
            annotation.Font = new Font("Arial", Size, FontStyle.Regular);
            annotation.Rotation = Rotation;
            annotation.Layer = 6;
            annotation.TextLayout.AlignmentHorizontal.Style = StrAlign;
            // Indexing Chart.Channels by Channel means the channel must already exist when the
            // marker is drawn.
            annotation.Visible = Chart.Channels[Channel].Visible;
            annotation.CanFocus = false;
            annotation.Enabled = true;
            annotation.UserCanMove = UserCanMove;
            Chart.Annotations.Add(annotation);
        }
        /// <summary>
        /// Reapplies the current visibility of the "MMS Combined" channel to the labels made by
        /// DrawMMSLabel. Names ending in "(Removed)" keep whatever visibility they already have.
        /// </summary>
        public void SyncMMSLabelsToChannelVisible()
        {
            bool Visible = Chart.Channels["MMS Combined"].Visible;
            foreach (PlotAnnotationBase annot in Chart.Annotations)
            {
                if (annot.Name.StartsWith("MMSMarker") && !annot.Name.EndsWith("(Removed)"))
                {
                    // The exact type comparison excludes image annotations and also any subclass
                    // of PlotAnnotationText.
                    if (annot.GetType() == typeof(PlotAnnotationText))
                    {
                        annot.Visible = Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Copies the visibility of the named channel onto every text annotation whose name starts
        /// with Annotation.
        /// </summary>
        public void SyncPointMarkerToChannelVisible(string Annotation, string Channel)
        {
            bool Visible = Chart.Channels[Channel].Visible;
            foreach (PlotAnnotationBase annot in Chart.Annotations)
            {
                // The match is by prefix, so passing "General" also matches "GeneralAnnotation".
                // Every marker drawn with the default DrawPointMarker name is switched together.
                if (annot.Name.StartsWith(Annotation))
                {
                    if (annot.GetType() == typeof(PlotAnnotationText))
                    {
                        annot.Visible = Visible;
                    }
                }
            }
        }
        /// <summary>
        /// Adds two annotations under the same name at the same point: a 32 by 32 image, and a
        /// hidden, disabled text annotation that carries Text. Because the name-based lookups in
        /// this class only accept PlotAnnotationText, they find the text companion rather than the
        /// image.
        /// </summary>
        public void DrawImage(AnnotationImage AnnoImage, string Text, double Time, double YPos, string AnnotationName = "ImageAnnotation", bool Visible = true, string YAxisName = "Base", bool _Enabled = false)
        {
            PlotAnnotationImage image = new PlotAnnotationImage();
            image.CanFocus = false;
            image.Enabled = _Enabled;
            image.FixedSize = true;
            image.UserCanMove = false;
            image.UserCanEdit = false;
            image.XAxisName = "Time";
            image.YAxisName = YAxisName;
            image.Width = 32;
            image.Height = 32;
            image.Visible = Visible;
            image.Name = AnnotationName;
            // The AnnotationImage enum value is used directly as the image index, so the enum's
            // numeric values must match the order of the chart's image list.
            image.ImageIndex = (int)AnnoImage;
            image.X = Time + 0.00001;
            image.Y = YPos;
            Chart.Annotations.Add(image);

            // This text copy stays invisible, and no method shown here changes that. It holds Text
            // next to the image under the same name.
            PlotAnnotationText annotation = new PlotAnnotationText();
            annotation.Text = Text;
            annotation.Name = AnnotationName;
            annotation.XAxisName = "Time";
            annotation.YAxisName = YAxisName;
            annotation.Enabled = false;
            annotation.X = Time + 0.00001;
            annotation.Y = YPos;
            annotation.FixedSize = true;
            annotation.Font = new Font("Arial", 12, FontStyle.Bold);
            annotation.Rotation = 0;
            annotation.Visible = false;
            annotation.Layer = 6;
            annotation.ForeColor = Color.Black;
            annotation.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
            annotation.CanFocus = false;
            annotation.Enabled = false;
            annotation.UserCanMove = false;
            Chart.Annotations.Add(annotation);

        }
        /// <summary>
        /// Adds a large arrow glyph plus a hidden text annotation named "MovementOffsetValue" that
        /// holds Delta. Both sit at the same point on layer 150, which places them above the
        /// layer-6 labels drawn by the other methods.
        /// </summary>
        public void DrawMovementArrow(bool UpArrow, Color Color, double Time, double YPos, string YAxisName, double Delta, StringAlignment StrAlign = StringAlignment.Center, string AnnotationName = "MovementArrow")
        {
            PlotAnnotationText annotation = new PlotAnnotationText();
            annotation.Name = AnnotationName;
            annotation.XAxisName = "Time";
            annotation.YAxisName = YAxisName;
            annotation.Enabled = false;
            annotation.X = Time + 0.00001;
            annotation.Y = YPos;
            annotation.FixedSize = true;
            annotation.Font = new Font("Arial", 24, FontStyle.Bold);
            // UpArrow true selects the up arrow glyph; false selects the down arrow.
            annotation.Text = UpArrow == true ? "↑" : "↓";
            annotation.Rotation = 0;
            annotation.Visible = true;
            annotation.Layer = 150;
            annotation.ForeColor = Color;
            annotation.TextLayout.AlignmentHorizontal.Style = StrAlign;
            annotation.TextLayout.AlignmentVertical.Style = StringAlignment.Center;
            // This assignment overrides the earlier Visible = true. The arrow is shown only if
            // this control is visible at the moment the arrow is drawn.
            annotation.Visible = this.Visible;
            annotation.CanFocus = false;
            annotation.Enabled = true;
            annotation.UserCanMove = false;
            Chart.Annotations.Add(annotation);

            // The variable is reused for a second annotation. Its name is fixed whatever
            // AnnotationName is, so every arrow's value annotation shares one name.
            annotation = new PlotAnnotationText();
            annotation.Name = "MovementOffsetValue";
            annotation.XAxisName = "Time";
            annotation.YAxisName = YAxisName;
            annotation.Enabled = false;
            annotation.X = Time + 0.00001;
            annotation.Y = YPos;
            annotation.FixedSize = true;
            annotation.Font = new Font("Arial", 12, FontStyle.Regular);
            // Delta is formatted with the current culture, so the decimal separator depends on the
            // machine's settings.
            annotation.Text = Delta.ToString();
            annotation.Rotation = 0;
            annotation.Visible = false;
            annotation.Layer = 150;
            annotation.ForeColor = Color;
            annotation.TextLayout.AlignmentHorizontal.Style = StrAlign;
            annotation.TextLayout.AlignmentVertical.Style = StringAlignment.Center;
            annotation.Visible = false;
            annotation.CanFocus = false;
            annotation.Enabled = false;
            annotation.UserCanMove = false;
            Chart.Annotations.Add(annotation);
        }
        /// <summary>
        /// Returns the ProductVersion of the main executable in the startup folder, or of the
        /// viewer executable if the main one is absent. Any failure while reading it gives an empty
        /// string.
        /// </summary>
        public String GetPolygraphProVersion()
        {
            String Version = "";
            try
            {
                FileVersionInfo vi;
                // Only the first file's existence is checked. If the fallback file is also
                // missing, GetVersionInfo throws, and the catch below turns that into "".
                if (System.IO.File.Exists(Application.StartupPath + "\\PolygraphPro.exe"))
                {
                    vi = FileVersionInfo.GetVersionInfo( Application.StartupPath + "\\PolygraphPro.exe");
                }
                else
                {
                    vi = FileVersionInfo.GetVersionInfo( Application.StartupPath + "\\ChartViewer.exe");
                }
                Version = vi.ProductVersion;
            }
            catch (Exception)
            {
                Version = "";
            }
            return Version;
        }
        /// <summary>
        /// Writes the header of a chart at Time. It adds the version and device labels, the "BEGIN
        /// CHART" band, and a column of session-detail texts. It then adds optional simulation,
        /// blood-pressure and temperature start labels. Each text's name is the key later used to
        /// move it.
        /// </summary>
        public void MarkBeginChart(double Time, string ChartNumber, string ExamNumber, string SessionName, string Examiner, string Examinee, string SessionDate, string SessionTime, string ExamFile, string R1Sensitivity, string R2Sensitivity, string EDASensitivity, string BPSensitivity, string PGaugeSensitivity, string BPStartValue, string TempStartValue, string Device, bool SimulationMode, Common.SettingsData Settings)
        {

            CreateSpacebarCursor();
            Color TextColor = Settings.CvoExamDetailsColor;
            Color BandColor = Settings.CvoQuestionMarkerTextColor;

            // The version label is named "SoftwareVersion", and its X position is what
            // SetSessionDetailsBeforeBeginChartMarker reads back as the anchor.
            String Version = GetPolygraphProVersion();
            this.DrawText(Version, TextColor, Time, 50, StringAlignment.Far, "SoftwareVersion", 12, 0, false, false, "Base");
            DrawText(Device, TextColor, Time, 50, StringAlignment.Far, "AcquisitionDevice", 12, 0, false, false, "Base");

            // The band covers Time to Time + 2.5. MarkEndChart mirrors this with a band that ends
            // at its own Time.
            VerticalBand(1, Settings.CvoChartFontSize, "BEGIN CHART " + ChartNumber, Settings.CvoChartMarkerBackgroundColor, BandColor, Time, Time + 2.5, "BeginChartMarker", false);

            double CvoDetailsLocation = Time + 5;
            double CvoChartNumberLocation = Time + 14;
            // With the setting on, the details block starts 30 before Time + 5. For example, Time
            // 100 puts the details at 75 instead of 105.
            if (Settings.CvoSessionDetailsBeforeBeginChart)
            {
                //set the session detail time to before this begin chart marker
                CvoDetailsLocation -= 30;
                CvoChartNumberLocation -= 30;

            }

            // The rows step down the Y axis by 4 from 98 to 38, with separator lines at 73 and 50.
            // SetSessionDetailsBeforeBeginChartMarker repeats these positions by name, so any
            // change here must be matched there.
            this.DrawText(MultiLang.ml.ml_string(228, "Folder: ") + SessionName, TextColor, CvoDetailsLocation, 98, StringAlignment.Far, "SessionName", 12, 0, true, false, "Base");
            this.DrawText(MultiLang.ml.ml_string(230, "Examinee: ") + Examinee, TextColor, CvoDetailsLocation, 94, StringAlignment.Far, "Examinee", 12, 0, true, false, "Base");
            this.DrawText(MultiLang.ml.ml_string(231, "Exam: ") +  ExamFile, TextColor, CvoDetailsLocation, 90, StringAlignment.Far, "ExamFile", 12, 0, true, false, "Base");
            this.DrawText(MultiLang.ml.ml_string(232, "Examiner: ") + Examiner, TextColor, CvoDetailsLocation, 86, StringAlignment.Far, "Examiner", 12, 0, true, false, "Base");
            this.DrawText(MultiLang.ml.ml_string(233, "Date: ") + SessionDate, TextColor, CvoDetailsLocation, 82, StringAlignment.Far, "SessionDate", 12, 0, true, false, "Base");
            this.DrawText(MultiLang.ml.ml_string(234, "Time: ") + SessionTime, TextColor, CvoDetailsLocation, 78, StringAlignment.Far, "SessionTime", 12, 0, true, false, "Base");
            this.DrawText("End: ", TextColor, CvoDetailsLocation, 74, StringAlignment.Far, "SessionEndTime", 12, 0, true, false, "Base");
            this.DrawText("___________________________________", TextColor, CvoDetailsLocation, 73, StringAlignment.Far, "SessionDetails1", 12, 0, true, false, "Base");        
            this.DrawText("Resp1 Sensitivity - " + R1Sensitivity, TextColor, CvoDetailsLocation, 70, StringAlignment.Far, "RESP1Sensitivity", 12, 0, true, false, "Base");
            this.DrawText("Resp2 Sensitivity - " + R2Sensitivity, TextColor, CvoDetailsLocation, 66, StringAlignment.Far, "RESP2Sensitivity", 12, 0, true, false, "Base");
            this.DrawText("EDA Sensitivity - " + EDASensitivity, TextColor, CvoDetailsLocation, 62, StringAlignment.Far, "EDASensitivity", 12, 0, true, false, "Base");
            this.DrawText("BP Sensitivity - " + BPSensitivity, TextColor, CvoDetailsLocation, 58, StringAlignment.Far, "BPSensitivity", 12, 0, true, false, "Base");
            this.DrawText("PGauge Sensitivity - " + PGaugeSensitivity, TextColor, CvoDetailsLocation, 54, StringAlignment.Far, "PGaugeSensitivity", 12, 0, true, false, "Base");
            this.DrawText("___________________________________", TextColor, CvoDetailsLocation, 50, StringAlignment.Far, "SessionDetails2", 12, 0, true, false, "Base");        

            this.DrawText(MultiLang.ml.ml_string(231, "Exam: ") + ExamNumber, TextColor, CvoDetailsLocation, 46, StringAlignment.Far, "ExamNumber", 12, 0, true, false, "Base");
            this.DrawText(MultiLang.ml.ml_string(235, "Chart: ") + ChartNumber, TextColor, CvoDetailsLocation, 42, StringAlignment.Far, "ChartNumber", 12, 0, true, false, "Base");
            this.DrawText("Device: " + Device, TextColor, CvoDetailsLocation, 38, StringAlignment.Far, "AcquisitionDeviceMarker", 12, 0, true, false, "Base");
            // The simulation notice is drawn at Time + 4, in red at alpha 96 so it appears faded.
            // It is not part of the block that gets shifted by the setting.
            if (SimulationMode)
            {
                Color SimulationTextColor = Color.FromArgb(96, Color.Red);
                this.DrawText("SIMULATION DATA", SimulationTextColor, Time + 4, 34, StringAlignment.Far, "SimulationData", 25, 0, true, false, "Base");
            }



            // Only a non-empty value is drawn. A null value is also unequal to string.Empty, so it
            // passes this check and is handed to DrawText.
            if (BPStartValue != string.Empty)
            {
                this.DrawText(BPStartValue, Color.Red, Time, 8, StringAlignment.Far, "BPStartValue", 12, 0, true, false, "Base");
            }
            if (TempStartValue != string.Empty)
            {
                this.DrawText(TempStartValue, Color.Blue, Time, 16, StringAlignment.Far, "TempStartValue", 12, 0, true, false, "Base");
            }

        }
        /// <summary>
        /// Moves the session-detail texts made by MarkBeginChart to a new X, found by name. The new
        /// X is 5 past the "SoftwareVersion" label, or -29 when ShiftLeft is set. If no
        /// "SoftwareVersion" text is found, the anchor is 0 and the block lands at 5.
        /// </summary>
        public void SetSessionDetailsBeforeBeginChartMarker(bool ShiftLeft)
        {
            //reset the session details to all be before the "begin chart 1 marker"
            double TimeLocation = GetTextAnnotationTime("SoftwareVersion");
            if (ShiftLeft)
            {
                TimeLocation = -34;
            }
            // Without ShiftLeft, a version label at 120 puts the block at 125. This matches the
            // unshifted Time + 5 layout in MarkBeginChart.
            double CvoDetailsLocation = TimeLocation + 5;
            SetTextAnnotationLocation(CvoDetailsLocation, 98, "SessionName");
            SetTextAnnotationLocation(CvoDetailsLocation, 94, "Examinee");
            SetTextAnnotationLocation(CvoDetailsLocation, 90, "ExamFile");
            SetTextAnnotationLocation(CvoDetailsLocation, 86, "Examiner");
            SetTextAnnotationLocation(CvoDetailsLocation, 82, "SessionDate");
            SetTextAnnotationLocation(CvoDetailsLocation, 78, "SessionTime");
            SetTextAnnotationLocation(CvoDetailsLocation, 74, "SessionEndTime");
            SetTextAnnotationLocation(CvoDetailsLocation, 73, "SessionDetails1");
            SetTextAnnotationLocation(CvoDetailsLocation, 70, "RESP1Sensitivity");
            SetTextAnnotationLocation(CvoDetailsLocation, 66, "RESP2Sensitivity");
            SetTextAnnotationLocation(CvoDetailsLocation, 62, "EDASensitivity");
            SetTextAnnotationLocation(CvoDetailsLocation, 58, "BPSensitivity");
            SetTextAnnotationLocation(CvoDetailsLocation, 54, "PGaugeSensitivity");
            SetTextAnnotationLocation(CvoDetailsLocation, 50, "SessionDetails2");
            SetTextAnnotationLocation(CvoDetailsLocation, 46, "ExamNumber");
            SetTextAnnotationLocation(CvoDetailsLocation, 42, "ChartNumber");
            // Here the device row is placed at 34, while MarkBeginChart drew it at 38.
            SetTextAnnotationLocation(CvoDetailsLocation, 34, "AcquisitionDeviceMarker");

        }
        /// <summary>
        /// Sets X and Y on every text annotation with exactly this name, so duplicates all move
        /// together. Names with no match are ignored without any error.
        /// </summary>
        public void SetTextAnnotationLocation(double Time,int Position, string AnnotationName)
        {
            foreach (PlotAnnotationBase annot in Chart.Annotations)
            {
                if (annot.Name == AnnotationName)
                {
                    // Only text annotations are moved. An image that shares the name, as DrawImage
                    // creates, stays where it is.
                    if (annot.GetType() == typeof(PlotAnnotationText))
                    {
                        (annot as PlotAnnotationText).X = Time;
                        (annot as PlotAnnotationText).Y = Position;
                    }
                }
            }
        }
        /// <summary>
        /// Returns the X of the first text annotation with this name.
        /// </summary>
        public double GetTextAnnotationTime(string AnnotationName)
        {
            foreach (PlotAnnotationBase annot in Chart.Annotations)
            {
                if (annot.Name == AnnotationName)
                {
                    if (annot.GetType() == typeof(PlotAnnotationText))
                    {
                        return (annot as PlotAnnotationText).X;
                    }
                }
            }
            // A missing annotation gives 0, which callers cannot tell apart from an annotation
            // that really sits at X = 0.
            return 0;
        }
        /// <summary>
        /// Draws the "END CHART" band from Time - 2.5 up to Time, then adds the end readings. The
        /// readings are aligned Near, whereas the start readings in MarkBeginChart are aligned Far.
        /// </summary>
        public void MarkEndChart(Common.SettingsData Settings,double Time,string ChartNumber, string BPEndValue, string TempEndValue, Color TextColor, Color BandColor)
        {

            VerticalBand(1, Settings.CvoChartFontSize, "END CHART " + ChartNumber, BandColor, TextColor, Time - 2.5, Time, "EndChartMarker", false);
            // The same empty-string rule as the start values applies here: only string.Empty is
            // skipped.
            if (BPEndValue != string.Empty)
            {
                this.DrawText(BPEndValue, Color.Red, Time, 8, StringAlignment.Near, "BPEndValue", 12, 0, true, false, "Base");
            }
            if (TempEndValue != string.Empty)
            {
                this.DrawText(TempEndValue, Color.Blue, Time, 16, StringAlignment.Near, "TempEndValue", 12, 0, true, false, "Base");
            }
        }
        /// <summary>
        /// Chooses whether MarkYes and MarkNo label their lines "+" and "-" or "YES" and "NO". The
        /// marker names stay "YESMarker" and "NOMarker" either way, so SetYESNOMarkerLinesThick
        /// finds them under both settings.
        /// </summary>
        public Boolean UsePlusMinusForYESNO { get; set; }
        /// <summary>
        /// Draws a vertical line at Time labelled for a YES response, using the chart font size
        /// from GlobalSettings.
        /// </summary>
        public void MarkYes(Common.SettingsData GlobalSettings, double Time, Color TextColor, Color LineColor, AnnotationPosition Position = AnnotationPosition.Bottom,
            Boolean ThickLine = false)
        {
            //this lets us mark plus/minus in the chart text for YES responses
            //but also lets us automatically convert historical charts without needing to reextract
            if (UsePlusMinusForYESNO)
            {
                VerticalLine(GlobalSettings.CvoChartFontSize, "+", Time, TextColor, LineColor, Position, "YESMarker", true, ThickLine);
            }
            else
            {
                VerticalLine(GlobalSettings.CvoChartFontSize, "YES", Time, TextColor, LineColor, Position, "YESMarker", true, ThickLine);
            }
           
        }
        /// <summary>
        /// Draws the NO counterpart of MarkYes, with the same label choice and the same line
        /// options.
        /// </summary>
        public void MarkNo(Common.SettingsData GlobalSettings, double Time, Color TextColor, Color LineColor, AnnotationPosition Position = AnnotationPosition.Bottom,
            Boolean ThickLine = false)
        {
            //this lets us mark plus/minus in the chart text for NO responses
            //but also lets us automatically convert historical charts without needing to reextract
            if (UsePlusMinusForYESNO)
            {
                VerticalLine(GlobalSettings.CvoChartFontSize, "-", Time, TextColor, LineColor, Position, "NOMarker", true, ThickLine);
            }
            else
            {
                VerticalLine(GlobalSettings.CvoChartFontSize, "NO", Time, TextColor, LineColor, Position, "NOMarker", true, ThickLine);
            }
        }
        public void MarkNone(double Time, Color TextColor, Color LineColor, AnnotationPosition Position = AnnotationPosition.Bottom,
            Boolean ThickLine = false)
        {
        }
        /// <summary>
        /// Draws a vertical line labelled "Silent" under the name "SilentMarker", using the chart
        /// font size from GlobalSettings.
        /// </summary>
        public void MarkSilent(Common.SettingsData GlobalSettings, double Time, Color TextColor, Color LineColor, AnnotationPosition Position = AnnotationPosition.Bottom,
            Boolean ThickLine = false)
        {
            VerticalLine(GlobalSettings.CvoChartFontSize, "Silent", Time, TextColor, LineColor, Position, "SilentMarker", true, ThickLine);
        }
        /// <summary>
        /// Draws a vertical line labelled "Answer" under the name "AnswerMarker", using the chart
        /// font size from GlobalSettings.
        /// </summary>
        public void MarkAnswer(Common.SettingsData GlobalSettings, double Time, Color TextColor, Color LineColor, AnnotationPosition Position = AnnotationPosition.Bottom,
            Boolean ThickLine = false)
        {
            VerticalLine(GlobalSettings.CvoChartFontSize, "Answer", Time, TextColor, LineColor, Position, "AnswerMarker", true, ThickLine);
        }
        /// <summary>
        /// Draws a vertical line labelled "Repeat" under the name "RepeatMarker", using the chart
        /// font size from GlobalSettings.
        /// </summary>
        public void MarkRepeat(Common.SettingsData GlobalSettings, double Time, Color TextColor, Color LineColor, AnnotationPosition Position = AnnotationPosition.Bottom,
            Boolean ThickLine = false)
        {
            VerticalLine(GlobalSettings.CvoChartFontSize, "Repeat", Time, TextColor, LineColor, Position, "RepeatMarker", true, ThickLine);
        }
        /// <summary>
        /// Sets the thickness of every response marker line to 3 when Thick is true and to 1
        /// otherwise. It works from Chart.Limits, found by the five names passed to VerticalLine by
        /// the Mark methods above.
        /// </summary>
        public void SetYESNOMarkerLinesThick(Boolean Thick)
        {
            foreach (PlotLimitBase crsr in Chart.Limits)
            {
                // This name list must be kept in step with the names used by MarkYes, MarkNo,
                // MarkSilent, MarkAnswer and MarkRepeat. A marker with any other name is left
                // unchanged.
                if(crsr.Name == "NOMarker" || crsr.Name == "YESMarker" || crsr.Name == "SilentMarker" || crsr.Name == "AnswerMarker" || crsr.Name == "RepeatMarker")
                {
                    // Only exact PlotLimitLineX limits are changed. A limit of another type with a
                    // matching name is skipped.
                    if (crsr.GetType() == typeof(PlotLimitLineX))
                    {
                        PlotLimitLineX limit = crsr as PlotLimitLineX;
                        if(Thick)
                            limit.Line.Thickness = 3;
                        else
                            limit.Line.Thickness = 1;
                    }
                }
            }
        }
        /// <summary>
        /// Saves the annotation collection's properties to a memory buffer, then writes each byte
        /// to sw as two uppercase hex digits followed by a space. ReadAnnotationsAsHex reverses
        /// this.
        /// </summary>
        public void WriteAnnotationsAsHex(StreamWriter sw)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw2 = new StreamWriter(ms);
            Chart.Annotations.SavePropertiesToStream(sw2);
            sw2.Flush();
            int Column = 0;

            // The buffer must be rewound after writing, or ReadByte would start at the end of the
            // stream.
            ms.Seek(0, SeekOrigin.Begin);
            for (int i = 0; i < ms.Length; i++)
            {
                // Column is incremented before the check, so the first line holds 63 bytes and
                // every later line holds 64. For example, 130 bytes give lines of 63, 64 and 3
                // bytes.
                Column++;
                if (Column > 0 && Column%64==0)
                    sw.WriteLine();
                // Every byte, including the last on a line, is followed by a space. Readers must
                // trim lines before splitting.
                sw.Write(ms.ReadByte().ToString("X2") + " ");
            }
            sw.WriteLine();
            sw.Flush();

        }
        /// <summary>
        /// Saves the chart data to a memory buffer, decodes it as ASCII, and writes the resulting
        /// characters to sw.
        /// </summary>
        public void WriteChartDataAsUnicode(StreamWriter sw)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter tsw = new StreamWriter(ms,Encoding.ASCII);
            // The out parameter replaces tsw with the writer the chart returns, and that is the
            // writer flushed next.
            Chart.SaveDataToStream(ms, out tsw);
            tsw.Flush();
            Byte[] ByteArray = ms.ToArray();
            // Converting from ASCII turns any byte above 0x7F into '?', so only 7-bit text passes
            // through unchanged.
            byte[] uniBytes = Encoding.Convert(Encoding.ASCII,Encoding.Unicode,ByteArray);
            sw.Write(Encoding.Unicode.GetChars(uniBytes));
            sw.Flush();
        }
        /// <summary>
        /// Returns a new stream holding the whole of ms decoded and re-encoded as ASCII. Bytes
        /// above 0x7F become '?'.
        /// </summary>
        public MemoryStream ConvertStreamToASCII(MemoryStream ms)
        {
            MemoryStream AsciiStream = new MemoryStream();
            StreamWriter AsciiStreamWriter = new StreamWriter(AsciiStream, Encoding.ASCII);
            // ToArray copies the full buffer whatever ms.Position is, so the caller does not need
            // to rewind ms first.
            byte[] bArray = ms.ToArray();
            char[] charArray = Encoding.ASCII.GetChars(bArray);
            AsciiStreamWriter.Write(charArray);
            AsciiStreamWriter.Flush();
            // The result is rewound so the caller can read it from the start.
            AsciiStream.Position = 0;
            return AsciiStream;
        }

        /// <summary>
        /// Loads annotations from ms. It accepts either the older property-text form, which is
        /// loaded directly, or the hex form written by WriteAnnotationsAsHex. An empty or blank
        /// first line leaves the collection unchanged.
        /// </summary>
        public void ReadAnnotationsAsHex(MemoryStream ms)
        {
            ms.Seek(0, SeekOrigin.Begin);
            StreamReader sr = new StreamReader(ms);
            String Datain = sr.ReadLine();
            if(Datain==null || Datain.Trim().Length == 0)
            {
                return;
            }
            // Hex lines contain only hex digits and spaces, so an '=' on the first line marks the
            // property-text form.
            if(Datain.Contains('='))
            {
                //old annotation data
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);
                Chart.Annotations.LoadPropertiesFromStream(sr);
            }
            else
            {
                //Annotation data is HEX
                MemoryStream ms2 = new MemoryStream();

                // The reader used for the first line has already buffered part of ms, so the
                // stream is rewound and a new reader is made.
                ms2.Seek(0, SeekOrigin.Begin);
                ms.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms);

                while (!sr.EndOfStream)
                {
                    // Trimming removes the trailing space after each line's last byte. Without it,
                    // Split would yield an empty token that Convert.ToByte cannot parse.
                    Datain = sr.ReadLine().Trim();
                    if(Datain != null && Datain.Trim().Length > 0)
                    {
                        string[] s = Datain.Split(' ');
                        foreach (String Hex in s)
                        {
                            // A token that is not valid hex, or is longer than two digits, throws
                            // here, and nothing is loaded.
                            byte bb = Convert.ToByte(Hex, 16);
                            ms2.WriteByte(bb);
                        }
                    }
                }
                sr.Close();
                //now write to annotation collection
                ms2.Seek(0, SeekOrigin.Begin);
                sr = new StreamReader(ms2);
                String X = sr.ReadToEnd();
                // Before the decoded text is loaded, every "; " is replaced with ", ".
                X = X.Replace("; ", ", ");
                sr = new StreamReader(new MemoryStream(System.Text.Encoding.ASCII.GetBytes(X)));
                Chart.Annotations.LoadPropertiesFromStream(sr);
            }
        }
        /// <summary>
        /// Encodes the exam text as hex in the same 63-then-64 byte line layout as
        /// WriteAnnotationsAsHex. The text is written as UTF-16 with an FF FE byte-order mark,
        /// which ReadExamTextAsHex expects.
        /// </summary>
        public string WriteExamTextAsHex(String StrIn)
        {
            MemoryStream ms = new MemoryStream();
            StreamWriter sw = new StreamWriter(ms, Encoding.Unicode);
            sw.Write(StrIn);
            sw.Flush();

            StringBuilder sb = new StringBuilder();
            int Column = 0;
            ms.Seek(0, SeekOrigin.Begin);
            for (int i = 0; i < ms.Length; i++)
            {
                // The line layout is the same as in WriteAnnotationsAsHex. For example, the text
                // "A" becomes the single line "FF FE 41 00 ".
                Column++;
                if (Column > 0 && Column % 64 == 0)
                    sb.AppendLine();
                sb.Append(ms.ReadByte().ToString("X2") + " ");
            }
            sb.AppendLine();
            return sb.ToString();
        }
        /// <summary>
        /// Turns the hex produced by WriteExamTextAsHex back into text. Input containing '|' is
        /// returned unchanged as plain text. Hex that does not begin with the FF FE mark gives an
        /// empty string. HexIn must not be null.
        /// </summary>
        public string ReadExamTextAsHex(String HexIn)
        {
            if(HexIn.Contains("|"))
            {
                //it is not hex!
                //return what is there
                return HexIn;
            }
            // Every byte carries a trailing space, so lines joined by removing "\n" still keep
            // their tokens apart. Splitting on "\r" then separates lines ended by "\r\n".
            HexIn = HexIn.Replace("\n", "");
            String[] sIn = HexIn.Split('\r');


            MemoryStream ms = new MemoryStream();
            Byte[] barray = new byte[1];
            Boolean UseUnicode = false;
            Boolean FirstLine = false;
            foreach (String Line in sIn)
            {
                String S = Line.Trim();
                if(S.Length == 0)
                    continue;
                if(FirstLine == false)
                {
                    FirstLine = true;
                    // Only the first non-blank line decides the encoding. An empty original text
                    // is written as "FF FE ", which trims to "FF FE", fails this test, and so
                    // reads back as "", the same as the original.
                    UseUnicode = S.IndexOf("FF FE ") == 0;
                }


                // Each line has already been trimmed, so single spaces separate the tokens. A
                // doubled space would produce an empty token and throw in Convert.ToByte.
                String[] sHex = S.Split(' ');
                foreach (String Hex in sHex)
                {
                    barray[0] = Convert.ToByte(Hex, 16);
                    ms.Write(barray, 0, 1);
                }
            }

            ms.Seek(0, SeekOrigin.Begin);
            StreamReader sr;
            if (UseUnicode)
            {
                // The reader detects the FF FE mark, decodes the rest as UTF-16 little-endian, and
                // does not include the mark in the returned text.
                sr = new StreamReader(ms);
                return sr.ReadToEnd();
            }
            // Hex without the byte-order mark is still parsed into ms, but its contents are
            // discarded and an empty string is returned.
            return "";
        }

    }
}
