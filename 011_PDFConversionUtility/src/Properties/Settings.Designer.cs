namespace PDFConversionUtility.Properties {
    // The user settings the program reads and binds: trace colours, thicknesses and pen positions (defaults: the
    // suite's trace colours and the pen panel's positions), the shown channels (EDA, cardio and the two
    // respiration channels), test mode and its batch limit, the root folder and the conversion step.
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get { return defaultInstance; }
        }

        // Mono writes a setting still at its default as an empty value, which reads back empty (a colour as Color.Empty,
        // so the next start drew no traces): each value is set before saving, so that it is written.
        protected override void OnSettingsSaving(object sender, global::System.ComponentModel.CancelEventArgs e) {
            foreach (global::System.Configuration.SettingsPropertyValue v in PropertyValues) v.PropertyValue = v.PropertyValue;
            base.OnSettingsSaving(sender, e);
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Green")]
        public global::System.Drawing.Color ColorEDA {
            get { return ((global::System.Drawing.Color)(this["ColorEDA"])); }
            set { this["ColorEDA"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("DarkGreen")]
        public global::System.Drawing.Color ColorRAW {
            get { return ((global::System.Drawing.Color)(this["ColorRAW"])); }
            set { this["ColorRAW"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color ColorBP {
            get { return ((global::System.Drawing.Color)(this["ColorBP"])); }
            set { this["ColorBP"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        public global::System.Drawing.Color ColorResp1 {
            get { return ((global::System.Drawing.Color)(this["ColorResp1"])); }
            set { this["ColorResp1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        public global::System.Drawing.Color ColorResp2 {
            get { return ((global::System.Drawing.Color)(this["ColorResp2"])); }
            set { this["ColorResp2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color ColorEarRate {
            get { return ((global::System.Drawing.Color)(this["ColorEarRate"])); }
            set { this["ColorEarRate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Red")]
        public global::System.Drawing.Color ColorEarRaw {
            get { return ((global::System.Drawing.Color)(this["ColorEarRaw"])); }
            set { this["ColorEarRaw"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorPGraph {
            get { return ((global::System.Drawing.Color)(this["ColorPGraph"])); }
            set { this["ColorPGraph"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorCM {
            get { return ((global::System.Drawing.Color)(this["ColorCM"])); }
            set { this["ColorCM"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorB2BCardio {
            get { return ((global::System.Drawing.Color)(this["ColorB2BCardio"])); }
            set { this["ColorB2BCardio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorB2BEarClip {
            get { return ((global::System.Drawing.Color)(this["ColorB2BEarClip"])); }
            set { this["ColorB2BEarClip"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorMMSInput1 {
            get { return ((global::System.Drawing.Color)(this["ColorMMSInput1"])); }
            set { this["ColorMMSInput1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorMMSInput2 {
            get { return ((global::System.Drawing.Color)(this["ColorMMSInput2"])); }
            set { this["ColorMMSInput2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorMMSInput3 {
            get { return ((global::System.Drawing.Color)(this["ColorMMSInput3"])); }
            set { this["ColorMMSInput3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorMMSInput4 {
            get { return ((global::System.Drawing.Color)(this["ColorMMSInput4"])); }
            set { this["ColorMMSInput4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorMMSInput5 {
            get { return ((global::System.Drawing.Color)(this["ColorMMSInput5"])); }
            set { this["ColorMMSInput5"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorMMSCombined {
            get { return ((global::System.Drawing.Color)(this["ColorMMSCombined"])); }
            set { this["ColorMMSCombined"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorAux1 {
            get { return ((global::System.Drawing.Color)(this["ColorAux1"])); }
            set { this["ColorAux1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Black")]
        public global::System.Drawing.Color ColorAux2 {
            get { return ((global::System.Drawing.Color)(this["ColorAux2"])); }
            set { this["ColorAux2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Blue")]
        public global::System.Drawing.Color ColorO2 {
            get { return ((global::System.Drawing.Color)(this["ColorO2"])); }
            set { this["ColorO2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessEDA {
            get { return ((int)(this["ThicknessEDA"])); }
            set { this["ThicknessEDA"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessRAW {
            get { return ((int)(this["ThicknessRAW"])); }
            set { this["ThicknessRAW"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessBP {
            get { return ((int)(this["ThicknessBP"])); }
            set { this["ThicknessBP"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessResp1 {
            get { return ((int)(this["ThicknessResp1"])); }
            set { this["ThicknessResp1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessResp2 {
            get { return ((int)(this["ThicknessResp2"])); }
            set { this["ThicknessResp2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessEarRate {
            get { return ((int)(this["ThicknessEarRate"])); }
            set { this["ThicknessEarRate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessEarRaw {
            get { return ((int)(this["ThicknessEarRaw"])); }
            set { this["ThicknessEarRaw"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessPGraph {
            get { return ((int)(this["ThicknessPGraph"])); }
            set { this["ThicknessPGraph"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessCM {
            get { return ((int)(this["ThicknessCM"])); }
            set { this["ThicknessCM"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessB2BCardio {
            get { return ((int)(this["ThicknessB2BCardio"])); }
            set { this["ThicknessB2BCardio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessB2BEarClip {
            get { return ((int)(this["ThicknessB2BEarClip"])); }
            set { this["ThicknessB2BEarClip"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessMMSInput1 {
            get { return ((int)(this["ThicknessMMSInput1"])); }
            set { this["ThicknessMMSInput1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessMMSInput2 {
            get { return ((int)(this["ThicknessMMSInput2"])); }
            set { this["ThicknessMMSInput2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessMMSInput3 {
            get { return ((int)(this["ThicknessMMSInput3"])); }
            set { this["ThicknessMMSInput3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessMMSInput4 {
            get { return ((int)(this["ThicknessMMSInput4"])); }
            set { this["ThicknessMMSInput4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessMMSInput5 {
            get { return ((int)(this["ThicknessMMSInput5"])); }
            set { this["ThicknessMMSInput5"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessMMSCombined {
            get { return ((int)(this["ThicknessMMSCombined"])); }
            set { this["ThicknessMMSCombined"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessAux1 {
            get { return ((int)(this["ThicknessAux1"])); }
            set { this["ThicknessAux1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessAux2 {
            get { return ((int)(this["ThicknessAux2"])); }
            set { this["ThicknessAux2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ThicknessO2 {
            get { return ((int)(this["ThicknessO2"])); }
            set { this["ThicknessO2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("50")]
        public int PosEDA {
            get { return ((int)(this["PosEDA"])); }
            set { this["PosEDA"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("29")]
        public int PosRAW {
            get { return ((int)(this["PosRAW"])); }
            set { this["PosRAW"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("75")]
        public int PosBP {
            get { return ((int)(this["PosBP"])); }
            set { this["PosBP"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public int PosResp1 {
            get { return ((int)(this["PosResp1"])); }
            set { this["PosResp1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("20")]
        public int PosResp2 {
            get { return ((int)(this["PosResp2"])); }
            set { this["PosResp2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("35")]
        public int PosEarRaw {
            get { return ((int)(this["PosEarRaw"])); }
            set { this["PosEarRaw"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("49")]
        public int PosPGraph {
            get { return ((int)(this["PosPGraph"])); }
            set { this["PosPGraph"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("62")]
        public int PosCM {
            get { return ((int)(this["PosCM"])); }
            set { this["PosCM"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("30")]
        public int PosTemp {
            get { return ((int)(this["PosTemp"])); }
            set { this["PosTemp"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("62")]
        public int PosMMSInput1 {
            get { return ((int)(this["PosMMSInput1"])); }
            set { this["PosMMSInput1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("66")]
        public int PosMMSInput2 {
            get { return ((int)(this["PosMMSInput2"])); }
            set { this["PosMMSInput2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("70")]
        public int PosMMSInput3 {
            get { return ((int)(this["PosMMSInput3"])); }
            set { this["PosMMSInput3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("73")]
        public int PosMMSInput4 {
            get { return ((int)(this["PosMMSInput4"])); }
            set { this["PosMMSInput4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("77")]
        public int PosMMSInput5 {
            get { return ((int)(this["PosMMSInput5"])); }
            set { this["PosMMSInput5"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("81")]
        public int PosMMSCombined {
            get { return ((int)(this["PosMMSCombined"])); }
            set { this["PosMMSCombined"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("84")]
        public int PosAux1 {
            get { return ((int)(this["PosAux1"])); }
            set { this["PosAux1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("88")]
        public int PosAux2 {
            get { return ((int)(this["PosAux2"])); }
            set { this["PosAux2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("92")]
        public int PosO2 {
            get { return ((int)(this["PosO2"])); }
            set { this["PosO2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowAutoEDA {
            get { return ((bool)(this["ShowAutoEDA"])); }
            set { this["ShowAutoEDA"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAux1 {
            get { return ((bool)(this["ShowAux1"])); }
            set { this["ShowAux1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowAux2 {
            get { return ((bool)(this["ShowAux2"])); }
            set { this["ShowAux2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowB2BCardio {
            get { return ((bool)(this["ShowB2BCardio"])); }
            set { this["ShowB2BCardio"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowB2BEarClip {
            get { return ((bool)(this["ShowB2BEarClip"])); }
            set { this["ShowB2BEarClip"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowBP {
            get { return ((bool)(this["ShowBP"])); }
            set { this["ShowBP"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowCM {
            get { return ((bool)(this["ShowCM"])); }
            set { this["ShowCM"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowEarRate {
            get { return ((bool)(this["ShowEarRate"])); }
            set { this["ShowEarRate"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowEarRaw {
            get { return ((bool)(this["ShowEarRaw"])); }
            set { this["ShowEarRaw"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMMS1 {
            get { return ((bool)(this["ShowMMS1"])); }
            set { this["ShowMMS1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMMS2 {
            get { return ((bool)(this["ShowMMS2"])); }
            set { this["ShowMMS2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMMS3 {
            get { return ((bool)(this["ShowMMS3"])); }
            set { this["ShowMMS3"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMMS4 {
            get { return ((bool)(this["ShowMMS4"])); }
            set { this["ShowMMS4"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMMS5 {
            get { return ((bool)(this["ShowMMS5"])); }
            set { this["ShowMMS5"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowMMSCombined {
            get { return ((bool)(this["ShowMMSCombined"])); }
            set { this["ShowMMSCombined"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowO2 {
            get { return ((bool)(this["ShowO2"])); }
            set { this["ShowO2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowPGauge {
            get { return ((bool)(this["ShowPGauge"])); }
            set { this["ShowPGauge"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowRawEDA {
            get { return ((bool)(this["ShowRawEDA"])); }
            set { this["ShowRawEDA"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowResp1 {
            get { return ((bool)(this["ShowResp1"])); }
            set { this["ShowResp1"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool ShowResp2 {
            get { return ((bool)(this["ShowResp2"])); }
            set { this["ShowResp2"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool ShowTemperature {
            get { return ((bool)(this["ShowTemperature"])); }
            set { this["ShowTemperature"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool TestMode {
            get { return ((bool)(this["TestMode"])); }
            set { this["TestMode"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("10")]
        public decimal BatchLimit {
            get { return ((decimal)(this["BatchLimit"])); }
            set { this["BatchLimit"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string RootFolder {
            get { return ((string)(this["RootFolder"])); }
            set { this["RootFolder"] = value; }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int CurrentStep {
            get { return ((int)(this["CurrentStep"])); }
            set { this["CurrentStep"] = value; }
        }
    }
}
