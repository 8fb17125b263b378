namespace RuntimeDiagnostic
{
    partial class LimestoneDiagnostic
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
    		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LimestoneDiagnostic));
    		this.btnOK = new System.Windows.Forms.Button();
    		this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
    		this.label22 = new System.Windows.Forms.Label();
    		this.lbCamera3 = new System.Windows.Forms.Label();
    		this.lbCamera2 = new System.Windows.Forms.Label();
    		this.label19 = new System.Windows.Forms.Label();
    		this.lbCamera1 = new System.Windows.Forms.Label();
    		this.label17 = new System.Windows.Forms.Label();
    		this.lbAudioSource = new System.Windows.Forms.Label();
    		this.label15 = new System.Windows.Forms.Label();
    		this.lbCDDVDWriter = new System.Windows.Forms.Label();
    		this.label13 = new System.Windows.Forms.Label();
    		this.lbDiskSpace = new System.Windows.Forms.Label();
    		this.label11 = new System.Windows.Forms.Label();
    		this.lbAvailableMemory = new System.Windows.Forms.Label();
    		this.label9 = new System.Windows.Forms.Label();
    		this.lbTotalMemory = new System.Windows.Forms.Label();
    		this.lbCPUClock = new System.Windows.Forms.Label();
    		this.label5 = new System.Windows.Forms.Label();
    		this.lbLogicalProcessors = new System.Windows.Forms.Label();
    		this.label3 = new System.Windows.Forms.Label();
    		this.label2 = new System.Windows.Forms.Label();
    		this.label1 = new System.Windows.Forms.Label();
    		this.label7 = new System.Windows.Forms.Label();
    		this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
    		this.label23 = new System.Windows.Forms.Label();
    		this.lbMovementMonitoring = new System.Windows.Forms.Label();
    		this.lbDatapacUSB = new System.Windows.Forms.Label();
    		this.label26 = new System.Windows.Forms.Label();
    		this.lbParagon = new System.Windows.Forms.Label();
    		this.label28 = new System.Windows.Forms.Label();
    		this.lbTempSpace = new System.Windows.Forms.Label();
    		this.label30 = new System.Windows.Forms.Label();
    		this.lbSessions = new System.Windows.Forms.Label();
    		this.label32 = new System.Windows.Forms.Label();
    		this.lbMyPolygraphPro = new System.Windows.Forms.Label();
    		this.label34 = new System.Windows.Forms.Label();
    		this.lbVideoDisplay2 = new System.Windows.Forms.Label();
    		this.label36 = new System.Windows.Forms.Label();
    		this.lbVideoDisplay1 = new System.Windows.Forms.Label();
    		this.lbVideoController = new System.Windows.Forms.Label();
    		this.label39 = new System.Windows.Forms.Label();
    		this.lbUSBPower = new System.Windows.Forms.Label();
    		this.label41 = new System.Windows.Forms.Label();
    		this.label42 = new System.Windows.Forms.Label();
    		this.label43 = new System.Windows.Forms.Label();
    		this.label44 = new System.Windows.Forms.Label();
    		this.progressBar = new System.Windows.Forms.ProgressBar();
    		this.groupBox1 = new System.Windows.Forms.GroupBox();
    		this.pbMain = new System.Windows.Forms.PictureBox();
    		this.label4 = new System.Windows.Forms.Label();
    		this.lblDotNetVersion = new System.Windows.Forms.Label();
    		this.label6 = new System.Windows.Forms.Label();
    		this.lblLocale = new System.Windows.Forms.Label();
    		this.tableLayoutPanel1.SuspendLayout();
    		this.tableLayoutPanel2.SuspendLayout();
    		this.groupBox1.SuspendLayout();
    		((System.ComponentModel.ISupportInitialize)(this.pbMain)).BeginInit();
    		this.SuspendLayout();
    		// 
    		// btnOK
    		// 
    		resources.ApplyResources(this.btnOK, "btnOK");
    		this.btnOK.Name = "btnOK";
    		this.btnOK.UseVisualStyleBackColor = true;
    		this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
    		// 
    		// tableLayoutPanel1
    		// 
    		resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
    		this.tableLayoutPanel1.Controls.Add(this.label22, 0, 10);
    		this.tableLayoutPanel1.Controls.Add(this.lbCamera3, 0, 10);
    		this.tableLayoutPanel1.Controls.Add(this.lbCamera2, 1, 9);
    		this.tableLayoutPanel1.Controls.Add(this.label19, 0, 9);
    		this.tableLayoutPanel1.Controls.Add(this.lbCamera1, 1, 8);
    		this.tableLayoutPanel1.Controls.Add(this.label17, 0, 8);
    		this.tableLayoutPanel1.Controls.Add(this.lbAudioSource, 1, 7);
    		this.tableLayoutPanel1.Controls.Add(this.label15, 0, 7);
    		this.tableLayoutPanel1.Controls.Add(this.lbCDDVDWriter, 1, 6);
    		this.tableLayoutPanel1.Controls.Add(this.label13, 0, 6);
    		this.tableLayoutPanel1.Controls.Add(this.lbDiskSpace, 1, 5);
    		this.tableLayoutPanel1.Controls.Add(this.label11, 0, 5);
    		this.tableLayoutPanel1.Controls.Add(this.lbAvailableMemory, 1, 4);
    		this.tableLayoutPanel1.Controls.Add(this.label9, 0, 4);
    		this.tableLayoutPanel1.Controls.Add(this.lbTotalMemory, 1, 3);
    		this.tableLayoutPanel1.Controls.Add(this.lbCPUClock, 1, 2);
    		this.tableLayoutPanel1.Controls.Add(this.label5, 0, 2);
    		this.tableLayoutPanel1.Controls.Add(this.lbLogicalProcessors, 1, 1);
    		this.tableLayoutPanel1.Controls.Add(this.label3, 0, 1);
    		this.tableLayoutPanel1.Controls.Add(this.label2, 1, 0);
    		this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
    		this.tableLayoutPanel1.Controls.Add(this.label7, 0, 3);
    		this.tableLayoutPanel1.Name = "tableLayoutPanel1";
    		// 
    		// label22
    		// 
    		resources.ApplyResources(this.label22, "label22");
    		this.label22.Name = "label22";
    		// 
    		// lbCamera3
    		// 
    		resources.ApplyResources(this.lbCamera3, "lbCamera3");
    		this.lbCamera3.Name = "lbCamera3";
    		// 
    		// lbCamera2
    		// 
    		resources.ApplyResources(this.lbCamera2, "lbCamera2");
    		this.lbCamera2.Name = "lbCamera2";
    		// 
    		// label19
    		// 
    		resources.ApplyResources(this.label19, "label19");
    		this.label19.Name = "label19";
    		// 
    		// lbCamera1
    		// 
    		resources.ApplyResources(this.lbCamera1, "lbCamera1");
    		this.lbCamera1.Name = "lbCamera1";
    		// 
    		// label17
    		// 
    		resources.ApplyResources(this.label17, "label17");
    		this.label17.Name = "label17";
    		// 
    		// lbAudioSource
    		// 
    		resources.ApplyResources(this.lbAudioSource, "lbAudioSource");
    		this.lbAudioSource.Name = "lbAudioSource";
    		// 
    		// label15
    		// 
    		resources.ApplyResources(this.label15, "label15");
    		this.label15.Name = "label15";
    		// 
    		// lbCDDVDWriter
    		// 
    		resources.ApplyResources(this.lbCDDVDWriter, "lbCDDVDWriter");
    		this.lbCDDVDWriter.Name = "lbCDDVDWriter";
    		// 
    		// label13
    		// 
    		resources.ApplyResources(this.label13, "label13");
    		this.label13.Name = "label13";
    		// 
    		// lbDiskSpace
    		// 
    		resources.ApplyResources(this.lbDiskSpace, "lbDiskSpace");
    		this.lbDiskSpace.Name = "lbDiskSpace";
    		// 
    		// label11
    		// 
    		resources.ApplyResources(this.label11, "label11");
    		this.label11.Name = "label11";
    		// 
    		// lbAvailableMemory
    		// 
    		resources.ApplyResources(this.lbAvailableMemory, "lbAvailableMemory");
    		this.lbAvailableMemory.Name = "lbAvailableMemory";
    		// 
    		// label9
    		// 
    		resources.ApplyResources(this.label9, "label9");
    		this.label9.Name = "label9";
    		// 
    		// lbTotalMemory
    		// 
    		resources.ApplyResources(this.lbTotalMemory, "lbTotalMemory");
    		this.lbTotalMemory.Name = "lbTotalMemory";
    		// 
    		// lbCPUClock
    		// 
    		resources.ApplyResources(this.lbCPUClock, "lbCPUClock");
    		this.lbCPUClock.Name = "lbCPUClock";
    		// 
    		// label5
    		// 
    		resources.ApplyResources(this.label5, "label5");
    		this.label5.Name = "label5";
    		// 
    		// lbLogicalProcessors
    		// 
    		resources.ApplyResources(this.lbLogicalProcessors, "lbLogicalProcessors");
    		this.lbLogicalProcessors.Name = "lbLogicalProcessors";
    		// 
    		// label3
    		// 
    		resources.ApplyResources(this.label3, "label3");
    		this.label3.Name = "label3";
    		// 
    		// label2
    		// 
    		resources.ApplyResources(this.label2, "label2");
    		this.label2.Name = "label2";
    		// 
    		// label1
    		// 
    		resources.ApplyResources(this.label1, "label1");
    		this.label1.Name = "label1";
    		// 
    		// label7
    		// 
    		resources.ApplyResources(this.label7, "label7");
    		this.label7.Name = "label7";
    		// 
    		// tableLayoutPanel2
    		// 
    		resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
    		this.tableLayoutPanel2.Controls.Add(this.label23, 0, 10);
    		this.tableLayoutPanel2.Controls.Add(this.lbMovementMonitoring, 0, 10);
    		this.tableLayoutPanel2.Controls.Add(this.lbDatapacUSB, 1, 9);
    		this.tableLayoutPanel2.Controls.Add(this.label26, 0, 9);
    		this.tableLayoutPanel2.Controls.Add(this.lbParagon, 1, 8);
    		this.tableLayoutPanel2.Controls.Add(this.label28, 0, 8);
    		this.tableLayoutPanel2.Controls.Add(this.lbTempSpace, 1, 7);
    		this.tableLayoutPanel2.Controls.Add(this.label30, 0, 7);
    		this.tableLayoutPanel2.Controls.Add(this.lbSessions, 1, 6);
    		this.tableLayoutPanel2.Controls.Add(this.label32, 0, 6);
    		this.tableLayoutPanel2.Controls.Add(this.lbMyPolygraphPro, 1, 5);
    		this.tableLayoutPanel2.Controls.Add(this.label34, 0, 5);
    		this.tableLayoutPanel2.Controls.Add(this.lbVideoDisplay2, 1, 4);
    		this.tableLayoutPanel2.Controls.Add(this.label36, 0, 4);
    		this.tableLayoutPanel2.Controls.Add(this.lbVideoDisplay1, 1, 3);
    		this.tableLayoutPanel2.Controls.Add(this.lbVideoController, 1, 2);
    		this.tableLayoutPanel2.Controls.Add(this.label39, 0, 2);
    		this.tableLayoutPanel2.Controls.Add(this.lbUSBPower, 1, 1);
    		this.tableLayoutPanel2.Controls.Add(this.label41, 0, 1);
    		this.tableLayoutPanel2.Controls.Add(this.label42, 1, 0);
    		this.tableLayoutPanel2.Controls.Add(this.label43, 0, 0);
    		this.tableLayoutPanel2.Controls.Add(this.label44, 0, 3);
    		this.tableLayoutPanel2.Name = "tableLayoutPanel2";
    		// 
    		// label23
    		// 
    		resources.ApplyResources(this.label23, "label23");
    		this.label23.Name = "label23";
    		// 
    		// lbMovementMonitoring
    		// 
    		resources.ApplyResources(this.lbMovementMonitoring, "lbMovementMonitoring");
    		this.lbMovementMonitoring.Name = "lbMovementMonitoring";
    		// 
    		// lbDatapacUSB
    		// 
    		resources.ApplyResources(this.lbDatapacUSB, "lbDatapacUSB");
    		this.lbDatapacUSB.Name = "lbDatapacUSB";
    		// 
    		// label26
    		// 
    		resources.ApplyResources(this.label26, "label26");
    		this.label26.Name = "label26";
    		// 
    		// lbParagon
    		// 
    		resources.ApplyResources(this.lbParagon, "lbParagon");
    		this.lbParagon.Name = "lbParagon";
    		// 
    		// label28
    		// 
    		resources.ApplyResources(this.label28, "label28");
    		this.label28.Name = "label28";
    		// 
    		// lbTempSpace
    		// 
    		resources.ApplyResources(this.lbTempSpace, "lbTempSpace");
    		this.lbTempSpace.Name = "lbTempSpace";
    		// 
    		// label30
    		// 
    		resources.ApplyResources(this.label30, "label30");
    		this.label30.Name = "label30";
    		// 
    		// lbSessions
    		// 
    		resources.ApplyResources(this.lbSessions, "lbSessions");
    		this.lbSessions.Name = "lbSessions";
    		// 
    		// label32
    		// 
    		resources.ApplyResources(this.label32, "label32");
    		this.label32.Name = "label32";
    		// 
    		// lbMyPolygraphPro
    		// 
    		resources.ApplyResources(this.lbMyPolygraphPro, "lbMyPolygraphPro");
    		this.lbMyPolygraphPro.Name = "lbMyPolygraphPro";
    		// 
    		// label34
    		// 
    		resources.ApplyResources(this.label34, "label34");
    		this.label34.Name = "label34";
    		// 
    		// lbVideoDisplay2
    		// 
    		resources.ApplyResources(this.lbVideoDisplay2, "lbVideoDisplay2");
    		this.lbVideoDisplay2.Name = "lbVideoDisplay2";
    		// 
    		// label36
    		// 
    		resources.ApplyResources(this.label36, "label36");
    		this.label36.Name = "label36";
    		// 
    		// lbVideoDisplay1
    		// 
    		resources.ApplyResources(this.lbVideoDisplay1, "lbVideoDisplay1");
    		this.lbVideoDisplay1.Name = "lbVideoDisplay1";
    		// 
    		// lbVideoController
    		// 
    		resources.ApplyResources(this.lbVideoController, "lbVideoController");
    		this.lbVideoController.Name = "lbVideoController";
    		// 
    		// label39
    		// 
    		resources.ApplyResources(this.label39, "label39");
    		this.label39.Name = "label39";
    		// 
    		// lbUSBPower
    		// 
    		resources.ApplyResources(this.lbUSBPower, "lbUSBPower");
    		this.lbUSBPower.Name = "lbUSBPower";
    		// 
    		// label41
    		// 
    		resources.ApplyResources(this.label41, "label41");
    		this.label41.Name = "label41";
    		// 
    		// label42
    		// 
    		resources.ApplyResources(this.label42, "label42");
    		this.label42.Name = "label42";
    		// 
    		// label43
    		// 
    		resources.ApplyResources(this.label43, "label43");
    		this.label43.Name = "label43";
    		// 
    		// label44
    		// 
    		resources.ApplyResources(this.label44, "label44");
    		this.label44.Name = "label44";
    		// 
    		// progressBar
    		// 
    		resources.ApplyResources(this.progressBar, "progressBar");
    		this.progressBar.Name = "progressBar";
    		this.progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
    		this.progressBar.Value = 50;
    		// 
    		// groupBox1
    		// 
    		this.groupBox1.Controls.Add(this.tableLayoutPanel1);
    		this.groupBox1.Controls.Add(this.progressBar);
    		this.groupBox1.Controls.Add(this.btnOK);
    		this.groupBox1.Controls.Add(this.tableLayoutPanel2);
    		resources.ApplyResources(this.groupBox1, "groupBox1");
    		this.groupBox1.Name = "groupBox1";
    		this.groupBox1.TabStop = false;
    		// 
    		// pbMain
    		// 
    		this.pbMain.Image = global::RuntimeDiagnostic.Properties.Resources.LimestoneTechSplash;
    		resources.ApplyResources(this.pbMain, "pbMain");
    		this.pbMain.Name = "pbMain";
    		this.pbMain.TabStop = false;
    		// 
    		// label4
    		// 
    		resources.ApplyResources(this.label4, "label4");
    		this.label4.Name = "label4";
    		// 
    		// lblDotNetVersion
    		// 
    		resources.ApplyResources(this.lblDotNetVersion, "lblDotNetVersion");
    		this.lblDotNetVersion.Name = "lblDotNetVersion";
    		// 
    		// label6
    		// 
    		resources.ApplyResources(this.label6, "label6");
    		this.label6.Name = "label6";
    		// 
    		// lblLocale
    		// 
    		resources.ApplyResources(this.lblLocale, "lblLocale");
    		this.lblLocale.Name = "lblLocale";
    		// 
    		// LimestoneDiagnostic
    		// 
    		resources.ApplyResources(this, "$this");
    		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    		this.Controls.Add(this.lblLocale);
    		this.Controls.Add(this.label6);
    		this.Controls.Add(this.lblDotNetVersion);
    		this.Controls.Add(this.label4);
    		this.Controls.Add(this.pbMain);
    		this.Controls.Add(this.groupBox1);
    		this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
    		this.Name = "LimestoneDiagnostic";
    		this.ShowInTaskbar = false;
    		this.TopMost = true;
    		this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
    		this.Shown += new System.EventHandler(this.OnFormShown);
    		this.tableLayoutPanel1.ResumeLayout(false);
    		this.tableLayoutPanel1.PerformLayout();
    		this.tableLayoutPanel2.ResumeLayout(false);
    		this.tableLayoutPanel2.PerformLayout();
    		this.groupBox1.ResumeLayout(false);
    		((System.ComponentModel.ISupportInitialize)(this.pbMain)).EndInit();
    		this.ResumeLayout(false);
    		this.PerformLayout();

        }

        #endregion
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label lbCamera2;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label lbCamera1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label lbAudioSource;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label lbCDDVDWriter;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label lbDiskSpace;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label lbAvailableMemory;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label lbTotalMemory;
        private System.Windows.Forms.Label lbCPUClock;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label lbLogicalProcessors;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lbMovementMonitoring;
        private System.Windows.Forms.Label lbDatapacUSB;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label lbParagon;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label lbTempSpace;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label lbSessions;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.Label lbMyPolygraphPro;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label lbVideoDisplay2;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label lbVideoDisplay1;
        private System.Windows.Forms.Label lbVideoController;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label lbUSBPower;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pbMain;
        private System.Windows.Forms.Label lbCamera3;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblDotNetVersion;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblLocale;

	}
}
