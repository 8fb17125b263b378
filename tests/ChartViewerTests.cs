/*
 * Drives ChartViewer end to end on sessions generated under the data root. NewSession writes the
 * charts and a question set, Open starts the viewer and hands it a session name through shared
 * memory, and Done closes the viewer and deletes the session folder. Each test clicks menus,
 * toolbar buttons and dialog buttons with PerformClick. Where the viewer reacts later, it pumps
 * messages with Application.DoEvents, then checks controls, chart data or the files the viewer
 * wrote. Find reaches grids, trees and tab controls inside the viewer's child forms. Most tests
 * pair Open with Done in a finally block, so the folder is removed even when an assertion fails.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ChartViewerNET;
using Common;
using UtilitiesLibrary;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    /// <summary>ChartViewer's jobs on a session it opens from the data root, driven through its menus, toolbar and dialogs.</summary>
    public class ChartViewerTests
    {
        /// <summary>
        /// Question set in text form: two questions, R5 and C4, split by '~', each with its text
        /// and further '|'-separated fields. C4's text contains '&amp;', which the scoring test
        /// uses to check that the XML config escapes it.
        /// </summary>
        const string Exam = "R5|Did you take the money?|none|NO|NO|0|0|10|~C4|Before this year, did you ever lie & steal?|none|NO|NO|0|0|10|~";

        /// <summary>A session of the data root with two (or more) charts as the recorder saves them: 60 s of EDA, Resp1 and Cardio, questions R5 at 20 s and C4 at 40 s.</summary>
        static string NewSession(out string folder, int charts = 2)
        {
            // A random 8-hex-character suffix keeps repeated runs and other tests from reusing a
            // session folder under Sessions.
            string name = "CvTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The folder's name under Sessions is the session name that is returned and later
            // passed to Open.
            folder = Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + name;
            Directory.CreateDirectory(folder);
            var s = new SettingsData();
            for (int c = 1; c <= charts; c++)
            {
                var scd = new SingleChartDialog();
                // The chart number c is passed as text. The examiner and examinee names set here
                // are the ones the tests read back, such as cv.Examinee.
                scd.MarkBeginChart(0, c.ToString(), "1", name, "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "1", "1", "1", "1", "1", "", "", "Device", false, s);
                // 601 samples at 10 per second: i = 0..600 gives t = 0.0 to 60.0 s inclusive. The
                // opening test and the PDD export both expect exactly 601.
                for (int i = 0; i <= 600; i++)
                {
                    double t = i / 10.0;
                    // EDA is flat at 100 until 22 s, rises linearly to 117 by 26 s, then holds.
                    // For example, t = 24 gives 100 + 17 * 0.5 = 108.5. The caliper test relies on
                    // this rise lying inside 20-35 s and outside 2-15 s.
                    scd.Chart.Channels["EDA"].AddXY(t, 100 + 17 * Math.Max(0, Math.Min(1, (t - 22) / 4)));
                    scd.Chart.Channels["EDA RAW"].AddXY(t, 5000 + i);
                    // Resp1 has a 4 s period (sin(t·π/2)). Cardio uses sin(7.5t), with a period of
                    // about 0.84 s.
                    scd.Chart.Channels["Resp1"].AddXY(t, 50 + 8 * Math.Sin(t * Math.PI / 2));
                    scd.Chart.Channels["Cardio"].AddXY(t, 60 + 5 * Math.Sin(t * 7.5));
                    scd.Chart.Channels["Base"].AddXY(t, 0);
                }
                // Question bands: R5 spans 20-22 s and C4 spans 40-42 s. Their labels are what the
                // question tabs and the caliper lookups address.
                scd.VerticalBand(1, 12, "R5", Color.Red, Color.Black, 20, 22, "QuestionMarker", false);
                scd.VerticalBand(1, 12, "C4", Color.Green, Color.Black, 40, 42, "QuestionMarker", false);
                scd.MarkEndChart(s, 60, "1", "", "", Color.Black, Color.Gray);
                // Files are named name_E001C00<c>.ltc, matching the _E001C001 files that later
                // tests read back.
                scd.SaveChartLTC(folder + "\\" + name + "_E001C00" + c + ".ltc", Exam, "", 1, c, name, "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "Device", "", false);
            }
            Directory.CreateDirectory(folder + "\\QuestionSets");
            // The same question set is also stored under QuestionSets as Exam1, the exam name
            // given to each chart above.
            File.WriteAllText(folder + "\\QuestionSets\\Exam1", Exam);
            return name;
        }

        /// <summary>The viewer as Program.Main starts it, shown, with the named session opened as ChartRecorder's View Session asks it.</summary>
        static unsafe ChartViewer Open(string name, string chart = "E1/C1")
        {
            // The window is shown and messages are pumped so it is running before the request
            // arrives.
            var cv = new ChartViewer();
            cv.Show();
            Application.DoEvents();
            // Binds the named shared-memory block and writes straight into its struct, which is
            // why this method is unsafe.
            var shared = (CSharedMemory.sharedVariables*)CSharedMemory.BindMemory("sharedVariables", sizeof(CSharedMemory.sharedVariables)).ToPointer();
            // The request is "name|chart" with a closing NUL. It is copied char by char into
            // viewerBuffer, and the ready flag is set only after the copy.
            string request = name + "|" + chart + "\0";
            for (int i = 0; i < request.Length; i++) shared->viewerBuffer[i] = request[i];
            shared->viewerBufReady = true;
            // Waits up to 60 × 50 ms = 3 s for the viewer to clear viewerBufReady, pumping
            // messages so its handler can run. On timeout it returns anyway, and later assertions
            // fail.
            for (int i = 0; i < 60 && shared->viewerBufReady; i++, System.Threading.Thread.Sleep(50)) Application.DoEvents();
            // One more pump lets work queued while handling the request run before the viewer is
            // returned.
            Application.DoEvents();
            return cv;
        }

        /// <summary>
        /// Tears down in a fixed order. An open scoring tool is hidden first, pending caliper
        /// updates get about 400 ms of message pumping, then the window closes and the session
        /// folder is deleted recursively.
        /// </summary>
        static void Done(ChartViewer cv, string folder)
        {
            if (cv.tsbShowHideScoringTool.Checked) cv.tsbShowHideScoringTool.PerformClick();
            for (int i = 0; i < 8; i++, System.Threading.Thread.Sleep(50)) Application.DoEvents();   // the calipers' pending updates
            cv.Close();
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Depth-first search below parent, not checking parent itself. Each child is checked, then
        /// its descendants, before the next sibling. Returns the first match of type T, or null.
        /// </summary>
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                if (c is T t) return t;
                T inner = Find<T>(c);
                if (inner != null) return inner;
            }
            return null;
        }

        [Fact]
        public void OpenedSessionShowsItsChartsAndScrollsToAQuestion()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                Assert.Equal(new[] { "E1/C1", "E1/C2" }, cv.tcChartSelect.TabPages.Cast<TabPage>().Select(t => t.Text));
                Assert.Equal(601, cv.singleChartDialog.Chart.Channels["EDA"].Count);
                Assert.Equal("Bob Examinee", cv.Examinee);
                cv.secInchToolStripMenuItem1.PerformClick();             // 5 sec/inch
                Assert.True(cv.secInchToolStripMenuItem1.Checked);
                // At 5 sec/inch, 11 inches of chart span 55 s. The check allows 3 decimal places.
                Assert.Equal(55, cv.singleChartDialog.Chart.XAxes[0].Span, 3);      // 11 inches
                // Choosing the C4 tab moves the data cursor to the start of C4's band, 40 s.
                cv.QuestionTabs.TriggerTabByName("C4");
                Application.DoEvents();
                Assert.Equal(40, cv.GetCurrentDataCursorTime(), 2);
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void CaliperWindowMeasuresTheChannelsBetweenTheDeltaXPointers()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                // Delta-X pointers at 20 and 35 s enclose the EDA rise at 22-26 s.
                cv.singleChartDialog.SetPositionDeltaX(20, 35);
                cv.tsbCaliper.PerformClick();
                cv.CaliperFormRecalculateAlways();
                // Keys are column 0 (channel) and values column 2 (measurement text). ToDictionary
                // would throw if a channel had two rows.
                var rows = Find<DataGridView>(cv.CaliperForm).Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[0].Value, r => (string)r.Cells[2].Value);
                // Only the three measured channels get rows; EDA RAW and Base do not.
                Assert.Equal(new[] { "Cardio", "EDA", "Resp1" }, rows.Keys.OrderBy(k => k));
                Assert.NotEqual("0.00 Inches", rows["EDA"]);             // the rise at 22-26 s
                // Between 2 and 15 s EDA is flat at 100, so its measurement reads zero.
                cv.singleChartDialog.SetPositionDeltaX(2, 15);
                cv.CaliperFormRecalculateAlways();
                Assert.Equal("0.00 Inches", (string)Find<DataGridView>(cv.CaliperForm).Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "EDA").Cells[2].Value);
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void ScoringToolWritesTheMeasurementsAndStartsTheScoringProgram()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                cv.tsbShowHideScoringTool.PerformClick();
                Application.DoEvents();
                // Checking the first chart and accepting all, then updating the consensus, is what
                // enables Score.
                cv.lvChartsToScore.Items[0].Checked = true;
                cv.btnAcceptAll.PerformClick();
                cv.UpdateWorkspaceConsensus();
                Assert.True(cv.btnScore.Enabled);
                // The test host is not in bin/, so the viewer reports the scoring program (looked for next to the
                // running executable) as not found; its message box is closed here.
                bool launched = false;
                // A WinForms timer ticks on the UI thread, and the modal message box opened inside
                // PerformClick keeps pumping messages, so the tick can find and close the box.
                // launched records that the box appeared.
                var close = new Timer { Interval = 200 };
                close.Tick += (s, e) =>
                {
                    Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "External Application Not Found");
                    if (box == null) return;
                    launched = true;
                    box.Close();
                };
                close.Start();
                cv.btnScore.PerformClick();
                close.Stop();
                // The measurements CSV and the scoring config were written into the session folder
                // during the click.
                string csv = File.ReadAllText(folder + "\\E1_C1_Measurements.csv");
                Assert.StartsWith("\"Questions\",\"EDA\",\"EDA_tSpan\"", csv);
                // The config is read as UTF-16 (Encoding.Unicode).
                string config = File.ReadAllText(folder + "\\LTScoringConfig.xml", System.Text.Encoding.Unicode);
                Assert.Contains("<RelevantQuestion label=\"R5\">", config);
                var xml = new System.Xml.XmlDocument();
                // LoadXml would throw on a raw '&' in C4's text, so a successful load shows it was
                // escaped.
                xml.LoadXml(config);                                // question text with '&' is escaped
                Assert.Contains("lie & steal?", xml.SelectSingleNode("//ComparisonQuestion").InnerText);
                Assert.Contains("<MeasurementsFile>" + folder + "\\E1_C1_Measurements.csv</MeasurementsFile>", config);
                Assert.True(launched);
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void ChosenChartIsPrinted()
        {
            // The repository's .ci/printer script is run with bash and awaited before anything is
            // printed.
            string bin = Path.GetDirectoryName(typeof(ChartViewerTests).Assembly.Location);
            System.Diagnostics.Process.Start("bash", "\"" + Path.Combine(bin, "..", ".ci", "printer") + "\"").WaitForExit();
            // Output is expected as a new file in $HOME/PDF. The listing taken here lets the new
            // file be told apart from old ones.
            string pdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(pdfDir);
            var before = Directory.GetFiles(pdfDir);
            // Three charts, so the print tree lists Chart 1 to Chart 3 after the exam file.
            string folder, name = NewSession(out folder, 3);
            Directory.CreateDirectory(folder + "\\Documents");
            // A small RTF document under Documents gives the tree a second printable item.
            File.WriteAllText(folder + "\\Documents\\Notes.rtf", @"{\rtf1\ansi Examinee arrived on time.\par}");
            var cv = Open(name);
            try
            {
                // The click brings up PrintingForm, whose tree lists each exam's files and the
                // session's documents.
                cv.toolStripButton8.PerformClick();
                var tree = Find<TreeView>(cv.PrintingForm);
                TreeNode exam = tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Exam 1");
                Assert.Equal(new[] { "Exam1", "Chart 1", "Chart 2", "Chart 3" }, exam.Nodes.Cast<TreeNode>().Select(n => n.Text));
                exam.Nodes[1].Checked = true;                             // the first chart (node 0 is the exam file)
                tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Documents").Nodes.Cast<TreeNode>().Single(n => n.Text == "Notes.rtf").Checked = true;
                // Two files: the checked chart and Notes.rtf.
                Assert.Equal(2, cv.PrintingForm.GetFilesToPrint().Count);
                cv.PrintingForm.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                string pdf = null;
                // Polls every 200 ms for up to 300 tries, about 60 s, for a PDF that was not there
                // before.
                for (int i = 0; i < 300 && pdf == null; i++, System.Threading.Thread.Sleep(200))
                    pdf = Directory.GetFiles(pdfDir).Except(before).FirstOrDefault();
                Assert.NotNull(pdf);
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void ChosenChartIsExportedToPDD()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                cv.exportPDDToolStripMenuItem.PerformClick();
                var tree = Find<TreeView>(cv.PDDExportForm);
                tree.Nodes.Cast<TreeNode>().Single(n => n.Text == "Exam 1").Nodes[1].Checked = true;
                cv.PDDExportForm.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                // Single asserts that exactly one file was exported into pReview.
                string pdd = Directory.GetFiles(folder.Replace('\\', '/') + "/pReview").Single();
                string[] lines = File.ReadAllLines(pdd);
                // 601 is the sample count NewSession writes per chart.
                Assert.Equal("Number of samples: 601", lines.Single(l => l.StartsWith("Number of samples")));
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void LegacyChartFolderIsImportedAndSavedAsAnLtcFile()
        {
            string name = "CvLegacy" + Guid.NewGuid().ToString("N").Substring(0, 8);
            string folder = Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + name;
            string chart = folder + "\\E1\\C1\\" + name + "C1";
            Directory.CreateDirectory(folder + "\\E1\\C1");
            // A header line and three "-" lines come before the samples. Each sample row is time,
            // tab, value, then eight empty tab-separated fields.
            var data = new System.Text.StringBuilder("Legacy data\r\n-\r\n-\r\n-\r\n");
            // 50 samples, t = 0.0 to 4.9 s, with values 200 to 249.
            for (int i = 0; i < 50; i++)
                data.Append(i / 10.0 + "\t" + (200 + i) + "\t\t\t\t\t\t\t\t\r\n");
            File.WriteAllText(chart + ".chartdata", data.ToString());
            File.WriteAllText(chart + ".markers", "AnnotationCount = 1\r\nA0.Name = \r\nA0.X = 1\r\nA0.Y = 86\r\nA0.Text = Examiner: Ann\r\n");
            // Events: the chart begins at 0.5 s, R5 runs 1-2 s, and the chart ends at 4.5 s.
            File.WriteAllText(chart + ".events", "Time\tEvent\r\n0.5\tbegin chart\r\n1\tStart R5\r\n2\tStop\r\n4.5\tend chart\r\n");
            var cv = Open(name);
            try
            {
                // With no .ltc file in the folder, the viewer opens the legacy files, loads the 50
                // samples and saves them as _E001C001.ltc.
                Assert.True(cv.LegacyChartMode);
                Assert.Equal("E1/C1", cv.tcChartSelect.TabPages[0].Text);
                Assert.Equal(50, cv.singleChartDialog.Chart.Channels["EDA"].Count);
                Assert.True(File.Exists(folder + "\\" + name + "_E001C001.ltc"));
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void EssWorksheetAndScratchPadAreSavedOnExitAndComeBackWithTheSession()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            cv.tsbMeasurements.PerformClick();
            TabControl sheets = Find<TabControl>(cv.ScoringForm);
            Assert.Equal(new[] { "ESS Worksheet E1", "Scratch Pad E1" }, sheets.TabPages.Cast<TabPage>().Select(t => t.Text));
            Find<DataGridView>(sheets.TabPages[0]).Rows[3].Cells[2].Value = "2";      // C4: chart 1, Resp, question 1
            Find<DataGridView>(sheets.TabPages[1]).Rows[0].Cells[0].Value = "R5 +2";  // A1
            ESSWorksheet ess = (ESSWorksheet)sheets.TabPages[0];
            // Choosing the 3Q type must unhide column E for the third question.
            ess.Controls.OfType<ToolStrip>().Single().Items.OfType<ToolStripComboBox>().Single().SelectedItem = "3Q Event Specific";
            Assert.False(ess.workbook.Worksheets["Worksheet"].Cells["E:E"].Hidden);   // a third question column
            cv.tsbMeasurements.PerformClick();   // hidden and shown again: the pages are saved, then reloaded
            cv.tsbMeasurements.PerformClick();
            // Closing saves the worksheet pages into Documents as ESSQ_000.xml and
            // ScoreSheet_000.xls.
            cv.Close();
            // Chart 1's resp holds the four question values joined by commas; only the first was
            // set, giving "2,,,".
            Assert.Equal("2,,,", new System.Xml.XmlDocument { InnerXml = File.ReadAllText(folder + "\\Documents\\ESSQ_000.xml") }.SelectSingleNode("//chart1/resp").InnerText);
            Assert.True(File.Exists(folder + "\\Documents\\ScoreSheet_000.xls"));
            // ESSReport shows the chosen test type's report sheet with the session's details.
            new Lorronix.DetailsTXT.DetailsTXT { SessionName = name, Examinee = "Bob Examinee", Examiner = "Ann Examiner", ModifyDate = "2024/01/02 10:00" }.Save(folder + "\\Details.txt");
            var report = ESSReportTests.Report(folder + "\\Documents\\ESSQ_000.xml", folder, name + "-ESSReport._000.xls");
            Assert.Equal(report.GetSheetIndex("3Q Event Specific"), report.ActiveSheetIndex);
            Assert.Equal(name, report.GetSheet("3Q Event Specific").GetRow(5).GetCell(3).StringCellValue);   // D6

            // The first viewer was already closed above; this second one reopens the same session
            // and is cleaned up by Done.
            cv = Open(name);
            try
            {
                cv.tsbMeasurements.PerformClick();
                sheets = Find<TabControl>(cv.ScoringForm);
                Assert.Equal("2", ((ESSWorksheet)sheets.TabPages[0]).workbook.Worksheets["Worksheet"].Cells["C4"].Text);
                Assert.Equal("R5 +2", ((ESSWorksheet)sheets.TabPages[1]).workbook.Worksheets[0].Cells["A1"].Text);
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void NoteIsDrawnAtTheDataCursorAndSavedWithTheChart()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                cv.tsbAddNote.PerformClick();
                NoteEditor editor = cv.singleChartDialog.NoteEditor;
                Assert.True(editor.Visible);
                editor.Text = "Examinee moved";
                // Find reaches the editor's first Button only to get its parent, whose Save button
                // is then clicked by its text.
                Find<Button>(editor).Parent.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "Save").PerformClick();
                var note = (Iocomp.Classes.PlotAnnotationText)cv.singleChartDialog.Chart.Annotations.Single(a => a.Name == "AnnotationNote");
                Assert.Equal("Examinee moved", note.Text);
                // The note is placed at the data cursor time.
                Assert.Equal(cv.GetCurrentDataCursorTime(), note.X, 3);
                // Saving writes notes into the chart's .ltcX file beside the .ltc.
                cv.SaveSelectedChart("E1/C1");
                Assert.Contains("Examinee moved", File.ReadAllText(folder + "\\" + name + "_E001C001.ltcX"));
            }
            finally { Done(cv, folder); }
        }

        [Fact]
        public void ProgramOptionsApplyToTheShownChart()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                cv.tsbOptions.PerformClick();
                var shown = (CheckBox)cv.GlobalOptions.Controls.Find("cvShowResp1", true).Single();
                for (int i = 0; i < 200 && !shown.Checked; i++, System.Threading.Thread.Sleep(25)) Application.DoEvents();   // its one-shot fills it
                shown.Checked = false;
                ((Button)cv.GlobalOptions.Controls.Find("btnApply", true).Single()).PerformClick();
                Assert.False(cv.singleChartDialog.Chart.Channels["Resp1"].Visible);
                cv.CopyOutGlobalSettings();                                // as the autosave on exit does
                Assert.False(cv.GlobalSettings.CvShowResp1);
            }
            finally
            {
                cv.ShowR1 = true;                                          // the setting saved on exit
                Done(cv, folder);
            }
        }

        [Fact]
        public void ManualScoreIsSavedIntoTheCaliperAndTheMeasurements()
        {
            string folder, name = NewSession(out folder);
            var cv = Open(name);
            try
            {
                cv.tsbShowHideScoringTool.PerformClick();
                Application.DoEvents();
                // The caliper for question R5 on the EDA channel.
                MeasurementCaliper eda = cv.GetMeasurementCaliper("R5", "EDA");
                eda.menuStrip.Items.Cast<ToolStripItem>().Single(i => i.Text == "ASSIGN MANUAL SCORE").PerformClick();
                Assert.True(cv.CellArtifact.Visible);
                // The measured value is read before the manual score replaces the caliper text.
                string measured = cv.CellArtifact.ActualMeasurement;
                cv.CellArtifact.ArtifactReason = "Movement";
                cv.CellArtifact.AdjustedMeasurement = 0.25;
                Find<Button>(cv.CellArtifact).Parent.Controls.Cast<Control>().OfType<Button>().Single(b => b.Text == "Apply").PerformClick();
                Assert.Equal(MeasurementCaliper.CALIPER_MODE_MANUAL, eda.GetStatus());
                // The caliper text joins the actual measurement, the reason and the adjusted value
                // with backslashes.
                Assert.Equal(measured + "\\Movement\\0.25", eda.GetText());
                // The CSV row quotes the label and the caliper text, e.g.
                // "R5","<measured>\Movement\0.25".
                cv.CreateCSVFile("E1/C1");
                Assert.Contains("\"R5\",\"" + measured + "\\Movement\\0.25\"", File.ReadAllText(folder + "\\E1_C1_Measurements.csv"));
            }
            finally { Done(cv, folder); }
        }
    }
}
