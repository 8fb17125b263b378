// Stands in for the SpreadsheetGear library (workbook sets, workbooks, worksheets, page setup), which cannot be had.
// Written from the callers in 001, 004, 008, 009 and 010; the workbook work is handed on to NPOI (.xls).
// The callers only use these as types, so they are plain classes under the names the callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using NPOI.DDF;
using NPOI.HSSF.Record;
using NPOI.HSSF.UserModel;
using N = NPOI.SS.UserModel;

namespace SpreadsheetGear
{
    public enum SheetVisibility { Visible, Hidden, VeryHidden }
    public enum FileFormat { Excel8 }
    public enum PasteType { All, Values }
    public enum PasteOperation { None }
    public enum LineStyle { None, Continuous }

    public static class Factory
    {
        public static IWorkbookSet GetWorkbookSet() { return new IWorkbookSet(); }
        public static IWorkbook GetWorkbook() { return GetWorkbookSet().Workbooks.Add(); }
        public static IWorkbook GetWorkbook(string path) { return GetWorkbookSet().Workbooks.Open(path); }
    }

    public class IWorkbookSet
    {
        readonly object _lock = new object();
        public IWorkbooks Workbooks { get; }
        internal IWorkbookSet() { Workbooks = new IWorkbooks(this); }
        public void GetLock() { Monitor.Enter(_lock); }
        /// <summary>Raised when the lock is let go, so that views show the changes made under it.</summary>
        internal event Action Released;
        public void ReleaseLock()
        {
            if (Monitor.IsEntered(_lock)) Monitor.Exit(_lock);
            if (!Monitor.IsEntered(_lock)) Released?.Invoke();
        }
        public void CalculateFullRebuild()
        {
            foreach (IWorkbook wb in Workbooks) { wb.Eval.ClearAllCachedResultValues(); wb.Eval.EvaluateAll(); }
        }
    }

    public class IWorkbooks : IEnumerable
    {
        readonly IWorkbookSet _set;
        readonly List<IWorkbook> _books = new List<IWorkbook>();
        internal IWorkbooks(IWorkbookSet set) { _set = set; }
        public int Count { get { return _books.Count; } }
        public IWorkbook this[int index] { get { return _books[index]; } }
        public IEnumerator GetEnumerator() { return _books.GetEnumerator(); }

        internal IWorkbook Add()
        {
            var book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            return Keep(new IWorkbook(_set, book, null));
        }

        public IWorkbook Open(string path)
        {
            // A .csv file becomes a workbook of one sheet named after the file; anything else is read as .xls.
            if (path.EndsWith(".csv", StringComparison.OrdinalIgnoreCase))
                return Keep(new IWorkbook(_set, ReadCsv(path), path));
            // Any file that is not .csv must be an .xls workbook here, and OpenFromStream below
            // also reads only .xls. SpreadsheetGear can open .xlsx workbooks as well.
            using (var fs = File.OpenRead(path))
                return Keep(new IWorkbook(_set, new HSSFWorkbook(fs), path));
        }

        public IWorkbook OpenFromStream(Stream stream) { return Keep(new IWorkbook(_set, new HSSFWorkbook(stream), null)); }

        IWorkbook Keep(IWorkbook wb) { _books.Add(wb); return wb; }

        static HSSFWorkbook ReadCsv(string path)
        {
            var book = new HSSFWorkbook();
            N.ISheet sheet = book.CreateSheet(Path.GetFileNameWithoutExtension(path));
            int r = 0;
            foreach (string line in File.ReadAllLines(path))
            {
                N.IRow row = sheet.CreateRow(r++);
                int c = 0;
                foreach (string field in SplitCsv(line))
                {
                    double d;
                    if (double.TryParse(field, NumberStyles.Float, CultureInfo.InvariantCulture, out d)) row.CreateCell(c).SetCellValue(d);
                    else if (field.Length > 0) row.CreateCell(c).SetCellValue(field);
                    c++;
                }
            }
            return book;
        }

