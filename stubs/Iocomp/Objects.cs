// Stand-in for the Iocomp plotting library: the plot objects (channels holding their points, annotations,
// limits, axes, data cursors, data view) in the class hierarchy the callers cast to.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Delegates;
using Iocomp.Instrumentation.Plotting;
using Iocomp.Types;

namespace Iocomp.Classes
{
    public class PlotObject
    {
        internal PlotBase Owner;
        private bool visible = true;
        public string Name { get; set; } = "";
        public string TitleText { get; set; } = "";
        public bool CanFocus { get; set; } = true;
        public bool ContextMenuEnabled { get; set; } = true;
        public bool UserCanEdit { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        internal void Changed() { Owner?.MarkDirty(); }
        /// <summary>Property paths written by SavePropertiesToStream.</summary>
        internal virtual string[] Saved => new[] { "Name", "TitleText", "Visible", "Enabled", "CanFocus", "UserCanEdit" };
        internal static string[] Join(string[] a, params string[] b) { var l = new List<string>(a); l.AddRange(b); return l.ToArray(); }
    }

    public class PlotXYAxisReferenceBase : PlotObject
    {
        public string XAxisName { get; set; } = "";
        public string YAxisName { get; set; } = "";
        public PlotXAxis XAxis => Owner?.XAxes[XAxisName];
        public PlotYAxis YAxis => Owner?.YAxes[YAxisName];
        internal override string[] Saved => Join(base.Saved, "XAxisName", "YAxisName");
    }

    public class PlotChannelBase : PlotXYAxisReferenceBase
    {
        internal readonly List<double> Xs = new List<double>(), Ys = new List<double>();
        public virtual Color Color { get; set; } = Color.Black;
        public bool SendXAxisTrackingData { get; set; } = true;
        public bool SendYAxisTrackingData { get; set; } = true;
        public bool VisibleInLegend { get; set; } = true;
        public string LegendName { get; set; } = "";
        public int Count { get { lock (Xs) return Xs.Count; } }
        public double GetX(int index) { lock (Xs) return Xs[index]; }
        public double GetY(int index) { lock (Xs) return Ys[index]; }
        public double XLast { get { lock (Xs) return Xs.Count == 0 ? 0 : Xs[Xs.Count - 1]; } }
        public double YLast { get { lock (Xs) return Ys.Count == 0 ? 0 : Ys[Ys.Count - 1]; } }
        public double YMin { get { lock (Xs) return Ys.Count == 0 ? 0 : MinOf(Ys); } }
        public double YMax { get { lock (Xs) return Ys.Count == 0 ? 0 : MaxOf(Ys); } }
        private static double MinOf(List<double> l) { double m = double.MaxValue; foreach (double v in l) m = Math.Min(m, v); return m; }
        private static double MaxOf(List<double> l) { double m = double.MinValue; foreach (double v in l) m = Math.Max(m, v); return m; }

        public int AddXY(double x, double y)
        {
            int i;
            lock (Xs) { Xs.Add(x); Ys.Add(y); i = Xs.Count - 1; }
            if (SendXAxisTrackingData) Owner?.Track(this, x);
            Changed();
            return i;
        }
        public void Clear() { lock (Xs) { Xs.Clear(); Ys.Clear(); } Changed(); }

        /// <summary>Index of the point whose X is nearest the value (points in rising X), -1 when empty.</summary>
        public int CalculateXValueNearestIndex(double x)
        {
            lock (Xs)
            {
                int n = Xs.Count;
                if (n == 0) return -1;
                int i = FirstAtOrAfter(x);
                if (i >= n) return n - 1;
                if (i > 0 && x - Xs[i - 1] <= Xs[i] - x) return i - 1;
                return i;
            }
        }
        internal int FirstAtOrAfter(double x)
        {
            int lo = 0, hi = Xs.Count;
            while (lo < hi) { int m = (lo + hi) / 2; if (Xs[m] < x) lo = m + 1; else hi = m; }
            return lo;
        }
        internal override string[] Saved => Join(base.Saved, "Color", "SendXAxisTrackingData", "SendYAxisTrackingData", "VisibleInLegend", "LegendName");
    }

