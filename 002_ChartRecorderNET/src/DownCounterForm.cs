/*
 * A small always-on-top window whose Value shows one whole number in large bold type that fills
 * the window.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    /// <summary>
    /// Shows the seconds still recorded after the end of a chart.
    /// </summary>
    public class DownCounterForm : Form
    {
        private Label lblCount = new Label();

        public DownCounterForm()
        {
            Text = "Recording after end of chart";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            // TopMost keeps the count in front of other windows.
            TopMost = true;
            ClientSize = new Size(220, 90);
            lblCount.Dock = DockStyle.Fill;
            lblCount.TextAlign = ContentAlignment.MiddleCenter;
            lblCount.Font = new Font(FontFamily.GenericSansSerif, 36, FontStyle.Bold);
            Controls.Add(lblCount);
        }

        public int Value
        {
            // Reading parses the label text back into a number, so this throws FormatException
            // until Value has been set once.
            get { return int.Parse(lblCount.Text); }
            set { lblCount.Text = value.ToString(); }
        }
    }
}
