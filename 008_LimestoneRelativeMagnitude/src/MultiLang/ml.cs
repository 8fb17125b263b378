/*
 * Returns localised strings from the Limestone_RelativeMagnitude.MultiLang resources in this
 * assembly, looked up by "_" plus an integer ID. The resource manager is created once in the
 * static constructor. ml_UseCulture changes the current thread's UI culture, which chooses the
 * language of every later lookup on that thread.
 */
using System.Windows.Forms;
namespace MultiLang
{
    internal class ml
    {
        private static string RootNamespace;
        private static System.Resources.ResourceManager ResMgr;
        public static string[] SupportedCultures;

        static ml()
        {
            RootNamespace = "Limestone_RelativeMagnitude";
            SupportedCultures = new string[]{"ar", "es", "fr", "he", "ko", "pl", "ru", "th", "id", "en-US", "en-CA", "zh"};
            if (RootNamespace.Length > 0)
            {
                // The base name has to equal the embedded resource's full name, or each lookup
                // fails.
                ResMgr = new System.Resources.ResourceManager(RootNamespace + ".MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            }
            else
            {
                ResMgr = new System.Resources.ResourceManager("MultiLang", System.Reflection.Assembly.GetExecutingAssembly());
            }
        }

        public static void ml_UseCulture(System.Globalization.CultureInfo ci)
        {
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Text is not used. The result depends only on StringID.
        /// </summary>
        public static string ml_string(int StringID, string Text)
        {
            return ml_resource(StringID);
        }

        public static string ml_resource(int StringID)
        {
            return ResMgr.GetString("_" + StringID);
        }
    }
}
