// Stands in for the DGVPrinter class (a DataGridView printer), which cannot be had. Written from the
// caller (009 PrintingModule.PrintEXAMFile): prints the visible columns of a grid as a table through
// PrintDocument, with the title on top, the column headers, rows as high as their wrapped text and the
// page number at the foot (or the head).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace DGVPrinterHelper
{
    public class DGVCellDrawingEventArgs : EventArgs
    {
    }

    public class DGVPrinter
    {
        public enum RowHeightSetting { DataHeight, CellHeight }

        public string Title = "";
        public bool PageNumbers = true;
        public bool PageNumberInHeader = false;
        public RowHeightSetting RowHeight = RowHeightSetting.CellHeight;
        /// <summary>Column widths in hundredths of an inch, by column name.</summary>
        public Dictionary<string, float> ColumnWidths = new Dictionary<string, float>();
        public Margins PrintMargins = new Margins(60, 60, 40, 40);
        readonly PrintDocument document = new PrintDocument();
        public PageSettings PageSettings { get { return document.DefaultPageSettings; } }

        /// <summary>Prints the grid to the default printer without a dialog or a preview.</summary>
        public void PrintNoDisplay(DataGridView dgv)
        {
            var columns = dgv.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            var rows = dgv.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
            int next = 0, page = 0;
            document.DocumentName = Title;
            document.DefaultPageSettings.Margins = PrintMargins;
            document.PrintController = new StandardPrintController();
            document.PrintPage += (s, e) =>
            {
                page++;
                Rectangle m = e.MarginBounds;
                Graphics g = e.Graphics;
                float[] w = columns.Select(c => ColumnWidths.ContainsKey(c.Name) ? ColumnWidths[c.Name] : c.Width).ToArray();
                float scale = Math.Min(1, m.Width / Math.Max(1, w.Sum()));
                using (var titleFont = new Font(dgv.Font.FontFamily, 16, FontStyle.Bold))
                using (var headFont = new Font(dgv.Font, FontStyle.Bold))
                {
                    float y = m.Top;
                int first = next;
                    string pageText = PageNumbers ? "Page " + page : "";
                    if (PageNumberInHeader) Text(g, pageText, dgv.Font, m.Right - g.MeasureString(pageText, dgv.Font).Width, y);
                    Text(g, Title, titleFont, m.Left, y);
                    y += g.MeasureString(Title, titleFont).Height * 1.5f;
                    y = DrawRow(g, columns.Select(c => c.HeaderText).ToArray(), w, scale, m.Left, y, headFont, true);
                    while (next < rows.Count)
                    {
                        string[] texts = columns.Select(c => Convert.ToString(rows[next].Cells[c.Index].FormattedValue)).ToArray();
                        float h = RowHeightOf(g, texts, w, scale, dgv.Font, rows[next].Height);
                        if (y + h > m.Bottom && next > first) break;
                        y = DrawRow(g, texts, w, scale, m.Left, y, dgv.Font, false, h);
                        next++;
                    }
                    if (PageNumbers && !PageNumberInHeader) Text(g, pageText, dgv.Font, m.Left, m.Bottom + 5);
                }
                e.HasMorePages = next < rows.Count;
            };
            document.Print();
        }

        // Mono's printing places text in points (1/72 inch) while lines and fills are in hundredths of an inch.
        static readonly float textScale = Type.GetType("Mono.Runtime") != null ? 0.72f : 1;

        static void Text(Graphics g, string text, Font font, float x, float y)
        {
            g.DrawString(text, font, Brushes.Black, x * textScale, y * textScale);
        }

        float RowHeightOf(Graphics g, string[] texts, float[] w, float scale, Font font, int cellHeight)
        {
            float h = 0;
            for (int i = 0; i < texts.Length; i++)
                h = Math.Max(h, Lines(g, texts[i], font, w[i] * scale - 4).Count * g.MeasureString("X", font).Height * 1.2f + 4);
            return RowHeight == RowHeightSetting.CellHeight ? Math.Max(h, cellHeight) : h;
        }

        float DrawRow(Graphics g, string[] texts, float[] w, float scale, float x, float y, Font font, bool header, float h = 0)
        {
            if (h == 0) h = RowHeightOf(g, texts, w, scale, font, 0);
            for (int i = 0; i < texts.Length; i++)
            {
                var cell = new RectangleF(x, y, w[i] * scale, h);
                if (header) g.FillRectangle(Brushes.Gainsboro, cell);
                g.DrawRectangle(Pens.Black, cell.X, cell.Y, cell.Width, cell.Height);
                float line = cell.Y + 2;
                foreach (string text in Lines(g, texts[i], font, cell.Width - 4))
                {
                    Text(g, text, font, cell.X + 2, line);
                    line += g.MeasureString("X", font).Height * 1.2f;
                }
                x += cell.Width;
            }
            return y + h;
        }

        /// <summary>The text broken into lines at spaces so that each fits the width (drawn line by line:
        /// Mono's printing misplaces text drawn into a layout rectangle).</summary>
        static List<string> Lines(Graphics g, string text, Font font, float width)
        {
            var lines = new List<string> { "" };
            foreach (string word in text.Split(' '))
            {
                string joined = lines[lines.Count - 1].Length == 0 ? word : lines[lines.Count - 1] + " " + word;
                if (g.MeasureString(joined, font).Width <= width || lines[lines.Count - 1].Length == 0) lines[lines.Count - 1] = joined;
                else lines.Add(word);
            }
            return lines;
        }
    }
}
