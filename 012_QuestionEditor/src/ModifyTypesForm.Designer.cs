namespace QuestionEditor
{
    partial class ModifyTypesForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifyTypesForm));
            this.mainTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.addTypeTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.addTypeTextBox = new System.Windows.Forms.TextBox();
            this.addTypeLabel = new System.Windows.Forms.Label();
            this.resetButton = new System.Windows.Forms.Button();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.addTypeButton = new System.Windows.Forms.Button();
            this.removeTypeButton = new System.Windows.Forms.Button();
            this.definedTypesTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.definedTypesListBox = new System.Windows.Forms.ListBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.saveButton = new System.Windows.Forms.Button();
            this.canelButton = new System.Windows.Forms.Button();
            this.mainTableLayoutPanel.SuspendLayout();
            this.addTypeTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.definedTypesTableLayoutPanel.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainTableLayoutPanel
            // 
            resources.ApplyResources(this.mainTableLayoutPanel, "mainTableLayoutPanel");
            this.mainTableLayoutPanel.Controls.Add(this.addTypeTableLayoutPanel, 0, 0);
            this.mainTableLayoutPanel.Controls.Add(this.tableLayoutPanel1, 1, 0);
            this.mainTableLayoutPanel.Controls.Add(this.definedTypesTableLayoutPanel, 2, 0);
            this.mainTableLayoutPanel.Controls.Add(this.tableLayoutPanel2, 0, 1);
            this.mainTableLayoutPanel.Name = "mainTableLayoutPanel";
            // 
            // addTypeTableLayoutPanel
            // 
            resources.ApplyResources(this.addTypeTableLayoutPanel, "addTypeTableLayoutPanel");
            this.addTypeTableLayoutPanel.Controls.Add(this.addTypeTextBox, 0, 1);
            this.addTypeTableLayoutPanel.Controls.Add(this.addTypeLabel, 0, 0);
            this.addTypeTableLayoutPanel.Controls.Add(this.resetButton, 0, 2);
            this.addTypeTableLayoutPanel.Name = "addTypeTableLayoutPanel";
            // 
            // addTypeTextBox
            // 
            resources.ApplyResources(this.addTypeTextBox, "addTypeTextBox");
            this.addTypeTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.addTypeTextBox.Name = "addTypeTextBox";
            // 
            // addTypeLabel
            // 
            resources.ApplyResources(this.addTypeLabel, "addTypeLabel");
            this.addTypeLabel.Name = "addTypeLabel";
            // 
            // resetButton
            // 
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.Name = "resetButton";
            this.resetButton.UseVisualStyleBackColor = true;
            this.resetButton.Click += new System.EventHandler(this.resetButton_Click);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.addTypeButton, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.removeTypeButton, 0, 1);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // addTypeButton
            // 
            resources.ApplyResources(this.addTypeButton, "addTypeButton");
            this.addTypeButton.Name = "addTypeButton";
            this.addTypeButton.UseVisualStyleBackColor = true;
            this.addTypeButton.Click += new System.EventHandler(this.addTypeButton_Click);
            // 
            // removeTypeButton
            // 
            resources.ApplyResources(this.removeTypeButton, "removeTypeButton");
            this.removeTypeButton.Name = "removeTypeButton";
            this.removeTypeButton.UseVisualStyleBackColor = true;
            this.removeTypeButton.Click += new System.EventHandler(this.removeTypeButton_Click);
            // 
            // definedTypesTableLayoutPanel
            // 
            resources.ApplyResources(this.definedTypesTableLayoutPanel, "definedTypesTableLayoutPanel");
            this.definedTypesTableLayoutPanel.Controls.Add(this.label1, 0, 0);
            this.definedTypesTableLayoutPanel.Controls.Add(this.definedTypesListBox, 0, 1);
            this.definedTypesTableLayoutPanel.Name = "definedTypesTableLayoutPanel";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // definedTypesListBox
            // 
            resources.ApplyResources(this.definedTypesListBox, "definedTypesListBox");
            this.definedTypesListBox.FormattingEnabled = true;
            this.definedTypesListBox.Name = "definedTypesListBox";
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.mainTableLayoutPanel.SetColumnSpan(this.tableLayoutPanel2, 3);
            this.tableLayoutPanel2.Controls.Add(this.saveButton, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.canelButton, 1, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // saveButton
            // 
            resources.ApplyResources(this.saveButton, "saveButton");
            this.saveButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.saveButton.Name = "saveButton";
            this.saveButton.UseVisualStyleBackColor = true;
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
            // 
            // canelButton
            // 
            resources.ApplyResources(this.canelButton, "canelButton");
            this.canelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.canelButton.Name = "canelButton";
            this.canelButton.UseVisualStyleBackColor = true;
            this.canelButton.Click += new System.EventHandler(this.canelButton_Click);
            // 
            // ModifyTypesForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainTableLayoutPanel);
            this.Name = "ModifyTypesForm";
            this.Load += new System.EventHandler(this.On_FormLoad);
            this.mainTableLayoutPanel.ResumeLayout(false);
            this.addTypeTableLayoutPanel.ResumeLayout(false);
            this.addTypeTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.definedTypesTableLayoutPanel.ResumeLayout(false);
            this.definedTypesTableLayoutPanel.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel mainTableLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel addTypeTableLayoutPanel;
        private System.Windows.Forms.TextBox addTypeTextBox;
        private System.Windows.Forms.Label addTypeLabel;
        private System.Windows.Forms.Button resetButton;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button addTypeButton;
        private System.Windows.Forms.Button removeTypeButton;
        private System.Windows.Forms.TableLayoutPanel definedTypesTableLayoutPanel;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ListBox definedTypesListBox;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Button saveButton;
        private System.Windows.Forms.Button canelButton;
    }
}
