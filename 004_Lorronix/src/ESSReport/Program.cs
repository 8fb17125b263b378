using ZalriRio;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace ESSReport
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            GlobalErrorForm.Title = "ESSReport";
            GlobalErrorForm.Initialize();


            // The executable and ZalriRio.dll must have the same file version. If they
            // differ, startup stops before any window is created.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string sLibVersion = DLLVersion.Version();
            if ( sLibVersion != fvi.FileVersion )
                throw new Exception("Incorrect DLL Version being accessed: I am " + fvi.FileVersion + " but ZalriRio.dll is " + sLibVersion);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The culture is set before the main form is built, so the form is created under the
            // preferred culture.
            Common.CLocale cLocale = new Common.CLocale();
            cLocale.SetPreferredCulture();

            Application.Run(new ESSReport());
        }
    }
}