        static IEnumerable<string> SplitCsv(string line)
        {
            var field = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (quoted && ch == '"' && i + 1 < line.Length && line[i + 1] == '"') { field.Append('"'); i++; }
                else if (ch == '"') quoted = !quoted;
                else if (ch == ',' && !quoted) { yield return field.ToString(); field.Clear(); }
                else field.Append(ch);
            }
            yield return field.ToString();
        }
    }

    /// <summary>
    /// These flags are kept in memory only and are never written to the .xls file, whereas
    /// SpreadsheetGear saves such window settings with the workbook.
    /// </summary>
    public class IWorkbookWindowInfo
    {
        public bool DisplayHorizontalScrollBar { get; set; } = true;
        public bool DisplayWorkbookTabs { get; set; } = true;
    }

    public class IWorkbook
    {
        internal readonly HSSFWorkbook Book;
        internal readonly N.IFormulaEvaluator Eval;
        readonly Dictionary<N.ISheet, IWorksheet> _sheets = new Dictionary<N.ISheet, IWorksheet>();
        public IWorkbookSet WorkbookSet { get; }
        public IWorksheets Worksheets { get; }
        public IWorkbookWindowInfo WindowInfo { get; } = new IWorkbookWindowInfo();
        internal string FullName { get; private set; }

        internal IWorkbook(IWorkbookSet set, HSSFWorkbook book, string path)
        {
            WorkbookSet = set; Book = book; FullName = path;
            Eval = book.GetCreationHelper().CreateFormulaEvaluator();
            Worksheets = new IWorksheets(this);
        }

        internal IWorksheet Wrap(N.ISheet sheet)
        {
            if (sheet == null) return null;
            IWorksheet ws;
            if (!_sheets.TryGetValue(sheet, out ws)) _sheets[sheet] = ws = new IWorksheet(this, sheet);
            return ws;
        }

        public IWorksheet ActiveWorksheet
        {
            get { return Worksheets[Book.ActiveSheetIndex]; }
            set { value.Select(); }
        }

        public void Save() { SaveAs(FullName, FileFormat.Excel8); }

        /// <summary>
        /// The format argument is not read: the workbook is always written as .xls through NPOI.
        /// SpreadsheetGear writes the file in the format it is given.
        /// </summary>
        public void SaveAs(string path, FileFormat format)
        {
            using (var fs = File.Create(path)) Book.Write(fs);
            FullName = path;
        }
    }

    public class IWorksheets : IEnumerable
    {
        readonly IWorkbook _wb;
        internal IWorksheets(IWorkbook wb) { _wb = wb; }
        public int Count { get { return _wb.Book.NumberOfSheets; } }
        public IWorksheet this[int index] { get { return _wb.Wrap(_wb.Book.GetSheetAt(index)); } }
        public IWorksheet this[string name] { get { return _wb.Wrap(_wb.Book.GetSheet(name)); } }
        public IEnumerator GetEnumerator()
        {
            var all = new List<IWorksheet>();
            for (int i = 0; i < Count; i++) all.Add(this[i]);
            return all.GetEnumerator();
        }
    }

    public class ISheet
    {
        internal readonly IWorkbook Wb;
        internal readonly N.ISheet Sheet;
        internal ISheet(IWorkbook wb, N.ISheet sheet) { Wb = wb; Sheet = sheet; }

        internal int Index { get { return Wb.Book.GetSheetIndex(Sheet); } }
        public string Name { get { return Sheet.SheetName; } set { Wb.Book.SetSheetName(Index, value); } }

        public SheetVisibility Visible
        {
            get { return Wb.Book.IsSheetVeryHidden(Index) ? SheetVisibility.VeryHidden : Wb.Book.IsSheetHidden(Index) ? SheetVisibility.Hidden : SheetVisibility.Visible; }
            set { Wb.Book.SetSheetHidden(Index, (N.SheetState)value); }
        }

        public void Select()
        {
            Wb.Book.SetActiveSheet(Index);
            Wb.Book.SetSelectedTab(Index);
        }

        public void Delete() { Wb.Book.RemoveSheetAt(Index); }

        /// <summary>Copies this sheet, in its own or another workbook, to the place after the given sheet.</summary>
        public ISheet CopyAfter(ISheet after)
        {
            HSSFWorkbook dest = after.Wb.Book;
            N.ISheet copy;
            if (dest == Wb.Book)
                copy = dest.CloneSheet(Index);
            else
            {
                string name = dest.GetSheet(Name) == null ? Name : Name + " (2)";
                ((HSSFSheet)Sheet).CopyTo(dest, name, true, true);
                copy = dest.GetSheet(name);
            }
            dest.SetSheetOrder(copy.SheetName, after.Index + 1);
            return after.Wb.Wrap(copy);
        }
    }

    public class IWorksheetWindowInfo
    {
        readonly N.ISheet _s;
        internal IWorksheetWindowInfo(N.ISheet s) { _s = s; }
        public bool DisplayHeadings { get { return _s.DisplayRowColHeadings; } set { _s.DisplayRowColHeadings = value; } }
        public bool DisplayGridlines { get { return _s.DisplayGridlines; } set { _s.DisplayGridlines = value; } }
        public bool DisplayFormulas { get { return _s.DisplayFormulas; } set { _s.DisplayFormulas = value; } }
    }

    public class IPageSetup
    {
        readonly N.ISheet _s;
        internal IPageSetup(N.ISheet s) { _s = s; }
        public int FitToPagesTall { get { return _s.PrintSetup.FitHeight; } set { _s.PrintSetup.FitHeight = (short)value; } }
        public int FitToPagesWide { get { return _s.PrintSetup.FitWidth; } set { _s.PrintSetup.FitWidth = (short)value; } }
        public bool FitToPages { get { return _s.FitToPage; } set { _s.FitToPage = value; } }
        public double FooterMargin { get { return _s.GetMargin(N.MarginType.FooterMargin); } set { _s.SetMargin(N.MarginType.FooterMargin, value); } }
        public double BottomMargin { get { return _s.GetMargin(N.MarginType.BottomMargin); } set { _s.SetMargin(N.MarginType.BottomMargin, value); } }
    }

    public class IWorksheet : ISheet
    {
        internal IWorksheet(IWorkbook wb, N.ISheet sheet) : base(wb, sheet) { }

        /// <summary>The range last selected on this sheet (null until something is selected).</summary>
        internal IRange Selection;

        public IWorksheetWindowInfo WindowInfo { get { return new IWorksheetWindowInfo(Sheet); } }
        public IPageSetup PageSetup { get { return new IPageSetup(Sheet); } }
        public IRange Cells { get { return new IRange(this, 0, 0, IRange.MaxRow, IRange.MaxCol); } }
        public IRange Range { get { return Cells; } }

        /// <summary>From the first to the last cell that holds anything (A1 on an empty sheet).</summary>
        public IRange UsedRange
        {
            get
            {
                if (Sheet.PhysicalNumberOfRows == 0) return new IRange(this, 0, 0, 0, 0);
                int first = int.MaxValue;
                for (int r = Sheet.FirstRowNum; r <= Sheet.LastRowNum; r++)
                {
                    N.IRow row = Sheet.GetRow(r);
                    if (row != null && row.FirstCellNum >= 0) first = Math.Min(first, row.FirstCellNum);
                }
                return new IRange(this, Sheet.FirstRowNum, first == int.MaxValue ? 0 : first, Sheet.LastRowNum, Math.Max(LastColumn, 0));
            }
        }

        internal int LastColumn
        {
            get
            {
                int last = -1;
                for (int r = Sheet.FirstRowNum; r <= Sheet.LastRowNum; r++)
                {
                    N.IRow row = Sheet.GetRow(r);
                    if (row != null) last = Math.Max(last, row.LastCellNum - 1);
                }
                return last;
            }
        }

        /// <summary>The .xls format holds the whole workbook.</summary>
        public void SaveAs(string path, FileFormat format) { Wb.SaveAs(path, format); }

        public bool ProtectContents { get { return Sheet.Protect; } set { Sheet.ProtectSheet(value ? "" : null); } }
        public void Protect(string password) { Sheet.ProtectSheet(password ?? ""); }
        /// <summary>
        /// The password is ignored, so any password, even a wrong one, removes the protection.
        /// SpreadsheetGear lifts a password protection only when it is given that password.
        /// </summary>
        public void Unprotect(string password) { Sheet.ProtectSheet(null); }

        global::SpreadsheetGear.Shapes.IShapes _shapes;
        public global::SpreadsheetGear.Shapes.IShapes Shapes
        {
            get { return _shapes ?? (_shapes = new global::SpreadsheetGear.Shapes.IShapes((HSSFSheet)Sheet)); }
        }
    }
}

