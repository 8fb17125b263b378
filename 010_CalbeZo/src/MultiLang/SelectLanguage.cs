using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Win32;

namespace MultiLang
{
    /// <summary>
    /// The language picker: lists ml.SupportedCultures, keeps the choice as SelectLanguageLCID under
    /// HKCU\SOFTWARE\Limestone Technologies\Language (read by the programs at start) and applies it.
    /// </summary>
    internal class SelectLanguage : Form
    {
        const string KeyName = "SOFTWARE\\Limestone Technologies\\Language";
        readonly ListBox languageListBox = new ListBox { Dock = DockStyle.Fill, DisplayMember = "EnglishName" };

        public SelectLanguage()
        {
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Text = "Select Language";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 260);
            Controls.Add(languageListBox);
            Controls.Add(okButton);
            AcceptButton = okButton;
            foreach (string name in ml.SupportedCultures)
                languageListBox.Items.Add(new CultureInfo(name));
        }

        /// <summary>Selects the saved language; when show is true the picker is shown and its choice saved and applied.</summary>
        public void LoadSettingsAndShow(bool show)
        {
            int lcid = CultureInfo.CurrentUICulture.LCID;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(KeyName))
                if (key != null && key.GetValue("SelectLanguageLCID") is int) lcid = (int)key.GetValue("SelectLanguageLCID");
            foreach (CultureInfo ci in languageListBox.Items)
                if (ci.LCID == lcid) languageListBox.SelectedItem = ci;
            if (!show || ShowDialog() != DialogResult.OK || languageListBox.SelectedItem == null)
                return;
            CultureInfo chosen = (CultureInfo)languageListBox.SelectedItem;
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(KeyName))
                key.SetValue("SelectLanguageLCID", chosen.LCID, RegistryValueKind.DWord);
            ml.ml_UseCulture(chosen);
        }
    }
}
