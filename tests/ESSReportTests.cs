/*
 * Tests ESSReport.exe and ESSWorksheet with ESSWorkspace files built in code. Workspace fills a
 * workspace with fixed labels and the same scores for all five charts, and Write serializes it
 * with XmlSerializer. Report runs ESSReport under mono and polls for the workbook it saves. The
 * first test reads cells of the Input sheet and of the chosen test type's sheet. The second
 * round-trips a workspace through the worksheet and compares the serialized XML.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Common;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    public class ESSReportTests
    {
        /// <summary>
        /// Resolves a file in the folder holding the test assembly.
        /// </summary>
        static string Bin(string file) => Path.Combine(Path.GetDirectoryName(typeof(ESSReportTests).Assembly.Location), file);

        static ESSWorkspace Workspace(string testtype)
        {
            // R1-R3 label the first three questions and C1 the fourth.
            var ws = new ESSWorkspace { title = "Event", testtype = testtype, labelq1 = "R1", labelq2 = "R2", labelq3 = "R3", labelq4 = "C1" };
            foreach (ChartData c in new[] { ws.chart1, ws.chart2, ws.chart3, ws.chart4, ws.chart5 })
            {
                // Each score string has four comma-separated values, one per question. The resp
                // value "NS" is expected as 0 in the report.
                c.name = "Chart"; c.resp = "1,NS,-2,3"; c.eda = "2,2,0,-1"; c.bp = "0,1,1,0"; c.ple = "1,1,1,1";
            }
            // Chart 5 alone gets a distinct name, so its row (A25) can be recognized.
            ws.chart5.name = "Chart 5";
            return ws;
        }

        static void Write(ESSWorkspace ws, string file)
        {
            using (var f = File.Create(file)) new XmlSerializer(typeof(ESSWorkspace)).Serialize(f, ws);
        }

        /// <summary>ESSReport started as its users start it, with Windows-style paths (MONO_IOMAP=all maps them), on the
        /// workspace and session; the report it saves in the session's Documents, or null.</summary>
        internal static HSSFWorkbook Report(string workspace, string session, string reportName)
        {
            // Paths are quoted, so spaces survive.
            var psi = new ProcessStartInfo("mono", "ESSReport.exe \"" + workspace.Replace('/', '\\') + "\" \"" + session.Replace('/', '\\') + "\"")
            { WorkingDirectory = Path.GetDirectoryName(Bin("ESSReport.exe")), UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            string report = Path.Combine(session, "Documents", reportName);
            HSSFWorkbook book = null;
            using (Process p = Process.Start(psi))
            {
                // Tries every 500 ms for up to 120 tries (60 s), stopping early once the workbook
                // opens or ESSReport exits.
                for (int i = 0; i < 120 && book == null && !p.HasExited; i++)
                {
                    Thread.Sleep(500);
                    // FileShare.ReadWrite lets the file open while ESSReport still holds it. An
                    // IOException, such as the file not existing yet, just means another try.
                    try { using (var f = new FileStream(report, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) book = new HSSFWorkbook(f); }
                    catch (IOException) { }
                }
                // An ESSReport still running after the workbook was read, or after time ran out,
                // is killed.
                if (!p.HasExited) p.Kill();
            }
            return book;
        }

        [Fact]
        public void ReportHoldsTheWorkspaceAndSessionValues()
        {
            string dir = Path.Combine(Path.GetTempPath(), "essreport" + Guid.NewGuid().ToString("N"));
            string session = Path.Combine(dir, "Session7");
            Directory.CreateDirectory(session);
            Write(Workspace("3Q Event Specific"), Path.Combine(dir, "ESSQ_2.xml"));
            var details = new Lorronix.DetailsTXT.DetailsTXT { SessionName = "S-7", Examinee = "J. Doe", Examiner = "A. Smith", ModifyDate = "2024/03/15 10:30" };
            details.Save(Path.Combine(session, "Details.txt"));

            // The report name joins the session folder name with the workspace's number: ESSQ_2
            // gives ._2.
            HSSFWorkbook book = Report(Path.Combine(dir, "ESSQ_2.xml"), session, "Session7-ESSReport._2.xls");
            Assert.NotNull(book);
            ISheet input = book.GetSheet("Input");
            Assert.Equal("Chart 5", input.GetRow(24).GetCell(0).StringCellValue);             // A25
            Assert.Equal("C1", input.GetRow(1).GetCell(4).StringCellValue);                   // E2
            Assert.Equal(new[] { "1", "0", "-2", "3" }, new[] { 1, 2, 3, 4 }.Select(c => input.GetRow(2).GetCell(c).StringCellValue)); // B3:E3, NS -> 0
            Assert.Equal("1", input.GetRow(29).GetCell(4).StringCellValue);                   // E30
            ISheet shown = book.GetSheet("3Q Event Specific");
            Assert.Equal("S-7", shown.GetRow(5).GetCell(3).StringCellValue);                  // D6
            Assert.Equal("A. Smith", shown.GetRow(7).GetCell(3).StringCellValue);             // D8
            // ModifyDate 2024/03/15 is shown as 03/15/2024.
            Assert.Equal("03/15/2024", shown.GetRow(5).GetCell(8).StringCellValue);           // I6
            Assert.Equal(book.GetSheetIndex(shown), book.ActiveSheetIndex);
            Assert.True(book.IsSheetHidden(book.GetSheetIndex("Input")));
            Assert.True(book.IsSheetHidden(book.GetSheetIndex("2Q MultiTests")));
            Assert.False(book.IsSheetHidden(book.GetSheetIndex(shown)));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EssWorkspaceRoundTripsThroughTheWorksheet()
        {
            string dir = Path.Combine(Path.GetTempPath(), "essws" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            ESSWorkspace original = Workspace("2Q Event Specific");
            Write(original, Path.Combine(dir, "in.xml"));

            var sheet = new ESSWorksheet();
            // The spreadsheet is loaded before the workspace is loaded into it.
            sheet.LoadSpreadsheet();
            sheet.LoadESSWorkspace(Path.Combine(dir, "in.xml"));
            // Hides the question columns beyond the workspace's count, e.g. E and F for two
            // questions.
            sheet.SynchronizeColumnCount();
            sheet.SaveESSWorkspace(Path.Combine(dir, "out.xml"));

            ESSWorkspace back = sheet.GetESSWorkspace(Path.Combine(dir, "out.xml"));
            // Comparing serialized text makes every field of every chart count.
            Assert.Equal(Xml(original), Xml(back));
            // Two questions: columns E and F hidden, and the sheet protected again.
            Assert.True(sheet.workbook.Worksheets["Worksheet"].Cells["E:F"].Hidden);
            Assert.True(sheet.workbook.Worksheets["Worksheet"].ProtectContents);
            // A chart name typed as a number is saved as its text.
            sheet.workbook.Worksheets["Worksheet"].Cells["A4"].Value = 5.0;
            sheet.SaveESSWorkspace(Path.Combine(dir, "out.xml"));
            Assert.Equal("5", sheet.GetESSWorkspace(Path.Combine(dir, "out.xml")).chart1.name);
            Directory.Delete(dir, true);
        }

        /// <summary>
        /// Serializes a workspace to a string, so two instances can be compared as text.
        /// </summary>
        static string Xml(ESSWorkspace ws)
        {
            var sw = new StringWriter();
            new XmlSerializer(typeof(ESSWorkspace)).Serialize(sw, ws);
            return sw.ToString();
        }
    }
}
