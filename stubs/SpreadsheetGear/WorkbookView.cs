// Stands in for SpreadsheetGear's WorkbookView control, range pictures and printing, which cannot be had.
// A plain control: the active sheet's cells in a grid with its charts over them, a button per visible sheet, printing through PrintDocument.
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using N = NPOI.SS.UserModel;

namespace SpreadsheetGear.Windows.Forms
{
    public delegate void ActiveTabChangedEventHandler(object sender, ActiveTabChangedEventArgs e);

    public class ActiveTabChangedEventArgs : EventArgs
    {
        public int TabIndex { get; }
        public ActiveTabChangedEventArgs(int tabIndex) { TabIndex = tabIndex; }
    }

    public class WorkbookView : UserControl
    {
        readonly DataGridView _grid = new DataGridView();
        readonly ToolStrip _tabs = new ToolStrip();
        IWorkbook _book;

        /// <summary>
        /// These six options and the two properties after them are only stored here and nothing in
        /// this control reads them, whereas SpreadsheetGear's WorkbookView uses its Allow options
        /// to decide which explorers, designer and edit commands the user may open.
        /// </summary>
        public bool AllowChartExplorer { get; set; }
        public bool AllowEditCommands { get; set; }
        public bool AllowRangeExplorer { get; set; }
        public bool AllowShapeExplorer { get; set; }
        public bool AllowWorkbookDesigner { get; set; }
        public bool AllowWorkbookExplorer { get; set; }
        public string WorkbookSetState { get; set; }
        public System.Drawing.Color ExtraColor { get; set; }
        public event ActiveTabChangedEventHandler ActiveTabChanged;

        public WorkbookView() : this(Factory.GetWorkbook()) { }

        public WorkbookView(IWorkbook workbook)
        {
            _grid.Dock = DockStyle.Fill;
            _grid.VirtualMode = true;
            _grid.AllowUserToAddRows = false;
            _grid.AllowUserToDeleteRows = false;
            _grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            _grid.CellValueNeeded += (s, e) => e.Value = ActiveWorksheet.Cells[e.RowIndex, e.ColumnIndex].Text;
            _grid.CellValuePushed += (s, e) =>
            {
                double d;
                string text = Convert.ToString(e.Value, CultureInfo.CurrentCulture);
                ActiveWorksheet.Cells[e.RowIndex, e.ColumnIndex].Value = double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out d) ? (object)d : text;
            };
            _grid.CellBeginEdit += (s, e) => e.Cancel = ActiveWorksheet.ProtectContents && ActiveWorksheet.Cells[e.RowIndex, e.ColumnIndex].Locked;
            _grid.CurrentCellChanged += (s, e) =>
            {
                if (_grid.CurrentCell != null) ActiveWorksheet.Selection = ActiveWorksheet.Cells[_grid.CurrentCell.RowIndex, _grid.CurrentCell.ColumnIndex];
            };
            _grid.Paint += (s, e) =>
            {
                // The charts over the cells, placed as on the sheet from where the grid shows its first cell
                // (found by hit test: Mono's grid keeps FirstDisplayedScrollingRowIndex at 0 when scrolled).
                DataGridView.HitTestInfo first = _grid.HitTest((_grid.RowHeadersVisible ? _grid.RowHeadersWidth : 0) + 2, (_grid.ColumnHeadersVisible ? _grid.ColumnHeadersHeight : 0) + 2);
                if (first.RowIndex < 0 || first.ColumnIndex < 0) return;
                int x = _grid.GetColumnDisplayRectangle(first.ColumnIndex, false).X, y = _grid.GetRowDisplayRectangle(first.RowIndex, false).Y;
                e.Graphics.IntersectClip(new System.Drawing.Rectangle(x, y, _grid.Width, _grid.Height));
                global::SpreadsheetGear.Drawing.Render.Charts(e.Graphics, ActiveWorksheet, x - global::SpreadsheetGear.Drawing.Render.Offset(ActiveWorksheet.Sheet, first.ColumnIndex, 0, false),
                    y - global::SpreadsheetGear.Drawing.Render.Offset(ActiveWorksheet.Sheet, first.RowIndex, 0, true));
            };
            _tabs.Dock = DockStyle.Bottom;
            _tabs.GripStyle = ToolStripGripStyle.Hidden;
            Controls.Add(_grid);
            Controls.Add(_tabs);
            ActiveWorkbook = workbook;
        }

