/*
 * Displays a caption and a number in a read-only readout formatted to two decimals, with an
 * optional stamp button whose clicks are passed on through ButtonPressed. Its Color, Enabled and
 * HideShowStampButton properties each act on one child control, not on the whole control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalriRio
{
    public partial class Meter : UserControl
    {
        public event EventHandler ButtonPressed;
        string _Caption = "";
        double _Value;

        public Meter()
        {
            InitializeComponent();
        }
        public bool HideShowStampButton
        {
            set
            {
                btnStamp.Visible = value;
            }
            get
            {
                return btnStamp.Visible;
            }
        }
        public Color Color
        {
            set
            {
                tbReadout.ForeColor = value;
            }
            get
            {
                return tbReadout.ForeColor;
            }
        }
        public double Value
        {
            set
            {
                _Value = value;
                // The text keeps two decimals, so 3.14159 shows as "3.14" while Value still
                // returns the full number.
                tbReadout.Text = _Value.ToString("F2");
            }
            get
            {
                return _Value;
            }
        }

        public string Caption
        {
            set
            {
                _Caption = value;
                tbCaption.Text = _Caption;
            }
            get
            {
                return _Caption;
            }
        }

        private void btnStamp_Click(object sender, EventArgs e)
        {
            // Passes the button as the sender, not the Meter.
            if (ButtonPressed != null)
                ButtonPressed(sender, EventArgs.Empty);
        }
        /// <summary>
        /// Hides the inherited Enabled: only the stamp button is enabled or disabled, and the
        /// readout and caption are not affected.
        /// </summary>
        new public bool Enabled
        {
            set
            {
                btnStamp.Enabled = value;
            }
            get
            {
                return btnStamp.Enabled;
            }
        }
    }
}
