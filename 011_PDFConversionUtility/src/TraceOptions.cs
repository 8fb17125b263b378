/*
 * Holds the colour and thickness of one channel's trace in its own controls: the colour button's
 * background and the thickness box. Each time the form is shown, it labels the channel and records
 * the current values as the originals, so a listener can restore them after a cancel. Edits are
 * reported at once through the change events. A user's close does not close the form; it is
 * reported as a cancel instead.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PDFConversionUtility
{
    /// <summary>
    /// Colour and thickness of one channel's trace. Changes are reported as they are made (TraceColorChanged,
    /// TraceThicknessChanged); OK reports TraceChangesPermanent, Cancel or closing TraceChangesCancelled, with
    /// the values the form was opened with in OriginalColor and OriginalThickness.
    /// </summary>
    public class TraceOptions : Form
    {
        public event EventHandler TraceChangesPermanent;
        public event EventHandler TraceChangesCancelled;
        public event EventHandler TraceColorChanged;
        public event EventHandler TraceThicknessChanged;

        public string Channel = "";
        public Color OriginalColor;
        public int OriginalThickness;
        /// <summary>
        /// The button's background colour is where the trace colour is stored; TraceColor reads and
        /// writes it directly.
        /// </summary>
        readonly Button btnColor = new Button { Text = "Colour...", Location = new Point(12, 40), Size = new Size(100, 25) };
        readonly NumericUpDown nudThickness = new NumericUpDown { Minimum = 1, Maximum = 10, Location = new Point(190, 42), Size = new Size(50, 20) };

        public Color TraceColor
        {
            get { return btnColor.BackColor; }
            set { btnColor.BackColor = value; }
        }

        public int Thickness
        {
            get { return (int)nudThickness.Value; }
            // The value is clamped to the box's 1 to 10 range, because NumericUpDown rejects
            // values outside Minimum and Maximum; for example, 15 becomes 10 and 0 becomes 1.
            set { nudThickness.Value = Math.Max(1, Math.Min(10, value)); }
        }

        public TraceOptions()
        {
            Text = "Trace Options";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ClientSize = new Size(252, 110);
            TopMost = true;
            var lblChannel = new Label { Location = new Point(12, 12), Size = new Size(228, 20) };
            var ok = new Button { Text = "OK", Location = new Point(80, 76), Size = new Size(75, 25) };
            var cancel = new Button { Text = "Cancel", Location = new Point(165, 76), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { lblChannel, btnColor, new Label { Text = "Thickness", Location = new Point(122, 45), Size = new Size(66, 20) }, nudThickness, ok, cancel });
            VisibleChanged += (s, e) =>
            {
                if (!Visible) return;
                lblChannel.Text = "Channel: " + Channel;
                // The originals are taken when the form becomes visible, so TraceColor and
                // Thickness must be set before it is shown.
                OriginalColor = TraceColor;
                OriginalThickness = Thickness;
            };
            btnColor.Click += (s, e) =>
            {
                using (var dialog = new ColorDialog { Color = TraceColor })
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // The colour changes, and the change is reported, only when the dialog
                        // returns OK.
                        TraceColor = dialog.Color;
                        TraceColorChanged?.Invoke(this, EventArgs.Empty);
                    }
            };
            // Setting Thickness while the form is hidden raises no event; ValueChanged also fires
            // only when the value actually differs.
            nudThickness.ValueChanged += (s, e) => { if (Visible) TraceThicknessChanged?.Invoke(this, EventArgs.Empty); };
            ok.Click += (s, e) => TraceChangesPermanent?.Invoke(this, EventArgs.Empty);
            cancel.Click += (s, e) => TraceChangesCancelled?.Invoke(this, EventArgs.Empty);
            FormClosing += (s, e) =>
            {
                // A user's close only hides the form, as Cancel does.
                if (e.CloseReason != CloseReason.UserClosing) return;
                // Only user closes are stopped; closes for other reasons go ahead unchanged.
                e.Cancel = true;
                TraceChangesCancelled?.Invoke(this, EventArgs.Empty);
            };
        }
    }
}
