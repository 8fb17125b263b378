using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using ZalriRio;

namespace Session_Details_Designer
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the version check, then the main window on the configured
        /// Details.txt.
        /// </summary>
        [STAThread]
        static void Main()
        {
            GlobalErrorForm.Title = "Session Details Designer";
            GlobalErrorForm.Initialize();

            // The executable and ZalriRio.dll must have the same file version. If they
            // differ, startup stops before any window is created.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string sLibVersion = DLLVersion.Version();
            if (sLibVersion != fvi.FileVersion)
                throw new Exception("Incorrect DLL Version being accessed: I am " + fvi.FileVersion + " but ZalriRio.dll is " + sLibVersion);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Common.CLocale cLocale = new Common.CLocale();
            cLocale.SetPreferredCulture();

            Application.Run(new MainForm());
        }
    }
}
