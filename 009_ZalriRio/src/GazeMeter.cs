/*
 * A WinForms control that draws a red crosshair and, when enabled, a light blue circle at a gaze
 * position given as fractions of its width and height. It renders into an off-screen bitmap the
 * size of the control. Setting GazeX, GazeY or GazeV stores the value, redraws the bitmap and
 * invalidates the control. OnPaintBackground then copies the bitmap to the screen, and OnPaint
 * draws nothing. A resize builds a new bitmap, a click raises ButtonPressed, and GetQuadrant names
 * the quarter that holds the gaze point.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalriRio
{
    //=================================================================================================================
    public class GazeMeter: UserControl
    {
        //-------------------------------------------------------------------------------------------------------------
        private double _GazeX = 0.5;
        /// <summary>
        /// Gaze coordinates are fractions from 0.0 to 1.0 of width and height, with Y growing
        /// downward; both start at 0.5, the crosshair centre.
        /// </summary>
        private double _GazeY = 0.5;
        /// <summary>
        /// Chooses whether DrawBuffer paints the gaze circle; the crosshair is drawn either way.
        /// </summary>
        private bool   _GazeV = true;

        //-------------------------------------------------------------------------------------------------------------
        private Bitmap bmpMeter;

        //-------------------------------------------------------------------------------------------------------------
        private System.ComponentModel.IContainer components;

        //-------------------------------------------------------------------------------------------------------------
        public event EventHandler ButtonPressed;

        //-------------------------------------------------------------------------------------------------------------
        public double GazeX
        { 
            get
            {
                return _GazeX;
            }
            set
            {
                _GazeX = value;
                // Clamps out-of-range input instead of rejecting it, so 1.3 is stored as 1.0 and
                // -0.2 as 0.0.
                if(_GazeX < 0.0)
                {
                    _GazeX = 0.0;
                }
                if(_GazeX > 1.0)
                {
                    _GazeX = 1.0;
                }

                // Redraws the off-screen image first, so the repaint that Invalidate requests
                // copies the new position.
                DrawBuffer();
                Invalidate();
            }
        }

        //-------------------------------------------------------------------------------------------------------------
        public double GazeY
        { 
            get
            {
                return _GazeY;
            }
            set
            {
                _GazeY = value;
                if(_GazeY < 0.0)
                {
                    _GazeY = 0.0;
                }
                if(_GazeY > 1.0)
                {
                    _GazeY = 1.0;
                }

                DrawBuffer();
                Invalidate();
            }
        }

        //-------------------------------------------------------------------------------------------------------------
        public string GetQuadrant()
        {
            // Every branch below overwrites this value. The tests use strict less-than, so exactly
            // 0.5 counts as right or bottom: (0.5, 0.2) gives "Top Right". Smaller Y is top,
            // matching DrawBuffer.
            string q = "";

		    // Determine Quadrant.
		    if(this.GazeX < 0.5)
		    {
			    // Left Half.
			    if(this.GazeY < 0.5)
			    {
				    q = "Top Left";
			    }
			    else
			    {
				    q = "Bot Left";
			    }
		    }
		    else
		    {
			    // Right Half.
			    if(this.GazeY < 0.5)
			    {
				    q = "Top Right";
			    }
			    else
			    {
				    q = "Bot Right";
			    }
		    }

            return q;
        }

        //-------------------------------------------------------------------------------------------------------------
        public bool GazeV
        {
            get
            {
                return _GazeV;
            }
            set
            {
               // Not range-checked, since it only toggles the circle; the bitmap is still redrawn
               // so the change shows at once.
               _GazeV = value;
               DrawBuffer();
               Invalidate();
            }
        }

        //-------------------------------------------------------------------------------------------------------------
        public GazeMeter()
        {
            // InitializeComponent sets Size before it hooks Resize, so that first size never
            // reaches OnResize and the bitmap must be built here.
            InitializeComponent();

            UpdateBuffer();
            DrawBuffer();
            this.Invalidate();
        }

        //-------------------------------------------------------------------------------------------------------------
        /// <param name = "e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
        }

        //-------------------------------------------------------------------------------------------------------------
        /// <param name = "e"></param>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The bitmap is made at the control's size, so an unscaled copy at the origin fills
            // the client area. This is the only drawing, because OnPaint is left empty.
            e.Graphics.DrawImageUnscaled(bmpMeter, new Point(0,0));
        }

        //=============================================================================================================
        private void DrawBuffer()
        {
            // Dummy Check.
            if(bmpMeter == null)
            {
                // Values set while no bitmap exists are only stored; they show up once
                // UpdateBuffer creates one.
                return;
            }

            // Create Graphics Object.
            Graphics g = Graphics.FromImage(bmpMeter);

            // Clear Background.
            g.Clear(Color.Black);

            // Draw Crosshair.
            g.DrawLine(Pens.Red, 0.0f, bmpMeter.Height / 2.0f, bmpMeter.Width - 1.0f, bmpMeter.Height / 2.0f);
            g.DrawLine(Pens.Red, bmpMeter.Width / 2.0f, 0.0f, bmpMeter.Width / 2.0f, bmpMeter.Height - 1.0f);

            // 2021-08-24: Gaze.
            if(GazeV)
            {
                // 2021-08-24: Gaze Point.
                int gx = (int)(bmpMeter.Width * GazeX);
                int gy = (int)(bmpMeter.Height * GazeY);
                // The circle's diameter follows the width alone, so it stays round on a non-square
                // control. At 128x95 with gaze (0.5, 0.5): gx = 64, gy = (int)47.5 = 47, sz =
                // (int)19.2 = 19.
                int sz = (int)(bmpMeter.Width * 0.15);
                // Offsets by half the diameter to centre the circle on the gaze point; in the
                // example the rectangle starts at (55, 38). At 0.0 or 1.0 half the circle falls
                // outside the bitmap.
                Rectangle r = new Rectangle(new Point(gx - (sz / 2), gy - (sz / 2)), new Size(sz, sz));
                g.FillEllipse(Brushes.LightBlue, r);
            }

            // Frees only the drawing surface; bmpMeter is kept for later redraws and painting.
            g.Dispose();
        }

        //-------------------------------------------------------------------------------------------------------------
        private void UpdateBuffer()
        {
            // A bitmap cannot have a zero size; keep the previous one while collapsed.
            if(this.Width <= 0 || this.Height <= 0)
            {
                return;
            }

            // Create Bitmap of same size as Control.
            bmpMeter = new Bitmap(this.Width, this.Height);

            // We're done.
            DrawBuffer();
            this.Invalidate();
        }

        //=============================================================================================================
        /// <param name = "sender"></param>
        /// <param name = "e"></param>
        private void OnResize(object sender, System.EventArgs e)
        {
            // Each resize replaces the bitmap, because it must match the new width and height for
            // the unscaled copy in OnPaintBackground.
            UpdateBuffer();
        }

        //=============================================================================================================
        /// <param name = "sender"></param>
        /// <param name = "e"></param>
        private void OnGazemeterClick(object sender, System.EventArgs e)
        {
            // Reads the delegate once into a local, so a handler removed between the null test and
            // the call cannot cause a null invocation.
            EventHandler handler = this.ButtonPressed;
            if(handler != null)
            {
                EventArgs ep = new EventArgs();
                handler(this, ep);
            }
        }

        //=============================================================================================================
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not during
            // finalization.
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        //-------------------------------------------------------------------------------------------------------------
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "GazeMeter";
            this.Size = new Size(128, 95);
            this.Click += new EventHandler(this.OnGazemeterClick);
            this.Resize += new EventHandler(this.OnResize);
            this.ResumeLayout(false);
        }
    }
}
