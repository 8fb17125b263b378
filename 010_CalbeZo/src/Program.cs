/*
 * Starts the scoring program. It sets up the shared error form, refuses to run when the ZalriRio
 * library's version differs from this executable's file version, applies the saved UI language,
 * asks once for the disclaimer, then runs the report window.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace CalbeZo
{
    static class Program
    {
        /// <summary>
        /// The main entry point: CalbeZo.exe "&lt;session&gt;\LTScoringConfig.xml" "&lt;configuration folder&gt;".
        /// </summary>
        [STAThread]
        static void Main()
        {
            ZalriRio.GlobalErrorForm.Title = "CalbeZo";
            ZalriRio.GlobalErrorForm.Initialize();

            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string dllVersion = ZalriRio.DLLVersion.Version();
            if (dllVersion != fvi.FileVersion)
            {
                throw new Exception("Incorrect DLL Version being accessed: I am " + fvi.FileVersion + " but ZalriRio.dll is " + dllVersion);
            }

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The UI culture is set before any form is created, since forms read their localized
            // resources when they are built.
            SetLanguageMode();
            (new Common.CLocale()).SetPreferredCulture();

            // The OSS-3 disclaimer must be accepted (once per user) before any report is made.
            if (!CustomSettings.AcknowledgedDisclaimer)
            {
                using (AcknowledgeDisclaimer disclaimer = new AcknowledgeDisclaimer())
                {
                    // Declining ends the program without setting the flag, so the dialog appears
                    // again at the next start.
                    if (disclaimer.ShowDialog() != DialogResult.OK)
                        return;
                }
                CustomSettings.AcknowledgedDisclaimer = true;
            }

            Application.Run(new ScoringReports());
        }

        [SecurityPermission(SecurityAction.Assert, ControlThread = true)]
        private static void SetLanguageMode()
        {
            // -1 means no saved choice. A missing or non-integer value leaves it unchanged,
            // because the failed cast is swallowed.
            int lcid = -1;
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Limestone Technologies\\Language"))
                if (key != null) try { lcid = (int)key.GetValue("SelectLanguageLCID"); }
                    catch { }

            // Both no saved choice and an LCID that no culture matches end up in en-US.
            if (lcid == -1) Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
            else try { Thread.CurrentThread.CurrentUICulture = new CultureInfo(lcid, false); }
                catch { Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US"); }
        }
    }
}
