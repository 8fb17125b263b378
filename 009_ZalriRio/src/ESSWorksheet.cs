/*
 * Shows a spreadsheet inside a tab page and moves data between its workbook and an ESSWorkspace
 * object that is stored on disk as XML. LoadSpreadsheet or LoadScratchPad must run first, because
 * they set the workbook field that every other spreadsheet method reads.
 * CopyESSWorkspaceToSpreadsheet and CopySpreadsheetToESSWorkspace map the workspace's title,
 * question labels and five charts to fixed cells of the sheet named "Worksheet". LoadESSWorkspace
 * and SaveESSWorkspace wrap those two methods with XML deserialization and serialization. Export
 * helpers turn the first sheet's used range into a bitmap or into column-aligned plain text.
 */
using System;
using System.Windows.Forms;
using SpreadsheetGear;
using System.Collections.Generic;
using System.Xml.Serialization;
using Common;
using System.IO;
using System.Text;

namespace ZalriRio
{
    public partial class ESSWorksheet : TabPage
    {
        /// <summary>
        /// Null until LoadSpreadsheet or LoadScratchPad assigns it. Every copy, export and save
        /// method dereferences it, so one of those two must be called first.
        /// </summary>
        public IWorkbook workbook;
        /// <summary>
        /// LoadESSWorkspace replaces this object as a whole. The two copy methods read and write
        /// its fields in place, and PutESSWorkspace serializes it as it stands.
        /// </summary>
        public ESSWorkspace Workspace = new ESSWorkspace();

        public ESSWorksheet()
        {
            InitializeComponent();
            // Set after InitializeComponent because the view only exists once that call has run. A
            // null strip leaves the view without a right-click menu.
            workbookView1.ContextMenuStrip = null;
        }

        public bool LoadSpreadsheet()
        {
            // Uses a fixed file name in the temp directory, so each call writes to the same file.
            string path = Path.GetTempPath() + "ESSWorkspace.xls";
            workbookView1.GetLock();
            // The embedded resource is copied to a byte array so that it can be written out as a
            // file that Factory.GetWorkbook can open by path.
            byte[] bs = new MemoryStream(ZalriRio.Properties.Resources.ESSWorkspace2).ToArray();
            using (FileStream fs = File.OpenWrite(path))
            {
                fs.Write(bs, 0, bs.Length);
                fs.Close();
            }
            // Opens the workbook from the temp copy rather than from the resource itself. The view
            // then displays it.
            workbook = Factory.GetWorkbook(path);
            workbookView1.ActiveWorkbook = workbook;
            // Headings and gridlines are hidden on the active worksheet only. Other sheets keep
            // their own settings.
            workbookView1.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
            workbookView1.ActiveWorksheet.WindowInfo.DisplayGridlines = false;
            workbookView1.Visible = true;
            workbookView1.ReleaseLock();
            return true;
        }

        public void GetSpreadsheetImageOnClipboard()
        {
            workbookView1.GetLock();
            // Draws the used range of the first worksheet, by index rather than by name, while the
            // view's lock is held.
            System.Drawing.Bitmap ss = new SpreadsheetGear.Drawing.Image(workbook.Worksheets[0].UsedRange).GetBitmap();
            workbookView1.ReleaseLock();
            // The clipboard is filled after the lock is released. The bitmap is disposed once it
            // has been handed to the clipboard.
            System.Windows.Forms.Clipboard.SetImage(ss);
            ss.Dispose();
        }

