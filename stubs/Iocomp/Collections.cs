// Stand-in for the Iocomp plotting library: the object collections of a plot (name lookup that ignores
// case, ObjectAdded after the append) and their property text, a plain "Key=Value" format of this
// stand-in: one "Object=<class>" line, one line per property, "End=" closing each object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using Iocomp.Delegates;
using Iocomp.Instrumentation.Plotting;

namespace Iocomp.Classes
{
    public class PlotObjectCollection<T> : IEnumerable<T> where T : PlotObject
    {
        internal readonly List<T> Items = new List<T>();
        internal PlotBase Owner;
        public event AddRemoveObjectEventHandler ObjectAdded;
        public event AddRemoveObjectEventHandler ObjectRemoved;

        public int Count => Items.Count;
        public T this[int index] => Items[index];
        /// <summary>The first item of that name, ignoring case; null when there is none.</summary>
        public T this[string name] => Items.Find(o => string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
        public int IndexOf(T item) => Items.IndexOf(item);
        public int Add(T item)
        {
            item.Owner = Owner;
            Items.Add(item);
            Owner?.MarkDirty();
            ObjectAdded?.Invoke(this, new ObjectEventArgs(item));
            return Items.Count - 1;
        }
        public void Remove(T item) { if (Items.Remove(item)) Removed(item); }
        public void RemoveAt(int index) { T item = Items[index]; Items.RemoveAt(index); Removed(item); }
        public void Clear() { foreach (T item in Items.ToArray()) Remove(item); }
        private void Removed(T item)
        {
            item.Owner = null;
            Owner?.MarkDirty();
            ObjectRemoved?.Invoke(this, new ObjectEventArgs(item));
        }
        public IEnumerator<T> GetEnumerator() => Items.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => Items.GetEnumerator();

        public void SavePropertiesToStream(StreamWriter sw)
        {
            foreach (T item in Items) PropertyText.Write(sw, item);
            sw.Flush();
        }
        /// <summary>Replaces the items with those in the text.</summary>
        public void LoadPropertiesFromStream(StreamReader sr)
        {
            Clear();
            foreach (PlotObject o in PropertyText.Read(sr))
                if (o is T) Add((T)o);
        }
    }

    public class PlotChannelCollection : PlotObjectCollection<PlotChannelBase>
    {
        public TypedLookup<PlotChannelTrace> Trace => new TypedLookup<PlotChannelTrace>(this);
        public TypedLookup<PlotChannelTraceXY> TraceXY => new TypedLookup<PlotChannelTraceXY>(this);
    }
    /// <summary>Channel lookup by kind: null when the item is of another kind.</summary>
    public class TypedLookup<TItem> where TItem : PlotChannelBase
    {
        private readonly PlotChannelCollection channels;
        internal TypedLookup(PlotChannelCollection c) { channels = c; }
        public TItem this[string name] => channels[name] as TItem;
        public TItem this[int index] => channels[index] as TItem;
    }
    public class PlotAnnotationBaseCollection : PlotObjectCollection<PlotAnnotationBase> { }
    public class PlotLimitBaseCollection : PlotObjectCollection<PlotLimitBase> { }
    public class PlotDataCursorCollection : PlotObjectCollection<PlotDataCursorXY> { }
    public class PlotDataViewCollection : PlotObjectCollection<PlotDataView> { }
    public class PlotXAxisCollection : PlotObjectCollection<PlotXAxis> { }
    public class PlotYAxisCollection : PlotObjectCollection<PlotYAxis> { }

    /// <summary>
    /// The property text. Values are invariant-culture; text is escaped (\\, \n, \r, \uXXXX for ';' and
    /// anything outside printable ASCII) so that it stays on one ASCII line through the .ltc reader.
    /// </summary>
    internal static class PropertyText
    {
        public static void Write(TextWriter w, PlotObject o)
        {
            w.WriteLine("Object=" + o.GetType().Name);
            foreach (string path in o.Saved)
            {
                object v = Get(o, path);
                if (v != null) w.WriteLine(path + "=" + Escape(ToText(v)));
            }
            w.WriteLine("End=");
        }

