using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Common;

namespace QuestionEditor
{
    /// <summary>
    /// The question set (.exam) editor. A file holds '~'-ended records: questions with the '|'
    /// fields type, text, media path, response, space bar, length, show text and ID, and order
    /// sequences of 1-based question numbers. The grid shows one question a row (type, ID, text,
    /// response); the other fields and the sequences are kept and written back.
    /// </summary>
    public class ExamEditorForm : Form
    {
        class Question
        {
            public int Number;
            public string[] Fields;
        }

        internal readonly DataGridView Grid = new DataGridView();
        readonly DataGridViewComboBoxColumn typeColumn = new DataGridViewComboBoxColumn { HeaderText = "Type", Width = 120, FlatStyle = FlatStyle.Flat };
        readonly DataGridViewComboBoxColumn responseColumn = new DataGridViewComboBoxColumn { HeaderText = "Response", Width = 100, FlatStyle = FlatStyle.Flat };
        readonly string examFile;
        List<List<int>> sequences = new List<List<int>>();
        bool modified;

        public ExamEditorForm(string fileName)
        {
            examFile = fileName;
            Text = "Question Editor - " + fileName.Substring(fileName.LastIndexOfAny(new[] { '\\', '/' }) + 1);
            ClientSize = new Size(900, 500);
            StartPosition = FormStartPosition.CenterScreen;

            Grid.Dock = DockStyle.Fill;
            Grid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;
            Grid.Columns.Add(typeColumn);
            Grid.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = "ID", Width = 60 });
            Grid.Columns.Add(new DataGridViewColumn(new QuestionTextCell()) { HeaderText = "Question", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            Grid.Columns[2].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            Grid.Columns.Add(responseColumn);
            Grid.CellValueChanged += (s, e) => modified = true;
            Grid.UserDeletedRow += (s, e) => modified = true;

            MenuStrip menu = new MenuStrip();
            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add(new ToolStripMenuItem("&Save", null, (s, e) => SaveExamFile()));
            file.DropDownItems.Add(new ToolStripMenuItem("E&xit", null, (s, e) => Close()));
            ToolStripMenuItem edit = new ToolStripMenuItem("&Edit");
            edit.DropDownItems.Add(new ToolStripMenuItem("&Remove Question", null, (s, e) => RemoveQuestion()));
            edit.DropDownItems.Add(new ToolStripMenuItem("Modify &Types...", null, (s, e) => { if (new ModifyTypesForm().ShowDialog(this) == DialogResult.OK) FillLists(); }));
            edit.DropDownItems.Add(new ToolStripMenuItem("Modify Res&ponses...", null, (s, e) => { if (new ModifyResponsesForm().ShowDialog(this) == DialogResult.OK) FillLists(); }));
            menu.Items.Add(file);
            menu.Items.Add(edit);

            Controls.Add(Grid);
            Controls.Add(menu);
            MainMenuStrip = menu;
            FormClosing += OnFormClosing;

            OpenExamFile();
        }

        /// <summary>
        /// Reads the file into the grid; a file that does not exist yet gives an empty set.
        /// </summary>
        public void OpenExamFile()
        {
            string text = "";
            if (File.Exists(examFile))
            {
                using (CTextFileRead reader = new CTextFileRead(examFile))
                {
                    // Line ends are not separators: a record ends at its '~'.
                    while (reader.IsOpen() && !reader.Eof())
                        text += reader.ReadLine();
                }
            }

            Grid.Rows.Clear();
            sequences = new List<List<int>>();
            int number = 0;
            foreach (string record in text.Split('~').Where(r => r.Trim().Length > 0))
            {
                string[] fields = record.Split('|');
                if (fields.All(f => f.Length > 0 && f.All(char.IsDigit)))
                {
                    sequences.Add(fields.Select(int.Parse).ToList());
                    continue;
                }

                string[] all = new string[8];
                Array.Copy(fields, all, Math.Min(8, fields.Length));
                int row = Grid.Rows.Add();
                Grid.Rows[row].Tag = new Question { Number = ++number, Fields = all };
            }
            FillLists();
            foreach (DataGridViewRow row in Grid.Rows)
            {
                string[] f = (row.Tag as Question)?.Fields;
                if (f == null) continue;
                row.Cells[0].Value = f[0];
                row.Cells[1].Value = f[7];
                row.Cells[2].Value = f[1];
                row.Cells[3].Value = f[3];
            }
            modified = false;
        }

        /// <summary>
        /// The type and response lists from the settings, with any value the file uses that they lack.
        /// </summary>
        void FillLists()
        {
            Grid.EndEdit();   // a value just picked is kept, and no editing list is left behind the refilled items
            Fill(typeColumn, QuestionTypes.Default.Types, 0);
            Fill(responseColumn, QuestionResponses.Default.Response, 3);
        }

        void Fill(DataGridViewComboBoxColumn column, System.Collections.Specialized.StringCollection setting, int field)
        {
            IEnumerable<string> used = Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[column.Index].Value as string ?? (r.Tag as Question)?.Fields[field]);
            column.Items.Clear();
            column.Items.AddRange(setting.Cast<string>().Concat(used).Where(s => !string.IsNullOrEmpty(s)).Distinct().ToArray());
        }

