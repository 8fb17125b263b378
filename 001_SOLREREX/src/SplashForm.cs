using System.Windows.Forms;

namespace SOLREREX
{
    /// <summary>
    /// The splash screen MyApp shows while the main window is made: the splash picture, borderless, centred.
    /// </summary>
    public class SplashForm : Form
    {
        public SplashForm()
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ShowInTaskbar = false;
            this.BackgroundImage = SOLREREX.Properties.Resources.splash;
            this.ClientSize = this.BackgroundImage.Size;
        }
    }
}
