using System;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Globalization;
using Common;
using ZalriRio;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using System.Security.Permissions;

namespace Limestone_RelativeMagnitude
{
    static class Program
    {
        public class MyApp : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
        {
            protected override void OnCreateMainForm()
            {
                // Command-line arguments from the VB application framework, without the exe path,
                // go straight to MainForm.
                string[] MyCommandLineArgs = this.CommandLineArgs.ToArray<string>();
                this.MainForm = new MainForm(MyCommandLineArgs);
            }
        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Tell the error form the name of the application so it shows
            // a helpful name on the error form.
            GlobalErrorForm.Title = "Limestone-RelativeMagnitude";
            // Tell the error form we want it to catch all unhandled errors.
            ZalriRio.GlobalErrorForm.Initialize();

            // Get version info about the currently executing assembly.
            FileVersionInfo assemblyVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            // Get version info for the DLL.
            string dllVersion = ZalriRio.DLLVersion.Version();
            // If versions don't match, fail.
            if (dllVersion != assemblyVersionInfo.FileVersion)
            {
                // The check compares the exe's file version with the shared DLL's version. Any
                // mismatch stops startup before the UI is created.
                throw new Exception("Incorrect DLL Version being accessed: I am " + assemblyVersionInfo.FileVersion + " but ZalriRio.dll is " + dllVersion);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SetLanguageMode();

            // This culture comes after the language mode; judging by the shown names, it covers
            // formatting, while the UI language comes from the registry value above.
            CLocale scorerLocale = new Common.CLocale();
            scorerLocale.SetPreferredCulture();

            MyApp myApp = new MyApp();
            myApp.Run(args);
        }

        /// <summary>
        /// Thread culture changes need ControlThread permission. The registry key is optional.
        /// </summary>
        [SecurityPermissionAttribute(SecurityAction.Assert, Flags = SecurityPermissionFlag.ControlThread)]
        static void SetLanguageMode()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Limestone Technologies\Language"))
            {
                int lcid = -1;
                if (key != null)
                {
                    try
                    {
                        // A missing or non-integer value falls back to en-US. The catch covers the
                        // cast failing on a value of another type.
                        if (key.GetValue("SelectLanguageLCID") != null)
                            lcid = (int)key.GetValue("SelectLanguageLCID");
                    }
                    catch { }
                }
                if (lcid == -1)
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                else
                    try { Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcid); }
                    catch { Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US"); }
            }
        }
    }
}
