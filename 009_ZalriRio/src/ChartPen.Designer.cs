namespace ZalriRio
{
    partial class ChartPen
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPen));
            this.IncreaseDecreaseTimer = new System.Windows.Forms.Timer(this.components);
            this.NameLabel = new System.Windows.Forms.Label();
            this.ValueLabel = new System.Windows.Forms.TextBox();
            this.btnDecrease = new System.Windows.Forms.Button();
            this.btnIncrease = new System.Windows.Forms.Button();
            this.Indicator = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // IncreaseDecreaseTimer
            // 
            this.IncreaseDecreaseTimer.Interval = 65;
            this.IncreaseDecreaseTimer.Tick += new System.EventHandler(this.OnIncreaseDecreaseTimerFired);
            // 
            // NameLabel
            // 
            resources.ApplyResources(this.NameLabel, "NameLabel");
            this.NameLabel.BackColor = System.Drawing.Color.Transparent;
            this.NameLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.NameLabel.ForeColor = System.Drawing.Color.Red;
            this.NameLabel.Name = "NameLabel";
            this.NameLabel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnLblMouseDown);
            this.NameLabel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnLblMouseMove);
            this.NameLabel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnLblMouseUp);
            // 
            // ValueLabel
            // 
            this.ValueLabel.AcceptsReturn = true;
            resources.ApplyResources(this.ValueLabel, "ValueLabel");
            this.ValueLabel.BackColor = System.Drawing.SystemColors.ControlLight;
            this.ValueLabel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Enter += new System.EventHandler(this.OnEnter);
            this.ValueLabel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.ValueLabel.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnValueFieldKeyUp);
            this.ValueLabel.Leave += new System.EventHandler(this.OnLeave);
            // 
            // btnDecrease
            // 
            resources.ApplyResources(this.btnDecrease, "btnDecrease");
            this.btnDecrease.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnDecrease.Image = global::ZalriRio.Properties.Resources.DnArrow;
            this.btnDecrease.Name = "btnDecrease";
            this.btnDecrease.UseVisualStyleBackColor = true;
            this.btnDecrease.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnDecreaseButtonMouseDown);
            this.btnDecrease.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnDecreaseButtonMouseUp);
            // 
            // btnIncrease
            // 
            resources.ApplyResources(this.btnIncrease, "btnIncrease");
            this.btnIncrease.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnIncrease.Image = global::ZalriRio.Properties.Resources.UpArrow;
            this.btnIncrease.Name = "btnIncrease";
            this.btnIncrease.UseVisualStyleBackColor = true;
            this.btnIncrease.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnIncreaseButtonMouseDown);
            this.btnIncrease.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnIncreaseButtonMouseUp);
            // 
            // Indicator
            // 
            this.Indicator.BackColor = System.Drawing.Color.Red;
            this.Indicator.BackgroundImage = global::ZalriRio.Properties.Resources.PenMask1;
            this.Indicator.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.Indicator, "Indicator");
            this.Indicator.Name = "Indicator";
            this.Indicator.MouseClick += new System.Windows.Forms.MouseEventHandler(this.OnMouseClick);
            // 
            // ChartPen
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::ZalriRio.Properties.Resources.PenBackground;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.ValueLabel);
            this.Controls.Add(this.NameLabel);
            this.Controls.Add(this.btnDecrease);
            this.Controls.Add(this.btnIncrease);
            this.Controls.Add(this.Indicator);
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.Name = "ChartPen";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.OnMouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.OnMouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
            this.Move += new System.EventHandler(this.OnMovingButtonMove);
            this.Resize += new System.EventHandler(this.OnMovingButtonResize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Panel Indicator;
        private System.Windows.Forms.Button btnIncrease;
        private System.Windows.Forms.Button btnDecrease;
        private System.Windows.Forms.Timer IncreaseDecreaseTimer;
        private System.Windows.Forms.Label NameLabel;
        private System.Windows.Forms.TextBox ValueLabel;
    }
}
