/*
 * Runs a hidden host window that takes a session folder and a pen settings file from the command
 * line and opens a PrintingForm listing that session's items. When the user starts printing, the
 * chosen mask and measurement options are saved to SettingsData. The selected printer becomes the
 * system default, and each selected file goes through a PrintingModule while a PrintingProgress
 * window shows progress and allows cancelling. The previous default printer and culture are then
 * restored. Cancelling only saves the two options, and the host closes once the dialog finishes or
 * is disposed.
 */
using Common;
using ZalriRio;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using UtilitiesLibrary;

namespace GlobalPrintSessionNET
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Created only when exactly two arguments are given, and null otherwise.
        /// </summary>
        public PrintingForm PrintingForm;
        public string PenSettingsFile = "";
        public SettingsData SettingsData = new SettingsData();

        public Form1(string []args)
        {
            InitializeComponent();

            // The host is hidden here, and OnVisibleChanged keeps it hidden, so only PrintingForm
            // is ever shown.
            Hide();
            Visible = false;
            Application.DoEvents();
            Application.DoEvents();

            // Usage: GlobalPrintSession session_folder pen_settings_file
            if (args.Length != 2)
            {
                // With the wrong argument count, the host closes before any settings are loaded or
                // a dialog is created.
                Close();
                return;
            }

            SettingsData.Load(Utilities.GetMyPolygraphProConfigurationFile());
            string SessionFolder = args[0];
            // The session name is the last path segment, so "C:\Data\Sess1" gives "Sess1". With no
            // backslash, LastIndexOf gives -1 and the whole string is kept.
            string SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf('\\') + 1);

            PenSettingsFile = args[1];

            PrintingForm = new PrintingForm();
            PrintingForm.MaskSessionDetails = SettingsData.FePrintMaskSessionDetails;
            PrintingForm.ShowMeasurements = SettingsData.FePrintShowMeasurements;
            PrintingForm.BeginPrinting += new EventHandler(PrintingForm_BeginPrinting);
            PrintingForm.CancelPrinting += new EventHandler(PrintingForm_CancelPrinting);
            PrintingForm.Disposed += new EventHandler(PrintingForm_Disposed);
            PrintingForm.SetPrinterList(PrintingModule.ListAllPrinters(), PrintingModule.GetDefaultPrinter());
            // The SessionFolder setter rebuilds the dialog's tree from the folder's Documents and
            // chart files.
            PrintingForm.SessionFolder = SessionFolder;
            PrintingForm.SessionName = SessionName;
            PrintingForm.Visible = true;
            PrintingForm.Activate();
        }

        private void PrintingForm_Disposed(object sender, EventArgs e)
        {
            Close();
        }

        private void PrintingForm_CancelPrinting(object sender, EventArgs e)
        {
            // The checkbox states are copied into SettingsData before saving, so the next run
            // starts with them.
            SettingsData.FePrintMaskSessionDetails = PrintingForm.MaskSessionDetails;
            SettingsData.FePrintShowMeasurements = PrintingForm.ShowMeasurements;
            SettingsData.Save();
            Close();
        }

        private void PrintingForm_BeginPrinting(object sender, EventArgs e)
        {
            // Actually print the files here
            PrintingFormInvoked();
            Close();
        }

        public void PrintingFormInvoked()
        {
            // Abort if there are no files to print
            List<string> FilesToBePrinted = PrintingForm.GetFilesToPrint();
            // An empty selection returns before the culture or the default printer is touched.
            if (FilesToBePrinted.Count == 0)
            {
                MessageBox.Show("No files were selected for printing.", "Printing");
                return;
            }

            CLocale locale = new CLocale();
            locale.SetPreferredCulture();

            PrintingModule pm = new PrintingModule();
            // An empty path or a missing file falls back to the pen layout of a hidden
            // ChartPenPanel. The layout is read before the panel is hidden, since a pen reports
            // itself not visible while its panel is hidden.
            if (PenSettingsFile.Length > 0 && File.Exists(PenSettingsFile))
                pm.DefaultPenSettings = File.ReadAllText(PenSettingsFile);
            else
            {
                ChartPenPanel cp = new ChartPenPanel();
                pm.DefaultPenSettings = GetPenSettings(cp);
                cp.Visible = false;
            }

            SettingsData.FePrintMaskSessionDetails = PrintingForm.MaskSessionDetails;
            SettingsData.FePrintShowMeasurements = PrintingForm.ShowMeasurements; 
            
            pm.Settings = SettingsData;

            SettingsData.Save();

            // Set the default printer
            string OriginalPrinter = PrintingModule.GetDefaultPrinter();
            // The swap lasts only for the print loop, and the original default printer is put back
            // after it.
            PrintingModule.SetDefaultPrinter(PrintingForm.GetSelectedPrinter());

            // Setup the printing progress window
            PrintingProgress p = new PrintingProgress();
            p.Visible = false;
            // CurrentValue is raised before each file is printed, so with 3 files the bar shows 1,
            // 2 and 3 and reaches Max on the last one.
            p.Max = FilesToBePrinted.Count;
            p.CurrentValue = 0;
            p.Visible = true;
            Application.DoEvents();

            // Print each file
            pm.MaskSessionDetails = SettingsData.FePrintMaskSessionDetails;
            pm.ShowMeasurements = SettingsData.FePrintShowMeasurements;
            foreach (string FileToPrint in FilesToBePrinted)
            {
                p.CurrentFile = FileToPrint;
                p.CurrentValue++;
                pm.PrintFile(FileToPrint);
                // Cancel is checked only after a file is printed, so the current file always
                // finishes. The progress setters call DoEvents, which lets the button click be
                // handled.
                if (p.Cancelled)
                    break;
            }
            p.Visible = false;
            p = null;

            // Restore the original default printer
            PrintingModule.SetDefaultPrinter(OriginalPrinter);
            locale.RestoreCurrentCulture();
        }

        /// <summary>
        /// GetPenSettings converts the ChartPenPanel object "cp" into
        /// text settings that can be inserted into the [PenSettings] section
        /// of the chart file.
        /// </summary>
        /// <param name="cp"></param>
        /// <returns></returns>
        public string GetPenSettings(ChartPenPanel cp)
        {
            CLocale locale = new CLocale();
            locale.SetPreferredCulture();

            // Each pen gives six key=value lines and a blank line. Thickness is fixed at 1, and
            // the value uses four decimals, so 2.5 gives "2.5000".
            StringBuilder List = new StringBuilder();
            foreach (Control c in cp.Controls)
            {
                ChartPen ChartPenCtl = c as ChartPen;
                List.AppendLine("PenName=" + ChartPenCtl.ButtonName);
                List.AppendLine("PenPosition=" + ChartPenCtl.PercentPosition.ToString());
                List.AppendLine("PenVisible=" + (ChartPenCtl.Visible ? "YES" : "NO"));
                List.AppendLine("PenThickness=1");
                List.AppendLine("PenColor=" + ColorToString(ChartPenCtl.Color));
                List.AppendLine("PenValue=" + ChartPenCtl.Value.ToString("F4"));
                List.AppendLine();
            }
            locale.RestoreCurrentCulture();
            return List.ToString();
        }

        /// <summary>
        /// Alpha comes first, so opaque red gives "255,255,0,0".
        /// </summary>
        public string ColorToString(System.Drawing.Color c)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(c.A.ToString() + ",");
            sb.Append(c.R.ToString() + ",");
            sb.Append(c.G.ToString() + ",");
            sb.Append(c.B.ToString());
            return sb.ToString();
        }

        /// <summary>
        /// Any attempt to show the host sets it back to hidden.
        /// </summary>
        private void OnVisibleChanged(object sender, EventArgs e)
        {
            Visible = false;
        }
    }
}
