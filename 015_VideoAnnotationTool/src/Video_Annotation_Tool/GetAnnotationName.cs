/*
 * A fixed dialog with one name box and OK and Cancel buttons; AnnotationName reads or presets the
 * box, and the rename variant differs only in its title.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Video_Annotation_Tool
{
    /// <summary>
    /// Asks for the name of a new annotation.
    /// </summary>
    public class GetAnnotationName : Form
    {
        TextBox tbName = new TextBox();

        /// <summary>
        /// Setting it before showing the dialog prefills the box, so a rename can start from the
        /// present name.
        /// </summary>
        public string AnnotationName
        {
            get { return tbName.Text; }
            set { tbName.Text = value; }
        }

        public GetAnnotationName()
        {
            Text = "Annotation Name";
            ClientSize = new Size(300, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            // The box spans x 55 to 290 of the 300-pixel client width; both buttons also end at
            // 290, leaving a 10-pixel right margin.
            tbName.SetBounds(55, 10, 235, 20);
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.SetBounds(134, 38, 75, 23);
            cancel.SetBounds(215, 38, 75, 23);
            Controls.AddRange(new Control[] { new Label { Text = "Name:", Location = new Point(8, 13), AutoSize = true }, tbName, ok, cancel });
            // Enter presses OK and Escape presses Cancel; each button's DialogResult closes a
            // modal dialog with that result.
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }

    /// <summary>
    /// Asks for the new name of an annotation, starting from its present one.
    /// </summary>
    public class GetAnnotationRename : GetAnnotationName
    {
        public GetAnnotationRename()
        {
            Text = "Rename Annotation";
        }
    }
}
