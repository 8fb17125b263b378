// Stand-in for the Iocomp plotting library: the Plot control. It holds the collections, keeps the
// data, writes/reads data and property text, and paints plainly: bands, grid, traces, limit lines,
// annotations, data cursors and the time scale. Mouse: drag data cursors, move/size annotations,
// drag the time scale; it raises the annotation and axis events the callers subscribe to.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Types;

namespace Iocomp.Classes
{
    public class PlotBorder
    {
        public int Margin { get; set; }
        public BorderStyleControl Style { get; set; }
    }
    public class ControlBase : UserControl
    {
        public PlotBorder Border { get; } = new PlotBorder();
        public void LoadingBegin() { SuspendLayout(); }
        public void LoadingEnd() { ResumeLayout(); }
    }
    /// <summary>
    /// Print settings are only stored here, and nothing in this stub prints with them, whereas the
    /// library's print adapter prints the chart.
    /// </summary>
    public class PlotPrintAdapter
    {
        public string DocumentName { get; set; } = "";
        public bool ShowPrintDialog { get; set; }
        public PlotPrintSizingStyle SizingStyle { get; set; }
    }
    public class PlotToolBarAdapter
    {
        internal bool DataCursorMode;
        /// <summary>Mouse presses near a data cursor line now drag the cursor.</summary>
        public void DoButtonClickDataCursor() { DataCursorMode = true; }
    }
}

namespace Iocomp.Instrumentation.Plotting
{
    public class PlotBase : ControlBase
    {
        public PlotChannelCollection Channels { get; } = new PlotChannelCollection();
        public PlotAnnotationBaseCollection Annotations { get; } = new PlotAnnotationBaseCollection();
        public PlotLimitBaseCollection Limits { get; } = new PlotLimitBaseCollection();
        public PlotDataCursorCollection DataCursors { get; } = new PlotDataCursorCollection();
        public PlotDataViewCollection DataViews { get; } = new PlotDataViewCollection();
        public PlotXAxisCollection XAxes { get; } = new PlotXAxisCollection();
        public PlotYAxisCollection YAxes { get; } = new PlotYAxisCollection();
        public PlotPrintAdapter PrintAdapter { get; } = new PlotPrintAdapter();
        public PlotToolBarAdapter ToolBarAdapter { get; } = new PlotToolBarAdapter();
        public bool ContextMenusEnabled { get; set; } = true;
        public ImageList ImageListAnnotations { get; set; }

        private readonly Timer timer = new Timer();
        private double frameRate = 50;
        private bool dirty;
        private int ticks;

        public PlotBase()
        {
            Channels.Owner = Annotations.Owner = Limits.Owner = DataCursors.Owner = DataViews.Owner = XAxes.Owner = YAxes.Owner = this;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.ResizeRedraw, true);
            timer.Interval = 20;
            timer.Tick += (s, e) => { if (dirty || ++ticks % (int)Math.Max(1, frameRate) == 0) { dirty = false; Invalidate(); } };
        }

        /// <summary>Repaints per second at most.</summary>
        public double UpdateFrameRate
        {
            get { return frameRate; }
            set { frameRate = value; timer.Interval = (int)Math.Max(1, 1000 / Math.Max(1, value)); }
        }

