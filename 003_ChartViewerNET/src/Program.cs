/*
 * Starts the chart viewer: sets up the global error form, stops when the library's reported
 * version differs from this executable's file version, then applies visual styles, sets the UI
 * culture from a per-user registry setting and the preferred culture, and runs the main window.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Globalization;
using System.Threading;
using Common;
using ZalriRio;
using System.Reflection;

namespace ChartViewerNET
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            GlobalErrorForm.Title = "ChartViewer";                   // Choose a new title
            GlobalErrorForm.Initialize();

            FileVersionInfo VersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string S = DLLVersion.Version();
            if (S != VersionInfo.FileVersion)
            {
                throw new Exception("Incorrect DLL Version being accessed: I am " + VersionInfo.FileVersion + " but ZalriRio.dll is " + S);
            }

            // These two calls must come before the first window is created.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            SetLanguageMode();
            CLocale Locale = new CLocale();
            Locale.SetPreferredCulture();
            Application.Run(new ChartViewer());
        }
        [SecurityPermissionAttribute(SecurityAction.Assert, Flags = SecurityPermissionFlag.ControlThread)]
        private static void SetLanguageMode()
        {
            RegistryKey Key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\WelleZa\Language");
            // -1 means no language was chosen and stays when the registry key is absent, giving
            // en-US.
            int LCID = -1;
            if (Key != null)
            {
                LCID = (int)Key.GetValue("SelectLanguageLCID");
            }
            if (LCID == -1)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");           // set to English
            }
            else
            {
                // An LCID the system does not know makes the constructor throw, and the catch
                // falls back to en-US.
                try { Thread.CurrentThread.CurrentUICulture = new CultureInfo(LCID, false); }
                catch { Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US"); }
            }
        }

    }
}
