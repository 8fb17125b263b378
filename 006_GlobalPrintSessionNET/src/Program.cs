using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using ZalriRio;

namespace GlobalPrintSessionNET
{
    static class Program
    {
        /// <summary>
        /// The main entry point: GlobalPrintSession session_folder pen_settings_file.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            GlobalErrorForm.Title = "Global Print Session";
            GlobalErrorForm.Initialize();

            // The executable and ZalriRio.dll must have the same file version. If they
            // differ, startup stops before any window is created.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string sLibVersion = DLLVersion.Version();
            if (sLibVersion != fvi.FileVersion)
                throw new Exception("Incorrect DLL Version being accessed: I am " + fvi.FileVersion + " but ZalriRio.dll is " + sLibVersion);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1(args));
        }
    }
}
