/*
 * Exercises CalbeZo against sessions built on disk in a fresh temporary folder for each test.
 * Session writes the measurement CSVs and the UTF-16 LTScoringConfig.xml that names them. Run
 * starts SLManager.exe and CalbeZo.exe under mono, joined by one free port passed as SLM_RPC_PORT,
 * and polls for the saved .xls report, which NPOI reads back. The other tests call
 * OSS.GenerateReports in process and read cells from the static OSSWorkbook.FinalBook. Because
 * xUnit runs one class's tests one after another, each of them sees the book its own call left.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalbeZo;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;

namespace SuiteTests
{
    public class CalbeZoTests
    {
        /// <summary>
        /// Programs copied beside the test assembly, such as CalbeZo.exe and SLManager.exe, are
        /// found from the assembly's location, not from the working directory.
        /// </summary>
        static string Bin(string file) => Path.Combine(Path.GetDirectoryName(typeof(CalbeZoTests).Assembly.Location), file);

        // A session as ChartViewer leaves it: LTScoringConfig.xml (UTF-16) naming one measurements CSV per chart.
        static string Session(string dir, string edaType, params string[] charts)
        {
            string session = Path.Combine(dir, "Case1");
            Directory.CreateDirectory(session);
            string files = "";
            // Charts are numbered from 1 in argument order, so the second argument becomes
            // E1_C2_Measurements.csv and is listed second.
            for (int i = 0; i < charts.Length; i++)
            {
                string csv = Path.Combine(session, "E1_C" + (i + 1) + "_Measurements.csv");
                File.WriteAllText(csv, charts[i]);
                // Paths are written with backslashes, as a Windows session holds them.
                files += "<MeasurementsFile>" + csv.Replace('/', '\\') + "</MeasurementsFile>\n";
            }
            // The labels 4R1 and 5C2 match the Questions column of Chart. CalculationTimeMax gives
            // each channel's time span, and PGAUGE's 12 is what the report test expects in R6.
            // EdaType is the only setting a caller varies.
            File.WriteAllText(Path.Combine(session, "LTScoringConfig.xml"), "<?xml version=\"1.0\" encoding=\"UTF-16\"?>\n<LTScoreSession>\n" +
                "<RelevantQuestionText>\n<RelevantQuestion label=\"4R1\">\nDid you take it?\n</RelevantQuestion>\n</RelevantQuestionText>\n" +
                "<ComparisonQuestionText>\n<ComparisonQuestion label=\"5C2\">\nHave you ever lied?\n</ComparisonQuestion>\n</ComparisonQuestionText>\n" +
                "<CalculationTimeMax>\n<EDA>15</EDA>\n<BP>15</BP>\n<RESP1>10</RESP1>\n<RESP2>10</RESP2>\n<PULSE>15</PULSE>\n<PGAUGE>12</PGAUGE>\n</CalculationTimeMax>\n" +
                "<MeasurementData>\n" + files + "</MeasurementData>\n<ManualReview>1</ManualReview>\n<EdaType>" + edaType + "</EdaType>\n<BPType>0</BPType>\n</LTScoreSession>\n",
                System.Text.Encoding.Unicode);
            return session;
        }

        /// <summary>
        /// Two questions in ChartViewer's column layout, with each channel followed by its _tSpan.
        /// 4R1's RESP1 carries a \None suffix, which the report shows as N12.50. EDA (4.75) differs
        /// from RAW (3.25), so a test can tell which one was scored.
        /// </summary>
        const string Chart = "\"Questions\",\"RESP1\",\"RESP1_tSpan\",\"RESP2\",\"RESP2_tSpan\",\"EDA\",\"EDA_tSpan\",\"RAW\",\"RAW_tSpan\",\"BP\",\"BP_tSpan\"\n" +
            "\"4R1\",\"12.50\\None\",\"10.0000\",\"9.50\",\"10.0000\",\"4.75\",\"15.0000\",\"3.25\",\"15.0000\",\"5.20\",\"15.0000\"\n" +
            "\"5C2\",\"8.00\",\"10.0000\",\"8.40\",\"10.0000\",\"3.30\",\"15.0000\",\"2.50\",\"15.0000\",\"2.90\",\"15.0000\"\n";

        static int FreePort()
        {
            // Port 0 lets the system pick a free loopback port; the listener stops at once so the
            // service can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        // CalbeZo.exe started as ChartViewer starts it (the config file and the configuration folder, Windows-style),
        // with its own session-log service; the saved report, or null when none came within the given half-seconds.
        static HSSFWorkbook Run(string session, string config, string home, int tries)
        {
            int port = FreePort();
            var slm = new ProcessStartInfo("mono", "SLManager.exe") { WorkingDirectory = Path.GetDirectoryName(Bin("SLManager.exe")), UseShellExecute = false };
            // Both processes get the same port, so CalbeZo talks to this SLManager. MONO_IOMAP=all
            // lets Mono resolve the Windows-style, case-differing paths.
            slm.EnvironmentVariables["SLM_RPC_PORT"] = port.ToString();
            slm.EnvironmentVariables["MONO_IOMAP"] = "all";
            var psi = new ProcessStartInfo("mono", "CalbeZo.exe \"" + Path.Combine(session, "LTScoringConfig.xml").Replace('/', '\\') + "\" \"" + config.Replace('/', '\\') + "\"")
            { WorkingDirectory = Path.GetDirectoryName(Bin("CalbeZo.exe")), UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            // HOME decides where Mono looks up HKCU, so each test controls whether the disclaimer
            // was accepted. TMPDIR keeps temporary files inside the test folder.
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["TMPDIR"] = Path.GetDirectoryName(session);
            psi.EnvironmentVariables["SLM_RPC_PORT"] = port.ToString();
            string report = Path.Combine(session, "Documents", "Case1-OSS_3_Report.xls");
            HSSFWorkbook book = null;
            using (Process service = Process.Start(slm))
            {
                // Waits up to 100 tries of 100 ms, about ten seconds, for the service to accept a
                // connection. CalbeZo is started afterwards whether or not one succeeded.
                for (int i = 0; i < 100; i++)
                    try { new TcpClient("127.0.0.1", port).Close(); break; } catch (SocketException) { Thread.Sleep(100); }
                using (Process p = Process.Start(psi))
                {
                    // Each try sleeps half a second, so 6 tries is about 3 s and 120 about a
                    // minute. The loop stops early once a report opens or CalbeZo exits.
                    for (int i = 0; i < tries && book == null && !p.HasExited; i++)
                    {
                        Thread.Sleep(500);
                        // FileShare.ReadWrite lets the report open while CalbeZo still holds it.
                        // An IOException, as when the file does not exist yet, just means the next
                        // try.
                        try { using (var f = new FileStream(report, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)) book = new HSSFWorkbook(f); }
                        catch (IOException) { }
                    }
                    // Whatever is still running is killed, so no process outlives the test.
                    if (!p.HasExited) p.Kill();
                }
                service.Kill();
            }
            return book;
        }

        [Fact]
        public void NoReportBeforeTheDisclaimerIsAccepted()
        {
            // A user who has not accepted the OSS-3 disclaimer gets the disclaimer, not a report.
            string dir = Path.Combine(Path.GetTempPath(), "calbezo" + Guid.NewGuid().ToString("N"));
            // The configuration folder is the test folder itself, and the home folder is never
            // created, so no acceptance value can be found.
            string session = Session(dir, "0", Chart);
            // Six tries: no report appears within about three seconds, or CalbeZo exits without
            // one.
            Assert.Null(Run(session, dir, Path.Combine(dir, "home"), 6));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ReportIsSavedWithTheSessionValuesAndTheSavedAdvancedOptions()
        {
            string dir = Path.Combine(Path.GetTempPath(), "calbezo" + Guid.NewGuid().ToString("N"));
            // The second chart differs only in 5C2's RESP1, which goes from 8.00 to 7.00, so the 7
            // checked in C36 can only come from chart 2.
            string session = Session(dir, "0", Chart, Chart.Replace("8.00", "7.00"));
            string config = Path.Combine(dir, "Configuration");
            Directory.CreateDirectory(config);
            var options = new HSSFWorkbook();
            // The saved options hold "kept" in B2 of ADVANCED_OPTIONS. The report must carry that
            // cell over while also holding its own formula in C9.
            options.CreateSheet("ADVANCED_OPTIONS").CreateRow(1).CreateCell(1).SetCellValue("kept");
            using (var f = File.Create(Path.Combine(config, "advancedOptionsV2.oss3"))) options.Write(f);
            // The user accepted the OSS-3 disclaimer before (Mono keeps HKCU under ~/.mono/registry).
            string home = Path.Combine(dir, "home");
            // Mono stores the key as nested folders under CurrentUser, with the key's values in
            // values.xml.
            string key = Path.Combine(home, ".mono", "registry", "CurrentUser", "software", "limestone technologies", "calbezo", "4.0.0.0");
            Directory.CreateDirectory(key);
            File.WriteAllText(Path.Combine(key, "values.xml"), "<values>\n<value name=\"AckowledgedDisclaimer\" type=\"string\">True</value>\n</values>\n");

            // Allows about a minute for CalbeZo to start, score and save.
            HSSFWorkbook book = Run(session, config, home, 120);
            Assert.NotNull(book);
            ISheet data = book.GetSheet("DATA_ENTRY");
            Assert.True(book.IsSheetHidden(book.GetSheetIndex(data)));
            Assert.Equal("OSS_3_REPORT", book.GetSheetName(book.ActiveSheetIndex));
            Assert.False(book.IsSheetHidden(book.GetSheetIndex("ROSS_REPORT")));
            // NPOI rows and cells are zero-based, so GetRow(1).GetCell(2) is the C2 named in the
            // trailing comment.
            Assert.Equal("Have you ever lied?", data.GetRow(1).GetCell(2).StringCellValue);      // C2
            Assert.Equal("12", data.GetRow(5).GetCell(17).StringCellValue);                      // R6: PGAUGE time span
            Assert.Equal("1", data.GetRow(3).GetCell(29).StringCellValue);                       // AD4: manual review
            Assert.Equal("N12.50", data.GetRow(9).GetCell(2).StringCellValue);                   // C10: an ignored RESP1 value
            Assert.Equal("4.75", data.GetRow(9).GetCell(4).StringCellValue);                     // E10: EDA, not RAW
            Assert.Equal("7", data.GetRow(35).GetCell(2).StringCellValue);                       // C36: chart 2
            ISheet advanced = book.GetSheet("ADVANCED_OPTIONS");
            Assert.Equal("kept", advanced.GetRow(1).GetCell(1).StringCellValue);
            Assert.Equal("BH10", advanced.GetRow(8).GetCell(2).CellFormula);
            Assert.Contains("CalbeZo: Program starting.", File.ReadAllText(Path.Combine(session, "SessionLog.txt")));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void PulseAndPressureGaugeColumnsAsChartViewerNamesThemReachDataEntry()
        {
            string dir = Path.Combine(Path.GetTempPath(), "calbezo" + Guid.NewGuid().ToString("N"));
            string session = Session(dir, "0", "\"Questions\",\"EDA\",\"EDA_tSpan\",\"Ear Raw\",\"Ear Raw_tSpan\",\"PGraph\",\"PGraph_tSpan\"\n" +
                "\"4R1\",\"4.75\",\"15.0000\",\"1.10\",\"15.0000\",\"0.60\",\"12.0000\"\n\"5C2\",\"3.30\",\"15.0000\",\"0.90\",\"15.0000\",\"0.40\",\"12.0000\"\n");
            // Runs OSS in this process, with no SLManager and no disclaimer check, passing the
            // test folder to GenerateReports.
            new OSS(Path.Combine(session, "LTScoringConfig.xml")).GenerateReports(dir);
            SpreadsheetGear.IWorksheet data = OSSWorkbook.FinalBook.Worksheets["DATA_ENTRY"];
            // Ear Raw and PGraph land in G and H. Their 1.10 and 0.60 come back as 1.1 and 0.6,
            // while 4.75 stays as written.
            Assert.Equal(("4.75", "1.1", "0.6"), (data.Cells["E10"].Value, data.Cells["G10"].Value, data.Cells["H10"].Value));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void RawEdaModeScoresTheRawColumn()
        {
            string dir = Path.Combine(Path.GetTempPath(), "calbezo" + Guid.NewGuid().ToString("N"));
            // EdaType 1: E10 then holds RAW's 3.25 instead of EDA's 4.75, and X4 reads 2.
            string session = Session(dir, "1", Chart);
            new OSS(Path.Combine(session, "LTScoringConfig.xml")).GenerateReports(dir);
            SpreadsheetGear.IWorksheet data = OSSWorkbook.FinalBook.Worksheets["DATA_ENTRY"];
            Assert.Equal("3.25", data.Cells["E10"].Value);
            Assert.Equal("2", data.Cells["X4"].Value);
            Directory.Delete(dir, true);
        }

        [Fact]
        public void ChartsPastTheSheetsFiveBlocksAreLeftOut()
        {
            string dir = Path.Combine(Path.GetTempPath(), "calbezo" + Guid.NewGuid().ToString("N"));
            // Six copies of Chart. The run must still finish, and chart 1's RESP1 value must still
            // reach C10.
            string session = Session(dir, "0", Chart, Chart, Chart, Chart, Chart, Chart);
            new OSS(Path.Combine(session, "LTScoringConfig.xml")).GenerateReports(dir);
            Assert.Equal("N12.50", OSSWorkbook.FinalBook.Worksheets["DATA_ENTRY"].Cells["C10"].Value);
            Directory.Delete(dir, true);
        }
    }
}
