/*
 * Renames a TabControl tab in place with a temporary TextBox over its header; one closure ends the
 * edit, applying or dropping the text, then removing and disposing the box.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Session_Details_Designer
{
    /// <summary>
    /// Edits a tab's title in place: a text box over the tab; Enter or leaving it keeps the text,
    /// Escape drops it.
    /// </summary>
    public class TabNameEditor
    {
        public void ActivateEditor(TabControl tc, int nIndex)
        {
            TabPage page = tc.TabPages[nIndex];
            Rectangle r = tc.GetTabRect(nIndex);
            // GetTabRect is relative to the TabControl, so the control's Left and Top are added to
            // place the box in the parent.
            TextBox tb = new TextBox { Text = page.Text, Bounds = new Rectangle(tc.Left + r.Left, tc.Top + r.Top, System.Math.Max(r.Width, 120), r.Height) };
            // Only the first ending counts, so a Leave after Escape cannot keep the text; blank
            // text keeps the old title.
            bool done = false;
            System.Action<bool> finish = keep =>
            {
                if (done) return;
                done = true;
                if (keep && tb.Text.Trim().Length > 0) page.Text = tb.Text;
                tc.Parent.Controls.Remove(tb);
                tb.Dispose();
            };
            tb.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape)
                {
                    e.SuppressKeyPress = true;
                    finish(e.KeyCode == Keys.Enter);
                }
            };
            tb.Leave += (s, e) => finish(true);
            tc.Parent.Controls.Add(tb);
            tb.BringToFront();
            tb.Focus();
            tb.SelectAll();
        }
    }
}