    public class PlotChannelTraceBase : PlotChannelBase
    {
        public bool DrawAntiAlias { get; set; }
        public PlotTrace Trace { get; } = new PlotTrace();
        public PlotMarkers Markers { get; } = new PlotMarkers();
        public PlotFill Fill { get; } = new PlotFill { Visible = false };
        /// <summary>The channel colour is the colour of its trace.</summary>
        public override Color Color { get { return Trace.Color; } set { Trace.Color = value; } }
        internal override string[] Saved => Join(base.Saved, "DrawAntiAlias", "Trace.Thickness", "Trace.Visible", "Trace.Color",
            "Markers.Visible", "Markers.Style", "Markers.Size", "Markers.ForeColor", "Markers.Fill.Brush.SolidColor", "Markers.Fill.Pen.Color");
    }

    public class PlotChannelTrace : PlotChannelTraceBase { }
    public class PlotChannelTraceXY : PlotChannelTraceBase { }

    public class PlotAnnotationBase : PlotXYAxisReferenceBase
    {
        private double x, y;
        public double X { get { return x; } set { x = value; Changed(); } }
        public double Y { get { return y; } set { y = value; Changed(); } }
        public int Layer { get; set; }
        public bool UserCanMove { get; set; }
        public bool UserCanSize { get; set; }
        public bool FixedSize { get; set; }
        public event MouseEventHandler Click, DoubleClick, MouseLeft, MouseMove, MouseUp;
        public event KeyEventHandler KeyDown, KeyUp;
        public event BoundsChangeEventHandler BoundsChanged;
        /// <summary>Pixel area of the last drawing, for hit tests.</summary>
        internal RectangleF Drawn;
        internal void RaiseMouse(string which, MouseEventArgs e)
        {
            MouseEventHandler h = which == "Click" ? Click : which == "DoubleClick" ? DoubleClick : which == "MouseLeft" ? MouseLeft : which == "MouseMove" ? MouseMove : MouseUp;
            h?.Invoke(this, e);
        }
        internal void RaiseKey(bool down, KeyEventArgs e) { (down ? KeyDown : KeyUp)?.Invoke(this, e); }
        internal void RaiseBoundsChanged() { BoundsChanged?.Invoke(this, new BoundsEventArgs()); }
        internal override string[] Saved => Join(base.Saved, "X", "Y", "Layer", "UserCanMove", "UserCanSize", "FixedSize");
    }

    public class PlotAnnotationText : PlotAnnotationBase
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; } = new Font("Arial", 8.25f);
        public double Rotation { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public TextLayoutBase TextLayout { get; } = new TextLayoutBase();
        internal override string[] Saved => Join(base.Saved, "Text", "Font", "Rotation", "ForeColor",
            "TextLayout.AlignmentHorizontal.Style", "TextLayout.AlignmentVertical.Style");
    }

    public class PlotAnnotationImage : PlotAnnotationBase
    {
        private double? width, height;
        /// <summary>Unset, a fixed-size annotation takes its image's own size; else 16.</summary>
        public double Width { get { return width ?? (FixedSize && Image != null ? Image.Width : 16); } set { width = value; } }
        public double Height { get { return height ?? (FixedSize && Image != null ? Image.Height : 16); } set { height = value; } }
        public int ImageIndex { get; set; } = -1;
        public Image Image { get; set; }
        public double Rotation { get; set; }
        internal override string[] Saved => Join(base.Saved, "Width", "Height", "ImageIndex", "Image", "Rotation");
    }

    /// <summary>X/Y are the centre; Width/Height are in axis units.</summary>
    public class PlotAnnotationRectangle : PlotAnnotationBase
    {
        public double Width { get; set; } = 1;
        public double Height { get; set; } = 1;
        public PlotFill Fill { get; } = new PlotFill();
        internal override string[] Saved => Join(base.Saved, "Width", "Height", "Fill.Visible", "Fill.Brush.Visible", "Fill.Brush.Style",
            "Fill.Brush.SolidColor", "Fill.Brush.HatchForeColor", "Fill.Pen.Visible", "Fill.Pen.Color", "Fill.Pen.Thickness");
    }

