/*
 * Implements the main form's file, tab, row and mode commands for two program modes, chosen by
 * pgmMode. In Editor mode the workspace is a DetailsTXT object shown as designer grid tabs, each
 * paired by index with a preview tab. Loading builds the grids from the object, and saving first
 * rebuilds a fresh object from the grids, so the grids are the only source of truth at save time.
 * In Designer mode the form drives an external text editor through txtEditorIO for report
 * templates, and clicking a row's marker cell copies and pastes <<VarName>> markers into it.
 * bWorkspaceIsDirty, sCurrentFilePath and sCurrentFileDialogFolder are shared by these commands to
 * decide when to prompt, where to save and where dialogs open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Limestone.Controls;
using Lorronix.DetailsTXT;
using Lorronix.IO.TextEditor;
using Session_Details_Designer.Properties;

namespace Session_Details_Designer
{
    public partial class MainForm : Form
    {

        // EVENT HANDLERS


        bool LoadDetailsFromFile(string sFileName)
        {
            // The old object is replaced before loading, so a failed load leaves _detailsTXT null
            // rather than holding the previous file.
            _detailsTXT = new DetailsTXT();
            try
            {
                // Order matters here: the designer tabs are built from the freshly loaded object,
                // the preview is built from those tabs, and only then are variable names checked
                // across the result.
                _detailsTXT.Load(sFileName);
                BuildDesignTab(tabDesigner);
                UpdatePreviewFromDesignerView(-1); // -1 means next idx. which results in a source view first.
                CheckForVarNameCollisions(); // show err.
                return true;
            }
            catch (Exception e)
            {
                // Errors are reported here and false is returned instead of rethrowing, so callers
                // do not see the exception.
                _detailsTXT = null;
                MessageBox.Show(sFileName + " " + e.Message, "Error Loading File");
                return false;
            }
        }

        /// <summary>
        /// Rebuilds _detailsTXT from scratch out of the designer grids, so anything in the
        /// previously loaded object that has no grid row is not carried over. The "Session Details"
        /// tab fills header properties, and every other tab becomes one DetailsTab, in tab order.
        /// </summary>
        void TransferCurrentDesignTabToDetailsTXT()
        {
            // Create a new instance of DetailsTXT so that the file can be loaded
            _detailsTXT = new DetailsTXT();

            foreach (DesignerTabPage tp in tabDesigner.TabPages)
            {
                if (tp.Text == "Session Details")
                {
                    // We handle the "Session Details" tab differently
                    
                    // Step through the designer table for each row
                    foreach (DataGridViewRow dgvR in tp.dataGridView.Rows)
                    {
                        // Parse to varname/val from designer first

                        String sVarName = SafeString(dgvR.Cells["VarName"].Value);
                        // Row names are matched case-insensitively because the name is lowercased
                        // before the switch. Rows whose name matches no case are dropped silently.
                        String sValue = SafeString(dgvR.Cells["Value"].Value);
                        String sInternalVarName = sVarName.ToLower();
                        switch (sInternalVarName)
                        {
                            case "sessionname":
                                _detailsTXT.SessionName = sValue;
                                break;
                            case "sessiondate":
                                _detailsTXT.SessionDate = sValue;
                                break;
                            case "modifydate":
                                _detailsTXT.ModifyDate = sValue;
                                break;
                            case "examiner":
                                _detailsTXT.Examiner = sValue;
                                break;
                            case "examinee":
                                _detailsTXT.Examinee = sValue;
                                break;
                            // A row named confession is ignored; it is the confirmation row that
                            // supplies Confession, keeping only the text before the first comma,
                            // so "YES,NO" gives "YES" and a value with no comma is kept whole.
                            case "confession":
                                break;
                            case "confirmation":
                                _detailsTXT.Confession = sValue.Split(',')[0];
                                break;
                            case "sessioncomments":
                                _detailsTXT.SessionComments = sValue;
                                break;
                        }


                    }

                    // Skips the generic tab conversion below so that the header tab never becomes
                    // a DetailsTab of its own.
                    continue;
                }

                //
                // For all other tabs
                //

                // Create a new tab in DetailsTXT

                DetailsTab dt = new DetailsTab();
                // The tab's caption becomes the DetailsTab name, and the fields follow in the
                // grid's current row order.
                dt.name = tp.Text;
                _detailsTXT.Details.tab.Add(dt);
                foreach (DataGridViewRow dgvR in tp.dataGridView.Rows)
                {
                    // Add fields to DetailsTXT matching exactly what's in the table

                    DetailsTabField dtf = new DetailsTabField();
                    dtf.name = SafeString(dgvR.Cells["Prompt"].Value);
                    // The Type cell holds display text such as "Combo Box", which is turned into
                    // the stored type code here. These are the same strings that the add-row
                    // buttons below write.
                    dtf.type = DgvFieldTypeEncode(SafeString(dgvR.Cells["Type"].Value));
                    dtf.varName = SafeString(dgvR.Cells["VarName"].Value);
                    dtf.value = SafeString(dgvR.Cells["Value"].Value);
                    // Only the exact text "YES" enables tracking; any other value, including
                    // "yes", counts as off.
                    dtf.track = SafeString(dgvR.Cells["Tracking"].Value) == "YES";
                    // trackSpecified simply mirrors track, so it is set only when tracking is on.
                    dtf.trackSpecified = dtf.track ? true : false;
                    dt.field.Add(dtf);
                }
            }
        }

        /// <summary>
        /// The grids are transferred before saving so that the file reflects the current designer
        /// state. If Save throws, the exception reaches the caller and the dirty flag stays set.
        /// </summary>
        bool SaveDetailsToFile(string sFileName)
        {
            TransferCurrentDesignTabToDetailsTXT();
            _detailsTXT.Save(sFileName);
            // The dirty flag is cleared only after Save returns without throwing.
            bWorkspaceIsDirty = false;
            return false;
        }


        // EVENT HANDLER FUNCTIONS

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens a details file in Editor mode. It first offers to save unsaved changes: Cancel
        /// aborts the open, Yes runs Save As even when a current path exists, and No discards the
        /// changes.
        /// </summary>
        void OpenFile()
        {
            if (bWorkspaceIsDirty)
            {
                DialogResult dr = MessageBox.Show("The workspace data has been changed.  Would you like to save it before opening another file?", "Open Session Details File", MessageBoxButtons.YesNoCancel);
                if (dr == DialogResult.Cancel) return;
                if (dr == DialogResult.Yes) SaveASDetailsToFile();
            }

            OpenFileDialog openFileDialogue = new OpenFileDialog();
            openFileDialogue.Title = "Open Session Details File";
            openFileDialogue.CheckFileExists = true;
            openFileDialogue.CheckPathExists = true;
            openFileDialogue.Multiselect = false;
            openFileDialogue.RestoreDirectory = true;
            // The dialog starts in the remembered folder, which the property below lazily reads
            // from settings.
            openFileDialogue.InitialDirectory = sCurrentFileDialogFolder;
            openFileDialogue.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*"; 
            openFileDialogue.DefaultExt = ".txt";
            if (openFileDialogue.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // If any of these steps throws, the catch below falls back to an empty
                    // workspace with a blank title.
                    LoadDetailsFromFile(openFileDialogue.FileName);
                    SetTitleBarFileName(openFileDialogue.FileName);
                    // Both the dialog folder (which is persisted) and the current save path are
                    // updated, so a later plain Save writes back to this file.
                    sCurrentFileDialogFolder = ParsePathnameFromPath(openFileDialogue.FileName);
                    sCurrentFilePath = openFileDialogue.FileName;
                }
                catch
                {
                    NewWorkspace();
                    SetTitleBarFileName("");
                }
            }
        }

        /// <summary>
        /// Opens a report template in the external editor for Designer mode, closing any open
        /// document first.
        /// </summary>
        void OpenDocumentTemplate()
        {
            CloseDocument();

            OpenFileDialog openFileDialogue = new OpenFileDialog();
            openFileDialogue.Title = "Open Report Template";
            openFileDialogue.CheckFileExists = true;
            openFileDialogue.CheckPathExists = true;
            openFileDialogue.Multiselect = false;
            openFileDialogue.RestoreDirectory = true;
            openFileDialogue.InitialDirectory = sCurrentFileDialogFolder;

            // If Word is the current editor, offer the Word document types.

            if (txtEditorIO.CurrentEditor == TextEditorIOMode.MsWord)
            {
                openFileDialogue.Filter = "All files (*.*)|*.*|Rich Text Format (*.rtf)|*.rtf|Text Files (*.txt)|*.txt|All Word Documents(*.docx;*.docm;*.dotx;*.dotm;*.doc;*.dot;*.htm;*.html;*.rtf;*.mht;*.mhtml;*.xml;*.odt)|*.docx;*.docm;*.dotx;*.dotm;*.doc;*.dot;*.htm;*.html;*.rtf;*.mht;*.mhtml;*.xml;*.odt|Word Documents (*.docx)|*.docx|Word Macro-Enabled Documents (*.docm)|*.docm|XML Files (*.xml)|*.xml|Word 97-2003 Documents (*.doc)|*.doc|All Web Pages (*.htm;*.html;*.mht;*.mhtml)|*.htm;*.html;*.mht;*.mhtml|All Word Templates (*.dotx;*.dotm;*.dot)|*.dotx;*.dotm;*.dot|Word Templates (*.dotx)|*.dotx|Word Macro-Enabled Templates (*.dotm)|*.dotm|Word 97-2003 Templates (*.dot)|*.dot|OpenDocument Text (*.odt)|*.odt|Recover Text from Any File (*.*)|*.*|WordPerfect 5.x (*.doc)|*.doc|WordPerfect 6.x (*.wpd;*.doc)|*.wpd;*.doc|Works 6.0 - 9.0 (*.wps)|*.wps|Works 7.0 (*.wps)|*.wps";    
            }
            else
            {
                openFileDialogue.Filter = "All files (*.*)|*.*|Rich Text Format (*.rtf)|*.rtf";
            }

            openFileDialogue.DefaultExt = ".rtf";

            if (openFileDialogue.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The editor process is checked again after the dialog and closed if it is
                    // still running, before the new document is opened.
                    if (txtEditorIO.IsProcessRunning())
                    {
                        CloseDocument();
                    }
                    txtEditorIO.OpenDocument(openFileDialogue.FileName);
                    SetTitleBarFileName(openFileDialogue.FileName);
                    sCurrentFileDialogFolder = ParsePathnameFromPath(openFileDialogue.FileName);
                    // Re-applies the current docking state so that the newly opened editor window
                    // gets placed next to this form.
                    MainFormDockWithEditor(fDM.IsFormDocked);
                }
                catch
                {
                    // On failure the editor document is closed and the title cleared, so the form
                    // does not show a file that did not open.
                    txtEditorIO.CloseDocument();
                    SetTitleBarFileName("");
                }
            }
        }

        /// <summary>
        /// The wait cursor and status text stay up for as long as txtEditorIO.CloseDocument takes
        /// to return. After that, this form is restored and brought back to the foreground.
        /// </summary>
        void CloseDocument()
        {
            this.Cursor = Cursors.WaitCursor;
            tsStatus.Text = "PLEASE CLOSE THE EDITOR TO ALLOW ME TO CONTINUE...";
            txtEditorIO.CloseDocument();

            // The window is restored first in case it was minimized, then shown, then made the
            // foreground window.
            TextEditorIO.ShowWindow(this.Handle, (uint)nCmdShow.SW_RESTORE);
            TextEditorIO.ShowWindow(this.Handle, (uint)nCmdShow.SW_SHOW);
            TextEditorIO.SetForegroundWindow(this.Handle);
            tsStatus.Text = "READY.";
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// The same menu item means "open a details file" in Editor mode and "open a report
        /// template" in Designer mode.
        /// </summary>
        private void openToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switch (pgmMode)
            {
                case ProgramMode.Editor:
                    OpenFile();
                    break;
                case ProgramMode.Designer:
                    OpenDocumentTemplate();
                    break;
            }
        }

        /// <summary>
        /// Saves to the current file when a path is known; otherwise it falls through to Save As.
        /// </summary>
        private void saveToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (sCurrentFilePath != null && sCurrentFilePath.Length > 0)
            {
                SaveDetailsToFile(sCurrentFilePath);
                return;
            }

            SaveASDetailsToFile();
        }

        /// <summary>
        /// Asks for a file name, makes sure it ends in .txt, saves, and then makes that file the
        /// current one.
        /// </summary>
        void SaveASDetailsToFile()
        {
            SaveFileDialog saveFileDialogue = new SaveFileDialog();
            saveFileDialogue.Title = "Save Session Details File";
            saveFileDialogue.CheckFileExists = false;
            saveFileDialogue.CheckPathExists = true;
            saveFileDialogue.RestoreDirectory = true;
            saveFileDialogue.InitialDirectory = sCurrentFileDialogFolder;
            saveFileDialogue.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*";
            saveFileDialogue.DefaultExt = ".txt";
            if (saveFileDialogue.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    String sFileName = saveFileDialogue.FileName;
                    // The uppercased copy is used only for the extension test; the name actually
                    // saved keeps its original case.
                    sFileName = sFileName.ToUpper();
                    // Tracing the test: "Notes.TXT" gives lastDot 5 = 9 - 4, so nothing is added;
                    // "Notes" gives -1 and becomes "Notes.txt"; "a.txt.bak" gives 1, not 5, and
                    // becomes "a.txt.bak.txt".
                    int lastDot = sFileName.LastIndexOf(".TXT");
                    if (lastDot < 0 || lastDot != sFileName.Length - 4)
                        saveFileDialogue.FileName += ".txt";
                    SaveDetailsToFile(saveFileDialogue.FileName);
                    SetTitleBarFileName(saveFileDialogue.FileName);
                    sCurrentFilePath = saveFileDialogue.FileName;
                    sCurrentFileDialogFolder = ParsePathnameFromPath(saveFileDialogue.FileName);
                }
                catch (Exception ex)
                {
                    // On any failure the current path and title are cleared, so the next plain
                    // Save goes through Save As again.
                    MessageBox.Show(saveFileDialogue.FileName + " " + ex.Message, "Error Saving File");
                    sCurrentFilePath = "";
                    SetTitleBarFileName("");
                }
            }
        }

        private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SaveASDetailsToFile();
        }

        /// <summary>
        /// Clears the workspace after the same save prompt used by OpenFile: Cancel keeps
        /// everything, and Yes runs Save As first.
        /// </summary>
        void NewWorkspace()
        {
            if (bWorkspaceIsDirty)
            {
                DialogResult dr = MessageBox.Show("The workspace data has been changed.  Would you like to save it before clearing the workspace?", "New Workspace", MessageBoxButtons.YesNoCancel);
                if (dr == DialogResult.Cancel) return;
                if (dr == DialogResult.Yes) SaveASDetailsToFile();
            }

            // A fresh, empty DetailsTXT is built into the tabs and preview in the same order that
            // loading uses.
            _detailsTXT = new DetailsTXT();
            BuildDesignTab(tabDesigner);
            UpdatePreviewFromDesignerView(-1); //  -1 means next idx. which results in a source view first.
            sCurrentFilePath = "";
            bWorkspaceIsDirty = false;
        }

        /// <summary>
        /// Creates a new RTF template in the default templates folder under the first free name and
        /// opens it in the editor.
        /// </summary>
        void NewDocumentTemplate()
        {
            if (txtEditorIO.IsProcessRunning())
            {
                CloseDocument();
            }
            int n = 0;

            //  - Search for first available file name
            bool bFileFound = true;
            String sOutputFileName = "";
            // Trying the names in order: n = 0 gives "NewDocumentTemplate.rtf", and n = 1 gives
            // "NewDocumentTemplate_0001.rtf" (D4 pads to four digits). The loop stops at the first
            // name that does not exist, or after n = 999.
            for (; bFileFound && n < 1000; n++)
            {
                String sName = "";
                if (n > 0)
                {

                    sName = "_" + n.ToString("D4");

                }
                sOutputFileName = GetDefaultDocTemplatesFolder() + "\\NewDocumentTemplate" + sName + ".rtf";
                bFileFound = File.Exists(sOutputFileName);
            }

            // The chosen path is handed to the editor; nothing here writes the file itself.
            txtEditorIO.OpenDocument(sOutputFileName);
            MainFormDockWithEditor(fDM.IsFormDocked);
        }

        private void newToolStripMenuItem_Click(object sender, EventArgs e)
        {
            switch (pgmMode)
            {
                case ProgramMode.Editor:
                    NewWorkspace();
                    break;
                case ProgramMode.Designer:
                    NewDocumentTemplate();
                    break;
            }
        }

        /// <summary>
        /// Docks or undocks this form through fDM. When docking, it also places any running editor
        /// window beside the form and pins this form topmost.
        /// </summary>
        void MainFormDockWithEditor(bool bDock)
        {
            // If not docking the main form, undock it from the form we're docked to.
            if (!bDock)
            {
                fDM.SetDockingState(false);
                return;
            }

            Rectangle screenBounds = Screen.FromControl(this).WorkingArea;

            // Layout is suspended while the docking state changes, so the form's controls
            // re-layout once instead of once per change.
            this.SuspendLayout();
            fDM.SetDockingState(true);
            this.ResumeLayout();

            // If an editor is open, position it next to (to the right of) the main form.
            if (txtEditorIO.IsProcessRunning())
            {
                // The editor takes the form's top and height and starts at its right edge. With a
                // 1920-pixel-wide working area and a 600-pixel form at Left 0, that gives X = 600
                // and Width = 1320.
                Rectangle rEditor = new Rectangle();
                rEditor.Y = this.Top;
                rEditor.X = this.Left + this.Width;
                rEditor.Height = this.Height;
                rEditor.Width = screenBounds.Width - this.Width;
                txtEditorIO.BringEditWindowToTop();
                txtEditorIO.SetEditorMainWindowLocation(rEditor);
            }

            // Whether or not Session Details is docked to an editor, lock it in topmost just above the surrounding desktop.
            // That this keeps Session Details from being covered by other windows while the designer is used.

            TextEditorIO.LockWindowInTopmost(this.Handle, this.Bounds);
        }

        /// <summary>
        /// Layout of the split container is suspended for the whole drag and resumed once at
        /// ResizeEnd, avoiding a re-layout on every intermediate size.
        /// </summary>
        private void MainForm_ResizeBegin(object sender, EventArgs e)
        {
            splitContainer1.SuspendLayout();
        }

        private void MainForm_ResizeEnd(object sender, EventArgs e)
        {
            splitContainer1.ResumeLayout();
        }
        
        /// <summary>
        /// Every designer page must be wired here when it is created. Without this, renames, edits,
        /// drags and command keys on that page would not update the preview, the dirty flag or the
        /// markers.
        /// </summary>
        void ConnectNewDesignerPageEvents(DesignerTabPage newPage)
        {
            // whenever a designer tab changes, we need to update the preview tab.
            newPage.TextChanged += DesignerTabPage_TextChanged;
            newPage.dataGridView.DragDropEnd += new LTDataGridView.LTDataGridViewEventHandlerFunction(dataGridView_DragDropEnd);
            newPage.dataGridView.CellEndEdit += new DataGridViewCellEventHandler(dataGridView_CellEndEdit);
            newPage.dataGridView.CellBeginEdit += new DataGridViewCellCancelEventHandler(dataGridView_CellBeginEdit);
            newPage.dataGridView.CellClick +=new DataGridViewCellEventHandler(dataGridView_CellClick);
            newPage.dataGridView.OnCommandKey += new LTDataGridView.LTDataGridViewCMDKeyHandlerFunction(dataGridView_OnCommandKey);
            newPage.dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridView_EditingControlShowing);
        }

        /// <summary>
        /// Adds a designer page and a preview page together, at the end of both tab controls, so
        /// that designer index i keeps matching preview index i.
        /// </summary>
        private void tsBtnTAB_Click(object sender, EventArgs e)
        {
            DesignerTabPage newPage = new DesignerTabPage();
            newPage.Text = "New Page";
            tabDesigner.TabPages.Add(newPage);
            ConnectNewDesignerPageEvents(newPage);


            TabPage tp = new TabPage();
            tp.Text = "New Page";
            tabPreview.TabPages.Add(tp);

            bWorkspaceIsDirty = true;
        }

        /// <summary>
        /// Removes tp by copying the remaining pages into a list and re-adding them to the cleared
        /// control, which keeps their order. Layout is suspended so the control redraws once.
        /// </summary>
        void RemoveTab(TabControl tc, TabPage tp)
        {
            //
            // Next step is to synchronously remove tabs for preview and designer.
            //
            if (tc == null || tp == null) return;
            int deleteIdx = tc.TabPages.IndexOf(tp);
            List<TabPage> tmpTabPageList = new List<TabPage>();
            foreach (TabPage p in tc.TabPages)
            {
                tmpTabPageList.Add(p);
            }
            tmpTabPageList.RemoveAt(deleteIdx);
            tc.SuspendLayout();
            tc.TabPages.Clear();
            foreach (TabPage p in tmpTabPageList)
            {
                tc.TabPages.Add(p);
            }
            tc.ResumeLayout();
            tmpTabPageList.Clear();
        }

        private void tsBtnRemoveTab_Click(object sender, EventArgs e)
        {
            // Confirm that the user wants to live without this tab.

            if (tabDesigner.TabCount <= 0) return;
            // The "Session Details" header tab can never be deleted.
            if (tabDesigner.SelectedTab.Text == "Session Details") return; // Also not allowed.
            if (MessageBox.Show(MultiLang.ml.ml_string(55, "Are you sure you want to delete this tab?  It's input fields will be deleted as well."), "Delete Tab", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                int i = tabDesigner.SelectedIndex;

                // The flag stays true only while both controls are rebuilt. The preview's selected
                // tab is assumed to be the counterpart of the designer's selected tab.
                _suspendTabSyncronization = true;
                RemoveTab(tabDesigner, tabDesigner.SelectedTab);
                RemoveTab(tabPreview, tabPreview.SelectedTab);
                _suspendTabSyncronization = false;

                // Selection moves to the previous neighbour and is then clamped to a valid index.
                // Deleting index 2 of 4 selects 1; deleting index 0 gives -1, which becomes 0.
                i--; // point to next neighboring tab
                if (i > tabDesigner.TabCount - 1) i = tabDesigner.TabCount - 1;
                if (i < 0) i = 0;
                if (tabDesigner.TabCount > 0)
                {
                    tabDesigner.SelectedIndex = i;
                }
                bWorkspaceIsDirty = true;
            }
            
        }

        // The tab page is synced with the preview tab
        void DesignerTabPage_TextChanged(object sender, EventArgs e)
        {
            // The preview tab at the same index gets the trimmed caption, which relies on both
            // controls keeping the same order. The dirty flag is set even when the page is not
            // found.
            DesignerTabPage designerTP = sender as DesignerTabPage;
            int pageIndex = tabDesigner.TabPages.IndexOf(designerTP);
            if (pageIndex >= 0)
            {
                tabPreview.TabPages[pageIndex].Text = designerTP.Text.Trim();
            }
            bWorkspaceIsDirty = true;
        }

        private void tabDesigner_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Tab renaming by double-click is offered only outside Designer mode.
            if (pgmMode == ProgramMode.Designer)
            {
                return; // dont accept tab text edits from designer.
            }

            // Only a double-click that lands on a tab header opens the in-place name editor for
            // that tab.
            int hitIdx = HitTest(tabDesigner, e.X, e.Y);
            if (hitIdx >= 0 && hitIdx < tabDesigner.TabCount)
            {
                editTabName.ActivateEditor(tabDesigner, hitIdx);
            }
        }

        /// <summary>
        /// Returns the index of the first tab whose header rectangle contains the point, or -1 when
        /// the point is on no header.
        /// </summary>
        private int HitTest(TabControl tc, int x, int y) // e.g., tabDesigner, e.X, e.Y
        {
            int result = -1;
            for (int i = 0; i < tc.TabPages.Count; i++)
            {
                Rectangle r = tc.GetTabRect(i);
                if (r.Contains(x, y))
                {
                    result = i;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Each add-row button appends one row with preset cells to the selected tab, refreshes
        /// that tab's preview and marks the workspace dirty. The header tab and the no-selection
        /// case are skipped.
        /// </summary>
        private void tsBtnAddTEXT_Click(object sender, EventArgs e)
        {
            if (tabDesigner.SelectedTab == null)
                return;
            if (tabDesigner.SelectedTab.Text == "Session Details") return; // Not allowed.
            LTDataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.SuspendLayout();
            int newRowIDX = dgv.Rows.Add();
            DataGridViewRow newRow = dgv.Rows[newRowIDX];
            newRow.Cells["Prompt"].Value = "label";
            // The Type text must be one that DgvFieldTypeEncode accepts when the grid is saved.
            newRow.Cells["Type"].Value = "Single Line Input";
            newRow.Cells["VarName"].Value = "";
            newRow.Cells["Value"].Value = "N/A";
            newRow.Cells["Tracking"].Value = "NO";
            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
            dgv.ResumeLayout();
            bWorkspaceIsDirty = true;
        }

        /// <summary>
        /// Same as the single-line button, but the Type is "Multi-Line Input".
        /// </summary>
        private void tsBtnMTEXT_Click(object sender, EventArgs e)
        {
            if (tabDesigner.SelectedTab == null)
                return;
            if (tabDesigner.SelectedTab.Text == "Session Details") return; // Not allowed.
            LTDataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.SuspendLayout();
            int newRowIDX = dgv.Rows.Add();
            DataGridViewRow newRow = dgv.Rows[newRowIDX];
            newRow.Cells["Prompt"].Value = "label";
            newRow.Cells["Type"].Value = "Multi-Line Input";
            newRow.Cells["VarName"].Value = "";
            newRow.Cells["Value"].Value = "N/A";
            newRow.Cells["Tracking"].Value = "NO";
            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
            dgv.ResumeLayout();
            bWorkspaceIsDirty = true;
        }

        /// <summary>
        /// Adds a "Combo Box" row whose default Value is a comma-separated list.
        /// </summary>
        private void tsBtnCOMBO_Click(object sender, EventArgs e)
        {
            if (tabDesigner.SelectedTab == null)
                return;
            if (tabDesigner.SelectedTab.Text == "Session Details") return; // Not allowed.
            LTDataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.SuspendLayout();
            int newRowIDX = dgv.Rows.Add();
            DataGridViewRow newRow = dgv.Rows[newRowIDX];
            newRow.Cells["Prompt"].Value = "label";
            newRow.Cells["Type"].Value = "Combo Box";
            newRow.Cells["VarName"].Value = "";
            // The preset value is a comma list, in the same comma form that the save step splits
            // for the confirmation row.
            newRow.Cells["Value"].Value = "TWO,ONE,TWO,THREE";
            newRow.Cells["Tracking"].Value = "NO";
            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
            dgv.ResumeLayout();
            bWorkspaceIsDirty = true;
        }

        /// <summary>
        /// Adds a "Date/Time" row with an empty prompt and a format-style default value.
        /// </summary>
        private void tsBtnDATETIME_Click(object sender, EventArgs e)
        {
            if (tabDesigner.SelectedTab == null)
                return;
            if (tabDesigner.SelectedTab.Text == "Session Details") return; // Not allowed.
            LTDataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.SuspendLayout();
            int newRowIDX = dgv.Rows.Add();
            DataGridViewRow newRow = dgv.Rows[newRowIDX];
            newRow.Cells["Prompt"].Value = "";
            newRow.Cells["Type"].Value = "Date/Time";
            newRow.Cells["VarName"].Value = "";
            newRow.Cells["Value"].Value = "DD/MM/YYYY";
            newRow.Cells["Tracking"].Value = "NO";
            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
            dgv.ResumeLayout();
            bWorkspaceIsDirty = true;
        }

        /// <summary>
        /// Adds a "Label/Space" row with the prompt "LABEL:" and a Value of "1".
        /// </summary>
        private void tsBtnVSPACE_Click(object sender, EventArgs e)
        {
            if (tabDesigner.SelectedTab == null)
                return;
            if (tabDesigner.SelectedTab.Text == "Session Details") return; // Not allowed.
            LTDataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.SuspendLayout();
            int newRowIDX = dgv.Rows.Add();
            DataGridViewRow newRow = dgv.Rows[newRowIDX];
            newRow.Cells["Prompt"].Value = "LABEL:";
            newRow.Cells["Type"].Value = "Label/Space";
            newRow.Cells["VarName"].Value = "";
            newRow.Cells["Value"].Value = "1";
            newRow.Cells["Tracking"].Value = "NO";
            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
            dgv.ResumeLayout();
            bWorkspaceIsDirty = true;
        }

        private void dataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Copy Marker column clicked... get the selected rows and search for varname column and get the 
            // varname cells contents.  Due to the nature of the gridview, this activity needs to happen at the time 
            // the user clicks.  Note also the varname could be empty for a given row.
            LTDataGridView dgv = sender as LTDataGridView;
            String col0_name = MultiLang.ml.ml_string(69, "Insert Marker");
            // Only clicks on the "Insert Marker" column count. e.ColumnIndex >= 0 excludes the row
            // header, where the index is -1.
            if (e.ColumnIndex >= 0 && dgv.Columns[e.ColumnIndex].Name == "Insert Marker")
            {
                // Under Mono the click comes before the row is selected: the clicked row is taken alone.
                if (e.RowIndex >= 0 && !dgv.Rows[e.RowIndex].Selected)
                {
                    dgv.ClearSelection();
                    dgv.Rows[e.RowIndex].Selected = true;
                }
                CopyMarkerToClipboard();
                // When an editor is running, the markers are pasted straight into it. If the paste
                // reports failure, the editor document is closed.
                if (txtEditorIO.IsProcessRunning())
                {
                    if (!txtEditorIO.PasteText())
                    {
                        txtEditorIO.CloseDocument();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the marker text from the selected rows of the selected tab, in SelectedRows
        /// order. Rows named "name" and "date" give "&lt;&lt;name&gt;&gt;  &lt;&lt;date&gt;&gt;",
        /// with two spaces between markers.
        /// </summary>
        void CopyMarkerToClipboard()
        {
            String sMarkers = "";
            foreach (DataGridViewRow r in (tabDesigner.SelectedTab as DesignerTabPage).dataGridView.SelectedRows)
            {
                String s = r.Cells["VarName"].Value as String;
                // Rows with a null, non-string or empty VarName produce no marker.
                if (s != null && s.Length > 0)
                {
                    if (sMarkers.Length > 0) sMarkers += "  ";
                    sMarkers += "<<" + r.Cells["VarName"].Value + ">>";
                }
            }
            // The clipboard and the marker preview are cleared even when no marker was produced,
            // so stale markers never remain.
            Clipboard.Clear();
            tslMarkerPreview.Text = "";
            if (sMarkers.Length > 0)
            {
                Clipboard.SetText(sMarkers);
                tslMarkerPreview.Text = "Clipboard Contents: " + sMarkers;
            }
        }

        void DeleteSelectedRows()
        {
            // _RowDeleteBusy stops a nested call from running while removal is already in
            // progress.
            if (_RowDeleteBusy) return;

            _RowDeleteBusy = true;
            // Cell synchronization is suspended while the rows are removed; the preview is then
            // rebuilt once at the end instead.
            _suspendCellSyncronization = true;
            LTDataGridView dgv = (tabDesigner.SelectedTab as DesignerTabPage).dataGridView;
            dgv.SuspendLayout();
            foreach (DataGridViewRow r in dgv.SelectedRows)
            {
                dgv.Rows.Remove(r);
            }
            dgv.ResumeLayout();

            _suspendCellSyncronization = false;

            UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);

            _RowDeleteBusy = false;
        }

        private void tsBtnDelete_Click(object sender, EventArgs e)
        {
            // Rows on the header tab cannot be deleted, but the dirty flag is set for every other
            // tab even when no rows are selected.
            if (tabDesigner.SelectedTab.Text == "Session Details") return;
            DeleteSelectedRows();
            bWorkspaceIsDirty = true;

        }

		/// <summary>
		/// The dialog folder is read lazily from settings when the stored value is empty. Each
		/// assignment also writes the value to settings and saves them, so the folder persists
		/// between runs.
		/// </summary>
		public string sCurrentFileDialogFolder {
			get
			{
				if (_CurrentFileDialogFolder.Length <= 0)
				{
					_CurrentFileDialogFolder = Settings.Default.CurrentFileDialogFolder;
				}
				return _CurrentFileDialogFolder;
			}
			set
			{
				_CurrentFileDialogFolder = value;
				Settings.Default.CurrentFileDialogFolder = value;
				Settings.Default.Save();
			}
		}

        private void tsDockUndock_Click(object sender, EventArgs e)
        {
            // Toggles the docking state based on whether the form is currently docked.
            SetDockingMode(!fDM.IsFormDocked);
        }

        /// <summary>
        /// Both menu items are cleared and then only the item for the current mode is checked, so
        /// the two never show as checked together.
        /// </summary>
        void SyncProgramModeMenuCheckBoxes()
        {
            // Update the GUI so that we show only the selected mode as checked in the menu
            detailstxtEditorToolStripMenuItem.Checked = false;
            documentTemplateDesignerToolStripMenuItem.Checked = false;
            switch (pgmMode)
            {
                case ProgramMode.Editor:
                    detailstxtEditorToolStripMenuItem.Checked = true;
                    break;
                case ProgramMode.Designer:
                    documentTemplateDesignerToolStripMenuItem.Checked = true;
                    break;
            }

        }

        /// <summary>
        /// Switching to Editor mode points file dialogs at the default open folder, sets the mode,
        /// updates the menu, reconfigures the form and undocks. It does nothing when Editor mode is
        /// already active.
        /// </summary>
        private void detailstxtEditorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (pgmMode == ProgramMode.Editor) return; // already selected

            // Otherwise change the mode
            sCurrentFileDialogFolder = GetDefaultOpenFolder(); // detailstxtEditor uses the default open folder
            pgmMode = ProgramMode.Editor;
            SyncProgramModeMenuCheckBoxes();
            ConfigureProgramMode();
            SetDockingMode(false);

        }

        /// <summary>
        /// Switching to Designer mode points dialogs at the templates folder and then docks the
        /// form, which is the reverse of the Editor switch.
        /// </summary>
        private void documentTemplateDesignerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (pgmMode == ProgramMode.Designer) return; // already selected

            // Otherwise change the mode
            sCurrentFileDialogFolder = GetDefaultDocTemplatesFolder(); // documentTemplateDesigner uses the document templates folder 
            pgmMode = ProgramMode.Designer;
            SyncProgramModeMenuCheckBoxes();
            ConfigureProgramMode();
            SetDockingMode(true);
        }

        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {

        }

        private void bringEditorToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // This item acts only in Designer mode, where an editor can be linked to the designer.
            if (pgmMode == ProgramMode.Designer)
            {
                // In this mode, editors/IandOs are linked with the designer.
                if (txtEditorIO.IsProcessRunning())
                {
                    txtEditorIO.BringEditWindowToTop();
                }
                else
                {
                    MessageBox.Show("I'm sorry but you don't have a document open and linked to the designer.  Use File->New or File->Open to open a document.");
                }
            }
        }

        /// <summary>
        /// In Editor mode this toolbar button opens a details file; in Designer mode it creates a
        /// new template.
        /// </summary>
        private void tsBtnOpen_Click(object sender, EventArgs e)
        {
            switch (pgmMode)
            {
                case ProgramMode.Editor:
                    OpenFile();
                    break;
                case ProgramMode.Designer:
                    NewDocumentTemplate();
                    break;
            }
        }

        /// <summary>
        /// In Editor mode this button saves like the Save menu item; in Designer mode it runs
        /// OpenDocumentTemplate.
        /// </summary>
        private void tsBtnSave_Click(object sender, EventArgs e)
        {
            switch (pgmMode)
            {
                case ProgramMode.Editor:
                    if (sCurrentFilePath != null && sCurrentFilePath.Length > 0)
                        SaveDetailsToFile(sCurrentFilePath);
                    else
                        SaveASDetailsToFile();
                    break;
                case ProgramMode.Designer:
                    OpenDocumentTemplate();
                    break;
            }
        }

        private void tsBtnSaveAs_Click(object sender, EventArgs e)
        {
            SaveASDetailsToFile();
        }





        private void restoreDefaultDetailstxtToolStripMenuItem_Click(object sender, EventArgs e)
        {
            RestoreDefaultDetailsTXT();
        }

        /// <summary>
        /// Writes the built-in default Details.txt only when no file exists at the default path, so
        /// an existing file is never replaced.
        /// </summary>
        void EnsureDetailsTXTExists()
        {
            System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // The UI culture is set to en-US just for this resource read and then restored, so the
            // default file text does not follow the user's language.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            String sDefaultDetailsTXT = Properties.Resources.Details;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            String sfpDetailsTXT = GetDefaultDetailsTXT();
            try
            {
                if (!File.Exists(sfpDetailsTXT))
                {
                    // Failures to write are reported in a message box instead of being thrown.
                    File.WriteAllText(sfpDetailsTXT, sDefaultDetailsTXT);
                }
            }
            catch (Exception e)
            {
                MessageBox.Show("ERROR:  An error occurred while writing to Details.txt: " + e.Message, "RESTORE DEFAULT DETAILS.TXT");
            }


        }

        /// <summary>
        /// After the user confirms with OK, the default file is always overwritten. The
        /// configuration is then reloaded and the mode, menu and form set up again, so the restored
        /// file takes effect at once.
        /// </summary>
        void RestoreDefaultDetailsTXT()
        {
            DialogResult dr = MessageBox.Show("WARNING:  This operation will replace your Details.txt file with the original version that was shipped with your software. Any changes that you have made will be lost.  Do you wish to continue?", "RESTORE DEFAULT DETAILS.TXT", MessageBoxButtons.OKCancel);
            if (dr == DialogResult.OK)
            {
                System.Globalization.CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentUICulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                String sDefaultDetailsTXT = Properties.Resources.Details;
                System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

                String sfpDetailsTXT = GetDefaultDetailsTXT();
                try
                {
                    File.WriteAllText(sfpDetailsTXT, sDefaultDetailsTXT);
                    // These three calls run only when the write succeeded; a failed write skips
                    // them and reports the error.
                    LoadDetailsTXTFromConfiguration();
                    SyncProgramModeMenuCheckBoxes();
                    ConfigureProgramMode();
                }
                catch(Exception e)
                {
                    MessageBox.Show("ERROR:  An error occurred while writing to Details.txt: " + e.Message, "RESTORE DEFAULT DETAILS.TXT");
                }
            }

        }
    }
}
