/*
 * A WinForms user control that wraps an Iocomp Plot, keeps its X axis named "Time" labelled in
 * hours, minutes and seconds, and adds vertical lines, bands, caliper bands, a spacebar band and
 * text labels to it. The constructor hooks chart, cursor and note-editor events to handlers that
 * mostly re-raise them as this control's own public events, so the host form only listens here.
 * Data cursor 0 is the main cursor, cursor 1 measures delta-X and cursor 2 measures delta-Y.
 * Drawing methods add items to Chart.Limits or Chart.Annotations under a name, and later lookups
 * find them by exact type and that name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;

namespace ZalriRio
{
    public partial class SingleChartDialog : UserControl
    {
        /// <summary>
        /// These hide the inherited Control focus events of the same name; here they are raised
        /// when the embedded NoteEditor gains or loses focus, with this control as sender.
        /// </summary>
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler TimeScaleChanged;
        public event EventHandler DeltaXPointersChanged;
        public event EventHandler SaveNoteText;
        public event EventHandler DeleteNoteText;
        /// <summary>
        /// Forwarded with the clicked annotation as sender, so subscribers can read its Name and
        /// Text.
        /// </summary>
        public event AnnotationClickDelegate AnnotationDoubleClick;
        public event EventHandler ChartDoubleClick;

        /// <summary>
        /// Created hidden in the constructor and left public so the host can place and show it; its
        /// save, delete and focus events are re-raised by this control.
        /// </summary>
        public NoteEditor NoteEditor;

        private bool SaveChartProtect = false;
        /// <summary>
        /// The getter returns the chart's effective rate, which can be lower than the last value
        /// assigned because the setter caps it.
        /// </summary>
        public double UpdateFrameRate
        {
            get 
            { 
                return Chart.UpdateFrameRate; 
            }
            set
            {
                // The requested value is stored before any capping.
                lastUpdateFrameRate = value;
                double SweepTimeSeconds = Chart.XAxes["Time"].Span;
                double PlotWidth = Chart.Width;
                // A zero width, such as before layout, or a zero span would divide by zero below,
                // so the request then passes through unchanged.
                if (PlotWidth > 0 && SweepTimeSeconds > 0)
                {
                    // Seconds of time per pixel of chart width, inverted on the next line into
                    // pixels per second.
                    double mSums = SweepTimeSeconds / PlotWidth;
                    double dSampleInterval = 1.0 / mSums;

                    // Example: a 60 second span on a 600 pixel chart gives 0.1 s per pixel, 10
                    // pixels per second, and 10 / 1.75 = 5.71; a requested 50 is then capped to
                    // 5.71, while a requested 4 is kept.
                    dSampleInterval = Math.Round(dSampleInterval) / 1.75;
                    if (dSampleInterval < value)
                    {
                        Chart.UpdateFrameRate = dSampleInterval;
                    }
                    else
                    {
                        Chart.UpdateFrameRate = value;
                    }
                    
                }
                else
                {
                    Chart.UpdateFrameRate = value;
                }
                // Assigning the stored spacings back through their properties runs their setters
                // again after the frame rate changes.
                GridSpacingX = _GridSpacingX;
                GridSpacingY = _GridSpacingY;
            }
        }

        private System.IO.StreamReader txtStreamToPrint;
        private Font txtPrintFont;
        private System.Drawing.Printing.PrintDocument txtPrintDocument;
        /// <summary>
        /// Public lists the host fills; nothing in these methods reads them.
        /// </summary>
        public List<VideoItem> VideoClips = new List<VideoItem>();
        public List<MarkerItem> MarkerItems = new List<MarkerItem>();
        private int CutSheetCount = 0;
        private System.Drawing.Printing.PrintDocument chartPrintDocument;
        /// <summary>
        /// Holds the last requested rate, not the capped rate the chart uses.
        /// </summary>
        private double lastUpdateFrameRate = 50;
        private double LastPatX = -1;
        /// <summary>
        /// Backing value for GridSpacingX, reassigned through the property by the UpdateFrameRate
        /// setter.
        /// </summary>
        public double _GridSpacingX = 1;
        private double _GridSpacingY = 1;
        private double LastXMin = -10000;
        public Iocomp.Instrumentation.Plotting.Plot Chart;
        private ImageList ImageListAnnotations;

        public SingleChartDialog()
        {
            // Runs first because every line after it dereferences Chart.
            InitializeComponent();

            // Any change to the X axis range rebuilds the custom tick list and its time labels.
            Chart.XAxes[0].ScaleRange.PropertyChanged += new Iocomp.Delegates.PropertyChangeEventHandler(SingleChartDialog_PropertyChanged);
            this.DoubleBuffered = true;
            this.NoteEditor = new NoteEditor();
            this.NoteEditor.Visible = false;
            this.NoteEditor.SaveText += new EventHandler(NoteEditor_SaveText);
            this.NoteEditor.DeleteText += new EventHandler(NoteEditor_DeleteText);
            this.NoteEditor.GotFocus += new EventHandler(NoteEditor_GotFocus);
            this.NoteEditor.LostFocus += new EventHandler(NoteEditor_LostFocus);
            // Starts the chart in data-cursor mode, as if that toolbar button were clicked.
            Chart.ToolBarAdapter.DoButtonClickDataCursor();
            Chart.Annotations.ObjectAdded += new Iocomp.Delegates.AddRemoveObjectEventHandler(Annotations_ObjectAdded);
            Chart.MouseWheel += new MouseEventHandler(Chart_MouseWheel);


            // The delta-X cursor starts hidden; its pointer handlers keep the shading and host in
            // step once it is shown.
            ShowHideDeltaX(false);
            Chart.DataCursors[1].Pointer1.PropertyChanged += new Iocomp.Delegates.PropertyChangeEventHandler(DeltaX_Pointer1_PropertyChanged);
            Chart.DataCursors[1].Pointer2.PropertyChanged += new Iocomp.Delegates.PropertyChangeEventHandler(DeltaX_Pointer2_PropertyChanged);		
            
            ShowHideDeltaY(false);
            Chart.DataCursors[2].Pointer1.PropertyChanged += new Iocomp.Delegates.PropertyChangeEventHandler(DeltaY_Pointer1_PropertyChanged);
            Chart.DataCursors[2].Pointer2.PropertyChanged += new Iocomp.Delegates.PropertyChangeEventHandler(DeltaY_Pointer2_PropertyChanged);
            // Replaces cursor 2's hint with the distance between its two pointers instead of a raw
            // position.
            Chart.DataCursors[2].CustomizeHintText += new Iocomp.Delegates.PlotDataCursorCustomizeHintTextEventHandler(SingleChartDialog_CustomizeHintText);

            Chart.DataCursors[0].Pointer1.PropertyChanged += Pointer1_PropertyChanged;
            Chart.XAxes[0].MouseMove += SingleChartDialog_MouseMove;
        }


        void SingleChartDialog_CustomizeHintText(object sender, PlotDataCursorCustomizeHintTextEventArgs e)
        {
            // Pointer positions are fractions of the axis; e.g. on a "YAxis Grid" axis with Min
            // -100 and Span 200, positions 0.25 and 0.75 give -50 and 50, and the hint reads
            // "100.00".
            double P1Value = (Chart.DataCursors[2].Pointer1.Position * Chart.YAxes["YAxis Grid"].Span) + Chart.YAxes["YAxis Grid"].Min;
            double P2Value = (Chart.DataCursors[2].Pointer2.Position * Chart.YAxes["YAxis Grid"].Span) + Chart.YAxes["YAxis Grid"].Min;
            double YDiff = Math.Abs(P1Value - P2Value);
            e.Text = YDiff.ToString("F2");
        }

        void SingleChartDialog_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            GenerateXAxisTickList();
        }

        public void GenerateXAxisTickList()
        {
            // The list is cleared first because every range change rebuilds it from scratch.
            Chart.XAxes[0].ScaleDisplay.TickList.Clear();
            // Starts one 10 second period before the visible minimum; e.g. Min 37 and Max 95 give
            // ticks from 20 to 90. The int cast truncates toward zero, so Min -15 gives -10 - 10 =
            // -20.
            int iStart = -10 + (int)(Chart.XAxes[0].Min / 10) * 10;
            int iEnd = (int)(Chart.XAxes[0].Max / 10) * 10;
            for (int i = iStart; i <= iEnd; i += 10)
            {
                // Each 10 second period gets a major tick, minor ticks at 2.5 and 7.5 and a mid
                // tick at 5.
                Chart.XAxes[0].ScaleDisplay.AddTickMajor(i,true);
                Chart.XAxes[0].ScaleDisplay.AddTickMinor(i+2.5,true);
                Chart.XAxes[0].ScaleDisplay.AddTickMid(i+5.0, true);
                Chart.XAxes[0].ScaleDisplay.AddTickMinor(i+7.5, true);
            }

            foreach (object o in Chart.XAxes[0].ScaleDisplay.TickList)
            {
                // The exact type comparison skips minor and mid ticks, so only major ticks get
                // time text.
                if (o.GetType() == typeof(ScaleTickMajor))
                {
                    ScaleTickMajor o1 = (ScaleTickMajor)o;
                    double v = o1.Value;
                    // Negative major ticks are left with whatever text the axis gives them.
                    if (v >= 0)
                    {
                        // Example: v = 3725 gives h = 1, m = 125 / 60 = 2.08 cut to 2, s = 3725 -
                        // 3600 - 120 = 5, each part passed through Pad00 and joined with colons.
                        double h = Math.Floor(v / 3600);  //Hours is whole number
                        double m = (v - (h * 3600)) / 60; //Minutes could be fractional
                        m = (int)m;                       //Remvoe fractional
                        double s = (int)(v - (h * 3600) - (m * 60));  //Whole seconds

                        string Text = Pad00(h.ToString("F0")) + ":" + Pad00(m.ToString("F0")) + ":" + Pad00(s.ToString("F0"));
                        o1.Text = Text;
                    }
                }
            }
        }

        void NoteEditor_DeleteText(object sender, EventArgs e)
        {
            // Copying the delegate to a local keeps the null check and the call on the same list
            // of subscribers; the NoteEditor, not this control, is passed on as sender.
            EventHandler eh = DeleteNoteText;
            if (eh != null)
                eh(sender, new EventArgs());
        }

        public void ShowHideNoteDeleteButton(bool bShow)
        {
            NoteEditor.ShowHideDelete(bShow);
        }

        void NoteEditor_LostFocus(object sender, EventArgs e)
        {
            // Unlike the save and delete forwards, focus events pass this control as sender.
            EventHandler eh = LostFocus;
            if (eh != null)
                eh(this, new EventArgs());
        }
            
        void NoteEditor_GotFocus(object sender, EventArgs e)
        {
            EventHandler eh = GotFocus;
            if (eh != null)
                eh(this, new EventArgs());
        }

        /// <summary>
        /// Moving the main cursor also resynchronises the delta-X shading.
        /// </summary>
        void Pointer1_PropertyChanged(object sender, Iocomp.Classes.PropertyChangedEventArgs e)
        {
            SyncDeltaXShading();
        }

        void SingleChartDialog_MouseMove(object sender, MouseEventArgs e)
        {
            // Only drags with the left button on the X axis resync the shading; plain hovering
            // does nothing.
            if (e.Button == MouseButtons.Left)
                SyncDeltaXShading();
        }

        void DeltaX_Pointer2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Delta-X pointer moves both redraw the shading and tell the host; delta-Y moves below
            // only redraw.
            SyncDeltaXShading();
            NotifyDeltaXPointersChanged();
        }

        void DeltaX_Pointer1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SyncDeltaXShading();
            NotifyDeltaXPointersChanged();
        }

        public void NotifyDeltaXPointersChanged()
        {
            EventHandler eh = DeltaXPointersChanged;
            if (eh != null)
                eh(this, new EventArgs());
        }

        void DeltaY_Pointer2_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SyncDeltaYShading();
        }

        void DeltaY_Pointer1_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SyncDeltaYShading();
        }

        void Chart_MouseWheel(object sender, MouseEventArgs e)
        {
            // A positive wheel delta zooms in by moving to a lower time scale index; valid indexes
            // run from 0 to 13.
            bool ZoomIn = e.Delta > 0;
            int i = GetChartTimeScaleInt();
            // A negative index from GetChartTimeScaleInt is treated as 12 before stepping, so one
            // notch out then gives 13 and one notch in gives 11.
            if (i < 0)
                i = 12;
            if (ZoomIn)
            {
                i -= 1;
                if (i < 0)
                    i = 0;
            }
            else
            {
                i += 1;
                if (i > 13)
                    i = 13;
            }
            SetChartTimeScale(i);

            // TimeScaleChanged fires even when clamping leaves the index unchanged, with the chart
            // as sender.
            EventHandler eh = TimeScaleChanged;
            if (eh != null)
                eh(sender, new EventArgs());
        }

        void NoteEditor_SaveText(object sender, EventArgs e)
        {
            EventHandler eh = SaveNoteText;
            if (eh != null)
                eh(sender, new EventArgs());
        }

        void Annotations_ObjectAdded(object sender, ObjectEventArgs e)
        {
            PlotAnnotationBaseCollection colAnnotations = sender as PlotAnnotationBaseCollection;
            // Treats the last item in the collection as the one just added; an empty collection
            // returns at once.
            int index = colAnnotations.Count - 1;
            if (index < 0)
                return;
            // Only exact PlotAnnotationText items get the double-click forward.
            if (colAnnotations[index].GetType() == typeof(PlotAnnotationText))
            {
                PlotAnnotationText pat = colAnnotations[index] as PlotAnnotationText;
                pat.DoubleClick += new MouseEventHandler(Annotation_DoubleClick);
                // Movable labels get drag handlers unless their name is "ANNOTATIONNOTE" in any
                // letter case, so labels from VerticalLine or DrawText with UserCanMove set can be
                // dragged.
                if (pat.UserCanMove && pat.Name.ToUpper() != "ANNOTATIONNOTE")
                {
                    pat.MouseLeft += pat_MouseLeft;
                    pat.MouseMove += pat_MouseMove;
                    pat.MouseUp += pat_MouseUp;
                }
            }
        }

        void Annotation_DoubleClick(object sender, MouseEventArgs e)
        {
            AnnotationClickDelegate acd = AnnotationDoubleClick;
            if (acd != null)
                acd(sender, e);
        }

        #region Interface Functions
        /// <summary>
        /// Maps a label position to a Y value on the "Base" axis, which these values treat as 0 to
        /// 100; positions not listed fall back to 5. BottomCenter and L6 both give 28.
        /// </summary>
        private double VerticalTextPosToPercent(AnnotationPosition pos)
        {
            switch(pos)
            {
                case AnnotationPosition.VR:
                    return 7;
                case AnnotationPosition.Bottom:
                    return 10;
                case AnnotationPosition.BottomCenter:
                    return 28;
                case AnnotationPosition.Center:
                    return 50;
                case AnnotationPosition.TopCenter:
                    return 75;
                case AnnotationPosition.Top:
                    return 100;
				case AnnotationPosition.L1:
                    return 13;
				case AnnotationPosition.L2:
                    return 16;
				case AnnotationPosition.L3:
                    return 19;
				case AnnotationPosition.L4:
                    return 22;
				case AnnotationPosition.L5:
                    return 25;
				case AnnotationPosition.L6:
                    return 28;
				case AnnotationPosition.L7:
                    return 31;
				case AnnotationPosition.RE2:
                    return 92;
				case AnnotationPosition.RE1:
                    return 95;
            }
            return 5;
        }

        /// <summary>
        /// Adds a vertical limit line and a text label at the same time and under the same name, so
        /// both can later be found by that name.
        /// </summary>
        public void VerticalLine(int FontSize,string Text,double Time,Color TextColor,Color LineColor,AnnotationPosition Position = AnnotationPosition.Bottom,string AnnotationName = "GeneralAnnotation",bool UserCanMove = false,bool ThickLine = false)
        {
            PlotLimitLineX pll = new PlotLimitLineX();
            pll.XReference = Time;
            pll.Color = LineColor;
            pll.UserCanEdit = false;
            pll.Enabled = true;
            pll.Visible = true;
            pll.UserCanMove = UserCanMove;
			pll.HitRegionSize = 2;
			pll.Line.Thickness = ThickLine ? 3 : 1;
            pll.Layer = 2;
            pll.XAxisName = "Time";
            pll.YAxisName = "Base";
            pll.Name = AnnotationName;
            pll.TitleText = Text;
            Chart.Limits.Add(pll);

            PlotAnnotationText pat = new PlotAnnotationText();
            pat.Text = Text;
            pat.Name = AnnotationName;
            pat.CanFocus = false;
            pat.Enabled = true;
            pat.UserCanMove = UserCanMove;
            pat.UserCanEdit = false;
            pat.FixedSize = true;
            pat.Font = GetChartFont(AnnotationName, FontSize);
            // The label sits a tiny step right of the line, and Far alignment sets its text
            // against that X.
            pat.X = Time + .00001;
            pat.Y = VerticalTextPosToPercent(Position);
            pat.Rotation = 0;
            pat.Visible = true;
            pat.Layer = 10;
            pat.ForeColor = TextColor;
            pat.XAxisName = "Time";
            pat.YAxisName = "Base";
            pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Far;
            Chart.Annotations.Add(pat);
        }

        /// <summary>
        /// Line-only overload: no label is added and the limit's title is this control's own Text.
        /// </summary>
        public void VerticalLine(double Time, Color LineColor, string AnnotationName = "GeneralAnnotation", bool UserCanMove = false, bool ThickLine = false)
        {
            PlotLimitLineX pll = new PlotLimitLineX();
            pll.XReference = Time;
            pll.Color = LineColor;
            pll.UserCanEdit = false;
            pll.Enabled = true;
            pll.Visible = true;
            pll.UserCanMove = UserCanMove;
            pll.HitRegionSize = 2;
            pll.Line.Thickness = ThickLine ? 3 : 1;
            pll.Layer = 2;
            pll.XAxisName = "Time";
            pll.YAxisName = "Base";
            pll.Name = AnnotationName;
            pll.TitleText = this.Text;
            Chart.Limits.Add(pll);
        }

        /// <summary>
        /// Adds a shaded band between SrtTime and FinTime with a label centred across it; VPosition
        /// 0, 1 or 2 puts the label at Y 5, 50 or 95.
        /// </summary>
        public void VerticalBand(int VPosition, int FontSize, string Text, Color BandColor, Color TextColor, double SrtTime, double FinTime, string AnnotationName, bool Horizontal)
        {
            PlotLimitBandX pl = new PlotLimitBandX();
            pl.Color = BandColor;
            pl.UserCanEdit = false;
            pl.UserCanMove = false;
            pl.XStart = SrtTime;
            pl.XStop = FinTime;
            pl.Layer = 4;
            pl.XAxisName = "Time";
            pl.YAxisName = "Base";
            pl.Name = AnnotationName;
            pl.TitleText = Text;
            Chart.Limits.Add(pl);

            // Midpoint of the band; e.g. 10 to 14 puts the label at 12.
            double Time = SrtTime + (FinTime - SrtTime)/2;
            PlotAnnotationText pat = new PlotAnnotationText();
            pat.Text = Text;
            pat.Name = AnnotationName;
            pat.CanFocus = false;
            pat.UserCanEdit = false;
            pat.UserCanMove = false;
            pat.FixedSize = true;
            pat.Font = GetChartFont(AnnotationName, FontSize);
            pat.X = Time + .00001;
            pat.Y = 50;
            // Vertical labels are rotated 270 degrees, and the switch below then sets their
            // alignment, because rotation changes which way Near and Far run.
            pat.Rotation = Horizontal ? 0 : 270;
            pat.Visible = true;
            pat.Layer = 10;
            pat.ForeColor = TextColor;
            pat.XAxisName = "Time";
            pat.YAxisName = "Base";
            if (pat.Rotation != 0)
            {
                // Any VPosition other than 0, 1 or 2 leaves Y at 50 and the default alignment.
                switch (VPosition)
                {
                    case 0:
                        pat.Y = 5; //Bottom
                        pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Far;
                        break;
                    case 1:
                        pat.Y = 50; //Center
                        pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                        break;
                    case 2:
                        pat.Y = 95; //Top
                        pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Near;
                        break;
                }
            }
            else
                switch (VPosition)
                {
                    case 0:
                        pat.Y = 5; //Bottom
                        pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                        break;
                    case 1:
                        pat.Y = 50; //Center
                        pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                        break;
                    case 2:
                        pat.Y = 95; //Top
                        pat.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;
                        break;
                }
            Chart.Annotations.Add(pat);
        }

        public void HorizontalCaliperBand(Color BandColor, double Srt, double Fin, string AnnotationName = "HorizontalCaliperBand")
        {
            PlotLimitBandY pll = new PlotLimitBandY();
            // Alpha 128 makes the band half transparent so the traces beneath stay visible.
            pll.Color = Color.FromArgb(128,BandColor);
            pll.UserCanEdit = false;
            pll.UserCanMove = false;
            pll.YStart = Srt;
            pll.YStop = Fin;
            pll.Layer = 4;
            pll.XAxisName = "Time";
            // Unlike the X bands, this band is measured on "YAxis Grid", the same axis the delta-Y
            // hint converts against.
            pll.YAxisName = "YAxis Grid";
            pll.Name = AnnotationName;
            pll.TitleText = this.Text;
            Chart.Limits.Add(pll);
        }
        /// <summary>
        /// Returns the first exact PlotLimitBandY named "HorizontalCaliperBand", or null; a band
        /// added under another name is not found.
        /// </summary>
        public PlotLimitBandY GetHorizontalCaliperBand()
        {
            
            foreach (PlotLimitBase o in Chart.Limits)
            {
                if (o.GetType() == typeof(PlotLimitBandY))
                {
                    PlotLimitBandY o1 = o as PlotLimitBandY;
                    if (o.Name == "HorizontalCaliperBand")
                        return o1;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first exact PlotLimitBandX named "VerticalCaliperBand", or null if there is
        /// none.
        /// </summary>
        public PlotLimitBandX GetVerticalCaliperBand()
        {
            
            foreach (PlotLimitBase o in Chart.Limits)
            {
                if (o.GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX o1 = o as PlotLimitBandX;
                    if (o.Name == "VerticalCaliperBand")
                        return o1;
                }
            }
            return null;
        }
        public void VerticalCaliperBand(Color BandColor, double Srt, double Fin, string AnnotationName = "VerticalCaliperBand")
        {
            PlotLimitBandX pl = new PlotLimitBandX();
            pl.Color = Color.FromArgb(128,BandColor);
            pl.UserCanEdit = false;
            pl.UserCanMove = false;
            pl.XStart = Srt;
            pl.XStop = Fin;
            pl.Layer = 4;
            pl.XAxisName = "Time";
            pl.YAxisName = "Base";
            pl.Name = AnnotationName;
            pl.TitleText = this.Text;
            Chart.Limits.Add(pl);
        }

        /// <summary>
        /// Adds the hidden band that ShowSpacebarCursor and HideSpacebarCursor look up by name;
        /// without it those two methods silently do nothing.
        /// </summary>
        public void CreateSpacebarCursor()
        {
            PlotLimitBandX pl = new PlotLimitBandX();
            pl.Color = Color.Yellow;
            pl.UserCanEdit = false;
            pl.UserCanMove = false;
            pl.XStart = 0;
            pl.XStop = 1;
            pl.Layer = 4;
            pl.XAxisName = "Time";
            pl.YAxisName = "Base";
            pl.Name = "SpacebarCursor";
            pl.TitleText = "";
            pl.Visible = false;
            Chart.Limits.Add(pl);
        }
        /// <summary>
        /// Hides the first band named "SpacebarCursor" and resets it to 0 to 1, stopping at the
        /// first match.
        /// </summary>
        public void HideSpacebarCursor()
        {
            int Count = Chart.Limits.Count;
            for (int i = 0; i < Count; i++)
                if (Chart.Limits[i].GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX pl = Chart.Limits[i] as PlotLimitBandX;
                    if (pl.Name == "SpacebarCursor")
                    {
                        pl.Visible = false;
                        pl.XStart = 0;
                        pl.XStop = 1;
                        return;
                    }
                }
        }
        /// <summary>
        /// Moves, recolours and shows the first band named "SpacebarCursor"; the colour is used as
        /// given, without the alpha the caliper bands add.
        /// </summary>
        public void ShowSpacebarCursor(double Start, double Stop, Color BandColor)
        {
            int Count = Chart.Limits.Count;
            for (int i = 0; i < Count; i++)
                if (Chart.Limits[i].GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX pl = Chart.Limits[i] as PlotLimitBandX;
                    if (pl.Name == "SpacebarCursor")
                    {
                        pl.Color = BandColor;
                        pl.XStart = Start;
                        pl.XStop = Stop;
                        pl.Visible = true;
                        return;
                    }
                }
        }

        

        /// <summary>
        /// Adds a free text label on the Time axis against the axis named by Channel, in bold Arial
        /// at Size rather than the chart font used by VerticalLine and VerticalBand.
        /// </summary>
        public void DrawText(string Text, Color Color, double Time,double YPos,StringAlignment StrAlign  = StringAlignment.Center, string AnnotationName = "GeneralAnnotation",float Size = 12f,double Rotation = 0,bool Visible = true,bool UserCanMove = false,string Channel = "Base",bool InvertedScale = false)
        {
            PlotAnnotationText p = new PlotAnnotationText();
            p.Text = Text;
            p.Name = AnnotationName;
            p.XAxisName = "Time";
            p.YAxisName = Channel;
            p.X = Time + .00001;
            // With InvertedScale the Y value is negated, e.g. YPos 20 is placed at -20.
            double YInverted = InvertedScale ? -1 : 1;
            p.Y = YPos * YInverted;
            p.FixedSize = true;
            p.Font = new Font("Arial",Size,FontStyle.Bold);
            p.Rotation = Rotation;
            p.Layer = 6;
            p.ForeColor = Color;
            p.TextLayout.AlignmentHorizontal.Style = StrAlign;
            p.Visible = Visible;
            p.CanFocus = false;
            // Enabled follows UserCanMove, so only movable labels respond to the mouse.
            p.Enabled = UserCanMove;
            p.UserCanMove = UserCanMove;
            Chart.Annotations.Add(p);
        }
        #endregion
    }
}
