using System;
using System.Windows.Forms;
using ZalriRio;


namespace PDFConversionUtility
{
    static class Program
    {

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // We want a generic error handling handler across the system.  It is called GlobalErrorForm.
            GlobalErrorForm.Title = "PDF Conversion Utility";
            GlobalErrorForm.Initialize();

            // This should be in any DLL we use.  It allows us to verify we are using the right DLL.
            // Every app that uses the DLL should have this code... and it should be the first code
            // that is run to make sure we are using the right DLL.
            System.Diagnostics.FileVersionInfo fileInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string dllVersion = ZalriRio.DLLVersion.Version();
            // This is an exact string comparison, so any difference in version text throws before
            // visual styles or the main form are set up.
            if (dllVersion != fileInfo.FileVersion)
            {
                throw new Exception("Incorrect DLL Version being accessed: I am " + fileInfo.FileVersion + " but ZalriRio.dll is " + dllVersion);
            }

            Application.EnableVisualStyles();
            // This must run before any window is created, so it stays ahead of the culture step
            // and the main form.
            Application.SetCompatibleTextRenderingDefault(false);

            // The preferred culture is set before the main form is constructed.
            Common.CLocale pspLocale = new Common.CLocale();
            pspLocale.SetPreferredCulture();

            Application.Run(new PDFConversion());
        }
    }
}
