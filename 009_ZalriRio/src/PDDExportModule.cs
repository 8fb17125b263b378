/*
 * Turns one chart file into an export file under the session's pReview folder. ExportFile chooses
 * the path by extension. LTC and LTCX files go through ExportLTCFile, which takes pen layout,
 * session name and IDs from the file itself. LEGACY files go through ExportLegacyFile, which reads
 * the session name and IDs from the path and applies DefaultPenSettings. Both load the chart into
 * a hidden SingleChartDialog, scale each channel through ParsePenConfiguration, ConfigureTrace and
 * CalculateLastYOnScreen, build the output name with Pad000, call ExportPDD and record the path in
 * LastExportFile.
 */
using System;
using System.Linq;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using System.Diagnostics;
using System.Xml.Serialization;
using UtilitiesLibrary;
using Common;

namespace ZalriRio
{
    /// <summary>
    /// Object to handle the PDD Exporting work
    /// </summary>
    public class PDDExportModule
    {
        /// <summary>
        /// Instance of Settings that contain user's settings
        /// </summary>
        public SettingsData Settings;
        /// <summary>
        /// TRUE if we're exporting file in masked mode
        /// </summary>
        public bool MaskSessionDetails;
        /// <summary>
        /// Contains the default pen layout for charts using old file style
        /// </summary>
        public string DefaultPenSettings = "";
        /// <summary>
        /// Contains the name of the last file that was exported during the export
        /// </summary>
        public string LastExportFile = "";

        /// <summary>
        /// Loads the user's settings from the configuration file once, up front; only
        /// ExportLegacyFile passes Settings on, to the chart loader.
        /// </summary>
        public PDDExportModule()
        {
            Settings = new SettingsData();
            Settings.Load(Utilities.GetMyPolygraphProConfigurationFile());
        }

        ~PDDExportModule()
        {

        }

