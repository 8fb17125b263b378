/*
 * Holds one user-scoped setting, ShowToolBar, which defaults to true, behind a single synchronized
 * instance that Default returns to every caller.
 */
using System.Configuration;

namespace ChartRecorderNET.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());
        public static Settings Default { get { return defaultInstance; } }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowToolBar { get { return (bool)this["ShowToolBar"]; } set { this["ShowToolBar"] = value; } }
    }
}
