/*
 * Tests that the SOLREREX program fills and saves its workbooks from a throwaway session folder.
 * Session writes the chart CSVs and a UTF-16 LTScoringConfig.xml, and returns the folder's
 * Windows-style path. Open builds the main form past its constructor by reflection, and Set, Get
 * and Call reach its non-public members. The tests then run its event handlers directly and read
 * the saved .xls back with NPOI through Read, Cell and Local. One test instead starts the real
 * executable under mono and closes its registration dialog from outside.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using SOLREREX;
using Xunit;

namespace SuiteTests
{
    public class SOLREREXTests
    {
        /// <summary>
        /// Resolves a file beside the test assembly, where the built SOLREREX.exe is expected; the
        /// process test uses that folder as working directory.
        /// </summary>
        static string Bin(string file) => Path.Combine(Path.GetDirectoryName(typeof(SOLREREXTests).Assembly.Location), file);
        /// <summary>
        /// Instance members only, private or public; Set, Get and Call would not find static
        /// members with these flags.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        // A session as ChartViewer leaves it for scoring: one measurements CSV per chart and LTScoringConfig.xml
        // (test type 1 = IZCT 2Q). Paths are Windows-style, as the program is given them (MONO_IOMAP=all maps them).
        static string Session(int charts, string firstQuestion = "C1")
        {
            // The GUID in "N" form is 32 hex digits with no hyphens, so each call gets its own
            // root. The last folder is always Session1, which the report's file name and cell B21
            // are checked against.
            string dir = Path.Combine(Path.GetTempPath(), "solrerex" + Guid.NewGuid().ToString("N"), "Session1");
            Directory.CreateDirectory(dir);
            // On a Unix temp path, /tmp/solrerexab12/Session1 becomes \tmp\solrerexab12\Session1;
            // Local undoes this.
            string win = dir.Replace('/', '\\');
            var xml = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-16\"?>\r\n<LTScoreSession>\r\n<TestType>1</TestType>\r\n<SessionName>S-1</SessionName>\r\n" +
                "<Examiner>A. Smith</Examiner>\r\n<Examinee>J. Doe</Examinee>\r\n<ExamDate>2024/03/15</ExamDate>\r\n<RelevantQuestionText>\r\n" +
                "<RelevantQuestion label=\"R2\">\r\nDid you take the money?\r\n</RelevantQuestion>\r\n</RelevantQuestionText>\r\n<MeasurementData>\r\n");
            // With charts = 0 no CSV is written and MeasurementData stays empty, which is enough
            // for the FAINT tests.
            for (int c = 1; c <= charts; c++)
            {
                // A header row and four question rows. The first label is firstQuestion, so a test
                // can put in a question type the program rejects.
                File.WriteAllText(Path.Combine(dir, "E1_C" + c + "_Measurements.csv"),
                    "\"Questions\",\"Resp1\",\"Resp1_tSpan\",\"Resp2\",\"Resp2_tSpan\",\"EDA\",\"EDA_tSpan\",\"Pulse\",\"Pulse_tSpan\",\"BP\",\"BP_tSpan\"\r\n" +
                    "\"" + firstQuestion + " (Comparison)\",\"1.50\",\"10.0000\",\"1.25\",\"10.0000\",\"2.00\",\"8.0000\",\"9\",\"1\",\"3.00\",\"9.0000\"\r\n" +
                    "\"R2\",\"0.75\",\"10.0000\",\"0.50\",\"10.0000\",\"4.00\",\"8.0000\",\"9\",\"1\",\"1.00\",\"9.0000\"\r\n" +
                    "\"C3\",\"1.25\",\"10.0000\",\"1.00\",\"10.0000\",\"2.50\",\"8.0000\",\"9\",\"1\",\"2.00\",\"9.0000\"\r\n" +
                    "\"R4\",\"0.50\",\"10.0000\",\"0.25\",\"10.0000\",\"5.00\\None\",\"8.0000\",\"9\",\"1\",\"1.50\",\"9.0000\"\r\n");
                xml.Append("<MeasurementsFile>" + win + "\\E1_C" + c + "_Measurements.csv</MeasurementsFile>\r\n");
            }
            xml.Append("</MeasurementData>\r\n<ManualReview>0</ManualReview>\r\n<EdaType>0</EdaType>\r\n<BPType>0</BPType>\r\n</LTScoreSession>\r\n");
            // Encoding.Unicode writes UTF-16 little-endian with a byte-order mark, matching the
            // declaration in the XML text.
            File.WriteAllText(Path.Combine(dir, "LTScoringConfig.xml"), xml.ToString(), Encoding.Unicode);
            return win;
        }

        // The main window as its constructor leaves it past the registration check, which no test can pass (no
        // key is made): the Form part is built without SOLREREXForm's constructor body, the fields it sets from
        // the arguments are set, and its InitializeComponent runs. The disclaimer is taken as accepted.
        static SOLREREXForm Open(string session, string mode, string xmlName)
        {
            // No constructor runs here, and neither do field initializers, so every field the
            // tests depend on has to be set by hand below.
            var f = (SOLREREXForm)FormatterServices.GetUninitializedObject(typeof(SOLREREXForm));
            // Running Form's parameterless constructor on the allocated object gives it the Form
            // and Control state that InitializeComponent needs.
            typeof(Form).GetConstructor(Type.EmptyTypes).Invoke(f, null);
            // These are set before InitializeComponent and the load handler run, so those see the
            // values.
            Set(f, "CompatableTest", true); Set(f, "errorMsg", ""); Set(f, "warningMsg", "");
            Set(f, "SOLREREXMode", mode); Set(f, "ASITXMLName", xmlName);
            f.SessionFolderPath = session;
            Call(f, "InitializeComponent");
            object settings = typeof(SOLREREXForm).Assembly.GetType("SOLREREX.Properties.Settings").GetProperty("Default").GetValue(null);
            // Setting ShowDisclaimer to false on Settings.Default keeps the disclaimer from being
            // shown at load.
            settings.GetType().GetProperty("ShowDisclaimer").SetValue(settings, false);
            // Called directly with the form as sender, without a message loop. In Report mode the
            // report is already saved when this returns, as the three-question test reads it right
            // after Open.
            Call(f, "On_FormLoad", f, EventArgs.Empty);
            return f;
        }

        /// <summary>
        /// Fields are looked up on SOLREREXForm whatever o is. A wrong name makes GetField return
        /// null and the call throws NullReferenceException; errors inside Invoke arrive wrapped in
        /// TargetInvocationException.
        /// </summary>
        static void Set(object o, string field, object value) { typeof(SOLREREXForm).GetField(field, Any).SetValue(o, value); }
        static object Get(object o, string field) { return typeof(SOLREREXForm).GetField(field, Any).GetValue(o); }
        static void Call(object o, string method, params object[] args) { typeof(SOLREREXForm).GetMethod(method, Any).Invoke(o, args); }
        static string Local(string win) { return win.Replace('\\', '/'); }

        static HSSFWorkbook Read(string path)
        {
            // HSSF reads the binary .xls format. The stream is only needed while the workbook
            // loads.
            using (var f = File.OpenRead(path)) return new HSSFWorkbook(f);
        }

        static string Cell(ISheet sheet, string address)
        {
            // "E14" parses to zero-based row 13, column 4.
            var a = new NPOI.SS.Util.CellReference(address);
            ICell c = sheet.GetRow(a.Row)?.GetCell(a.Col);
            // A missing row or cell gives null. Numbers are formatted in the invariant culture, so
            // 1.50 reads "1.5" and 10.0000 reads "10".
            return c == null ? null : c.CellType == CellType.Numeric ? c.NumericCellValue.ToString(System.Globalization.CultureInfo.InvariantCulture) : c.StringCellValue;
        }

        [Fact]
        public void UnregisteredProgramEndsAtTheRegistrationDialog()
        {
            string session = Session(3);
            // The arguments are the session path, the mode and the config file name.
            var psi = new ProcessStartInfo("mono", "SOLREREX.exe \"" + session + "\" Report LTScoringConfig.xml") { WorkingDirectory = Path.GetDirectoryName(Bin("SOLREREX.exe")), UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                // The dialog offers no way to register; closing it ends the program before any window of its own.
                bool closed = GlobalVideoTests.Xdotool("search --onlyvisible --name \"SOLREREX REGISTRATION\" windowfocus --sync key Escape");
                // The wait is bounded at 30 s, and a hung process is killed so the asserts below
                // can fail instead of blocking the run.
                bool ended = p.WaitForExit(30000);
                if (!ended) p.Kill();
                Assert.True(closed);     // the registration dialog was there
                Assert.True(ended);
                Assert.Equal(0, p.ExitCode);
            }
            // With no Documents folder, the program wrote no report.
            Assert.False(Directory.Exists(Local(session) + "/Documents"));
        }

        [Fact]
        public void FaintInterviewIsCopiedToTheSessionShownAndSavedOnClose()
        {
            string session = Session(0);
            SOLREREXForm f = Open(session, "FAINT", "");
            var view = (SpreadsheetGear.Windows.Forms.WorkbookView)Get(f, "workbookView1");
            Assert.Equal("FAINT", view.ActiveWorksheet.Name);
            // Setting the value as 12.0 makes it a numeric cell, which Cell reads back as "12".
            view.ActiveWorksheet.Cells["F134"].Value = 12.0;    // the examiner's entry
            // A user close saves the interview into the session folder.
            Call(f, "On_FormClosing", f, new FormClosingEventArgs(CloseReason.UserClosing, false));
            Assert.Equal("12", Cell(Read(Local(session) + "/FAINTInterview.xls").GetSheet("FAINT"), "F134"));
            f.Dispose();
        }

        [Fact]
        public void ReportFillsTheTemplateWithTheChartsAndSavesItInDocuments()
        {
            string session = Session(3);
            SOLREREXForm f = Open(session, "Report", "LTScoringConfig.xml");
            // An empty errorMsg means the input checks found nothing.
            Assert.Equal("", Get(f, "errorMsg"));
            // From the report, the examiner opens the interview, enters its score and builds the report again.
            Call(f, "toolStripButtonFaint_Click", f, EventArgs.Empty);
            ((SpreadsheetGear.Windows.Forms.WorkbookView)Get(f, "workbookView1")).ActiveWorksheet.Cells["F134"].Value = 12.0;
            Call(f, "toolStripButtonReport_Click", f, EventArgs.Empty);
            Assert.Equal("", Get(f, "errorMsg"));
            Assert.Equal("", Get(f, "warningMsg"));

            HSSFWorkbook book = Read(Local(session) + "/Documents/Session1-SOLREREXReport.xls");
            ISheet input = book.GetSheet("Data Input");
            // D5 holds the chart count (3), and H5 holds the interview score entered at F134
            // above.
            Assert.Equal(new[] { "J. Doe", "A. Smith", "3", "S-1", "2024/03/15", "12" }, new[] { "D3", "D4", "D5", "H3", "H4", "H5" }.Select(a => Cell(input, a)));
            Assert.Equal(new[] { "R2", "Did you take the money?" }, new[] { "B7", "C7" }.Select(a => Cell(input, a)));
            // folder is the random solrerex directory that holds Session1.
            string folder = Path.GetFileName(Path.GetDirectoryName(Local(session)));
            Assert.Equal("Chart " + folder + "\\Session1", Cell(input, "B21"));
            // Each chart: questions C,R,C,R across E..H, then RESP1, RESP1 span, RESP2, EDA, EDA span, BP down the rows.
            Assert.Equal(new[] { "C 1", "R 2", "C 3", "R 4" }, new[] { "E13", "F13", "G13", "H13" }.Select(a => Cell(input, a)));
            // The first question's column from chart 1: Resp1 1.50, Resp1 span 10, Resp2 1.25, EDA
            // 2.00, EDA span 8 and BP 3.00. The Pulse column does not appear.
            Assert.Equal(new[] { "1.5", "10", "1.25", "2", "8", "3" }, new[] { "E14", "E15", "E16", "E17", "E18", "E19" }.Select(a => Cell(input, a)));
            Assert.Equal("5", Cell(input, "H17"));      // "5.00\None": the measured value of an ignored caliper
            // The label row of a later chart block, showing its fourth question.
            Assert.Equal("R 4", Cell(input, "H29"));
            // Only three charts were given, so the fourth chart sheet stays very hidden while the
            // third is shown.
            Assert.True(book.IsSheetVeryHidden(book.GetSheetIndex("Data Input")));
            Assert.True(book.IsSheetVeryHidden(book.GetSheetIndex("Chart 4")));
            Assert.False(book.IsSheetHidden(book.GetSheetIndex("Chart 3")));
            Assert.True(input.Protect && book.GetSheet("Chart 1").Protect);
            f.Dispose();
        }

        [Fact]
        public void ThreeQuestionReportHoldsEveryChannelRowOfEachChart()
        {
            // Test type 2 (IZCT 3Q): six questions a chart, whose blocks start at row 16.
            string session = Session(3), local = Local(session);
            // Only the test type changes. The file is written back as UTF-16 so it still matches
            // its declaration.
            string xml = File.ReadAllText(local + "/LTScoringConfig.xml").Replace("<TestType>1<", "<TestType>2<");
            File.WriteAllText(local + "/LTScoringConfig.xml", xml, Encoding.Unicode);
            // Each chart gets a fifth and sixth question, C5 and R6.
            foreach (string csv in Directory.GetFiles(local, "*.csv"))
                File.AppendAllText(csv, "\"C5\",\"1.00\",\"10.0000\",\"1.00\",\"10.0000\",\"2.00\",\"8.0000\",\"9\",\"1\",\"2.50\",\"9.0000\"\r\n" +
                    "\"R6\",\"0.25\",\"10.0000\",\"0.25\",\"10.0000\",\"6.00\",\"8.0000\",\"9\",\"1\",\"0.50\",\"9.0000\"\r\n");
            SOLREREXForm f = Open(session, "Report", "LTScoringConfig.xml");
            Assert.Equal("", Get(f, "errorMsg"));
            ISheet input = Read(local + "/Documents/Session1-SOLREREXReport.xls").GetSheet("Data Input");
            // Chart 1 spans E..J with its label at row 16 and BP at row 22. J22 is R6's BP of
            // 0.50.
            Assert.Equal(new[] { "C 1", "1.5", "3", "0.5" }, new[] { "E16", "E17", "E22", "J22" }.Select(a => Cell(input, a)));
            // The next chart's block begins eight rows later, and E30 is its first BP.
            Assert.Equal(new[] { "C 1", "3" }, new[] { "E24", "E30" }.Select(a => Cell(input, a)));
            f.Dispose();
        }

        [Fact]
        public void ReportRejectsTooFewChartsAndUnknownQuestionTypes()
        {
            // Two charts and an unknown first label, so both problems should land in one errorMsg.
            string session = Session(2, "Rest1");
            SOLREREXForm f = Open(session, "Report", "LTScoringConfig.xml");
            string errors = (string)Get(f, "errorMsg");
            // The errors are collected into errorMsg instead of thrown.
            Assert.StartsWith("ENDING PROGRAM DUE TO INPUT DATA ISSUES", errors);
            Assert.Contains("You must submit at least 3", errors);
            Assert.Contains("invalid question type was supplied: Rest1", errors);
            f.Dispose();
        }

        [Fact]
        public void PrintFitsTheShownSheetToOnePageTallAndPrintsIt()
        {
            SOLREREXForm f = Open(Session(0), "FAINT", "");
            // The files the test printer writes are counted in the PDF folder of the user's home.
            string pdf = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            int before = Directory.Exists(pdf) ? Directory.GetFiles(pdf).Length : 0;
            // A Forms timer ticks on the UI thread while the modal print dialog runs its own
            // message loop, so it can press the dialog's accept button.
            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) =>   // the examiner presses Print in the print dialog
            {
                foreach (Form open in Application.OpenForms)
                    if (open != f && open.Modal && open.AcceptButton != null) { timer.Stop(); open.AcceptButton.PerformClick(); return; }
            };
            timer.Start();
            // Blocks until the print dialog closes.
            Call(f, "toolStripButtonPrint_Click", f, EventArgs.Empty);
            timer.Dispose();
            var setup = ((SpreadsheetGear.Windows.Forms.WorkbookView)Get(f, "workbookView1")).ActiveWorksheet.PageSetup;
            Assert.Equal(1, setup.FitToPagesTall);
            // The shown sheet is set to one page tall with no bottom margin.
            Assert.Equal(0, setup.BottomMargin);
            // Printing finishes asynchronously, so the folder is polled up to 100 times at 100 ms,
            // 10 s in all.
            for (int i = 0; i < 100 && (Directory.Exists(pdf) ? Directory.GetFiles(pdf).Length : 0) == before; i++) System.Threading.Thread.Sleep(100);
            Assert.True(Directory.GetFiles(pdf).Length > before);
            f.Dispose();
        }
    }
}
