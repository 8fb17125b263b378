// Stands in for the Syncfusion Windows Forms task bar (XPTaskBar, XPTaskBarBox, XPTaskBarItem, XPMenus.BarItem),
// which cannot be had. Written from the callers in 010: a plain panel of boxes, each a header and one link per
// item; clicking a link raises the box's ItemClick with that item. Theme, colour and padding settings are kept only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public delegate void XPTaskBarItemClickHandler(object sender, XPTaskBarItemClickArgs e);

    public class XPTaskBarItemClickArgs : EventArgs
    {
        public XPTaskBarItem XPTaskBarItem { get; }
        public XPTaskBarItemClickArgs(XPTaskBarItem item) { XPTaskBarItem = item; }
    }

    /// <summary>An item of a box; in a form's resources it is written as "Name;Text".</summary>
    [TypeConverter(typeof(XPTaskBarItemConverter))]
    public class XPTaskBarItem
    {
        public string Name { get; set; }
        public string Text { get; set; }
    }

    public class XPTaskBarItemConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) { return sourceType == typeof(string); }
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string[] parts = ((string)value).Split(new[] { ';' }, 2);
            return new XPTaskBarItem { Name = parts[0], Text = parts.Length > 1 ? parts[1] : parts[0] };
        }
    }

    /// <summary>The boxes stacked from the top, in the order added.</summary>
    public class XPTaskBar : Panel, ISupportInitialize
    {
        public bool ThemesEnabled { get; set; }
        public int VerticalPadding { get; set; }
        public XPTaskBar() { AutoScroll = true; }
        public void BeginInit() { }
        public void EndInit()
        {
            // Docked controls are laid out from the last in the collection; the first box added goes on top.
            Control[] boxes = new Control[Controls.Count];
            Controls.CopyTo(boxes, 0);
            for (int i = 0; i < boxes.Length; i++) { boxes[i].Dock = DockStyle.Top; Controls.SetChildIndex(boxes[i], boxes.Length - 1 - i); }
        }
    }

    public class XPTaskBarBox : Panel
    {
        readonly Label _header = new Label { Dock = DockStyle.Top, Font = new Font(Control.DefaultFont, FontStyle.Bold), Height = 24, TextAlign = ContentAlignment.MiddleLeft };
        public Color HeaderBackColor { get; set; }
        public int HeaderImageIndex { get; set; }
        public bool HitTaskBoxArea { get; set; }
        public Color HotTrackColor { get; set; }
        public Color ItemBackColor { get; set; }
        public ItemCollection Items { get; }
        public event XPTaskBarItemClickHandler ItemClick;

        public XPTaskBarBox()
        {
            Items = new ItemCollection(this);
            Controls.Add(_header);
            Height = _header.Height + 4;
        }

        public override string Text { get { return _header.Text; } set { _header.Text = value; } }

        void Add(XPTaskBarItem item)
        {
            var link = new LinkLabel { Text = item.Text, AutoSize = false, Height = 20, Left = 12, Top = Height - 4, Width = Width - 16, Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top };
            link.LinkClicked += (s, e) => ItemClick?.Invoke(this, new XPTaskBarItemClickArgs(item));
            Controls.Add(link);
            Height += link.Height;
        }

        public class ItemCollection : List<XPTaskBarItem>
        {
            readonly XPTaskBarBox _box;
            internal ItemCollection(XPTaskBarBox box) { _box = box; }
            public new void AddRange(IEnumerable<XPTaskBarItem> items) { foreach (XPTaskBarItem i in items) { Add(i); _box.Add(i); } }
        }
    }
}

namespace Syncfusion.Windows.Forms.Tools.XPMenus
{
    /// <summary>A menu bar command; the callers build it but put it on no bar.</summary>
    public class BarItem : Component
    {
        public string ID { get; set; }
        public int PaddingForThemesX { get; set; }
        public int PaddingForThemesY { get; set; }
        public string ShortcutText { get; set; }
        public string Text { get; set; }
    }
}
