/*
 * Tests SingleChartDialog and its helpers without a recorder running. FilledChart builds a chart
 * in memory with the calls the recorder makes. The tests save it as .ltc and load it back, import
 * a legacy E1/C1 folder, export to PDD, print cut sheets to the cups-pdf queue, and measure it
 * with calipers. Most session folders are made under the temp directory with a backslash-joined
 * last part. The PDD test instead writes under the data root and deletes its folder in finally.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Common;
using Iocomp.Classes;
using UtilitiesLibrary;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    public class ChartTests
    {
        /// <summary>A chart as the recorder leaves it: header, 30 s of EDA (a rise of 17 from 12 s to 16 s), a question band, a note, the end band.</summary>
        static SingleChartDialog FilledChart(SettingsData s)
        {
            var scd = new SingleChartDialog();
            scd.MarkBeginChart(0, "1", "2", "Session1", "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "1", "1", "1", "1", "1", "", "", "Device", false, s);
            // There are 301 samples at 0.1 s, from 0 to 30 s. EDA is 100 up to 12 s, then rises in
            // a straight line to 117 at 16 s and stays there; at t = 14 it is 100 + 17 * 0.5 =
            // 108.5.
            for (int i = 0; i <= 300; i++)
            {
                double t = i / 10.0;
                scd.Chart.Channels["EDA"].AddXY(t, 100 + 17 * Math.Min(1, Math.Max(0, (t - 12) / 4)));
                scd.Chart.Channels["EDA RAW"].AddXY(t, 5000 + i);
                scd.Chart.Channels["Base"].AddXY(t, 0);
            }
            // The axis starts at 50 and spans 85 units, so the rise of 17 covers a fifth of its
            // height. The caliper test turns that into inches.
            scd.Chart.Channels["EDA"].YAxis.Span = 85;
            scd.Chart.Channels["EDA"].YAxis.Min = 50;
            // The question band is labelled "R 5". The loading test reads its time back as 10, and
            // the caliper test expects measuring to start 0.5 s later, at 10.5.
            scd.VerticalBand(1, 12, "R 5", Color.Red, Color.Black, 10, 12, "QuestionMarker", false);
            scd.DrawText("note; one", Color.Black, 20, 50, StringAlignment.Near, "AnnotationNote", 12, 0, true, true, "Base", false);
            scd.MarkEndChart(s, 30, "1", "", "", Color.Black, Color.Gray);
            return scd;
        }

        static string NewSessionFolder()
        {
            // The programs hand on session folders joined with backslashes (Utilities, MONO_IOMAP=all).
            string dir = Path.Combine(Path.GetTempPath(), "charttests_" + Guid.NewGuid().ToString("N")) + "\\Session1";
            Directory.CreateDirectory(dir);
            return dir;
        }

        [Fact]
        public void SavedChartLoadsBackWithItsDataAnnotationsAndSettings()
        {
            var s = new SettingsData();
            var rec = FilledChart(s);
            string session = NewSessionFolder();
            string settings = "";
            // Each call adds or changes one key in the settings text passed by ref.
            // ExcludeFromScoring "Y" comes back from loading as exclude = true.
            rec.SetSettingsValue("ChartXMin", "5", ref settings);
            rec.SetSettingsValue("ExcludeFromScoring", "Y", ref settings);
            rec.SaveChartLTC(session + "\\Session1_E001C002.ltc", "1|Q one|none|NO|NO|0|0|10|~", "PENNAME=EDA\r\n", 1, 2, "Session1", "Ann Examiner",
                "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "Device", settings, false);

            var view = new SingleChartDialog();
            bool legacy, changed, exclude; string exam, pens, name, examiner, examinee, date, time, examFile, device, settingsText; int e, c;
            // "E1/C2" selects the chart saved as exam 1, chart 2 in that folder.
            view.GlobalLoadSelectedChart(session, "E1/C2", out legacy, out exam, out pens, out e, out c, out name, out examiner, out examinee,
                out date, out time, out examFile, out device, out settingsText, out changed, out exclude, s);

            Assert.Equal(new object[] { 1, 2, "Ann Examiner", "Bob Examinee", "1|Q one|none|NO|NO|0|0|10|~" }, new object[] { e, c, examiner, examinee, exam.Trim() });
            Assert.Equal("5", view.GetSettingsValue("ChartXMin", settingsText));
            Assert.True(exclude);
            var saved = rec.Chart.Channels["EDA"];
            var loaded = view.Chart.Channels["eda"];
            Assert.Equal(Enumerable.Range(0, saved.Count).Select(saved.GetY), Enumerable.Range(0, loaded.Count).Select(loaded.GetY));
            // The Y axis span is saved with the chart and restored on load.
            Assert.Equal(85, loaded.YAxis.Span);
            Assert.Equal(rec.Chart.Annotations.Select(a => a.Name), view.Chart.Annotations.Select(a => a.Name));
            Assert.Equal("note; one", view.GetAnnotationText("AnnotationNote"));
            Assert.Equal("Examinee: Bob Examinee", view.GetAnnotationText("Examinee"));
            Assert.Equal(10, view.GetVerticalBandXTime("QuestionMarker", "R 5"));
            // The one question band comes back as exactly one marker item.
            Assert.Single(view.MarkerItems);
        }

        [Fact]
        public void LegacySessionFolderIsImportedIntoTheChart()
        {
            string session = NewSessionFolder();
            string chart = session + "\\E1\\C1\\Session1C1";
            Directory.CreateDirectory(session + "\\E1\\C1");
            // Data: a header row, three rows the importer skips, then X/Y column pairs per channel
            // (EDA first; the Base pair at columns 8-9 is left blank and gets the EDA time).
            var data = new System.Text.StringBuilder("Legacy data\r\n-\r\n-\r\n-\r\n");
            for (int i = 0; i < 50; i++)
                data.Append(i / 10.0 + "\t" + (200 + i) + "\t\t\t\t\t\t\t\t\r\n");
            File.WriteAllText(chart + ".chartdata", data.ToString());
            File.WriteAllText(chart + ".markers", "AnnotationCount = 1\r\nA0.Name = \r\nA0.X = 1\r\nA0.Y = 86\r\nA0.Text = Examiner: Ann\r\n");
            // The "Start R5" event at 1 s is expected to become a question band labelled R5 at 1
            // s.
            File.WriteAllText(chart + ".events", "Time\tEvent\r\n0.5\tbegin chart\r\n1\tStart R5\r\n2\tStop\r\n4.5\tend chart\r\n");

            var view = new SingleChartDialog();
            bool legacy, changed, exclude; string exam, pens, name, examiner, examinee, date, time, examFile, device, settingsText; int e, c;
            view.GlobalLoadSelectedChart(session, "E1/C1", out legacy, out exam, out pens, out e, out c, out name, out examiner, out examinee,
                out date, out time, out examFile, out device, out settingsText, out changed, out exclude, new SettingsData());

            Assert.True(legacy);
            Assert.Equal("Ann", examiner);
            Assert.Equal(50, view.Chart.Channels["EDA"].Count);
            Assert.Equal(249, view.Chart.Channels["EDA"].GetY(49));
            Assert.Equal(4.9, view.Chart.Channels["Base"].GetX(49));
            Assert.Equal(1, view.GetVerticalBandXTime("QuestionMarker", "R5"));
            // The imported chart is labelled with Datapac as its acquisition device.
            Assert.Equal("Datapac", view.GetAnnotationText("AcquisitionDevice"));
        }

        [Fact]
        public void ChartIsExportedToPDDWithItsQuestionList()
        {
            // The export writes under the data root's Sessions folder, by the session name read from the chart.
            string name = "PddTest" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // A random session name keeps this folder apart from any real session under the data
            // root.
            string session = Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + name;
            try
            {
                var s = new SettingsData();
                var rec = FilledChart(s);
                Directory.CreateDirectory(session + "\\QuestionSets");
                File.WriteAllText(session + "\\QuestionSets\\Exam1", "R|Did you take the money?||NO|NO|0|0|5|~");
                rec.SaveChartLTC(session + "\\" + name + "_E001C002.ltc", "", "", 1, 2, name, "Ann Examiner", "Bob Examinee", "1/2/2024", "10:00 AM", "Exam1", "Device", "", false);

                var pm = new PDDExportModule();
                Assert.True(pm.ExportFile(session + "\\" + name + "_E001C002.ltc"));
                string[] pdd = File.ReadAllLines(pm.LastExportFile);
                // The header's date 1/2/2024 is read month first, so it is written as 2 January.
                Assert.Contains("Chart Date: 02Jan24", pdd);
                // 301 is the number of samples FilledChart puts on each channel.
                Assert.Contains("Number of samples: 301", pdd);
                // The question list line must pair the band label R 5 with the question text from
                // the exam file.
                Assert.Contains(pdd, l => l.StartsWith("01") && l.EndsWith("R 5 Did you take the money?"));
            }
            finally { Directory.Delete(session, true); }
        }

        [Fact]
        public void CutSheetsOfAChartArePrintedOnePagePerSpan()
        {
            // Prints to the default printer, the cups-pdf queue .ci/printer sets up (jobs land in ~/PDF).
            string bin = Path.GetDirectoryName(typeof(ChartTests).Assembly.Location);
            System.Diagnostics.Process.Start("bash", "\"" + Path.Combine(bin, "..", ".ci", "printer") + "\"").WaitForExit();
            string pdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(pdfDir);
            var before = Directory.GetFiles(pdfDir);
            var scd = FilledChart(new SettingsData());
            scd.SetChartTimeScale(2.0);   // 22 s a sheet: 30 s of chart give two sheets
            scd.PrintCutSheets();
            string pdf = null;
            long size = -1;
            for (int i = 0; i < 300; i++)   // until the new job's file stops growing
            {
                System.Threading.Thread.Sleep(200);
                pdf = Directory.GetFiles(pdfDir).Except(before).FirstOrDefault();
                long now = pdf == null ? -1 : new FileInfo(pdf).Length;
                // The loop stops only when the file is non-empty and its size has not changed over
                // one 200 ms interval.
                if (now > 0 && now == size) break;
                size = now;
            }
            Assert.NotNull(pdf);
            var info = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("pdfinfo", "\"" + pdf + "\"") { RedirectStandardOutput = true, UseShellExecute = false });
            string text = info.StandardOutput.ReadToEnd();
            // The pdfinfo output must report exactly two pages for the 30 s chart.
            Assert.Matches(@"Pages:\s+2\n", text);
            File.Delete(pdf);
        }

        [Fact]
        public void ScoringCaliperOnAQuestionBandGivesTheEDAMeasurement()
        {
            var s = new SettingsData();
            var scd = FilledChart(s);
            var grid = new MeasurementGrid(scd, s);
            // Finds the EDA caliper placed on the question band labelled R 5.
            MeasurementCaliper c = grid.FindCaliper("EDA", "R 5");
            // EDA Amplitude over 15 s from 0.5 s after the onset: a rise of 17 on an 85-unit axis = 17 / (85 / 8.5) inches.
            Assert.Equal(1.7, c.m_Measurement, 3);
            Assert.Equal("1.70 Inches, 15.00", c.GetText());
            Assert.Equal(10.5, c.GetStartTime(), 3);
            // Calipers start out unaccepted; accepting all of them makes the chart report every
            // measurement as accepted.
            Assert.False(scd.GetAllMeasurementsAcceptedStatus());
            grid.AcceptAllCalipers();
            Assert.True(scd.GetAllMeasurementsAcceptedStatus());
            // A pulse on the cardio trace, 100 to 140 mmHg: both mean BPs are read in the trace's mmHg.
            for (int i = 0; i <= 300; i++)
            {
                // The pulse repeats every 25 samples (2.5 s). It rises from 100 to 140 over the
                // first fifth and falls back over the rest; at i = 5 the phase is 0.2 and the
                // value is 140.
                double phase = (i % 25) / 25.0;
                scd.Chart.Channels["Cardio"].AddXY(i / 10.0, 100 + (phase < 0.2 ? phase / 0.2 * 40 : 40 * (1 - (phase - 0.2) / 0.8)));
            }
            // Both means are taken over 5 to 15 s. The systolic mean must sit near the 140 peaks
            // and the diastolic mean near the 100 troughs.
            Assert.InRange(Measure.Calculate(scd, "Cardio", "Cardio (Systolic) Mean BP", 5, 15, 1000, -1000), 135, 141);
            Assert.InRange(Measure.Calculate(scd, "Cardio", "Cardio (Diastolic) Mean BP", 5, 15, 1000, -1000), 99, 105);
        }
    }
}
