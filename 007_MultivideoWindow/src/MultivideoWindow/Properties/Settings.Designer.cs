namespace MultivideoWindow.Properties {

    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        // Mono writes a setting still at its default as an empty value, which reads back empty (the channel captions
        // were gone at the next start): each value is set before saving, so that it is written.
        protected override void OnSettingsSaving(object sender, global::System.ComponentModel.CancelEventArgs e) {
            foreach (global::System.Configuration.SettingsPropertyValue v in PropertyValues) v.PropertyValue = v.PropertyValue;
            base.OnSettingsSaving(sender, e);
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Channel1Enabled {
            get {
                return ((bool)(this["Channel1Enabled"]));
            }
            set {
                this["Channel1Enabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Channel2Enabled {
            get {
                return ((bool)(this["Channel2Enabled"]));
            }
            set {
                this["Channel2Enabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool Channel3Enabled {
            get {
                return ((bool)(this["Channel3Enabled"]));
            }
            set {
                this["Channel3Enabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Channel1VertFlipVideo {
            get {
                return ((bool)(this["Channel1VertFlipVideo"]));
            }
            set {
                this["Channel1VertFlipVideo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Channel2VertFlipVideo {
            get {
                return ((bool)(this["Channel2VertFlipVideo"]));
            }
            set {
                this["Channel2VertFlipVideo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool Channel3VertFlipVideo {
            get {
                return ((bool)(this["Channel3VertFlipVideo"]));
            }
            set {
                this["Channel3VertFlipVideo"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool TimeStampEnabled {
            get {
                return ((bool)(this["TimeStampEnabled"]));
            }
            set {
                this["TimeStampEnabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("True")]
        public bool AnnotationsEnabled {
            get {
                return ((bool)(this["AnnotationsEnabled"]));
            }
            set {
                this["AnnotationsEnabled"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool VideoPreviewOnly {
            get {
                return ((bool)(this["VideoPreviewOnly"]));
            }
            set {
                this["VideoPreviewOnly"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int ProgramMode {
            get {
                return ((int)(this["ProgramMode"]));
            }
            set {
                this["ProgramMode"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("15")]
        public int TargetFrameRate {
            get {
                return ((int)(this["TargetFrameRate"]));
            }
            set {
                this["TargetFrameRate"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("640")]
        public int TargetVideoWidth {
            get {
                return ((int)(this["TargetVideoWidth"]));
            }
            set {
                this["TargetVideoWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("480")]
        public int TargetVideoHeight {
            get {
                return ((int)(this["TargetVideoHeight"]));
            }
            set {
                this["TargetVideoHeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int TargetVideoSizeIndex {
            get {
                return ((int)(this["TargetVideoSizeIndex"]));
            }
            set {
                this["TargetVideoSizeIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("640 x 480")]
        public string TargetVideoSizeName {
            get {
                return ((string)(this["TargetVideoSizeName"]));
            }
            set {
                this["TargetVideoSizeName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("1")]
        public int VideoQuality {
            get {
                return ((int)(this["VideoQuality"]));
            }
            set {
                this["VideoQuality"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int SnapshotCameraSelect {
            get {
                return ((int)(this["SnapshotCameraSelect"]));
            }
            set {
                this["SnapshotCameraSelect"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int NormalModeAudioDeviceIndex {
            get {
                return ((int)(this["NormalModeAudioDeviceIndex"]));
            }
            set {
                this["NormalModeAudioDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NormalModeAudioDeviceName {
            get {
                return ((string)(this["NormalModeAudioDeviceName"]));
            }
            set {
                this["NormalModeAudioDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string NormalModeCaption {
            get {
                return ((string)(this["NormalModeCaption"]));
            }
            set {
                this["NormalModeCaption"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Channel1AudioDeviceIndex {
            get {
                return ((int)(this["Channel1AudioDeviceIndex"]));
            }
            set {
                this["Channel1AudioDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Channel2AudioDeviceIndex {
            get {
                return ((int)(this["Channel2AudioDeviceIndex"]));
            }
            set {
                this["Channel2AudioDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Channel3AudioDeviceIndex {
            get {
                return ((int)(this["Channel3AudioDeviceIndex"]));
            }
            set {
                this["Channel3AudioDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Channel1VideoDeviceIndex {
            get {
                return ((int)(this["Channel1VideoDeviceIndex"]));
            }
            set {
                this["Channel1VideoDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Channel2VideoDeviceIndex {
            get {
                return ((int)(this["Channel2VideoDeviceIndex"]));
            }
            set {
                this["Channel2VideoDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Channel3VideoDeviceIndex {
            get {
                return ((int)(this["Channel3VideoDeviceIndex"]));
            }
            set {
                this["Channel3VideoDeviceIndex"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Channel1AudioDeviceName {
            get {
                return ((string)(this["Channel1AudioDeviceName"]));
            }
            set {
                this["Channel1AudioDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Channel2AudioDeviceName {
            get {
                return ((string)(this["Channel2AudioDeviceName"]));
            }
            set {
                this["Channel2AudioDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Channel3AudioDeviceName {
            get {
                return ((string)(this["Channel3AudioDeviceName"]));
            }
            set {
                this["Channel3AudioDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Channel1VideoDeviceName {
            get {
                return ((string)(this["Channel1VideoDeviceName"]));
            }
            set {
                this["Channel1VideoDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Channel2VideoDeviceName {
            get {
                return ((string)(this["Channel2VideoDeviceName"]));
            }
            set {
                this["Channel2VideoDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string Channel3VideoDeviceName {
            get {
                return ((string)(this["Channel3VideoDeviceName"]));
            }
            set {
                this["Channel3VideoDeviceName"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Video In 1")]
        public string Channel1Caption {
            get {
                return ((string)(this["Channel1Caption"]));
            }
            set {
                this["Channel1Caption"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Video In 2")]
        public string Channel2Caption {
            get {
                return ((string)(this["Channel2Caption"]));
            }
            set {
                this["Channel2Caption"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("Video In 3")]
        public string Channel3Caption {
            get {
                return ((string)(this["Channel3Caption"]));
            }
            set {
                this["Channel3Caption"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Form1VideoWidth {
            get {
                return ((int)(this["Form1VideoWidth"]));
            }
            set {
                this["Form1VideoWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Form1VideoHeight {
            get {
                return ((int)(this["Form1VideoHeight"]));
            }
            set {
                this["Form1VideoHeight"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Form1AudioWidth {
            get {
                return ((int)(this["Form1AudioWidth"]));
            }
            set {
                this["Form1AudioWidth"] = value;
            }
        }

        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("0")]
        public int Form1AudioHeight {
            get {
                return ((int)(this["Form1AudioHeight"]));
            }
            set {
                this["Form1AudioHeight"] = value;
            }
        }
    }
}
