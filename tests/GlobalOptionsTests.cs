/*
 * Drives the options window through its non-public controls, read by reflection, to check three
 * things: applied choices reach the settings file, reading settings leaves the thread's culture
 * alone, and the theme and colour-band buttons change the preview charts and saved colours. Each
 * test loads a SettingsData from a new temporary path and opens the form with Open. Open hooks
 * ApplySettings to Save, so a click on Apply writes the file that Reload then reads back. Controls
 * are touched only after ShowAgain has seen the form's visibleOneShot timer stop. The finally
 * blocks dispose the form and clear every SettingsData they created.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Common;
using Iocomp.Classes;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    public class GlobalOptionsTests
    {
        static T Field<T>(GlobalOptionsForm f, string name)
        {
            // GetField returns null for a misspelt name, so a wrong name fails here with a
            // NullReferenceException rather than an assertion.
            return (T)typeof(GlobalOptionsForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(f);
        }

        /// <summary>Brings the button's tab pages to the front (a hidden button takes no click) and clicks it.</summary>
        static void Click(GlobalOptionsForm f, string button)
        {
            var b = Field<Button>(f, button);
            // Walks from the button up through every parent, selecting each enclosing TabPage, so
            // a button on a tab inside another tab is brought forward at both levels.
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage page) ((TabControl)page.Parent).SelectedTab = page;
            b.PerformClick();
            // Pumps the message queue so the click's effects have run before the caller asserts.
            Application.DoEvents();
        }

        /// <summary>The options window as ChartRecorder opens it: on its settings, saving them when applied; shown until the one-shot has filled it.</summary>
        static GlobalOptionsForm Open(SettingsData s)
        {
            var f = new GlobalOptionsForm();
            f.Settings = s;
            f.Hide();
            // Only this handler saves; without it Apply would change the form but leave the file
            // unwritten.
            f.ApplySettings += (o, e) => s.Save();
            f.ShowChartRecorderOptions();
            ShowAgain(f);
            return f;
        }

        /// <summary>Shows the window and waits for its one-shot to copy the settings in.</summary>
        static void ShowAgain(GlobalOptionsForm f)
        {
            f.Show();
            var oneShot = Field<Timer>(f, "visibleOneShot");
            // Polls for at most 200 rounds of 25 ms, about five seconds, pumping messages so the
            // timer can tick and switch itself off.
            for (int i = 0; i < 200 && oneShot.Enabled; i++)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(25);
            }
            Assert.False(oneShot.Enabled);
        }

        static string NewSettingsFile()
        {
            // SettingsData cuts its path at the last backslash (MONO_IOMAP=all maps them).
            return Path.Combine(Path.GetTempPath(), "options_" + Guid.NewGuid().ToString("N")) + "\\Configuration\\GlobalConfiguration.ini";
        }

        static SettingsData Reload(string file)
        {
            var saved = new SettingsData();
            saved.Load(file);
            return saved;
        }

        [Fact]
        public void AppliedOptionsAreWrittenToTheSettingsFile()
        {
            string file = NewSettingsFile();
            var s = new SettingsData();
            s.Load(file);
            var f = Open(s);
            SettingsData saved = null;
            try
            {
                // These are the values a freshly created settings file puts in the window.
                Assert.Equal("Chart Recorder", Field<TabControl>(f, "tcMain").SelectedTab.Text);
                Assert.Equal("EDA Amplitude", Field<ComboBox>(f, "cbEDAMeasurement").SelectedItem);
                Assert.Equal(17, Field<NumericUpDown>(f, "nudResp1Interval").Value);

                f.tbF1Text.Text = "AN";
                f.cbShowMMS2.Checked = true;                       // showing a channel also collects it
                f.cbCollectEDA.Checked = true;                     // EDA recorded, its raw trace not
                f.cbCollectRaw.Checked = false;
                Field<CheckBox>(f, "cbMetric").Checked = true;
                Field<ComboBox>(f, "cbEDAMeasurement").SelectedItem = "Amplitude";
                Field<NumericUpDown>(f, "nudEDAInterval").Value = 20;
                Field<ComboBox>(f, "cbParagonSampleRate").SelectedIndex = 3;
                Field<TrackBar>(f, "tbSpeed").Value = -4;
                Field<RadioButton>(f, "rbUpdateRateHalfSec").Checked = true;
                // The saved form trims each line, drops empty ones and ends every entry with '|',
                // so " Move \n\nTalk" becomes "Move|Talk|".
                Field<RichTextBox>(f, "rtbCustomAnnotations").Text = " Move \n\nTalk";
                Click(f, "btnApply");

                Assert.False(f.Visible);
                saved = Reload(file);
                // Expected and saved values are paired by position; the half-second update radio
                // button is stored as 2, and the Paragon rate as its list index, 3.
                Assert.Equal(new object[] { "AN", true, true, false, true, "Amplitude", 20, 3, -4, 2, "Move|Talk|" },
                    new object[] { saved.CrF1Text, saved.CrCollectMMS2, saved.CrCollectEDA, saved.CrCollectRaw, saved.CvMetric, saved.CvEDAMeasurement, saved.CvEDAInterval,
                        saved.CrParagonSampleRate, saved.TTSSpeechSpeed, saved.CrUpdateFrameRate, saved.CrCustomAnnotations });
                // The voice list comes from the machine, so the expected value is whatever the
                // combo shows.
                Assert.Equal(Field<ComboBox>(f, "cbVoiceSelect").Text, saved.TTSSpeechVoice);
            }
            finally
            {
                f.Dispose();
                s.Clear();
                saved?.Clear();
            }
        }

        [Fact]
        public void ReadingTheSettingsLeavesTheMachinesNumberFormatInPlace()
        {
            string file = NewSettingsFile();
            var s = new SettingsData();
            s.Load(file);
            // One colour entry gives the reader a colour value to parse under the German culture
            // set below.
            s.CgoQTypeColorSelections = new System.Collections.Generic.Dictionary<string, Color> { ["Type0"] = Color.Blue };
            s.Save();
            File.AppendAllText(file, "a line without a value\r\n");    // as a hand edit can leave it
            var machine = System.Threading.Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so a reader that switched or relied on the
            // thread culture would show up here.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            SettingsData read = null;
            try
            {
                read = Reload(file);
                Assert.Equal(Color.Blue.ToArgb(), read.CgoQTypeColorSelections["Type0"].ToArgb());
                // A key missing from the file yields the default passed in.
                Assert.Equal(2.5, read.GetDouble("NotThere", 2.5));
                Assert.Equal("de-DE", System.Threading.Thread.CurrentThread.CurrentCulture.Name);
            }
            finally
            {
                // Restored in finally so later tests run under the machine's culture even if an
                // assertion fails.
                System.Threading.Thread.CurrentThread.CurrentCulture = machine;
                s.Clear();
                read?.Clear();
            }
        }

        [Fact]
        public void ThemeAndColourPresetsChangeTheColoursAndPreviews()
        {
            string file = NewSettingsFile();
            var s = new SettingsData();
            s.Load(file);
            var f = Open(s);
            SettingsData saved = null;
            try
            {
                var screen = Field<SingleChartDialog>(f, "singleChartDialog1");
                var print = Field<SingleChartDialog>(f, "singleChartDialog2");
                // The print preview carries a QuestionMarker limit before any theme is chosen.
                Assert.Contains(print.Chart.Limits.Cast<PlotLimitBase>(), l => l.Name == "QuestionMarker");

                Click(f, "btnMidnightTheme");
                Assert.Equal(Color.Black.ToArgb(), screen.Chart.BackColor.ToArgb());
                Click(f, "btnpMidnightTheme");                    // monochrome print: every band black
                Assert.All(print.Chart.Limits.OfType<PlotLimitBandX>(), l => Assert.Equal(Color.Black.ToArgb(), l.Color.ToArgb()));
                Click(f, "btnColorbandGrayScale");
                Click(f, "btnApply");

                saved = Reload(file);
                // The midnight theme saves a black background and a light green X grid, the print
                // theme sets monochrome, and grey-scale turns every question-type colour grey.
                Assert.Equal(Color.Black.ToArgb(), saved.CvoChartBackgroundColor.ToArgb());
                Assert.Equal(Color.LightGreen.ToArgb(), saved.CvoXAxisGridColor.ToArgb());
                Assert.True(saved.CpoChartPrintMonochrome);
                Assert.All(saved.CgoQTypeColorSelections.Values, c => Assert.Equal(Color.Gray.ToArgb(), c.ToArgb()));

                ShowAgain(f);                                    // the applied settings come back in
                Assert.Equal(Color.Black.ToArgb(), screen.Chart.BackColor.ToArgb());
                Click(f, "btnStandardTheme");
                Assert.Equal(Color.White.ToArgb(), screen.Chart.BackColor.ToArgb());
                Click(f, "btnUndoTheme");                         // back to the applied colours
                Assert.Equal(Color.Black.ToArgb(), screen.Chart.BackColor.ToArgb());
                Click(f, "btnpStandardTheme");                    // reloads the print example: its bands have their colours again
                Assert.Contains(print.Chart.Limits.OfType<PlotLimitBandX>(), l => l.Color.ToArgb() != Color.Black.ToArgb());
                Click(f, "btnColorBandDefault");
                // The default colour band for question type 0 is red, shown as that button's back
                // colour.
                Assert.Equal(Color.Red.ToArgb(), Field<Button>(f, "btnCBType0").BackColor.ToArgb());
            }
            finally
            {
                f.Dispose();
                s.Clear();
                saved?.Clear();
            }
        }
    }
}
