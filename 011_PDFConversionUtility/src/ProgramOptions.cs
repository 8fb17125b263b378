/*
 * A tool window of channel check boxes, each bound two-way to a boolean in Settings.Default, so
 * every tick changes the in-memory setting at once. A user close is turned into a hide, so the
 * same instance can be shown again. Each time the form is shown, it records the current box
 * states. Apply saves the settings and raises ApplySettings. Cancel puts the recorded states back,
 * and the bindings carry those old values into Settings.Default.
 */
using System;
using System.Windows.Forms;

namespace PDFConversionUtility
{
    public class ProgramOptions : System.Windows.Forms.Form
    {
        #region Methods (6) 

        // Public Methods (1) 

        public event EventHandler ApplySettings;

        public ProgramOptions()
        {
            InitializeComponent();
        }

        // Private Methods (3) 

        private void OnFormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            // Only a close started by the user becomes a hide; closes for any other reason go
            // ahead and dispose the form.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Visible = false;
            }
        }

        private void btnApply_Click(object sender, System.EventArgs e)
        {
            // The bindings have already written every tick into Settings.Default, so this call
            // only persists them, and it does so before subscribers are told.
            PDFConversionUtility.Properties.Settings.Default.Save();

            this.Visible = false;
            // With no subscriber the event is null, so raising it unchecked would throw.
            if (this.ApplySettings != null)
            {
                ApplySettings.Invoke(this, new EventArgs());
            }
        }

        // The channel boxes as the dialog was last shown; Cancel puts them back, and their
        // bindings write the old values to Settings.Default.
        private readonly System.Collections.Generic.Dictionary<CheckBox, bool> checksWhenShown = new System.Collections.Generic.Dictionary<CheckBox, bool>();

        /// <summary>
        /// This runs on hide as well as show, but only a show takes the snapshot, so Cancel returns
        /// to the state at the latest show.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible) return;
            checksWhenShown.Clear();
            foreach (Control group in new Control[] { groupBox3, groupBox4 })
                foreach (Control c in group.Controls)
                    if (c is CheckBox) checksWhenShown[(CheckBox)c] = ((CheckBox)c).Checked;
        }

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            // No Save is called here, so the stored settings keep whatever the last Apply wrote.
            foreach (var kv in checksWhenShown) kv.Key.Checked = kv.Value;
            this.Visible = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Methods 

        #region Fields (1) 

        private System.ComponentModel.IContainer components;

        #endregion Fields 

        #region Windows Form Designer generated code

        /// <summary>
        /// Each channel box gets its current setting first and is then bound with
        /// OnPropertyChanged, so later ticks go straight into Settings.Default.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tp1 = new System.Windows.Forms.TabPage();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbShowTemp = new System.Windows.Forms.CheckBox();
            this.cbShowO2 = new System.Windows.Forms.CheckBox();
            this.cbShowAux2 = new System.Windows.Forms.CheckBox();
            this.cbShowAux1 = new System.Windows.Forms.CheckBox();
            this.cbShowB2BEarClip = new System.Windows.Forms.CheckBox();
            this.cbShowB2BCardio = new System.Windows.Forms.CheckBox();
            this.cbShowCM = new System.Windows.Forms.CheckBox();
            this.cbShowPGauge = new System.Windows.Forms.CheckBox();
            this.cbShowEarRaw = new System.Windows.Forms.CheckBox();
            this.cbShowEarRate = new System.Windows.Forms.CheckBox();
            this.cbShowResp2 = new System.Windows.Forms.CheckBox();
            this.cbShowResp1 = new System.Windows.Forms.CheckBox();
            this.cbShowBP = new System.Windows.Forms.CheckBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.cbShowMMSCombined = new System.Windows.Forms.CheckBox();
            this.cbShowMMS5 = new System.Windows.Forms.CheckBox();
            this.cbShowMMS4 = new System.Windows.Forms.CheckBox();
            this.cbShowMMS3 = new System.Windows.Forms.CheckBox();
            this.cbShowMMS2 = new System.Windows.Forms.CheckBox();
            this.cbShowMMS1 = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.cbShowRaw = new System.Windows.Forms.CheckBox();
            this.cbShowEDA = new System.Windows.Forms.CheckBox();
            this.tabControl1.SuspendLayout();
            this.tp1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tp1);
            this.tabControl1.Location = new System.Drawing.Point(12, 12);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(592, 279);
            this.tabControl1.TabIndex = 0;
            // 
            // tp1
            // 
            this.tp1.Controls.Add(this.groupBox3);
            this.tp1.Controls.Add(this.groupBox4);
            this.tp1.Location = new System.Drawing.Point(4, 22);
            this.tp1.Name = "tp1";
            this.tp1.Padding = new System.Windows.Forms.Padding(3);
            this.tp1.Size = new System.Drawing.Size(584, 253);
            this.tp1.TabIndex = 1;
            this.tp1.Text = "Show Channels";
            this.tp1.UseVisualStyleBackColor = true;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbShowTemp);
            this.groupBox4.Controls.Add(this.cbShowO2);
            this.groupBox4.Controls.Add(this.cbShowAux2);
            this.groupBox4.Controls.Add(this.cbShowAux1);
            this.groupBox4.Controls.Add(this.cbShowB2BEarClip);
            this.groupBox4.Controls.Add(this.cbShowB2BCardio);
            this.groupBox4.Controls.Add(this.cbShowCM);
            this.groupBox4.Controls.Add(this.cbShowPGauge);
            this.groupBox4.Controls.Add(this.cbShowEarRaw);
            this.groupBox4.Controls.Add(this.cbShowEarRate);
            this.groupBox4.Controls.Add(this.cbShowResp2);
            this.groupBox4.Controls.Add(this.cbShowResp1);
            this.groupBox4.Controls.Add(this.cbShowBP);
            this.groupBox4.Controls.Add(this.cbShowRaw);
            this.groupBox4.Controls.Add(this.cbShowEDA);
            this.groupBox4.Location = new System.Drawing.Point(6, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(396, 238);
            this.groupBox4.TabIndex = 3;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Polygraph Channels";
            // 
            // cbShowTemp
            // 
            this.cbShowTemp.AutoSize = true;
            this.cbShowTemp.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowTemperature;
            this.cbShowTemp.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowTemperature", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowTemp.Location = new System.Drawing.Point(134, 19);
            this.cbShowTemp.Name = "cbShowTemp";
            this.cbShowTemp.Size = new System.Drawing.Size(86, 17);
            this.cbShowTemp.TabIndex = 28;
            this.cbShowTemp.Text = "Temperature";
            this.cbShowTemp.UseVisualStyleBackColor = true;
            // 
            // cbShowO2
            // 
            this.cbShowO2.AutoSize = true;
            this.cbShowO2.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowO2;
            this.cbShowO2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowO2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowO2.Location = new System.Drawing.Point(134, 134);
            this.cbShowO2.Name = "cbShowO2";
            this.cbShowO2.Size = new System.Drawing.Size(85, 17);
            this.cbShowO2.TabIndex = 27;
            this.cbShowO2.Text = "Oxygen (O2)";
            this.cbShowO2.UseVisualStyleBackColor = true;
            // 
            // cbShowAux2
            // 
            this.cbShowAux2.AutoSize = true;
            this.cbShowAux2.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowAux2;
            this.cbShowAux2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowAux2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowAux2.Location = new System.Drawing.Point(134, 111);
            this.cbShowAux2.Name = "cbShowAux2";
            this.cbShowAux2.Size = new System.Drawing.Size(57, 17);
            this.cbShowAux2.TabIndex = 26;
            this.cbShowAux2.Text = "AUX 2";
            this.cbShowAux2.UseVisualStyleBackColor = true;
            // 
            // cbShowAux1
            // 
            this.cbShowAux1.AutoSize = true;
            this.cbShowAux1.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowAux1;
            this.cbShowAux1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowAux1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowAux1.Location = new System.Drawing.Point(134, 88);
            this.cbShowAux1.Name = "cbShowAux1";
            this.cbShowAux1.Size = new System.Drawing.Size(57, 17);
            this.cbShowAux1.TabIndex = 25;
            this.cbShowAux1.Text = "AUX 1";
            this.cbShowAux1.UseVisualStyleBackColor = true;
            // 
            // cbShowB2BEarClip
            // 
            this.cbShowB2BEarClip.AutoSize = true;
            this.cbShowB2BEarClip.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowB2BEarClip;
            this.cbShowB2BEarClip.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowB2BEarClip", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowB2BEarClip.Location = new System.Drawing.Point(134, 65);
            this.cbShowB2BEarClip.Name = "cbShowB2BEarClip";
            this.cbShowB2BEarClip.Size = new System.Drawing.Size(85, 17);
            this.cbShowB2BEarClip.TabIndex = 24;
            this.cbShowB2BEarClip.Text = "B2B Ear Clip";
            this.cbShowB2BEarClip.UseVisualStyleBackColor = true;
            // 
            // cbShowB2BCardio
            // 
            this.cbShowB2BCardio.AutoSize = true;
            this.cbShowB2BCardio.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowB2BCardio;
            this.cbShowB2BCardio.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowB2BCardio", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowB2BCardio.Location = new System.Drawing.Point(134, 42);
            this.cbShowB2BCardio.Name = "cbShowB2BCardio";
            this.cbShowB2BCardio.Size = new System.Drawing.Size(79, 17);
            this.cbShowB2BCardio.TabIndex = 23;
            this.cbShowB2BCardio.Text = "B2B Cardio";
            this.cbShowB2BCardio.UseVisualStyleBackColor = true;
            // 
            // cbShowCM
            // 
            this.cbShowCM.AutoSize = true;
            this.cbShowCM.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowCM;
            this.cbShowCM.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowCM", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowCM.Location = new System.Drawing.Point(6, 203);
            this.cbShowCM.Name = "cbShowCM";
            this.cbShowCM.Size = new System.Drawing.Size(42, 17);
            this.cbShowCM.TabIndex = 22;
            this.cbShowCM.Text = "CM";
            this.cbShowCM.UseVisualStyleBackColor = true;
            // 
            // cbShowPGauge
            // 
            this.cbShowPGauge.AutoSize = true;
            this.cbShowPGauge.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowPGauge;
            this.cbShowPGauge.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowPGauge", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowPGauge.Location = new System.Drawing.Point(6, 180);
            this.cbShowPGauge.Name = "cbShowPGauge";
            this.cbShowPGauge.Size = new System.Drawing.Size(65, 17);
            this.cbShowPGauge.TabIndex = 21;
            this.cbShowPGauge.Text = "PGauge";
            this.cbShowPGauge.UseVisualStyleBackColor = true;
            // 
            // cbShowEarRaw
            // 
            this.cbShowEarRaw.AutoSize = true;
            this.cbShowEarRaw.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowEarRaw;
            this.cbShowEarRaw.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowEarRaw", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowEarRaw.Location = new System.Drawing.Point(6, 157);
            this.cbShowEarRaw.Name = "cbShowEarRaw";
            this.cbShowEarRaw.Size = new System.Drawing.Size(67, 17);
            this.cbShowEarRaw.TabIndex = 20;
            this.cbShowEarRaw.Text = "Ear Raw";
            this.cbShowEarRaw.UseVisualStyleBackColor = true;
            // 
            // cbShowEarRate
            // 
            this.cbShowEarRate.AutoSize = true;
            this.cbShowEarRate.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowEarRate;
            this.cbShowEarRate.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowEarRate", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowEarRate.Location = new System.Drawing.Point(6, 134);
            this.cbShowEarRate.Name = "cbShowEarRate";
            this.cbShowEarRate.Size = new System.Drawing.Size(68, 17);
            this.cbShowEarRate.TabIndex = 19;
            this.cbShowEarRate.Text = "Ear Rate";
            this.cbShowEarRate.UseVisualStyleBackColor = true;
            // 
            // cbShowResp2
            // 
            this.cbShowResp2.AutoSize = true;
            this.cbShowResp2.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowResp2;
            this.cbShowResp2.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowResp2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowResp2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowResp2.Location = new System.Drawing.Point(6, 111);
            this.cbShowResp2.Name = "cbShowResp2";
            this.cbShowResp2.Size = new System.Drawing.Size(60, 17);
            this.cbShowResp2.TabIndex = 18;
            this.cbShowResp2.Text = "Resp 2";
            this.cbShowResp2.UseVisualStyleBackColor = true;
            // 
            // cbShowResp1
            // 
            this.cbShowResp1.AutoSize = true;
            this.cbShowResp1.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowResp1;
            this.cbShowResp1.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowResp1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowResp1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowResp1.Location = new System.Drawing.Point(6, 88);
            this.cbShowResp1.Name = "cbShowResp1";
            this.cbShowResp1.Size = new System.Drawing.Size(60, 17);
            this.cbShowResp1.TabIndex = 17;
            this.cbShowResp1.Text = "Resp 1";
            this.cbShowResp1.UseVisualStyleBackColor = true;
            // 
            // cbShowBP
            // 
            this.cbShowBP.AutoSize = true;
            this.cbShowBP.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowBP;
            this.cbShowBP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowBP.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowBP", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowBP.Location = new System.Drawing.Point(6, 65);
            this.cbShowBP.Name = "cbShowBP";
            this.cbShowBP.Size = new System.Drawing.Size(40, 17);
            this.cbShowBP.TabIndex = 16;
            this.cbShowBP.Text = "BP";
            this.cbShowBP.UseVisualStyleBackColor = true;
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.cbShowMMSCombined);
            this.groupBox3.Controls.Add(this.cbShowMMS5);
            this.groupBox3.Controls.Add(this.cbShowMMS4);
            this.groupBox3.Controls.Add(this.cbShowMMS3);
            this.groupBox3.Controls.Add(this.cbShowMMS2);
            this.groupBox3.Controls.Add(this.cbShowMMS1);
            this.groupBox3.Location = new System.Drawing.Point(408, 6);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(167, 238);
            this.groupBox3.TabIndex = 4;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Movement Monitoring System";
            // 
            // cbShowMMSCombined
            // 
            this.cbShowMMSCombined.AutoSize = true;
            this.cbShowMMSCombined.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowMMSCombined;
            this.cbShowMMSCombined.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowMMSCombined.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowMMSCombined", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowMMSCombined.Location = new System.Drawing.Point(6, 134);
            this.cbShowMMSCombined.Name = "cbShowMMSCombined";
            this.cbShowMMSCombined.Size = new System.Drawing.Size(101, 17);
            this.cbShowMMSCombined.TabIndex = 24;
            this.cbShowMMSCombined.Text = "MMS Combined";
            this.cbShowMMSCombined.UseVisualStyleBackColor = true;
            // 
            // cbShowMMS5
            // 
            this.cbShowMMS5.AutoSize = true;
            this.cbShowMMS5.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowMMS5;
            this.cbShowMMS5.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowMMS5", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowMMS5.Location = new System.Drawing.Point(6, 111);
            this.cbShowMMS5.Name = "cbShowMMS5";
            this.cbShowMMS5.Size = new System.Drawing.Size(60, 17);
            this.cbShowMMS5.TabIndex = 23;
            this.cbShowMMS5.Text = "MMS 5";
            this.cbShowMMS5.UseVisualStyleBackColor = true;
            // 
            // cbShowMMS4
            // 
            this.cbShowMMS4.AutoSize = true;
            this.cbShowMMS4.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowMMS4;
            this.cbShowMMS4.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowMMS4", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowMMS4.Location = new System.Drawing.Point(6, 88);
            this.cbShowMMS4.Name = "cbShowMMS4";
            this.cbShowMMS4.Size = new System.Drawing.Size(60, 17);
            this.cbShowMMS4.TabIndex = 22;
            this.cbShowMMS4.Text = "MMS 4";
            this.cbShowMMS4.UseVisualStyleBackColor = true;
            // 
            // cbShowMMS3
            // 
            this.cbShowMMS3.AutoSize = true;
            this.cbShowMMS3.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowMMS3;
            this.cbShowMMS3.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowMMS3", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowMMS3.Location = new System.Drawing.Point(6, 65);
            this.cbShowMMS3.Name = "cbShowMMS3";
            this.cbShowMMS3.Size = new System.Drawing.Size(60, 17);
            this.cbShowMMS3.TabIndex = 21;
            this.cbShowMMS3.Text = "MMS 3";
            this.cbShowMMS3.UseVisualStyleBackColor = true;
            // 
            // cbShowMMS2
            // 
            this.cbShowMMS2.AutoSize = true;
            this.cbShowMMS2.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowMMS2;
            this.cbShowMMS2.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowMMS2", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowMMS2.Location = new System.Drawing.Point(6, 42);
            this.cbShowMMS2.Name = "cbShowMMS2";
            this.cbShowMMS2.Size = new System.Drawing.Size(60, 17);
            this.cbShowMMS2.TabIndex = 20;
            this.cbShowMMS2.Text = "MMS 2";
            this.cbShowMMS2.UseVisualStyleBackColor = true;
            // 
            // cbShowMMS1
            // 
            this.cbShowMMS1.AutoSize = true;
            this.cbShowMMS1.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowMMS1;
            this.cbShowMMS1.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowMMS1", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowMMS1.Location = new System.Drawing.Point(6, 19);
            this.cbShowMMS1.Name = "cbShowMMS1";
            this.cbShowMMS1.Size = new System.Drawing.Size(60, 17);
            this.cbShowMMS1.TabIndex = 19;
            this.cbShowMMS1.Text = "MMS 1";
            this.cbShowMMS1.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(446, 297);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(527, 297);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 3;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // cbShowRaw
            // 
            this.cbShowRaw.AutoSize = true;
            this.cbShowRaw.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowRawEDA;
            this.cbShowRaw.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowRawEDA", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowRaw.Location = new System.Drawing.Point(6, 42);
            this.cbShowRaw.Name = "cbShowRaw";
            this.cbShowRaw.Size = new System.Drawing.Size(73, 17);
            this.cbShowRaw.TabIndex = 15;
            this.cbShowRaw.Text = "Raw EDA";
            this.cbShowRaw.UseVisualStyleBackColor = true;
            // 
            // cbShowEDA
            // 
            this.cbShowEDA.AutoSize = true;
            this.cbShowEDA.Checked = global::PDFConversionUtility.Properties.Settings.Default.ShowAutoEDA;
            this.cbShowEDA.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbShowEDA.DataBindings.Add(new System.Windows.Forms.Binding("Checked", global::PDFConversionUtility.Properties.Settings.Default, "ShowAutoEDA", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.cbShowEDA.Location = new System.Drawing.Point(6, 19);
            this.cbShowEDA.Name = "cbShowEDA";
            this.cbShowEDA.Size = new System.Drawing.Size(73, 17);
            this.cbShowEDA.TabIndex = 14;
            this.cbShowEDA.Text = "Auto EDA";
            this.cbShowEDA.UseVisualStyleBackColor = true;
            // 
            // ProgramOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(616, 329);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.tabControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "ProgramOptions";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Program Options";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.tabControl1.ResumeLayout(false);
            this.tp1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tp1;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// These boxes are public, so outside code can read or set them, and setting one also
        /// updates its bound setting.
        /// </summary>
        public System.Windows.Forms.CheckBox cbShowTemp;
        public System.Windows.Forms.CheckBox cbShowO2;
        public System.Windows.Forms.CheckBox cbShowAux2;
        public System.Windows.Forms.CheckBox cbShowAux1;
        public System.Windows.Forms.CheckBox cbShowB2BEarClip;
        public System.Windows.Forms.CheckBox cbShowB2BCardio;
        public System.Windows.Forms.CheckBox cbShowCM;
        public System.Windows.Forms.CheckBox cbShowPGauge;
        public System.Windows.Forms.CheckBox cbShowEarRaw;
        public System.Windows.Forms.CheckBox cbShowEarRate;
        public System.Windows.Forms.CheckBox cbShowResp2;
        public System.Windows.Forms.CheckBox cbShowResp1;
        public System.Windows.Forms.CheckBox cbShowBP;
        public System.Windows.Forms.CheckBox cbShowRaw;
        public System.Windows.Forms.CheckBox cbShowEDA;
        private System.Windows.Forms.GroupBox groupBox3;
        public System.Windows.Forms.CheckBox cbShowMMSCombined;
        public System.Windows.Forms.CheckBox cbShowMMS5;
        public System.Windows.Forms.CheckBox cbShowMMS4;
        public System.Windows.Forms.CheckBox cbShowMMS3;
        public System.Windows.Forms.CheckBox cbShowMMS2;
        public System.Windows.Forms.CheckBox cbShowMMS1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;

        #endregion
    }
}
