/*
 * Starts the application. It sets up the global error form, then throws if the ZalriRio library
 * reports a version different from this assembly's file version. It then sets the thread's UI
 * culture from a per-user registry LCID, applies the preferred culture through CLocale, and runs
 * Form1 as the main window.
 */
using System.Diagnostics;
using System.Management;
using System.Reflection;

using System;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Threading;
using Common;

namespace Video_Annotation_Tool
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
            ZalriRio.GlobalErrorForm.Title = "Video Playback/Annotation Tool";
            ZalriRio.GlobalErrorForm.Initialize();

            System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(System.Reflection.Assembly.GetExecutingAssembly().Location);
            string sOtherDLLVersion = ZalriRio.DLLVersion.Version();
            // This is an exact string comparison, so any mismatch throws before a form is shown.
            if (sOtherDLLVersion != myFileVersionInfo.FileVersion)
            {
                throw new Exception("Incorrect DLL Version being accessed: I am " + myFileVersionInfo.FileVersion + " but ZalriRio.dll is " + sOtherDLLVersion);
            }


            Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);

			// The UI culture is chosen before CLocale and Form1 are created.
			SetLanguageMode();

			CLocale locale = new CLocale();
			locale.SetPreferredCulture();

			Application.Run(new Form1());
		}

		[System.Security.Permissions.SecurityPermissionAttribute(System.Security.Permissions.SecurityAction.Assert, Flags = System.Security.Permissions.SecurityPermissionFlag.ControlThread)]
		static void SetLanguageMode()
		{
			RegistryKey Software2 = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Limestone Technologies\\Language");
			int iLCID = -1;

			if (Software2 != null)
			{
				try
				{
					// A missing value returns null and a non-integer value is another type, so the
					// cast throws in both cases and the empty catch leaves iLCID at -1.
					iLCID = (int)Software2.GetValue("SelectLanguageLCID");
				}
				catch
				{

				}
			}

			if (iLCID == -1)
			{
				Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
			}
			else
			{
				// An LCID the runtime does not recognise throws here, which also falls back to
				// en-US; false turns off user overrides of the culture settings.
				try { Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(iLCID, false); }
				catch { Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US"); }
			}
		}
	}
}
