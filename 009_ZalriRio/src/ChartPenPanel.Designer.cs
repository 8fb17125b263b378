namespace ZalriRio
{
    partial class ChartPenPanel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChartPenPanel));
            this.mbVMR = new ZalriRio.ChartPen();
            this.mbHRV = new ZalriRio.ChartPen();
            this.mbO2 = new ZalriRio.ChartPen();
            this.mbAux2 = new ZalriRio.ChartPen();
            this.mbAux1 = new ZalriRio.ChartPen();
            this.mbMMSCombined = new ZalriRio.ChartPen();
            this.mbMMS5 = new ZalriRio.ChartPen();
            this.mbMMS4 = new ZalriRio.ChartPen();
            this.mbMMS3 = new ZalriRio.ChartPen();
            this.mbMMS2 = new ZalriRio.ChartPen();
            this.mbMMS1 = new ZalriRio.ChartPen();
            this.mbCM = new ZalriRio.ChartPen();
            this.mbTemp = new ZalriRio.ChartPen();
            this.mbPGraph = new ZalriRio.ChartPen();
            this.mbEarRaw = new ZalriRio.ChartPen();
            this.mbEDARaw = new ZalriRio.ChartPen();
            this.mbResp2 = new ZalriRio.ChartPen();
            this.mbEDA = new ZalriRio.ChartPen();
            this.mbBP = new ZalriRio.ChartPen();
            this.mbResp1 = new ZalriRio.ChartPen();
            this.ButtonLocationWatchdog = new System.Windows.Forms.Timer(this.components);
            this.mbRE1 = new ZalriRio.ChartPen();
            this.mbRE2 = new ZalriRio.ChartPen();
            this.mbPupil = new ZalriRio.ChartPen();
            this.mbBlink = new ZalriRio.ChartPen();
            this.SuspendLayout();
            // 
            // mbVMR
            // 
            this.mbVMR.AllowMovement = true;
            this.mbVMR.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbVMR, "mbVMR");
            this.mbVMR.ButtonName = "V. R.";
            this.mbVMR.Color = System.Drawing.Color.Firebrick;
            this.mbVMR.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbVMR.Delta = -10D;
            this.mbVMR.Name = "mbVMR";
            this.mbVMR.PercentPosition = 48;
            this.mbVMR.Value = 20D;
            // 
            // mbHRV
            // 
            this.mbHRV.AllowMovement = true;
            this.mbHRV.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbHRV, "mbHRV");
            this.mbHRV.ButtonName = "HRV";
            this.mbHRV.Color = System.Drawing.Color.DarkOrange;
            this.mbHRV.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbHRV.Delta = -25D;
            this.mbHRV.Name = "mbHRV";
            this.mbHRV.PercentPosition = 38;
            this.mbHRV.Value = 5D;
            // 
            // mbO2
            // 
            this.mbO2.AllowMovement = true;
            this.mbO2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbO2, "mbO2");
            this.mbO2.ButtonName = "spO2";
            this.mbO2.Color = System.Drawing.Color.Blue;
            this.mbO2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbO2.Delta = -30D;
            this.mbO2.Name = "mbO2";
            this.mbO2.PercentPosition = 92;
            this.mbO2.Value = 0D;
            // 
            // mbAux2
            // 
            this.mbAux2.AllowMovement = true;
            this.mbAux2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbAux2, "mbAux2");
            this.mbAux2.ButtonName = "Aux 2";
            this.mbAux2.Color = System.Drawing.Color.Black;
            this.mbAux2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbAux2.Delta = -30D;
            this.mbAux2.Name = "mbAux2";
            this.mbAux2.PercentPosition = 88;
            this.mbAux2.Value = 0D;
            // 
            // mbAux1
            // 
            this.mbAux1.AllowMovement = true;
            this.mbAux1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbAux1, "mbAux1");
            this.mbAux1.ButtonName = "Aux 1";
            this.mbAux1.Color = System.Drawing.Color.Black;
            this.mbAux1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbAux1.Delta = -30D;
            this.mbAux1.Name = "mbAux1";
            this.mbAux1.PercentPosition = 84;
            this.mbAux1.Value = 0D;
            // 
            // mbMMSCombined
            // 
            this.mbMMSCombined.AllowMovement = true;
            this.mbMMSCombined.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbMMSCombined, "mbMMSCombined");
            this.mbMMSCombined.ButtonName = "MMS All";
            this.mbMMSCombined.Color = System.Drawing.Color.Black;
            this.mbMMSCombined.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbMMSCombined.Delta = -30D;
            this.mbMMSCombined.Name = "mbMMSCombined";
            this.mbMMSCombined.PercentPosition = 81;
            this.mbMMSCombined.Value = 0D;
            // 
            // mbMMS5
            // 
            this.mbMMS5.AllowMovement = true;
            this.mbMMS5.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbMMS5, "mbMMS5");
            this.mbMMS5.ButtonName = "MMS 5";
            this.mbMMS5.Color = System.Drawing.Color.Black;
            this.mbMMS5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbMMS5.Delta = -30D;
            this.mbMMS5.Name = "mbMMS5";
            this.mbMMS5.PercentPosition = 77;
            this.mbMMS5.Value = 0D;
            // 
            // mbMMS4
            // 
            this.mbMMS4.AllowMovement = true;
            this.mbMMS4.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbMMS4, "mbMMS4");
            this.mbMMS4.ButtonName = "MMS 4";
            this.mbMMS4.Color = System.Drawing.Color.Black;
            this.mbMMS4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbMMS4.Delta = -30D;
            this.mbMMS4.Name = "mbMMS4";
            this.mbMMS4.PercentPosition = 73;
            this.mbMMS4.Value = 0D;
            // 
            // mbMMS3
            // 
            this.mbMMS3.AllowMovement = true;
            this.mbMMS3.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbMMS3, "mbMMS3");
            this.mbMMS3.ButtonName = "MMS 3";
            this.mbMMS3.Color = System.Drawing.Color.Black;
            this.mbMMS3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbMMS3.Delta = -30D;
            this.mbMMS3.Name = "mbMMS3";
            this.mbMMS3.PercentPosition = 70;
            this.mbMMS3.Value = 0D;
            // 
            // mbMMS2
            // 
            this.mbMMS2.AllowMovement = true;
            this.mbMMS2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbMMS2, "mbMMS2");
            this.mbMMS2.ButtonName = "MMS 2";
            this.mbMMS2.Color = System.Drawing.Color.Black;
            this.mbMMS2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbMMS2.Delta = -30D;
            this.mbMMS2.Name = "mbMMS2";
            this.mbMMS2.PercentPosition = 66;
            this.mbMMS2.Value = 0D;
            // 
            // mbMMS1
            // 
            this.mbMMS1.AllowMovement = true;
            this.mbMMS1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbMMS1, "mbMMS1");
            this.mbMMS1.ButtonName = "MMS 1";
            this.mbMMS1.Color = System.Drawing.Color.Black;
            this.mbMMS1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbMMS1.Delta = -30D;
            this.mbMMS1.Name = "mbMMS1";
            this.mbMMS1.PercentPosition = 62;
            this.mbMMS1.Value = 0D;
            // 
            // mbCM
            // 
            this.mbCM.AllowMovement = true;
            this.mbCM.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbCM, "mbCM");
            this.mbCM.ButtonName = "CM";
            this.mbCM.Color = System.Drawing.Color.Black;
            this.mbCM.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbCM.Delta = -30D;
            this.mbCM.Name = "mbCM";
            this.mbCM.PercentPosition = 62;
            this.mbCM.Value = 0D;
            // 
            // mbTemp
            // 
            this.mbTemp.AllowMovement = true;
            this.mbTemp.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbTemp, "mbTemp");
            this.mbTemp.ButtonName = "Temp";
            this.mbTemp.Color = System.Drawing.Color.Black;
            this.mbTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbTemp.Delta = -30D;
            this.mbTemp.Name = "mbTemp";
            this.mbTemp.PercentPosition = 30;
            this.mbTemp.Value = 0D;
            // 
            // mbPGraph
            // 
            this.mbPGraph.AllowMovement = true;
            this.mbPGraph.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbPGraph, "mbPGraph");
            this.mbPGraph.ButtonName = "PGauge";
            this.mbPGraph.Color = System.Drawing.Color.Black;
            this.mbPGraph.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbPGraph.Delta = -30D;
            this.mbPGraph.Name = "mbPGraph";
            this.mbPGraph.PercentPosition = 49;
            this.mbPGraph.Value = 0D;
            // 
            // mbEarRaw
            // 
            this.mbEarRaw.AllowMovement = true;
            this.mbEarRaw.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbEarRaw, "mbEarRaw");
            this.mbEarRaw.ButtonName = "PLE";
            this.mbEarRaw.Color = System.Drawing.Color.Red;
            this.mbEarRaw.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbEarRaw.Delta = -30D;
            this.mbEarRaw.Name = "mbEarRaw";
            this.mbEarRaw.PercentPosition = 35;
            this.mbEarRaw.Value = 0D;
            // 
            // mbEDARaw
            // 
            this.mbEDARaw.AllowMovement = true;
            this.mbEDARaw.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbEDARaw, "mbEDARaw");
            this.mbEDARaw.ButtonName = "EDA RAW";
            this.mbEDARaw.Color = System.Drawing.Color.ForestGreen;
            this.mbEDARaw.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbEDARaw.Delta = -30D;
            this.mbEDARaw.Name = "mbEDARaw";
            this.mbEDARaw.PercentPosition = 29;
            this.mbEDARaw.Value = 0D;
            // 
            // mbResp2
            // 
            this.mbResp2.AllowMovement = true;
            this.mbResp2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbResp2, "mbResp2");
            this.mbResp2.ButtonName = "Resp2";
            this.mbResp2.Color = System.Drawing.Color.Blue;
            this.mbResp2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbResp2.Delta = -30D;
            this.mbResp2.Name = "mbResp2";
            this.mbResp2.PercentPosition = 10;
            this.mbResp2.Value = 0D;
            // 
            // mbEDA
            // 
            this.mbEDA.AllowMovement = true;
            this.mbEDA.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbEDA, "mbEDA");
            this.mbEDA.ButtonName = "EDA";
            this.mbEDA.Color = System.Drawing.Color.ForestGreen;
            this.mbEDA.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbEDA.Delta = -30D;
            this.mbEDA.Name = "mbEDA";
            this.mbEDA.PercentPosition = 18;
            this.mbEDA.Value = 0D;
            // 
            // mbBP
            // 
            this.mbBP.AllowMovement = true;
            this.mbBP.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbBP, "mbBP");
            this.mbBP.ButtonName = "BP";
            this.mbBP.Color = System.Drawing.Color.Red;
            this.mbBP.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbBP.Delta = -30D;
            this.mbBP.Name = "mbBP";
            this.mbBP.PercentPosition = 15;
            this.mbBP.Value = 0D;
            // 
            // mbResp1
            // 
            this.mbResp1.AllowMovement = true;
            this.mbResp1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbResp1, "mbResp1");
            this.mbResp1.ButtonName = "Resp1";
            this.mbResp1.Color = System.Drawing.Color.Blue;
            this.mbResp1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbResp1.Delta = -30D;
            this.mbResp1.Name = "mbResp1";
            this.mbResp1.PercentPosition = 7;
            this.mbResp1.Value = 0D;
            // 
            // ButtonLocationWatchdog
            // 
            this.ButtonLocationWatchdog.Enabled = true;
            this.ButtonLocationWatchdog.Interval = 3000;
            this.ButtonLocationWatchdog.Tick += new System.EventHandler(this.OnButtonLocationWatchdog);
            // 
            // mbRE1
            // 
            this.mbRE1.AllowMovement = true;
            this.mbRE1.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbRE1, "mbRE1");
            this.mbRE1.ButtonName = "RE1";
            this.mbRE1.Color = System.Drawing.Color.Blue;
            this.mbRE1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbRE1.Delta = 70D;
            this.mbRE1.Name = "mbRE1";
            this.mbRE1.PercentPosition = 50;
            this.mbRE1.Value = 100D;
            // 
            // mbRE2
            // 
            this.mbRE2.AllowMovement = true;
            this.mbRE2.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbRE2, "mbRE2");
            this.mbRE2.ButtonName = "RE2";
            this.mbRE2.Color = System.Drawing.Color.Blue;
            this.mbRE2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbRE2.Delta = 70D;
            this.mbRE2.Name = "mbRE2";
            this.mbRE2.PercentPosition = 52;
            this.mbRE2.Value = 100D;
            // 
            // mbPupil
            // 
            this.mbPupil.AllowMovement = true;
            this.mbPupil.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbPupil, "mbPupil");
            this.mbPupil.ButtonName = "Pupil";
            this.mbPupil.Color = System.Drawing.Color.Firebrick;
            this.mbPupil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbPupil.Delta = 70D;
            this.mbPupil.Name = "mbPupil";
            this.mbPupil.PercentPosition = 25;
            this.mbPupil.Value = 100D;
            // 
            // mbBlink
            // 
            this.mbBlink.AllowMovement = true;
            this.mbBlink.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.mbBlink, "mbBlink");
            this.mbBlink.ButtonName = "Blink";
            this.mbBlink.Color = System.Drawing.Color.Firebrick;
            this.mbBlink.Cursor = System.Windows.Forms.Cursors.Hand;
            this.mbBlink.Delta = -95D;
            this.mbBlink.Name = "mbBlink";
            this.mbBlink.PercentPosition = 52;
            this.mbBlink.Value = 5D;
            // 
            // ChartPenPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this.mbBlink);
            this.Controls.Add(this.mbPupil);
            this.Controls.Add(this.mbRE2);
            this.Controls.Add(this.mbRE1);
            this.Controls.Add(this.mbVMR);
            this.Controls.Add(this.mbHRV);
            this.Controls.Add(this.mbO2);
            this.Controls.Add(this.mbAux2);
            this.Controls.Add(this.mbAux1);
            this.Controls.Add(this.mbMMSCombined);
            this.Controls.Add(this.mbMMS5);
            this.Controls.Add(this.mbMMS4);
            this.Controls.Add(this.mbMMS3);
            this.Controls.Add(this.mbMMS2);
            this.Controls.Add(this.mbMMS1);
            this.Controls.Add(this.mbCM);
            this.Controls.Add(this.mbTemp);
            this.Controls.Add(this.mbPGraph);
            this.Controls.Add(this.mbEarRaw);
            this.Controls.Add(this.mbEDARaw);
            this.Controls.Add(this.mbResp2);
            this.Controls.Add(this.mbEDA);
            this.Controls.Add(this.mbBP);
            this.Controls.Add(this.mbResp1);
            this.Name = "ChartPenPanel";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);

        }

        #endregion

        public ChartPen mbResp1;
        public ChartPen mbBP;
        public ChartPen mbEDA;
        public ChartPen mbResp2;
        public ChartPen mbEDARaw;
        public ChartPen mbEarRaw;
        public ChartPen mbPGraph;
        public ChartPen mbTemp;
        public ChartPen mbCM;
        public ChartPen mbMMS1;
        public ChartPen mbMMS2;
        public ChartPen mbMMS3;
        public ChartPen mbMMS4;
        public ChartPen mbMMS5;
        public ChartPen mbMMSCombined;
        public ChartPen mbAux1;
        public ChartPen mbAux2;
        public ChartPen mbHRV;
        public ChartPen mbVMR;
        public ChartPen mbO2;
        private System.Windows.Forms.Timer ButtonLocationWatchdog;
        public ChartPen mbRE1;
        public ChartPen mbRE2;
        public ChartPen mbPupil;
        public ChartPen mbBlink;
    }
}
