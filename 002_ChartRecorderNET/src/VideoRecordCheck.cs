/*
 * A modal yes/no question whose answer is the DialogResult that ShowDialog returns, plus a
 * checkbox the caller reads afterwards through DontShowAgain.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    /// <summary>
    /// Asked at start when a camera is connected: Yes starts the video recording.
    /// </summary>
    public class VideoRecordCheck : Form
    {
        private CheckBox cbDontShowAgain = new CheckBox();

        public VideoRecordCheck()
        {
            Text = "Video Recording";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(330, 110);
            Label lbl = new Label { Text = "A camera is connected. Start the video recording?", Location = new Point(10, 12), Size = new Size(310, 20) };
            cbDontShowAgain.Text = "Don't show this again";
            cbDontShowAgain.SetBounds(10, 40, 200, 20);
            // Setting DialogResult on the buttons makes a click close a modal ShowDialog and
            // return Yes or No, with no click handlers needed.
            Button btnYes = new Button { Text = "Yes", DialogResult = DialogResult.Yes, Location = new Point(160, 75), Size = new Size(75, 25) };
            Button btnNo = new Button { Text = "No", DialogResult = DialogResult.No, Location = new Point(245, 75), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { lbl, cbDontShowAgain, btnYes, btnNo });
            // Enter answers Yes and Esc answers No.
            AcceptButton = btnYes;
            CancelButton = btnNo;
        }

        public bool DontShowAgain
        {
            // This can still be read after ShowDialog returns, because closing a modal form hides
            // it rather than disposing it.
            get { return cbDontShowAgain.Checked; }
        }
    }
}
