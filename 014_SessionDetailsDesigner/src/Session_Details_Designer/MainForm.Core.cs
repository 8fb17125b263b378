using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Limestone.Controls;
using Lorronix.IO.TextEditor;
using Microsoft.Win32;
using UtilitiesLibrary;

namespace Session_Details_Designer
{
    /// <summary>
    /// Editor: edits a Details.txt layout. Designer: edits a report template in Word or WordPad,
    /// docked beside this form, taking markers from the grids. modeDesigner is the name the grid's
    /// Return key uses for the mode in which the layout's rows are edited.
    /// </summary>
    public enum ProgramMode
    {
        Editor,
        Designer,
        modeDesigner = Editor
    }

    public partial class MainForm : Form
    {
        TextEditorIO txtEditorIO;
        ProgramMode pgmMode = ProgramMode.Editor;
        FormDockingManager fDM;
        TabNameEditor editTabName = new TabNameEditor();
        HelpWithOptions helpWithOptions = new HelpWithOptions();
        bool bWorkspaceIsDirty;
        string sCurrentFilePath = "";
        string _CurrentFileDialogFolder = "";
        bool _CellEditing;
        bool _RowDeleteBusy;
        bool _suspendCellSyncronization;
        bool _suspendTabSyncronization;

        public MainForm()
        {
            InitializeComponent();
            txtEditorIO = new TextEditorIO();
            fDM = new FormDockingManager(this);
            EnsureDetailsTXTExists();
            LoadDetailsTXTFromConfiguration();
            SyncProgramModeMenuCheckBoxes();
            ConfigureProgramMode();
        }

        /// <summary>Help→Help With Options shows the marker options; closing the window only hides it.</summary>
        void helpWithOptionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            helpWithOptions.Show();
            helpWithOptions.BringToFront();
        }

        static readonly string[,] _fieldTypes = {
            { "text", "Single Line Input" }, { "mtext", "Multi-Line Input" }, { "combo", "Combo Box" },
            { "date", "Date/Time" }, { "vspace", "Label/Space" }, { "image", "Image" } };

        /// <summary>The grid's text for a Details.txt field type ("text" gives "Single Line Input"); "" when unknown.</summary>
        public static string DgvFieldTypeDecode(string sType)
        {
            for (int i = 0; i < _fieldTypes.GetLength(0); i++)
                if (_fieldTypes[i, 0] == sType) return _fieldTypes[i, 1];
            return "";
        }

        /// <summary>The Details.txt field type for the grid's text ("Combo Box" gives "combo"); "" when unknown.</summary>
        public static string DgvFieldTypeEncode(string sType)
        {
            for (int i = 0; i < _fieldTypes.GetLength(0); i++)
                if (_fieldTypes[i, 1] == sType) return _fieldTypes[i, 0];
            return "";
        }

        /// <summary>A C time value (seconds since 1 Jan 1970 UTC) as local time.</summary>
        DateTime CTimeToDate(long t)
        {
            return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(t).ToLocalTime();
        }

        /// <summary>Shows the variable names that more than one row uses (a template marker can name only one).</summary>
        void CheckForVarNameCollisions()
        {
            HashSet<string> seen = new HashSet<string>();
            List<string> repeated = new List<string>();
            foreach (DesignerTabPage tp in tabDesigner.TabPages)
                foreach (DataGridViewRow r in tp.dataGridView.Rows)
                {
                    string s = (SafeString(r.Cells["VarName"].Value) ?? "").Trim();
                    if (s.Length > 0 && !seen.Add(s) && !repeated.Contains(s)) repeated.Add(s);
                }
            if (repeated.Count > 0)
                MessageBox.Show("These variable names are used by more than one field: " + string.Join(", ", repeated), "Variable Name Collision");
        }

        void UpdateAfterDGVRowsMoved()
        {
            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
            bWorkspaceIsDirty = true;
        }

        void SetTitleBarFileName(string sFileName)
        {
            Text = sFileName.Length > 0 ? "Session Details Designer - " + sFileName : "Session Details Designer";
        }

