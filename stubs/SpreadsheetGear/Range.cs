// Stands in for SpreadsheetGear's ranges and styles (IRange, IStyle), which cannot be had.
// Written from the callers in 001, 004, 008, 009 and 010; cells are NPOI cells of an .xls workbook.
// Addresses given to a range are relative to its top-left cell; whole rows/columns ("B:G", "2:2") stay whole.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using NPOI.HSSF.UserModel;
using N = NPOI.SS.UserModel;

namespace SpreadsheetGear
{
    public class IRange : IEnumerable
    {
        internal const int MaxRow = 65535, MaxCol = 255;
        internal readonly IWorksheet Ws;
        internal readonly int R1, C1, R2, C2;
        readonly int _by; // what the range enumerates: 0 cells, 1 rows, 2 columns

        internal IRange(IWorksheet ws, int r1, int c1, int r2, int c2, int by = 0)
        {
            Ws = ws; R1 = r1; C1 = c1; R2 = Math.Min(r2, MaxRow); C2 = Math.Min(c2, MaxCol); _by = by;
        }

        N.ISheet S { get { return Ws.Sheet; } }
        bool WholeColumns { get { return R1 == 0 && R2 == MaxRow; } }
        // The part of a whole row/column that holds anything.
        int RowEnd { get { return R2 == MaxRow ? Math.Min(R2, S.LastRowNum) : R2; } }
        int ColEnd { get { return C2 == MaxCol ? Math.Min(C2, Ws.LastColumn) : C2; } }

        public IRange this[string address]
        {
            get
            {
                string[] parts = address.Split(':');
                int c1, r1, c2, r2;
                Parse(parts[0], out c1, out r1);
                Parse(parts[parts.Length - 1], out c2, out r2);
                bool wholeCols = r1 < 0, wholeRows = c1 < 0;
                return new IRange(Ws, wholeCols ? 0 : R1 + r1, wholeRows ? 0 : C1 + c1, wholeCols ? MaxRow : R1 + r2, wholeRows ? MaxCol : C1 + c2);
            }
        }

        static void Parse(string part, out int col, out int row)
        {
            col = 0; row = -1;
            int i = 0, n = 0;
            part = part.Replace("$", "").ToUpperInvariant();
            for (; i < part.Length && char.IsLetter(part[i]); i++) n = n * 26 + part[i] - 'A' + 1;
            col = n - 1;
            if (i < part.Length) row = int.Parse(part.Substring(i), CultureInfo.InvariantCulture) - 1;
        }

        public IRange this[int row, int column] { get { return new IRange(Ws, R1 + row, C1 + column, R1 + row, C1 + column); } }
        public IRange this[int row1, int column1, int row2, int column2] { get { return new IRange(Ws, R1 + row1, C1 + column1, R1 + row2, C1 + column2); } }

        public IRange Cells { get { return new IRange(Ws, R1, C1, R2, C2); } }
        public IRange Rows { get { return new IRange(Ws, R1, C1, R2, C2, 1); } }
        public IRange Columns { get { return new IRange(Ws, R1, C1, R2, C2, 2); } }
        public IRange EntireRow { get { return new IRange(Ws, R1, 0, R2, MaxCol); } }
        public int RowCount { get { return R2 - R1 + 1; } }
        public int ColumnCount { get { return C2 - C1 + 1; } }

        /// <summary>
        /// Whole rows and columns are walked only up to the last row or column that holds anything,
        /// and the same limit applies to the Value setter, styling and copying through Each.
        /// SpreadsheetGear's enumeration of such a range covers every cell in it.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            var list = new List<IRange>();
            if (_by == 2) for (int c = C1; c <= ColEnd; c++) list.Add(new IRange(Ws, R1, c, R2, c));
            else if (_by == 1) for (int r = R1; r <= RowEnd; r++) list.Add(new IRange(Ws, r, C1, r, C2));
            else Each((r, c) => list.Add(new IRange(Ws, r, c, r, c)));
            return list.GetEnumerator();
        }

        void Each(Action<int, int> action)
        {
            int re = RowEnd, ce = ColEnd;
            for (int r = R1; r <= re; r++)
                for (int c = C1; c <= ce; c++) action(r, c);
        }

        internal N.ICell Cell(int r, int c, bool create)
        {
            N.IRow row = S.GetRow(r) ?? (create ? S.CreateRow(r) : null);
            if (row == null) return null;
            return row.GetCell(c) ?? (create ? row.CreateCell(c) : null);
        }