        /// <summary>
        /// Copies the used range through the view's own Copy command and reads the tab-separated
        /// text back from the clipboard. Each tab is then replaced by spaces so that columns line
        /// up by their sheet widths. The result is always returned, and it replaces the raw copy on
        /// the clipboard when toClipboard is true.
        /// </summary>
        public string GetSpreadsheetText(bool toClipboard = true)
        {
            workbookView1.GetLock();
            IRange ss = workbook.Worksheets[0].UsedRange;
            List<double> ColumnSize = new List<double>();
            for (int c = 0; c < ss.ColumnCount; c++)
            {
                // Turns the sheet width into a whole character count. For example, 8.43 becomes
                // 8.93 and then rounds to 9. At an exact midpoint the result goes to the even
                // number, so 8.0 gives 8 and 9.0 gives 10.
                double columnSize = Math.Round(ss.Cells[0, c].ColumnWidth + 0.5, MidpointRounding.ToEven);
                ColumnSize.Add(columnSize);
            }
            // The selection is saved and restored because the range has to be selected for Copy,
            // and that would otherwise leave the user's selection changed.
            IRange saveselection = workbookView1.RangeSelection;
            ss.Select();
            workbookView1.Copy();
            if (saveselection != null)
                saveselection.Select();
            // Carriage returns are stripped and the text is split on newlines, so each element is
            // one row. An empty element produces an empty line in the output.
            string[] clipboard = Clipboard.GetText().Replace("\r", "").Split('\n');
            StringBuilder sb = new StringBuilder();
            foreach (string line in clipboard)
            {
                string fix = "";
                for (int c = 0; c < line.Length; c++)
                {
                    double len = 0;
                    int i = 0;
                    // Finds which column the output has reached. It adds up the widths until the
                    // rounded running total reaches the length already built. For widths 9 and 12
                    // and a built length of 11, the first pass gives round(9.5)=10, which is less
                    // than 11. The second pass gives round(21.5)=22, which is at least 11, so i is
                    // 1.
                    for (i = 0; i < ColumnSize.Count; i++)
                    {
                        len += ColumnSize[i];
                        if (Math.Round(len + 0.5, MidpointRounding.ToEven) >= fix.Length)
                            break;
                    }
                    // When the built text is longer than all the columns together, the width of
                    // the first column is used.
                    if (i >= ColumnSize.Count)
                        i = 0;
                    if (line[c] == '\t')
                        fix = SimTab(fix, (int)Math.Round(ColumnSize[i] + 0.5, MidpointRounding.ToEven));
                    else fix += line[c].ToString();
                }
                sb.AppendLine(fix);
            }
            if (toClipboard)
                Clipboard.SetText(sb.ToString());
            // The lock is held until the clipboard has been rewritten, because the Copy call also
            // went through the view.
            workbookView1.ReleaseLock();
            return sb.ToString();
        }

        /// <summary>
        /// Pads s with spaces until its length is a multiple of columnWidth, and always adds at
        /// least one space. With width 9, "abc" becomes 9 characters. "abcdefghi" is already 9
        /// long, so one space is forced and then padding continues to 18. An empty string gets one
        /// space and then padding to 9. The padding is measured from the start of the line, not
        /// from the start of the column.
        /// </summary>
        string SimTab(string s, int columnWidth)
        {
            string fix = s;
            if (fix.Length == 0)
                fix += " ";
            if (fix.Length % columnWidth == 0)
                fix += " ";
            while (fix.Length % columnWidth != 0)
                fix += " ";
            return fix;
        }