        string ParsePathnameFromPath(string sPath)
        {
            return Path.GetDirectoryName(sPath);
        }

        string GetDefaultOpenFolder()
        {
            return Utilities.GetMyPolygraphProConfigurationFolder();
        }

        string GetDefaultDocTemplatesFolder()
        {
            string sFolder = Utilities.GetMyPolygraphProFolder() + "\\Document Templates";
            Directory.CreateDirectory(sFolder);
            return sFolder;
        }

        string GetDefaultDetailsTXT()
        {
            return GetDefaultOpenFolder() + "\\Details.txt";
        }

        void LoadDetailsTXTFromConfiguration()
        {
            string sFile = GetDefaultDetailsTXT();
            bWorkspaceIsDirty = false;
            if (LoadDetailsFromFile(sFile))
            {
                sCurrentFilePath = sFile;
                SetTitleBarFileName(sFile);
            }
            else
            {
                NewWorkspace();
                SetTitleBarFileName("");
            }
        }

        /// <summary>
        /// Editor mode edits the layout (tabs and fields, Save); Designer mode keeps the layout as it
        /// is and its toolbar opens templates: New makes one, Open opens one.
        /// </summary>
        void ConfigureProgramMode()
        {
            bool bEditor = pgmMode == ProgramMode.Editor;
            foreach (ToolStripItem item in new ToolStripItem[] { tsBtnTAB, tsBtnRemoveTab, tsBtnAddTEXT, tsBtnMTEXT, tsBtnCOMBO, tsBtnDATETIME, tsBtnVSPACE, tsBtnDelete, saveToolStripMenuItem, saveAsToolStripMenuItem, tsBtnSaveAs })
                item.Enabled = bEditor;
            tsBtnOpen.Text = bEditor ? "Open" : "New";
            tsBtnSave.Text = bEditor ? "Save" : "Open";
            tsBtnSave.Enabled = true;
            if (!bEditor) ConfigureEditor();
        }

        /// <summary>Word when it is installed, else WordPad.</summary>
        void ConfigureEditor()
        {
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey("Word.Application"))
                txtEditorIO.SelectEditorToUse(key != null ? TextEditorIOMode.MsWord : TextEditorIOMode.WordPad);
        }

        void SetDockingMode(bool bDock)
        {
            MainFormDockWithEditor(bDock);
            tsDockUndock.Checked = fDM.IsFormDocked;
        }

        // Designer and preview pages are paired by index, so the preview shows the page being designed.
        private void tabDesigner_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_suspendTabSyncronization && tabDesigner.SelectedIndex < tabPreview.TabCount)
                tabPreview.SelectedIndex = tabDesigner.SelectedIndex;
        }

        // The 'Session Details' rows come from the session; in Designer mode no row is edited.
        private void dataGridView_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            e.Cancel = pgmMode == ProgramMode.Designer || tabDesigner.SelectedTab.Text == "Session Details";
            _CellEditing = !e.Cancel;
        }

        private void dataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            _CellEditing = false;
            if (_suspendCellSyncronization) return;
            AlterPreviewFieldValue(e.RowIndex);
            if (((DataGridView)sender).Columns[e.ColumnIndex].Name == "VarName") CheckForVarNameCollisions();
            bWorkspaceIsDirty = true;
        }

        private void dataGridView_DragDropEnd(object sender, LTDataGridViewEvent e)
        {
            UpdateAfterDGVRowsMoved();
        }

        // A choice in a Type or Tracking list ends the edit at once, so the preview follows it.
        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox cb = e.Control as ComboBox;
            if (cb == null) return;
            cb.SelectionChangeCommitted -= ComboSelectionCommitted;
            cb.SelectionChangeCommitted += ComboSelectionCommitted;
        }

        void ComboSelectionCommitted(object sender, EventArgs e)
        {
            DataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.CommitEdit(DataGridViewDataErrorContexts.Commit);
            dgv.EndEdit();
        }
    }
}
