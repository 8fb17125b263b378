/*
 * A rich text box serves as a DataGridView cell editor: the grid gives it a row index and a grid
 * reference, pushes in the cell style and value, and reads the text back as the formatted value.
 * Each text change sets the changed flag and marks the grid's current cell dirty. When the current
 * user's registry language LCID is 1033, the constructor creates a native spell checker with an
 * English dictionary and a per-user custom dictionary. PrepareEditingControlForEdit then links
 * that checker to this control's window handle. A right-click rebuilds a fixed context menu before
 * the base mouse handling runs.
 */
using Microsoft.Win32;
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace QuestionEditor
{
    class TextBoxEditingControl : RichTextBox, IDataGridViewEditingControl
    {
        private DataGridView dataGridView;
        private bool valueChanged;
        private int rowIndex;
        private string customDictionaryPath;
        private string englishDictionaryPath;

        /// <summary>
        /// Handle returned by PSCreateSpellChecker. It stays 0 when InitializeSpellChecker returns
        /// early, and PrepareEditingControlForEdit tests for 0 before linking.
        /// </summary>
        private UInt32 hSpell;

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LS_GLOBAL_GetConfigurationDirectory();

        public TextBoxEditingControl()
        {
            InitializeSpellChecker();
            Multiline = true;
            BorderStyle = BorderStyle.None;
            
            // The minimum height is one line of the current font plus 8 pixels, so a 13-pixel font
            // gives 21. The Font setter repeats this so the minimum follows later font changes.
            MinimumSize = new Size(MinimumSize.Width, Font.Height + 8);
            ResetContextMenu();
        }

        public void ResetContextMenu()
        {
            ContextMenu = new ContextMenu();
            ContextMenu.Name = "Text Editing";
            ContextMenu.MenuItems.Add("Select ALL", contextMenu_SelectALL);
            ContextMenu.MenuItems.Add("-");
            ContextMenu.MenuItems.Add("Cut", contextMenu_Cut);
            ContextMenu.MenuItems.Add("Copy", contextMenu_Copy);
            ContextMenu.MenuItems.Add("Paste", contextMenu_Paste);
            ContextMenu.MenuItems.Add("Delete", contextMenu_Delete);
        }

        /// <summary>
        /// Rebuilding before base.OnMouseDown means the menu shown is always the set built by
        /// ResetContextMenu, replacing any menu assigned to ContextMenu since the last right-click.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                ResetContextMenu();
            }

            base.OnMouseDown(e);
        }

        private void contextMenu_SelectALL(object sender, EventArgs e)
        {
            SelectAll();
        }

        private void contextMenu_Cut(object sender, EventArgs e)
        {
            Cut();
        }

        private void contextMenu_Copy(object sender, EventArgs e)
        {
            Copy();
        }

        private void contextMenu_Paste(object sender, EventArgs e)
        {
            Paste();
        }

        private void contextMenu_Delete(object sender, EventArgs e)
        {
            // Clears only the selected text; this still raises TextChanged and marks the
            // cell dirty.
            SelectedText = "";
        }

        /// <summary>
        /// Declared with new, so only assignments made through this type run the MinimumSize
        /// update; assigning through a RichTextBox or Control reference skips it.
        /// ApplyCellStyleToEditingControl goes through this setter.
        /// </summary>
        public new Font Font
        {
            get { return base.Font; }
            set
            {
                base.Font = value;
                MinimumSize = new Size(MinimumSize.Width, Font.Height + 8);
            }
        }

        public object EditingControlFormattedValue
        {
            get { return Text; }

            set
            {
                // Values that are not strings, null included, are ignored and leave the current
                // text unchanged.
                if (value is string)
                {
                    Text = (string)value;
                }
            }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context)
        {
            return (string)EditingControlFormattedValue;
        }

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle)
        {
            Font = dataGridViewCellStyle.Font;
            ForeColor = dataGridViewCellStyle.ForeColor;
            BackColor = dataGridViewCellStyle.BackColor;
        }

        public int EditingControlRowIndex
        {
            get { return rowIndex; }
            set { rowIndex = value; }
        }

        public bool EditingControlWantsInputKey(Keys key, bool dataGridViewWantsInputKey)
        {
            // Masking with KeyCode drops modifiers, so Shift+Up or Ctrl+Home count the same as the
            // bare keys.
            switch (key & Keys.KeyCode)
            {
                case Keys.Prior:
                case Keys.Next:
                case Keys.End:
                case Keys.Home:
                case Keys.Left:
                case Keys.Up:
                case Keys.Right:
                case Keys.Down:
                    // Paging, Home/End and arrow keys stay with the editor, so the caret moves
                    // through multi-line text instead of the grid changing cells.
                    return true;
                default:
                    // Any other key goes to the grid only when the grid asks for it.
                    return !dataGridViewWantsInputKey;
            }
        }

        public void PrepareEditingControlForEdit(bool selectAll)
        {
            // Reads the same registry value as InitializeSpellChecker, but a missing key is
            // treated differently here.
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Limestone Technologies\\Language");
            int num = -1;
            if (registryKey != null)
            {
                try
                {
                    num = (int)registryKey.GetValue("SelectLanguageLCID");
                }
                catch
                {
                    // ignored
                }
            }
            else
            {
                num = 1033;
            }

            // Spell checking is linked only for LCID 1033 (US English). A missing registry key
            // counts as 1033 here, but a present key whose value is missing or not an int leaves
            // -1 and skips linking. Linking also needs a spell checker created by the constructor.
            if (num == 1033 && hSpell != 0)
            {
                // Reading Handle creates the window handle if it does not exist yet, so linking
                // works even before the control is first shown.
                PolarSpellChecker.PSSetLinkedTextControlHandle(hSpell, Handle);
            }
        }

        public bool RepositionEditingControlOnValueChange
        {
            get { return false; }
        }

        public DataGridView EditingControlDataGridView
        {
            get { return dataGridView; }
            set { dataGridView = value; }
        }

        public bool EditingControlValueChanged
        {
            get { return valueChanged; }
            set { valueChanged = value; }
        }

        public Cursor EditingPanelCursor
        {
            get { return base.Cursor; }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // Any change counts, including text set through EditingControlFormattedValue when the
            // grid loads the cell value.
            valueChanged = true;
            EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }

        public void InitializeSpellChecker()
        {
            RegistryKey registryKey = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Limestone Technologies\\Language");
            int num = -1;
            if (registryKey != null)
            {
                try
                {
                    num = (int)registryKey.GetValue("SelectLanguageLCID");
                }
                // ReSharper disable EmptyGeneralCatchClause
                catch
                {
                }
                // ReSharper restore EmptyGeneralCatchClause
            }

            // For any other LCID, or when the value could not be read, hSpell stays 0 and both
            // dictionary paths stay null.
            if (num != 1033)
            {
                return;
            }

            string assemblyDirectory = Path.GetDirectoryName(Application.ExecutablePath);

            // Copies the native configuration directory string as ANSI text. The per-user custom
            // dictionary is kept in that directory.
            string valueName = Marshal.PtrToStringAnsi(LS_GLOBAL_GetConfigurationDirectory());
            // Cuts the executable's directory back to its parent, keeping the trailing separator,
            // so the English dictionary is looked up in a Dictionaries folder beside the
            // executable's folder.
            assemblyDirectory = assemblyDirectory.Substring(0, assemblyDirectory.LastIndexOf(Path.DirectorySeparatorChar) + 1);
            englishDictionaryPath = assemblyDirectory + "Dictionaries\\SpellUS.lex";
            customDictionaryPath = valueName + "\\ltSpellUS.lex";
            hSpell = PolarSpellChecker.PSCreateSpellChecker();
            // The custom dictionary is created on first use so that the open call that follows
            // always has a file to load. It is then set as the active custom dictionary.
            if (!File.Exists(customDictionaryPath))
            {
                PolarSpellChecker.PSCreateCustomDictionary(hSpell, customDictionaryPath);
            }

            PolarSpellChecker.PSOpenCustomDictionary(hSpell, customDictionaryPath);
            PolarSpellChecker.PSSetActiveCustomDictionaryPath(hSpell, customDictionaryPath);
            // Words in all capitals and words containing digits are skipped. The word being typed
            // is underlined, and text is not corrected automatically.
            PolarSpellChecker.PSSetIgnoreWordsInUppercase(hSpell, true);
            PolarSpellChecker.PSSetIgnoreWordsWithNumbers(hSpell, true);
            PolarSpellChecker.PSSetUnderlineCurrentlyTypedWord(hSpell, true);
            PolarSpellChecker.PSSetAutoCorrectTextAsYouType(hSpell, false);
            // The main English dictionary is opened after the custom dictionary and option
            // settings. Change suggestions are then turned on through the popup.
            PolarSpellChecker.PSOpenDictionary(hSpell, englishDictionaryPath);
            PolarSpellChecker.PSSetChangePopup(hSpell, true);
        }
    }
}
