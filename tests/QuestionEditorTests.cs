/*
 * Each test writes a .exam file in UTF-16 (Encoding.Unicode), with pipe-separated fields and "~"
 * ending each record, into a private temp folder. It then drives the editor window or one of its
 * dialogs as a user would, and reads the saved result back through a separate reader or a new
 * settings object. The constructor points HOME at that folder. Dispose restores HOME and deletes
 * the folder, so per-user files written by the code under test stay in the temp tree. The
 * spell-check test also writes the current user's registry and puts back what it found there.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using QuestionEditor;
using Xunit;

namespace SuiteTests
{
    /// <summary>QuestionEditor+ (012): the .exam editor window, its two list dialogs and the spell-checked text cell.</summary>
    public class QuestionEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each fact, so the GUID gives every test its own folder
        /// and no files are shared.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "QuestionEditorTests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Read when the field is initialised, before the constructor changes HOME, so Dispose can
        /// put the old value back.
        /// </summary>
        readonly string home = Environment.GetEnvironmentVariable("HOME");

        public QuestionEditorTests()
        {
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("HOME", dir);   // the native configuration folder
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", home);
            // The recursive delete also removes anything the code under test created under the
            // redirected HOME, such as the user dictionary.
            Directory.Delete(dir, true);
        }

        [Fact]
        public void EditorSavesTheEditedQuestionsAndRenumbersTheSequences()
        {
            string file = Path.Combine(dir, "Basic.exam");
            // Three questions with IDs 1, 2 and 3 in the eighth field, then one sequence line,
            // "3|1|2~", that lists them by ID.
            File.WriteAllText(file, "I|Is it Monday?|None|YES|NO|0|0|1|~\r\nR|Did you take it?|clip.wav|NO|YES|12|1|2|~\r\n" +
                "C|Did you ever lie?|None|NO|NO|0|0|3|~\r\n3|1|2~\r\n", Encoding.Unicode);

            using (var editor = new ExamEditorForm(file))
            {
                // The grid shows only type, ID, text and response; the media path, length and
                // flags of question 2 are not in it, yet the read-back shows they survive the
                // save.
                Assert.Equal(new[] { "R", "2", "Did you take it?", "NO" }, editor.Grid.Rows[1].Cells.Cast<DataGridViewCell>().Select(c => c.Value));
                // The text holds the field separator. Read back, the "|" is gone and both spaces
                // around it remain: "Did you  take the money?".
                editor.Grid.Rows[1].Cells[2].Value = "Did you | take the money?";
                // Removing question 1 leaves IDs 2 and 3. The new row keeps ID 4, and the single
                // sequence read back is 2, 1, 3 instead of the original 3, 1, 2.
                editor.Grid.Rows.RemoveAt(0);
                // Only the four grid columns are given; the fields the editor adds on save read
                // back as, for example, MediaPath "None".
                editor.Grid.Rows.Add("R", "4", "Have you stolen?", "YES");
                // Saved to the path given to the constructor, while the editor is still open.
                editor.SaveExamFile();
            }

            // Read back as ChartRecorder reads a question set.
            var set = new ZalriRio.QuestionSet();
            Assert.True(set.OpenExamFile(file));
            Assert.Equal(new[] { "2", "3", "4" }, set.QuestionList.Select(q => q.ID));
            var edited = set.QuestionList[0];
            // Field mapping of the second record "R|...|clip.wav|NO|YES|12|1|2": response NO,
            // "YES" gives SpaceBar true, 12 gives Length 12.0, 1 gives ShowQText true.
            Assert.Equal(("R", "Did you  take the money?", "clip.wav", "NO", true, 12.0, true),
                (edited.Type, edited.Text, edited.MediaPath, edited.Response, edited.SpaceBar, edited.Length, edited.ShowQText));
            Assert.Equal("None", set.QuestionList[2].MediaPath);
            Assert.Equal(new[] { 2, 1, 3 }, set.SequenceList.Single().QuestionSequence);
        }

        [Fact]
        public void ModifyResponsesKeepsTheResponseJustPickedInTheGrid()
        {
            string file = Path.Combine(dir, "Basic.exam");
            File.WriteAllText(file, "R|Did you take it?|None|NO|NO|0|0|1|~\r\n1~\r\n", Encoding.Unicode);
            using (var editor = new ExamEditorForm(file))
            {
                // Shown so the grid has a live window and BeginEdit creates the combo box returned
                // as EditingControl.
                editor.Show();
                editor.Grid.CurrentCell = editor.Grid.Rows[0].Cells[3];
                editor.Grid.BeginEdit(false);
                ((ComboBox)editor.Grid.EditingControl).SelectedItem = "YES";   // picked, the cell still in edit
                // Edit→Modify Responses..., answered with Save.
                var save = new Timer { Interval = 200 };
                // The menu command opens the dialog modally and blocks this thread; a WinForms
                // timer ticks on the dialog's message loop, so the tick presses Save and the menu
                // click can return.
                save.Tick += (o, e) =>
                {
                    // ToList copies OpenForms first, because closing the dialog changes the
                    // collection being enumerated.
                    foreach (var dialog in Application.OpenForms.OfType<ModifyResponsesForm>().ToList())
                        ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick();
                };
                save.Start();
                ((ToolStripMenuItem)editor.MainMenuStrip.Items[1]).DropDownItems[2].PerformClick();
                // Stopped once the dialog has closed, so it cannot fire during the later steps.
                save.Stop();
                editor.SaveExamFile();
            }
            // The fourth field is YES: the choice still in edit was not lost when the dialog
            // opened.
            Assert.StartsWith("R|Did you take it?|None|YES|", File.ReadAllText(file, Encoding.Unicode));
        }

        [Fact]
        public void ModifyTypesDialogSavesTheTypeList()
        {
            // Resets the shared default list so the count check starts from known types, whatever
            // earlier runs saved.
            QuestionTypes.Default.Reset();
            using (var form = new ModifyTypesForm())
            {
                form.Show();
                // Find with true also searches nested containers.
                TextBox text = (TextBox)form.Controls.Find("addTypeTextBox", true)[0];
                ListBox list = (ListBox)form.Controls.Find("definedTypesListBox", true)[0];
                Assert.Equal(QuestionTypes.Default.Types.Count, list.Items.Count);
                text.Text = "Zeta";
                ((Button)form.Controls.Find("addTypeButton", true)[0]).PerformClick();
                // Entry 0 is "C" in the default list, as the last assert shows, so its removal is
                // what the DoesNotContain check sees.
                list.SelectedIndex = 0;
                ((Button)form.Controls.Find("removeTypeButton", true)[0]).PerformClick();
                ((Button)form.Controls.Find("saveButton", true)[0]).PerformClick();
            }

            // A new instance, not Default, so the list comes from the stored settings and not from
            // the object the dialog edited.
            var saved = new QuestionTypes().Types.Cast<string>().ToList();   // read back from the user settings file
            // Restored before the asserts so a failure still leaves the defaults for other tests.
            QuestionTypes.Default.Reset();
            Assert.Equal("Zeta", saved.Last());
            Assert.DoesNotContain("C", saved);
            Assert.Equal("C", QuestionTypes.Default.Types[0]);
        }

        [Fact]
        public void QuestionTextEditorSetsUpTheSpellCheckerOnlyForUSEnglish()
        {
            const string keyName = "SOFTWARE\\Limestone Technologies\\Language";
            string custom = Path.Combine(dir, "My PolygraphPro", "Configuration", "ltSpellUS.lex");
            // Remembered so the finally block removes the key only when this test created it.
            bool existed = Registry.CurrentUser.OpenSubKey(keyName) != null;
            RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName);
            // Null when the value was absent; the finally block then deletes it instead of
            // restoring it.
            object before = key.GetValue("SelectLanguageLCID");
            try
            {
                key.SetValue("SelectLanguageLCID", 1036);
                // With any LCID other than 1033, making and disposing the control must not create
                // the user dictionary.
                new TextBoxEditingControl().Dispose();
                Assert.False(File.Exists(custom));

                // For 1033 the user's own dictionary is made in the configuration folder and the
                // editor is linked to the checker when the grid starts an edit.
                key.SetValue("SelectLanguageLCID", 1033);
                using (var grid = new DataGridView())
                using (var editor = new TextBoxEditingControl { EditingControlDataGridView = grid })
                {
                    // Creates the control's handle before the edit is prepared and text is
                    // selected.
                    editor.CreateControl();
                    editor.PrepareEditingControlForEdit(false);
                    editor.Text = "Did you tkae the money?";
                    Assert.True(editor.EditingControlValueChanged);
                    editor.Select(4, 4);                                // "you ", then the menu's Delete
                    editor.ContextMenu.MenuItems[5].PerformClick();
                    // Removing the four selected characters at index 4 from "Did you tkae the
                    // money?" leaves the misspelling in place.
                    Assert.Equal("Did tkae the money?", editor.Text);
                }
                // Checked after disposal, so the file remains once the control is gone.
                Assert.True(File.Exists(custom));
            }
            finally
            {
                if (before == null) key.DeleteValue("SelectLanguageLCID"); else key.SetValue("SelectLanguageLCID", before);
                key.Close();
                // Only a key this test created is removed, with its subkeys.
                if (!existed) Registry.CurrentUser.DeleteSubKeyTree(keyName);
            }
        }
    }
}
