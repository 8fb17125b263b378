// Stands in for SpreadsheetGear's WorkbookView control, range pictures and printing, which cannot be had.
// A plain control: the active sheet's cells in a grid, a button per visible sheet, printing through PrintDocument.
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

        public void Print(global::SpreadsheetGear.Drawing.Printing.PrintWhat printWhat, bool showDialog) { Print(showDialog); }

        /// <summary>Prints the active sheet from A1 to its last used cell, scaled by its page setup (fit to pages wide/tall).</summary>
        public void Print(bool showDialog)
        {
            IWorksheet ws = ActiveWorksheet;
            IRange used = ws.UsedRange;
            IRange area = ws.Cells[0, 0, used.R2, used.C2];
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
        public System.Drawing.Bitmap GetBitmap() { return Render.Picture(_range, 0, _range.RowCount, 1); }
    }

    internal static class Render
    {
        /// <summary>Column widths in pixels at 96 dpi, 0 for hidden ones.</summary>
        internal static float[] Widths(IRange range)
        {
            var w = new float[range.ColumnCount];
            for (int i = 0; i < w.Length; i++)
                w[i] = range.Ws.Sheet.IsColumnHidden(range.C1 + i) ? 0 : (float)range.Ws.Sheet.GetColumnWidthInPixels(range.C1 + i);
            return w;
        }

        internal static float[] Heights(IRange range)
        {
            var h = new float[range.RowCount];
            for (int i = 0; i < h.Length; i++)
            {
                N.IRow row = range.Ws.Sheet.GetRow(range.R1 + i);
                h[i] = (row == null ? range.Ws.Sheet.DefaultRowHeightInPoints : row.ZeroHeight ? 0 : row.HeightInPoints) * 96 / 72;
            }
            return h;
        }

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
            }
            foreach (var font in fonts.Values) font.Dispose();
            return bmp;
        }
    }
}