        public IWorkbook ActiveWorkbook
        {
            get { return _book; }
            set
            {
                if (_book != null) _book.WorkbookSet.Released -= Reload;
                _book = value;
                _book.WorkbookSet.Released += Reload;
                Reload();
            }
        }
        public IWorkbookSet ActiveWorkbookSet { get { return _book.WorkbookSet; } set { ActiveWorkbook = value.Workbooks[0]; } }
        public IWorksheet ActiveWorksheet { get { return _book.ActiveWorksheet; } set { value.Select(); Reload(); } }
        public ISheet ActiveSheet { get { return ActiveWorksheet; } }
        public IRange RangeSelection { get { return ActiveWorksheet.Selection; } }

        public void GetLock() { _book.WorkbookSet.GetLock(); }

        /// <summary>Changes made under the lock are shown when it is released.</summary>
        public void ReleaseLock() { _book.WorkbookSet.ReleaseLock(); }

        void Reload()
        {
            if (_book == null) return;
            IWorksheet ws = ActiveWorksheet;
            N.ISheet sheet = ws.Sheet;
            _grid.RowCount = 0;
            _grid.Columns.Clear();
            for (int c = 0; c < Math.Max(ws.LastColumn + 1, 26); c++)
            {
                var column = new DataGridViewTextBoxColumn { HeaderText = Letters(c), SortMode = DataGridViewColumnSortMode.NotSortable };
                column.Width = Math.Max(2, (int)sheet.GetColumnWidthInPixels(c));
                column.Visible = !sheet.IsColumnHidden(c);
                _grid.Columns.Add(column);
            }
            _grid.RowCount = Math.Max(sheet.LastRowNum + 1, 100);
            for (int r = 0; r < _grid.RowCount; r++)
            {
                N.IRow row = sheet.GetRow(r);
                _grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
                if (row != null) _grid.Rows[r].Visible = !row.ZeroHeight;
                if (row == null || !row.ZeroHeight) _grid.Rows[r].Height = (int)Math.Round(global::SpreadsheetGear.Drawing.Render.RowHeight(sheet, r));
            }
            _grid.RowHeadersVisible = _grid.ColumnHeadersVisible = sheet.DisplayRowColHeadings;
            _grid.CellBorderStyle = sheet.DisplayGridlines ? DataGridViewCellBorderStyle.Single : DataGridViewCellBorderStyle.None;
            _tabs.Items.Clear();
            foreach (IWorksheet each in _book.Worksheets)
            {
                if (each.Visible != SheetVisibility.Visible) continue;
                int index = each.Index;
                var tab = new ToolStripButton(each.Name) { Checked = index == ws.Index };
                tab.Click += (s, e) =>
                {
                    ActiveWorksheet = _book.Worksheets[index];
                    ActiveTabChanged?.Invoke(this, new ActiveTabChangedEventArgs(index));
                };
                _tabs.Items.Add(tab);
            }
            _tabs.Visible = _book.WindowInfo.DisplayWorkbookTabs;
            _grid.Invalidate();
        }

        static string Letters(int c) { return (c >= 26 ? Letters(c / 26 - 1) : "") + (char)('A' + c % 26); }

        /// <summary>Puts the selected cells' text on the clipboard, tab-separated, one line per row.</summary>
        public void Copy()
        {
            IRange sel = RangeSelection;
            if (sel == null) return;
            var sb = new StringBuilder();
            for (int r = 0; r < sel.RowCount; r++)
            {
                for (int c = 0; c < sel.ColumnCount; c++) sb.Append(c > 0 ? "\t" : "").Append(sel[r, c].Text);
                sb.Append("\r\n");
            }
            Clipboard.SetText(sb.ToString());
        }

        /// <summary>
        /// The printWhat argument is ignored and the active sheet is always printed, unlike
        /// SpreadsheetGear, where the argument chooses what to print.
        /// </summary>
        public void Print(global::SpreadsheetGear.Drawing.Printing.PrintWhat printWhat, bool showDialog) { Print(showDialog); }

