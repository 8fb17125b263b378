/*
 * Starts the application. It sets up the global error form and refuses to run when the version
 * reported by ZalriRio differs from this executable's file version. It then sets the UI culture
 * from a per-user registry value and hands control to MyApp, whose base class shows SplashForm and
 * builds SOLREREXForm with the command-line arguments.
 */
using System;
using System.Linq;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;

using MultiLang;

namespace SOLREREX
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{

            ZalriRio.GlobalErrorForm.Title = "SOLREREX";
            ZalriRio.GlobalErrorForm.Initialize();


            System.Diagnostics.FileVersionInfo fvi;
            fvi = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string dllVersion = ZalriRio.DLLVersion.Version();
            // This is an exact string comparison, so both must report identical version text; a
            // mismatch throws before any window exists.
            if (dllVersion != fvi.FileVersion)
            {
                throw new System.Exception("Incorrect DLL Version being accessed: I am " + fvi.FileVersion + " but ZalriRio.dll is " + dllVersion);
            }


			Application.EnableVisualStyles();
			// This must run before the first window is created, which is why it comes before MyApp
			// starts.
			Application.SetCompatibleTextRenderingDefault(false);
            // The culture is set on the main thread before any form is built, so the forms pick it
            // up.
            SetLanguageMode();
            (new Common.CLocale()).SetPreferredCulture();

			MyApp app = new MyApp();
			app.Run(args);
		}

        [SecurityPermission(SecurityAction.Assert, ControlThread = true)]
        private static void SetLanguageMode()
        {
            Microsoft.Win32.RegistryKey NaiveUserKey;
            // A missing key leaves NaiveUserKey null and the language at en-US.
            NaiveUserKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("SOFTWARE\\Limestone Technologies\\Language");
    
            int myLCID = -1;//read information from registry
            // The cast throws when the value is absent or not a 32-bit integer, and the catch
            // leaves myLCID at -1.
            if (NaiveUserKey != null) try { myLCID = (int)NaiveUserKey.GetValue("SelectLanguageLCID"); }
            catch { }

            // An LCID that CultureInfo rejects also falls back to en-US, so a UI culture is set on
            // every path; passing false ignores the user's overrides of that culture's settings.
            if (myLCID == -1) { System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US"); }
            else try { System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(myLCID,false); }
                catch { System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US"); }
        }

		public class MyApp : Microsoft.VisualBasic.ApplicationServices.WindowsFormsApplicationBase
		{
			protected override void OnCreateSplashScreen()
			{
				SplashScreen = new SplashForm();
			}

			protected override void OnCreateMainForm()
			{
                // This sleep allows the file locks to be cleaned up after first serialization
                System.Threading.Thread.Sleep(4000);
                // CommandLineArgs is a read-only collection, and ToArray gives the form a plain
                // string array.
                string[] sCommands = this.CommandLineArgs.ToArray();
                MainForm = new SOLREREXForm(sCommands);
			}
		}
	}



}
