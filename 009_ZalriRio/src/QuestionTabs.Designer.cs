namespace ZalriRio
{
	partial class QuestionTabs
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

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(QuestionTabs));
            this.rtbQuestionText = new System.Windows.Forms.RichTextBox();
            this.tcQuestions = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.MainImageList = new System.Windows.Forms.ImageList(this.components);
            this.tcQuestions.SuspendLayout();
            this.SuspendLayout();
            // 
            // rtbQuestionText
            // 
            resources.ApplyResources(this.rtbQuestionText, "rtbQuestionText");
            this.rtbQuestionText.Name = "rtbQuestionText";
            this.rtbQuestionText.ReadOnly = true;
            this.rtbQuestionText.DoubleClick += new System.EventHandler(this.OnQuestionTextDoubleClicked);
            // 
            // tcQuestions
            // 
            resources.ApplyResources(this.tcQuestions, "tcQuestions");
            this.tcQuestions.Controls.Add(this.tabPage1);
            this.tcQuestions.Controls.Add(this.tabPage2);
            this.tcQuestions.ImageList = this.MainImageList;
            this.tcQuestions.Name = "tcQuestions";
            this.tcQuestions.SelectedIndex = 0;
            this.tcQuestions.SelectedIndexChanged += new System.EventHandler(this.OnTabClicked);
            this.tcQuestions.Click += new System.EventHandler(this.OnTabControlClicked);
            // 
            // tabPage1
            // 
            resources.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            resources.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // MainImageList
            // 
            this.MainImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("MainImageList.ImageStream")));
            this.MainImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.MainImageList.Images.SetKeyName(0, "Type_0.png");
            this.MainImageList.Images.SetKeyName(1, "Type_1.png");
            this.MainImageList.Images.SetKeyName(2, "Type_2.png");
            this.MainImageList.Images.SetKeyName(3, "Type_3.png");
            this.MainImageList.Images.SetKeyName(4, "Type_4.png");
            this.MainImageList.Images.SetKeyName(5, "Type_5.png");
            this.MainImageList.Images.SetKeyName(6, "Type_6.png");
            this.MainImageList.Images.SetKeyName(7, "Type_7.png");
            this.MainImageList.Images.SetKeyName(8, "Type_8.png");
            this.MainImageList.Images.SetKeyName(9, "Type_9.png");
            this.MainImageList.Images.SetKeyName(10, "Type_10.png");
            this.MainImageList.Images.SetKeyName(11, "Type_11.png");
            // 
            // QuestionTabs
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.tcQuestions);
            this.Controls.Add(this.rtbQuestionText);
            this.Name = "QuestionTabs";
            resources.ApplyResources(this, "$this");
            this.tcQuestions.ResumeLayout(false);
            this.ResumeLayout(false);

        }

		#endregion

        private System.Windows.Forms.TabControl tcQuestions;
        private System.Windows.Forms.ImageList MainImageList;
        public System.Windows.Forms.RichTextBox rtbQuestionText;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
	}   // end of QuestionTabs
}   // end of namespace
