// Stands in for the Utility.ModifyRegistry helper, which cannot be had. Written from its one caller
// (001 SOLREREXForm): named string values under HKEY_CURRENT_USER\SOFTWARE\Limestone Technologies\SOLREREX.
using Microsoft.Win32;

namespace Utility.ModifyRegistry
{
    public class ModifyRegistry
    {
        const string SubKey = "SOFTWARE\\Limestone Technologies\\SOLREREX";

        /// <summary>The value's text, or null when it is not there or cannot be read.</summary>
        public string Read(string KeyName)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(SubKey))
                    return key == null ? null : key.GetValue(KeyName) as string;
            }
            catch { return null; }
        }

        /// <summary>True when the value was stored.</summary>
        public bool Write(string KeyName, string Value)
        {
            try
            {
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(SubKey))
                    key.SetValue(KeyName, Value);
                return true;
            }
            catch { return false; }
        }
    }
}
