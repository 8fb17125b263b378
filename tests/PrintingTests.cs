using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using Common;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    public class PrintingTests
    {
        static string Bin(string file) => Path.Combine(Path.GetDirectoryName(typeof(PrintingTests).Assembly.Location), file);
        static string PdfDir => Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");

        static string NewSession(string name = "Session1")
        {
            // Windows-style, as the programs hand on session folders (MONO_IOMAP=all maps them).
            string dir = Path.Combine(Path.GetTempPath(), "printtests_" + Guid.NewGuid().ToString("N")) + "\\" + name;
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Runs the print job to the default printer (the cups-pdf queue .ci/printer sets up) and
        /// returns the text pdftotext reads from each new PDF in ~/PDF, their page counts and the ink on page 1 (in inkArea, as parts of the page).</summary>
        internal static (string text, int pages, int ink)[] Printed(Action job, int jobs = 1, RectangleF? inkArea = null)
        {
            Process.Start("bash", "\"" + Bin(Path.Combine("..", ".ci", "printer")) + "\"").WaitForExit();
            Directory.CreateDirectory(PdfDir);
            var before = Directory.GetFiles(PdfDir);
            job();
            string[] pdfs = new string[0];
            long size = -1;
            for (int i = 0; i < 300; i++)   // until the new jobs' files stop growing
            {
                System.Threading.Thread.Sleep(200);
                pdfs = Directory.GetFiles(PdfDir).Except(before).ToArray();
                long now = pdfs.Length < jobs ? -1 : pdfs.Sum(f => new FileInfo(f).Length);
                if (now > 0 && now == size) break;
                size = now;
            }
            Assert.True(pdfs.Length >= jobs);
            // Now and then CUPS adds a blank job of its own: the largest files are the jobs.
            var result = pdfs.OrderByDescending(f => new FileInfo(f).Length).Take(jobs).OrderBy(File.GetLastWriteTimeUtc).Select(pdf => (Run("pdftotext", "-layout \"" + pdf + "\" -"),
                int.Parse(System.Text.RegularExpressions.Regex.Match(Run("pdfinfo", "\"" + pdf + "\""), @"Pages:\s+(\d+)").Groups[1].Value), Ink(pdf, inkArea ?? new RectangleF(0, 0, 1, 1)))).ToArray();
            foreach (string pdf in pdfs) File.Delete(pdf);
            return result;
        }

        /// <summary>The dark pixels of the first page at 50 dpi, in an area given as parts of the page.</summary>
        static int Ink(string pdf, RectangleF area)
        {
            string png = Path.GetTempFileName();
            Run("pdftoppm", "-r 50 -png -singlefile \"" + pdf + "\" \"" + png + "\"");
            using (var page = new Bitmap(png + ".png"))
                return Enumerable.Range(0, page.Width * page.Height).Where(i => area.Contains((float)(i % page.Width) / page.Width, (float)(i / page.Width) / page.Height))
                    .Count(i => page.GetPixel(i % page.Width, i / page.Width).GetBrightness() < 0.5);
        }

        static string Run(string exe, string args)
        {
            var p = Process.Start(new ProcessStartInfo(exe, args) { RedirectStandardOutput = true, UseShellExecute = false });
            string text = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            return text;
        }

        /// <summary>A .docx with one paragraph per line (only word/document.xml, as the reader needs).</summary>
        internal static void WriteDocx(string file, params string[] paragraphs)
        {
            using (var zip = ZipFile.Open(file, ZipArchiveMode.Create))
            using (var w = new StreamWriter(zip.CreateEntry("word/document.xml").Open()))
                w.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>" +
                    string.Concat(paragraphs.Select(p => "<w:p><w:r><w:t>" + p + "</w:t></w:r></w:p>")) + "</w:body></w:document>");
        }

        [Fact]
        public void WordDocumentIsPrintedAsText()
        {
            string doc = NewSession() + "\\Documents\\Report.docx";
            Directory.CreateDirectory(Path.GetDirectoryName(doc));
            WriteDocx(doc, "Polygraph examination report", "Examinee: Bob");
            var pm = new PrintingModule();
            var pdf = Printed(() => Assert.True(pm.PrintFile(doc))).Single();
            Assert.Contains("Polygraph examination report", pdf.text);
            Assert.Contains("Examinee: Bob", pdf.text);
        }

        [Fact]
        public void QuestionListIsPrintedAsATable()
        {
            string exam = NewSession() + "\\QuestionSets\\Exam1.exam";
            Directory.CreateDirectory(Path.GetDirectoryName(exam));
            File.WriteAllText(exam, "1|2|~R|Did you take the money?|NONE|NO|NO|0|1|R5|~C|Before 2020, did you lie?|NONE|NO|NO|0|1|C6|~", Encoding.Unicode);
            var pdf = Printed(() => new PrintingModule().PrintFile(exam)).Single();
            Assert.Matches(@"Exam1", pdf.text);
            Assert.Matches(@"R\s+R5\s+NO\s+Did you take the money\?", pdf.text);
            Assert.Matches(@"C\s+C6\s+NO\s+Before 2020, did you lie\?", pdf.text);
            Assert.DoesNotContain("Media Name", pdf.text);
        }

        [Fact]
        public void WorkbookIsPrinted()
        {
            string xls = NewSession() + "\\Documents\\Scores.xls";
            Directory.CreateDirectory(Path.GetDirectoryName(xls));
            var book = SpreadsheetGear.Factory.GetWorkbook();
            book.Worksheets[0].Cells["A1"].Value = "Total score";
            book.Worksheets[0].Cells["B1"].Value = -7;
            book.SaveAs(xls, SpreadsheetGear.FileFormat.Excel8);
            // The sheet is printed as a picture of its cells.
            var pdf = Printed(() => new PrintingModule().PrintFile(xls)).Single();
            Assert.Equal(1, pdf.pages);
            Assert.True(pdf.ink > 20);
        }

        [Fact]
        public void ChartIsPrintedOneSpanAPage()
        {
            var s = new SettingsData();
            var scd = new SingleChartDialog();
            scd.MarkBeginChart(0, "1", "2", "Session1", "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "1", "1", "1", "1", "1", "", "", "Device", false, s);
            for (int i = 0; i <= 2500; i++)
            {
                scd.Chart.Channels["EDA"].AddXY(i / 10.0, 100 + Math.Sin(i / 10.0));
                scd.Chart.Channels["Base"].AddXY(i / 10.0, 0);
            }
            scd.MarkEndChart(s, 250, "1", "", "", Color.Black, Color.Gray);
            string session = NewSession();
            scd.SaveChartLTC(session + "\\Session1_E001C002.ltc", "", "", 1, 2, "Session1", "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM",
                "Exam1", "Device", "", false);
            var pm = new PrintingModule { Settings = s };
            // The ink counted is where the session details' lines run, from 5 s after the page's start, below the title.
            var pdf = Printed(() => pm.PrintFile(session + "\\Session1_E001C002.ltc"), 1, new RectangleF(.15f, .3f, .2f, .35f)).Single();
            // 10 s an inch over the page's width: 250 s of chart take three pages.
            Assert.Equal(3, pdf.pages);
            Assert.Contains("Session1 Exam #1 Chart #2 Page 3", pdf.text);
            Assert.True(pdf.ink > 200, "the session details are cut off page 1");
        }

        [Fact]
        public void LegacyChartIsPrintedFromItsSessionFolders()
        {
            string session = NewSession();
            string chart = session + "\\E1\\C1\\Session1C1";
            Directory.CreateDirectory(session + "\\E1\\C1");
            var data = new StringBuilder("Legacy data\r\n-\r\n-\r\n-\r\n");
            for (int i = 0; i < 50; i++)
                data.Append(i / 10.0 + "\t" + (200 + i) + "\t\t\t\t\t\t\t\t\r\n");
            File.WriteAllText(chart + ".chartdata", data.ToString());
            File.WriteAllText(chart + ".events", "Time\tEvent\r\n0.5\tbegin chart\r\n1\tStart R5\r\n2\tStop\r\n4.5\tend chart\r\n");
            // The file name is made up from the session folder, as the print dialogs list legacy charts.
            var pm = new PrintingModule { Settings = new SettingsData() };
            var pdf = Printed(() => Assert.True(pm.PrintFile(session + "\\Session1_E001C001.legacy"))).Single();
            Assert.Contains("Session1 Exam #1 Chart #1 Page 1", pdf.text);
        }

        [Fact]
        public void GlobalPrintSessionPrintsTheCheckedFilesOfTheSession()
        {
            string session = NewSession();
            Directory.CreateDirectory(session + "\\Documents");
            WriteDocx(session + "\\Documents\\Report.docx", "Examination report");
            File.WriteAllText(session + "\\Documents\\Notes.txt", "not printable");
            // As the suite's front end starts it: the session folder and a pen-settings file (none here).
            var host = new GlobalPrintSessionNET.Form1(new[] { session, session + "\\pens.txt" });
            var tree = (System.Windows.Forms.TreeView)host.PrintingForm.Controls["tvMain"];
            Assert.Equal(new[] { "Notes.txt", "Report.docx" }, tree.Nodes[0].Nodes.Cast<System.Windows.Forms.TreeNode>().Select(n => n.Text).OrderBy(t => t));
            tree.Nodes[0].Checked = true;   // the Documents node checks its files
            var pdf = Printed(host.PrintingFormInvoked).Single();
            Assert.Contains("Examination report", pdf.text);
            host.Dispose();
        }

        [Fact]
        public void ChartsOfTheArchivesUnderTheRootAreConvertedToPDF()
        {
            // An archive as the suite writes a session backup: the session under polygraphpro\sessions.
            string root = Path.GetDirectoryName(NewSession("unused")), lip = Path.Combine(root, "Clinic", "S1.LIP");
            Directory.CreateDirectory(Path.GetDirectoryName(lip));
            var s = new SettingsData();
            var scd = new SingleChartDialog();
            scd.MarkBeginChart(0, "1", "2", "S1", "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "1", "1", "1", "1", "1", "", "", "Device", false, s);
            for (int i = 0; i <= 300; i++)
            {
                scd.Chart.Channels["EDA"].AddXY(i / 10.0, i < 150 ? 2 : 8);   // a step: low, then high
                scd.Chart.Channels["Base"].AddXY(i / 10.0, 0);
            }
            scd.MarkEndChart(s, 30, "1", "", "", Color.Black, Color.Gray);
            string ltc = Path.Combine(root, "S1_E002C003.ltc");
            scd.SaveChartLTC(ltc, "R|Did you take the money?|NONE|NO|NO|0|1|R5|~", "", 2, 3, "S1", "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "Device", "", false);
            // ChartViewer's autosave of the chart, edited: its own data, taken in place of the .ltc's.
            string edited = "";
            scd.SetSettingsValue("ChartDataEdited", "1", ref edited);
            scd.SaveChartLTC(ltc + "X", "R|Did you take the money?|NONE|NO|NO|0|1|R5|~", "", 2, 3, "S1", "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "Device", edited, true);
            using (var zip = ZipFile.Open(lip, ZipArchiveMode.Create))
            {
                zip.CreateEntryFromFile(ltc, "polygraphpro/sessions/S1/S1_E002C003.ltc");
                zip.CreateEntryFromFile(ltc + "X", "polygraphpro/sessions/S1/S1_E002C003.ltcX");
            }

            var settings = PDFConversionUtility.Properties.Settings.Default;
            // The program's first start: no settings saved yet.
            foreach (string saved in Directory.GetFiles(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "user.config", SearchOption.AllDirectories).Where(f => f.Contains("SuiteTests")))
                File.Delete(saved);
            settings.Reload();
            settings.RootFolder = root;
            settings.CurrentStep = 0;
            var boxes = new System.Collections.Generic.List<string>();
            // The program's message boxes are answered (OK) as they come up, and their texts kept.
            var answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += (o, e) =>
            {
                foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                {
                    boxes.Add(string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Select(f => f.GetValue(box) as string)));
                    box.Close();
                }
            };
            answer.Start();
            var form = new PDFConversionUtility.PDFConversion();
            form.Show();
            // Program Options: Resp1 unticked; Trace Options on the EDA pen: thickness 4, OK. Both reach the charts.
            settings.ShowResp1 = false;
            form.ApplyProgramOptions();
            var hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            var run = typeof(PDFConversionUtility.PDFConversion).GetMethod("btnRun_Click", hidden);
            run.Invoke(form, new object[] { null, EventArgs.Empty });   // Run: lists the archives
            settings.Reload();   // as a start after a crash reads them: the step saved, and the trace colours left at their defaults
            Assert.Equal(Color.Red, settings.ColorBP);
            var pens = (ChartPenPanel)typeof(PDFConversionUtility.PDFConversion).GetField("MovingButtonPanel", hidden).GetValue(form);
            form.MovingButtonPanel_IndicatorRightClicked(pens.mbEDA, EventArgs.Empty);
            form.TraceOptionsForm.Thickness = 4;
            ((System.Windows.Forms.Button)form.TraceOptionsForm.Controls.Cast<System.Windows.Forms.Control>().Single(c => c.Text == "OK")).PerformClick();
            form.MovingButtonPanel_IndicatorRightClicked(pens.mbO2, EventArgs.Empty);   // the spO2 pen: an XY trace
            Assert.Equal("O2", form.TraceOptionsForm.Channel);
            ((System.Windows.Forms.Button)form.TraceOptionsForm.Controls.Cast<System.Windows.Forms.Control>().Single(c => c.Text == "Cancel")).PerformClick();
            run.Invoke(form, new object[] { null, EventArgs.Empty });   // Run: converts them
            answer.Stop();
            var chart = ((SingleChartDialog)typeof(PDFConversionUtility.PDFConversion).GetField("singleChartDialog", hidden).GetValue(form)).Chart;
            Assert.False(chart.Channels["Resp1"].Visible);
            Assert.False(pens.mbPupil.Visible || pens.mbBlink.Visible);   // no channel setting for them
            Assert.Equal(4, chart.Channels.Trace["EDA"].Trace.Thickness);
            form.Close();
            Assert.Equal(4, settings.ThicknessEDA);   // kept, not the loaded chart's
            settings.ShowResp1 = true;

            Assert.Contains(boxes, b => b.Contains("XCeedZip.License failed."));   // the zip control accepts no key
            string pdf = Path.Combine(root, "Clinic", "S1 E2 C3");
            Assert.Matches(@"Session: S1\s+Exam: 2\s+Chart: 3\s+R\s+Did you take the money\?", Run("pdftotext", "\"" + pdf + ".exam.pdf\" -"));
            Assert.Matches(@"Pages:\s+1\n", Run("pdfinfo", "\"" + pdf + ".chart.pdf\""));
            // The step drawn once: no ink between the low level and the line back from the end's high level to the start.
            Assert.Equal(0, Ink(pdf + ".chart.pdf", new RectangleF(.05f, .43f, .05f, .05f)));
            string data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "LTPDF Conversion");
            Assert.Equal(lip + ",1,1", File.ReadAllText(Path.Combine(data, "ConversionLog.txt")).Trim());
            Assert.Equal(PDFConversionUtility.ProgramSteps.Finished, form.CurrentStep);
        }
    }
}
