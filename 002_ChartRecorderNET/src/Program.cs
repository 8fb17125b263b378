/*
 * Starts the application. It sets up the global error form, then stops with an exception unless
 * the ZalriRio library reports exactly this executable's file version. It then takes the UI
 * culture from a per-user registry setting, enables visual styles, applies the preferred culture
 * and runs the main ChartRecorder form until that form closes.
 */
using ZalriRio;
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using Common;
using Microsoft.Win32;
using System.Threading;

namespace ChartRecorderNET
{
    static class Program
    {
        /// <summary>
        /// Point d'entrée principal de l'application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // FSD 6_1.14.1 add dll to track errors
            GlobalErrorForm.Title = "ChartRecorder";
            GlobalErrorForm.Initialize();

            FileVersionInfo myFileVersionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            String s = DLLVersion.Version();
            // The version strings are compared exactly, so any difference throws before any window
            // is opened.
            if (s != myFileVersionInfo.FileVersion)
            {
                // if the DLL is wrong, we cannot open the box to complain about it, as the code will fail above, so force a failure
                throw new Exception("Incorrect DLL Version being accessed: I am " + myFileVersionInfo.FileVersion + " but ZalriRio.dll is " + s);
            }

            // The UI culture is set before any form is built, so the forms created later load
            // their resources in that language.
            SetLanguageMode();

            Application.EnableVisualStyles();
            // Windows Forms requires this call before the first window is created, which is why it
            // comes before Application.Run.
            Application.SetCompatibleTextRenderingDefault(false);
            
            CLocale Locale = new CLocale();  // not enable dynamic language
            Locale.SetPreferredCulture();

            Application.Run(new ChartRecorder());
        }

        [System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.ControlThread)]
        private static void SetLanguageMode()
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Limestone Technologies\\Language");
            // A value of -1 means no setting, and it is also the result when the key or the value
            // is missing.
            int iLCID = -1;
            if (rk != null)
                iLCID = (int)rk.GetValue("SelectLanguageLCID", -1);
            if (iLCID == -1)
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
            else
                try { System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(iLCID, false); }
                catch { System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US"); }
        }
    }
}
