using System;
using System.Windows.Forms;

namespace GlobalPrintSessionNET
{
    /// <summary>
    /// The PrintingProgress Window displays a single progress bar and informational display
    /// while the selected session items are printed.
    /// </summary>
    public partial class PrintingProgress : Form
    {
        /// <summary>
        /// Cancelled gets set to true if the user presses the Abort/Cancel button
        /// </summary>
        public bool Cancelled;

        /// <summary>
        /// CurrentFile is the text equivalent of lblCurrentFile.  Use this to update the text when a new item is printed on the Progress display
        /// </summary>
        public string CurrentFile
        {
            get { return lblCurrentFile.Text; }
            set
            {
                string s = value;
                // Shows only the file name, so "C:\S\a.ltc" gives "a.ltc".
                s = s.Substring(s.LastIndexOf('\\') + 1);
                lblCurrentFile.Text = s;
                // Printing runs on the UI thread, so pumping messages here repaints the label and
                // lets Cancel clicks register.
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Max is the maximum value or number of items to be printed.
        /// </summary>
        public int Max
        {
            get { return progressBar1.Maximum; }
            set { progressBar1.Maximum = value; }
        }

        /// <summary>
        /// CurrentValue is the progress bar position.  To refresh the graphic, this function performs a "Application.DoEvents()"
        /// </summary>
        public int CurrentValue
        {
            get { return progressBar1.Value; }
            set
            {
                // ProgressBar throws ArgumentOutOfRangeException outside Minimum..Maximum, so Max
                // must be set before the value rises.
                progressBar1.Value = value;
                Application.DoEvents();
            }
        }

        /// <summary>
        /// The default constructor of the PrintingProgress Class is invoked with no arguments.
        /// </summary>
        public PrintingProgress()
        {
            InitializeComponent();
            lblCurrentFile.Text = "";
        }

        /// <summary>
        /// MouseClick handler for the X "Abort" button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Disabled after one press. The print loop reads Cancelled only between files.
            Cancelled = true;
            btnCancel.Enabled = false;
            Application.DoEvents();
        }
    }
}
