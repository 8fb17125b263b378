using System;
using System.Windows.Forms;

namespace ZalriRio
{
    /// <summary>
    /// The small window in which a chart note is typed. Save and Delete raise SaveText and DeleteText
    /// and hide the window; the caller keeps where the note goes in TimeReference and YReference.
    /// </summary>
    public class NoteEditor : Form
    {
        public event EventHandler SaveText;
        public event EventHandler DeleteText;
        public double TimeReference;
        public double YReference;

        private readonly TextBox textBox = new TextBox { Multiline = true, Dock = DockStyle.Fill, ScrollBars = ScrollBars.Vertical };
        private readonly Button saveButton = new Button { Text = "Save", Dock = DockStyle.Right };
        private readonly Button deleteButton = new Button { Text = "Delete", Dock = DockStyle.Left };

        public NoteEditor()
        {
            Text = "Note";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            TopMost = true;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new System.Drawing.Size(320, 140);
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.Add(saveButton);
            buttons.Controls.Add(deleteButton);
            Controls.Add(textBox);
            Controls.Add(buttons);
            saveButton.Click += (s, e) => { Hide(); SaveText?.Invoke(this, EventArgs.Empty); };
            deleteButton.Click += (s, e) => { Hide(); DeleteText?.Invoke(this, EventArgs.Empty); };
            textBox.GotFocus += (s, e) => OnGotFocus(e);
            textBox.LostFocus += (s, e) => OnLostFocus(e);
            // Closing the window only hides it, so the chart keeps its one editor.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
        }

        /// <summary>The note text.</summary>
        public override string Text
        {
            get { return textBox == null ? base.Text : textBox.Text; }
            set { if (textBox == null) base.Text = value; else textBox.Text = value; }
        }

        public void ShowHideDelete(bool bShow)
        {
            deleteButton.Visible = bShow;
        }
    }
}
