/*
 * Shows elapsed seconds as a rising bar plus a readout. A one-second WinForms timer increments
 * CurrentTime and repaints, and the background paint fills a bar above the readout box in
 * proportion to CurrentTime over TimeLimit. Once the limit is reached, Expired is set and each
 * tick flips BlinkGreen, so the bar alternates red and green.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalriRio
{
    public partial class QuestionTimer : UserControl
    {
        bool BlinkGreen=false;
        bool RateControl;
        public int CurrentTime { get; set; }
        public int TimeLimit = 20;
        public bool Expired { get; set; }

        public QuestionTimer()
        {
            InitializeComponent();

            DoubleBuffered = true;
            Invalidate();
        }   // end of Constructor

        public void Reset()
        {
            Expired = false;
            CurrentTime = 0;
            tbReadout.Text = CurrentTime.ToString();
            tbReadout.ForeColor = Color.White;

            BlinkGreen = false;

            SecondTimer.Enabled = false;
            Invalidate();
        }   // end of Reset

        public void Start()
        {
            BlinkGreen = false;
            Expired = false;
            CurrentTime = 0;
            SecondTimer.Enabled = true;
            SecondTimer.Start();
            Invalidate();
        }   // end of Start

        public void Stop()
        {
            SecondTimer.Enabled = false;
            SecondTimer.Stop();
            Invalidate();
        }   // end of Stop

        public bool Running
        {
            get
            {
                return SecondTimer.Enabled;
            }
        }   // end of Running


        private void OnSecondTimer(object sender, EventArgs e)
        {
            // The check runs before the increment: with TimeLimit 20, the tick that finds 20 sets
            // Expired and flips the color, then shows 21.
            if (CurrentTime >= TimeLimit)
            {
                Expired = true;
                BlinkGreen = !BlinkGreen;
                Invalidate();
            }

            tbReadout.Text = (++CurrentTime).ToString();

            Invalidate();
        }   // end of OnSecondTimer

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            base.OnPaintBackground(e);

            int h = tbReadout.Top;      // This is cute!
            // Clamping keeps the bar height g at most h once the count passes the limit.
            int DisplayTime = CurrentTime; 
            if (DisplayTime > TimeLimit)
                DisplayTime = TimeLimit;
            // Multiplying before dividing keeps integer precision: with h 100, CurrentTime 5 and
            // TimeLimit 20, g is 500 / 20 = 25.
            int g = DisplayTime * h / TimeLimit;


            if (BlinkGreen == false)
            {
                // The top edge is at h - g + 2, so the bar grows upward from the readout as g
                // rises.
                e.Graphics.FillRectangle(Brushes.Red, 2, h - g + 2, this.Width - 4, h - 4);
                tbReadout.ForeColor = Color.White;
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.Green, 2, h - g + 2, this.Width - 4, h - 4);
                tbReadout.ForeColor = Color.Green;
            }
        }   // end of OnPaintBackground

        private void btnStart_Click(object sender, EventArgs e)
        {   // First we have to make sure the timer is off, then the reset puts us back at zero
            // Stop and Reset leave the timer off until Start is called; the readout then shows the
            // limit in green instead of Reset's white zero.
            Stop();
            Reset();
            CurrentTime = 0;
            tbReadout.Text = TimeLimit.ToString();
            tbReadout.ForeColor = Color.Green;
            BlinkGreen = true;
        }

    }   // end of QuestionTimer
}   // end of Namespace
