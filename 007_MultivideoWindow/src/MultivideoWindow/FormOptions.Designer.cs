namespace MultivideoWindow
{
    partial class FormOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormOptions));
            this.label1 = new System.Windows.Forms.Label();
            this.cbTargetFPS = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbChannel2Enabled = new System.Windows.Forms.CheckBox();
            this.cbChannel3Enabled = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.label6 = new System.Windows.Forms.RichTextBox();
            this.cbTargetVideoSize = new System.Windows.Forms.ComboBox();
            this.cbVideoChannel1 = new System.Windows.Forms.ComboBox();
            this.cbVideoChannel2 = new System.Windows.Forms.ComboBox();
            this.cbVideoChannel3 = new System.Windows.Forms.ComboBox();
            this.cbAudioChannel3 = new System.Windows.Forms.ComboBox();
            this.cbAudioChannel2 = new System.Windows.Forms.ComboBox();
            this.cbAudioChannel1 = new System.Windows.Forms.ComboBox();
            this.btnDefaults = new System.Windows.Forms.Button();
            this.btnUndo = new System.Windows.Forms.Button();
            this.cbAudioNormalMode = new System.Windows.Forms.ComboBox();
            this.tbCaptionVideoChannel1 = new System.Windows.Forms.TextBox();
            this.tbCaptionVideoChannel2 = new System.Windows.Forms.TextBox();
            this.tbCaptionVideoChannel3 = new System.Windows.Forms.TextBox();
            this.tbCaptionNormalMode = new System.Windows.Forms.TextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.cbTimeStampEnabled = new System.Windows.Forms.CheckBox();
            this.cbAnnotationsEnabled = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.cbChannel3FlipImage = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cbChannel2FlipImage = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.cbChannel1FlipImage = new System.Windows.Forms.CheckBox();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.cbVideoPreviewOnly = new System.Windows.Forms.CheckBox();
            this.label17 = new System.Windows.Forms.RichTextBox();
            this.cbVideoQuality = new System.Windows.Forms.ComboBox();
            this.label16 = new System.Windows.Forms.RichTextBox();
            this.label14 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.rbSnapshotVideo1 = new System.Windows.Forms.RadioButton();
            this.rbSnapshotVideo2 = new System.Windows.Forms.RadioButton();
            this.rbSnapshotVideo3 = new System.Windows.Forms.RadioButton();
            this.rbSnapshotCombined = new System.Windows.Forms.RadioButton();
            this.tabPage4.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // cbTargetFPS
            // 
            this.cbTargetFPS.FormattingEnabled = true;
            this.cbTargetFPS.Items.AddRange(new object[] {
            resources.GetString("cbTargetFPS.Items"),
            resources.GetString("cbTargetFPS.Items1"),
            resources.GetString("cbTargetFPS.Items2"),
            resources.GetString("cbTargetFPS.Items3"),
            resources.GetString("cbTargetFPS.Items4"),
            resources.GetString("cbTargetFPS.Items5"),
            resources.GetString("cbTargetFPS.Items6"),
            resources.GetString("cbTargetFPS.Items7")});
            resources.ApplyResources(this.cbTargetFPS, "cbTargetFPS");
            this.cbTargetFPS.Name = "cbTargetFPS";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // cbChannel2Enabled
            // 
            resources.ApplyResources(this.cbChannel2Enabled, "cbChannel2Enabled");
            this.cbChannel2Enabled.Checked = true;
            this.cbChannel2Enabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbChannel2Enabled.Name = "cbChannel2Enabled";
            this.cbChannel2Enabled.UseVisualStyleBackColor = true;
            // 
            // cbChannel3Enabled
            // 
            resources.ApplyResources(this.cbChannel3Enabled, "cbChannel3Enabled");
            this.cbChannel3Enabled.Checked = true;
            this.cbChannel3Enabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbChannel3Enabled.Name = "cbChannel3Enabled";
            this.cbChannel3Enabled.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.BackColor = System.Drawing.Color.White;
            this.label6.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label6.Name = "label6";
            this.label6.ReadOnly = true;
            // 
            // cbTargetVideoSize
            // 
            this.cbTargetVideoSize.FormattingEnabled = true;
            this.cbTargetVideoSize.Items.AddRange(new object[] {
            resources.GetString("cbTargetVideoSize.Items"),
            resources.GetString("cbTargetVideoSize.Items1")});
            resources.ApplyResources(this.cbTargetVideoSize, "cbTargetVideoSize");
            this.cbTargetVideoSize.Name = "cbTargetVideoSize";
            // 
            // cbVideoChannel1
            // 
            this.cbVideoChannel1.FormattingEnabled = true;
            this.cbVideoChannel1.Items.AddRange(new object[] {
            resources.GetString("cbVideoChannel1.Items"),
            resources.GetString("cbVideoChannel1.Items1"),
            resources.GetString("cbVideoChannel1.Items2"),
            resources.GetString("cbVideoChannel1.Items3"),
            resources.GetString("cbVideoChannel1.Items4")});
            resources.ApplyResources(this.cbVideoChannel1, "cbVideoChannel1");
            this.cbVideoChannel1.Name = "cbVideoChannel1";
            // 
            // cbVideoChannel2
            // 
            this.cbVideoChannel2.FormattingEnabled = true;
            this.cbVideoChannel2.Items.AddRange(new object[] {
            resources.GetString("cbVideoChannel2.Items"),
            resources.GetString("cbVideoChannel2.Items1"),
            resources.GetString("cbVideoChannel2.Items2"),
            resources.GetString("cbVideoChannel2.Items3"),
            resources.GetString("cbVideoChannel2.Items4")});
            resources.ApplyResources(this.cbVideoChannel2, "cbVideoChannel2");
            this.cbVideoChannel2.Name = "cbVideoChannel2";
            // 
            // cbVideoChannel3
            // 
            this.cbVideoChannel3.FormattingEnabled = true;
            this.cbVideoChannel3.Items.AddRange(new object[] {
            resources.GetString("cbVideoChannel3.Items"),
            resources.GetString("cbVideoChannel3.Items1"),
            resources.GetString("cbVideoChannel3.Items2"),
            resources.GetString("cbVideoChannel3.Items3"),
            resources.GetString("cbVideoChannel3.Items4")});
            resources.ApplyResources(this.cbVideoChannel3, "cbVideoChannel3");
            this.cbVideoChannel3.Name = "cbVideoChannel3";
            // 
            // cbAudioChannel3
            // 
            resources.ApplyResources(this.cbAudioChannel3, "cbAudioChannel3");
            this.cbAudioChannel3.FormattingEnabled = true;
            this.cbAudioChannel3.Items.AddRange(new object[] {
            resources.GetString("cbAudioChannel3.Items"),
            resources.GetString("cbAudioChannel3.Items1"),
            resources.GetString("cbAudioChannel3.Items2"),
            resources.GetString("cbAudioChannel3.Items3"),
            resources.GetString("cbAudioChannel3.Items4")});
            this.cbAudioChannel3.Name = "cbAudioChannel3";
            // 
            // cbAudioChannel2
            // 
            resources.ApplyResources(this.cbAudioChannel2, "cbAudioChannel2");
            this.cbAudioChannel2.FormattingEnabled = true;
            this.cbAudioChannel2.Items.AddRange(new object[] {
            resources.GetString("cbAudioChannel2.Items"),
            resources.GetString("cbAudioChannel2.Items1"),
            resources.GetString("cbAudioChannel2.Items2"),
            resources.GetString("cbAudioChannel2.Items3"),
            resources.GetString("cbAudioChannel2.Items4")});
            this.cbAudioChannel2.Name = "cbAudioChannel2";
            // 
            // cbAudioChannel1
            // 
            resources.ApplyResources(this.cbAudioChannel1, "cbAudioChannel1");
            this.cbAudioChannel1.FormattingEnabled = true;
            this.cbAudioChannel1.Items.AddRange(new object[] {
            resources.GetString("cbAudioChannel1.Items"),
            resources.GetString("cbAudioChannel1.Items1"),
            resources.GetString("cbAudioChannel1.Items2"),
            resources.GetString("cbAudioChannel1.Items3"),
            resources.GetString("cbAudioChannel1.Items4")});
            this.cbAudioChannel1.Name = "cbAudioChannel1";
            // 
            // btnDefaults
            // 
            resources.ApplyResources(this.btnDefaults, "btnDefaults");
            this.btnDefaults.Name = "btnDefaults";
            this.btnDefaults.UseVisualStyleBackColor = true;
            this.btnDefaults.Click += new System.EventHandler(this.btnDefaults_Click);
            // 
            // btnUndo
            // 
            resources.ApplyResources(this.btnUndo, "btnUndo");
            this.btnUndo.Name = "btnUndo";
            this.btnUndo.UseVisualStyleBackColor = true;
            this.btnUndo.Click += new System.EventHandler(this.btnUndo_Click);
            // 
            // cbAudioNormalMode
            // 
            this.cbAudioNormalMode.FormattingEnabled = true;
            this.cbAudioNormalMode.Items.AddRange(new object[] {
            resources.GetString("cbAudioNormalMode.Items"),
            resources.GetString("cbAudioNormalMode.Items1"),
            resources.GetString("cbAudioNormalMode.Items2"),
            resources.GetString("cbAudioNormalMode.Items3"),
            resources.GetString("cbAudioNormalMode.Items4")});
            resources.ApplyResources(this.cbAudioNormalMode, "cbAudioNormalMode");
            this.cbAudioNormalMode.Name = "cbAudioNormalMode";
            // 
            // tbCaptionVideoChannel1
            // 
            resources.ApplyResources(this.tbCaptionVideoChannel1, "tbCaptionVideoChannel1");
            this.tbCaptionVideoChannel1.Name = "tbCaptionVideoChannel1";
            // 
            // tbCaptionVideoChannel2
            // 
            resources.ApplyResources(this.tbCaptionVideoChannel2, "tbCaptionVideoChannel2");
            this.tbCaptionVideoChannel2.Name = "tbCaptionVideoChannel2";
            // 
            // tbCaptionVideoChannel3
            // 
            resources.ApplyResources(this.tbCaptionVideoChannel3, "tbCaptionVideoChannel3");
            this.tbCaptionVideoChannel3.Name = "tbCaptionVideoChannel3";
            // 
            // tbCaptionNormalMode
            // 
            resources.ApplyResources(this.tbCaptionNormalMode, "tbCaptionNormalMode");
            this.tbCaptionNormalMode.Name = "tbCaptionNormalMode";
            // 
            // label11
            // 
            resources.ApplyResources(this.label11, "label11");
            this.label11.Name = "label11";
            // 
            // label12
            // 
            resources.ApplyResources(this.label12, "label12");
            this.label12.Name = "label12";
            // 
            // cbTimeStampEnabled
            // 
            resources.ApplyResources(this.cbTimeStampEnabled, "cbTimeStampEnabled");
            this.cbTimeStampEnabled.Checked = true;
            this.cbTimeStampEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbTimeStampEnabled.Name = "cbTimeStampEnabled";
            this.cbTimeStampEnabled.UseVisualStyleBackColor = true;
            // 
            // cbAnnotationsEnabled
            // 
            resources.ApplyResources(this.cbAnnotationsEnabled, "cbAnnotationsEnabled");
            this.cbAnnotationsEnabled.Checked = true;
            this.cbAnnotationsEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbAnnotationsEnabled.Name = "cbAnnotationsEnabled";
            this.cbAnnotationsEnabled.UseVisualStyleBackColor = true;
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.label8);
            this.tabPage4.Controls.Add(this.label9);
            this.tabPage4.Controls.Add(this.label10);
            this.tabPage4.Controls.Add(this.cbChannel3FlipImage);
            this.tabPage4.Controls.Add(this.tbCaptionVideoChannel3);
            this.tabPage4.Controls.Add(this.cbChannel3Enabled);
            this.tabPage4.Controls.Add(this.cbVideoChannel3);
            this.tabPage4.Controls.Add(this.cbAudioChannel3);
            resources.ApplyResources(this.tabPage4, "tabPage4");
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            resources.ApplyResources(this.label8, "label8");
            this.label8.Name = "label8";
            // 
            // label9
            // 
            resources.ApplyResources(this.label9, "label9");
            this.label9.Name = "label9";
            // 
            // label10
            // 
            resources.ApplyResources(this.label10, "label10");
            this.label10.Name = "label10";
            // 
            // cbChannel3FlipImage
            // 
            resources.ApplyResources(this.cbChannel3FlipImage, "cbChannel3FlipImage");
            this.cbChannel3FlipImage.Checked = true;
            this.cbChannel3FlipImage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbChannel3FlipImage.Name = "cbChannel3FlipImage";
            this.cbChannel3FlipImage.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.label7);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.cbChannel2FlipImage);
            this.tabPage3.Controls.Add(this.label3);
            this.tabPage3.Controls.Add(this.cbChannel2Enabled);
            this.tabPage3.Controls.Add(this.tbCaptionVideoChannel2);
            this.tabPage3.Controls.Add(this.cbVideoChannel2);
            this.tabPage3.Controls.Add(this.cbAudioChannel2);
            resources.ApplyResources(this.tabPage3, "tabPage3");
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // label7
            // 
            resources.ApplyResources(this.label7, "label7");
            this.label7.Name = "label7";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // cbChannel2FlipImage
            // 
            resources.ApplyResources(this.cbChannel2FlipImage, "cbChannel2FlipImage");
            this.cbChannel2FlipImage.Checked = true;
            this.cbChannel2FlipImage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbChannel2FlipImage.Name = "cbChannel2FlipImage";
            this.cbChannel2FlipImage.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.checkBox4);
            this.tabPage2.Controls.Add(this.label2);
            this.tabPage2.Controls.Add(this.label4);
            this.tabPage2.Controls.Add(this.label15);
            this.tabPage2.Controls.Add(this.cbChannel1FlipImage);
            this.tabPage2.Controls.Add(this.cbVideoChannel1);
            this.tabPage2.Controls.Add(this.cbAudioChannel1);
            this.tabPage2.Controls.Add(this.tbCaptionVideoChannel1);
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // checkBox4
            // 
            resources.ApplyResources(this.checkBox4, "checkBox4");
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";
            // 
            // label15
            // 
            resources.ApplyResources(this.label15, "label15");
            this.label15.Name = "label15";
            // 
            // cbChannel1FlipImage
            // 
            resources.ApplyResources(this.cbChannel1FlipImage, "cbChannel1FlipImage");
            this.cbChannel1FlipImage.Checked = true;
            this.cbChannel1FlipImage.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbChannel1FlipImage.Name = "cbChannel1FlipImage";
            this.cbChannel1FlipImage.UseVisualStyleBackColor = true;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.cbVideoPreviewOnly);
            this.tabPage1.Controls.Add(this.label17);
            this.tabPage1.Controls.Add(this.cbVideoQuality);
            this.tabPage1.Controls.Add(this.label16);
            this.tabPage1.Controls.Add(this.label14);
            this.tabPage1.Controls.Add(this.label13);
            this.tabPage1.Controls.Add(this.label6);
            this.tabPage1.Controls.Add(this.tbCaptionNormalMode);
            this.tabPage1.Controls.Add(this.cbAnnotationsEnabled);
            this.tabPage1.Controls.Add(this.label1);
            this.tabPage1.Controls.Add(this.cbTimeStampEnabled);
            this.tabPage1.Controls.Add(this.cbTargetFPS);
            this.tabPage1.Controls.Add(this.cbAudioNormalMode);
            this.tabPage1.Controls.Add(this.label12);
            this.tabPage1.Controls.Add(this.cbTargetVideoSize);
            this.tabPage1.Controls.Add(this.label11);
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // cbVideoPreviewOnly
            // 
            resources.ApplyResources(this.cbVideoPreviewOnly, "cbVideoPreviewOnly");
            this.cbVideoPreviewOnly.Name = "cbVideoPreviewOnly";
            this.cbVideoPreviewOnly.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            resources.ApplyResources(this.label17, "label17");
            this.label17.BackColor = System.Drawing.Color.White;
            this.label17.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label17.ForeColor = System.Drawing.Color.Red;
            this.label17.Name = "label17";
            this.label17.ReadOnly = true;
            // 
            // cbVideoQuality
            // 
            this.cbVideoQuality.FormattingEnabled = true;
            this.cbVideoQuality.Items.AddRange(new object[] {
            resources.GetString("cbVideoQuality.Items"),
            resources.GetString("cbVideoQuality.Items1"),
            resources.GetString("cbVideoQuality.Items2")});
            resources.ApplyResources(this.cbVideoQuality, "cbVideoQuality");
            this.cbVideoQuality.Name = "cbVideoQuality";
            // 
            // label16
            // 
            resources.ApplyResources(this.label16, "label16");
            this.label16.BackColor = System.Drawing.Color.White;
            this.label16.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.label16.Name = "label16";
            this.label16.ReadOnly = true;
            // 
            // label14
            // 
            resources.ApplyResources(this.label14, "label14");
            this.label14.Name = "label14";
            // 
            // label13
            // 
            resources.ApplyResources(this.label13, "label13");
            this.label13.Name = "label13";
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Controls.Add(this.tabPage4);
            this.tabControl1.Controls.Add(this.tabPage5);
            resources.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox1);
            resources.ApplyResources(this.tabPage5, "tabPage5");
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.rbSnapshotCombined);
            this.groupBox1.Controls.Add(this.rbSnapshotVideo3);
            this.groupBox1.Controls.Add(this.rbSnapshotVideo2);
            this.groupBox1.Controls.Add(this.rbSnapshotVideo1);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // rbSnapshotVideo1
            // 
            resources.ApplyResources(this.rbSnapshotVideo1, "rbSnapshotVideo1");
            this.rbSnapshotVideo1.Name = "rbSnapshotVideo1";
            this.rbSnapshotVideo1.UseVisualStyleBackColor = true;
            // 
            // rbSnapshotVideo2
            // 
            resources.ApplyResources(this.rbSnapshotVideo2, "rbSnapshotVideo2");
            this.rbSnapshotVideo2.Name = "rbSnapshotVideo2";
            this.rbSnapshotVideo2.UseVisualStyleBackColor = true;
            // 
            // rbSnapshotVideo3
            // 
            resources.ApplyResources(this.rbSnapshotVideo3, "rbSnapshotVideo3");
            this.rbSnapshotVideo3.Name = "rbSnapshotVideo3";
            this.rbSnapshotVideo3.UseVisualStyleBackColor = true;
            // 
            // rbSnapshotCombined
            // 
            resources.ApplyResources(this.rbSnapshotCombined, "rbSnapshotCombined");
            this.rbSnapshotCombined.Checked = true;
            this.rbSnapshotCombined.Name = "rbSnapshotCombined";
            this.rbSnapshotCombined.TabStop = true;
            this.rbSnapshotCombined.UseVisualStyleBackColor = true;
            // 
            // FormOptions
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.btnUndo);
            this.Controls.Add(this.btnDefaults);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormOptions";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormOptions_FormClosing);
            this.VisibleChanged += new System.EventHandler(this.FormOptions_VisibleChanged);
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            this.tabControl1.ResumeLayout(false);
            this.tabPage5.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbTargetFPS;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox cbChannel2Enabled;
        private System.Windows.Forms.CheckBox cbChannel3Enabled;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.RichTextBox label6;
        private System.Windows.Forms.ComboBox cbTargetVideoSize;
        private System.Windows.Forms.ComboBox cbVideoChannel1;
        private System.Windows.Forms.ComboBox cbVideoChannel2;
        private System.Windows.Forms.ComboBox cbVideoChannel3;
        private System.Windows.Forms.ComboBox cbAudioChannel3;
        private System.Windows.Forms.ComboBox cbAudioChannel2;
        private System.Windows.Forms.ComboBox cbAudioChannel1;
        private System.Windows.Forms.Button btnDefaults;
        private System.Windows.Forms.Button btnUndo;
        private System.Windows.Forms.ComboBox cbAudioNormalMode;
        private System.Windows.Forms.TextBox tbCaptionVideoChannel1;
        private System.Windows.Forms.TextBox tbCaptionVideoChannel2;
        private System.Windows.Forms.TextBox tbCaptionVideoChannel3;
        private System.Windows.Forms.TextBox tbCaptionNormalMode;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox cbTimeStampEnabled;
        private System.Windows.Forms.CheckBox cbAnnotationsEnabled;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.TabPage tabPage3;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.CheckBox cbChannel3FlipImage;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox cbChannel2FlipImage;
        private System.Windows.Forms.CheckBox cbChannel1FlipImage;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cbVideoQuality;
        private System.Windows.Forms.RichTextBox label16;
        private System.Windows.Forms.CheckBox cbVideoPreviewOnly;
        private System.Windows.Forms.RichTextBox label17;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rbSnapshotCombined;
        private System.Windows.Forms.RadioButton rbSnapshotVideo3;
        private System.Windows.Forms.RadioButton rbSnapshotVideo2;
        private System.Windows.Forms.RadioButton rbSnapshotVideo1;
    }
}