    public class PlotLimitBase : PlotXYAxisReferenceBase
    {
        public Color Color { get; set; } = Color.Blue;
        public int Layer { get; set; }
        public bool UserCanMove { get; set; }
        internal override string[] Saved => Join(base.Saved, "Color", "Layer", "UserCanMove");
    }
    public class PlotLimitLineX : PlotLimitBase
    {
        public double XReference { get; set; }
        public PlotLine Line { get; } = new PlotLine();
        public int HitRegionSize { get; set; } = 2;
        internal override string[] Saved => Join(base.Saved, "XReference", "Line.Thickness", "HitRegionSize");
    }
    public class PlotLimitBandX : PlotLimitBase
    {
        public double XStart { get; set; }
        public double XStop { get; set; }
        internal override string[] Saved => Join(base.Saved, "XStart", "XStop");
    }
    public class PlotLimitBandY : PlotLimitBase
    {
        public double YStart { get; set; }
        public double YStop { get; set; }
        internal override string[] Saved => Join(base.Saved, "YStart", "YStop");
    }

    public class PlotLayoutBase : PlotObject
    {
        public int DockOrder { get; set; }
        public double DockMargin { get; set; }
    }
    public class PlotLayoutAxis : PlotLayoutBase
    {
        public double DockStackingEndsMargin { get; set; }
    }

    public class PlotAxis : PlotLayoutAxis
    {
        public PlotAxis()
        {
            ScaleDisplay.Axis = this;
            ScaleRange.PropertyChanged += (s, e) => Changed();
        }
        public ScaleRange ScaleRange { get; } = new ScaleRange();
        public ScaleDisplay ScaleDisplay { get; } = new ScaleDisplay();
        public PlotGridLines GridLines { get; } = new PlotGridLines();
        public PlotTitle Title { get; } = new PlotTitle();
        public PlotTracking Tracking { get; } = new PlotTracking();
        public Color Color { get; set; } = Color.Black;
        public bool ControlKeyToggleEnabled { get; set; }
        public double Min { get { return ScaleRange.Min; } set { ScaleRange.Min = value; } }
        public double Span { get { return ScaleRange.Span; } set { ScaleRange.Span = value; } }
        public double Max { get { return Min + Span; } set { Span = value - Min; } }
        public event MouseEventHandler MouseMove;
        internal void RaiseMouseMove(MouseEventArgs e) { MouseMove?.Invoke(this, e); }
        internal override string[] Saved => Join(base.Saved, "Min", "Span", "Color", "Tracking.Enabled", "GridLines.Visible", "GridLines.Color",
            "GridLines.Major.Visible", "GridLines.Major.Style", "GridLines.Mid.Visible", "GridLines.Mid.Style", "GridLines.Minor.Visible", "GridLines.Minor.Style",
            "ScaleDisplay.Visible", "ScaleDisplay.GeneratorAuto.DesiredIncrement", "ScaleDisplay.GeneratorFixed.MinorCount");
    }
    public class PlotXAxis : PlotAxis { }
    public class PlotYAxis : PlotAxis { }

    public class PlotDataView : PlotLayoutBase
    {
        public PlotFill FillInside { get; } = new PlotFill();
        public PlotFill FillOutside { get; } = new PlotFill();
    }

    public class PlotDataCursorBase : PlotObject
    {
        public Color Color { get; set; } = Color.Black;
        public PlotHint Hint { get; } = new PlotHint();
        public int HitRegionSize { get; set; } = 3;
        public PlotDataCursorPointer Pointer1 { get; } = new PlotDataCursorPointer();
        public PlotDataCursorPointer Pointer2 { get; } = new PlotDataCursorPointer();
        public event PlotDataCursorCustomizeHintTextEventHandler CustomizeHintText;
        internal string HintText(string text)
        {
            var e = new PlotDataCursorCustomizeHintTextEventArgs { Text = text };
            CustomizeHintText?.Invoke(this, e);
            return e.Text;
        }
        internal override string[] Saved => Join(base.Saved, "Color", "Pointer1.Position", "Pointer2.Position");
    }
    public class PlotDataCursorMultipleBase : PlotDataCursorBase
    {
        public PlotDataCursorMultipleStyle Style { get; set; }
        public double Pointer1Position { get { return Pointer1.Position; } set { Pointer1.Position = value; } }
        public double Pointer2Position { get { return Pointer2.Position; } set { Pointer2.Position = value; } }
    }
    public class PlotDataCursorXY : PlotDataCursorMultipleBase
    {
        public string XAxisName { get; set; } = "";
        public string YAxisName { get; set; } = "";
        internal override string[] Saved => Join(base.Saved, "XAxisName", "YAxisName");
    }
}
