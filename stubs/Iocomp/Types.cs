// Stand-in for the Iocomp plotting library: the enums, delegates and event arguments its callers name.
using System;

namespace Iocomp.Types
{
    public enum BorderStyleControl { None, Sunken, Raised, Flat }
    public enum PlotDataCursorMultipleStyle { Vertical, Horizontal, DeltaX, DeltaY }
    public enum PlotPrintSizingStyle { Scaled, Fit }
    public enum PlotPenStyle { Solid, Dash, Dot }
    public enum ScaleGeneratorStyle { Auto, Fixed, PerpendicularIncrement }
    public enum PrecisionStyle { FixedDecimalPoints, StringRounding }
    public enum PlotBrushStyle { Solid, Hatch }
    public enum PlotMarkerStyle { Circle, Square, X, Plus }
}

namespace Iocomp.Classes
{
    public class PropertyChangedEventArgs : EventArgs { }
    public class ObjectEventArgs : EventArgs
    {
        public ObjectEventArgs(object item) { Item = item; }
        public object Item { get; private set; }
    }
    public class BoundsEventArgs : EventArgs { }
    public class PlotDataCursorCustomizeHintTextEventArgs : EventArgs
    {
        public string Text { get; set; }
    }
}

namespace Iocomp.Delegates
{
    public delegate void PropertyChangeEventHandler(object sender, Iocomp.Classes.PropertyChangedEventArgs e);
    public delegate void AddRemoveObjectEventHandler(object sender, Iocomp.Classes.ObjectEventArgs e);
    public delegate void PlotDataCursorCustomizeHintTextEventHandler(object sender, Iocomp.Classes.PlotDataCursorCustomizeHintTextEventArgs e);
    public delegate void BoundsChangeEventHandler(object sender, Iocomp.Classes.BoundsEventArgs e);
}