        static object Read(IWorkbook wb, N.ICell cell)
        {
            if (cell == null) return null;
            N.CellType type = cell.CellType;
            if (type == N.CellType.Formula)
            {
                try
                {
                    N.CellValue v = wb.Eval.Evaluate(cell);
                    switch (v.CellType)
                    {
                        case N.CellType.Numeric: return v.NumberValue;
                        case N.CellType.String: return v.StringValue;
                        case N.CellType.Boolean: return v.BooleanValue;
                        case N.CellType.Error: return N.FormulaError.ForInt(v.ErrorValue).String;
                        default: return null;
                    }
                }
                catch (Exception) { type = cell.CachedFormulaResultType; } // a function NPOI cannot evaluate: the saved result
            }
            switch (type)
            {
                case N.CellType.Numeric: return cell.NumericCellValue;
                case N.CellType.String: return cell.StringCellValue;
                case N.CellType.Boolean: return cell.BooleanCellValue;
                case N.CellType.Error: return N.FormulaError.ForInt(cell.ErrorCellValue).String;
                default: return null;
            }
        }

        /// <summary>A string starting with '=' is a formula; "" and null empty the cell.</summary>
        static void Put(N.ICell cell, object v)
        {
            string s = v as string;
            cell.SetBlank();
            if (v == null || s == "") return;
            if (s != null && s.Length > 1 && s[0] == '=') cell.SetCellFormula(s.Substring(1));
            else if (s != null) cell.SetCellValue(s);
            else if (v is bool) cell.SetCellValue((bool)v);
            else if (v is DateTime) cell.SetCellValue((DateTime)v);
            else if (v is IConvertible && !(v is char)) cell.SetCellValue(Convert.ToDouble(v, CultureInfo.InvariantCulture));
            else cell.SetCellValue(v.ToString());
        }

        void Write(int r, int c, object v, N.ICellStyle style)
        {
            if (r > MaxRow || c > MaxCol) return;
            N.ICell cell = Cell(r, c, (v != null && !"".Equals(v)) || style != null);
            if (cell == null) return;
            Put(cell, v);
            if (style != null) cell.CellStyle = style;
        }

        public object Value
        {
            get { return Read(Ws.Wb, Cell(R1, C1, false)); }
            set
            {
                Each((r, c) => Write(r, c, value, null));
                Ws.Wb.Eval.ClearAllCachedResultValues();
            }
        }

        /// <summary>Writes a formula, or a value, as if typed into each cell.</summary>
        public string Formula { set { Value = value; } }

        public string Text
        {
            get
            {
                N.ICell cell = Cell(R1, C1, false);
                if (cell == null) return "";
                try { return new N.DataFormatter().FormatCellValue(cell, Ws.Wb.Eval); }
                catch (Exception) { return Convert.ToString(Value, CultureInfo.CurrentCulture); }
            }
        }

        public bool Hidden
        {
            get { return WholeColumns ? S.IsColumnHidden(C1) : (S.GetRow(R1) != null && S.GetRow(R1).ZeroHeight); }
            set
            {
                if (WholeColumns) for (int c = C1; c <= C2; c++) S.SetColumnHidden(c, value);
                else for (int r = R1; r <= R2; r++) (S.GetRow(r) ?? S.CreateRow(r)).ZeroHeight = value;
            }
        }

        /// <summary>In characters of the default font.</summary>
        public double ColumnWidth { get { return S.GetColumnWidth(C1) / 256.0; } }

        public bool Locked
        {
            get { N.ICell cell = Cell(R1, C1, false); return cell == null || cell.CellStyle.IsLocked; }
            set { Restyle(s => s.IsLocked = value); }
        }

        public IStyle Style
        {
            get { return new IStyle(this); }
            set
            {
                N.ICellStyle from = value.Range.Cell(value.Range.R1, value.Range.C1, true).CellStyle;
                N.ICellStyle to = from;
                if (value.Range.Ws.Wb != Ws.Wb) { to = Ws.Wb.Book.CreateCellStyle(); to.CloneStyleFrom(from); }
                Each((r, c) => Cell(r, c, true).CellStyle = to);
            }
        }

        /// <summary>Gives every cell of the range a changed copy of its style (one copy per style met).</summary>
        internal void Restyle(Action<N.ICellStyle> change)
        {
            var made = new Dictionary<short, N.ICellStyle>();
            Each((r, c) =>
            {
                N.ICell cell = Cell(r, c, true);
                N.ICellStyle style;
                if (!made.TryGetValue(cell.CellStyle.Index, out style))
                {
                    style = Ws.Wb.Book.CreateCellStyle();
                    style.CloneStyleFrom(cell.CellStyle);
                    change(style);
                    made[cell.CellStyle.Index] = style;
                }
                cell.CellStyle = style;
            });
        }

        public void Select()
        {
            Ws.Select();
            Ws.Selection = this;
        }

        public void Copy(IRange destination) { Copy(destination, PasteType.All, PasteOperation.None, false, false); }

