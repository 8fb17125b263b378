/*
 * Starts the Windows Forms application. It picks the UI culture from a per-user registry LCID,
 * falling back to en-US, applies the locale's preferred culture, and then runs the main form. It
 * also defines event arguments that carry a changed flag.
 */
using System;
using System.Windows.Forms;
using System.Globalization;	
using System.Threading;
using Microsoft.Win32;
using System.Security;
using System.Security.Permissions;
using Common;

namespace MultivideoWindow
{
	public class PropertiesChangedEventArgs : EventArgs
	{
		public bool bChanged;
		
		public PropertiesChangedEventArgs()
		{
		}
	}

    /// <summary>
    /// The program's entry point. 
    /// </summary>
	static class Program
    {
		

        [STAThread]
        static void Main(string[] args)
        {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// The culture is set before Form1 is constructed, so the form's localized resources
			// load in the chosen language.
			SetLanguageMode();
			CLocale locale = new CLocale();
			locale.SetPreferredCulture();
			Application.Run(new Form1());
        }
		
		[SecurityPermissionAttribute(SecurityAction.Assert, Flags=SecurityPermissionFlag.ControlThread)]
		static void SetLanguageMode()
		{
			RegistryKey regKeyLanguage = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\WelleZa\Language");
			int langCode = -1;
			
			if(regKeyLanguage != null)
			{
				try
				{
					// The cast throws if the value is absent (null) or not an integer, and the
					// empty catch then leaves langCode at -1.
					langCode = (int)regKeyLanguage.GetValue("SelectLanguageLCID");
				}
				catch
				{
					
				}
			}
			
			if(langCode == -1)	// default to English-US
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
			else
			{
				try
				{
					// An LCID that .NET cannot map throws here, so this path also falls back to
					// en-US.
					Thread.CurrentThread.CurrentUICulture = new CultureInfo(langCode, false);
				}
				catch
				{
					Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
				}
			}
		}
    }
}
