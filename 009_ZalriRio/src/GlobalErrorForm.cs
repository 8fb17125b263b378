using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using System.Text;
using UtilitiesLibrary;

namespace ZalriRio
{
    /// <summary>
    /// An object used to log and display unhandled exceptions.
    /// </summary>
    /// <remarks>
    /// DO NOT derive a new class from GlobalErrorForm.
    /// DO NOT instantiate GlobalErrorForm in your application.  All functions and methods for logging and display are 'static'.
    /// </remarks>
    public partial class GlobalErrorForm : Form
    {
        #region VARIABLES
        /// <summary>Caption to be used on the message box, etc</summary>
        public static string Title { get; set; }
        #endregion

        #region INSTANTIATION
        /// <summary>
        /// DO NOT INSTANTIATE GlobalErrorForm.
        /// </summary>
        public GlobalErrorForm()
        {
            InitializeComponent();
            // The constructor always throws once the designer setup has run, so any attempt to
            // create this form fails; only the static members are meant to be used.
            throw new Exception("Do not instantiate GlobalErrorForm.  Use the static functions and properties instead.");
        }
        #endregion

        #region PUBLIC FUNCTIONS
        /// <summary>
        /// Initializes the error handling on the form.
        /// </summary>
        public static void Initialize()
        {
            // Initialize must run before the first window is created, because Windows Forms
            // rejects SetUnhandledExceptionMode once controls exist.
            Application.ThreadException += new ThreadExceptionEventHandler(Form1_UIThreadException);
            // CatchException sends UI-thread exceptions to the ThreadException handler above
            // instead of letting them end the process.
            Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
            // Covers exceptions from threads that ThreadException does not see, such as worker
            // threads.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }

        /// <summary>
        /// Writes directly to the diagnostic log.
        /// </summary>
        /// <param name="Msg"></param>
        public static void Log(string Msg)
        {
            try
            {
                // Save current culture, and change to en-US for writing to diagnostic log.
                System.Globalization.CultureInfo currentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
                // Get Path to diagnostic log
                string FileName = Utilities.GetMyPolygraphProConfigurationFolder() + "\\" + "Diagnostic_Log.txt";
                // Append message string to diagnostic log
                StringBuilder sb = new StringBuilder();
                DateTime dt = DateTime.Now;
                sb.Append(dt.ToLocalTime().ToShortDateString() + " " + dt.ToLocalTime().ToShortTimeString()
                      + " - " + GlobalErrorForm.Title + ": ");
                sb.AppendLine(Msg);
                // AppendAllText creates the log file if it does not exist. ASCII encoding turns
                // any non-ASCII character in the message into '?'.
                System.IO.File.AppendAllText(FileName, sb.ToString(), Encoding.ASCII);
                // Restore culture.
                System.Threading.Thread.CurrentThread.CurrentUICulture = currentUICulture;
            }
            catch (Exception ex)    // Catch all exceptions...
            {
                // Any failure to write the log is shown to the user and never thrown to the
                // caller, since Log is called from the exception handlers below.
                System.Windows.Forms.MessageBox.Show("Error Writing Diagnostic_Log.txt " + ex.Message);
            }
        }
        #endregion

        #region PRIVATE FUNCTIONS
        /// <summary>
        /// Occurs when an application encounters an uncaught thread exception. 
        /// This event allows your Windows Forms application to handle otherwise 
        /// unhandled exceptions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="t"></param>
        private static void Form1_UIThreadException(object sender, ThreadExceptionEventArgs t)
        {
            DialogResult result = ShowThreadExceptionDialog(Title, t.Exception);
            // Only Abort exits. Retry and Ignore both return and let the application keep running.
            if (result == DialogResult.Abort)
                System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Handler for unhandled exceptions.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;
            string errorMsg = "An application error occurred. Please contact Example Support via support@support.example or 555-0100 with the following information:\r\n\r\n";
            errorMsg = errorMsg + ex.Message + "\n\nStack Trace:\n" + ex.StackTrace;
            // The full text with stack trace goes only to the log; the message box shows just a
            // short caption.
            Log(errorMsg);
            MessageBox.Show("Fatal " + Title + " Error", "Fatal " + Title + " Error",
                                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            System.Windows.Forms.Application.Exit();
        }

        /// <summary>
        /// Creates and displays the error message.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="e"></param>
        /// <returns></returns>
        private static DialogResult ShowThreadExceptionDialog(string title, Exception e)
        {
            string errorMsg = "An application error occurred. Please contact Example Support via support@support.example or 555-0100 with the following information:\r\n\r\n";
            string errorMsgSmall = errorMsg;
            // The logged text carries the stack trace, while the text shown to the user carries
            // only the message and a pointer to the log.
            errorMsg = errorMsg + e.Message + "\r\n\r\nStack Trace:\r\n" + e.StackTrace + "\r\n";
            errorMsgSmall = errorMsgSmall + e.Message + "\r\n\r\nDetailed information has been written in the Diagnostic Log.";
            Log(errorMsg);
            return MessageBox.Show((errorMsgSmall), title, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);
        }
        #endregion
    }
}