        /// <summary>
        /// Writes the workspace into fixed cells. The title goes to A1 and the question labels to
        /// C3:F3. Each chart uses a block of rows starting at 4, 9, 14, 19 and 24: the name is in
        /// column A of the first row, and resp, eda, bp and ple fill columns C to F of four rows in
        /// that order. Each list is split on commas, and its first four parts become string cell
        /// values.
        /// </summary>
        public void CopyESSWorkspaceToSpreadsheet()
        {
            workbookView1.GetLock();
            IWorksheet worksheet = workbook.Worksheets["Worksheet"];
            // This initial array is never read. Each Split below replaces it.
            string[] ss = new string[4];
            // Title
            worksheet.Cells["A1"].Value = Workspace.title;
            // chart1
            worksheet.Cells["A4"].Value = Workspace.chart1.name;
            // chart2
            worksheet.Cells["A9"].Value = Workspace.chart2.name;
            // chart3
            worksheet.Cells["A14"].Value = Workspace.chart3.name;
            // chart4
            worksheet.Cells["A19"].Value = Workspace.chart4.name;
            // chart5
            worksheet.Cells["A24"].Value = Workspace.chart5.name;

            // labelq1-4
            worksheet.Cells["C3"].Value = Workspace.labelq1;
            worksheet.Cells["D3"].Value = Workspace.labelq2;
            worksheet.Cells["E3"].Value = Workspace.labelq3;
            worksheet.Cells["F3"].Value = Workspace.labelq4;

            // chart1 resp
            ss = Workspace.chart1.resp.Split(',');
            // For chart1, "1,2,3,4" puts "1" in C4, "2" in D4, "3" in E4 and "4" in F4. Extra
            // parts beyond the fourth are ignored.
            worksheet.Cells["C4"].Value = ss[0];
            worksheet.Cells["D4"].Value = ss[1];
            worksheet.Cells["E4"].Value = ss[2];
            worksheet.Cells["F4"].Value = ss[3];

            // chart1 eda
            ss = Workspace.chart1.eda.Split(',');
            worksheet.Cells["C5"].Value = ss[0];
            worksheet.Cells["D5"].Value = ss[1];
            worksheet.Cells["E5"].Value = ss[2];
            worksheet.Cells["F5"].Value = ss[3];

            // chart1 bp
            ss = Workspace.chart1.bp.Split(',');
            worksheet.Cells["C6"].Value = ss[0];
            worksheet.Cells["D6"].Value = ss[1];
            worksheet.Cells["E6"].Value = ss[2];
            worksheet.Cells["F6"].Value = ss[3];

            // chart1 ple
            ss = Workspace.chart1.ple.Split(',');
            // Unlike the other three lists, ple is written only when it splits into exactly four
            // parts. For example, "1,2,3" leaves C7:F7 as they were.
            if (ss.Length == 4)
            {
                worksheet.Cells["C7"].Value = ss[0];
                worksheet.Cells["D7"].Value = ss[1];
                worksheet.Cells["E7"].Value = ss[2];
                worksheet.Cells["F7"].Value = ss[3];
            }

            // chart2 resp
            ss = Workspace.chart2.resp.Split(',');
            worksheet.Cells["C9"].Value = ss[0];
            worksheet.Cells["D9"].Value = ss[1];
            worksheet.Cells["E9"].Value = ss[2];
            worksheet.Cells["F9"].Value = ss[3];

            // chart2 eda
            ss = Workspace.chart2.eda.Split(',');
            worksheet.Cells["C10"].Value = ss[0];
            worksheet.Cells["D10"].Value = ss[1];
            worksheet.Cells["E10"].Value = ss[2];
            worksheet.Cells["F10"].Value = ss[3];

            // chart2 bp
            ss = Workspace.chart2.bp.Split(',');
            worksheet.Cells["C11"].Value = ss[0];
            worksheet.Cells["D11"].Value = ss[1];
            worksheet.Cells["E11"].Value = ss[2];
            worksheet.Cells["F11"].Value = ss[3];

            // chart2 ple
            ss = Workspace.chart2.ple.Split(',');
            if (ss.Length == 4)
            {
                worksheet.Cells["C12"].Value = ss[0];
                worksheet.Cells["D12"].Value = ss[1];
                worksheet.Cells["E12"].Value = ss[2];
                worksheet.Cells["F12"].Value = ss[3];
            }

            // chart3 resp
            ss = Workspace.chart3.resp.Split(',');
            worksheet.Cells["C14"].Value = ss[0];
            worksheet.Cells["D14"].Value = ss[1];
            worksheet.Cells["E14"].Value = ss[2];
            worksheet.Cells["F14"].Value = ss[3];

            // chart3 eda
            ss = Workspace.chart3.eda.Split(',');
            worksheet.Cells["C15"].Value = ss[0];
            worksheet.Cells["D15"].Value = ss[1];
            worksheet.Cells["E15"].Value = ss[2];
            worksheet.Cells["F15"].Value = ss[3];

            // chart3 bp
            ss = Workspace.chart3.bp.Split(',');
            worksheet.Cells["C16"].Value = ss[0];
            worksheet.Cells["D16"].Value = ss[1];
            worksheet.Cells["E16"].Value = ss[2];
            worksheet.Cells["F16"].Value = ss[3];

            // chart3 ple
            ss = Workspace.chart3.ple.Split(',');
            if (ss.Length == 4)
            {
                worksheet.Cells["C17"].Value = ss[0];
                worksheet.Cells["D17"].Value = ss[1];
                worksheet.Cells["E17"].Value = ss[2];
                worksheet.Cells["F17"].Value = ss[3];
            }

            // chart4 resp
            ss = Workspace.chart4.resp.Split(',');
            worksheet.Cells["C19"].Value = ss[0];
            worksheet.Cells["D19"].Value = ss[1];
            worksheet.Cells["E19"].Value = ss[2];
            worksheet.Cells["F19"].Value = ss[3];

            // chart4 eda
            ss = Workspace.chart4.eda.Split(',');
            worksheet.Cells["C20"].Value = ss[0];
            worksheet.Cells["D20"].Value = ss[1];
            worksheet.Cells["E20"].Value = ss[2];
            worksheet.Cells["F20"].Value = ss[3];

            // chart4 bp
            ss = Workspace.chart4.bp.Split(',');
            worksheet.Cells["C21"].Value = ss[0];
            worksheet.Cells["D21"].Value = ss[1];
            worksheet.Cells["E21"].Value = ss[2];
            worksheet.Cells["F21"].Value = ss[3];

            // chart4 ple
            ss = Workspace.chart4.ple.Split(',');
            if (ss.Length == 4)
            {
                worksheet.Cells["C22"].Value = ss[0];
                worksheet.Cells["D22"].Value = ss[1];
                worksheet.Cells["E22"].Value = ss[2];
                worksheet.Cells["F22"].Value = ss[3];
            }

            // chart5 resp
            ss = Workspace.chart5.resp.Split(',');
            worksheet.Cells["C24"].Value = ss[0];
            worksheet.Cells["D24"].Value = ss[1];
            worksheet.Cells["E24"].Value = ss[2];
            worksheet.Cells["F24"].Value = ss[3];

            // chart5 eda
            ss = Workspace.chart5.eda.Split(',');
            worksheet.Cells["C25"].Value = ss[0];
            worksheet.Cells["D25"].Value = ss[1];
            worksheet.Cells["E25"].Value = ss[2];
            worksheet.Cells["F25"].Value = ss[3];

            // chart5 bp
            ss = Workspace.chart5.bp.Split(',');
            worksheet.Cells["C26"].Value = ss[0];
            worksheet.Cells["D26"].Value = ss[1];
            worksheet.Cells["E26"].Value = ss[2];
            worksheet.Cells["F26"].Value = ss[3];

            // chart5 ple
            ss = Workspace.chart5.ple.Split(',');
            if (ss.Length == 4)
            {
                worksheet.Cells["C27"].Value = ss[0];
                worksheet.Cells["D27"].Value = ss[1];
                worksheet.Cells["E27"].Value = ss[2];
                worksheet.Cells["F27"].Value = ss[3];
            }
            // Releases the lock that was taken at the start of the method, after all five chart
            // blocks are written.
            workbookView1.ReleaseLock();
        }