        internal void MarkDirty() { dirty = true; }
        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); timer.Start(); }
        protected override void OnHandleDestroyed(EventArgs e) { timer.Stop(); base.OnHandleDestroyed(e); }
        protected override void Dispose(bool disposing) { if (disposing) timer.Dispose(); base.Dispose(disposing); }

        /// <summary>An X axis with tracking on follows new data that runs past its end.</summary>
        internal void Track(PlotChannelBase channel, double x)
        {
            PlotXAxis xa = channel.XAxis;
            if (xa != null && xa.Tracking.Enabled && x > xa.Max) xa.Min = x - xa.Span;
        }

        public void ClearAllData() { foreach (PlotChannelBase c in Channels) c.Clear(); }

        #region Data and property text
        /// <summary>
        /// ASCII text: a header line naming the columns, then one line per point index holding, tab
        /// separated, the X and Y of every channel in collection order (empty where a channel has no
        /// point at that index). Numbers are invariant-culture.
        /// </summary>
        public void SaveDataToStream(Stream stream, out StreamWriter sw)
        {
            sw = new StreamWriter(stream, Encoding.ASCII);
            sw.WriteLine(string.Join("\t", Channels.Select(c => c.Name + " X\t" + c.Name + " Y")));
            int rows = Channels.Count == 0 ? 0 : Channels.Max(c => c.Count);
            var cells = new List<string>();
            for (int i = 0; i < rows; i++)
            {
                cells.Clear();
                int last = 0;
                foreach (PlotChannelBase c in Channels)
                    lock (c.Xs)
                    {
                        bool has = i < c.Xs.Count;
                        cells.Add(has ? c.Xs[i].ToString("R", CultureInfo.InvariantCulture) : "");
                        cells.Add(has ? c.Ys[i].ToString("R", CultureInfo.InvariantCulture) : "");
                        if (has) last = cells.Count;
                    }
                sw.WriteLine(string.Join("\t", cells.Take(last)));
            }
            sw.Flush();
        }

        /// <summary>Reads that text: column pair k feeds channel k; lines or pairs that are not numbers are skipped.</summary>
        public void LoadDataFromStream(Stream stream)
        {
            var sr = new StreamReader(stream);
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                string[] cols = line.Split('\t');
                for (int k = 0; k < Channels.Count && 2 * k + 1 < cols.Length; k++)
                {
                    double x, y;
                    if (!double.TryParse(cols[2 * k], NumberStyles.Float, CultureInfo.InvariantCulture, out x) ||
                        !double.TryParse(cols[2 * k + 1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) continue;
                    PlotChannelBase c = Channels[k];
                    lock (c.Xs) { c.Xs.Add(x); c.Ys.Add(y); }
                }
            }
            MarkDirty();
        }

        /// <summary>Settings of the channels, axes and data cursors, in the collections' property text.</summary>
        public void SavePropertiesToStream(StreamWriter sw)
        {
            Channels.SavePropertiesToStream(sw);
            XAxes.SavePropertiesToStream(sw);
            YAxes.SavePropertiesToStream(sw);
            DataCursors.SavePropertiesToStream(sw);
        }

        /// <summary>Applies the text to the objects of the same kind and name; others are added.</summary>
        public void LoadPropertiesFromStream(StreamReader sr)
        {
            foreach (PlotObject o in PropertyText.Read(sr))
            {
                PlotObject existing = o is PlotChannelBase ? Channels[o.Name] : o is PlotXAxis ? XAxes[o.Name] : o is PlotYAxis ? (PlotObject)YAxes[o.Name] : DataCursors[o.Name];
                if (existing != null && existing.GetType() == o.GetType())
                {
                    var w = new StringWriter();
                    PropertyText.Write(w, o);
                    foreach (string l in w.ToString().Split('\n'))
                    {
                        int eq = l.IndexOf('=');
                        if (eq > 0 && !l.StartsWith("Object=") && !l.StartsWith("End="))
                            PropertyText.Set(existing, l.Substring(0, eq), PropertyText.Unescape(l.Substring(eq + 1).TrimEnd('\r')));
                    }
                }
                else if (o is PlotChannelBase) Channels.Add((PlotChannelBase)o);
                else if (o is PlotXAxis) XAxes.Add((PlotXAxis)o);
                else if (o is PlotYAxis) YAxes.Add((PlotYAxis)o);
                else if (o is PlotDataCursorXY) DataCursors.Add((PlotDataCursorXY)o);
            }
            MarkDirty();
        }
        #endregion

        #region Painting
        /// <summary>The chart as it is now, drawn into a bitmap of the control's size.</summary>
        public Bitmap SnapShot
        {
            get
            {
                var b = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
                using (Graphics g = Graphics.FromImage(b)) Render(g, new Rectangle(0, 0, b.Width, b.Height));
                return b;
            }
        }

        protected override void OnPaint(PaintEventArgs e) { Render(e.Graphics, ClientRectangle); }

        private bool ScaleShown => XAxes.Count > 0 && XAxes[0].Visible && XAxes[0].ScaleDisplay.Visible;

        internal Rectangle DataArea(Rectangle bounds)
        {
            int strip = ScaleShown ? Font.Height + 6 : 0;
            return new Rectangle(bounds.Left, bounds.Top, bounds.Width, Math.Max(1, bounds.Height - strip));
        }

        private static float Clamp(double v) { return (float)Math.Max(-1e6, Math.Min(1e6, v)); }
        private static float PX(PlotAxis a, double x, Rectangle r) { return Clamp(r.Left + (x - a.Min) / a.Span * r.Width); }
        private static float PY(PlotAxis a, double y, Rectangle r) { return Clamp(r.Bottom - (y - a.Min) / a.Span * r.Height); }
        private static bool Usable(PlotAxis a) { return a != null && a.Span != 0 && !double.IsNaN(a.Span) && !double.IsInfinity(a.Span); }

        private void Render(Graphics g, Rectangle bounds)
        {
            g.Clear(BackColor);
            Rectangle r = DataArea(bounds);
            g.SetClip(r);
            foreach (PlotLimitBase l in Limits.Where(l => l.Visible && !(l is PlotLimitLineX)).OrderBy(l => l.Layer))
                DrawBand(g, l, r);
            DrawGrid(g, r);
            foreach (PlotChannelTraceBase c in Channels)
                if (c.Visible) DrawChannel(g, c, r);
            foreach (PlotLimitLineX l in Limits.OfType<PlotLimitLineX>())
                if (l.Visible && Usable(l.XAxis))
                    using (var p = new Pen(l.Color, (float)l.Line.Thickness)) { float x = PX(l.XAxis, l.XReference, r); g.DrawLine(p, x, r.Top, x, r.Bottom); }
            foreach (PlotAnnotationBase a in Annotations.OrderBy(a => a.Layer))
            {
                a.Drawn = RectangleF.Empty;
                if (a.Visible && Usable(a.XAxis) && Usable(a.YAxis)) DrawAnnotation(g, a, r);
            }
            foreach (PlotDataCursorXY c in DataCursors)
                if (c.Visible) DrawCursor(g, c, r);
            g.ResetClip();
            if (ScaleShown) DrawScale(g, XAxes[0], r);
        }

        private void DrawBand(Graphics g, PlotLimitBase l, Rectangle r)
        {
            RectangleF f = RectangleF.Empty;
            var bx = l as PlotLimitBandX;
            var by = l as PlotLimitBandY;
            if (bx != null && Usable(l.XAxis))
            {
                float a = PX(l.XAxis, bx.XStart, r), b = PX(l.XAxis, bx.XStop, r);
                f = RectangleF.FromLTRB(Math.Min(a, b), r.Top, Math.Max(a, b), r.Bottom);
            }
            else if (by != null && Usable(l.YAxis))
            {
                float a = PY(l.YAxis, by.YStart, r), b = PY(l.YAxis, by.YStop, r);
                f = RectangleF.FromLTRB(r.Left, Math.Min(a, b), r.Right, Math.Max(a, b));
            }
            if (!f.IsEmpty) using (var br = new SolidBrush(l.Color)) g.FillRectangle(br, f);
        }

        /// <summary>Ticks of an axis as (value, kind 0 major / 1 mid / 2 minor): the caller's list, else every increment.</summary>
        private List<KeyValuePair<double, ScaleTickBase>> Ticks(PlotAxis a, Rectangle r)
        {
            var list = new List<KeyValuePair<double, ScaleTickBase>>();
            if (a.ScaleDisplay.TickList.Count > 0)
            {
                foreach (ScaleTickBase t in a.ScaleDisplay.TickList) list.Add(new KeyValuePair<double, ScaleTickBase>(t.Value, t));
                return list;
            }
            ScaleDisplay d = a.ScaleDisplay;
            double step = d.GeneratorAuto.DesiredIncrement;
            int minors = d.GeneratorAuto.MinorCount;
            if (d.GeneratorStyle == ScaleGeneratorStyle.Fixed) { step = a.Span / Math.Max(1, d.GeneratorFixed.MajorCount); minors = d.GeneratorFixed.MinorCount; }
            if (d.GeneratorStyle == ScaleGeneratorStyle.PerpendicularIncrement && XAxes.Count > 0 && Usable(XAxes[0]))
            {   // square cells: the X major step in pixels, turned into this axis' units
                double px = XAxes[0].ScaleDisplay.GeneratorAuto.DesiredIncrement / XAxes[0].Span * r.Width;
                step = px * a.Span / Math.Max(1, a is PlotXAxis ? r.Width : r.Height);
                minors = d.GeneratorFixed.MinorCount;
            }
            if (!(step > 0) || a.Span / step > 1000) return list;
            for (double v = Math.Floor(a.Min / step) * step; v <= a.Max; v += step)
            {
                list.Add(new KeyValuePair<double, ScaleTickBase>(v, new ScaleTickMajor { Value = v, Text = v.ToString("0.##", CultureInfo.InvariantCulture) }));
                for (int i = 1; i <= minors; i++)
                    list.Add(new KeyValuePair<double, ScaleTickBase>(v + step * i / (minors + 1), new ScaleTickMinor()));
            }
            return list;
        }

        private void DrawGrid(Graphics g, Rectangle r)
        {
            var axes = new List<PlotAxis>(XAxes);
            axes.AddRange(YAxes);
            foreach (PlotAxis a in axes)
            {
                if (!a.GridLines.Visible || !Usable(a)) continue;
                foreach (var t in Ticks(a, r))
                {
                    PlotGridLine gl = t.Value is ScaleTickMajor ? a.GridLines.Major : t.Value is ScaleTickMid ? a.GridLines.Mid : a.GridLines.Minor;
                    if (!gl.Visible) continue;
                    using (var p = new Pen(a.GridLines.Color) { DashStyle = gl.Style == PlotPenStyle.Dot ? DashStyle.Dot : gl.Style == PlotPenStyle.Dash ? DashStyle.Dash : DashStyle.Solid })
                    {
                        if (a is PlotXAxis) { float x = PX(a, t.Key, r); g.DrawLine(p, x, r.Top, x, r.Bottom); }
                        else { float y = PY(a, t.Key, r); g.DrawLine(p, r.Left, y, r.Right, y); }
                    }
                }
            }
        }

        private void DrawChannel(Graphics g, PlotChannelTraceBase c, Rectangle r)
        {
            PlotAxis xa = c.XAxis, ya = c.YAxis;
            if (!Usable(xa) || !Usable(ya)) return;
            var pts = new List<PointF>();
            lock (c.Xs)
            {
                int from = Math.Max(0, c.FirstAtOrAfter(xa.Min) - 1), to = Math.Min(c.Xs.Count - 1, c.FirstAtOrAfter(xa.Max));
                bool thin = to - from > 4 * r.Width;   // many points per pixel column: keep each column's low and high
                int col = int.MinValue; float lo = 0, hi = 0;
                for (int i = from; i <= to; i++)
                {
                    float x = PX(xa, c.Xs[i], r), y = PY(ya, c.Ys[i], r);
                    if (float.IsNaN(y)) continue;
                    if (!thin) { pts.Add(new PointF(x, y)); continue; }
                    if ((int)x != col)
                    {
                        if (col != int.MinValue) { pts.Add(new PointF(col, lo)); pts.Add(new PointF(col, hi)); }
                        col = (int)x; lo = hi = y;
                    }
                    lo = Math.Min(lo, y); hi = Math.Max(hi, y);
                }
                if (thin && col != int.MinValue) { pts.Add(new PointF(col, lo)); pts.Add(new PointF(col, hi)); }
            }
            g.SmoothingMode = c.DrawAntiAlias ? SmoothingMode.AntiAlias : SmoothingMode.None;
            if (c.Trace.Visible && pts.Count > 1)
                using (var p = new Pen(c.Trace.Color, (float)c.Trace.Thickness)) g.DrawLines(p, pts.ToArray());
            if (c.Markers.Visible)
                using (var p = new Pen(c.Markers.Fill.Pen.Color))
                using (var b = new SolidBrush(c.Markers.Fill.Brush.SolidColor))
                    foreach (PointF pt in pts)
                    {
                        float s = c.Markers.Size;
                        // Only the X style gets its own shape in this stub: Square and Plus
                        // markers are drawn as circles, unlike the library's Plot, which draws
                        // each marker style as its named shape.
                        if (c.Markers.Style == PlotMarkerStyle.X) { g.DrawLine(p, pt.X - s, pt.Y - s, pt.X + s, pt.Y + s); g.DrawLine(p, pt.X - s, pt.Y + s, pt.X + s, pt.Y - s); }
                        else { if (c.Markers.Fill.Brush.Visible) g.FillEllipse(b, pt.X - s, pt.Y - s, 2 * s, 2 * s); if (c.Markers.Fill.Pen.Visible) g.DrawEllipse(p, pt.X - s, pt.Y - s, 2 * s, 2 * s); }
                    }
            g.SmoothingMode = SmoothingMode.None;
        }

        private void DrawAnnotation(Graphics g, PlotAnnotationBase a, Rectangle r)
        {
            float x = PX(a.XAxis, a.X, r), y = PY(a.YAxis, a.Y, r);
            var text = a as PlotAnnotationText;
            var rect = a as PlotAnnotationRectangle;
            var img = a as PlotAnnotationImage;
            if (text != null)
            {
                SizeF s = g.MeasureString(text.Text, text.Font);
                float ox = Offset(text.TextLayout.AlignmentHorizontal.Style, s.Width, StringAlignment.Far), oy = Offset(text.TextLayout.AlignmentVertical.Style, s.Height, StringAlignment.Near);
                using (var m = new Matrix())
                {
                    m.Translate(x, y);
                    m.Rotate((float)text.Rotation);
                    PointF[] corners = { new PointF(ox, oy), new PointF(ox + s.Width, oy), new PointF(ox, oy + s.Height), new PointF(ox + s.Width, oy + s.Height) };
                    m.TransformPoints(corners);
                    a.Drawn = RectangleF.FromLTRB(corners.Min(p => p.X), corners.Min(p => p.Y), corners.Max(p => p.X), corners.Max(p => p.Y));
                    GraphicsState st = g.Save();
                    g.MultiplyTransform(m);
                    using (var b = new SolidBrush(text.ForeColor)) g.DrawString(text.Text, text.Font, b, ox, oy);
                    g.Restore(st);
                }
            }
            else if (rect != null)
            {
                float w = (float)(rect.Width / a.XAxis.Span * r.Width), h = (float)(rect.Height / a.YAxis.Span * r.Height);
                RectangleF f = new RectangleF(x - Math.Abs(w) / 2, y - Math.Abs(h) / 2, Math.Abs(w), Math.Abs(h));
                a.Drawn = f;
                if (rect.Fill.Visible && rect.Fill.Brush.Visible)
                    using (Brush b = rect.Fill.Brush.Style == PlotBrushStyle.Hatch ? (Brush)new HatchBrush(HatchStyle.ForwardDiagonal, rect.Fill.Brush.HatchForeColor, Color.Transparent) : new SolidBrush(rect.Fill.Brush.SolidColor))
                        g.FillRectangle(b, f);
                if (rect.Fill.Visible && rect.Fill.Pen.Visible)
                    using (var p = new Pen(rect.Fill.Pen.Color, (float)rect.Fill.Pen.Thickness)) g.DrawRectangle(p, f.X, f.Y, f.Width, f.Height);
            }
            else if (img != null)
            {
                Image image = img.Image;
                if (image == null && ImageListAnnotations != null && img.ImageIndex >= 0 && img.ImageIndex < ImageListAnnotations.Images.Count)
                    image = ImageListAnnotations.Images[img.ImageIndex];
                float w = img.FixedSize ? (float)img.Width : (float)(img.Width / a.XAxis.Span * r.Width);
                float h = img.FixedSize ? (float)img.Height : (float)(img.Height / a.YAxis.Span * r.Height);
                a.Drawn = new RectangleF(x - w / 2, y - h / 2, w, h);
                if (image != null) g.DrawImage(image, a.Drawn);
            }
        }

        /// <summary>Where a text starts from its point: along the text a Far text starts there and a Near text ends there
        /// (Rotation turns the text clockwise, so 270 reads upward); across it a Near text starts there.</summary>
        private static float Offset(StringAlignment al, float size, StringAlignment start) { return al == start ? 0 : al == StringAlignment.Center ? -size / 2 : -size; }

        /// <summary>Pixel positions of a cursor's lines (x for vertical lines, y for horizontal ones).</summary>
        private static float[] CursorLines(PlotDataCursorXY c, Rectangle r)
        {
            if (c.Style == PlotDataCursorMultipleStyle.Vertical) return new[] { Clamp(r.Left + c.Pointer1.Position * r.Width) };
            if (c.Style == PlotDataCursorMultipleStyle.Horizontal) return new[] { Clamp(r.Bottom - c.Pointer1.Position * r.Height) };
            if (c.Style == PlotDataCursorMultipleStyle.DeltaX) return new[] { Clamp(r.Left + c.Pointer1.Position * r.Width), Clamp(r.Left + c.Pointer2.Position * r.Width) };
            return new[] { Clamp(r.Bottom - c.Pointer1.Position * r.Height), Clamp(r.Bottom - c.Pointer2.Position * r.Height) };
        }
        private static bool Vertical(PlotDataCursorXY c) { return c.Style == PlotDataCursorMultipleStyle.Vertical || c.Style == PlotDataCursorMultipleStyle.DeltaX; }

        private void DrawCursor(Graphics g, PlotDataCursorXY c, Rectangle r)
        {
            float[] lines = CursorLines(c, r);
            using (var p = new Pen(c.Color))
                foreach (float v in lines)
                    if (Vertical(c)) g.DrawLine(p, v, r.Top, v, r.Bottom); else g.DrawLine(p, r.Left, v, r.Right, v);
            if (!c.Hint.Visible) return;
            PlotAxis a = Vertical(c) ? (PlotAxis)XAxes[c.XAxisName] : YAxes[c.YAxisName];
            if (!Usable(a)) return;
            double v1 = a.Min + c.Pointer1.Position * a.Span, v2 = a.Min + c.Pointer2.Position * a.Span;
            double value = lines.Length == 1 ? v1 : Math.Abs(v2 - v1);
            string hint = c.HintText(value.ToString("F2"));
            SizeF s = g.MeasureString(hint, Font);
            PointF at = Vertical(c) ? new PointF(lines[0] + 2, r.Top + (float)c.Hint.Position * (r.Height - s.Height)) : new PointF(r.Left + (float)c.Hint.Position * (r.Width - s.Width), lines[0] - s.Height);
            g.FillRectangle(Brushes.LightYellow, at.X, at.Y, s.Width, s.Height);
            using (var p = new Pen(c.Hint.Fill.Pen.Color)) g.DrawRectangle(p, at.X, at.Y, s.Width, s.Height);
            g.DrawString(hint, Font, Brushes.Black, at);
        }

        private void DrawScale(Graphics g, PlotXAxis a, Rectangle r)
        {
            if (!Usable(a)) return;
            using (var p = new Pen(a.Color))
            using (var b = new SolidBrush(a.ScaleDisplay.TickMajor.ForeColor))
            {
                g.DrawLine(p, r.Left, r.Bottom, r.Right, r.Bottom);
                foreach (var t in Ticks(a, r))
                {
                    float x = PX(a, t.Key, r);
                    if (x < r.Left || x > r.Right) continue;
                    bool major = t.Value is ScaleTickMajor;
                    g.DrawLine(p, x, r.Bottom, x, r.Bottom + (major ? 5 : 2));
                    var label = t.Value as ScaleTickMajor;
                    if (label != null && label.TextVisible)
                    {
                        string s = label.Text != "" ? label.Text : t.Key.ToString("0.##", CultureInfo.InvariantCulture);
                        SizeF sz = g.MeasureString(s, Font);
                        g.DrawString(s, Font, b, x - sz.Width / 2, r.Bottom + 5);
                    }
                }
            }
        }
        #endregion

        #region Mouse and keys
        private enum Drag { None, Scale, Cursor, Move, Left, Right, Top, Bottom }
        private Drag drag;
        private PlotDataCursorXY dragCursor;
        private int dragPointer;
        private PlotAnnotationBase pressed, focused;
        private Point last;
        private bool moved;

        private PlotAnnotationBase HitAnnotation(Point p)
        {
            return Annotations.Where(a => a.Visible && a.Enabled && a.Drawn.Contains(p)).OrderByDescending(a => a.Layer).FirstOrDefault();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Rectangle r = DataArea(ClientRectangle);
            last = e.Location; moved = false; drag = Drag.None;
            if (e.Button != MouseButtons.Left) return;
            if (e.Y > r.Bottom && ScaleShown) { drag = Drag.Scale; return; }
            if (ToolBarAdapter.DataCursorMode)
                foreach (PlotDataCursorXY c in DataCursors.Reverse())
                {
                    if (!c.Visible || !c.Enabled) continue;
                    float[] lines = CursorLines(c, r);
                    for (int i = 0; i < lines.Length; i++)
                        if (Math.Abs((Vertical(c) ? e.X : e.Y) - lines[i]) <= c.HitRegionSize + 2) { drag = Drag.Cursor; dragCursor = c; dragPointer = i; return; }
                }
            pressed = HitAnnotation(e.Location);
            if (pressed == null) return;
            if (pressed.CanFocus) { focused = pressed; Focus(); }
            pressed.RaiseMouse("MouseLeft", e);
            RectangleF d = pressed.Drawn;
            if (pressed.UserCanSize && pressed is PlotAnnotationRectangle)
            {
                if (Math.Abs(e.X - d.Left) <= 4) drag = Drag.Left;
                else if (Math.Abs(e.X - d.Right) <= 4) drag = Drag.Right;
                else if (Math.Abs(e.Y - d.Top) <= 4) drag = Drag.Top;
                else if (Math.Abs(e.Y - d.Bottom) <= 4) drag = Drag.Bottom;
            }
            if (drag == Drag.None && pressed.UserCanMove) drag = Drag.Move;
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Rectangle r = DataArea(ClientRectangle);
            int dx = e.X - last.X, dy = e.Y - last.Y;
            last = e.Location;
            if (dx != 0 || dy != 0) moved = true;
            if (drag == Drag.Scale && Usable(XAxes[0]))
            {
                XAxes[0].Min -= dx * XAxes[0].Span / r.Width;
                XAxes[0].RaiseMouseMove(e);
            }
            else if (drag == Drag.Cursor)
            {
                double pos = Vertical(dragCursor) ? (e.X - r.Left) / (double)r.Width : (r.Bottom - e.Y) / (double)r.Height;
                (dragPointer == 0 ? dragCursor.Pointer1 : dragCursor.Pointer2).Position = Math.Max(0, Math.Min(1, pos));
                MarkDirty();
            }
            else if (drag != Drag.None && pressed != null && Usable(pressed.XAxis) && Usable(pressed.YAxis))
            {
                double ux = dx * pressed.XAxis.Span / r.Width, uy = -dy * pressed.YAxis.Span / r.Height;
                var rect = pressed as PlotAnnotationRectangle;
                if (drag == Drag.Move) { pressed.X += ux; pressed.Y += uy; }
                else if (drag == Drag.Left) { rect.Width -= ux; rect.X += ux / 2; }
                else if (drag == Drag.Right) { rect.Width += ux; rect.X += ux / 2; }
                else if (drag == Drag.Top) { rect.Height += uy; rect.Y += uy / 2; }
                else if (drag == Drag.Bottom) { rect.Height -= uy; rect.Y += uy / 2; }
                pressed.RaiseMouse("MouseMove", e);
                pressed.RaiseBoundsChanged();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (pressed != null)
            {
                pressed.RaiseMouse("MouseUp", e);
                if (!moved) pressed.RaiseMouse("Click", e);
            }
            pressed = null; drag = Drag.None;
        }

        protected override void OnMouseDoubleClick(MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);
            HitAnnotation(e.Location)?.RaiseMouse("DoubleClick", e);
        }

        protected override bool IsInputKey(Keys keyData) { return focused != null || base.IsInputKey(keyData); }
        protected override void OnKeyDown(KeyEventArgs e) { base.OnKeyDown(e); if (focused != null && focused.Owner == this) focused.RaiseKey(true, e); }
        protected override void OnKeyUp(KeyEventArgs e) { base.OnKeyUp(e); if (focused != null && focused.Owner == this) focused.RaiseKey(false, e); }
        #endregion
    }

    public class Plot : PlotBase { }
}
