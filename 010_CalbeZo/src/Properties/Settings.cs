using System.Configuration;

namespace CalbeZo.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// The synchronized wrapper makes one shared instance usable from several threads.
        /// </summary>
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());
        public static Settings Default { get { return defaultInstance; } }

        [ApplicationScopedSetting]
        [DefaultSettingValue("v2.9.0.0")]
        public string CommericalVersion { get { return (string)this["CommericalVersion"]; } }
    }
}
