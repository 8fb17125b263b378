using System.Windows.Forms;

namespace SOLREREX
{
    /// <summary>
    /// The registration dialog SOLREREXForm opens when the registry holds no key equal to SoftwareKey.
    /// How the product's key is derived is not known, so none is made here: SoftwareKey is null, the
    /// dialog offers no way to register, and closing it ends the program (SOLREREXForm's check).
    /// </summary>
    public class RegisterTheSoftware : Form
    {
        public string SoftwareKey { get { return null; } }

        public RegisterTheSoftware()
        {
            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(300, 70) };
            this.Controls.Add(new Label { Text = "This copy of SOLREREX is not registered.", Location = new System.Drawing.Point(12, 20), AutoSize = true });
            this.Controls.Add(close);
            this.CancelButton = close;
            this.Text = "SOLREREX REGISTRATION";
            this.ClientSize = new System.Drawing.Size(390, 105);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = this.MinimizeBox = false;
        }
    }
}