        /// <summary>Values only, or values, formulas (as written) and styles (within one workbook), to the destination's top-left cell.</summary>
        public void Copy(IRange destination, PasteType pasteType, PasteOperation pasteOperation, bool skipBlanks, bool transpose)
        {
            bool all = pasteType == PasteType.All, sameBook = destination.Ws.Wb == Ws.Wb;
            var cells = new List<Tuple<int, int, object, N.ICellStyle>>();
            Each((r, c) =>
            {
                N.ICell s = Cell(r, c, false);
                object v = all && s != null && s.CellType == N.CellType.Formula ? "=" + s.CellFormula : Read(Ws.Wb, s);
                if (skipBlanks && v == null) return;
                int dr = transpose ? c - C1 : r - R1, dc = transpose ? r - R1 : c - C1;
                cells.Add(Tuple.Create(destination.R1 + dr, destination.C1 + dc, v, all && sameBook && s != null ? s.CellStyle : null));
            });
            foreach (var t in cells) destination.Write(t.Item1, t.Item2, t.Item3, t.Item4);
            destination.Ws.Wb.Eval.ClearAllCachedResultValues();
        }

        /// <summary>Whole columns, and ranges taller than wide, move the cells beside them; otherwise the cells below.</summary>
        public void Insert() { Shift(+1); }
        public void Delete() { Shift(-1); }

        void Shift(int dir)
        {
            bool across = C2 != MaxCol && (WholeColumns || RowCount > ColumnCount);
            int n = across ? ColumnCount : RowCount;
            if (across)
            {
                int last = Ws.LastColumn, re = RowEnd;
                for (int r = R1; r <= re; r++)
                    if (dir > 0) for (int c = last; c >= C1; c--) Move(r, c, r, c + n);
                    else for (int c = C1; c <= last; c++) Move(r, c + n, r, c);
                if (WholeColumns)
                    if (dir > 0) for (int c = Math.Min(last, MaxCol - n); c >= C1; c--) MoveColumnFormat(c, c + n);
                    else for (int c = C1; c <= last && c + n <= MaxCol; c++) MoveColumnFormat(c + n, c);
            }
            else
            {
                int last = S.LastRowNum, ce = ColEnd;
                for (int c = C1; c <= ce; c++)
                    if (dir > 0) for (int r = last; r >= R1; r--) Move(r, c, r + n, c);
                    else for (int r = R1; r <= last; r++) Move(r + n, c, r, c);
            }
            Ws.Wb.Eval.ClearAllCachedResultValues();
        }

        void Move(int r, int c, int r2, int c2)
        {
            N.ICell s = r <= MaxRow && c <= MaxCol ? Cell(r, c, false) : null;
            N.ICell d = r2 <= MaxRow && c2 <= MaxCol ? Cell(r2, c2, s != null) : null;
            if (d != null)
            {
                if (s == null) d.Row.RemoveCell(d);
                else
                {
                    Put(d, s.CellType == N.CellType.Formula ? "=" + s.CellFormula : Read(Ws.Wb, s));
                    d.CellStyle = s.CellStyle;
                }
            }
            if (s != null) s.Row.RemoveCell(s);
        }

        void MoveColumnFormat(int from, int to)
        {
            S.SetColumnWidth(to, S.GetColumnWidth(from));
            S.SetColumnHidden(to, S.IsColumnHidden(from));
        }
    }

    /// <summary>
    /// Here an IStyle stands for the range itself, so changing its borders or font font colour
    /// restyles only that range's cells. In SpreadsheetGear, IStyle is a named workbook style, and
    /// a change to it reaches every cell that uses that style.
    /// </summary>
    public class IStyle
    {
        internal readonly IRange Range;
        internal IStyle(IRange range) { Range = range; }
        public IBorders Borders { get { return new IBorders(Range); } }
        public IFont Font { get { return new IFont(Range); } }
    }

    public class IBorders
    {
        readonly IRange _range;
        internal IBorders(IRange range) { _range = range; }
        public LineStyle LineStyle
        {
            set
            {
                N.BorderStyle b = value == LineStyle.Continuous ? N.BorderStyle.Thin : N.BorderStyle.None;
                _range.Restyle(s => { s.BorderTop = b; s.BorderBottom = b; s.BorderLeft = b; s.BorderRight = b; });
            }
        }
    }

    public class IFont
    {
        readonly IRange _range;
        internal IFont(IRange range) { _range = range; }
        public global::SpreadsheetGear.Drawing.Color Color
        {
            set
            {
                HSSFWorkbook book = _range.Ws.Wb.Book;
                short index = book.GetCustomPalette().FindSimilarColor(value.R, value.G, value.B).Indexed;
                _range.Restyle(s =>
                {
                    N.IFont old = s.GetFont(book), f = book.CreateFont();
                    f.FontName = old.FontName; f.FontHeight = old.FontHeight; f.IsBold = old.IsBold; f.IsItalic = old.IsItalic;
                    f.Color = index;
                    s.SetFont(f);
                });
            }
        }
    }
}

namespace SpreadsheetGear.Drawing
{
    public struct Color
    {
        public byte R, G, B;
        public static Color FromArgb(int red, int green, int blue) { return new Color { R = (byte)red, G = (byte)green, B = (byte)blue }; }
    }
}
