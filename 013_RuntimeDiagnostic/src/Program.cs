using System;
using ZalriRio;
using System.Globalization;
using System.Reflection;
using System.Diagnostics;
using Common;
using Microsoft.Win32;
using System.Threading;

namespace RuntimeDiagnostic
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            GlobalErrorForm.Title = "Diagnostic Program";
            GlobalErrorForm.Initialize();
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string limestoneVersion = ZalriRio.DLLVersion.Version();
            // The executable and ZalriRio.dll must carry the same file version; any
            // mismatch stops startup before a window opens.
            if (limestoneVersion != info.FileVersion)
            {
                throw new Exception("Incorrect DLL Version being accessed: I am " + info.FileVersion + " but ZalriRio.dll is " + limestoneVersion);
            }

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            // This sets the UI culture before the main form is constructed, so the form is created
            // under the chosen language.
            SetLanguageMode();
            new CLocale().SetPreferredCulture();
            System.Windows.Forms.Application.Run(new LimestoneDiagnostic());
        }

        /// <summary>
        /// Setting the thread's UI culture needs thread-control permission under code access
        /// security, so it is asserted here.
        /// </summary>
        [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.Assert, ControlThread = true)]
        static private void SetLanguageMode()
        {
            RegistryKey key = Registry.CurrentUser.OpenSubKey(
                "SOFTWARE\\Limestone Technologies\\Language");

            // -1 marks that no language was read; it is the fallback whenever the key or value is
            // missing.
            int lcid = -1;
            if (key != null)
            {
                try
                {
                    // The registry value is unboxed straight to int, so a missing value or a
                    // non-DWORD type throws, and the empty catch leaves lcid at -1.
                    lcid = (int)key.GetValue("SelectLanguageLCID");
                }
                catch
                {
                }
            }

            if (lcid == -1)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            }
            else
            {
                // Passing false ignores the user's Control Panel overrides for that culture; an
                // LCID the system cannot resolve throws, and the catch falls back to en-US.
                try { Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcid, false); }
                catch { Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US"); }
            }
        }
    }
}