        /// <summary>
        /// Reads the same cell layout back into the workspace. Names, the title and labels come
        /// from the cells' Value through CellString. Each list is built from the cells' displayed
        /// Text, joined with three commas. As long as no cell text contains a comma, every list,
        /// ple included, splits back into four parts and passes the check in
        /// CopyESSWorkspaceToSpreadsheet.
        /// </summary>
        public void CopySpreadsheetToESSWorkspace(bool noQOverwrite = false)
        {
            workbookView1.GetLock();
            IWorksheet worksheet = workbook.Worksheets["Worksheet"];
            string[] ss = new string[4];
            // Title
            Workspace.title = CellString(worksheet.Cells["A1"].Value);
            // chart1
            Workspace.chart1.name = CellString(worksheet.Cells["A4"].Value);
            // chart2
            Workspace.chart2.name = CellString(worksheet.Cells["A9"].Value);
            // chart3
            Workspace.chart3.name = CellString(worksheet.Cells["A14"].Value);
            // chart4
            Workspace.chart4.name = CellString(worksheet.Cells["A19"].Value);
            // chart5
            Workspace.chart5.name = CellString(worksheet.Cells["A24"].Value);

            // label1-4
            if (!noQOverwrite)
            {
                // This block is skipped when noQOverwrite is true. The workspace then keeps its
                // current labelq1 to labelq4, and cells C3:F3 are not read.
                Workspace.labelq1 = CellString(worksheet.Cells["C3"].Value);
                Workspace.labelq2 = CellString(worksheet.Cells["D3"].Value);
                Workspace.labelq3 = CellString(worksheet.Cells["E3"].Value);
                Workspace.labelq4 = CellString(worksheet.Cells["F3"].Value);
            }

            // chart1 resp
            ss[0] = worksheet.Cells["C4"].Text;
            ss[1] = worksheet.Cells["D4"].Text;
            ss[2] = worksheet.Cells["E4"].Text;
            ss[3] = worksheet.Cells["F4"].Text;
            // Text is the cell as displayed, so a number comes back in its display format rather
            // than as the raw stored value.
            Workspace.chart1.resp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart1 eda
            ss[0] = worksheet.Cells["C5"].Text;
            ss[1] = worksheet.Cells["D5"].Text;
            ss[2] = worksheet.Cells["E5"].Text;
            ss[3] = worksheet.Cells["F5"].Text;
            Workspace.chart1.eda = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart1 bp
            ss[0] = worksheet.Cells["C6"].Text;
            ss[1] = worksheet.Cells["D6"].Text;
            ss[2] = worksheet.Cells["E6"].Text;
            ss[3] = worksheet.Cells["F6"].Text;
            Workspace.chart1.bp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart1 ple
            ss[0] = worksheet.Cells["C7"].Text;
            ss[1] = worksheet.Cells["D7"].Text;
            ss[2] = worksheet.Cells["E7"].Text;
            ss[3] = worksheet.Cells["F7"].Text;
            // ple is always rebuilt here, even though the write direction skips it when it does
            // not have four parts.
            Workspace.chart1.ple = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart2 resp
            ss[0] = worksheet.Cells["C9"].Text;
            ss[1] = worksheet.Cells["D9"].Text;
            ss[2] = worksheet.Cells["E9"].Text;
            ss[3] = worksheet.Cells["F9"].Text;
            Workspace.chart2.resp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart2 eda
            ss[0] = worksheet.Cells["C10"].Text;
            ss[1] = worksheet.Cells["D10"].Text;
            ss[2] = worksheet.Cells["E10"].Text;
            ss[3] = worksheet.Cells["F10"].Text;
            Workspace.chart2.eda = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart2 bp
            ss[0] = worksheet.Cells["C11"].Text;
            ss[1] = worksheet.Cells["D11"].Text;
            ss[2] = worksheet.Cells["E11"].Text;
            ss[3] = worksheet.Cells["F11"].Text;
            Workspace.chart2.bp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart2 ple
            ss[0] = worksheet.Cells["C12"].Text;
            ss[1] = worksheet.Cells["D12"].Text;
            ss[2] = worksheet.Cells["E12"].Text;
            ss[3] = worksheet.Cells["F12"].Text;
            Workspace.chart2.ple = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart3 resp
            ss[0] = worksheet.Cells["C14"].Text;
            ss[1] = worksheet.Cells["D14"].Text;
            ss[2] = worksheet.Cells["E14"].Text;
            ss[3] = worksheet.Cells["F14"].Text;
            Workspace.chart3.resp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart3 eda
            ss[0] = worksheet.Cells["C15"].Text;
            ss[1] = worksheet.Cells["D15"].Text;
            ss[2] = worksheet.Cells["E15"].Text;
            ss[3] = worksheet.Cells["F15"].Text;
            Workspace.chart3.eda = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart3 bp
            ss[0] = worksheet.Cells["C16"].Text;
            ss[1] = worksheet.Cells["D16"].Text;
            ss[2] = worksheet.Cells["E16"].Text;
            ss[3] = worksheet.Cells["F16"].Text;
            Workspace.chart3.bp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart3 ple
            ss[0] = worksheet.Cells["C17"].Text;
            ss[1] = worksheet.Cells["D17"].Text;
            ss[2] = worksheet.Cells["E17"].Text;
            ss[3] = worksheet.Cells["F17"].Text;
            Workspace.chart3.ple = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart4 resp
            ss[0] = worksheet.Cells["C19"].Text;
            ss[1] = worksheet.Cells["D19"].Text;
            ss[2] = worksheet.Cells["E19"].Text;
            ss[3] = worksheet.Cells["F19"].Text;
            Workspace.chart4.resp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart4 eda
            ss[0] = worksheet.Cells["C20"].Text;
            ss[1] = worksheet.Cells["D20"].Text;
            ss[2] = worksheet.Cells["E20"].Text;
            ss[3] = worksheet.Cells["F20"].Text;
            Workspace.chart4.eda = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart4 bp
            ss[0] = worksheet.Cells["C21"].Text;
            ss[1] = worksheet.Cells["D21"].Text;
            ss[2] = worksheet.Cells["E21"].Text;
            ss[3] = worksheet.Cells["F21"].Text;
            Workspace.chart4.bp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart4 ple
            ss[0] = worksheet.Cells["C22"].Text;
            ss[1] = worksheet.Cells["D22"].Text;
            ss[2] = worksheet.Cells["E22"].Text;
            ss[3] = worksheet.Cells["F22"].Text;
            Workspace.chart4.ple = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart5 resp
            ss[0] = worksheet.Cells["C24"].Text;
            ss[1] = worksheet.Cells["D24"].Text;
            ss[2] = worksheet.Cells["E24"].Text;
            ss[3] = worksheet.Cells["F24"].Text;
            Workspace.chart5.resp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart5 eda
            ss[0] = worksheet.Cells["C25"].Text;
            ss[1] = worksheet.Cells["D25"].Text;
            ss[2] = worksheet.Cells["E25"].Text;
            ss[3] = worksheet.Cells["F25"].Text;
            Workspace.chart5.eda = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart5 bp
            ss[0] = worksheet.Cells["C26"].Text;
            ss[1] = worksheet.Cells["D26"].Text;
            ss[2] = worksheet.Cells["E26"].Text;
            ss[3] = worksheet.Cells["F26"].Text;
            Workspace.chart5.bp = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];

