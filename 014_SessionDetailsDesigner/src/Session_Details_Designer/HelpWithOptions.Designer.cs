namespace Session_Details_Designer
{
    partial class HelpWithOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpWithOptions));
            this.rtbHelpText = new System.Windows.Forms.RichTextBox();
            this.SuspendLayout();
            // 
            // rtbHelpText
            // 
            resources.ApplyResources(this.rtbHelpText, "rtbHelpText");
            this.rtbHelpText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbHelpText.Name = "rtbHelpText";
            this.rtbHelpText.ReadOnly = true;
            // 
            // HelpWithOptions
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rtbHelpText);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpWithOptions";
            this.ShowIcon = false;
            this.TopMost = true;
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.RichTextBox rtbHelpText;
    }
}
