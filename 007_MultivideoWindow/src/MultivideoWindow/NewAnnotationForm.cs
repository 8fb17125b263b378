/*
 * Builds a fixed-size annotation dialog in code, with a one-line name box and a multiline text
 * box. When it is shown with ShowDialog, OK or Cancel sets DialogResult and closes it, and the
 * caller then reads AnnotationName and AnnotationText.
 */
using System.Drawing;
using System.Windows.Forms;

namespace MultivideoWindow
{
   /// <summary>
   /// Asks for the name and text of an annotation added during a video recording.
   /// </summary>
   public class NewAnnotationForm : Form
   {
      TextBox tbName = new TextBox();
      TextBox tbText = new TextBox();

      public string AnnotationName { get { return tbName.Text; } }
      public string AnnotationText { get { return tbText.Text; } }

      public NewAnnotationForm()
      {
         Text = "Annotation";
         ClientSize = new Size(360, 180);
         FormBorderStyle = FormBorderStyle.FixedDialog;
         StartPosition = FormStartPosition.CenterParent;
         MaximizeBox = MinimizeBox = false;
         // TopMost keeps the dialog above other windows, such as the video window.
         TopMost = true;
         tbName.SetBounds(60, 12, 288, 20);
         tbText.SetBounds(60, 40, 288, 96);
         tbText.Multiline = true;
         Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
         Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
         // The buttons end at 273 + 75 = 348, the same right edge as the text boxes (60 + 288),
         // which leaves a 12-pixel margin in the 360-wide client area.
         ok.SetBounds(192, 146, 75, 23);
         cancel.SetBounds(273, 146, 75, 23);
         // Each label sits 3 pixels lower than its box (15 against 12, 43 against 40), so its text
         // lines up with the box's text.
         Controls.AddRange(new Control[] { new Label { Text = "Name:", Location = new Point(8, 15), AutoSize = true }, tbName,
            new Label { Text = "Text:", Location = new Point(8, 43), AutoSize = true }, tbText, ok, cancel });
         // AcceptsReturn is left false on the multiline box, so pressing Enter there clicks OK
         // instead of adding a new line.
         AcceptButton = ok;
         CancelButton = cancel;
      }
   }
}
