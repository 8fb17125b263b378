/*
 * Lets the owner preview a trace's look while the window is open. Each colour pick raises
 * TraceColorChanged and each thickness step raises TraceThicknessChanged, and the owner reads
 * TraceColor and Thickness to redraw. Showing the window snapshots OriginalColor and
 * OriginalThickness, so a cancel can restore them. OK and Cancel only raise events and leave
 * hiding the window to their handlers, and a user close becomes a cancel that keeps the instance.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    /// <summary>
    /// Colour and thickness of one chart trace, changed live while the window is open: OK keeps
    /// the changes, Cancel (or closing) asks the owner to put back the values it opened with.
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
        private Color traceColor;
        private Panel pnlColor = new Panel();
        private NumericUpDown nudThickness = new NumericUpDown();

        public TraceOptions()
        {
            Text = "Trace Options";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(250, 110);
            Button btnColor = new Button { Text = "Color...", Location = new Point(10, 10), Size = new Size(80, 25) };
            pnlColor.SetBounds(100, 10, 140, 25);
            pnlColor.BorderStyle = BorderStyle.FixedSingle;
            Label lbl = new Label { Text = "Thickness", Location = new Point(10, 48), AutoSize = true };
            nudThickness.SetBounds(100, 45, 60, 25);
            nudThickness.Minimum = 1;
            nudThickness.Maximum = 10;
            Button btnOK = new Button { Text = "OK", Location = new Point(80, 78), Size = new Size(75, 25) };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(165, 78), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { btnColor, pnlColor, lbl, nudThickness, btnOK, btnCancel });
            btnColor.Click += delegate
            {
                // The colour dialog opens on the current colour. A cancelled dialog changes
                // nothing and raises no event.
                ColorDialog dlg = new ColorDialog { Color = TraceColor };
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    TraceColor = dlg.Color;
                    TraceColorChanged?.Invoke(this, EventArgs.Empty);
                }
            };
            // The Visible check keeps the owner's own Thickness assignment, made before Show, from
            // raising a change event.
            nudThickness.ValueChanged += delegate { if (Visible) TraceThicknessChanged?.Invoke(this, EventArgs.Empty); };
            btnOK.Click += delegate { TraceChangesPermanent?.Invoke(this, EventArgs.Empty); };
            btnCancel.Click += delegate { TraceChangesCancelled?.Invoke(this, EventArgs.Empty); };
        }

        public Color TraceColor
        {
            get { return traceColor; }
            set { traceColor = value; pnlColor.BackColor = value; }
        }

        public int Thickness
        {
            get { return (int)nudThickness.Value; }
            // The value is clamped to 1..10 because NumericUpDown throws
            // ArgumentOutOfRangeException outside its range: 15 becomes 10 and 0 becomes 1.
            set { nudThickness.Value = Math.Max(nudThickness.Minimum, Math.Min(nudThickness.Maximum, value)); }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible)
            {
                // The snapshot is taken each time the window becomes visible, so the values the
                // owner set just before Show are the ones a cancel returns to.
                OriginalColor = TraceColor;
                OriginalThickness = Thickness;
            }
            base.OnVisibleChanged(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // The owner keeps this window for the next trace: closing it is a cancel.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                // The window stays open and only the cancel event goes out. Closes for other
                // reasons, such as the application exiting, go ahead.
                TraceChangesCancelled?.Invoke(this, EventArgs.Empty);
            }
            base.OnFormClosing(e);
        }
    }
}
