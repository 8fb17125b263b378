/*
 * Exercises the relative-magnitude report form against sessions built on disk. Session writes one
 * CSV per chart plus a UTF-16 scoring config that lists them, and each test builds MainForm from
 * that folder and config name. The tests then read private fields through reflection to check the
 * workbook and the view: the cells of the Input sheet, rows and shapes that are hidden, switching
 * pages, how bars are drawn, and which columns the EDA and BP type settings pick. Each test
 * deletes its folder once the form is disposed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Limestone_RelativeMagnitude;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using Xunit;

namespace SuiteTests
{
    public class RelativeMagnitudeTests
    {
        /// <summary>
        /// Column header of every generated chart CSV. Each channel has a value column followed by
        /// a _tSpan column, so the value columns sit at positions 1, 3, 5 and so on after
        /// Questions.
        /// </summary>
        const string Header = "\"Questions\",\"Resp1\",\"Resp1_tSpan\",\"Resp2\",\"Resp2_tSpan\",\"EDA\",\"EDA_tSpan\",\"RAW\",\"RAW_tSpan\",\"BP\",\"BP_tSpan\",\"CM\",\"CM_tSpan\",\"PGraph\",\"PGraph_tSpan\"";

        // A session as 003 ChartViewer leaves it: chart CSVs and LTScoringConfig.xml (UTF-16) naming them.
        static string Session(int charts, string edaType, string bpType)
        {
            // A GUID-named folder under the temp path keeps repeated or parallel runs from sharing
            // files.
            string dir = Path.Combine(Path.GetTempPath(), "relmag" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string files = "";
            for (int n = 1; n <= charts; n++)
            {
                string csv = Path.Combine(dir, "Chart" + n + ".csv");
                // Each chart gets two question rows. R5 has fixed values except PGraph, which is
                // 5.n (5.1 for chart 1). C4 has Resp1 equal to the chart number n. These
                // differences let later checks tell the charts apart.
                File.WriteAllLines(csv, new[] { Header, "\"R5\",1.5,10,2.5,10,3.5,10,13.5,10,4.5,10,14.5,10,5." + n + ",10", "\"C4\"," + n + ",10,2,10,3,10,13,10,4,10,14,10,5,10" });
                // Each CSV's full path is appended as one MeasurementsFile element, in chart
                // order.
                files += "<MeasurementsFile>" + csv + "</MeasurementsFile>";
            }
            // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark, which matches
            // the encoding the XML declaration states. EdaType and BPType come straight from the
            // arguments.
            File.WriteAllText(Path.Combine(dir, "LTScoringConfig.xml"), "<?xml version=\"1.0\" encoding=\"UTF-16\"?><LTScoreSession><SessionName>S-1</SessionName>" +
                "<Examiner>A. Smith</Examiner><Examinee>J. Doe</Examinee><ExamDate>2024/03/15</ExamDate><MeasurementData>" + files +
                "</MeasurementData><EdaType>" + edaType + "</EdaType><BPType>" + bpType + "</BPType></LTScoreSession>", System.Text.Encoding.Unicode);
            return dir;
        }

        /// <summary>
        /// Reads a private instance field of MainForm by name and casts it. A misspelt name makes
        /// GetField return null, and the call then throws NullReferenceException.
        /// </summary>
        static T Field<T>(MainForm form, string name) => (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void ReportIsFilledFromTheChartsAndItsPagesSwitch()
        {
            // Three charts with both type settings at 0, so the EDA and BP columns are read rather
            // than RAW and CM.
            string dir = Session(3, "0", "0");
            // The session is loaded during construction, so the workbook is already filled when
            // the assertions run.
            using (var form = new MainForm(new[] { dir, "LTScoringConfig.xml" }))
            {
                IWorksheet input = Field<IWorkbook>(form, "MainWorkBook").Worksheets["Input"];
                Assert.Equal("J. Doe", input.Cells["C2"].Text);
                Assert.Equal("S-1", input.Cells["C5"].Text);
                // Row 9 holds chart 1's R5 line: the question name, then Resp1, Resp2, EDA, BP and
                // PGraph. The tSpan, RAW and CM columns are not copied.
                Assert.Equal(new object[] { "R5", 1.5, 2.5, 3.5, 4.5, 5.1 }, new[] { "A9", "B9", "C9", "D9", "E9", "F9" }.Select(a => input.Cells[a].Value));
                // 5.3 is the PGraph value written only for chart 3's R5 row, so that chart's data
                // reaches row 57.
                Assert.Equal(5.3, input.Cells["F57"].Value);
                Assert.True(input.Cells["A11"].EntireRow.Hidden);           // the third block row is empty
                Assert.False(input.Cells["A34"].EntireRow.Hidden);
                // The Input sheet is filled but not shown to the user.
                Assert.Equal(SheetVisibility.Hidden, input.Visible);
                // Three charts: "Chart 4" is hidden on every page.
                var shapes = Field<IWorkbook>(form, "MainWorkBook").Worksheets["EDA"].Shapes;
                // Shapes 0 to 2 belong to the three charts present; the fourth stays hidden
                // because no fourth CSV exists.
                Assert.Equal(new[] { true, true, true, false }, Enumerable.Range(0, 4).Select(i => shapes[i].Visible));

                WorkbookView view = Field<WorkbookView>(form, "workbookView1");
                Assert.Equal("Resp1", view.ActiveWorksheet.Name);
                // Page buttons are private click handlers, so the handler is invoked directly with
                // a null sender; afterwards the active sheet is BP.
                typeof(MainForm).GetMethod("toolStripButton3_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                Assert.Equal("BP", view.ActiveWorksheet.Name);
            }
            // Cleanup runs only after the form is disposed. If an assertion fails, this line is
            // skipped and the temp folder stays behind.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PageDrawsEachChartsBarsFromItsValues()
        {
            string dir = Session(4, "0", "0");              // Resp1 of chart n: 1.5 at R5, n at C4
            using (var form = new MainForm(new[] { dir, "LTScoringConfig.xml" }))
            {
                // Showing the form gives the view a real size and child controls that can paint
                // themselves into the bitmap.
                form.Show();
                WorkbookView view = Field<WorkbookView>(form, "workbookView1");
                var bars = new List<int[]>();               // baseline, left edge, height, in pixels
                using (var page = new Bitmap(view.Width, view.Height))
                {
                    // Each child control paints at its own bounds, which composes the whole page
                    // into one bitmap.
                    foreach (System.Windows.Forms.Control part in view.Controls) part.DrawToBitmap(page, part.Bounds);
                    // A pixel counts as bar only if it lies inside the bitmap and is exactly
                    // SteelBlue. Negative coordinates and rows past the bottom return false, so
                    // the neighbour checks can step off the edge.
                    Func<int, int, bool> bar = (x, y) => x >= 0 && y >= 0 && y < page.Height && page.GetPixel(x, y).ToArgb() == Color.SteelBlue.ToArgb();
                    // A bar's top-left corner is a bar pixel with no bar pixel above it or to its
                    // left. From there, the downward run of bar pixels gives the bar's height.
                    for (int x = 0; x < page.Width; x++)
                        for (int y = 0; y < page.Height; y++)
                            if (bar(x, y) && !bar(x, y - 1) && !bar(x - 1, y))
                            {
                                int h = 0;
                                while (bar(x, y + h)) h++;
                                // Stored as the row just below the bar (y + h), the left x and the
                                // height. Sorting on that bottom row groups bars that share a
                                // baseline.
                                bars.Add(new[] { y + h, x, h });
                            }
                }
                // Charts 1 and 2 side by side above 3 and 4, each with the bars of its two shown questions.
                int[] heights = bars.OrderBy(b => b[0]).ThenBy(b => b[1]).Select(b => b[2]).ToArray();
                // Four charts with two shown questions each give eight bars.
                Assert.Equal(8, heights.Length);
                // Sorting by baseline and then x puts the pairs 0-1, 2-3, 4-5 and 6-7 in charts 1
                // to 4. Within chart n, the C4 bar divided by the R5 bar should be n/1.5; chart 3,
                // for example, gives 2.0. The 0.03 margin allows for pixel rounding.
                for (int n = 1; n <= 4; n++) Assert.InRange(heights[2 * n - 1] / (double)heights[2 * n - 2], n / 1.5 - 0.03, n / 1.5 + 0.03);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EdaAndBpTypesTakeTheRawAndCmColumns()
        {
            // One chart, with type 1 for both EDA and BP.
            string dir = Session(1, "1", "1");
            using (var form = new MainForm(new[] { dir, "LTScoringConfig.xml" }))
            {
                IWorksheet input = Field<IWorkbook>(form, "MainWorkBook").Worksheets["Input"];
                // From chart 1's R5 row: D9 now holds RAW (13.5) instead of EDA (3.5), and E9
                // holds CM (14.5) instead of BP (4.5).
                Assert.Equal(13.5, input.Cells["D9"].Value);
                Assert.Equal(14.5, input.Cells["E9"].Value);
            }
            Directory.Delete(dir, true);
        }
    }
}
