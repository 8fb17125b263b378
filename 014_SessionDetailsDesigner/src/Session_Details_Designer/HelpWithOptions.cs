/*
 * Shows the special-options help text as RTF in a read-only box; closing the window only hides it,
 * so the same instance can be shown again.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace Session_Details_Designer
{
    public partial class HelpWithOptions : Form
    {
        public HelpWithOptions()
        {
            InitializeComponent();
            rtbHelpText.Rtf = Properties.Resources.Special_Options;
        }
        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            this.Visible = false;
            base.OnClosing(e);
        }
    }
}
