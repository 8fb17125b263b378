/*
 * Stores two boolean flags in the current user's application registry key as the strings "True" or
 * "False". A getter returns false when the value is missing, is not a string, or does not parse as
 * a boolean. The getter and setter of each property share one key string, so changing only one of
 * them loses the stored value.
 */
using System;
using System.Windows.Forms;

namespace CalbeZo
{
    static class CustomSettings
    {
        /// <summary>
        /// Track if the user has acknowledged the disclaimer.
        /// </summary>
        public static bool AcknowledgedDisclaimer
        {
            get
            {
                try { return Convert.ToBoolean((string)Application.UserAppDataRegistry.GetValue("AckowledgedDisclaimer", "False")); }
                catch (Exception)
                { return false; }
            }
            set
            {
                Application.UserAppDataRegistry.SetValue("AckowledgedDisclaimer", (value == true ? "True" : "False"));
            }
        }
        public static bool AdvancedOptions
        {
            get
            {
                try { return Convert.ToBoolean((string)Application.UserAppDataRegistry.GetValue("AdvancedOptions", "False")); }
                catch (Exception)
                { return false; }
            }
            set
            {
                Application.UserAppDataRegistry.SetValue("AdvancedOptions", (value == true ? "True" : "False"));
            }
        }
    }
}
