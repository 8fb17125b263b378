namespace ZalriRio
{
    partial class Meter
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Meter));
            this.tbReadout = new System.Windows.Forms.TextBox();
            this.tbCaption = new System.Windows.Forms.TextBox();
            this.btnStamp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // tbReadout
            // 
            this.tbReadout.BackColor = System.Drawing.Color.Black;
            resources.ApplyResources(this.tbReadout, "tbReadout");
            this.tbReadout.ForeColor = System.Drawing.Color.Lime;
            this.tbReadout.Name = "tbReadout";
            this.tbReadout.ReadOnly = true;
            // 
            // tbCaption
            // 
            this.tbCaption.BackColor = System.Drawing.SystemColors.Control;
            this.tbCaption.BorderStyle = System.Windows.Forms.BorderStyle.None;
            resources.ApplyResources(this.tbCaption, "tbCaption");
            this.tbCaption.ForeColor = System.Drawing.Color.Black;
            this.tbCaption.Name = "tbCaption";
            this.tbCaption.ReadOnly = true;
            // 
            // btnStamp
            // 
            resources.ApplyResources(this.btnStamp, "btnStamp");
            this.btnStamp.Name = "btnStamp";
            this.btnStamp.UseVisualStyleBackColor = true;
            this.btnStamp.Click += new System.EventHandler(this.btnStamp_Click);
            // 
            // Meter
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.btnStamp);
            this.Controls.Add(this.tbCaption);
            this.Controls.Add(this.tbReadout);
            this.Name = "Meter";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.TextBox tbReadout;
        private System.Windows.Forms.TextBox tbCaption;
        private System.Windows.Forms.Button btnStamp;
    }
}
