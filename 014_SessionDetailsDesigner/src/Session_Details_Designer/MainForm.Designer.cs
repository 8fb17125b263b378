namespace Session_Details_Designer
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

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
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tabDesigner = new System.Windows.Forms.TabControl();
            this.tabPreview = new System.Windows.Forms.TabControl();
            this.tsStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslMarkerPreview = new System.Windows.Forms.ToolStripStatusLabel();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.restoreDefaultDetailstxtToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.modeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.detailstxtEditorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.documentTemplateDesignerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bringEditorToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpWithOptionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsBtnOpen = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSave = new System.Windows.Forms.ToolStripButton();
            this.tsBtnSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnTAB = new System.Windows.Forms.ToolStripButton();
            this.tsBtnRemoveTab = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsBtnAddTEXT = new System.Windows.Forms.ToolStripButton();
            this.tsBtnMTEXT = new System.Windows.Forms.ToolStripButton();
            this.tsBtnCOMBO = new System.Windows.Forms.ToolStripButton();
            this.tsBtnDATETIME = new System.Windows.Forms.ToolStripButton();
            this.tsBtnVSPACE = new System.Windows.Forms.ToolStripButton();
            this.tsBtnDelete = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsDockUndock = new System.Windows.Forms.ToolStripButton();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            this.fileToolStripMenuItem.Text = "&File";
            this.newToolStripMenuItem.Text = "&New";
            this.newToolStripMenuItem.Click += new System.EventHandler(this.newToolStripMenuItem_Click);
            this.openToolStripMenuItem.Text = "&Open...";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            this.saveToolStripMenuItem.Text = "&Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            this.saveAsToolStripMenuItem.Text = "Save &As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            this.closeToolStripMenuItem.Text = "&Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            this.restoreDefaultDetailstxtToolStripMenuItem.Text = "&Restore Default Details.txt";
            this.restoreDefaultDetailstxtToolStripMenuItem.Click += new System.EventHandler(this.restoreDefaultDetailstxtToolStripMenuItem_Click);
            this.exitToolStripMenuItem.Text = "E&xit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.newToolStripMenuItem, this.openToolStripMenuItem, this.saveToolStripMenuItem, this.saveAsToolStripMenuItem, this.closeToolStripMenuItem, this.restoreDefaultDetailstxtToolStripMenuItem, this.exitToolStripMenuItem });
            this.modeToolStripMenuItem.Text = "&Mode";
            this.detailstxtEditorToolStripMenuItem.Text = "&Details.txt Editor";
            this.detailstxtEditorToolStripMenuItem.Click += new System.EventHandler(this.detailstxtEditorToolStripMenuItem_Click);
            this.documentTemplateDesignerToolStripMenuItem.Text = "Document &Template Designer";
            this.documentTemplateDesignerToolStripMenuItem.Click += new System.EventHandler(this.documentTemplateDesignerToolStripMenuItem_Click);
            this.bringEditorToFrontToolStripMenuItem.Text = "&Bring Editor To Front";
            this.bringEditorToFrontToolStripMenuItem.Click += new System.EventHandler(this.bringEditorToFrontToolStripMenuItem_Click);
            this.modeToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.detailstxtEditorToolStripMenuItem, this.documentTemplateDesignerToolStripMenuItem, this.bringEditorToFrontToolStripMenuItem });
            this.helpToolStripMenuItem.Text = "&Help";
            this.helpWithOptionsToolStripMenuItem.Text = "Help With &Options...";
            this.helpWithOptionsToolStripMenuItem.Click += new System.EventHandler(this.helpWithOptionsToolStripMenuItem_Click);
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { this.helpWithOptionsToolStripMenuItem });
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.fileToolStripMenuItem, this.modeToolStripMenuItem, this.helpToolStripMenuItem });
            this.tsBtnOpen.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnOpen.Text = "Open";
            this.tsBtnOpen.Click += new System.EventHandler(this.tsBtnOpen_Click);
            this.tsBtnSave.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnSave.Text = "Save";
            this.tsBtnSave.Click += new System.EventHandler(this.tsBtnSave_Click);
            this.tsBtnSaveAs.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnSaveAs.Text = "Save As";
            this.tsBtnSaveAs.Click += new System.EventHandler(this.tsBtnSaveAs_Click);
            this.tsBtnTAB.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnTAB.Text = "Add Tab";
            this.tsBtnTAB.Click += new System.EventHandler(this.tsBtnTAB_Click);
            this.tsBtnRemoveTab.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnRemoveTab.Text = "Remove Tab";
            this.tsBtnRemoveTab.Click += new System.EventHandler(this.tsBtnRemoveTab_Click);
            this.tsBtnAddTEXT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnAddTEXT.Text = "Text";
            this.tsBtnAddTEXT.Click += new System.EventHandler(this.tsBtnAddTEXT_Click);
            this.tsBtnMTEXT.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnMTEXT.Text = "Multi-Line";
            this.tsBtnMTEXT.Click += new System.EventHandler(this.tsBtnMTEXT_Click);
            this.tsBtnCOMBO.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnCOMBO.Text = "Combo";
            this.tsBtnCOMBO.Click += new System.EventHandler(this.tsBtnCOMBO_Click);
            this.tsBtnDATETIME.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnDATETIME.Text = "Date";
            this.tsBtnDATETIME.Click += new System.EventHandler(this.tsBtnDATETIME_Click);
            this.tsBtnVSPACE.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnVSPACE.Text = "Label/Space";
            this.tsBtnVSPACE.Click += new System.EventHandler(this.tsBtnVSPACE_Click);
            this.tsBtnDelete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnDelete.Text = "Delete";
            this.tsBtnDelete.Click += new System.EventHandler(this.tsBtnDelete_Click);
            this.tsDockUndock.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsDockUndock.Text = "Dock";
            this.tsDockUndock.Click += new System.EventHandler(this.tsDockUndock_Click);
            this.tsDockUndock.CheckOnClick = false;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsBtnOpen, this.tsBtnSave, this.tsBtnSaveAs, this.toolStripSeparator1, this.tsBtnTAB, this.tsBtnRemoveTab, this.toolStripSeparator2, this.tsBtnAddTEXT, this.tsBtnMTEXT, this.tsBtnCOMBO, this.tsBtnDATETIME, this.tsBtnVSPACE, this.tsBtnDelete, this.toolStripSeparator3, this.tsDockUndock });
            this.tsStatus.Text = "READY.";
            this.tslMarkerPreview.Spring = true;
            this.tslMarkerPreview.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { this.tsStatus, this.tslMarkerPreview });
            this.tabDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabDesigner.SelectedIndexChanged += new System.EventHandler(this.tabDesigner_SelectedIndexChanged);
            this.tabDesigner.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabDesigner_MouseDoubleClick);
            this.tabPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitContainer1.Panel1.Controls.Add(this.tabDesigner);
            this.splitContainer1.Panel2.Controls.Add(this.tabPreview);
            this.splitContainer1.SplitterDistance = 330;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 760);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Text = "Session Details Designer";
            this.ResizeBegin += new System.EventHandler(this.MainForm_ResizeBegin);
            this.ResizeEnd += new System.EventHandler(this.MainForm_ResizeEnd);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabDesigner;
        private System.Windows.Forms.TabControl tabPreview;
        private System.Windows.Forms.ToolStripStatusLabel tsStatus;
        private System.Windows.Forms.ToolStripStatusLabel tslMarkerPreview;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem restoreDefaultDetailstxtToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem modeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem detailstxtEditorToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem documentTemplateDesignerToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bringEditorToFrontToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpWithOptionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripButton tsBtnOpen;
        private System.Windows.Forms.ToolStripButton tsBtnSave;
        private System.Windows.Forms.ToolStripButton tsBtnSaveAs;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton tsBtnTAB;
        private System.Windows.Forms.ToolStripButton tsBtnRemoveTab;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton tsBtnAddTEXT;
        private System.Windows.Forms.ToolStripButton tsBtnMTEXT;
        private System.Windows.Forms.ToolStripButton tsBtnCOMBO;
        private System.Windows.Forms.ToolStripButton tsBtnDATETIME;
        private System.Windows.Forms.ToolStripButton tsBtnVSPACE;
        private System.Windows.Forms.ToolStripButton tsBtnDelete;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton tsDockUndock;
    }
}