        /// <summary>Prints the active sheet from A1 to its last used cell or shown chart, scaled by its page setup (fit to pages wide/tall).</summary>
        public void Print(bool showDialog)
        {
            IWorksheet ws = ActiveWorksheet;
            IRange used = ws.UsedRange;
            int lastRow = used.R2, lastColumn = used.C2;
            foreach (global::SpreadsheetGear.Shapes.IShape shape in global::SpreadsheetGear.Drawing.Render.Shown(ws))
            {
                lastRow = Math.Max(lastRow, shape.Anchor.Row2);
                lastColumn = Math.Max(lastColumn, shape.Anchor.Col2);
            }
            IRange area = ws.Cells[0, 0, lastRow, lastColumn];
            using (var doc = new PrintDocument())
            {
                doc.DocumentName = ws.Name;
                N.ISheet s = ws.Sheet;
                doc.DefaultPageSettings.Landscape = s.PrintSetup.Landscape;
                doc.DefaultPageSettings.Margins = new Margins((int)(s.GetMargin(N.MarginType.LeftMargin) * 100), (int)(s.GetMargin(N.MarginType.RightMargin) * 100),
                    (int)(s.GetMargin(N.MarginType.TopMargin) * 100), (int)(s.GetMargin(N.MarginType.BottomMargin) * 100));
                if (showDialog)
                    using (var dialog = new PrintDialog { Document = doc, UseEXDialog = true })
                        if (dialog.ShowDialog() != DialogResult.OK) return;
                float[] widths = global::SpreadsheetGear.Drawing.Render.Widths(area), heights = global::SpreadsheetGear.Drawing.Render.Heights(area);
                float width = 0, height = 0;
                foreach (float w in widths) width += w;
                foreach (float h in heights) height += h;
                int next = 0;
                doc.PrintPage += (sender, e) =>
                {
                    // Sizes are in pixels at 96 dpi; the page is in hundredths of an inch.
                    float pageW = e.MarginBounds.Width * 0.96f, pageH = e.MarginBounds.Height * 0.96f, scale = 1;
                    if (s.FitToPage && s.PrintSetup.FitWidth > 0) scale = Math.Min(scale, pageW * s.PrintSetup.FitWidth / Math.Max(width, 1));
                    if (s.FitToPage && s.PrintSetup.FitHeight > 0) scale = Math.Min(scale, pageH * s.PrintSetup.FitHeight / Math.Max(height, 1));
                    int first = next;
                    for (float y = 0; next < heights.Length && (next == first || y + heights[next] * scale <= pageH); next++) y += heights[next] * scale;
                    using (System.Drawing.Bitmap page = global::SpreadsheetGear.Drawing.Render.Picture(area, first, next, 2))
                        e.Graphics.DrawImage(page, e.MarginBounds.Left, e.MarginBounds.Top, page.Width / 2 * scale / 0.96f, page.Height / 2 * scale / 0.96f);
                    e.HasMorePages = next < heights.Length;
                };
                doc.Print();
            }
        }
    }
}

namespace SpreadsheetGear.Drawing.Printing
{
    public enum PrintWhat { ActiveSheet }
}

namespace SpreadsheetGear.Drawing
{
    /// <summary>A picture of a range's cells.</summary>
    public class Image
    {
        readonly IRange _range;
        public Image(IRange range) { _range = range; }
        /// <summary>
        /// The picture shows only each cell's text, in black Arial at the cell's font size and
        /// weight, with optional gridlines and the shown charts. Font names, colours, fills,
        /// borders, alignment and number formats are not drawn, whereas SpreadsheetGear's Image
        /// renders the range's formatting.
        /// </summary>
        public System.Drawing.Bitmap GetBitmap() { return Render.Picture(_range, 0, _range.RowCount, 1); }
    }

    internal static class Render
    {
        /// <summary>Column widths in pixels at 96 dpi, 0 for hidden ones.</summary>
        internal static float[] Widths(IRange range)
        {
            var w = new float[range.ColumnCount];
            for (int i = 0; i < w.Length; i++) w[i] = ColumnWidth(range.Ws.Sheet, range.C1 + i);
            return w;
        }

        internal static float[] Heights(IRange range)
        {
            var h = new float[range.RowCount];
            for (int i = 0; i < h.Length; i++) h[i] = RowHeight(range.Ws.Sheet, range.R1 + i);
            return h;
        }

        static float ColumnWidth(N.ISheet sheet, int c) { return sheet.IsColumnHidden(c) ? 0 : (float)sheet.GetColumnWidthInPixels(c); }

        internal static float RowHeight(N.ISheet sheet, int r)
        {
            N.IRow row = sheet.GetRow(r);
            return (row == null ? sheet.DefaultRowHeightInPoints : row.ZeroHeight ? 0 : row.HeightInPoints) * 96 / 72;
        }