            // chart5 ple
            ss[0] = worksheet.Cells["C27"].Text;
            ss[1] = worksheet.Cells["D27"].Text;
            ss[2] = worksheet.Cells["E27"].Text;
            ss[3] = worksheet.Cells["F27"].Text;
            Workspace.chart5.ple = ss[0] + "," + ss[1] + "," + ss[2] + "," + ss[3];
            // Releases the lock only after all twenty list fields are written back.
            workbookView1.ReleaseLock();
        }

        private static string CellString(object value)
        {
            // An empty cell whose Value is null stores null rather than an empty string. Any other
            // value is stored as its ToString text.
            return value == null ? null : value.ToString();
        }

        public void LoadESSWorkspace(string FName)
        {
            // If deserialization returns null, a new empty workspace is used instead, so the copy
            // below always has an object to read. Exceptions from reading or parsing the file are
            // not caught here.
            Workspace = GetESSWorkspace(FName);
            if (Workspace == null)
            {
                Workspace = new ESSWorkspace();
            }
            // Requires a workbook that is already loaded, because the copy writes into the sheet
            // named "Worksheet".
            CopyESSWorkspaceToSpreadsheet();
        }

        public void SynchronizeColumnCount()
        {
            // 2Q default
            int numCols = 2;

            // Turns the test type into a question count of 2, 3 or 4. A test type that matches no
            // case, or is null, keeps the default of 2.
            switch (Workspace.testtype)
            {
                case "2Q Event Specific":
                    numCols = 2;
                    break;
                case "3Q Event Specific":
                    numCols = 3;
                    break;
                case "2Q Multitests":
                    numCols = 2;
                    break;
                case "3Q Multitests":
                    numCols = 3;
                    break;
                case "4Q Multitests":
                    numCols = 4;
                    break;
                case "ESSM - 2Q Diagnostic":
                    numCols = 2;
                    break;
                case "ESSM - 3Q Diagnostic":
                    numCols = 3;
                    break;
                case "ESSM - 4Q Diagnostic":
                    numCols = 4;
                    break;
                case "ESSM - 2Q Multi-issue":
                    numCols = 2;
                    break;
                case "ESSM - 3Q Multi-issue":
                    numCols = 3;
                    break;
                case "ESSM - 4Q Multi-issue":
                    numCols = 4;
                    break;
            }

            workbookView1.GetLock();
            IWorksheet worksheet = workbook.Worksheets["Worksheet"];
            // The sheet is unprotected with the fixed password before the columns change, and
            // protected again with the same password afterwards.
            worksheet.Unprotect("c3P0");
            // Column C is always left alone. With 2 columns, E and F are hidden. With 3, E is
            // shown and F hidden; for example, "3Q Multitests" gives this case. With 4, both are
            // shown. Hidden cells keep their contents, so CopySpreadsheetToESSWorkspace still
            // reads them.
            switch (numCols)
            {
                case 2:
                    worksheet.Cells["E:E"].Columns.Hidden = true;
                    worksheet.Cells["F:F"].Columns.Hidden = true;
                    break;
                case 3:
                    worksheet.Cells["E:E"].Columns.Hidden = false;
                    worksheet.Cells["F:F"].Columns.Hidden = true;
                    break;
                case 4:
                    worksheet.Cells["E:E"].Columns.Hidden = false;
                    worksheet.Cells["F:F"].Columns.Hidden = false;
                    break;
            }
            worksheet.Protect("c3P0");
            workbookView1.ReleaseLock();
        }

