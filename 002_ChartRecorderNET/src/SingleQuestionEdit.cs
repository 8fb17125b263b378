/*
 * A reusable dialog for one question's text. The owner sets QuestionText, which also records
 * OriginalText, then shows the window and listens for ModifiedText. OK and Cancel only hide the
 * window, and a user close is turned into a hide, so the same instance and its handlers last
 * between edits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    /// <summary>
    /// Edits the text of the selected question. OK raises ModifiedText when the text changed;
    /// OriginalText keeps the text the window opened with.
    /// </summary>
    public class SingleQuestionEdit : Form
    {
        public event EventHandler ModifiedText;
        public string OriginalText = "";
        private TextBox tbQuestion = new TextBox();

        public SingleQuestionEdit()
        {
            Text = "Edit Question";
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(500, 130);
            tbQuestion.Multiline = true;
            tbQuestion.SetBounds(10, 10, 480, 75);
            Button btnOK = new Button { Text = "OK", Location = new Point(330, 95), Size = new Size(75, 25) };
            Button btnCancel = new Button { Text = "Cancel", Location = new Point(415, 95), Size = new Size(75, 25) };
            Controls.AddRange(new Control[] { tbQuestion, btnOK, btnCancel });
            btnOK.Click += delegate
            {
                // The window is hidden before the event fires, so a handler that reads
                // QuestionText sees the final text with the window already gone.
                Visible = false;
                // Leading and trailing spaces don't count as a change: "Is this true? " compared
                // with "Is this true?" raises nothing.
                if (QuestionText.Trim() != OriginalText.Trim())
                {
                    ModifiedText?.Invoke(this, EventArgs.Empty);
                }
            };
            // Cancel leaves the typed text in the box until the next QuestionText assignment
            // replaces it.
            btnCancel.Click += delegate { Visible = false; };
        }

        public string QuestionText
        {
            get { return tbQuestion.Text; }
            set { tbQuestion.Text = value; OriginalText = value; }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Kept for the next edit: closing only hides it.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Visible = false;
            }
            base.OnFormClosing(e);
        }
    }
}
