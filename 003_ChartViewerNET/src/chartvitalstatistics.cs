/*
 * Fills a read-only, three-tab tool window with summaries of a SingleChartDialog: each channel's
 * name and count, each text or image annotation, and each video clip's file and timings. Data gets
 * in only through Refresh, which rebuilds all three grids from the dialog's current state, so it
 * has to be called again after the chart changes. When the user closes the window it is only
 * hidden, so the same instance can be shown and refreshed repeatedly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ZalriRio;
using Iocomp.Classes;

namespace ChartViewerNET {
    public class ChartVitalStatistics : Form {
        private IContainer components;
        private DataGridView dgvChannels;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private DataGridView dgvAnnotations;
        private Button btnClose;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private DataGridViewTextBoxColumn YAxisName;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private DataGridView dgvClips;
        private DataGridViewTextBoxColumn File;
        private DataGridViewTextBoxColumn Start;
        private DataGridViewTextBoxColumn Stop;
        private DataGridViewTextBoxColumn Offset;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;

        public ChartVitalStatistics() {
            InitializeComponent();
        }

        /// <summary>
        /// Clears and refills each grid by index, one row per item. The cell order must match the
        /// column order set in InitializeComponent: channels are name, count; annotations are name,
        /// Y axis, text; clips are file, start, stop, offset.
        /// </summary>
        public void Refresh(SingleChartDialog scd) {
            dgvChannels.Rows.Clear();
            dgvAnnotations.Rows.Clear();
            for (int i = 0; i < scd.Chart.Channels.Count; i++) {
                string name = scd.Chart.Channels[i].Name;
                string count = scd.Chart.Channels[i].Count.ToString();
                int row = dgvChannels.Rows.Add();
                dgvChannels.Rows[row].Cells[0].Value = name;
                dgvChannels.Rows[row].Cells[1].Value = count;
            }
            for (int i = 0; i < scd.Chart.Annotations.Count; i++) {
                // The type comparison is exact, so subclasses of either annotation type and any
                // other annotation kind get no row. An image annotation shows its image index in
                // the text column, e.g. index 3 becomes "Image = 3".
                if (scd.Chart.Annotations[i].GetType() == typeof(PlotAnnotationText)) {
                    PlotAnnotationText p = scd.Chart.Annotations[i] as PlotAnnotationText;
                    int row = dgvAnnotations.Rows.Add();
                    dgvAnnotations.Rows[row].Cells[0].Value = p.Name;
                    dgvAnnotations.Rows[row].Cells[1].Value = p.YAxisName;
                    dgvAnnotations.Rows[row].Cells[2].Value = p.Text;
                }
                else if (scd.Chart.Annotations[i].GetType() == typeof(PlotAnnotationImage)) {
                    PlotAnnotationImage p = scd.Chart.Annotations[i] as PlotAnnotationImage;
                    int row = dgvAnnotations.Rows.Add();
                    dgvAnnotations.Rows[row].Cells[0].Value = p.Name;
                    dgvAnnotations.Rows[row].Cells[1].Value = p.YAxisName;
                    dgvAnnotations.Rows[row].Cells[2].Value = "Image = " + p.ImageIndex.ToString();
                }
            }
            dgvClips.Rows.Clear();
            for (int i = 0; i < scd.VideoClips.Count; i++) {
                int row = dgvClips.Rows.Add();
                dgvClips.Rows[row].Cells[0].Value = scd.VideoClips[i].VideoFile;
                // Times are shown with two decimals in the current culture, e.g. 12.3 becomes
                // "12.30".
                dgvClips.Rows[row].Cells[1].Value = scd.VideoClips[i].StartTime.ToString("F2");
                dgvClips.Rows[row].Cells[2].Value = scd.VideoClips[i].StopTime.ToString("F2");
                dgvClips.Rows[row].Cells[3].Value = scd.VideoClips[i].Offset.ToString("F2");
            }
        }

        /// <summary>
        /// Cancels a close started by the user and hides the form instead, which keeps it and its
        /// grids alive for the next Refresh. Closes for other reasons, such as application
        /// shutdown, go ahead normally.
        /// </summary>
        private void OnFormClosing(object sender, FormClosingEventArgs e) {
            if (e.CloseReason == CloseReason.UserClosing) {
                e.Cancel = true;
                Visible = false;
            }
        }

        private void btnClose_Click(object sender, EventArgs e) {
            Visible = false;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ChartVitalStatistics));
            dgvChannels = new DataGridView();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            dgvAnnotations = new DataGridView();
            dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            YAxisName = new DataGridViewTextBoxColumn();
            dataGridViewTextBoxColumn4 = new DataGridViewTextBoxColumn();
            btnClose = new Button();
            dgvClips = new DataGridView();
            File = new DataGridViewTextBoxColumn();
            Start = new DataGridViewTextBoxColumn();
            Stop = new DataGridViewTextBoxColumn();
            Offset = new DataGridViewTextBoxColumn();
            tabControl1 = new TabControl();
            tabPage1 = new TabPage();
            tabPage2 = new TabPage();
            tabPage3 = new TabPage();
            ((ISupportInitialize)dgvChannels).BeginInit();
            ((ISupportInitialize)dgvAnnotations).BeginInit();
            ((ISupportInitialize)dgvClips).BeginInit();
            tabControl1.SuspendLayout();
            tabPage1.SuspendLayout();
            tabPage2.SuspendLayout();
            tabPage3.SuspendLayout();
            SuspendLayout();
            //
            // dgvChannels
            //
            dgvChannels.AllowUserToAddRows = false;
            dgvChannels.AllowUserToDeleteRows = false;
            dgvChannels.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvChannels.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn1, dataGridViewTextBoxColumn2 });
            resources.ApplyResources(dgvChannels, "dgvChannels");
            dgvChannels.Name = "dgvChannels";
            dgvChannels.ReadOnly = true;
            dgvChannels.RowHeadersVisible = false;
            //
            // dataGridViewTextBoxColumn1
            //
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(dataGridViewTextBoxColumn1, "dataGridViewTextBoxColumn1");
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            //
            // dataGridViewTextBoxColumn2
            //
            dataGridViewTextBoxColumn2.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(dataGridViewTextBoxColumn2, "dataGridViewTextBoxColumn2");
            dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            dataGridViewTextBoxColumn2.ReadOnly = true;
            //
            // dgvAnnotations
            //
            dgvAnnotations.AllowUserToAddRows = false;
            dgvAnnotations.AllowUserToDeleteRows = false;
            dgvAnnotations.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvAnnotations.Columns.AddRange(new DataGridViewColumn[] { dataGridViewTextBoxColumn3, YAxisName, dataGridViewTextBoxColumn4 });
            resources.ApplyResources(dgvAnnotations, "dgvAnnotations");
            dgvAnnotations.Name = "dgvAnnotations";
            dgvAnnotations.ReadOnly = true;
            dgvAnnotations.RowHeadersVisible = false;
            //
            // dataGridViewTextBoxColumn3
            //
            dataGridViewTextBoxColumn3.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(dataGridViewTextBoxColumn3, "dataGridViewTextBoxColumn3");
            dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            dataGridViewTextBoxColumn3.ReadOnly = true;
            //
            // YAxisName
            //
            resources.ApplyResources(YAxisName, "YAxisName");
            YAxisName.Name = "YAxisName";
            YAxisName.ReadOnly = true;
            //
            // dataGridViewTextBoxColumn4
            //
            dataGridViewTextBoxColumn4.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(dataGridViewTextBoxColumn4, "dataGridViewTextBoxColumn4");
            dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            dataGridViewTextBoxColumn4.ReadOnly = true;
            //
            // btnClose
            //
            resources.ApplyResources(btnClose, "btnClose");
            btnClose.Name = "btnClose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new EventHandler(btnClose_Click);
            //
            // dgvClips
            //
            dgvClips.AllowUserToAddRows = false;
            dgvClips.AllowUserToDeleteRows = false;
            dgvClips.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvClips.Columns.AddRange(new DataGridViewColumn[] { File, Start, Stop, Offset });
            resources.ApplyResources(dgvClips, "dgvClips");
            dgvClips.Name = "dgvClips";
            dgvClips.ReadOnly = true;
            dgvClips.RowHeadersVisible = false;
            //
            // File
            //
            File.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(File, "File");
            File.Name = "File";
            File.ReadOnly = true;
            //
            // Start
            //
            Start.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(Start, "Start");
            Start.Name = "Start";
            Start.ReadOnly = true;
            //
            // Stop
            //
            Stop.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            resources.ApplyResources(Stop, "Stop");
            Stop.Name = "Stop";
            Stop.ReadOnly = true;
            //
            // Offset
            //
            Offset.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            resources.ApplyResources(Offset, "Offset");
            Offset.Name = "Offset";
            Offset.ReadOnly = true;
            //
            // tabControl1
            //
            tabControl1.Controls.Add(tabPage1);
            tabControl1.Controls.Add(tabPage2);
            tabControl1.Controls.Add(tabPage3);
            resources.ApplyResources(tabControl1, "tabControl1");
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            //
            // tabPage1
            //
            tabPage1.Controls.Add(dgvChannels);
            resources.ApplyResources(tabPage1, "tabPage1");
            tabPage1.Name = "tabPage1";
            tabPage1.UseVisualStyleBackColor = true;
            //
            // tabPage2
            //
            tabPage2.Controls.Add(dgvAnnotations);
            resources.ApplyResources(tabPage2, "tabPage2");
            tabPage2.Name = "tabPage2";
            tabPage2.UseVisualStyleBackColor = true;
            //
            // tabPage3
            //
            tabPage3.Controls.Add(dgvClips);
            resources.ApplyResources(tabPage3, "tabPage3");
            tabPage3.Name = "tabPage3";
            tabPage3.UseVisualStyleBackColor = true;
            //
            // ChartVitalStatistics
            //
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl1);
            Controls.Add(btnClose);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Name = "ChartVitalStatistics";
            TopMost = true;
            FormClosing += new FormClosingEventHandler(OnFormClosing);
            ((ISupportInitialize)dgvChannels).EndInit();
            ((ISupportInitialize)dgvAnnotations).EndInit();
            ((ISupportInitialize)dgvClips).EndInit();
            tabControl1.ResumeLayout(false);
            tabPage1.ResumeLayout(false);
            tabPage2.ResumeLayout(false);
            tabPage3.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
