/*
 * Maps numeric string IDs to localized text from the ChartRecorderNET assembly's embedded
 * MultiLang resources. The static constructor runs once, before any member is first used, and
 * builds the single shared ResourceManager. ml_UseCulture picks the culture for the calling
 * thread, and ml_string and ml_resource both end in the same lookup.
 */
namespace ChartRecorderNET {

    using System;
    using System.Reflection;
    using System.Globalization;
    using System.Resources;
    using System.Threading;

    internal class Localizer {

        private static string RootNamespace;
        private static System.Resources.ResourceManager ResMgr;
        public static string[] SupportedCultures;

        static Localizer() {
            RootNamespace = "ChartRecorderNET";
            SupportedCultures = new string[] { "ar", "es", "fr", "he", "ko", "pl", "ru", "th", "id", "en-US", "en-CA", "zh" };

            if (RootNamespace.Length > 0) {
                // The base name must match the embedded resource name, here
                // "ChartRecorderNET.MultiLang".
                ResMgr = new System.Resources.ResourceManager(RootNamespace + ".MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            }
            else {
                ResMgr = new System.Resources.ResourceManager("MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            }
        }

        public static void ml_UseCulture(System.Globalization.CultureInfo ci) {
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        public static String ml_string(int StringID, String Text) {
            return ml_resource(StringID);
        }

        public static string ml_resource(int StringID) {
            // The entry name is the ID with a leading underscore, so 7 reads "_7". The lookup
            // follows the current thread's UI culture and falls back to the neutral resources.
            return ResMgr.GetString("_" + StringID.ToString());
        }
    }
}
