// Stand-in for the Iocomp plotting library: the small style parts (pens, fills, traces, scales, ticks)
// that the plot objects carry and its callers set.
using System;
using System.Collections.Generic;
using System.Drawing;
using Iocomp.Types;

namespace Iocomp.Classes
{
    public class PlotPen
    {
        public Color Color { get; set; } = Color.Black;
        public bool Visible { get; set; } = true;
        public double Thickness { get; set; } = 1;
        public PlotPenStyle Style { get; set; }
    }
    public class PlotBrush
    {
        public bool Visible { get; set; } = true;
        public PlotBrushStyle Style { get; set; }
        public Color SolidColor { get; set; } = Color.White;
        public Color HatchForeColor { get; set; } = Color.Black;
    }
    public class PlotFill
    {
        public bool Visible { get; set; } = true;
        public PlotPen Pen { get; } = new PlotPen();
        public PlotBrush Brush { get; } = new PlotBrush();
    }
    public class PlotTrace
    {
        public double Thickness { get; set; } = 1;
        public bool Visible { get; set; } = true;
        public Color Color { get; set; } = Color.Black;
    }
    public class PlotMarkers
    {
        public PlotFill Fill { get; } = new PlotFill();
        public Color ForeColor { get; set; } = Color.Black;
        public int Size { get; set; } = 3;
        public PlotMarkerStyle Style { get; set; }
        public bool Visible { get; set; }
    }
    public class PlotLine
    {
        public double Thickness { get; set; } = 1;
    }
    public class PlotHint
    {
        public PlotFill Fill { get; } = new PlotFill();
        public double Position { get; set; } = 0.5;
        public bool Visible { get; set; } = true;
    }
    public class PlotDataCursorPointer
    {
        private double position;
        /// <summary>Fraction (0..1) of the visible axis span.</summary>
        public double Position
        {
            get { return position; }
            set { if (value == position) return; position = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs()); }
        }
        public event Iocomp.Delegates.PropertyChangeEventHandler PropertyChanged;
    }
    public class PlotTracking
    {
        public bool Enabled { get; set; } = true;
    }
    public class PlotGridLine
    {
        public PlotPenStyle Style { get; set; }
        public bool Visible { get; set; } = true;
    }
    public class PlotGridLines
    {
        public bool Visible { get; set; }
        public Color Color { get; set; } = Color.Gray;
        public PlotGridLine Major { get; } = new PlotGridLine();
        public PlotGridLine Mid { get; } = new PlotGridLine();
        public PlotGridLine Minor { get; } = new PlotGridLine { Visible = false };
    }
    public class TextAlignment
    {
        public StringAlignment Style { get; set; } = StringAlignment.Center;
        public double Margin { get; set; }
    }
    public class TextLayoutBase
    {
        public TextAlignment AlignmentHorizontal { get; } = new TextAlignment();
        public TextAlignment AlignmentVertical { get; } = new TextAlignment();
    }
    public class PlotTitle
    {
        public string Text { get; set; } = "";
        public double MarginSpacing { get; set; }
        public PlotFill Fill { get; } = new PlotFill();
        public TextLayoutBase TextLayout { get; } = new TextLayoutBase();
    }
    public class ScaleRange
    {
        private double span = 10, min;
        public double Span { get { return span; } set { if (value == span) return; span = value; Raise(); } }
        public double Min { get { return min; } set { if (value == min) return; min = value; Raise(); } }
        public event Iocomp.Delegates.PropertyChangeEventHandler PropertyChanged;
        private void Raise() { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs()); }
    }
    public class ScaleGeneratorBase
    {
        public int MinorCount { get; set; } = 1;
        public bool MidIncluded { get; set; }
    }
    public class ScaleGeneratorAuto : ScaleGeneratorBase
    {
        public double DesiredIncrement { get; set; } = 10;
    }
    public class ScaleGeneratorFixed : ScaleGeneratorBase
    {
        public int MajorCount { get; set; } = 5;
    }
    public class ScaleTickBase
    {
        public int Length { get; set; } = 5;
        public Color Color { get; set; } = Color.Black;
        public double Value { get; set; }
    }
    public class ScaleTickLabel : ScaleTickBase
    {
        public int TextMargin { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public bool TextVisible { get; set; } = true;
        public string Text { get; set; } = "";
    }
    public class ScaleTickMajor : ScaleTickLabel { }
    public class ScaleTickMid : ScaleTickLabel { }
    public class ScaleTickMinor : ScaleTickBase { }
    public class TextFormatDouble
    {
        public string DateTimeFormat { get; set; } = "";
        public PrecisionStyle PrecisionStyle { get; set; }
    }
    public class ScaleDisplay
    {
        internal PlotAxis Axis;
        public bool AntiAliasEnabled { get; set; }
        public int Margin { get; set; }
        public bool Visible { get; set; } = true;
        public bool LineInnerVisible { get; set; } = true;
        public double TextWidthMinValue { get; set; }
        public ScaleGeneratorStyle GeneratorStyle { get; set; }
        public ScaleGeneratorAuto GeneratorAuto { get; } = new ScaleGeneratorAuto();
        public ScaleGeneratorFixed GeneratorFixed { get; } = new ScaleGeneratorFixed();
        public TextFormatDouble TextFormatting { get; } = new TextFormatDouble();
        public ScaleTickMajor TickMajor { get; } = new ScaleTickMajor();
        public ScaleTickMid TickMid { get; } = new ScaleTickMid();
        public ScaleTickMinor TickMinor { get; } = new ScaleTickMinor();
        /// <summary>Ticks given by the caller; when empty the plot spaces ticks by the generator.</summary>
        public List<ScaleTickBase> TickList { get; } = new List<ScaleTickBase>();
        public void AddTickMajor(double value, bool textVisible) { TickList.Add(new ScaleTickMajor { Value = value, TextVisible = textVisible }); }
        public void AddTickMid(double value, bool textVisible) { TickList.Add(new ScaleTickMid { Value = value, TextVisible = textVisible }); }
        public void AddTickMinor(double value, bool textVisible) { TickList.Add(new ScaleTickMinor { Value = value }); }
        /// <summary>Pixels the axis covers in the data area of its plot.</summary>
        public int PixelsSpan
        {
            get
            {
                Rectangle r = Axis?.Owner == null ? Rectangle.Empty : Axis.Owner.DataArea(Axis.Owner.ClientRectangle);
                return Axis is PlotXAxis ? r.Width : r.Height;
            }
        }
    }
}
