/*
 * Produces a blinking recording-status icon from a copy of a base icon. Each GetIcon call draws
 * the LED resource in the top-right corner during the first half of every second. It also writes
 * the time elapsed since construction or the last Reset in yellow near the bottom. The native
 * handle of each generated icon is kept so the previous one is destroyed on the next call, and the
 * last one in the finalizer.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;

namespace MultivideoWindow
{
    public class RecordingIcon
    {
        private DateTime startTime;
        private Bitmap bkImage;
        private System.Drawing.Bitmap ledDark = MultivideoWindow.Properties.Resources.led1;
        private System.Drawing.Icon newIcon;

        public RecordingIcon(System.Drawing.Icon ico)
        {
            bkImage = ico.ToBitmap();
            ledDark.MakeTransparent();
            Reset();
        }
        ~RecordingIcon()
        {
            if (newIcon != null)
            {
                DestroyIcon(newIcon.Handle);
            }
        }
        public void Reset()
        {
            startTime = System.DateTime.Now;
        }
        public string ElapsedTimeString()
        {
            var e = System.DateTime.Now.Subtract(startTime);
            // TimeSpan.Hours is the hours part within a day, so 25 h 3 min 4 s shows as 01:03:04.
            return e.Hours.ToString("D2") + ":" + e.Minutes.ToString("D2") + ":" + e.Seconds.ToString("D2");
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        static extern bool DestroyIcon(IntPtr handle);

        public System.Drawing.Icon GetIcon()
        {
            System.Drawing.Bitmap icoBackground = new System.Drawing.Bitmap(bkImage);

            var g = System.Drawing.Graphics.FromImage(icoBackground);
            if (System.DateTime.Now.Millisecond < 500)
            {
                g.DrawImage(ledDark, new Rectangle(icoBackground.Width - ledDark.Width, 0, ledDark.Width, ledDark.Height));
            }

            // write the time on the icon
            string recordingTime = ElapsedTimeString();
            Font font = new Font("Arial", 6, FontStyle.Bold);
            SizeF stringSize = g.MeasureString(recordingTime, font);
            PointF stringLocation = new PointF((icoBackground.Width / 2) - (stringSize.Width / 2), icoBackground.Height - stringSize.Height - 5);
            g.DrawString(recordingTime, font, Brushes.Yellow, stringLocation);

            g.Dispose();

            IntPtr ptr = icoBackground.GetHicon();
            // Icon.FromHandle does not take ownership of the handle, so the previous icon must be
            // destroyed explicitly before it is replaced.
            if (newIcon != null)
            {
                DestroyIcon(newIcon.Handle);
            }
            newIcon = System.Drawing.Icon.FromHandle(ptr);
            return newIcon;
        }
     }
}
