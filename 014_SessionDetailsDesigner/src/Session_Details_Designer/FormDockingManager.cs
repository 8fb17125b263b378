using System.Drawing;
using System.Windows.Forms;

namespace Session_Details_Designer
{
    /// <summary>
    /// Docks a form to the left edge of its screen's working area, full height, so an editor can
    /// take the rest of the screen; undocking puts the form back where it was.
    /// </summary>
    public class FormDockingManager
    {
        readonly Form _form;
        Rectangle _undockedBounds;

        public FormDockingManager(Form form)
        {
            _form = form;
        }

        public bool IsFormDocked { get; private set; }

        public void SetDockingState(bool bDock)
        {
            if (bDock == IsFormDocked) return;
            if (bDock)
            {
                _undockedBounds = _form.Bounds;
                Rectangle wa = Screen.FromControl(_form).WorkingArea;
                _form.WindowState = FormWindowState.Normal;
                _form.Bounds = new Rectangle(wa.Left, wa.Top, _form.Width, wa.Height);
            }
            else
            {
                _form.TopMost = false;
                _form.Bounds = _undockedBounds;
            }
            IsFormDocked = bDock;
        }
    }
}