namespace SpreadsheetGear.Charts
{
    public class IChartTitle { public string Text { get; internal set; } }
    public class IChart { public IChartTitle ChartTitle { get; internal set; } }
}

namespace SpreadsheetGear.Shapes
{
    /// <summary>The charts of a sheet (the only shapes the callers look at); Visible is kept in memory only.</summary>
    public class IShape
    {
        public global::SpreadsheetGear.Charts.IChart Chart { get; internal set; }
        public bool Visible { get; set; } = true;
        /// <summary>The chart as NPOI reads it, and its place on the sheet (null when the file gives none).</summary>
        internal HSSFChart Source;
        internal EscherClientAnchorRecord Anchor;
    }

    public class IShapes
    {
        readonly List<IShape> _shapes = new List<IShape>();
        internal IShapes(HSSFSheet sheet)
        {
            // Each chart's records follow the drawing record that anchors it, so the n-th anchor is the n-th chart's.
            var anchors = new List<EscherClientAnchorRecord>();
            foreach (RecordBase r in sheet.Sheet.Records)
            {
                var drawing = r as DrawingRecord;
                if (drawing == null) continue;
                var factory = new DefaultEscherRecordFactory();
                EscherRecord top = factory.CreateRecord(drawing.RecordData, 0);
                top.FillFields(drawing.RecordData, 0, factory);
                anchors.Add(FindAnchor(top));
            }
            HSSFChart[] charts = HSSFChart.GetSheetCharts(sheet);
            for (int i = 0; i < charts.Length; i++)
                _shapes.Add(new IShape
                {
                    Chart = new global::SpreadsheetGear.Charts.IChart { ChartTitle = new global::SpreadsheetGear.Charts.IChartTitle { Text = charts[i].ChartTitle } },
                    Source = charts[i],
                    Anchor = i < anchors.Count ? anchors[i] : null
                });
        }

        static EscherClientAnchorRecord FindAnchor(EscherRecord e)
        {
            if (e is EscherClientAnchorRecord) return (EscherClientAnchorRecord)e;
            foreach (EscherRecord child in e.ChildRecords)
            {
                EscherClientAnchorRecord found = FindAnchor(child);
                if (found != null) return found;
            }
            return null;
        }
        public int Count { get { return _shapes.Count; } }
        public IShape this[int index] { get { return _shapes[index]; } }
    }
}
