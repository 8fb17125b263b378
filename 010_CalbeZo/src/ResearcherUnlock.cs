/*
 * A small fixed password dialog where Enter presses OK and Escape presses Cancel, each closing it
 * with that result. The typed text is masked and read back afterwards through PASSWORD.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CalbeZo
{
    /// <summary>
    /// Asks for the researcher password; the caller checks PASSWORD when the dialog returns OK.
    /// </summary>
    public class ResearcherUnlock : Form
    {
        readonly TextBox passwordTextBox = new TextBox { UseSystemPasswordChar = true, Location = new Point(12, 12), Width = 220 };

        /// <summary>
        /// Reads the text box directly, so the value is whatever was typed when the dialog closed
        /// and is not checked here.
        /// </summary>
        public string PASSWORD { get { return passwordTextBox.Text; } }

        public ResearcherUnlock()
        {
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(76, 42) };
            Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(157, 42) };
            Text = "Researcher Mode";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // The chained assignment turns all three off.
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            ClientSize = new Size(244, 77);
            Controls.AddRange(new Control[] { passwordTextBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }
    }
}