        public void SaveESSWorkspace(string FName, bool noQOverwrite = false)
        {
            // The order matters: the workspace is first refreshed from the sheet, so the file
            // reflects the current cells rather than the last loaded values.
            CopySpreadsheetToESSWorkspace(noQOverwrite);
            PutESSWorkspace(FName);
        }

        public ESSWorkspace GetESSWorkspace(string fileName)
        {
            ESSWorkspace ess = null;
            // Reads the whole file into a string first and closes the reader before deserializing.
            // A missing file or invalid XML throws to the caller.
            StreamReader sr = new StreamReader(fileName);
            string xmlString = sr.ReadToEnd();
            sr.Close();
            var serializer = new XmlSerializer(typeof(ESSWorkspace));
            using (TextReader reader = new StringReader(xmlString))
            {
                ess = (ESSWorkspace)serializer.Deserialize(reader);
            }
            return ess;
        }

        public void PutESSWorkspace(string FName)
        {
            var serializer = new XmlSerializer(typeof(ESSWorkspace));
            // File.Create replaces any existing file with that name. The current Workspace is
            // serialized as is, without first copying from the sheet.
            var stream = System.IO.File.Create(FName);
            serializer.Serialize(stream, Workspace);
            stream.Close();
        }

        public bool LoadScratchPad(string FName)
        {
            // When no file exists at FName, the blank ScoreSheet template is written to a fixed
            // temp path and opened from there. Otherwise the given file is opened directly.
            if (!File.Exists(FName))
            {
                string path = Path.GetTempPath() + "ScoreSheet.xls";
                workbookView1.GetLock();
                byte[] bs = new MemoryStream(ZalriRio.Properties.Resources.ScoreSheet).ToArray();
                using (FileStream fs = File.OpenWrite(path))
                {
                    fs.Write(bs, 0, bs.Length);
                    fs.Close();
                }
                workbook = Factory.GetWorkbook(path);
                workbookView1.ActiveWorkbook = workbook;
                workbookView1.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
                workbookView1.ActiveWorksheet.WindowInfo.DisplayGridlines = false;
                workbookView1.Visible = true;
                workbookView1.ReleaseLock();
            }
            else
            {
                workbookView1.GetLock();
                // Both branches end with the same view setup: the workbook is made active,
                // headings and gridlines are hidden, and the view is shown. The method returns
                // true on every path that does not throw.
                workbook = Factory.GetWorkbook(FName);
                workbookView1.ActiveWorkbook = workbook;
                workbookView1.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
                workbookView1.ActiveWorksheet.WindowInfo.DisplayGridlines = false;
                workbookView1.Visible = true;
                workbookView1.ReleaseLock();
            }
            return true;
        }

        public void Unprotect()
        {
            workbookView1.GetLock();
            // Uses the same password as SynchronizeColumnCount, but applies it to whichever sheet
            // is active. Nothing here protects the sheet again; SynchronizeColumnCount re-protects
            // only the sheet named "Worksheet".
            workbookView1.ActiveWorksheet.Unprotect("c3P0");
            workbookView1.ReleaseLock();
        }

        public bool SaveScratchPad(string FName)
        {
            workbookView1.GetLock();
            // Saves in the Excel 97-2003 binary format (Excel8), whatever extension FName has. The
            // method returns true on every path that does not throw.
            workbook.SaveAs(FName, FileFormat.Excel8);
            workbookView1.ReleaseLock();
            return true;
        }

        public void Print()
        {
            workbookView1.GetLock();
            // Printing is done while the view's lock is held, like every other operation here that
            // touches the workbook.
            workbookView1.Print(true);
            workbookView1.ReleaseLock();
        }
    }
}
