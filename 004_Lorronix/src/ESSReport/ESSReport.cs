/*
 * Builds a spreadsheet report from an XML results file and a session folder given on the command
 * line, shows it in a SpreadsheetGear view, and saves it as an .xls file in the session's
 * Documents folder. The constructor runs the whole pipeline in order: check the two arguments,
 * deserialize the XML into an ESSWorkspace, pick the ESSM or standard template by test type, load
 * Details.txt, then fill the template's Input sheet and finalize which sheets stay visible. A
 * failure in the checks, the parse or the template load shows a message box and ends the process
 * with exit code 1. The steps share state through fields: workbook and workbookView are set up
 * before ProcessReport and FinalizeReport use them, and ReportFileName is set during ProcessReport
 * so the close handler can save to the same path. The File menu offers printing, which scales the
 * active sheet to one page wide and two tall, and Exit, which closes the form and so triggers the
 * save on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using System.IO;
using System.Xml.XPath;
using System.Xml.Serialization;

using Lorronix.DetailsTXT;
using Common;

namespace ESSReport
{
    /// <summary>
    /// Windows Forms window that does all of its work in the constructor, so once construction
    /// completes the workbook has already been filled and saved once.
    /// </summary>
    public class ESSReport : System.Windows.Forms.Form
    {
        #region Report objects
        /// <summary>
        /// Full command line from Environment.GetCommandLineArgs, so element 0 is the program
        /// itself and the two real arguments sit at indexes 1 and 2.
        /// </summary>
        public string[] args;
        /// <summary>
        /// Path of the XML file deserialized into ESSWorkspace; its file name also supplies the
        /// suffix of the saved report's name.
        /// </summary>
        public string InputFile;
        /// <summary>
        /// Session folder; Details.txt is read from it, the report is written to its Documents
        /// subfolder, and its last path segment becomes the session name in the report file name.
        /// </summary>
        public string SessionFolder;
        /// <summary>
        /// Full path of the saved report, set near the end of ProcessReport and reused by the
        /// FormClosing handler to save again to the same file.
        /// </summary>
        public string ReportFileName;
        /// <summary>
        /// Copied from ESSWorkspace.testtype; FinalizeReport upper-cases it and compares it with
        /// fixed sheet-type names to decide which sheet stays visible.
        /// </summary>
        public string TestType = "";
        /// <summary>
        /// True when TestType starts with "ESSM"; it selects the template, the cell layout in
        /// ProcessReport and the set of sheets handled in FinalizeReport.
        /// </summary>
        public Boolean ESSMReportType = false;
        /// <summary>
        /// Session details read from Details.txt; FinalizeReport copies its session name, examinee,
        /// examiner and modify date into the report.
        /// </summary>
        public Lorronix.DetailsTXT.DetailsTXT Details = new Lorronix.DetailsTXT.DetailsTXT();
        /// <summary>
        /// Overwritten by ParseInput with the object deserialized from InputFile.
        /// </summary>
        public ESSWorkspace ESSWorkspace = new ESSWorkspace();
        /// <summary>
        /// Workbook opened from the temporary template copy by LoadSpreadsheet; null before that,
        /// so ProcessReport and FinalizeReport need LoadSpreadsheet to have succeeded first.
        /// </summary>
        public IWorkbook workbook;
        #endregion
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        /// <summary>
        /// SpreadsheetGear control that displays the workbook; it is created in
        /// InitializeComponent, and the workbook changes in this class are made while holding its
        /// lock.
        /// </summary>
        private WorkbookView workbookView;
        #region Initialization and Main Processing
        /// <summary>
        /// Runs the whole report pipeline; the order matters because each step reads fields set by
        /// the step before it.
        /// </summary>
        public ESSReport()
        {
            // Must run first: it creates workbookView, which LoadSpreadsheet and every later step
            // use.
            InitializeComponent();

            // Parse the arguments
            args = Environment.GetCommandLineArgs();

            // Ensure we have enough arguments
            if (args.Length != 3)
            {
                // Exactly three entries are required, the program path plus the XML input file and
                // the session folder; both fewer and more are rejected.
                MessageBox.Show("Arguments count is invalild.\r\n\r\nArguments: <xml Input File> <session folder>", "ESS Report");
                // Environment.Exit ends the process at once with code 1, so the constructor never
                // returns and the window never appears.
                Environment.Exit(1);
            }

            // Load in the parameters which are the path to the Input file and the current session folder
            InputFile = args[1];
            SessionFolder = args[2];

            //Check the path for the input file
            if (File.Exists(InputFile) == false)
            {
                MessageBox.Show("Input XML file path is invalid.  File doesn't exist:\r\n\r\n" + InputFile, "ESS Report");
                Environment.Exit(1);
            }

            // Check the path for the session folder
            if (Directory.Exists(SessionFolder) == false)
            {
                MessageBox.Show("Session folder is invalid.  Folder doesn't exist:\r\n\r\n" + SessionFolder, "ESS Report");
                Environment.Exit(1);
            }

            // Parse the provided input file into the ESSWorkspace
            if (ParseInput() == false)
            {
                // ParseInput turns any read or deserialization error into false, so a missing
                // field mapping, malformed XML or an unreadable file all end here.
                MessageBox.Show("Fatal error processing the data in the input file.  This should never happen.  Contact support.", "ESS Report");
                Environment.Exit(1);
            }

            // Determine if this is a ESSM report
            TestType = ESSWorkspace.testtype;
            // StartsWith here is case-sensitive, so only an exact upper-case "ESSM" prefix selects
            // the ESSM template; any other value, including "essm", uses the standard template.
            if (TestType.StartsWith("ESSM"))
            {
                ESSMReportType = true;
            }

            // Load the respective report
            if (LoadSpreadsheet(ESSMReportType) == false)
            {
                // LoadSpreadsheet returns false when writing the temporary template copy or
                // opening it as a workbook throws.
                MessageBox.Show("Fatal error loading the spreadsheet.  This should never happen.  Contact support.", "ESS Report");
                Environment.Exit(1);
            }

            //Load the info from the details file
            Details.Load(SessionFolder + "\\Details.txt");

            // Take all collected statistics and place them in the report
            if (ProcessReport() == false)
            {
                // ProcessReport calls FinalizeReport, which reads the Details loaded just above;
                // in the shown code ProcessReport's only return is true, and exceptions it throws
                // are not caught here.
                MessageBox.Show("Fatal error processing the report.  This should never happen.  Contact support.", "ESS Report");
                Application.Exit();
            }
        }

        //Handle the printToolStripMenu click event
        private void printToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The lock is held only while the page setup is changed and is released before
            // printing starts.
            this.workbookView.GetLock();
            // Only the active worksheet's page setup is changed, which after FinalizeReport is the
            // sheet the user is viewing.
            IPageSetup pageSetup = this.workbookView.ActiveWorksheet.PageSetup;

            // Together with FitToPagesWide and FitToPages, this scales the sheet so its content
            // fits one page across and at most two pages down.
            pageSetup.FitToPagesTall = 2;
            pageSetup.FitToPagesWide = 1;
            pageSetup.FitToPages = true;

            //Handle footer margin (pixel problem when printer driver doesn't support margins, these will be default to zero)
            pageSetup.FooterMargin = 0.00;
            pageSetup.BottomMargin = 0.00;

            this.workbookView.ReleaseLock();
            this.workbookView.Print(true);
        }

        //Handle the exitToolStripMenu click event
        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Closing raises FormClosing, whose handler saves the report again before the window
            // goes away.
            this.Close();
        }

        //Load the provided XML report file into the ESSWorkspace
        public bool ParseInput()
        {
            // Load the workspace into an ESSWorkspace object
            try
            {
                // Any exception from reading or deserializing is swallowed and reported as false;
                // the ESSWorkspace field then keeps its previous instance because the assignment
                // never happens.
                ESSWorkspace = LoadESSWorkspace(InputFile);
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        //Deserialize an XML file into an ESSWorkspace
        public ESSWorkspace LoadESSWorkspace(string fileName)
        {
            // Local with the same name as the field; it hides the field inside this method, and
            // the field is only updated by ParseInput from the return value.
            ESSWorkspace ESSWorkspace = null;
            try
            {
                using (StreamReader reader = new StreamReader(fileName))
                {
                    // Reads the whole file as text; StreamReader uses a byte order mark if present
                    // and otherwise reads as UTF-8, and it is closed before deserialization
                    // begins.
                    string content = reader.ReadToEnd();
                    reader.Close();

                    // XmlSerializer maps the XML onto the ESSWorkspace type; elements the type
                    // does not declare are skipped, and members with no matching element keep
                    // their default values.
                    XmlSerializer serializer = new XmlSerializer(typeof(ESSWorkspace));
                    using (TextReader tr = new StringReader(content))
                    {
                        ESSWorkspace = (ESSWorkspace)serializer.Deserialize(tr);
                    }
                }
            }
            catch (Exception e) {
                // Rethrows as a plain Exception carrying only the message text; ParseInput catches
                // it and turns it into false.
                throw new System.Exception(e.Message);
            }
            return ESSWorkspace;
        }

        //Load either the default or ESSM spreadsheet structure into the ESSReport spreadsheet workbook
        public bool LoadSpreadsheet(Boolean useESSM=false)
        {
            // Path.GetTempPath ends with a directory separator, so this is a file named Report.xls
            // directly in the temp folder, and every run writes the same file.
            string XLSFile = Path.GetTempPath() + "Report.xls";

            // Load in the approperiate resource file
            workbookView.GetLock();
            MemoryStream ms= null;
            // Both templates are embedded resources; FinalizeReport expects the ESSM one to
            // contain the Appendix, Naratives, Calculations, Diagnostic and Multi-issue sheets,
            // and the ESS2 one the Advanced Options, Lookup Tables, Event Specific and MultiTests
            // sheets, each alongside an Input sheet.
            if (useESSM)
            {
                ms = new MemoryStream(Properties.Resources.ESSM);
            }
            else
            {
                ms = new MemoryStream(Properties.Resources.ESS2);
            }

            // Write the bytes out to a file
            byte[] bytes = ms.ToArray();
            try
            {
                // File.Create truncates an existing file, so a Report.xls left from an earlier run
                // is fully replaced.
                FileStream fs = File.Create(XLSFile);
                fs.Write(bytes, 0, bytes.Length);
                fs.Close();

                // Load the file into the SpreadsheetGear Workbook View
                workbook = SpreadsheetGear.Factory.GetWorkbook(XLSFile);
                // The view shows the opened workbook, and the workbook field is the object
                // ProcessReport and FinalizeReport write to.
                workbookView.ActiveWorkbook = workbook;
                workbookView.ReleaseLock();
            }
            catch (Exception)
            {
                // Any failure writing the temporary file or opening it as a workbook is reported
                // as false; the caller treats that as fatal.
                return false;
            }
            return true;
        }

        //Update all spreadsheet cell with the respective statistical values
        public bool ProcessReport()
        {
            // Open the Input worksheet in a synchronizing worksheet cell editor
            workbookView.GetLock();
            // Every value goes onto the template's Input sheet, fetched by name, so both templates
            // must contain a sheet called Input.
            IWorksheet sheet = workbook.Worksheets["Input"];

            // Update the spreadsheet
            String[] splitString = new String[4];
            // Standard layout: five chart blocks six rows apart, with chart names in A1, A7, A13,
            // A19 and A25, and each chart's resp, eda, bp and ple series on the rows two to five
            // below its name, in columns B to E.
            if (ESSMReportType == false)
            {
                sheet.Cells["A1"].Value = ESSWorkspace.chart1.name;
                sheet.Cells["A7"].Value = ESSWorkspace.chart2.name;
                sheet.Cells["A13"].Value = ESSWorkspace.chart3.name;
                sheet.Cells["A19"].Value = ESSWorkspace.chart4.name;
                sheet.Cells["A25"].Value = ESSWorkspace.chart5.name;
                                
                // The four question labels head columns B to E once, above all five chart blocks.
                sheet.Cells["B2"].Value = ESSWorkspace.labelq1;
                sheet.Cells["C2"].Value = ESSWorkspace.labelq2;
                sheet.Cells["D2"].Value = ESSWorkspace.labelq3;
                sheet.Cells["E2"].Value = ESSWorkspace.labelq4;

                // Every "NS" substring becomes "0" before splitting on commas, so "12,NS,7,3"
                // gives B3="12", C3="0", D3="7", E3="3", stored as strings. Each series needs at
                // least four parts: fewer throws IndexOutOfRangeException, which escapes
                // ProcessReport, and parts after the fourth are ignored.
                splitString = ESSWorkspace.chart1.resp.Replace("NS","0").Split(new char[] { ','});
                sheet.Cells["B3"].Value = splitString[0];
                sheet.Cells["C3"].Value = splitString[1];
                sheet.Cells["D3"].Value = splitString[2];
                sheet.Cells["E3"].Value = splitString[3];
                splitString = ESSWorkspace.chart1.eda.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B4"].Value = splitString[0];
                sheet.Cells["C4"].Value = splitString[1];
                sheet.Cells["D4"].Value = splitString[2];
                sheet.Cells["E4"].Value = splitString[3];
                splitString = ESSWorkspace.chart1.bp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B5"].Value = splitString[0];
                sheet.Cells["C5"].Value = splitString[1];
                sheet.Cells["D5"].Value = splitString[2];
                sheet.Cells["E5"].Value = splitString[3];
                splitString = ESSWorkspace.chart1.ple.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B6"].Value = splitString[0];
                sheet.Cells["C6"].Value = splitString[1];
                sheet.Cells["D6"].Value = splitString[2];
                sheet.Cells["E6"].Value = splitString[3];

                // Chart 2 repeats the pattern six rows lower in rows 9 to 12; row 8, between its
                // name in A7 and its values, is not written.
                splitString = ESSWorkspace.chart2.resp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B9"].Value = splitString[0];
                sheet.Cells["C9"].Value = splitString[1];
                sheet.Cells["D9"].Value = splitString[2];
                sheet.Cells["E9"].Value = splitString[3];
                splitString = ESSWorkspace.chart2.eda.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B10"].Value = splitString[0];
                sheet.Cells["C10"].Value = splitString[1];
                sheet.Cells["D10"].Value = splitString[2];
                sheet.Cells["E10"].Value = splitString[3];
                splitString = ESSWorkspace.chart2.bp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B11"].Value = splitString[0];
                sheet.Cells["C11"].Value = splitString[1];
                sheet.Cells["D11"].Value = splitString[2];
                sheet.Cells["E11"].Value = splitString[3];
                splitString = ESSWorkspace.chart2.ple.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B12"].Value = splitString[0];
                sheet.Cells["C12"].Value = splitString[1];
                sheet.Cells["D12"].Value = splitString[2];
                sheet.Cells["E12"].Value = splitString[3];

                splitString = ESSWorkspace.chart3.resp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B15"].Value = splitString[0];
                sheet.Cells["C15"].Value = splitString[1];
                sheet.Cells["D15"].Value = splitString[2];
                sheet.Cells["E15"].Value = splitString[3];
                splitString = ESSWorkspace.chart3.eda.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B16"].Value = splitString[0];
                sheet.Cells["C16"].Value = splitString[1];
                sheet.Cells["D16"].Value = splitString[2];
                sheet.Cells["E16"].Value = splitString[3];
                splitString = ESSWorkspace.chart3.bp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B17"].Value = splitString[0];
                sheet.Cells["C17"].Value = splitString[1];
                sheet.Cells["D17"].Value = splitString[2];
                sheet.Cells["E17"].Value = splitString[3];
                splitString = ESSWorkspace.chart3.ple.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B18"].Value = splitString[0];
                sheet.Cells["C18"].Value = splitString[1];
                sheet.Cells["D18"].Value = splitString[2];
                sheet.Cells["E18"].Value = splitString[3];

                splitString = ESSWorkspace.chart4.resp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B21"].Value = splitString[0];
                sheet.Cells["C21"].Value = splitString[1];
                sheet.Cells["D21"].Value = splitString[2];
                sheet.Cells["E21"].Value = splitString[3];
                splitString = ESSWorkspace.chart4.eda.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B22"].Value = splitString[0];
                sheet.Cells["C22"].Value = splitString[1];
                sheet.Cells["D22"].Value = splitString[2];
                sheet.Cells["E22"].Value = splitString[3];
                splitString = ESSWorkspace.chart4.bp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B23"].Value = splitString[0];
                sheet.Cells["C23"].Value = splitString[1];
                sheet.Cells["D23"].Value = splitString[2];
                sheet.Cells["E23"].Value = splitString[3];
                splitString = ESSWorkspace.chart4.ple.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B24"].Value = splitString[0];
                sheet.Cells["C24"].Value = splitString[1];
                sheet.Cells["D24"].Value = splitString[2];
                sheet.Cells["E24"].Value = splitString[3];

                // Chart 5 fills rows 27 to 30, the last block of the standard layout.
                splitString = ESSWorkspace.chart5.resp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B27"].Value = splitString[0];
                sheet.Cells["C27"].Value = splitString[1];
                sheet.Cells["D27"].Value = splitString[2];
                sheet.Cells["E27"].Value = splitString[3];
                splitString = ESSWorkspace.chart5.eda.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B28"].Value = splitString[0];
                sheet.Cells["C28"].Value = splitString[1];
                sheet.Cells["D28"].Value = splitString[2];
                sheet.Cells["E28"].Value = splitString[3];
                splitString = ESSWorkspace.chart5.bp.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B29"].Value = splitString[0];
                sheet.Cells["C29"].Value = splitString[1];
                sheet.Cells["D29"].Value = splitString[2];
                sheet.Cells["E29"].Value = splitString[3];
                splitString = ESSWorkspace.chart5.ple.Replace("NS", "0").Split(new char[] { ',' });
                sheet.Cells["B30"].Value = splitString[0];
                sheet.Cells["C30"].Value = splitString[1];
                sheet.Cells["D30"].Value = splitString[2];
                sheet.Cells["E30"].Value = splitString[3];
            }
            else
            {
                // ESSM layout: five question labels go in B10:B14 with their texts beside them in
                // C10:C14, and no chart names are written.
                sheet.Cells["B10"].Value = ESSWorkspace.labelq1;
                sheet.Cells["B11"].Value = ESSWorkspace.labelq2;
                sheet.Cells["B12"].Value = ESSWorkspace.labelq3;
                sheet.Cells["B13"].Value = ESSWorkspace.labelq4;
                sheet.Cells["B14"].Value = ESSWorkspace.labelq5;

                sheet.Cells["C10"].Value = ESSWorkspace.textq1;
                sheet.Cells["C11"].Value = ESSWorkspace.textq2;
                sheet.Cells["C12"].Value = ESSWorkspace.textq3;
                sheet.Cells["C13"].Value = ESSWorkspace.textq4;
                sheet.Cells["C14"].Value = ESSWorkspace.textq5;

                // Here "NS" is replaced with an empty string instead of "0", so "12,NS,7,3"
                // becomes "12,,7,3" and C18 receives an empty string; the four-part minimum still
                // applies. Chart blocks start at rows 18, 24, 30, 36 and 42, six rows apart.
                splitString = ESSWorkspace.chart1.resp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B18"].Value = splitString[0];
                sheet.Cells["C18"].Value = splitString[1];
                sheet.Cells["D18"].Value = splitString[2];
                sheet.Cells["E18"].Value = splitString[3];
                splitString = ESSWorkspace.chart1.eda.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B19"].Value = splitString[0];
                sheet.Cells["C19"].Value = splitString[1];
                sheet.Cells["D19"].Value = splitString[2];
                sheet.Cells["E19"].Value = splitString[3];
                splitString = ESSWorkspace.chart1.bp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B20"].Value = splitString[0];
                sheet.Cells["C20"].Value = splitString[1];
                sheet.Cells["D20"].Value = splitString[2];
                sheet.Cells["E20"].Value = splitString[3];
                splitString = ESSWorkspace.chart1.ple.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B21"].Value = splitString[0];
                sheet.Cells["C21"].Value = splitString[1];
                sheet.Cells["D21"].Value = splitString[2];
                sheet.Cells["E21"].Value = splitString[3];

                splitString = ESSWorkspace.chart2.resp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B24"].Value = splitString[0];
                sheet.Cells["C24"].Value = splitString[1];
                sheet.Cells["D24"].Value = splitString[2];
                sheet.Cells["E24"].Value = splitString[3];
                splitString = ESSWorkspace.chart2.eda.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B25"].Value = splitString[0];
                sheet.Cells["C25"].Value = splitString[1];
                sheet.Cells["D25"].Value = splitString[2];
                sheet.Cells["E25"].Value = splitString[3];
                splitString = ESSWorkspace.chart2.bp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B26"].Value = splitString[0];
                sheet.Cells["C26"].Value = splitString[1];
                sheet.Cells["D26"].Value = splitString[2];
                sheet.Cells["E26"].Value = splitString[3];
                splitString = ESSWorkspace.chart2.ple.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B27"].Value = splitString[0];
                sheet.Cells["C27"].Value = splitString[1];
                sheet.Cells["D27"].Value = splitString[2];
                sheet.Cells["E27"].Value = splitString[3];

                splitString = ESSWorkspace.chart3.resp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B30"].Value = splitString[0];
                sheet.Cells["C30"].Value = splitString[1];
                sheet.Cells["D30"].Value = splitString[2];
                sheet.Cells["E30"].Value = splitString[3];
                splitString = ESSWorkspace.chart3.eda.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B31"].Value = splitString[0];
                sheet.Cells["C31"].Value = splitString[1];
                sheet.Cells["D31"].Value = splitString[2];
                sheet.Cells["E31"].Value = splitString[3];
                splitString = ESSWorkspace.chart3.bp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B32"].Value = splitString[0];
                sheet.Cells["C32"].Value = splitString[1];
                sheet.Cells["D32"].Value = splitString[2];
                sheet.Cells["E32"].Value = splitString[3];
                splitString = ESSWorkspace.chart3.ple.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B33"].Value = splitString[0];
                sheet.Cells["C33"].Value = splitString[1];
                sheet.Cells["D33"].Value = splitString[2];
                sheet.Cells["E33"].Value = splitString[3];

                splitString = ESSWorkspace.chart4.resp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B36"].Value = splitString[0];
                sheet.Cells["C36"].Value = splitString[1];
                sheet.Cells["D36"].Value = splitString[2];
                sheet.Cells["E36"].Value = splitString[3];
                splitString = ESSWorkspace.chart4.eda.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B37"].Value = splitString[0];
                sheet.Cells["C37"].Value = splitString[1];
                sheet.Cells["D37"].Value = splitString[2];
                sheet.Cells["E37"].Value = splitString[3];
                splitString = ESSWorkspace.chart4.bp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B38"].Value = splitString[0];
                sheet.Cells["C38"].Value = splitString[1];
                sheet.Cells["D38"].Value = splitString[2];
                sheet.Cells["E38"].Value = splitString[3];
                splitString = ESSWorkspace.chart4.ple.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B39"].Value = splitString[0];
                sheet.Cells["C39"].Value = splitString[1];
                sheet.Cells["D39"].Value = splitString[2];
                sheet.Cells["E39"].Value = splitString[3];

                // Chart 5 fills rows 42 to 45, the last ESSM block.
                splitString = ESSWorkspace.chart5.resp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B42"].Value = splitString[0];
                sheet.Cells["C42"].Value = splitString[1];
                sheet.Cells["D42"].Value = splitString[2];
                sheet.Cells["E42"].Value = splitString[3];
                splitString = ESSWorkspace.chart5.eda.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B43"].Value = splitString[0];
                sheet.Cells["C43"].Value = splitString[1];
                sheet.Cells["D43"].Value = splitString[2];
                sheet.Cells["E43"].Value = splitString[3];
                splitString = ESSWorkspace.chart5.bp.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B44"].Value = splitString[0];
                sheet.Cells["C44"].Value = splitString[1];
                sheet.Cells["D44"].Value = splitString[2];
                sheet.Cells["E44"].Value = splitString[3];
                splitString = ESSWorkspace.chart5.ple.Replace("NS", "").Split(new char[] { ',' });
                sheet.Cells["B45"].Value = splitString[0];
                sheet.Cells["C45"].Value = splitString[1];
                sheet.Cells["D45"].Value = splitString[2];
                sheet.Cells["E45"].Value = splitString[3];
            }

            // Finalize spreadsheet
            this.FinalizeReport();

            //Determine the proper save path and file name then save the report
            string dateExtension = this.InputFile;
            // Keeps only the file name after the last backslash; with no backslash LastIndexOf
            // returns -1, so the whole string is kept.
            dateExtension = dateExtension.Substring(dateExtension.LastIndexOf('\\') + 1);
            // Drops the extension after the last dot and trims; a name with no dot makes
            // LastIndexOf return -1 and Substring throw ArgumentOutOfRangeException.
            dateExtension = dateExtension.Substring(0, dateExtension.LastIndexOf('.')).Trim();
            // Removes the first four characters, so a trimmed name shorter than four characters
            // throws. Example: an input file named ESSQ-A.xml gives ESSQ-A, then -A.
            dateExtension = dateExtension.Substring(4); //chucks 'ESSQ' off the input string replacing it with 'ESS'
            // With SessionFolder ending in \Alpha and the input name above, the report path
            // becomes that folder plus \Documents\Alpha-ESSReport.-A.xls.
            string sessionName = GetSessionName(this.SessionFolder);
            String documentsFolder = this.SessionFolder + "\\Documents";
            // A local of the same name hides the field here; the field is assigned explicitly
            // below so FormClosing can reuse the path.
            String ReportFileName = this.SessionFolder + "\\Documents\\" + sessionName +"-ESSReport."+ dateExtension + ".xls";

            //Ensure the Documents folder is created
            System.IO.Directory.CreateDirectory(documentsFolder);

            //Save the report in it's final form
            this.ReportFileName = ReportFileName;
            // Excel8 is the Excel 97-2003 binary format matching the .xls extension; this file is
            // written here and written again when the form closes.
            sheet.SaveAs(ReportFileName, FileFormat.Excel8);

            // Release the lock
            workbookView.ReleaseLock();
            // Only reached after the save; failures earlier in this method throw rather than
            // returning false.
            return true;
        }

        //Returns the session name based on the session folder path
        public string GetSessionName(string sessionFolderPath)
        {
            string sessionFolder = sessionFolderPath;
            // LastIndexOf gives -1 when there is no backslash, so adding 1 yields 0 and the whole
            // path is returned; a trailing backslash yields an empty name. Example: a folder
            // ending in \Alpha gives Alpha.
            int index = sessionFolder.LastIndexOf('\\') + 1;
            return sessionFolder.Substring(index).Trim();
        } 
        #endregion
        #region Hide Unused Worksheets

        //Hide all worksheets not needed for a specific report type
        public void FinalizeReport()
        {
            char[] arr = {'/', ' '};
            // ModifyDate is split on slashes and spaces, and the first three parts are written
            // back as second/third/first, so a value shaped a/b/c followed by a space and a time
            // becomes b/c/a. Fewer than three parts throws IndexOutOfRangeException.
            string[] dateParts = Details.ModifyDate.Split(arr);

            //ESSQ Report
            if (ESSMReportType == false)
            {
                // Standard template: Advanced Options stays visible, with its contents protected
                // and headings and gridlines turned off.
                workbookView.ActiveWorksheet = workbook.Worksheets["Advanced Options"];
                workbook.Worksheets["Advanced Options"].ProtectContents = true;
                workbook.Worksheets["Advanced Options"].WindowInfo.DisplayHeadings = false;
                workbook.Worksheets["Advanced Options"].WindowInfo.DisplayGridlines = false;

                // Input becomes the active sheet here, so if no test-type name matches below it
                // stays active and receives the session details.
                workbookView.ActiveWorksheet = workbook.Worksheets["Input"];
                workbook.Worksheets["Input"].Visible = SheetVisibility.Visible;
                workbook.Worksheets["Input"].WindowInfo.DisplayHeadings = false;
                workbook.Worksheets["Input"].WindowInfo.DisplayGridlines = false;

                // Lookup Tables is hidden in every standard report.
                workbook.Worksheets["Lookup Tables"].Visible = SheetVisibility.Hidden;

                //Hide unused sheets
                if (TestType.ToUpper() == "2Q EVENT SPECIFIC")
                {
                    // Each check is an exact match on the upper-cased TestType: the matching sheet
                    // is shown and made active, and the other candidates are hidden. The five
                    // names differ, so at most one sheet is selected.
                    workbook.Worksheets["2Q Event Specific"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["2Q Event Specific"];
                }
                else
                    workbook.Worksheets["2Q Event Specific"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "3Q EVENT SPECIFIC")
                {
                    workbook.Worksheets["3Q Event Specific"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["3Q Event Specific"];
                }
                else
                    workbook.Worksheets["3Q Event Specific"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "4Q MULTITESTS")
                {
                    workbook.Worksheets["4Q MultiTests"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["4Q MultiTests"];
                }
                else
                    workbook.Worksheets["4Q MultiTests"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "3Q MULTITESTS")
                {
                    workbook.Worksheets["3Q MultiTests"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["3Q MultiTests"];
                }
                else
                    workbook.Worksheets["3Q MultiTests"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "2Q MULTITESTS")
                {
                    workbook.Worksheets["2Q MultiTests"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["2Q MultiTests"];
                }
                else
                    workbook.Worksheets["2Q MultiTests"].Visible = SheetVisibility.Hidden;
                
                //update info sheet Options from export.
                workbookView.ActiveWorksheet.Cells["D6"].Value = Details.SessionName;
                // Written after the sheet selection, so the session name, examinee and examiner
                // land in D6 to D8 of the chosen test-type sheet, or of Input when nothing
                // matched.
                workbookView.ActiveWorksheet.Cells["D7"].Value = Details.Examinee;
                workbookView.ActiveWorksheet.Cells["D8"].Value = Details.Examiner;
                // I6 gets the reordered modify date built from dateParts.
                workbookView.ActiveWorksheet.Cells["I6"].Value = dateParts[1] + "/" + dateParts[2] + "/" + dateParts[0];

            }
                        
            //ESSM Report
            else
            {
                // ESSM template: Input is made active first, and unlike the standard branch the
                // session details below are written to Input before any test-type sheet is
                // selected.
                workbookView.ActiveWorksheet = workbook.Worksheets["Input"];
                workbook.Worksheets["Input"].Visible = SheetVisibility.Visible;
                workbook.Worksheets["Input"].WindowInfo.DisplayHeadings = false;
                workbook.Worksheets["Input"].WindowInfo.DisplayGridlines = false;

                //Hide Unused Sheets
                workbook.Worksheets["Appendix I"].Visible = SheetVisibility.Hidden;
                workbook.Worksheets["Appendix J"].Visible = SheetVisibility.Hidden;
                workbook.Worksheets["Appendix K"].Visible = SheetVisibility.Hidden;
                workbook.Worksheets["Appendix L"].Visible = SheetVisibility.Hidden;
                workbook.Worksheets["Naratives"].Visible = SheetVisibility.Hidden;
                workbook.Worksheets["Calculations"].Visible = SheetVisibility.Hidden;

                //Enter the session details
                workbookView.ActiveWorksheet.Cells["B3"].Value = Details.SessionName;
                workbookView.ActiveWorksheet.Cells["B4"].Value = Details.Examinee;
                workbookView.ActiveWorksheet.Cells["B5"].Value = Details.Examiner;

                // B6 gets the same reordered modify date that I6 gets in the standard report.
                workbookView.ActiveWorksheet.Cells["B6"].Value = dateParts[1] + "/" + dateParts[2] + "/" + dateParts[0];


                // ESSM names carry the "ESSM - " prefix; for example TestType "ESSM - 3Q
                // Diagnostic" upper-cases to "ESSM - 3Q DIAGNOSTIC" and selects the 3Q Diagnostic
                // sheet. The six names differ, so at most one matches.
                if (TestType.ToUpper() == "ESSM - 2Q DIAGNOSTIC")
                {
                    workbook.Worksheets["2Q Diagnostic"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["2Q Diagnostic"];
                }
                else
                    workbook.Worksheets["2Q Diagnostic"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "ESSM - 3Q DIAGNOSTIC")
                {
                    workbook.Worksheets["3Q Diagnostic"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["3Q Diagnostic"];
                }
                else
                    workbook.Worksheets["3Q Diagnostic"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "ESSM - 4Q DIAGNOSTIC")
                {
                    workbook.Worksheets["4Q Diagnostic"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["4Q Diagnostic"];
                }
                else
                    workbook.Worksheets["4Q Diagnostic"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "ESSM - 2Q MULTI-ISSUE")
                {
                    workbook.Worksheets["2Q Multi-issue"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["2Q Multi-issue"];
                }
                else
                    workbook.Worksheets["2Q Multi-issue"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "ESSM - 3Q MULTI-ISSUE")
                {
                    workbook.Worksheets["3Q Multi-issue"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["3Q Multi-issue"];
                }
                else
                    workbook.Worksheets["3Q Multi-issue"].Visible = SheetVisibility.Hidden;
                if (TestType.ToUpper() == "ESSM - 4Q MULTI-ISSUE")
                {
                    workbook.Worksheets["4Q Multi-issue"].Visible = SheetVisibility.Visible;
                    workbookView.ActiveWorksheet = workbook.Worksheets["4Q Multi-issue"];
                }
                else
                    workbook.Worksheets["4Q Multi-issue"].Visible = SheetVisibility.Hidden;
            }

            // Protect the active worksheet (using default parameters)
            workbookView.ActiveWorksheet.ProtectContents = true;

            //Remove the context menu
            workbookView.ContextMenuStrip = null;

            //Remove the bottom tool bar and grid lines
            workbookView.ActiveWorksheet.WindowInfo.DisplayHeadings = false;
            // Headings and gridlines are turned off on the final active sheet, and the explorer
            // and designer tools stay disabled.
            workbookView.ActiveWorksheet.WindowInfo.DisplayGridlines = false;
            workbookView.AllowChartExplorer = false;
            // Edit commands are switched on here although InitializeComponent starts with them
            // off; the active sheet was protected just above.
            workbookView.AllowEditCommands = true;
            workbookView.AllowRangeExplorer = false;
            workbookView.AllowShapeExplorer = false;
            workbookView.AllowWorkbookExplorer = false;
            workbookView.AllowWorkbookDesigner = false;

            // Input is hidden last, after every value and detail has been written; when no test
            // type matched it is also the active sheet at this point.
            workbook.Worksheets["Input"].Visible = SheetVisibility.Hidden;
        }

        //Cleanly close the form
        private void ESSReport_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Save the report in it's current form
            workbookView.GetLock();
            // Saves the active worksheet to the path set in ProcessReport, overwriting the earlier
            // save so changes made in the view are kept; this runs on every close, including the
            // one from the Exit menu item.
            workbookView.ActiveWorksheet.SaveAs(ReportFileName, FileFormat.Excel8);
            workbookView.ReleaseLock();
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are disposed only when called with disposing true, not
            // from a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ESSReport));
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.workbookView = new SpreadsheetGear.Windows.Forms.WorkbookView();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
            this.fileToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
            this.printToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            resources.ApplyResources(this.fileToolStripMenuItem, "fileToolStripMenuItem");
            // 
            // printToolStripMenuItem
            // 
            this.printToolStripMenuItem.Name = "printToolStripMenuItem";
            resources.ApplyResources(this.printToolStripMenuItem, "printToolStripMenuItem");
            this.printToolStripMenuItem.Click += new System.EventHandler(this.printToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            resources.ApplyResources(this.exitToolStripMenuItem, "exitToolStripMenuItem");
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // workbookView
            // 
            this.workbookView.AllowChartExplorer = false;
            this.workbookView.AllowEditCommands = false;
            this.workbookView.AllowRangeExplorer = false;
            this.workbookView.AllowShapeExplorer = false;
            this.workbookView.AllowWorkbookDesigner = false;
            this.workbookView.AllowWorkbookExplorer = false;
            resources.ApplyResources(this.workbookView, "workbookView");
            this.workbookView.Name = "workbookView";
            this.workbookView.WorkbookSetState = resources.GetString("workbookView.WorkbookSetState");
            // 
            // ESSReport
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.workbookView);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "ESSReport";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ESSReport_FormClosing);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        
        #endregion
    }
}
