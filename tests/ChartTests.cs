using System;
using System.Drawing;
using System.IO;
using System.Linq;
using Common;
using Iocomp.Classes;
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
            scd.MarkBeginChart(0, "1", "2", "Session1", "Ann Examiner", "Bob Examinee", "2024-01-02", "10:00", "Exam1", "1", "1", "1", "1", "1", "", "", "Device", false, s);
            for (int i = 0; i <= 300; i++)
            {
                double t = i / 10.0;
                scd.Chart.Channels["EDA"].AddXY(t, 100 + 17 * Math.Min(1, Math.Max(0, (t - 12) / 4)));
            }
            scd.Chart.Channels["EDA"].YAxis.Span = 85;
            scd.Chart.Channels["EDA"].YAxis.Min = 50;
            scd.VerticalBand(1, 12, "5R", Color.Red, Color.Black, 10, 12, "QuestionMarker", false);
            scd.DrawText("note; one", Color.Black, 20, 50, StringAlignment.Near, "AnnotationNote", 12, 0, true, true, "Base", false);
            scd.MarkEndChart(s, 30, "1", "", "", Color.Black, Color.Gray);
            return scd;
        }

        [Fact]
        public void ScoringCaliperOnAQuestionBandGivesTheEDAMeasurement()
        {
            var s = new SettingsData();
            var scd = FilledChart(s);
            var grid = new MeasurementGrid(scd, s);
            MeasurementCaliper c = grid.FindCaliper("EDA", "5R");
            // EDA Amplitude over 15 s from 0.5 s after the onset: a rise of 17 on an 85-unit axis = 17 / (85 / 8.5) inches.
            Assert.Equal(1.7, c.m_Measurement, 3);
            Assert.Equal("1.70 Inches, 15.00", c.GetText());
            Assert.Equal(10.5, c.GetStartTime(), 3);
        }
    }
}
