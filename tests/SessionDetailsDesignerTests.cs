/*
 * Drives the details layout designer's MainForm against the shared configuration Details.txt. The
 * constructor keeps any existing file's text and deletes the file; Dispose deletes whatever the
 * test wrote and writes the kept text back. Call and Field reach private handlers and fields
 * through reflection. One test edits a seeded layout, saves it, and reads it back with DetailsTXT.
 * The other switches to template-designer mode and checks the toolbar, the editor process and the
 * templates folder.
 */
extern alias sdd;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Lorronix.DetailsTXT;
using sdd::Session_Details_Designer;
using UtilitiesLibrary;
using Xunit;

namespace SuiteTests
{
    /// <summary>SessionDetailsDesigner (014): the Details.txt layout editor and its template-designer mode.</summary>
    public class SessionDetailsDesignerTests : IDisposable
    {
        // The data root (My PolygraphPro) is the one every program uses; a Details.txt already there is put back afterwards.
        readonly string details = Path.Combine(Utilities.GetMyPolygraphProConfigurationFolder(), "Details.txt");
        /// <summary>
        /// Null when no Details.txt existed beforehand, which tells Dispose to leave the file
        /// absent.
        /// </summary>
        readonly string backup;

        public SessionDetailsDesignerTests()
        {
            backup = File.Exists(details) ? File.ReadAllText(details) : null;
            // File.Delete does nothing when the file is absent, so each test starts without a
            // Details.txt.
            File.Delete(details);
        }

        public void Dispose()
        {
            File.Delete(details);
            // Encoding.Unicode writes UTF-16 with a byte-order mark. Only the text of the earlier
            // file is kept, not its original encoding.
            if (backup != null) File.WriteAllText(details, backup, Encoding.Unicode);
        }

        /// <summary>
        /// Invokes a private instance method by name. Anything the method throws arrives wrapped in
        /// a TargetInvocationException.
        /// </summary>
        static object Call(MainForm form, string method, params object[] args) =>
            typeof(MainForm).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, args);

        static T Field<T>(MainForm form, string name) =>
            (T)typeof(MainForm).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        [Fact]
        public void DesignedFieldsAreSavedToTheConfiguredDetailsTxtWithTheSessionValues()
        {
            // Seeds a session block with three values and one Examinee tab holding a single mtext
            // field. The designer lists this tab after its own Session Details tab.
            File.WriteAllText(details, "<session><field varName=\"SessionName\" value=\"Case-12\" /><field varName=\"SessionDate\" value=\"1700000000\" />" +
                "<field varName=\"Confirmation\" value=\"NDI\" /></session><!-- c --><tab name=\"Examinee\"><field name=\"Notes:\" type=\"mtext\" varName=\"Notes\" value=\"2\" /></tab>", Encoding.Unicode);

            using (var form = new MainForm())
            {
                var designer = Field<TabControl>(form, "tabDesigner");
                var preview = Field<TabControl>(form, "tabPreview");
                Assert.Equal(new[] { "Session Details", "Examinee" }, designer.TabPages.Cast<TabPage>().Select(p => p.Text));
                // With the Examinee tab selected, the combo button adds a second row to that tab's
                // grid.
                designer.SelectedIndex = 1;
                Call(form, "tsBtnCOMBO_Click", null, EventArgs.Empty);
                var grid = ((DesignerTabPage)designer.SelectedTab).dataGridView;
                grid.Rows[1].Cells["Prompt"].Value = "Result:";
                grid.Rows[1].Cells["VarName"].Value = "Result";
                // Setting cell values in code raises no edit event, so CellEndEdit is invoked by
                // hand to rebuild the preview.
                Call(form, "dataGridView_CellEndEdit", grid, new DataGridViewCellEventArgs(0, 1));
                Assert.Equal(4, preview.TabPages[1].Controls.Count);   // a label and a data control per field

                grid.ClearSelection();
                grid.Rows[1].Selected = true;
                // Clicking the Insert Marker cell of the selected row wraps its variable name in
                // double angle brackets and reports it in the status label.
                Call(form, "dataGridView_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["Insert Marker"].Index, 1));
                Assert.Equal("Clipboard Contents: <<Result>>", Field<ToolStripStatusLabel>(form, "tslMarkerPreview").Text);

                // Save writes to the configured Details.txt, which is read back only after the
                // form is disposed.
                Call(form, "saveToolStripMenuItem_Click", null, EventArgs.Empty);
            }

            var saved = new DetailsTXT();   // read back as ESSReport reads a session's Details.txt
            saved.Load(details);
            // Session values from the seeded file survive the save; the Confirmation entry is read
            // back as Confession.
            Assert.Equal(("Case-12", "NDI"), (saved.SessionName, saved.Confession));
            Assert.Equal(new[] { ("Notes:", "mtext", "Notes"), ("Result:", "combo", "Result") },
                saved.Details.tab.Single().field.Select(f => (f.name, f.type, f.varName)));
            // The added combo field is saved with this fixed value string.
            Assert.Equal("TWO,ONE,TWO,THREE", saved.Details.tab[0].field[1].value);
        }

        [Fact]
        public void TemplateDesignerModeKeepsTheLayoutAndOpensNoEditorWhereNoneIsInstalled()
        {
            using (var form = new MainForm())
            {
                Assert.True(File.Exists(details));   // the default Details.txt, written on first start
                // Template-designer mode disables adding fields and renames the open button to
                // New.
                Call(form, "documentTemplateDesignerToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.False(Field<ToolStripButton>(form, "tsBtnAddTEXT").Enabled);
                Assert.Equal("New", Field<ToolStripButton>(form, "tsBtnOpen").Text);

                // New starts no editor process where no editor is installed, but it still creates
                // the Document Templates folder.
                Call(form, "newToolStripMenuItem_Click", null, EventArgs.Empty);
                Assert.False(Field<sdd::Lorronix.IO.TextEditor.TextEditorIO>(form, "txtEditorIO").IsProcessRunning());
                Assert.True(Directory.Exists(Utilities.GetMyPolygraphProFolder() + "/Document Templates"));
            }
        }
    }
}