        public static List<PlotObject> Read(StreamReader sr)
        {
            // A reader handed on after reading ahead (its stream rewound by the caller) starts again
            // from the stream's position.
            sr.DiscardBufferedData();
            var list = new List<PlotObject>();
            PlotObject o = null;
            string line;
            while ((line = sr.ReadLine()) != null)
            {
                int eq = line.IndexOf('=');
                if (eq < 0) continue;
                string key = line.Substring(0, eq).Trim(), value = Unescape(line.Substring(eq + 1));
                if (key == "Object")
                {
                    Type t = typeof(PlotObject).Assembly.GetType("Iocomp.Classes." + value.Trim());
                    o = t != null && typeof(PlotObject).IsAssignableFrom(t) ? (PlotObject)Activator.CreateInstance(t) : null;
                }
                else if (key == "End") { if (o != null) list.Add(o); o = null; }
                else if (o != null) Set(o, key, value);
            }
            return list;
        }

        private static object Get(object o, string path)
        {
            foreach (string p in path.Split('.'))
            {
                if (o == null) return null;
                o = o.GetType().GetProperty(p).GetValue(o, null);
            }
            return o;
        }

        internal static void Set(object o, string path, string text)
        {
            string[] parts = path.Split('.');
            for (int i = 0; i < parts.Length - 1 && o != null; i++)
                o = o.GetType().GetProperty(parts[i])?.GetValue(o, null);
            var prop = o?.GetType().GetProperty(parts[parts.Length - 1]);
            if (prop == null || !prop.CanWrite) return;
            try { prop.SetValue(o, FromText(prop.PropertyType, text), null); }
            catch (FormatException) { }
        }

        private static string ToText(object v)
        {
            if (v is double) return ((double)v).ToString("R", CultureInfo.InvariantCulture);
            if (v is Color) { Color c = (Color)v; return c.IsKnownColor ? c.Name : c.ToArgb().ToString("X8"); }
            if (v is Font) { Font f = (Font)v; return (f.OriginalFontName ?? f.Name) + "|" + f.Size.ToString("R", CultureInfo.InvariantCulture) + "|" + (int)f.Style; }
            if (v is Image)
            {
                using (var ms = new MemoryStream()) { new Bitmap((Image)v).Save(ms, System.Drawing.Imaging.ImageFormat.Png); return Convert.ToBase64String(ms.ToArray()); }
            }
            return Convert.ToString(v, CultureInfo.InvariantCulture);
        }

        private static object FromText(Type t, string s)
        {
            if (t == typeof(string)) return s;
            if (t == typeof(double)) return double.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(int)) return int.Parse(s, CultureInfo.InvariantCulture);
            if (t == typeof(bool)) return bool.Parse(s);
            if (t.IsEnum) return Enum.Parse(t, s);
            if (t == typeof(Color))
            {
                int argb;
                return int.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb) && s.Length == 8 ? Color.FromArgb(argb) : Color.FromName(s);
            }
            if (t == typeof(Font))
            {
                string[] f = s.Split('|');
                return new Font(f[0], float.Parse(f[1], CultureInfo.InvariantCulture), (FontStyle)int.Parse(f[2]));
            }
            if (t == typeof(Image)) return new Bitmap(new MemoryStream(Convert.FromBase64String(s)));
            throw new FormatException(t.Name);
        }

        private static string Escape(string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                if (c == '\\') sb.Append("\\\\");
                else if (c == '\n') sb.Append("\\n");
                else if (c == '\r') sb.Append("\\r");
                else if (c < ' ' || c > '~' || c == ';') sb.Append("\\u").Append(((int)c).ToString("X4"));
                else sb.Append(c);
            }
            return sb.ToString();
        }

        internal static string Unescape(string s)
        {
            if (s.IndexOf('\\') < 0) return s;
            var sb = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                char c = s[i];
                if (c != '\\' || i + 1 >= s.Length) { sb.Append(c); continue; }
                char n = s[++i];
                if (n == 'n') sb.Append('\n');
                else if (n == 'r') sb.Append('\r');
                else if (n == 'u' && i + 4 < s.Length) { sb.Append((char)Convert.ToInt32(s.Substring(i + 1, 4), 16)); i += 4; }
                else sb.Append(n);
            }
            return sb.ToString();
        }
    }
}