        void RemoveQuestion()
        {
            if (Grid.CurrentRow != null && !Grid.CurrentRow.IsNewRow)
            {
                Grid.Rows.Remove(Grid.CurrentRow);
                modified = true;
            }
        }

        /// <summary>
        /// Writes the questions in grid order, then each sequence with its questions renumbered:
        /// removed questions leave it and new ones join its end. A file without a sequence gets one
        /// of all the questions in order.
        /// </summary>
        public void SaveExamFile()
        {
            Grid.EndEdit();
            List<DataGridViewRow> rows = Grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).ToList();
            Dictionary<int, int> renumber = new Dictionary<int, int>();
            List<int> added = new List<int>();
            if (sequences.Count == 0)
                sequences.Add(new List<int>());

            bool encrypt;
            using (LTGlobalConfig config = new LTGlobalConfig())
                encrypt = config.GetEnableSessionEncryption();

            using (CTextFileWrite writer = new CTextFileWrite(examFile, TEXTENCODING.UNICODE, encrypt))
            {
                for (int i = 0; i < rows.Count; i++)
                {
                    Question q = rows[i].Tag as Question;
                    if (q == null) added.Add(i + 1); else renumber[q.Number] = i + 1;
                    string[] f = q != null ? q.Fields : new[] { "", "", "None", "", "NO", "0", "0", "" };
                    f[0] = Cell(rows[i], 0);
                    f[7] = Cell(rows[i], 1);
                    f[1] = Cell(rows[i], 2);
                    f[3] = Cell(rows[i], 3);
                    writer.WriteLine(string.Join("|", f.Select(s => s ?? "")) + "|~");
                }
                foreach (List<int> sequence in sequences)
                    writer.WriteLine(string.Join("|", sequence.Where(renumber.ContainsKey).Select(n => renumber[n]).Concat(added)) + "~");
            }
            OpenExamFile();
        }

        /// <summary>
        /// A cell's text on one line, without the record and field marks the file format uses.
        /// </summary>
        static string Cell(DataGridViewRow row, int column)
        {
            string s = row.Cells[column].Value as string ?? "";
            return s.Replace("\r\n", " ").Replace('\n', ' ').Replace('\r', ' ').Replace("|", "").Replace("~", "");
        }

        void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            if (!modified)
                return;
            DialogResult answer = MessageBox.Show("Save the changes to " + Text.Substring("Question Editor - ".Length) + "?", "Question Editor", MessageBoxButtons.YesNoCancel);
            if (answer == DialogResult.Yes)
                SaveExamFile();
            e.Cancel = answer == DialogResult.Cancel;
        }
    }

    /// <summary>
    /// The question text cell, edited in the spell-checked TextBoxEditingControl.
    /// </summary>
    public class QuestionTextCell : DataGridViewTextBoxCell
    {
        public override Type EditType { get { return typeof(TextBoxEditingControl); } }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // Not the text box cell's own set-up: under Mono it puts its TextBox in place of this
            // editor. The grid is attached before the text is set, as the editor notifies it.
            ((IDataGridViewEditingControl)DataGridView.EditingControl).EditingControlDataGridView = DataGridView;
            DataGridView.EditingControl.Text = initialFormattedValue as string ?? "";
        }
    }
}
