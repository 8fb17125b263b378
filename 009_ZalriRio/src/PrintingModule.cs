/*
 * Prints files by their extension. Chart files are loaded into a hidden SingleChartDialog and
 * printed through a PrintDocument, one X-axis span per page. Spreadsheets go through
 * SpreadsheetGear, Word and RTF documents through Aspose.Words, and exam question lists through a
 * DataGridView printed with DGVPrinter. A chart print first stores prtScd, PageCount and
 * DocumentTitle, then calls Print, and pd_PrintPage reads and advances that state for each page.
 * The pen-configuration helpers set channel visibility, colour and vertical scale on a chart, and
 * the winspool imports query and set the default printer.
 */
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using ZalriRio.Properties;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using DGVPrinterHelper;
using Common;
using SpreadsheetGear;
using SpreadsheetGear.Windows.Forms;
using UtilitiesLibrary;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Printing;

namespace ZalriRio
{
    /// <summary>
    /// Callers assign Settings and the two option flags, then call PrintFile or one of the
    /// Print*File methods. Each print call builds its own display objects, and a chart print holds
    /// its page state in the fields below until Print returns.
    /// </summary>
    public class PrintingModule
    {
        /// <summary>
        /// Both chart print paths and pd_PrintPage read this for the pre-begin session details,
        /// biometrics, time scale, fonts and monochrome options, so it must be assigned before a
        /// chart is printed. The spreadsheet, Word and exam paths do not read it.
        /// </summary>
        public SettingsData Settings;
        /// <summary>
        /// When true, both chart print paths call MaskSessionDetails on the chart dialog before the
        /// print visual options are applied.
        /// </summary>
        public bool MaskSessionDetails;
        /// <summary>
        /// When true, both chart print paths call ShowMeasurements on the chart dialog before the
        /// print visual options are applied.
        /// </summary>
        public bool ShowMeasurements;
        /// <summary>
        /// The offscreen chart for the print in progress. PrintLTCFile or PrintLegacyFile creates
        /// it, pd_PrintPage reads it for every page, and it is disposed and set back to null after
        /// Print returns. HideAllChannels depends on it as well.
        /// </summary>
        private SingleChartDialog prtScd;
        /// <summary>
        /// The 1-based number of the page pd_PrintPage is about to render. It sets both the time
        /// offset of that page and the "Page n" heading, and it is reset to 1 before each chart
        /// print.
        /// </summary>
        private int PageCount = 1;
        /// <summary>
        /// The Win32 error GetDefaultPrinter reports when the supplied buffer is too small. The
        /// size query below expects this error on its first call.
        /// </summary>
        const int ERROR_INSUFFICIENT_BUFFER = 122;
        const int ERROR_FILE_NOT_FOUND = 2;
        /// <summary>
        /// LoadChartLTCFile fills these with the exam and chart numbers, and they become part of
        /// the LTC document title.
        /// </summary>
        private int ExamCount;
        private int ChartCount;
        public string DefaultPenSettings = "";
        /// <summary>
        /// Set just before Print, and every page heading begins with it, e.g. "S1 Exam #2 Chart #3
        /// Page 1".
        /// </summary>
        private string DocumentTitle = "";

        /// <summary>
        /// Changes the Windows default printer to the named printer. It returns false on failure,
        /// and Marshal.GetLastWin32Error then gives the reason because SetLastError is enabled.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool SetDefaultPrinter(string Name); 

        /// <summary>
        /// A two-call Win32 API. pcchBuffer passes the buffer size in characters, and when the
        /// buffer is too small it receives the size that is required.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetDefaultPrinter(System.Text.StringBuilder pszBuffer, ref int pcchBuffer);

        public PrintingModule()
        {
        }

        ~PrintingModule()
        {
        }