        /// <summary>
        /// Exports specified file to a viewer file format
        /// </summary>
        /// <param name="FileName">File name of chart that is to be exported</param>
        /// <returns></returns>
        public bool ExportFile(string FileName)
        {
            // Takes the text after the last dot, upper-cased and trimmed, so "chart.ltcx" gives
            // "LTCX".
            string FileType = GetFileType(FileName);
            switch (FileType)
            {
                //Current ltc files
                case "LTC":
                // "LTC" has no body of its own and falls through, so both extensions share the LTC
                // export path.
                case "LTCX":
                    ExportLTCFile(FileName);
                    break;
                //Legacy files
                case "LEGACY":
                    ExportLegacyFile(FileName);
                    break;
                default:
                    // Unknown extensions return false without loading anything; true means an
                    // export method ran, and exceptions from it pass straight to the caller.
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Exports a normal ltc file
        /// </summary>
        /// <param name="FileName"></param>
        public void ExportLTCFile(string FileName)
        {
            // The dialog is never shown; it only holds the loaded chart data and performs the
            // export.
            SingleChartDialog SingleChart = new SingleChartDialog();
            SingleChart.Visible = false;
            string SubPath = "";
            string PenSetup = "";
            int ExamID = 0;
            int ChartID = 0;
            string SessionName = "";
            string SavedBy = "";
            string LoadedBy = "";
            string BatchTestName = "";
            string ScriptName = "";
            string LiePrediction = "";
            string IncludeStartStopActions = "";
            string NormativeData = "";
            // Every value the export needs comes back from the loader's out parameters: PenSetup
            // drives scaling, and SessionName, ExamID and ChartID build the output path.
            SingleChart.LoadChartLTCFile(FileName,
                                            out SubPath,
                                            out PenSetup,
                                            out ExamID,
                                            out ChartID,
                                            out SessionName,
                                            out SavedBy,
                                            out LoadedBy,
                                            out BatchTestName,
                                            out ScriptName,
                                            out LiePrediction,
                                            out IncludeStartStopActions,
                                            out NormativeData);

                                        
            SingleChart.HideDataCursors();
            // Pen settings are applied after loading, once the named channels exist on the chart.
            ParsePenConfiguration(SingleChart, PenSetup);

            double LastX = SingleChart.Chart.Channels["Base"].GetX(SingleChart.Chart.Channels["Base"].Count - 1);
            // Pins the X axis so the view starts at the beginning of the recording.
            SingleChart.Chart.XAxes[0].Min = 0;
            SingleChart.BorderStyle = BorderStyle.None;
            // The export folder follows the session name stored in the file, not the folder the
            // source file came from.
            string SessionFolder = Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + SessionName;
            string ExportPath = SessionFolder + "\\pReview";
            System.IO.Directory.CreateDirectory(ExportPath);
            // With SessionName "S1", ExamID 2 and ChartID 15, this gives
            // ...\Sessions\S1\pReview\D%-S1_E002C015.01A.
            LastExportFile = ExportPath + "\\D%-" + SessionName + "_" + "E" + Pad000(ExamID) + "C" + Pad000(ChartID) + ".01A";
            SingleChart.ExportPDD(LastExportFile, SessionName, SessionFolder, ExamID.ToString(), ChartID.ToString());
            // Frees the hidden dialog's resources once ExportPDD has returned.
            SingleChart.Dispose();
        }

        /// <summary>
        /// Prepends three zeros and keeps the last three characters. 7 becomes "0007", which
        /// becomes "007". 1234 becomes "0001234", which becomes "234", so larger numbers lose their
        /// leading digits.
        /// </summary>
        public string Pad000(int n)
        {
            string padded = "000" + n.ToString();
            return padded.Substring(padded.Length - 3);
        }

        /// <summary>
        /// Does the same for text, so "" gives "000" and "12" gives "012".
        /// </summary>
        public string Pad000(string n)
        {
            string padded = "000" + n;
            return padded.Substring(padded.Length - 3);
        }

        public void ExportLegacyFile(string FileName)
        {
            SingleChartDialog SingleChart = new SingleChartDialog();
            SingleChart.Visible = false;
            // Splits the path at its last two backslashes. "C:\X\Sess\Sess_E001C002.dat" gives
            // folder "C:\X\Sess" and session "Sess". A path with no backslash makes Substring(0,
            // -1) throw.
            string SessionFolder = (FileName.Substring(0, FileName.LastIndexOf('\\')));
            string SessionName = SessionFolder.Substring(SessionFolder.LastIndexOf('\\') + 1);
            string FileDateTime = "";
            string ChartLabel = "";
            int ExamID = 0;
            int ChartID = 0;
            string Examiner = "";
            string Subject = "";
            string AdminQuestions = "";
            string TestQuestions = "";
            string PenSettings = "";
            string ExtraData = "";
            bool IncludeStartStopActions = false;
            bool IsSessionEncrypted = false;
            bool IsSessionMasked = false;
            // ExamId and ChartId, with a lower-case d, come from the file name and only select the
            // chart. ExamID and ChartID are filled by the loader and name the export.
            int ExamId = GetExamID(SessionName, FileName);
            int ChartId = GetChartID(SessionName, FileName);
            // The selector uses unpadded numbers, such as "E1/C2". SessionName is overwritten by
            // the loaded value, which then decides the export folder.
            SingleChart.GlobalLoadSelectedChart(SessionFolder,
                                                "E" + ExamId.ToString() + "/C" + ChartId.ToString(),
                                                out IsSessionEncrypted,
                                                out FileDateTime,
                                                out ChartLabel,
                                                out ExamID,
                                                out ChartID,
                                                out SessionName,
                                                out Examiner,
                                                out Subject,
                                                out AdminQuestions,
                                                out TestQuestions,
                                                out PenSettings,
                                                out TestQuestions,
                                                out ExtraData,
                                                out IncludeStartStopActions,
                                                out IsSessionMasked,
                                                Settings,
                                                false);
            SingleChart.HideDataCursors();
            // Legacy charts use DefaultPenSettings. While it is still "", nothing is parsed,
            // because its only line is empty.
            ParsePenConfiguration(SingleChart, DefaultPenSettings);

            double LastX = SingleChart.Chart.Channels["Base"].GetX(SingleChart.Chart.Channels["Base"].Count - 1);
            SingleChart.Chart.XAxes[0].Min = 0;
            SingleChart.BorderStyle = BorderStyle.None;
            // Reassigned to the standard Sessions folder, so the export does not land beside the
            // source file.
            SessionFolder = Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + SessionName;
            string ExportPath = SessionFolder + "\\pReview";
            System.IO.Directory.CreateDirectory(ExportPath);
            LastExportFile = ExportPath + "\\D%-" + SessionName + "_" + "E" + Pad000(ExamID) + "C" + Pad000(ChartID) + ".01A";
            SingleChart.ExportPDD(LastExportFile, SessionName, SessionFolder, ExamID.ToString(), ChartID.ToString());
            SingleChart.Dispose();
        }

        public int GetExamID(string SessionName, string ChartFileName)
        {
            // Start lands on the 'E' after the underscore. For "Sess_E004C012", the three
            // characters after the 'E' are "004", which gives 4. If the pattern is absent,
            // LastIndexOf returns -1, the wrong text is parsed, and Convert.ToInt32 throws on
            // non-digits.
            int Start = ChartFileName.LastIndexOf(SessionName + "_E") + SessionName.Length + 1;
            return System.Convert.ToInt32(ChartFileName.Substring(Start + 1, 3));
        }

        public int GetChartID(string SessionName, string ChartFileName)
        {
            // Skips 'E', the three exam digits and 'C', so "Sess_E004C012" yields "012", which
            // gives 12.
            int Start = ChartFileName.LastIndexOf(SessionName + "_E") + SessionName.Length + 1;
            return System.Convert.ToInt32(ChartFileName.Substring(Start + 5, 3));            
        }

        /// <summary>
        /// Parses the pen configuration string against the specified plot
        /// </summary>
        /// <param name="scd"></param>
        /// <param name="ConfigText"></param>
        public void ParsePenConfiguration(SingleChartDialog scd, string ConfigText)
        {
            // These values carry over from one pen to the next. A key a block leaves out keeps the
            // previous pen's value, or these defaults for the first pen.
            string PenName = "";
            bool PenVisible = false;
            int PenPosition = 50;
            int PenThickness = 0;
            Color PenColor = Color.Red;
            double PenValue = 0.0;
            //Strip carriage returns first
            ConfigText = ConfigText.Replace("\r", "");

            // Carriage returns were removed first, so CRLF and LF text split alike into
            // "Key=Value" lines.
            string[] Lines = ConfigText.Split('\n');
            foreach (string Line in Lines)
            {
                if (Line.Length > 0)
                {
                    // "PenName=EDA" gives ["PenName","EDA"]. Unknown keys are ignored. A known key
                    // with no '=' throws IndexOutOfRangeException, and a value containing '=' is
                    // cut at it.
                    string[] PenPart = Line.Split('=');
                    switch (PenPart[0])
                    {
                        case "PenName":
                            PenName = PenPart[1];
                            break;
                        case "PenPosition":
                            PenPosition = System.Convert.ToInt32(PenPart[1]);
                            break;
                        case "PenVisible":
                            // Only the exact text "YES" counts as visible.
                            PenVisible = (PenPart[1] == "YES") ? true : false;
                            break;
                        case "PenThickness":
                            PenThickness = System.Convert.ToInt32(PenPart[1]);
                            break;
                        case "PenColor":
                            PenColor = TextToColor(PenPart[1]);
                            break;
                        case "PenValue":
                            // PenValue ends each pen's block: the trace is configured here with
                            // whatever has been read so far. A block without PenValue is never
                            // applied.
                            PenValue = System.Convert.ToDouble(PenPart[1]);
                            ConfigureTrace(scd, PenName, PenPosition, PenVisible, PenThickness, PenColor, PenValue);
                            break;
                    }
                }
            }
        }

        public Color TextToColor(string argbIn)
        {
            // "255,0,128,0" gives alpha 255, red 0, green 128, blue 0. Fewer than four parts
            // throws, and parts outside 0 to 255 make FromArgb throw.
            string[] Parts = argbIn.Split(',');
            int a = System.Convert.ToInt32(Parts[0]);
            int r = System.Convert.ToInt32(Parts[1]);
            int g = System.Convert.ToInt32(Parts[2]);
            int b = System.Convert.ToInt32(Parts[3]);
            return Color.FromArgb(a, r, g, b);
        }

        public void ConfigureTrace(SingleChartDialog scd, string PenName, int PenPosition, bool PenVisible,
                                   int PenThickness, Color PenColor, double PenValue)
        {
            //Convert the PenName to channel name
            string ChannelName = ChannelNameFromPenName(PenName);
            // Pen names that ChannelNameFromPenName does not recognise map to "" and are skipped.
            if (ChannelName.Length <= 0)
                return;
            //Configure the trace/channel
            scd.Chart.Channels[ChannelName].Visible = PenVisible;
            //We don't have to go any further if the pen isn't visible
            if (!PenVisible) return;
            // Hidden pens return before this point, so they keep their previous colour and scale.
            scd.Chart.Channels.Trace[ChannelName].Color = PenColor;
            scd.Chart.Channels.Trace[ChannelName].Trace.Thickness = PenThickness;
            string YAxisName = scd.Chart.Channels[ChannelName].YAxisName;
            // The span is 10000 divided by PenValue. PenValue 50 gives a span of 200, and 200
            // gives 50. PenValue 0 gives infinity, which becomes 100. A negative value yields a
            // negative span, which the check below resets to 100.
            double YExpand = 100 / (PenValue / 100.0);
            if (double.IsInfinity(YExpand))
                YExpand = 100;
            scd.Chart.YAxes[YAxisName].Span = YExpand;
            if (scd.Chart.YAxes[YAxisName].Span <= 0)
                scd.Chart.YAxes[YAxisName].Span = 100;
            // Height cancels, so this is PenPosition / 100. For example, 50 gives 0.5.
            double Position = ((double)PenPosition / 100.0 * (double)scd.Height) / (double)scd.Height;
            double ExtraOffset = 0.0;
            ExtraOffset = Position * scd.Chart.Channels[ChannelName].YAxis.Span;
            ExtraOffset = CalculateLastYOnScreen(scd.Chart, ChannelName) + ExtraOffset;
            // Min is lastY + Position*Span - Span. With lastY 10, Span 200 and Position 0.5, Min
            // is -90, so the last visible sample sits halfway up the axis.
            scd.Chart.Channels[ChannelName].YAxis.Min = ExtraOffset - scd.Chart.Channels[ChannelName].YAxis.Span;
        }

        public double CalculateLastYOnScreen(Plot Chart, string ChannelName)
        {
            // An empty channel anchors at 0.
            if (Chart.Channels[ChannelName].Count <= 0)
                return 0.0;

            // If the whole trace fits within the visible X range, the final sample is the anchor.
            if (Chart.Channels[ChannelName].XLast <= Chart.Channels[ChannelName].XAxis.Max)
                return Chart.Channels[ChannelName].YLast;

            // Otherwise the sample nearest the right edge of the view is used.
            int i = Chart.Channels[ChannelName].CalculateXValueNearestIndex(Chart.Channels[ChannelName].XAxis.Max);
            return Chart.Channels[ChannelName].GetY(i);
        }

        public string ChannelNameFromPenName(string PenName)
        {
            string ChannelName = "";
            // Matching is case-insensitive through ToUpper. Names not listed leave ChannelName as
            // "".
            switch (PenName.ToUpper())
            {
                case "EDA":
                    ChannelName = "EDA";
                    break;
                case "EDA RAW":
                    ChannelName = "EDA Raw";
                    break;
                case "RESP1":
                    ChannelName = "Resp1";
                    break;
                case "RESP2":
                    ChannelName = "Resp2";
                    break;
                case "BP":
                    ChannelName = "Cardio";
                    break;
                case "PLE":
                    ChannelName = "Ear Raw";
                    break;
                case "EAR":
                    ChannelName = "Ear Rate";
                    break;
                case "PGRAPH":
                    ChannelName = "PGraph";
                    break;
                case "CM":
                    ChannelName = "CM";
                    break;
                case "B2B CARDIO":
                    ChannelName = "B2B Cardio";
                    break;
                case "B2B EAR":
                    ChannelName = "B2B Ear Clip";
                    break;
                case "TEMP":
                    ChannelName = "Temp";
                    break;
                case "MMS 1":
                    ChannelName = "MMS In 1";
                    break;
                case "MMS 2":
                    ChannelName = "MMS In 2";
                    break;
                case "MMS 3":
                    ChannelName = "MMS In 3";
                    break;
                case "MMS 4":
                    ChannelName = "MMS In 4";
                    break;
                case "MMS 5":
                    ChannelName = "MMS In 5";
                    break;
                case "MMS ALL":
                    ChannelName = "MMS Combined";
                    break;
                case "AUX 1":
                    ChannelName = "Aux 1";
                    break;
                case "AUX 2":
                    ChannelName = "Aux 2";
                    break;
                case "O2":
                    ChannelName = "O2";
                    break;
                case "HRV":
                    ChannelName = "PostTestHRV";
                    break;
                case "VMR":
                    ChannelName = "PostTestVMR";
                    break;
            }
            return ChannelName;
        }

        private bool IsANumber(string s)
        {
            // True only when Convert.ToInt32 accepts the text. A null string converts to 0 and so
            // also returns true.
            try
            {
                int Test = System.Convert.ToInt32(s);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public string GetFileType(string FileName)
        {
            // With no dot, LastIndexOf gives -1, so the whole name is returned, upper-cased, and
            // falls to ExportFile's default.
            return FileName.Substring(FileName.LastIndexOf('.') + 1).ToUpper().Trim();
        }
    }
}
