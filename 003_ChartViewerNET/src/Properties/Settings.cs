/*
 * Keeps per-user viewer preferences as bool values through the .NET application settings system:
 * whether the toolbar shows and the four scoring-form question-type filters.
 */
using System.Configuration;

namespace ChartViewerNET.Properties
{
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// One Synchronized instance is shared by the whole program through Default, so it can be
        /// used from several threads.
        /// </summary>
        static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());
        public static Settings Default { get { return defaultInstance; } }

        /// <summary>
        /// Each property reads and writes the indexer under its own name. A user with no stored
        /// value gets True, and changes persist only when Save is called on the instance.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ShowToolbar { get { return (bool)this["ShowToolbar"]; } set { this["ShowToolbar"] = value; } }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ScoringForm_RelevantQ { get { return (bool)this["ScoringForm_RelevantQ"]; } set { this["ScoringForm_RelevantQ"] = value; } }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ScoringForm_ComparisonQ { get { return (bool)this["ScoringForm_ComparisonQ"]; } set { this["ScoringForm_ComparisonQ"] = value; } }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ScoringForm_IrrelevantQ { get { return (bool)this["ScoringForm_IrrelevantQ"]; } set { this["ScoringForm_IrrelevantQ"] = value; } }

        [UserScopedSetting]
        [DefaultSettingValue("True")]
        public bool ScoringForm_OtherQ { get { return (bool)this["ScoringForm_OtherQ"]; } set { this["ScoringForm_OtherQ"] = value; } }
    }
}