        /// <summary>From the sheet's left (top) edge to the given part (1024ths of a column, 256ths of a row) of a column (row), in pixels.</summary>
        internal static float Offset(N.ISheet sheet, int index, int part, bool row)
        {
            float at = 0;
            for (int i = 0; i < index; i++) at += row ? RowHeight(sheet, i) : ColumnWidth(sheet, i);
            return at + part * (row ? RowHeight(sheet, index) / 256 : ColumnWidth(sheet, index) / 1024);
        }

        /// <summary>The sheet's charts that are shown and have a place on it.</summary>
        internal static IEnumerable<global::SpreadsheetGear.Shapes.IShape> Shown(IWorksheet ws)
        {
            global::SpreadsheetGear.Shapes.IShapes shapes = ws.Shapes;
            for (int i = 0; i < shapes.Count; i++)
                if (shapes[i].Visible && shapes[i].Anchor != null) yield return shapes[i];
        }

        /// <summary>Draws the sheet's shown charts at their anchors, cell A1's corner being at (left, top).</summary>
        internal static void Charts(System.Drawing.Graphics g, IWorksheet ws, float left, float top)
        {
            foreach (global::SpreadsheetGear.Shapes.IShape shape in Shown(ws))
            {
                NPOI.DDF.EscherClientAnchorRecord a = shape.Anchor;
                float x1 = left + Offset(ws.Sheet, a.Col1, a.Dx1, false), y1 = top + Offset(ws.Sheet, a.Row1, a.Dy1, true);
                float x2 = left + Offset(ws.Sheet, a.Col2, a.Dx2, false), y2 = top + Offset(ws.Sheet, a.Row2, a.Dy2, true);
                Chart(g, ws.Wb, shape.Source, new System.Drawing.RectangleF(x1, y1, x2 - x1, y2 - y1));
            }
        }

        /// <summary>A chart drawn plainly: its title, a value axis, and per category one bar of each series, from the cells the series refer to.</summary>
        static void Chart(System.Drawing.Graphics g, IWorkbook wb, NPOI.HSSF.UserModel.HSSFChart chart, System.Drawing.RectangleF box)
        {
            // Every chart is drawn as clustered bars in one colour, whatever its type, and legends
            // and series formatting are left out, unlike SpreadsheetGear, which renders the
            // chart's own type and formatting.
            var series = new List<List<IRange>>();
            foreach (NPOI.HSSF.UserModel.HSSFChart.HSSFSeries each in chart.Series) series.Add(Cells(wb, each.GetDataValues()));
            List<IRange> labels = chart.Series.Length > 0 ? Cells(wb, chart.Series[0].GetDataCategoryLabels()) : new List<IRange>();
            double min = 0, max = 0;
            int count = 0;
            foreach (List<IRange> values in series)
            {
                count = Math.Max(count, values.Count);
                foreach (IRange cell in values) { min = Math.Min(min, Number(cell)); max = Math.Max(max, Number(cell)); }
            }
            // The axis runs in steps of 1, 2 or 5 times a power of ten, about five of them.
            double step = max > min ? Math.Pow(10, Math.Floor(Math.Log10((max - min) / 5))) : 1;
            step *= (max - min) / step > 25 ? 10 : (max - min) / step > 10 ? 5 : (max - min) / step > 5 ? 2 : 1;
            double low = Math.Floor(min / step) * step, high = Math.Max(Math.Ceiling(max / step) * step, low + step);
            using (var font = new System.Drawing.Font("Arial", 8))
            using (var bold = new System.Drawing.Font("Arial", 10, System.Drawing.FontStyle.Bold))
            using (var right = new System.Drawing.StringFormat { Alignment = System.Drawing.StringAlignment.Far, LineAlignment = System.Drawing.StringAlignment.Center })
            using (var centre = new System.Drawing.StringFormat { Alignment = System.Drawing.StringAlignment.Center })
            {
                g.FillRectangle(System.Drawing.Brushes.White, box);
                g.DrawRectangle(System.Drawing.Pens.Black, box.X, box.Y, box.Width, box.Height);
                g.DrawString(chart.ChartTitle, bold, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(box.X, box.Y + 4, box.Width, 20), centre);
                var plot = new System.Drawing.RectangleF(box.X + 44, box.Y + 28, box.Width - 54, box.Height - 50);
                Func<double, float> y = v => plot.Bottom - (float)((v - low) / (high - low)) * plot.Height;
                for (double v = low; v <= high + step / 2; v += step)
                {
                    g.DrawLine(System.Drawing.Pens.LightGray, plot.Left, y(v), plot.Right, y(v));
                    g.DrawString(v.ToString("G6", CultureInfo.CurrentCulture), font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(box.X, y(v) - 8, 40, 16), right);
                }
                float slot = plot.Width / Math.Max(count, 1), bar = slot * 0.6f / Math.Max(series.Count, 1);
                for (int s = 0; s < series.Count; s++)
                    for (int i = 0; i < series[s].Count; i++)
                    {
                        float top = Math.Min(y(0), y(Number(series[s][i]))), x = plot.Left + i * slot + slot * 0.2f + s * bar;
                        g.FillRectangle(System.Drawing.Brushes.SteelBlue, x, top, bar, Math.Max(y(0), y(Number(series[s][i]))) - top);
                    }
                for (int i = 0; i < labels.Count && i < count; i++)
                    g.DrawString(labels[i].Text, font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(plot.Left + i * slot, plot.Bottom + 3, slot, 16), centre);
                g.DrawLine(System.Drawing.Pens.Black, plot.Left, plot.Top, plot.Left, plot.Bottom);
                g.DrawLine(System.Drawing.Pens.Black, plot.Left, y(0), plot.Right, y(0));
            }
        }

