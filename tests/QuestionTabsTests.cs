/*
 * Each test writes a .exam into its own temp folder, opens it and builds the tab strip from it. It
 * then presses and releases the space bar, checking tab captions, icons, question text and
 * exported data, or the stimulus window's playback. The settings object and the tab control are
 * created per test instance; Dispose frees the control and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Common;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    /// <summary>ZalriRio's question tab strip as ChartRecorder drives it, and its stimulus window (Screen2Presentation).</summary>
    public class QuestionTabsTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "QuestionTabsTests-" + Guid.NewGuid().ToString("N"));
        readonly SettingsData settings = new SettingsData();
        readonly QuestionTabs tabs = new QuestionTabs();

        public QuestionTabsTests()
        {
            Directory.CreateDirectory(dir);
            tabs.Settings = settings;           // as ChartRecorder's constructor
            tabs.ChartViewerMode = false;
        }

        public void Dispose()
        {
            tabs.Dispose();
            Directory.Delete(dir, true);
        }

        void Load(string exam)
        {
            // The same file name on every call: a second Load overwrites the first exam.
            string file = Path.Combine(dir, "Basic.exam");
            File.WriteAllText(file, exam, Encoding.Unicode);
            Assert.True(tabs.OpenExamFile(file));
            // Builds the pages from the exam just opened, so OpenExamFile has to succeed first.
            tabs.ConstructTabListFromEXAMFile();
        }

        /// <summary>
        /// false limits the search to the control's direct children.
        /// </summary>
        TabPage[] Pages { get { return ((TabControl)tabs.Controls.Find("tcQuestions", false)[0]).TabPages.Cast<TabPage>().ToArray(); } }

        /// <summary>One key press and release, as ChartRecorder's AskQuestionStart/AskQuestionStop call it.</summary>
        string Ask()
        {
            tabs.SpacebarDown();
            string label = tabs.GenerateNextLabel();
            tabs.SpacebarUp();
            // Marking the question as asked leaves the next question in sequence selected, as the
            // test then checks.
            tabs.MarkCurrentQuestionAsAsked();
            return label;
        }

        [Fact]
        public void QuestionsStepInSequenceOrderAndRepeatsAreLabelled()
        {
            // Sequence 4|2|3|1 orders the tabs X, R 2, C 3, I 1; the X question shows no ID in its
            // caption.
            Load("I|Is it Monday?|None|YES|NO|0|0|1|~\r\nR|Did you take it?|None|NO|NO|0|0|2|~\r\nC|Did you ever lie?|None|NO|NO|0|0|3|~\r\n" +
                 "X|Test starts|None|NO|NO|0|0|4|~\r\n4|2|3|1~\r\n");

            Assert.Equal(new[] { "X", "R 2", "C 3", "I 1" }, Pages.Select(p => p.Text));
            var icons = settings.CgoQTypeIconSelections;
            // The first three tabs take their icons by question type from the settings: X uses
            // Type7, R uses Type0, C uses Type1.
            Assert.Equal(new[] { icons["Type7"], icons["Type0"], icons["Type1"] }, Pages.Take(3).Select(p => p.ImageIndex));
            Assert.Equal("Test starts", tabs.rtbQuestionText.Text);

            Assert.Equal("X", Ask());
            Assert.Equal("R 2", tabs.SelectedTabText);
            Assert.False(tabs.IsResponseYES());
            // The lower-case name still finds the X tab, as the next label, a repeat, shows.
            tabs.SelectTabByName("x");          // the examiner goes back to ask it again
            // A repeat is labelled with " (1)" and gets a tab of its own after the original.
            Assert.Equal("X (1)", Ask());
            Assert.Equal("R 2", Ask());

            Assert.Equal(new[] { "X", "X (1)", "R 2", "C 3", "I 1" }, Pages.Select(p => p.Text));
            // After being asked, all three tabs show the same image index in place of their type
            // icons.
            Assert.Equal(new[] { 6, 6, 6 }, Pages.Take(3).Select(p => p.ImageIndex));
            Assert.Equal("C 3", tabs.SelectedTabText);
            Assert.Equal("Did you ever lie?", tabs.rtbQuestionText.Text);
            // Only asked questions are exported, in the order asked, with the tab label in place
            // of the type field and CRLF once at the end.
            Assert.Equal("X|Test starts|None|NO|NO|0|0|4|~X (1)|Test starts|None|NO|NO|0|0|4|~R 2|Did you take it?|None|NO|NO|0|0|2|~\r\n",
                tabs.ExportTabQuestionData());
        }

        [Fact]
        public void SpacebarPlaysTheQuestionsMovieWhileTheKeyIsHeld()
        {
            // A 30 s recording in the suite's own format (GlobalVideo's .wmv): header, then the closing record.
            string movie = Path.Combine(dir, "clip.wmv");
            // Magic bytes, three zero ints and then the 30.0 double, which screen2 reads back as
            // MediaLength.
            using (var w = new BinaryWriter(File.Create(movie)))
            {
                w.Write(Encoding.ASCII.GetBytes("VISTUB1\0"));
                w.Write(0); w.Write(0); w.Write(0);
                w.Write(30.0); w.Write(0);
            }
            // The movie is the media field, and the YES in the fifth field makes playback last
            // only while the key is held.
            Load("R|Did you take it?|" + movie + "|NO|YES|0|1|2|~\r\n1~\r\n");
            // The stimulus window is private to the tab strip, so it is read through reflection.
            var screen2 = (Screen2Presentation)typeof(QuestionTabs).GetField("MediaPresentation", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(tabs);

            tabs.SpacebarDown();
            Assert.True(screen2.IsMediaPlaying());
            Assert.Equal(30.0, screen2.MediaLength);
            Assert.Equal("Did you take it?", screen2.Controls.Find("tbMain", false)[0].Text);

            tabs.SpacebarUp();                  // SpaceBar YES: the release stops it
            Assert.False(screen2.IsMediaPlaying());
            Assert.Equal("", screen2.Controls.Find("tbMain", false)[0].Text);
        }
    }
}
