/*
 * A vertically draggable pen control that holds a number and shows it to two decimals in an
 * editable text box. The value moves in scaling steps (up 11%, down 10%) from the mouse wheel,
 * from SynchronizeChanges, or from the up and down buttons, which repeat on a timer while held.
 * Each step raises ValueChanging, and releasing a button raises ValueChanged. Typing a number and
 * pressing Return sets the value directly. Dragging the control or its name label moves it only
 * vertically inside its parent and raises Moved on release; the press and move handlers share
 * offsetY.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalriRio
{
    public partial class ChartPen : UserControl
    {
        // Initialize members
        double _value;
        /// <summary>
        /// Checked by every press, move and release handler; when false the pen cannot be dragged.
        /// </summary>
        private bool _AllowMovement = true;
        /// <summary>
        /// Set by whichever button was pressed last and read by IncreaseDecreaseValue on each timer
        /// tick, so it decides the direction of the repeating steps.
        /// </summary>
        bool IncreaseMode;
        /// <summary>
        /// Y of the press point inside the pressed control, so that a drag keeps that point under
        /// the cursor.
        /// </summary>
        int offsetY; 

        /// <summary>
        /// Holds the text box back color saved on Enter so that Leave can restore it; this starting
        /// value is used only if Leave comes before any Enter.
        /// </summary>
        Color OldBackColor = Color.LightGray;

        /// <summary>
        /// Sets the value and its text, unlike Value it leaves Delta alone and raises no event.
        /// </summary>
        public double ZapValue
        {
            set
            {
                _value = value;
                // Update the associated label with the new value.
                ValueLabel.Text = _value.ToString("F2");
            }
        }
        public double Value
        {
            get
            {
                return _value;
            }
            // Delta is updated before ValueChanged is raised, so handlers can read both; for
            // example, setting 45 over 30 gives Delta 15 and the text "45.00".
            set 
            {
                double OldValue = _value;
                _value = value;
                this.Delta = _value - OldValue;
                // Update the associated label with the new value.
                ValueLabel.Text = _value.ToString("F2");
                if (ValueChanged != null)
                    ValueChanged(this, EventArgs.Empty); 
             }
        }
        public double Delta
        {
            get;
            set;
        }
        /// <summary>
        /// One color goes to the indicator and to both texts; the getter reads it back from the
        /// indicator only.
        /// </summary>
        public new Color Color
        {
            set
            {
                Indicator.BackColor = value;
                ValueLabel.ForeColor = value;
                NameLabel.ForeColor = value;
            }
            get
            {
                return Indicator.BackColor;
            }
        }

        public string ButtonName
        {
            set
            {
                NameLabel.Text = value;
            }
            get
            {
                return NameLabel.Text;
            }
        }
        /// <summary>
        /// Vertical center of the pen in parent coordinates; Height/2 is integer division, so a
        /// height of 21 adds 10.
        /// </summary>
        public int Position
        {
            get
            {
                return this.Location.Y + (this.Height / 2);
            }
        }
        public int PercentPosition
        {
            get
            {
                // Usage:  myPen.PercentPosition = 30;
                // Usage:  int Position = myPen.PercentPosition;

                // return zero if no parent
                if (this.Parent == null)
                    return 0;
                // protect divide by zero
                if (this.Parent.Height == 0)
                    return 0;

                // Example: Y 90, height 20 and parent height 400 give a middle of 100, so
                // 100*100/400 + 0.5 = 25.5, which the cast makes 25; adding 0.5 rounds positive
                // positions to the nearest percent.
                double PanelMiddle = this.Location.Y + (this.Height/2);
                double ParentHeight = this.Parent.Height;
                double Position = 100 * PanelMiddle / ParentHeight + 0.5;

                return (int) Position;
            }
            set
            {
                // Usage:  myPen.PercentPosition = 30;
                // Usage:  int Position = myPen.PercentPosition;

                // just return if no parent
                if (this.Parent == null)
                    return;

                double ParentHeight = this.Parent.Height;
                // Inverse of the getter: 25 percent of 400 is 100, minus half the height (10),
                // which puts Y at 90. The result is not clamped to the parent.
                double NewY = value * ParentHeight / 100d;
                NewY -= this.Height / 2;
                this.Location = new System.Drawing.Point(this.Location.X, (int)NewY);

            }
        }
        public bool AllowMovement
        {
            get
            {
                return _AllowMovement;
            }
            set
            {
                _AllowMovement = value;
            }
        }

        // Define events
        public event EventHandler GotFocus;
        public event EventHandler LostFocus;
        public event EventHandler ValueChanging;
        public event EventHandler ValueChanged;
        public event EventHandler IndicatorRightClicked;
        public event EventHandler IndicatorLeftClicked;
        public event EventHandler Moved;

        public ChartPen()
        {
            InitializeComponent();
            // Goes through the Value setter, so the text box shows "30.00"; no handler can be
            // attached yet, so ValueChanged reaches nobody.
            Value = 30;
            this.MouseWheel += ChartPen_MouseWheel;
        }

        private void ChartPen_MouseWheel(object sender, MouseEventArgs e)
        {
            // Only the sign of the wheel delta is used, so each wheel event is one step whatever
            // its size.
            bool gt_zero = e.Delta > 0;
            // Increase delta
            double OldValue = _value;
            if (gt_zero)
            {
                // Raising a value at or below .001 to that floor first lets a zero or negative
                // value grow: 0 becomes .001 and then .00111.
                if (_value <= .001)
                    _value = .001;
                _value *= 1.11;
            }
            else if (_value <= .001)
            {
                // At or below the floor, a decrease snaps to .001 instead of scaling, so Delta is
                // positive here when the old value was under .001.
                _value = .001;
            }
            else
            {
                // Example: 30 steps down to 27, and up to 33.3.
                _value *= .9;
            }
            this.Delta = _value - OldValue;
            // Update the associated label with the new value.
            ValueLabel.Text = _value.ToString("F2");
            // A step raises only ValueChanging; ValueChanged is left to the button release or to
            // Value.
            if (ValueChanging != null)
                ValueChanging(this, EventArgs.Empty);
            
        }

        /// <summary>
        /// Applies the same step as the wheel and the buttons from outside the control, with
        /// Increase choosing the direction.
        /// </summary>
        public void SynchronizeChanges(bool Increase)
        {
            // Increase delta
            double OldValue = _value;
            if (Increase)
            {
                if (_value <= .001)
                    _value = .001;
                _value *= 1.11;
            }
            else if (_value <= .001)
            {
                _value = .001;
            }
            else
            {
                _value *= .9;
            }
            this.Delta = _value - OldValue;
            // Update the associated label with the new value.
            ValueLabel.Text = _value.ToString("F2");
            if (ValueChanging != null)
                ValueChanging(this, EventArgs.Empty);
        }
        #region OnClick Events
        private void OnIndicatorLeftClick(object sender, EventArgs e)
        {
            if (IndicatorLeftClicked!=null)
                    IndicatorLeftClicked(this, EventArgs.Empty);
        }

        private void OnIncreaseButtonMouseDown(object sender, MouseEventArgs e)
        {
            // One step is applied at once, and then the timer (65 ms in the designer) keeps
            // stepping while the button is held.
            IncreaseMode = true;
            // Start the timer to initiate auto increase/decrease.
            IncreaseDecreaseValue();
            // Clear the timer and start it running
            IncreaseDecreaseTimer.Stop();
            IncreaseDecreaseTimer.Enabled = true;
            IncreaseDecreaseTimer.Start();
        }
        /// <summary>
        /// Raises ValueChanged once per press, after any number of ValueChanging steps, so
        /// listeners can act on the final value alone.
        /// </summary>
        private void OnIncreaseButtonMouseUp(object sender, MouseEventArgs e)
        { 
            // Stop the timer and raise external auto increase/decrease
            IncreaseDecreaseTimer.Enabled = false;
            // Send event to interested parties
            if (this.ValueChanged != null)
                ValueChanged(this, EventArgs.Empty); 
        }
        private void OnDecreaseButtonMouseDown(object sender, MouseEventArgs e)
        {
            IncreaseMode = false;
            // Start the timer to initiate auto increase/decrease.
            IncreaseDecreaseValue();
            // Clear the timer and start it running
            IncreaseDecreaseTimer.Stop();
            IncreaseDecreaseTimer.Enabled = true;
            IncreaseDecreaseTimer.Start();
        }

        private void OnDecreaseButtonMouseUp(object sender, MouseEventArgs e)
        {
            // Stop the timer
            IncreaseDecreaseTimer.Enabled = false;
            // Send event to interested parties
            if (this.ValueChanged != null)
                ValueChanged(this, EventArgs.Empty); 
        }

        /// <summary>
        /// The step shared by the buttons and the timer; the direction comes from IncreaseMode.
        /// </summary>
        private void IncreaseDecreaseValue()
        {
            double OldValue = _value;
            if (IncreaseMode)
            {
                if (_value <= .001)
                    _value = .001;
                _value *= 1.11;
            }
            else if (_value <= .001)
            {
                _value = .001;
            }
            else
            {
                _value *= .9;
            }

            this.Delta = _value - OldValue;

            // Update the associated label with the new value.
            ValueLabel.Text = _value.ToString("F2");
            if (ValueChanging != null)
                ValueChanging(this, EventArgs.Empty);
        }

        /// <summary>
        /// Disabling and re-enabling the timer around the step restarts its interval, so the next
        /// tick comes a full interval after this step.
        /// </summary>
        private void OnIncreaseDecreaseTimerFired(object sender, EventArgs e)
        {
            // Stop the timer
            IncreaseDecreaseTimer.Enabled = false;
            IncreaseDecreaseValue();
            // Restore the timer
            IncreaseDecreaseTimer.Enabled = true;
        }

        private void OnMouseDown(object sender, MouseEventArgs e)
        {
            // Only a left press starts a drag; BringToFront puts the pen above its siblings and
            // Capture keeps mouse moves arriving after the cursor leaves the control.
            if (e.Button == System.Windows.Forms.MouseButtons.Left && AllowMovement)
            {
                this.BringToFront();
                this.Capture = true;
                offsetY = e.Y;
            }
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            // Capture is true only between a left press and its release, so plain hovering moves
            // nothing.
            if (this.Capture && AllowMovement)
            {
                // Get mouse-client area
                Rectangle cRect = this.Parent.ClientRectangle;

                // Calculate new Y coordinate
                int mousePosY = this.Location.Y + e.Y - offsetY;

                // Check if new Y is valid
                if (mousePosY < 0) mousePosY = 0;
                // Clamps Y to the range from 0 to the parent height minus the pen height; for
                // example, a parent of 400 and a pen of 20 allow 0 to 380. X is always reset to 0.
                if (mousePosY > (cRect.Height - this.Height)) mousePosY = cRect.Height - this.Height;

                // Move our Button
                this.Location = new Point(0, mousePosY);
                // Invalidates the parent so that it repaints while the drag goes on.
                this.Parent.Invalidate();
            }
        }

        private void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && AllowMovement)
            {
                this.Capture = false;
                // Delta is cleared before Moved, so Moved handlers read 0 rather than the last
                // value step.
                this.Delta = 0;
                // Send event to interested parties
                if (Moved != null)
                    Moved(this, EventArgs.Empty);
            }
        }

        private void OnMovingButtonResize(object sender, EventArgs e)
        {
            // Centers the indicator vertically at x 0: a height of 40 with an indicator of 10
            // gives y 15. Move and Resize both run this.
            int y = (this.Height / 2) - (Indicator.Height / 2);
            Indicator.Location = new Point(0, y);
        }
        private void OnMovingButtonMove(object sender, EventArgs e)
        {
            int y = (this.Height / 2) - (Indicator.Height / 2);
            Indicator.Location = new Point(0, y);
        }
        private void OnValueFieldKeyUp(object sender, KeyEventArgs e)
        {
            // 13 is the key code of Return.
            if (e.KeyValue == 13)
            {
                // User pressed the Return Key, process the entry.
                string enteredText = ValueLabel.Text.Trim();
                // Validate the gain value
                try
                {
                    double OldValue = _value;
                    _value = Convert.ToDouble(enteredText);
                    ValueLabel.Text = _value.ToString("F2");
                    Delta = _value - OldValue;
                    if (ValueChanged != null)
                        ValueChanged(this, EventArgs.Empty);
                }
                catch (Exception)
                {
                    MessageBox.Show("Invalid entry.",
                        "Gain Value Changed");
                    // Puts back the text of the unchanged value.
                    ValueLabel.Text = _value.ToString("F2");
                }

                e.Handled = true;
                // Moving focus off the text box fires its Leave, which restores the back color.
                btnIncrease.Focus();
            }
        }
        void OnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                // Suppressing the key press keeps Return from reaching the text box as a
                // character; KeyUp still fires and does the parsing.
                e.SuppressKeyPress = true;
            }
        }

        private void OnMouseClick(object sender, MouseEventArgs e)
        {
            // Right and left clicks on the indicator each raise their own event.
            if (e.Button == MouseButtons.Right)
            {
                if (IndicatorRightClicked != null)
                    IndicatorRightClicked(this, EventArgs.Empty);
            }
            if (e.Button == MouseButtons.Left)
            {
                if (IndicatorLeftClicked != null)
                    IndicatorLeftClicked(this, EventArgs.Empty);
            }
        }
        #endregion

        #region Focus Events
        void OnEnter(object sender, EventArgs e)
        {
            // Saved before highlighting, so Leave restores whatever color was set before.
            OldBackColor = ValueLabel.BackColor;
            // Change the background color for the value display field
            ValueLabel.BackColor = Color.Yellow;
            if (GotFocus != null)
                GotFocus(this, EventArgs.Empty);
        }

        void OnLeave(object sender, EventArgs e)
        {
            // Change the background color for the value display field
            ValueLabel.BackColor = OldBackColor;
            if (LostFocus != null)
                LostFocus(this, EventArgs.Empty);
        }
        #endregion

        #region Labels to move
        private void OnLblMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && AllowMovement)
            {
                this.BringToFront();
                this.Capture = true;
                offsetY = e.Y;
            }
        }
        private void OnLblMouseMove(object sender, MouseEventArgs e)
        {
            if (this.Capture && AllowMovement)
            {
                // Get mouse-client area
                Rectangle cRect = this.Parent.ClientRectangle;

                // Calculate new Y coordinate
                int mousePosY = this.Location.Y + e.Y - offsetY;

                // Check if new Y is valid
                if (mousePosY < 0) mousePosY = 0;
                if (mousePosY > (cRect.Height - this.Height)) mousePosY = cRect.Height - this.Height;

                // Move our Button
                this.Location = new Point(0, mousePosY);
            }

        }
        private void OnLblMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left && AllowMovement)
            {
                this.Capture = false;
                // The same release handling as OnMouseUp.
                this.Delta = 0;
                // Send event to interested parties
                if (Moved != null)
                    Moved(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
