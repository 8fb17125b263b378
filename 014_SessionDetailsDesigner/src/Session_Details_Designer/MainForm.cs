using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Limestone.Controls;
using Lorronix.DetailsTXT;
using Debug = System.Diagnostics.Debug;

namespace Session_Details_Designer
{
    /// <summary>
    /// The main form for the designer
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Modifies the preview data entry tab display as the designer viewer changes
        /// </summary>
        /// <param name="nRowIndex">The Designer datagridview index for the updated tab field</param>
        private void AlterPreviewFieldValue(int nRowIndex)
        {
            DataGridViewRow dgr = ((DesignerTabPage)tabDesigner.SelectedTab).dataGridView.Rows[nRowIndex];
            string sPrompt = SafeString(dgr.Cells["Prompt"].Value);
            string sType = MainForm.DgvFieldTypeEncode(SafeString(dgr.Cells["Type"].Value));
            string sVarName = SafeString(dgr.Cells["VarName"].Value);
            string sValue = SafeString(dgr.Cells["Value"].Value);
            bool bTrack = SafeString(dgr.Cells["Tracking"].Value) == "YES";

            // Each designer row with a listed type maps to two preview controls, its label first and then its data
            // control, because the build loop creates them in that order. For example, row 3 uses
            // controls 6 and 7 when no earlier row is skipped. Changing the build order breaks this mapping.
            var dgvRows = ((DesignerTabPage)tabDesigner.SelectedTab).dataGridView.Rows;
            int n1 = 0;
            for (int r = 0; r < nRowIndex; r++)
            {
                switch (MainForm.DgvFieldTypeEncode(SafeString(dgvRows[r].Cells["Type"].Value)).ToLower())
                {
                    case "text":
                    case "mtext":
                    case "vspace":
                    case "date":
                    case "combo":
                    case "image":
                        n1 += 2;
                        break;
                }
            }
            int n2 = n1 + 1;

            // check if the types match
            CDetailsStatic staticControl = tabPreview.SelectedTab.Controls[n1] as CDetailsStatic;
            staticControl.SetFieldLabel(sPrompt.Trim());

            // determine the number of lines we should have
            int linesUsed = 1;
            // The Value cell doubles as a line count. If it is not a number, the control's current
            // line count is kept so that only a real change forces a rebuild.
            try
            {
                linesUsed = Convert.ToInt32(sValue);
            }
            catch
            { 
                linesUsed = staticControl.GetLinesUsed();
            }

            // A different type or height changes the control class or the positions of every later
            // row. In that case the whole tab is rebuilt rather than patched in place.
            if (staticControl.GetFieldType().ToLower() != sType.ToLower() || staticControl.GetLinesUsed() != linesUsed)
            {
                UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
                return; // update DGV no match
            }

            // The control at the odd index is the data control. Exactly one of the type checks
            // below applies to it.
            Control dataControl = tabPreview.SelectedTab.Controls[n2];
            if (dataControl is CDetailsDateTime)
            {
                if (((CDetailsDateTime)dataControl).GetFieldType().ToLower() != sType.ToLower())
                {
                    UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
                    return; // no match
                }

                ((CDetailsDateTime)dataControl).SetFieldLabel(sPrompt);
                ((CDetailsDateTime)dataControl).SetFieldVarName(sVarName);
                ((CDetailsDateTime)dataControl).SetFieldValue(sValue);
                ((CDetailsDateTime)dataControl).SetTrack(bTrack);
            }

            if (dataControl is CDetailsEdit)
            {
                string sType2 = ((CDetailsEdit)dataControl).GetFieldType().ToLower();
                if (((CDetailsEdit)dataControl).GetFieldType().ToLower() != sType.ToLower())
                {
                    UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
                    return; // update DGV no match
                }

                ((CDetailsEdit)dataControl).SetFieldLabel(sPrompt);
                ((CDetailsEdit)dataControl).SetFieldVarName(sVarName);
                ((CDetailsEdit)dataControl).SetFieldValue(sValue);
                ((CDetailsEdit)dataControl).SetTrack(bTrack);
            }

            // alter the RichEdit
            if (dataControl is CDetailsRichEditCtrl)
            {
                if (((CDetailsRichEditCtrl)dataControl).GetFieldType().ToLower() != sType.ToLower())
                {
                    UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
                    return; // update DGV no match
                }

                ((CDetailsRichEditCtrl)dataControl).SetFieldLabel(sPrompt);
                ((CDetailsRichEditCtrl)dataControl).SetFieldVarName(sVarName);
                ((CDetailsRichEditCtrl)dataControl).SetFieldValue(sValue);
                ((CDetailsRichEditCtrl)dataControl).SetTrack(bTrack);
            }


            // alter the combo box
            if (dataControl is CDetailsComboBox)
            {
                if (((CDetailsComboBox)dataControl).GetFieldType().ToLower() != sType.ToLower())
                {
                    UpdatePreviewFromDesignerView(tabDesigner.SelectedIndex);
                    return; // update DGV no match
                }

                ((CDetailsComboBox)dataControl).SetFieldLabel(sPrompt);
                ((CDetailsComboBox)dataControl).SetFieldVarName(sVarName);
                ((CDetailsComboBox)dataControl).SetFieldValue(sValue);
                ((CDetailsComboBox)dataControl).SetTrack(bTrack);
            }
        }