        /// <summary>The cells of the sheet area a series link refers to, hidden rows left out (as charts plot only shown cells).</summary>
        static List<IRange> Cells(IWorkbook wb, NPOI.HSSF.Record.Chart.LinkedDataRecord link)
        {
            var cells = new List<IRange>();
            var area = link != null && link.FormulaOfLink.Length == 1 ? link.FormulaOfLink[0] as NPOI.SS.Formula.PTG.Area3DPtg : null;
            if (area == null) return cells;
            IWorksheet ws = wb.Worksheets[wb.Book.Workbook.FindSheetFirstNameFromExternSheet(area.ExternSheetIndex)];
            for (int r = area.FirstRow; r <= area.LastRow; r++)
                for (int c = area.FirstColumn; c <= area.LastColumn; c++)
                    if (!ws.Cells[r, c].Hidden) cells.Add(ws.Cells[r, c]);
            return cells;
        }

        static double Number(IRange cell) { object v = cell.Value; return v is double ? (double)v : 0; }

        /// <summary>Rows first..last-1 of the range, drawn at the given zoom: cell text in each cell's font size and weight, gridlines if the sheet shows them.</summary>
        internal static System.Drawing.Bitmap Picture(IRange range, int first, int last, float zoom)
        {
            float[] w = Widths(range), h = Heights(range);
            float width = 0, height = 0;
            foreach (float x in w) width += x;
            for (int i = first; i < last; i++) height += h[i];
            var bmp = new System.Drawing.Bitmap(Math.Max(1, (int)Math.Ceiling(width * zoom)), Math.Max(1, (int)Math.Ceiling(height * zoom)));
            var fonts = new Dictionary<string, System.Drawing.Font>();
            using (var g = System.Drawing.Graphics.FromImage(bmp))
            {
                g.Clear(System.Drawing.Color.White);
                g.ScaleTransform(zoom, zoom);
                float y = 0;
                for (int i = first; i < last; y += h[i], i++)
                {
                    if (h[i] == 0) continue;
                    float x = 0;
                    for (int j = 0; j < w.Length; x += w[j], j++)
                    {
                        if (w[j] == 0) continue;
                        if (range.Ws.Sheet.DisplayGridlines) g.DrawRectangle(System.Drawing.Pens.LightGray, x, y, w[j], h[i]);
                        IRange cell = range[i, j];
                        string text = cell.Text;
                        if (text.Length == 0) continue;
                        N.IFont f = cell.Cell(cell.R1, cell.C1, false).CellStyle.GetFont(range.Ws.Wb.Book);
                        string key = f.FontHeightInPoints + (f.IsBold ? "b" : "");
                        System.Drawing.Font font;
                        if (!fonts.TryGetValue(key, out font))
                            fonts[key] = font = new System.Drawing.Font("Arial", (float)f.FontHeightInPoints, f.IsBold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular);
                        g.DrawString(text, font, System.Drawing.Brushes.Black, x + 2, y + 1);
                    }
                }
                Charts(g, range.Ws, -Offset(range.Ws.Sheet, range.C1, 0, false), -Offset(range.Ws.Sheet, range.R1 + first, 0, true));
            }
            foreach (var font in fonts.Values) font.Dispose();
            return bmp;
        }
    }
}