        /// <summary>
        /// Dispatches on the upper-cased extension from GetFileType, e.g. "a.docx" → DOCX →
        /// PrintWordFile. It returns false only for an extension it does not handle, such as XLSX
        /// or PDF. Exceptions thrown by the print methods are not caught here.
        /// </summary>
        public bool PrintFile(string FileName)
        {
            switch (GetFileType(FileName))
            {
                case "XLS":
                    PrintXLSFile(FileName);
                    break;
                case "RTF":
                case "DOC":
                case "DOCX":
                    PrintWordFile(FileName);
                    break;
                case "LTC":
                case "LTCX":
                    PrintLTCFile(FileName);
                    break;
                case "LEGACY":
                    PrintLegacyFile(FileName);
                    break;
                case "EXAM":
                    PrintEXAMFile(FileName);
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// PrintDocument raises this once per page until HasMorePages is false. Each page shows the
        /// next window of one X-axis span, starting from the chart's base origin. It relies on
        /// prtScd, Settings, DocumentTitle and PageCount having been set by the method that called
        /// Print.
        /// </summary>
        private void pd_PrintPage(object sender, System.Drawing.Printing.PrintPageEventArgs ev)
        {
            // The preferred culture stays active while the page is drawn and is restored at the
            // end of the handler.
            CLocale clocale = new CLocale();
            clocale.SetPreferredCulture();
            string TitleString = DocumentTitle + " Page " + PageCount;

            // The dialog is resized to the printable area so the chart lays out at the same size
            // it will be drawn on paper.
            prtScd.Width = ev.MarginBounds.Width;
            prtScd.Height = ev.MarginBounds.Height;

            // Sets the page origin: -30 leaves room for the session details before the begin-chart
            // marker, otherwise 0. Page n starts at BaseX + (n-1)·Span, so with Span 60 and the
            // -30 base the pages start at -30, 30 and 90.
            double BaseX = (Settings.CvoSessionDetailsBeforeBeginChart) ? -30 : 0;
            Double TimeSpan = prtScd.Chart.XAxes[0].Span;
            double NewX = BaseX + ((PageCount - 1) * TimeSpan);
            prtScd.Chart.XAxes[0].Min = NewX;

            // Each DoEvents call processes pending window messages, giving the chart a chance to
            // take in the new size and axis minimum before it is captured.
            Application.DoEvents();
            Application.DoEvents();

            // The chart is rendered into a bitmap exactly the size of the margin bounds and drawn
            // at the top-left margin corner, so it is not scaled.
            System.Drawing.Bitmap b = new Bitmap(ev.MarginBounds.Width, ev.MarginBounds.Height);
            Rectangle r = new Rectangle(0, 0, b.Width, b.Height);
            prtScd.Chart.DrawToBitmap(b, r);
            ev.Graphics.DrawImage(b, new Point(ev.MarginBounds.Left, ev.MarginBounds.Top));

            // The heading size follows the page height through integer division: a margin area 750
            // pixels high gives 750 / 40 = 18 points.
            Font TitleFont = new Font("Arial", b.Height / 40);
            ev.Graphics.DrawString(TitleString, TitleFont, Brushes.Black, new Point(ev.MarginBounds.Left + 10, ev.MarginBounds.Top + 10));

            // PageCount is incremented before the last-page test, so the next call starts one span
            // further along.
            PageCount++;

            // The end of the recording is taken as the X of the last sample in the Base channel.
            double LastX = prtScd.Chart.Channels["Base"].GetX(prtScd.Chart.Channels["Base"].Count - 1);

            if (Settings.CvoShowBiometrics == true)
            {
                //just arbitrarily add some time to ensure we capture the trace past the end of the tracings
                LastX += 30;
            }

            // Printing stops once this page's window reaches past the data. With LastX 130 (100
            // plus the biometrics 30), Span 60 and base -30, the pages end at 30, 90 and 150, so
            // the third page is the last.
            bool LastPage = (NewX + TimeSpan) > LastX;
            ev.HasMorePages = !LastPage;
            clocale.RestoreCurrentCulture();
        }


        /// <summary>
        /// Prints an LTC/LTCX chart file. It loads the chart into a hidden dialog, applies the
        /// print appearance from Settings, sets the page state and then prints synchronously
        /// through pd_PrintPage.
        /// </summary>
        public void PrintLTCFile(string FileName)
        {
            CLocale clocale = new CLocale();
            clocale.SetPreferredCulture();

            // The dialog keeps a fixed 1920x1024 size while the chart is loaded and configured.
            // pd_PrintPage later resizes it to the printable area.
            prtScd = new SingleChartDialog();
            prtScd.Visible = false;
            prtScd.Width = 1920;
            prtScd.Height = 1024;
            
            string ChartPath = "";
            string ChartFileName = "";
            ExamCount = 0;
            ChartCount = 0;
            string SessionName = "";
            string EDATestType = "";
            string PreTestNotes = "";
            string PostTestNotes = "";
            string ExamStartedAt = "";
            string ChartEndedAt = "";
            string ChartTimeZone = "";
            string ChartXMin = "";



            // The out values supply the session name, which selects the biometrics folder and
            // starts the title, the exam and chart numbers for the title, and the saved X minimum.
            prtScd.LoadChartLTCFile(FileName, out ChartFileName, out ChartPath, out ExamCount, out ChartCount,
                out SessionName, out EDATestType, out PreTestNotes, out PostTestNotes, out ExamStartedAt, out ChartEndedAt, 
                out ChartTimeZone, out ChartXMin);

            //load time frame
            string ChartMinValueString = prtScd.GetSettingsValue("ChartXMin", ChartXMin);


            double ChartMinValue = 0;

            if (ChartMinValueString.Length > 0)
                ChartMinValue = Convert.ToDouble(ChartMinValueString);

            if (MaskSessionDetails == true)
            {
                prtScd.MaskSessionDetails();
            }
            if (ShowMeasurements == true)
            {
                prtScd.ShowMeasurements();
            }


            prtScd.ImplementPrintVisualOptions(Settings, Settings.CpoChartPrintMonochrome);
            prtScd.SetChartTimeScale(Settings.XAxisScaleFactor);
            // Biometrics come from the sessions subfolder of the program's user folder, named
            // after the session. For legacy files the chart's own directory is used instead.
            string BiometricPath = UtilitiesLibrary.Utilities.GetMyPolygraphProFolder() + "\\sessions\\" + SessionName;
            prtScd.UpdateBiometrics(BiometricPath, Settings.CvoShowBiometrics);
            prtScd.SetQuestionLabelRotation(Settings.CvoRotateQuestionLabelsHorizontal);
            prtScd.SetSessionDetailsBeforeBeginChartMarker(Settings.CvoSessionDetailsBeforeBeginChart);
            prtScd.HideDataCursors();

            prtScd.RecalculatePostTestChannels(Settings);

            //load time frame
            prtScd.Chart.XAxes[0].Min = ChartMinValue;


            //if there is pretest data, it will scroll through the tracings until the last one is on the screen
            double LastX = prtScd.Chart.Channels["Base"].GetX(prtScd.Chart.Channels["Base"].Count - 1);


            //scroll back to the beginning for printing
            prtScd.Chart.XAxes[0].Min = (Settings.CvoSessionDetailsBeforeBeginChart) ? -30 : 0;

            prtScd.BorderStyle = BorderStyle.None;
            prtScd.AssignAnnotationFonts(Settings.CvoChartFontSize);




            // The page counter must restart at 1 because pd_PrintPage derives both the time offset
            // and the page heading from it.
            PageCount = 1;
            PrintDocument pd = new PrintDocument();
            pd.PrintController = new StandardPrintController();

            DocumentTitle = SessionName + " Exam #" + ExamCount + " Chart #" + ChartCount;            
            pd.DocumentName = DocumentTitle;

            // Pages print in landscape, and pd_PrintPage sizes the chart to whatever margin bounds
            // result.
            pd.DefaultPageSettings.Landscape = true;
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            // Print runs synchronously and raises PrintPage for every page before it returns. That
            // is why the dialog can be disposed on the next line.
            pd.Print();

            prtScd.Dispose();
            prtScd = null;
            clocale.RestoreCurrentCulture();
        }




        /// <summary>
        /// Prints a legacy chart file stored in its session folder. The exam and chart numbers are
        /// taken from the file name, and that chart is loaded into a hidden dialog and printed
        /// through pd_PrintPage.
        /// </summary>
        public void PrintLegacyFile(string FileName)
        {
            CLocale clocale = new CLocale();
            clocale.SetPreferredCulture();

            prtScd = new SingleChartDialog();
            prtScd.Visible = false;
            prtScd.Width = 1920;
            prtScd.Height = 1024;

            //derive useful attributes off the file path
            //first get chart dir, parent of that will be session dir
            string ChartPath_Dir = FileName.Substring(0, FileName.LastIndexOf('\\'));
            //this is the example: \Projects\TestDocument\TestDocument_E002_C003.chart
            string SessionName = ChartPath_Dir.Substring(ChartPath_Dir.LastIndexOf('\\') + 1);

            string ChartName = "";
            string ChartNotes = "";
            int ExamID = 0;
            int ChartID = 0;

            string ChartFile = "";
            string EDATestType = "";

            string ChartTime = "";
            string ChartStartTime = "";
            string ChartEndTime = "";
            string ChartTimeZone = "";
            string ChartMinValue = "";
            bool PretestVMR = false, PretestHRV = false;
            bool Success = false;

            // The exam and chart numbers parsed from the file name are combined as
            // "E<exam>/C<chart>", e.g. E2/C3, to select the chart. GlobalLoadSelectedChart then
            // replaces ExamID, ChartID and SessionName through its out parameters.
            ExamID = GetExamID(SessionName, FileName);
            ChartID = GetChartID(SessionName, FileName);
            string ExamChartName = "E" + ExamID + "/C" + ChartID;
            prtScd.GlobalLoadSelectedChart(ChartPath_Dir, ExamChartName, out Success, out ChartName, out ChartNotes, out ExamID, out ChartID, out SessionName,
                out EDATestType, out ChartFile, out ChartTime, out ChartTimeZone, out ChartStartTime, out ChartEndTime, out ChartMinValue, out PretestVMR, out PretestHRV, Settings, false);



            LegacyChartImportModule legacyMod = new LegacyChartImportModule(prtScd, Settings);
            ChartNotes = legacyMod.DefaultButtonData();

            if (MaskSessionDetails == true)
            {
                prtScd.MaskSessionDetails();
            }
            if (ShowMeasurements == true)
            {
                prtScd.ShowMeasurements();
            }


            prtScd.ImplementPrintVisualOptions(Settings, Settings.CpoChartPrintMonochrome);
            prtScd.SetChartTimeScale(Settings.XAxisScaleFactor);
            // Biometrics are read from the folder that contains the chart file.
            prtScd.UpdateBiometrics(ChartPath_Dir, Settings.CvoShowBiometrics);
            prtScd.SetQuestionLabelRotation(Settings.CvoRotateQuestionLabelsHorizontal);
            prtScd.SetSessionDetailsBeforeBeginChartMarker(Settings.CvoSessionDetailsBeforeBeginChart);
            prtScd.HideDataCursors();

            //load time frame
            string ChartMinValueString = prtScd.GetSettingsValue("ChartXMin", ChartMinValue);
            // Holds the parsed ChartXMin value, or 0 when the string is empty, and becomes the
            // axis minimum for the line below.
            double ChartTimeMaxValue = 0;

            if (ChartMinValueString.Length > 0)
                ChartTimeMaxValue = Convert.ToDouble(ChartMinValueString);

            prtScd.Chart.XAxes[0].Min = ChartTimeMaxValue;
            double LastX = prtScd.Chart.Channels["Base"].GetX(prtScd.Chart.Channels["Base"].Count - 1); ;
            
            // The minimum is -35 or -5 here, but pd_PrintPage sets it again on every page to -30
            // or 0 plus that page's offset.
            prtScd.Chart.XAxes[0].Min = (Settings.CvoSessionDetailsBeforeBeginChart) ? -35 : -5;

            prtScd.BorderStyle = BorderStyle.None;
            

            PageCount = 1;
            PrintDocument pd = new PrintDocument();
            pd.PrintController = new StandardPrintController();

            DocumentTitle = SessionName + " Exam #" + ExamID + " Chart #" + ChartID;
            pd.DocumentName = DocumentTitle;

            pd.DefaultPageSettings.Landscape = true;
            // PrintDocument margins are in hundredths of an inch. There is no top, left or right
            // margin and half an inch at the bottom, so the margin bounds, and with them the chart
            // bitmap, cover most of the sheet.
            pd.DefaultPageSettings.Margins.Top = 0; 
            pd.DefaultPageSettings.Margins.Bottom = 50;
            pd.DefaultPageSettings.Margins.Left = 0;
            pd.DefaultPageSettings.Margins.Right = 0;
            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
            pd.Print();

            prtScd.Dispose();
            prtScd = null;
            clocale.RestoreCurrentCulture();
        }


        //don't judge...
        public int GetExamID(string SessionName, string ChartFileName)
        {
            // strindx lands on the 'E'. LastIndexOf finds where "<session>_E" starts, and adding
            // the session length plus one skips the name and the underscore. For
            // TestDocument_E002_C003 the three characters after the 'E' are "002", giving 2. Any
            // non-digit text there makes Convert.ToInt32 throw.
            int strindx = ChartFileName.LastIndexOf(SessionName + "_E") + SessionName.Length + 1;

            return Convert.ToInt32(ChartFileName.Substring(strindx + 1, 3)); ;
        }

        //don't judge...
        public int GetChartID(string SessionName, string ChartFileName)
        {
            // Uses the same anchor on the 'E'. The chart number is read from the three characters
            // starting five positions after it, which is the second character after the three exam
            // digits. Those characters must parse as an integer, or Convert.ToInt32 throws.
            int strindx = ChartFileName.LastIndexOf(SessionName + "_E") + SessionName.Length + 1;

            return Convert.ToInt32(ChartFileName.Substring(strindx + 5, 3)); ;
        }

        /// <summary>
        /// Reads pen settings written as key=value lines and applies one pen to the chart each time
        /// a PenValue line is reached. A block such as PenName=EDA, PenVisible=YES, PenThickness=2,
        /// PenColor=255,0,0,255, PenPosition=50, PenValue=50 configures the EDA channel.
        /// </summary>
        public void ParsePenConfiguration(SingleChartDialog scd, string ConfigText)
        {
            // Carriage returns are dropped so that CRLF and LF text split into the same lines.
            ConfigText = ConfigText.Replace("\r", "");
            string[] configLines = ConfigText.Split('\n');
            // These hold the current pen's values and carry over to the next pen unless its lines
            // overwrite them. The defaults are a hidden red pen, thickness 0, value 0 and position
            // 50.
            string strPenName = "";
            bool bPenVisible = false;
            int iPenThickness = 0;
            Color cPenColor = Color.Red;
            double dPenValue = 0;
            int iPenPosition = 50;

            foreach (string Line in configLines)
            {
                if (Line.Length > 0)
                {
                    // Only the text before the first '=' and the text between the first and second
                    // '=' are used. Unknown keys are ignored, and a known key with no '=' has no
                    // tokens[1], so IndexOutOfRangeException is thrown.
                    string[] tokens = Line.Split('=');

                    switch (tokens[0])
                    {
                        case "PenName":
                            strPenName = tokens[1];
                            break;
                        case "PenPosition":
                            iPenPosition = Convert.ToInt32(tokens[1]);
                            break;

                        case "PenVisible":
                            // Only the exact upper-case text YES makes the pen visible; "yes" or
                            // "Yes" hide it.
                            bPenVisible = tokens[1] == "YES" ? true : false;
                            break;
                        case "PenThickness":
                            iPenThickness = Convert.ToInt32(tokens[1]);
                            break;
                        case "PenColor":
                            cPenColor = TextToColor(tokens[1]);
                            break;
                        // PenValue is the only key that applies the collected settings, so within
                        // each pen block it has to come after the other keys.
                        case "PenValue":
                            dPenValue = Convert.ToDouble(tokens[1]);
                            ConfigureTrace(scd, strPenName, iPenPosition, bPenVisible, iPenThickness, cPenColor, dPenValue);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Parses "A,R,G,B" decimal text, e.g. "255,0,0,255" is opaque blue. Fewer than four parts,
        /// non-numeric parts or values outside 0 to 255 make the conversion throw.
        /// </summary>
        public Color TextToColor(string argbIn)
        {
            Color PenColor;
            string[] parsed = argbIn.Split(',');

            int A = Convert.ToInt32(parsed[0]);
            int R = Convert.ToInt32(parsed[1]);
            int G = Convert.ToInt32(parsed[2]);
            int B = Convert.ToInt32(parsed[3]);

            PenColor = Color.FromArgb(A, R, G, B);

            return PenColor;

        }

        /// <summary>
        /// Applies one pen to its chart channel: visibility, marker sync, colour and thickness,
        /// then a Y-axis span from PenValue and a Y minimum that puts the channel's recent mean at
        /// a position set by PenPosition.
        /// </summary>
        public void ConfigureTrace(SingleChartDialog scd, string PenName, int PenPosition, bool PenVisible, int PenThickness, Color PenColor, double PenValue)
        {
            string strChannel = ChannelNameFromPenName(PenName);

            // Pen names that ChannelNameFromPenName does not know map to an empty string and leave
            // the chart unchanged.
            if (strChannel.Length == 0)
            {
                return;
            }

            // Visibility is set before the hidden-pen return below, so hiding a pen still takes
            // effect.
            scd.Chart.Channels[strChannel].Visible = PenVisible;

            // The three post-test channels have point markers whose visibility is kept in step
            // with the channel, including when the channel is being hidden.
            if (strChannel == "PostTestVMR")
            {
                scd.SyncPointMarkerToChannelVisible("VMRPointMarker", "PostTestVMR");
            }

            if (strChannel == "PostTestRE1")
            {
                scd.SyncPointMarkerToChannelVisible("RE1PointMarker", "PostTestRE1");
            }

            if (strChannel == "PostTestRE2")
            {
                scd.SyncPointMarkerToChannelVisible("RE2PointMarker", "PostTestRE2");
            }

            // A hidden pen keeps its previous colour, thickness and axis scaling.
            if (PenVisible == false) return;

            // O2 is reached through the TraceXY collection and every other channel through Trace.
            // The channel name for O2 is always exactly "O2" because it comes from
            // ChannelNameFromPenName.
            if (strChannel.ToUpper() == "O2")
            {
                scd.Chart.Channels.TraceXY[strChannel].Trace.Color = PenColor;

                scd.Chart.Channels.TraceXY[strChannel].Trace.Thickness = PenThickness;
            }
            else
            {
                scd.Chart.Channels.Trace[strChannel].Trace.Color = PenColor;

                scd.Chart.Channels.Trace[strChannel].Trace.Thickness = PenThickness;
            }


            double x_unit_conversion_constant = 1;

            //this is to adjust for the fact that rhe RE wrote the variables out in either kOhms, Seimans, etc
            //while scaling is in ohms. at the current time there is no way to know what unit was used in the original
            //calculations, so scaling for x72 when in period when exams were run by RE. 

            if (strChannel == "PostTestVMR")
            {
                x_unit_conversion_constant = 250;
            }
            if (strChannel == "EDA Raw")
            {
                x_unit_conversion_constant = 72;
            }

            // PenValue is scaled only for PostTestVMR (×250) and EDA Raw (×72), so a VMR value of
            // 2 becomes 500.
            PenValue *= x_unit_conversion_constant;


            string axisName = scd.Chart.Channels[strChannel].YAxisName;
            // This amounts to Span = 10000 / PenValue, so 50 gives 200 and 500 gives 20. A
            // PenValue of 0 divides to infinity and falls back to 100. A negative value gives a
            // negative span, which the check below also sets to 100.
            double newspan = 100 / (PenValue / 100);
            if (double.IsInfinity(newspan))
                newspan = 100;
            scd.Chart.YAxes[axisName].Span = newspan;

            if(scd.Chart.YAxes[axisName].Span <= 0)
            {
                scd.Chart.YAxes[axisName].Span = 100;
            }

            // neworigin reduces to PenPosition / 100 because the Height terms cancel.
            double newscale = PenPosition / 100d;
            double neworigin = newscale * scd.Height / scd.Height;

            double tmpmin = 0;



            tmpmin = neworigin * scd.Chart.Channels[strChannel].YAxis.Span;

            // The mean is taken from samples ending at the current X-axis maximum, so the chart's
            // X range has to be set before pens are configured.
            tmpmin = CalculateLastYMeanOnScreen(scd.Chart, strChannel) + tmpmin;

            // Min = mean + p·Span − Span, so the mean sits p·Span below the top of the axis (Min +
            // Span). With PenPosition 20, Span 100 and a mean of 0, the axis runs from -80 to 20.
            scd.Chart.Channels[strChannel].YAxis.Min = tmpmin - scd.Chart.Channels[strChannel].YAxis.Span;

        }

        /// <summary>
        /// Averages the Y values of about the last four seconds of data ending at the X-axis
        /// maximum. It returns 0 for an empty channel or when the end index is below 1.
        /// </summary>
        public double CalculateLastYMeanOnScreen(Plot Chart, string ChannelName)
        {

            if (Chart.Channels[ChannelName].Count <= 0) return 0;


            int LastIndexOnScreen = GetLastTimeIndexVisible(Chart, ChannelName);
            int StartIndex = LastIndexOnScreen - 1;

            if (StartIndex < 0) return 0;


            // The gap between the last two samples chooses the assumed rate. A gap over 0.025 s
            // (fewer than 40 samples/s) gives a window of 4 × 25 = 100 samples; otherwise the
            // window is 4 × 80 = 320.
            double DeltaTime = Chart.Channels[ChannelName].GetX(LastIndexOnScreen) - Chart.Channels[ChannelName].GetX(StartIndex);


            int durationofDataForStatistics = 4; //seconds

            if (DeltaTime > 0.025)
            {
                StartIndex = LastIndexOnScreen - (durationofDataForStatistics * 25);
            }
            else
            {
                StartIndex = LastIndexOnScreen - (durationofDataForStatistics * 80);
            }

            // The window is clamped at the first sample, which also covers a -1 result from
            // GetTimeIndex.
            if (StartIndex < 0) StartIndex = 0;


            double YCalc = 0;

            // Averages from StartIndex up to but not including LastIndexOnScreen. That index is at
            // least 1 here, so the divisor is positive. For example, an end index of 50 with the
            // 100-sample window clamps the start to 0 and averages 50 samples.
            for (int YIndex = StartIndex; YIndex < LastIndexOnScreen; YIndex++)
            {
                YCalc += Chart.Channels[ChannelName].GetY(YIndex);
            }

            YCalc /= (LastIndexOnScreen - StartIndex);

            return YCalc;

        }

        /// <summary>
        /// The result is whatever GetTimeIndex returns for the X-axis maximum, including -1 when
        /// the search fails.
        /// </summary>
        public int GetLastTimeIndexVisible(Plot Chart, string ChannelName)
        {
            double MaxXTick = Chart.XAxes[0].Max;

            int TimeIndex = GetTimeIndex(Chart, ChannelName, MaxXTick);

            return TimeIndex;
        }

        /// <summary>
        /// Binary search over X values, which are expected to ascend. It returns the index of an
        /// exact match, otherwise the last midpoint. For X = 0,1,2,3,4: time 2.5 gives 2, time 0.5
        /// gives 0, time -1 gives 0, and time 9 gives 3. Any exception during the search yields -1.
        /// </summary>
        public int GetTimeIndex(Plot Chart, string Channel, double Time)
        {
            try
            {
                int LowerIndex = 0;
                int CurentIndex = -1;
                int PrevIndex = 0;
                int UpperIndex = Chart.Channels[Channel].Count - 1;
                double TestTime = 0;

                // The bounds move onto the midpoint rather than past it, so the loop ends when the
                // same midpoint comes up twice.
                while (CurentIndex != PrevIndex)
                {
                    PrevIndex = CurentIndex;
                    CurentIndex = LowerIndex + (UpperIndex - LowerIndex) / 2;
                    TestTime = Chart.Channels[Channel].GetX(CurentIndex);

                    if (TestTime == Time) //bullseye
                    {
                        return CurentIndex;
                    }
                    else if (TestTime < Time)
                    {
                        LowerIndex = CurentIndex;
                    }
                    else if (TestTime > Time)
                    {
                        UpperIndex = CurentIndex;
                    }
                }

                return CurentIndex;
            }
            catch (Exception)
            {
                //nothing to do 
            }
            return -1;
        }

        /// <summary>
        /// Returns the Y of the last sample when the data ends inside the visible X range.
        /// Otherwise it returns the Y nearest the axis maximum, and 0 for an empty channel.
        /// </summary>
        public double CalculateLastYOnScreen(Plot Chart, string ChannelName)
        {

            if (Chart.Channels[ChannelName].Count <= 0) return 0;

            double MaxXTick = Chart.Channels[ChannelName].XAxis.Max;
            if (Chart.Channels[ChannelName].XLast <= MaxXTick) return Chart.Channels[ChannelName].YLast;

            int MaxTimeIndex = Chart.Channels[ChannelName].CalculateXValueNearestIndex(MaxXTick);

            return Chart.Channels[ChannelName].GetY(MaxTimeIndex);
        }

        /// <summary>
        /// Averages every sample in the channel regardless of the axis range, e.g. Y values 1, 2
        /// and 6 give 3. It returns 0 for an empty channel.
        /// </summary>
        public double CalculateMeanYOnScreen(Plot Chart, string ChannelName)
        {

            if (Chart.Channels[ChannelName].Count <= 0) return 0;

            int CountOfVisibleY = Chart.Channels[ChannelName].Count;

            double YCalc = 0;

            for (int YIndex = 0; YIndex < CountOfVisibleY; YIndex++)
            {
                YCalc += Chart.Channels[ChannelName].GetY(YIndex);
            }

            YCalc /= CountOfVisibleY;

            return YCalc;
        }

        /// <summary>
        /// Matches pen names case-insensitively against the chart's channel names, e.g. "spo2" and
        /// "O2" both give "O2". Unknown names return an empty string, and ConfigureTrace treats
        /// that as "skip this pen".
        /// </summary>
        public string ChannelNameFromPenName(string PenName)
        {
            string Result = "";

            switch (PenName.ToUpper())
            {
                case "EDA":
                    Result = "EDA";
                    break;
                case "EDA RAW":
                    Result = "EDA Raw";
                    break;
                case "RESP1":
                    Result = "Resp1";
                    break;
                case "RESP2":
                    Result = "Resp2";
                    break;
                case "BP":
                    Result = "Cardio";
                    break;
                case "PLE":
                    Result = "Ear Raw";
                    break;
                case "EAR":
                    Result = "Ear Rate";
                    break;
                case "PGAUGE":
                    Result = "PGraph";
                    break;
                case "CM":
                    Result = "CM";
                    break;
                case "B2B CARDIO":
                    Result = "B2B Cardio";
                    break;
                case "B2B EAR":
                    Result = "B2B Ear Clip";
                    break;
                case "TEMP":
                    Result = "Temp";
                    break;
                case "MMS 1":
                    Result = "MMS In 1";
                    break;
                case "MMS 2":
                    Result = "MMS In 2";
                    break;
                case "MMS 3":
                    Result = "MMS In 3";
                    break;
                case "MMS 4":
                    Result = "MMS In 4";
                    break;
                case "MMS 5":
                    Result = "MMS In 5";
                    break;
                case "MMS ALL":
                    Result = "MMS Combined";
                    break;
                case "AUX 1":
                    Result = "Aux 1";
                    break;
                case "AUX 2":
                    Result = "Aux 2";
                    break;
                case "O2":
                case "SPO2":
                    Result = "O2";
                    break;
                case "HRV"://useful for postracing 
                    Result = "PostTestHRV";
                    break;
                case "V. R.": //useful for postracing                    
                    Result = "PostTestVMR";
                    break;
                case "RE1": //useful for postracing 
                    Result = "PostTestRE1";
                    break;
                case "RE2": //useful for postracing 
                    Result = "PostTestRE2";
                    break;
            }

            return Result;
        }

        /// <summary>
        /// Handles RTF, DOC and DOCX with Aspose.Words. The licence file is loaded by its relative
        /// name before the document is opened and printed.
        /// </summary>
        public void PrintWordFile(string FileName)
        {
            var license = new Aspose.Words.License();
            license.SetLicense(@"Aspose.Words.lic");

            Aspose.Words.Document doc = new Aspose.Words.Document(FileName);

            doc.Print();


        } 

        /// <summary>
        /// Prints the active worksheet of a workbook file through a hidden SpreadsheetGear view.
        /// </summary>
        public void PrintXLSFile(string FileName)
        {
            var view = new WorkbookView() { Visible = false };
            // The workbook assignment and page setup changes are made between GetLock and
            // ReleaseLock, and printing starts only after the lock is released.
            view.GetLock();
            var workbook = Factory.GetWorkbook(FileName);
            view.ActiveWorkbook = workbook;
            var pageSetup = view.ActiveWorksheet.PageSetup;
            // Fits the sheet to one page wide. FitToPagesTall 0 sets no page limit for height, so
            // long sheets run onto as many pages as they need.
            pageSetup.FitToPagesTall = 0;
            pageSetup.FitToPagesWide = 1;
            pageSetup.FitToPages = true;
            pageSetup.FooterMargin = 0;
            pageSetup.BottomMargin = 0;
            view.ReleaseLock();
            view.Print(false);

        }

        /// <summary>
        /// Prints a question list file as a table. The title is the file name without its
        /// extension, or "Untitled" for an empty name.
        /// </summary>
        public void PrintEXAMFile(string FileName)
        {
            DGVPrinter printer = new DGVPrinter();

            if (FileName != "")
            {
                printer.Title = System.IO.Path.GetFileNameWithoutExtension(FileName);
            }
            else
            {
                printer.Title = "Untitled";
            }

            // The grid is built in code with the media columns hidden, and the file's records are
            // loaded into it before any column is shown.
            DataGridView dgv = CreateQuestionListDataGridView();
            dgv.Visible = false;
            dgv.Width = 1024;
            dgv.Height = 768;

            LoadDataGridViewFromFile(dgv, FileName);

            bool HasMedia = false;

            // The first row whose media name is neither blank nor NONE (in any case) makes the
            // MediaName and Length columns visible and ends the scan.
            for (int x = 0; x < dgv.Rows.Count; x++)
            {
                string CurrentMediaName = dgv.Rows[x].Cells["MediaName"].Value.ToString();
                if (CurrentMediaName.Trim().Length > 0 && CurrentMediaName.Trim().ToUpper() != "NONE")
                {
                    HasMedia = true;
                    dgv.Columns["MediaName"].Visible = true;
                    dgv.Columns["Length"].Visible = true;
                    break;
                }
            }

            // With media, the four core widths plus 150 and 75 add up to 910 and the page turns
            // landscape. Without media, the 685 of the four core columns fits portrait. Both
            // branches put page numbers in the footer and size rows to their data.
            if (HasMedia)
            {
                printer.PageNumbers = true;
                printer.PageNumberInHeader = false;
                printer.RowHeight = DGVPrinter.RowHeightSetting.DataHeight;
                printer.ColumnWidths.Add(dgv.Columns["Type"].Name, 75);
                printer.ColumnWidths.Add(dgv.Columns["ID"].Name, 35);
                printer.ColumnWidths.Add(dgv.Columns["Response"].Name, 75);
                printer.ColumnWidths.Add(dgv.Columns["Text"].Name, 500);
                printer.ColumnWidths.Add(dgv.Columns["MediaName"].Name, 150);
                printer.ColumnWidths.Add(dgv.Columns["Length"].Name, 75);

                printer.PrintMargins.Left = 60;
                printer.PrintMargins.Right = 50;
                printer.PageSettings.Landscape = true;

                printer.PrintNoDisplay(dgv);
            }
            else
            {
                printer.PageNumbers = true;
                printer.PageNumberInHeader = false;
                printer.RowHeight = DGVPrinter.RowHeightSetting.DataHeight;

                printer.ColumnWidths.Add(dgv.Columns["Type"].Name, 75);
                printer.ColumnWidths.Add(dgv.Columns["ID"].Name, 35);
                printer.ColumnWidths.Add(dgv.Columns["Response"].Name, 75);
                printer.ColumnWidths.Add(dgv.Columns["Text"].Name, 500);

                printer.PrintMargins.Left = 60;
                printer.PrintMargins.Right = 50;
                printer.PageSettings.Landscape = false;

                printer.PrintNoDisplay(dgv);
            }
        }

        /// <summary>
        /// Fills the grid from a file of '~'-separated records. It leaves the grid untouched when
        /// CTextFileRead cannot open the file.
        /// </summary>
        public void LoadDataGridViewFromFile(DataGridView dgv, string FileName)
        {
            // create file object
            CTextFileRead rfile = new CTextFileRead(FileName);

            if (rfile.IsOpen())
            {
                // read contents
                string Contents = rfile.ReadAllText();
                // strip out annoying line feeds
                Contents = Contents.Replace("\r", "");
                // Line breaks are removed entirely, so records are separated only by '~'.
                Contents = Contents.Replace("\n", "");

                string[] lineInRow = Contents.Split('~');
                int RowCounter = 0;

                foreach (string strRow in lineInRow)
                {
                    string strTrimmed = strRow.Trim();
                    if (strTrimmed.Length > 0)
                    {
                        // Fields are split on '|': 0 type, 1 text, 2 media path, 3 response, 5
                        // length, 7 ID. A record with fewer than eight fields throws
                        // IndexOutOfRangeException.
                        string[] Attributes = strTrimmed.Trim().Split('|');

                        if (Attributes.Length > 0)
                        {
                            // Records whose first field parses as an integer are skipped and do
                            // not advance RowCounter.
                            if (!IsANumber(Attributes[0]))
                            {
                                // A row is added only when the grid has none at RowCounter yet, so
                                // rows that already exist are overwritten in order.
                                if (dgv.Rows.Count < RowCounter + 1)
                                {
                                    dgv.Rows.Add();
                                }

                                dgv.Rows[RowCounter].Cells["Type"].Value = Attributes[0];
                                dgv.Rows[RowCounter].Cells["ID"].Value = Attributes[7];
                                dgv.Rows[RowCounter].Cells["Response"].Value = Attributes[3];
                                dgv.Rows[RowCounter].Cells["Text"].Value = Attributes[1];
                                dgv.Rows[RowCounter].Cells["Length"].Value = Attributes[5];
                                string MediaPath = Attributes[2];
                                // Keeps only the text after the last backslash, so "clips\q1.wav"
                                // becomes "q1.wav".
                                if (MediaPath.Contains('\\'))
                                {
                                    MediaPath = MediaPath.Substring(MediaPath.LastIndexOf('\\') + 1);
                                }
                                dgv.Rows[RowCounter].Cells["MediaName"].Value = MediaPath;
                                RowCounter++;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when Convert.ToInt32 accepts the text, e.g. "12" or " 7 ". Text such as
        /// "Q1", an empty string or a value beyond the Int32 range returns false.
        /// </summary>
        private bool IsANumber(string s)
        {
            try
            {
                Convert.ToInt32(s);
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// prtScd is only non-null while PrintLTCFile or PrintLegacyFile is running, so this is
        /// only usable during a chart print.
        /// </summary>
        public void HideAllChannels()
        {
            for (int i = 0; i < prtScd.Chart.Channels.Count; i++)
            {
                prtScd.Chart.Channels[i].Visible = false;
            }
        }

        /// <summary>
        /// Builds an unbound, read-only grid with nine columns. The column names Type, ID,
        /// Response, Text, MediaName and Length are the keys used by LoadDataGridViewFromFile and
        /// PrintEXAMFile. MediaName, MediaPath, Length and both check-box columns start hidden.
        /// </summary>
        public DataGridView CreateQuestionListDataGridView()
        {
            // 
            // questionDataGridView
            // 
                DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
                DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
                DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();

                // Column headers use centred Calibri 12 on the control colour and wrap their text.
                DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();

                dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridViewCellStyle2.BackColor = SystemColors.Control;
                dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                dataGridViewCellStyle2.ForeColor = SystemColors.WindowText;
                dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
                dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
                dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;


                dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dataGridViewCellStyle3.BackColor = SystemColors.Window;
                dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                dataGridViewCellStyle3.ForeColor = SystemColors.ControlText;
                dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
                dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
                dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;


                dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dataGridViewCellStyle4.BackColor = SystemColors.Control;
                dataGridViewCellStyle4.Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
                dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
                dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
                dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;

                dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
                dataGridViewCellStyle5.Font = new System.Drawing.Font("Calibri", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
                dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;

                DataGridView questionDataGridView = new DataGridView();
                questionDataGridView.ReadOnly = true;
                questionDataGridView.AllowDrop = true;
                questionDataGridView.AllowUserToAddRows = false;
                questionDataGridView.AllowUserToDeleteRows = false;
                questionDataGridView.AllowUserToOrderColumns = true;
                questionDataGridView.AllowUserToResizeRows = false;
                questionDataGridView.BackgroundColor = SystemColors.Control;
                questionDataGridView.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
                questionDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
                questionDataGridView.DefaultCellStyle = dataGridViewCellStyle3;
                questionDataGridView.Location = new System.Drawing.Point(3, 3);
                questionDataGridView.MultiSelect = false;
                questionDataGridView.Name = "questionDataGridView";
                questionDataGridView.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
                questionDataGridView.RowHeadersVisible = false;
                questionDataGridView.RowsDefaultCellStyle = dataGridViewCellStyle5;
                questionDataGridView.RowTemplate.Height = 30;
                questionDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
                questionDataGridView.Size = new System.Drawing.Size(112, 68);
                questionDataGridView.TabIndex = 2;
                questionDataGridView.Visible = false;
                questionDataGridView.EditMode = DataGridViewEditMode.EditOnEnter;
                questionDataGridView.AutoGenerateColumns = false;

                DataGridViewTextBoxColumn typeColumn = new DataGridViewTextBoxColumn();
                typeColumn.DataPropertyName = "Type";
                typeColumn.HeaderText = "Type";
                typeColumn.Name = "Type";
                typeColumn.ReadOnly = false;
                typeColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

                DataGridViewTextBoxColumn idColumn = new DataGridViewTextBoxColumn();
                idColumn.DataPropertyName = "ID";
                idColumn.HeaderText = "ID";
                idColumn.Name = "ID";
                idColumn.Width = 30;
                idColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

                DataGridViewTextBoxColumn responseColumn = new DataGridViewTextBoxColumn();
                responseColumn.DataPropertyName = "Response";
                responseColumn.HeaderText = "Response";
                responseColumn.Name = "Response";
                responseColumn.ReadOnly = false;
                responseColumn.SortMode = DataGridViewColumnSortMode.NotSortable;

                DataGridViewTextBoxColumn textColumn = new DataGridViewTextBoxColumn();
                textColumn.HeaderText = "Text";
                textColumn.DataPropertyName = "Text";
                textColumn.Name = "Text";
                textColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                textColumn.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                textColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                DataGridViewTextBoxColumn mediaPathColumn = new DataGridViewTextBoxColumn();
                mediaPathColumn.HeaderText = "Media Path";
                mediaPathColumn.DataPropertyName = "MediaPath";
                mediaPathColumn.Name = "MediaPath";
                mediaPathColumn.Width = 5; // was 0: .NET raises it to MinimumWidth (5), Mono throws
                mediaPathColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                mediaPathColumn.ReadOnly = true;
                mediaPathColumn.Visible = false;

                DataGridViewTextBoxColumn mediaNameColumn = new DataGridViewTextBoxColumn();
                mediaNameColumn.Name = "MediaName";
                mediaNameColumn.DataPropertyName = "MediaName";
                mediaNameColumn.HeaderText = "Media Name";
                mediaNameColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                mediaNameColumn.ReadOnly = true;
                mediaNameColumn.Width = 150;
                mediaNameColumn.Visible = false;


                DataGridViewTextBoxColumn lengthColumn = new DataGridViewTextBoxColumn();
                lengthColumn.DataPropertyName = "Length";
                lengthColumn.HeaderText = "Length (secs)";
                lengthColumn.Name = "Length";
                lengthColumn.Width = 105;
                lengthColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                lengthColumn.Visible = false;


                DataGridViewCheckBoxColumn spaceBarColumn = new DataGridViewCheckBoxColumn();
                spaceBarColumn.HeaderText = "Space Bar";
                spaceBarColumn.Name = "Space Bar";
                spaceBarColumn.DataPropertyName = "Space Bar";
                spaceBarColumn.Width = 90;
                spaceBarColumn.Visible = false;


                DataGridViewCheckBoxColumn showQuestionTextColumn = new DataGridViewCheckBoxColumn();
                showQuestionTextColumn.HeaderText = "Show Question Text";
                showQuestionTextColumn.Name = "Show Question Text";
                showQuestionTextColumn.DataPropertyName = "Show Question Text";
                showQuestionTextColumn.Width = 150;
                showQuestionTextColumn.Visible = false;

                // The order of Add fixes the column order on screen and on paper: type, ID,
                // response, text, media name, then the hidden columns.
                questionDataGridView.Columns.Add(typeColumn);
                questionDataGridView.Columns.Add(idColumn);
                questionDataGridView.Columns.Add(responseColumn);
                questionDataGridView.Columns.Add(textColumn);
                questionDataGridView.Columns.Add(mediaNameColumn);
                questionDataGridView.Columns.Add(mediaPathColumn);
                questionDataGridView.Columns.Add(lengthColumn);
                questionDataGridView.Columns.Add(spaceBarColumn);
                questionDataGridView.Columns.Add(showQuestionTextColumn);

            return questionDataGridView;
        }

       
        /// <summary>
        /// Returns the text after the last '.', upper-cased and trimmed, e.g. "Chart.ltcx " gives
        /// "LTCX". A name with no dot comes back whole in upper case.
        /// </summary>
        public string GetFileType(string FileName)
        {
            return FileName.Substring(FileName.LastIndexOf('.') + 1).ToUpper().Trim();
        }

       
          /// <summary>
          /// Returns the names of the printers installed on this machine, in the order
          /// PrinterSettings.InstalledPrinters lists them.
          /// </summary>
          public static List<string> ListAllPrinters()
        {
            List<string> printers = new List<string>();

            foreach (var printer in PrinterSettings.InstalledPrinters)
            {
                printers.Add(printer.ToString());
            }

            return printers;
        }

        /// <summary>
        /// Returns the Windows default printer's name, or an empty string when there is none or
        /// either call fails.
        /// </summary>
        public static string GetDefaultPrinter() 
        { 
            // With a zero-size buffer, the first call can only report the size that is needed.
            int cchBuffer = 0; 

            // prepare the buffer for the right size 
            if (GetDefaultPrinter(null, ref cchBuffer) == true) 
            { 
                // succeeded, but no default printer 
                return ""; 
            } 

            // should fail with ERROR_INSUFFICIENT_BUFFER 
            if (Marshal.GetLastWin32Error() == ERROR_INSUFFICIENT_BUFFER) 
            { 
                // get the default printer 
                System.Text.StringBuilder sb = new System.Text.StringBuilder(cchBuffer); 
                // cchBuffer now holds the size the API asked for, including the terminating null,
                // so the second call fills the builder with the full name.
                if (GetDefaultPrinter(sb, ref cchBuffer) == true) 
                { 
                    return sb.ToString(); 
                } 

                // failed 
                Marshal.GetLastWin32Error(); 
            } 

            // failed 
            return ""; 
        } 


    }

}