        /// <summary>
        /// Moves the content of the details display field tabs to match the order of the designer table page.
        /// </summary>
        private void ResequencePreviewTabs()
        {
            // Pages are collected, reordered in a list and re-added in one pass, so layout is
            // suspended until the control holds the final order.
            tabPreview.SuspendLayout();
            // make a list of existing tabs
            var tabpages = new List<TabPage>();
            foreach (TabPage tp in tabPreview.TabPages)
            {
                tabpages.Add(tp);
            }
            // search order list of tabs and move as necessary to match tabDesigner
            for (int n = 0; n < tabDesigner.TabCount; n++)
            {
                // This assumes the preview has at least as many pages as the designer, and that
                // both are matched by tab text. Duplicate tab names match the first page found.
                if (tabDesigner.TabPages[n].Text == tabpages[n].Text)
                    continue; // they are equal all is good
                // find the matching tab in the list to move to this position
                int nMatch = -1;
                // Positions before n are already in order, so the search only looks further on.
                for (int m = n + 1; m < tabDesigner.TabCount; m++)
                {
                    if (tabDesigner.TabPages[n].Text == tabpages[m].Text)
                    {
                        nMatch = m;
                        break;
                    }
                }
                // If no match is found, this position is left as it is and the loop moves on.
                if (nMatch >= 0)
                {
                    TabPage tp = tabpages[nMatch];
                    tabpages.RemoveAt(nMatch);
                    tabpages.Insert(n, tp);
                }
            }
            // move the list of tabs into the control 
            tabPreview.TabPages.Clear();
            foreach (TabPage tp in tabpages)
            {
                tabPreview.TabPages.Add(tp);
            }
            tabPreview.ResumeLayout();
            // The selection is set after the pages are re-added, because Clear resets the selected
            // page.
            tabPreview.SelectedIndex = tabDesigner.SelectedIndex;
        }
        /// <summary>
        /// Gets a string from the passed object, if possible.
        /// </summary>
        /// <param name="obj">The object to convert into a string</param>
        /// <returns>A string version of the object.</returns>
        private string SafeString(object obj)
        {
            // A null cell reads as an empty string. A non-string value gives null from the "as"
            // cast rather than an exception.
            if (obj == null) return "";
            try
            {
                return obj as string;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Tries to convert the passed string into a boolean.
        /// </summary>
        /// <param name="sValue">The string to convert.</param>
        /// <returns>True if the string contains "true" and false otherwise.</returns>
        private bool ValueFromString(string sValue)
        {
            // Only "true", ignoring case and surrounding spaces, counts as true. Any other text is
            // false, and a null argument throws.
            sValue = sValue.ToLower().Trim();
            return sValue == "true";
        }
        /// <summary>
        /// Convert the passed boolean to a string.
        /// </summary>
        /// <param name="bValue">The boolean vlaue to convert.</param>
        /// <returns>"true" if the boolean is true and "false" otherwise.</returns>
        private string ValueToString(bool bValue)
        {
            // Lower-case text is written so that ValueFromString reads it back.
            if (bValue) return "true";
            return "false";
        }


        /// <summary>
        /// Updates the preview view and repopulates all the data in the controls based on the information in the designer view.
        /// </summary>
        /// <param name="nTabPage">
        /// The the index of the DGV session file to compare with.
        /// A value of -1 indicates all tabs.
        /// A value of 0 indicates the DGV 'Session Details' otherwise it starts with the first Display Tab.
        /// </param>
        private void UpdatePreviewFromDesignerView(int nTabPage = -1)
        {
            // An index past the last designer page does nothing. A negative index rebuilds every
            // page.
            if (tabPreview == null || tabDesigner == null || nTabPage >= tabDesigner.TabPages.Count) return;

            tabPreview.SuspendLayout();

            // reset the output
            if (nTabPage < 0)
            {
                // Only a full rebuild discards the pages. A single-page update reuses the existing
                // preview page at the same index, so both tab controls must be in the same order.
                tabPreview.TabPages.Clear();
            }

            // Without loaded tabs there is nothing to build, but layout must still be resumed.
            if (_detailsTXT.Details.tab == null)
            {
                tabPreview.ResumeLayout();
                return;
            }

            // create preview tab pages for each tab that was loaded
            // do this even when just updating one page, in case the page order changes.
            foreach (DesignerTabPage page in tabDesigner.TabPages)
            {
                DesignerTabPage dtp = page;
                // When one page is requested, that page replaces the loop variable and the loop
                // ends after one pass.
                if (nTabPage >= 0)
                {
                    dtp = (DesignerTabPage)tabDesigner.TabPages[nTabPage];
                }

                TabPage tp = null;
                if (nTabPage < 0)
                {
                    tp = new TabPage();
                }
                else
                {
                    tp = tabPreview.TabPages[nTabPage];
                }

                tp.SuspendLayout();

                // clear out any old controls no longer needed
                tp.Controls.Clear();
                // This counts lines, not pixels. Each field starts on the line after the previous
                // field's lines.
                int nNextAvailable = 0;

                // add this page to the list of pages
                tp.Text = dtp.Text;
                // The name follows the text so pages can be found by tab name.
                tp.Name = tp.Text;
                tp.VerticalScroll.Enabled = true;
                tp.VerticalScroll.Visible = true;
                tp.AutoScroll = true;

                // build the field entry view						
                if (nTabPage < 0)
                {
                    // The page is added before its controls are built so that each new control's
                    // parent is already in the tab control.
                    tabPreview.TabPages.Add(tp);
                }

                foreach (DataGridViewRow dgr in dtp.dataGridView.Rows)
                {
                    string sPrompt = SafeString(dgr.Cells["Prompt"].Value);
                    string sType = MainForm.DgvFieldTypeEncode(SafeString(dgr.Cells["Type"].Value));
                    string sVarName = SafeString(dgr.Cells["VarName"].Value);
                    string sValue = SafeString(dgr.Cells["Value"].Value);
                    bool bTrack = SafeString(dgr.Cells["Tracking"].Value) == "YES";

                    // Types not listed here produce no controls and take no lines, so they leave
                    // no gap in the preview.
                    switch (sType.ToLower())
                    {
                        case "text":
                            CDetailsStatic objectStatictext = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            CDetailsEdit objectEdit = new CDetailsEdit(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            nNextAvailable += objectEdit.GetLinesUsed();
                            break;
                        case "mtext":
                            CDetailsStatic objectStaticmtext = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            CDetailsRichEditCtrl objectRichEdit = new CDetailsRichEditCtrl(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            nNextAvailable += objectRichEdit.GetLinesUsed();
                            break;
                        case "vspace":
                            CDetailsStatic objectStaticvspace = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            // The hidden second static stands in for the data control. It keeps
                            // the two-controls-per-row pairing that AlterPreviewFieldValue depends
                            // on and supplies the line count for the spacing.
                            CDetailsStatic object2Staticvspace = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            object2Staticvspace.Hide();
                            nNextAvailable += object2Staticvspace.GetLinesUsed();
                            break;
                        case "date":
                            CDetailsStatic objectStaticdate = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            CDetailsDateTime objectDateTime = new CDetailsDateTime(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            nNextAvailable += objectDateTime.GetLinesUsed();
                            break;
                        case "combo":
                            CDetailsStatic objectcombodate = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            CDetailsComboBox objectCombo = new CDetailsComboBox(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            nNextAvailable += objectCombo.GetLinesUsed();
                            break;
                        case "image":
                            CDetailsStatic objectStaticimage = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, sPrompt, sType, sVarName, sValue, bTrack);
                            // Image fields are the only type given an explicit line argument, 6.
                            CDetailsImage objectImage = new CDetailsImage(tp, nNextAvailable, tp.Font.Height, 6, sPrompt, sType, sVarName, sValue, bTrack);
                            // With no stored value, known variable names get a placeholder
                            // picture. Other names show no image.
                            if (sValue.Length == 0)
                            {
                                switch (sVarName)
                                {
                                    case "ExaminerPrint":
                                    case "ExamineePrint":
                                        objectImage.Image = Properties.Resources.bitmap41;
                                        break;
                                    case "ExamineePhoto":
                                        objectImage.Image = Session_Details_Designer.Properties.Resources.HumanTorso;
                                        break;
                                }
                            }
                            nNextAvailable += objectImage.GetLinesUsed();
                            break;

                    }
                }

                tp.ResumeLayout();
                // A single-page update stops after its one page.
                if (nTabPage >= 0) break;
            }
            tabPreview.ResumeLayout();
        }
        /// <summary>
        /// Builds the designer page view tabs based on the content of the config decode file being processed.
        /// </summary>
        /// <param name="tc">The TabControl to populate with tabs.</param>
        /// <param name="nTabPage">
        /// The index of the DGV session file to compare with. A value of -1 indicates all tabs.
        /// This excludes index zero, since it is the entry log table
        /// </param>
        private void BuildPreviewTabs(TabControl tc, int nTabPage = -1)
        {
            // Unlike the designer-based build, this one reads the loaded file directly, so a
            // missing file ends it early.
            if (_detailsTXT == null) return;
            if (tc == null || nTabPage >= tc.TabPages.Count) return;

            tc.SuspendLayout();

            // reset the output
            if (nTabPage < 0)
            {
                tc.TabPages.Clear();
            }

            if (_detailsTXT.Details.tab == null)
            {
                tc.ResumeLayout();
                return;
            }

            // create preview tab pages for each tab that was loaded
            // do this even when just updating one page, in case the page order changes.
            foreach (DetailsTab dt in nTabPage >= 0 ? _detailsTXT.Details.tab.Skip(nTabPage) : _detailsTXT.Details.tab)
            {
                TabPage tp = null;
                if (nTabPage < 0)
                {
                    tp = new TabPage();
                }
                else
                {
                    // A single-page rebuild reuses the existing page at this index.
                    tp = tc.TabPages[nTabPage];
                }

                tp.SuspendLayout();

                // clear out any old controls no longer needed
                tp.Controls.Clear();
                int nNextAvailable = 0;

                // add this page to the list of pages
                tp.Text = dt.name;
                tp.Name = dt.name;
                tp.VerticalScroll.Enabled = true;
                tp.VerticalScroll.Visible = true;
                tp.AutoScroll = true;

                // build the field entry view						
                if (nTabPage < 0)
                {
                    tc.TabPages.Add(tp);
                }

                // This switch has no image case, so image fields from the file add no controls
                // here.
                foreach (DetailsTabField dtf in dt.field)
                {
                    // Types are compared in lower case so that the file can use any casing.
                    string sLowerCaseFieldType = dtf.type.ToLower();
                    switch (sLowerCaseFieldType)
                    {
                        case "text":
                            CDetailsStatic objectStatictext = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            CDetailsEdit objectEdit = new CDetailsEdit(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            nNextAvailable += objectEdit.GetLinesUsed();
                            break;
                        case "mtext":
                            CDetailsStatic objectStaticmtext = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            CDetailsRichEditCtrl objectRichEdit = new CDetailsRichEditCtrl(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            nNextAvailable += objectRichEdit.GetLinesUsed();
                            break;
                        case "vspace":
                            CDetailsStatic objectStaticvspace1 = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            CDetailsStatic objectStaticvspace2 = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            objectStaticvspace2.Hide();
                            nNextAvailable += objectStaticvspace2.GetLinesUsed();
                            break;
                        case "date":
                            CDetailsStatic objectStaticdate = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            CDetailsDateTime objectDateTime = new CDetailsDateTime(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            nNextAvailable += objectDateTime.GetLinesUsed();
                            break;
                        case "combo":
                            CDetailsStatic objectStaticcombo = new CDetailsStatic(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            CDetailsComboBox objectCombo = new CDetailsComboBox(tp, nNextAvailable, tp.Font.Height, dtf.name, dtf.type, dtf.varName, dtf.value, dtf.track);
                            nNextAvailable += objectCombo.GetLinesUsed();
                            break;

                    }
                }

                tp.ResumeLayout();
                if (nTabPage >= 0) break;
            }

            tc.ResumeLayout();
        }
        /// <summary>
        /// Create the designer view tabs based on the decode config file loaded, if any.
        /// </summary>
        /// <param name="tc">The TabControl to populate.</param>
        private void BuildDesignTab(TabControl tc)
        {
            tc.SuspendLayout();
            // The first page is always 'Session Details'. Display tabs follow it, so designer page
            // n+1 holds file tab n.
            tc.TabPages.Clear();

            // default tab contains the tracking fields.
            if (_detailsTXT.Details.tab == null)
            {
                tc.ResumeLayout();
                return;
            }

            // create a DGV for the default 'Session Details' tab
            DesignerTabPage dTabPage = new DesignerTabPage();
            tc.TabPages.Add(dTabPage);
            // The index given is the new page's own position, which is 0 after the Clear above.
            BuildDesignDataGridViewSessionDataTab(dTabPage.dataGridView, tc.TabPages.Count - 1);
            ConnectNewDesignerPageEvents(dTabPage);

            // Disable dragging for the 'Session Details' tab since it isn't supposed to be editable
            dTabPage.dataGridView.DragDropEnabled = false;

            // build tabs for the display fields and move fields 
            for (int n = 0; n < _detailsTXT.Details.tab.Count; n++)
            {
                dTabPage = new DesignerTabPage();
                //add this tab to the list of pages
                tc.TabPages.Add(dTabPage);
                BuildDesignDataGridViewControl(dTabPage.dataGridView, n);
                // connect application specific events 
                ConnectNewDesignerPageEvents(dTabPage);
            }
            tc.ResumeLayout();
        }

        /// <summary>
        /// Provides a way to process designer controls on a command key press.
        /// </summary>
        /// <param name="sender">The LTDataGridView sending the event.</param>
        /// <param name="e">Event parameters including the current command key</param>
        private void dataGridView_OnCommandKey(object sender, LTDataGridViewEvent e)
        {
            if (e.cmdKey == Keys.Return)
            {
                // Row insertion only applies in designer mode. The key then passes on unhandled.
                if (pgmMode != ProgramMode.modeDesigner) return;

                if (tabDesigner.SelectedTab == null) return;
                DesignerTabPage tp = tabDesigner.SelectedTab as DesignerTabPage;
                LTDataGridView dgv = tp.dataGridView;

                dgv.SuspendLayout();
                // This requires at least one selected row. Otherwise SelectedRows[0] throws.
                int n = dgv.SelectedRows[0].Cells[0].RowIndex;
                // The row is appended first so that its cells exist and can be filled before it is
                // moved.
                int n2 = dgv.Rows.Add();

                DataGridViewRow dgr = dgv.Rows[n2];
                dgr.Cells["Prompt"].Value = "label";
                dgr.Cells["Type"].Value = "Single Line Input";
                dgr.Cells["VarName"].Value = string.Empty;
                dgr.Cells["Value"].Value = "N/A";
                dgr.Cells["Tracking"].Value = "NO";

                // move the row so it is right after the currently selected row. 
                // move the row if needed
                if (n >= 0)
                {
                    // The row is removed and reinserted to place it directly below the selected
                    // row. The same row object is inserted again.
                    dgv.Rows.RemoveAt(n2);
                    dgv.Rows.Insert(n + 1, dgr);
                }
                // Moving rows changes the row-to-control pairing, so the preview is refreshed
                // afterwards.
                UpdateAfterDGVRowsMoved();
                dgv.ResumeLayout();

                // Return is left unhandled so that the grid's normal Return behaviour still runs.
                e.keyHandled = false;
                return;
            }
            if (e.cmdKey == (Keys.Control | Keys.C))
            {
                CopyMarkerToClipboard();
                e.keyHandled = true;
                return;
            }
            if (e.cmdKey == (Keys.Control | Keys.I))
            {
                // copy the marker
                CopyMarkerToClipboard();
                // paste the next view
                if (txtEditorIO.IsProcessRunning() && txtEditorIO.PasteText() == false)
                {
                    // If pasting into a running editor fails, its document is closed.
                    txtEditorIO.CloseDocument();
                }
                // suppress unhandled key
                e.keyHandled = true;
                return;
            }
            if (e.cmdKey == Keys.Delete)
            {
                // Rows on 'Session Details' cannot be deleted.
                if (tabDesigner.SelectedTab.Text == "Session Details") return;
                // While a cell is being edited, Delete is left to the cell's text editing.
                if (_CellEditing == false)
                {
                    DeleteSelectedRows();
                    e.keyHandled = true;
                }
            }
        }

        /// <summary>
        /// Populates the designer page view based on the content of the config decode file being processed.
        /// </summary>
        /// <param name="dgv">The designer view datagridview we need to populte with data.</param>
        /// <param name="nIndex">The index of the display tab we will base the DGV on. Do not include when dealing with the 'Session Details' tab.</param>
        private void BuildDesignDataGridViewControl(DataGridView dgv, int nIndex)
        {
            dgv.SuspendLayout();
            // Rows are cleared and then added up to the field count, so the grid always has
            // exactly one row per field.
            dgv.Rows.Clear();

            // make sure we have enough rows for the data to be loaded
            while (dgv.Rows.Count < _detailsTXT.Details.tab[nIndex].field.Count)
            {
                dgv.Rows.Add();
            }

            // populate with the details tab data
            DesignerTabPage dtp = (DesignerTabPage)dgv.Parent;
            dtp.Text = _detailsTXT.Details.tab[nIndex].name;
            // The handler is attached on every call for the same page.
            dtp.TextChanged += (this.DesignerTabPage_TextChanged);

            for (int n = 0; n < _detailsTXT.Details.tab[nIndex].field.Count; n++)
            {
                DetailsTabField dtf = _detailsTXT.Details.tab[nIndex].field[n];
                // A null field leaves its pre-added row blank.
                if (dtf != null)
                {
                    dgv.Rows[n].Cells["Prompt"].Value = dtf.name;
                    dgv.Rows[n].Cells["Value"].Value = dtf.value;
                    dgv.Rows[n].Cells["VarName"].Value = dtf.varName;
                    var cbCell = dgv.Rows[n].Cells["Type"] as DataGridViewComboBoxCell;
                    var cb2Cell = dgv.Rows[n].Cells["Tracking"] as DataGridViewComboBoxCell;
                    // The file's type name is turned into the display text used by the Type combo.
                    // An empty result leaves the cell empty.
                    string sType = MainForm.DgvFieldTypeDecode(dtf.type.ToLower());
                    cbCell.Value = string.IsNullOrEmpty(sType) ? string.Empty : sType;
                    // Tracking is shown as YES or NO, the same strings the preview build checks
                    // for.
                    cb2Cell.Value = dtf.track ? "YES" : "NO";
                }
            }
            dgv.ResumeLayout();
        }
    }
}
