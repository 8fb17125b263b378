using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;

namespace ZalriRio
{
    partial class ESSWorksheet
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ESSWorksheet));
            this.workbookView1 = new SpreadsheetGear.Windows.Forms.WorkbookView();
            this.SuspendLayout();
            // 
            // workbookView1
            // 
            this.workbookView1.AllowChartExplorer = false;
            this.workbookView1.AllowEditCommands = false;
            this.workbookView1.AllowRangeExplorer = false;
            this.workbookView1.AllowShapeExplorer = false;
            this.workbookView1.AllowWorkbookDesigner = false;
            this.workbookView1.AllowWorkbookExplorer = false;
            this.workbookView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.workbookView1.ExtraColor = System.Drawing.Color.Black;
            this.workbookView1.Location = new System.Drawing.Point(0, 0);
            this.workbookView1.Name = "workbookView1";
            this.workbookView1.Size = new System.Drawing.Size(427, 228);
            this.workbookView1.TabIndex = 0;
            this.workbookView1.WorkbookSetState = resources.GetString("workbookView1.WorkbookSetState");
            // 
            // ESSWorksheet
            // 
            this.Controls.Add(this.workbookView1);
            this.Size = new System.Drawing.Size(427, 228);
            this.ResumeLayout(false);

        }

        #endregion

        private SpreadsheetGear.Windows.Forms.WorkbookView workbookView1;
    }
}
