/*
 * Saves a chart to a tagged text file, loads it back, and applies the saved per-channel trace
 * settings. SaveChartLTC builds the whole file in a UTF-16 memory stream, one tagged section after
 * another (header attributes, settings, optional chart data, annotations, events, trace
 * properties, exam text, pen controls), and then writes it to disk in one step. LoadChartLTCFile
 * clears the chart and walks the file line by line, keeping a mode number for the current section;
 * it hands each section to the chart or returns it through out parameters, and for an unedited
 * .ltcx file it reads the chart data from the file named without the final x.
 * GetChartVitalStatistics runs the same scan but reads only the header, exam, pen and settings
 * sections. Movable text annotations get mouse handlers that share the LastPatX field.
 */
using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Iocomp.Instrumentation.Plotting;

using Common;
using System.Linq;
using Iocomp.Instrumentation;
using Iocomp.Classes;

namespace ZalriRio
{
    public partial class SingleChartDialog : UserControl
    {
        #region SaveChart
        /// <summary>
        /// Writes one block per channel, in Chart.Channels order: Channel, Span, Min, Max, Color,
        /// Thickness and Visible lines, closed by END, which is the layout ApplyTraceProperties
        /// reads back. The lines for all channels are gathered in a StringBuilder and written to sw
        /// in a single call.
        /// </summary>
        public void SaveTraceStateToStream(StreamWriter sw)
        {
            StringBuilder sb = new StringBuilder();
            foreach (PlotChannelBase channel in Chart.Channels)
            {
                sb.AppendLine("Channel =" + channel.Name);
                sb.AppendLine("Span = " + Chart.Channels[channel.Name].YAxis.Span);
                sb.AppendLine("Min = " + Chart.Channels[channel.Name].YAxis.Min);
                sb.AppendLine("Max = " + Chart.Channels[channel.Name].YAxis.Max);

                // The listed meter channels and O2 are kept in Chart.Channels.TraceXY, so their
                // colour and thickness are read from there; every other name is read through
                // Chart.Channels.Trace. The name is upper-cased first, so "MeterBP" and "METERBP"
                // take the same branch. ApplyTraceProperties repeats this list, so a channel added
                // to one switch must also be added to the other.
                switch (channel.Name.ToUpper())
                {
                    case "METERO2":
                    case "METERBP":
                    case "METERBPM":
                    case "METERKOHMS":
                    case "METERTEMPERATURE":
                    case "METEREDARAW":
                    case "O2":
                        sb.AppendLine("Color = " + ColorToString(Chart.Channels.TraceXY[channel.Name].Trace.Color));
                        sb.AppendLine("Thickness = " + Chart.Channels.TraceXY[channel.Name].Trace.Thickness);
                        break;
                    default:
                        sb.AppendLine("Color = " + ColorToString(Chart.Channels.Trace[channel.Name].Trace.Color));
                        sb.AppendLine("Thickness = " + Chart.Channels.Trace[channel.Name].Trace.Thickness);
                        break;
                }
                // Visibility is stored as 1 or 0 rather than True/False, and ApplyTraceProperties
                // treats any value above zero as visible.
                sb.AppendLine("Visible = " + ((Chart.Channels[channel.Name].Visible == true) ? 1 : 0).ToString("F0"));
                sb.AppendLine("END");
            }
            sw.Write(sb.ToString());
            sw.Flush();
            sw.Flush();
        }

        /// <summary>
        /// Writes the colour as four decimal byte values in A,R,G,B order; opaque red, for example,
        /// becomes "255,255,0,0". StringToColor parses the same order.
        /// </summary>
        public String ColorToString(Color c)
        {
            return c.A.ToString() + "," + c.R.ToString() + "," + c.G.ToString() + "," + c.B.ToString();
        }

        /// <summary>
        /// Parses the A,R,G,B text written by ColorToString, trimming spaces around each part, so
        /// "255, 0, 128, 0" also works. Fewer than four parts throw an index exception, a
        /// non-numeric part throws a format exception, and a part outside 0..255 makes
        /// Color.FromArgb throw.
        /// </summary>
        public Color StringToColor(String s)
        {
            String[] colors = s.Split(',');
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = colors[i].Trim();
            }

            int a = Convert.ToInt32(colors[0]);
            int r = Convert.ToInt32(colors[1]);
            int g = Convert.ToInt32(colors[2]);
            int b = Convert.ToInt32(colors[3]);
            return Color.FromArgb(a, r, g, b);
        }

        /// <summary>
        /// Reads the key = value blocks produced by SaveTraceStateToStream and applies each block
        /// to its channel when the END line is reached. Keys and values are trimmed and
        /// upper-cased, so the channel name used for the lookup is the upper-cased form. The locals
        /// are not reset at END, so a block that omits a key reuses the previous block's value, or
        /// the initial 0 or black for the first block. An empty string applies nothing.
        /// </summary>
        public void ApplyTraceProperties(String properties)
        {
            // Removing carriage returns first makes CRLF and LF text split into the same lines.
            properties = properties.Replace("\r", "");
            String[] lines = properties.Split('\n');

            string Channel = "";
            double Span = 0;
            double Min = 0;
            double Max = 0;
            double Thickness = 0;
            double Visible = 0;
            Color cl = Color.Black;
            foreach (String l in lines)
            {
                if (l.Trim().Length == 0) continue;
                // "Channel =Trace1" splits into ["CHANNEL", "TRACE1"] after trimming and
                // upper-casing. A line whose key is not listed below is ignored.
                String[] kv = l.Split('=');
                for (int i = 0; i < kv.Length; i++)
                {
                    kv[i] = kv[i].Trim().ToUpper();
                }

                switch (kv[0])
                {
                    case "CHANNEL":
                        Channel = kv[1];
                        break;
                    case "SPAN":
                        Span = Convert.ToDouble(kv[1]);
                        break;
                    case "MIN":
                        Min = Convert.ToDouble(kv[1]);
                        break;
                    case "MAX":
                        Max = Convert.ToDouble(kv[1]);
                        break;
                    case "THICKNESS":
                        Thickness = Convert.ToDouble(kv[1]);
                        break;
                    case "COLOR":
                        cl = StringToColor(kv[1]);
                        break;
                    case "VISIBLE":
                        Visible = Convert.ToDouble(kv[1]);
                        break;
                    case "END":
                        Chart.Channels[Channel].YAxis.Span = Span;
                        Chart.Channels[Channel].YAxis.Min = Min;
                        // This is the same XY name list as in SaveTraceStateToStream, so colour
                        // and thickness go back to the collection they were read from.
                        switch (Channel.ToUpper())
                        {
                            case "METERO2":
                            case "METERBP":
                            case "METERBPM":
                            case "METERKOHMS":
                            case "METERTEMPERATURE":
                            case "METEREDARAW":
                            case "O2":
                                Chart.Channels.TraceXY[Channel].Trace.Color = cl;
                                Chart.Channels.TraceXY[Channel].Trace.Thickness = Thickness;
                                break;
                            default:
                                Chart.Channels.Trace[Channel].Trace.Color = cl;
                                Chart.Channels.Trace[Channel].Trace.Thickness = Thickness;
                                break;
                        }
                        // "Visible = 1" gives 1.0 > 0 and shows the channel; "0" hides it.
                        Chart.Channels[Channel].Visible = (Visible > 0);
                        break;
                }
            }
        }

        /// <summary>
        /// Builds the complete chart file in memory and creates the file on disk only afterwards,
        /// so an exception while writing any section leaves an existing file untouched, because
        /// FileMode.Create truncates only when that FileStream opens. Header values are written as
        /// Name="value" lines, which both loaders read back through TrimQuotes. Errors are shown in
        /// a message box and not rethrown.
        /// </summary>
        public void SaveChartLTC(String FileName, String ExamFileText, String PenConfigText, Int32 ExamCount, Int32 ChartCount,
            String SessionName, String Examiner, String Examinee, String SessionDate, String SessionTime, String ExamFile, String AcquisitionDevice,
            String SettingsText, bool ChartDataEdited)
        {
            // SaveChartProtect stops a second save from starting while one is running. It is
            // cleared at the end of the method, after the catch block, so an exception inside the
            // try does not leave it set.
            if (SaveChartProtect == true)
            {
                MessageBox.Show("The program tried to re-enter the chart save routine.  Please contact Contoso Instruments regarding this error.", "ERROR");
                return;
            }

            SaveChartProtect = true;


            // The culture is switched through CLocale for the duration of the save and restored
            // after the catch block.
            CLocale locale = new CLocale();
            locale.SetPreferredCulture();

            try
            {

                // A name ending in .ltcx (in any case, outer spaces ignored) selects the variant
                // that leaves out the chart data unless ChartDataEdited is true. LoadChartLTCFile
                // then reads that data from the file named without the final x.
                bool SaveLTCX = FileName.Trim().ToUpper().EndsWith(".LTCX");
                MemoryStream m = new MemoryStream();
                // Encoding.Unicode is UTF-16 little-endian, and the writer puts its byte order
                // mark at the start of the memory stream.
                StreamWriter sw = new StreamWriter(m, Encoding.Unicode);
                // The header opens with "<Chart" alone on a line and closes with ">" alone on a
                // line, with one attribute per line between them. The loaders match these two
                // lines as whole lines.
                sw.WriteLine("<Chart");
                sw.WriteLine("Exam=\"" + ExamCount.ToString() + "\"");
                sw.WriteLine("Chart=\"" + ChartCount.ToString() + "\"");
                sw.WriteLine("ExamFile=\"" + ExamFile + "\"");
                sw.WriteLine("SessionName=\"" + SessionName + "\"");
                sw.WriteLine("Examiner=\"" + Examiner + "\"");
                sw.WriteLine("Examinee=\"" + Examinee + "\"");
                sw.WriteLine("SessionDate=\"" + SessionDate + "\"");
                sw.WriteLine("SessionTime=\"" + SessionTime + "\"");
                sw.WriteLine("AcquisitionDevice=\"" + AcquisitionDevice + "\"");
                sw.WriteLine(">");

                sw.WriteLine("<Settings>");
                sw.Flush();
                sw.Write(SettingsText);
                sw.Flush();
                sw.WriteLine("</Settings>");

                // Chart data is always embedded in .ltc files, but in .ltcx files only when it was
                // edited. When loading, the choice is made from the ChartDataEdited value inside
                // the settings text, not from this parameter.
                if ((SaveLTCX == false) || (ChartDataEdited == true))
                {
                    sw.WriteLine("<ChartData>");
                    sw.Flush();
                    WriteChartDataAsUnicode(sw);
                    sw.WriteLine("</ChartData>");
                }

                sw.WriteLine("<Annotations>");
                sw.Flush();
                // Movement arrows are laundered only while the annotations are serialized and
                // unlaundered straight afterwards, so the saved text holds the laundered form
                // while the live chart returns to its own. LoadChartLTCFile calls
                // UnlaunderMovementArrows after reading the file.
                LaunderMovementArrows();
                Chart.Annotations.SavePropertiesToStream(sw);
                UnlaunderMovementArrows();

                sw.Flush();
                sw.WriteLine("</Annotations>");

                sw.WriteLine("<Events>");
                sw.Flush();
                Chart.Limits.SavePropertiesToStream(sw);
                sw.Flush();
                sw.WriteLine("</Events>");

                sw.WriteLine("<TraceProperties>");
                sw.Flush();
                SaveTraceStateToStream(sw);
                sw.Flush();
                sw.WriteLine("</TraceProperties>");


                // Exam text is written as given; both loaders pass this section through
                // ReadExamTextAsHex when they read it back.
                sw.WriteLine("<Exam>");
                sw.Flush();
                sw.WriteLine(ExamFileText);
                sw.Flush();
                sw.WriteLine("</Exam>");

                sw.WriteLine("<PenControls>");
                sw.Flush();
                sw.Write(PenConfigText);
                sw.Flush();
                sw.WriteLine("</PenControls>");

                sw.WriteLine("</Chart>");
                sw.Flush();
                sw.Flush();

                // ToArray returns the full contents regardless of Position, and m.Length bytes are
                // written. Flush(true) also asks the operating system to push its buffers to the
                // disk.
                using (FileStream f = new FileStream(FileName, FileMode.Create, FileAccess.Write))
                {
                    m.Position = 0;
                    f.Write(m.ToArray(), 0, (int)m.Length);
                    f.Flush(true);
                    f.Flush(true);
                    f.Flush(true);
                    f.Close();
                }

                // Closing the writer also closes the memory stream; the bytes are already on disk
                // at this point.
                sw.Close();




            }
            catch (Exception e)
            {
                // Any failure, such as a locked or read-only target, is shown to the user and not
                // rethrown, so the caller cannot tell from the method itself whether the save
                // succeeded.
                MessageBox.Show(FileName + ": " + e.Message, "Saving LTC Chart File");
            }
            locale.RestoreCurrentCulture();

            SaveChartProtect = false;
        }

        #endregion SaveChart

        #region LoadChart


        /// <summary>
        /// Reads the whole file through CTextFileRead, writes the text into a new memory stream
        /// using the StreamWriter default encoding, and rewinds the stream to the start. Returns
        /// null when the file cannot be opened; FileReadAllText passes that straight to a
        /// StreamReader, whose constructor then throws, and the callers' catch blocks report the
        /// error.
        /// </summary>
        public MemoryStream ReadFile(String sFile)
        {
            CTextFileRead FileIn = new CTextFileRead(sFile);
            if (FileIn.IsOpen() == false)
            {
                return null;
            }

            MemoryStream m = new MemoryStream();
            StreamWriter sw = new StreamWriter(m);
            String whole = FileIn.ReadAllText();
            FileIn.Close();
            sw.Write(whole);
            sw.Flush();
            m.Seek(0, SeekOrigin.Begin);
            return m;
        }

        /// <summary>
        /// Reads the stream from ReadFile with byte-order-mark detection turned on. If the reader
        /// reports ASCII, the text is turned into ASCII bytes, converted to UTF-16 and decoded
        /// again, so any character outside ASCII comes back as '?'. Otherwise the decoded text is
        /// returned as read.
        /// </summary>
        public String FileReadAllText(String sFile)
        {
            StreamReader sr = new StreamReader(ReadFile(sFile), true);

            String whole = "";
            if (sr.CurrentEncoding == Encoding.ASCII)
            {
                Char[] cAscii = sr.ReadToEnd().ToArray();
                byte[] byAscii = Encoding.ASCII.GetBytes(cAscii);
                byte[] byUnicode = Encoding.Convert(Encoding.ASCII, Encoding.Unicode, byAscii);
                return Encoding.Unicode.GetString(byUnicode);
            }
            whole = sr.ReadToEnd();
            return whole;
        }


        /// <summary>
        /// Scans a chart file for the header attributes, exam text, pen control text and settings
        /// text without touching the chart. Every out value starts empty or zero, so a missing
        /// section or an unreadable file leaves it that way, and errors are shown in a message box.
        /// A header value is taken from between the first and second '=', so a value that contains
        /// '=' is cut off there, unlike in LoadChartLTCFile, which reads between the quotes.
        /// </summary>
        public void GetChartVitalStatistics(string FileName,
            out string ExamFileText, out string PenConfigText, out int ExamCount, out int ChartCount,
            out string SessionName, out string Examiner, out string Examinee, out string SessionDate, out string SessionTime,
            out string ExamFile, out string AcquisitionDevice, out string SettingsText)
        {

            bool SaveLTCX = FileName.Trim().ToUpper().EndsWith(".LTCX");

            ExamFileText = "";
            PenConfigText = "";
            ExamCount = 0;
            ChartCount = 0;
            SessionName = "";
            Examiner = "";
            Examinee = "";
            SessionDate = "";
            SessionTime = "";
            ExamFile = "";
            AcquisitionDevice = "";
            SettingsText = "";

            CLocale locale = new CLocale();
            locale.SetPreferredCulture();

            try
            {
                StringBuilder sbExamText = new StringBuilder();
                StringBuilder sbPenConfigText = new StringBuilder();
                StringBuilder sbSettingsText = new StringBuilder();

                String whole = FileReadAllText(FileName);


                String[] lines = whole.Replace("\r", "").Split('\n');

                // mode is -1 between sections; an opening tag sets it to the section number (0
                // header, 4 exam, 5 pen controls, 6 settings), and the matching closing line sets
                // it back. Lines of other sections, such as chart data, pass through the -1 switch
                // without matching and are skipped.
                int mode = -1;
                foreach (String s in lines)
                {
                    if (mode < 0)
                    {
                        switch (s.Trim().ToUpper())
                        {
                            case "<CHART":
                                mode = 0;
                                break;
                            case "<EXAM>":
                                mode = 4;
                                break;
                            case "<PENCONTROLS>":
                                mode = 5;
                                break;
                            case "<SETTINGS>":
                                mode = 6;
                                break;
                        }
                        // The tag line itself is never stored in a section's text.
                        continue;
                    }

                    switch (mode)
                    {
                        case 0:
                            // The closing ">" must be the whole line, with no surrounding spaces,
                            // to end the header.
                            if (s == ">")
                            {
                                mode = -1;
                                break;
                            }
                            // Examiner="A=B" splits into Examiner, "A and B", so kv[1] with its
                            // quotes removed gives only A.
                            String[] kv = s.Split('=');
                            switch (kv[0].Trim().ToUpper())
                            {
                                case "EXAM":
                                    ExamCount = Convert.ToInt32(TrimQuotes(kv[1].Trim()));
                                    break;
                                case "CHART":
                                    ChartCount = Convert.ToInt32(TrimQuotes(kv[1].Trim()));
                                    break;
                                case "EXAMFILE":
                                    ExamFile = TrimQuotes(kv[1].Trim());
                                    break;
                                case "SESSIONNAME":
                                    SessionName = TrimQuotes(kv[1].Trim());
                                    break;
                                case "EXAMINER":
                                    Examiner = TrimQuotes(kv[1].Trim());
                                    break;
                                case "EXAMINEE":
                                    Examinee = TrimQuotes(kv[1].Trim());
                                    break;
                                case "SESSIONDATE":
                                    SessionDate = TrimQuotes(kv[1].Trim());
                                    break;
                                case "SESSIONTIME":
                                    SessionTime = TrimQuotes(kv[1].Trim());
                                    break;
                                case "ACQUISITIONDEVICE":
                                    AcquisitionDevice = TrimQuotes(kv[1].Trim());
                                    break;
                            }
                            break;


                        case 4:
                            if (s.Trim().ToUpper() == "</EXAM>")
                            {
                                // Exam text is collected with its line breaks and decoded as a
                                // whole when </Exam> is reached; if the closing tag is missing,
                                // ExamFileText stays empty.
                                ExamFileText = ReadExamTextAsHex(sbExamText.ToString());
                                mode = -1;
                                break;
                            }
                            sbExamText.AppendLine(s);

                            break;

                        case 5:
                            if (s.Trim().ToUpper() == "</PENCONTROLS>")
                            {
                                PenConfigText = sbPenConfigText.ToString();
                                mode = -1;
                                break;
                            }
                            sbPenConfigText.AppendLine(s);


                            break;
                        case 6:
                            if (s.Trim().ToUpper() == "</SETTINGS>")
                            {
                                SettingsText = sbSettingsText.ToString();
                                mode = -1;
                                break;
                            }

                            sbSettingsText.AppendLine(s);
                            break;

                    }
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(FileName + ": " + e.Message, "Getting vital statistics from LTC Chart File");
            }
            locale.RestoreCurrentCulture();

        }
        /// <summary>
        /// Replaces the listed infinity and NaN strings with "0.0" and each "; " with ", " across
        /// the whole text it is given. "-∞" is replaced before the bare "∞"; in the other order
        /// "-∞" would become "-0.0".
        /// </summary>
        public String LaunderChartData(String FileText)
        {
            String fixInfinite = "âˆž";
            String fixNegInfinite = "-∞";
            String fixInfinite2 = "∞";
            String fixNaN = "NaN";
            String fixSeparator = "; ";
            FileText = FileText.Replace(fixInfinite, "0.0");
            FileText = FileText.Replace(fixNegInfinite, "0.0");
            FileText = FileText.Replace(fixInfinite2, "0.0");
            FileText = FileText.Replace(fixNaN, "0.0");
            FileText = FileText.Replace(fixSeparator, ", ");
            return FileText;
        }

        /// <summary>
        /// Clears the chart, annotations, limits and video clips, then rebuilds them from the file
        /// in one pass over the lines, keeping a mode per section and handing each section over
        /// when its closing tag appears. Chart data, annotations and events go into the chart;
        /// header, exam, pen and settings values come back through out parameters; trace properties
        /// are applied last. A failure in the chart data, annotations or events section is
        /// reported, and the pass continues with the next line.
        /// </summary>
        public void LoadChartLTCFile(String FileName,
            out string ExamFileText, out string PenConfigText, out int ExamCount, out int ChartCount,
            out string SessionName, out string Examiner, out string Examinee, out string SessionDate, out string SessionTime,
            out string ExamFile, out string AcquisitionDevice, out string SettingsText)
        {
            CLocale locale = new CLocale();
            locale.SetPreferredCulture();
            // float_com becomes true at the first chart data or settings line that contains a
            // comma, and from then on the locale's decimal character is ','. It is not switched
            // back during the load.
            bool float_com = false;
            // Layout stays suspended for the whole reload and is resumed at the end even after
            // errors, because both catch blocks fall through to that point.
            Chart.SuspendLayout();
            bool SaveLTCX = FileName.Trim().ToUpper().EndsWith(".LTCX");

            ExamFileText = "";
            PenConfigText = "";
            ExamCount = 0;
            ChartCount = 0;
            SessionName = "";
            Examiner = "";
            Examinee = "";
            SessionDate = "";
            SessionTime = "";
            ExamFile = "";
            AcquisitionDevice = "";
            SettingsText = "";

            String TraceProperties = "";

            // Clearing happens before the try, so a file that fails to open still leaves the chart
            // empty rather than showing the previous contents.
            Chart.ClearAllData();
            Chart.Annotations.Clear();
            Chart.Limits.Clear();
            VideoClips.Clear();

            try
            {
                MemoryStream m = null;
                StreamWriter sw = null;
                StreamReader sr = null;

                StringBuilder sbExamText = new StringBuilder();
                StringBuilder sbPenConfigText = new StringBuilder();
                StringBuilder sbSettingsText = new StringBuilder();
                StringBuilder sbTraceProperties = new StringBuilder();



                String whole = FileReadAllText(FileName);
                whole = whole.Replace("\r", "");
                // Laundering runs on the whole text before it is split into lines, so the
                // infinity, NaN and "; " substitutions also apply to header, settings and exam
                // lines.
                whole = LaunderChartData(whole);
                String[] lines = whole.Split('\n');

                // mode numbers: -1 between sections, 0 header, 1 chart data, 2 annotations, 3
                // events, 4 exam, 5 pen controls, 6 settings, 7 trace properties. Chart data,
                // annotations and events collect their lines in a fresh MemoryStream through a
                // StreamWriter; the other sections use StringBuilders.
                int mode = -1;
                foreach (String lstr in lines)
                {
                    if (mode < 0)
                    {
                        switch (lstr.Trim().ToUpper())
                        {
                            case "<CHART":
                                mode = 0;
                                break;
                            case "<CHARTDATA>":
                                mode = 1;
                                m = new MemoryStream();
                                sw = new StreamWriter(m);
                                break;
                            case "<ANNOTATIONS>":
                                mode = 2;
                                m = new MemoryStream();
                                sw = new StreamWriter(m);


                                break;
                            case "<EVENTS>":
                                mode = 3;
                                m = new MemoryStream();
                                sw = new StreamWriter(m);
                                break;

                            case "<EXAM>":
                                mode = 4;
                                break;
                            case "<PENCONTROLS>":
                                mode = 5;
                                break;

                            case "<SETTINGS>":
                                mode = 6;
                                break;
                            case "<TRACEPROPERTIES>":
                                mode = 7;
                                m = new MemoryStream();
                                sw = new StreamWriter(m);
                                break;

                        }
                        continue;
                    }
                    switch (mode)
                    {
                        case 0:
                            if (lstr == ">")
                            {
                                mode = -1;
                                break;
                            }

                            // For Examiner="A=B", the text after the first '=' is "A=B" with its
                            // quotes. Skipping past the first quote gives A=B", and cutting at the
                            // next quote leaves A=B, which replaces kv[1]. A header line without a
                            // pair of quotes makes the second Substring throw, and the outer catch
                            // then ends the whole load.
                            String tagValue = lstr.Substring(lstr.IndexOf('=') + 1);
                            int start = tagValue.IndexOf('"');
                            tagValue = tagValue.Substring(start + 1);
                            start = tagValue.IndexOf('"');
                            tagValue = tagValue.Substring(0, start);

                            String[] kv = lstr.Split('=');

                            // kv[0] still comes from the split, so only the key is taken from it,
                            // and TrimQuotes below finds no quotes left to remove.
                            kv[1] = tagValue;

                            switch (kv[0].Trim().ToUpper())
                            {
                                case "EXAM":
                                    ExamCount = Convert.ToInt32(TrimQuotes(kv[1].Trim()));
                                    break;
                                case "CHART":
                                    ChartCount = Convert.ToInt32(TrimQuotes(kv[1].Trim()));
                                    break;
                                case "EXAMFILE":
                                    ExamFile = TrimQuotes(kv[1].Trim());
                                    break;
                                case "SESSIONNAME":
                                    SessionName = TrimQuotes(kv[1].Trim());
                                    break;
                                case "EXAMINER":
                                    Examiner = TrimQuotes(kv[1].Trim());
                                    break;
                                case "EXAMINEE":
                                    Examinee = TrimQuotes(kv[1].Trim());
                                    break;
                                case "SESSIONDATE":
                                    SessionDate = TrimQuotes(kv[1].Trim());
                                    break;
                                case "SESSIONTIME":
                                    SessionTime = TrimQuotes(kv[1].Trim());
                                    break;
                                case "ACQUISITIONDEVICE":
                                    AcquisitionDevice = TrimQuotes(kv[1].Trim());
                                    break;
                            }
                            break;


                        case 1:
                            if (lstr.Trim().ToUpper() == "</CHARTDATA>")
                            {
                                // The StreamWriter buffers its output, so it must be flushed
                                // before rewinding; otherwise the memory stream could hold only
                                // part of the section.
                                sw.Flush();
                                m.Position = 0;

                                try
                                {
                                    // An error in the conversion or the data load is reported
                                    // here, and the rest of the file still loads.
                                    m = ConvertStreamToASCII(m);
                                    Chart.LoadDataFromStream(m);
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show(e.Message, "Loading LTC File Section: CHARTDATA");

                                }

                                mode = -1;
                                break;
                            }

                            // Because LaunderChartData has already turned every "; " into ", ", a
                            // data line that used "; " also counts as containing a comma here.
                            if (float_com == false)
                            {
                                if (lstr.Contains(",") == true)
                                {
                                    float_com = true;
                                    locale.SetDecimalCharacter(",");
                                }
                            }

                            // "Infinity" becomes 999999.0, so "-Infinity" ends up as -999999.0.
                            sw.WriteLine(lstr.Replace("Infinity", "999999.0"));


                            break;


                        case 2:
                            if (lstr.Trim().ToUpper() == "</ANNOTATIONS>")
                            {
                                sw.Flush();
                                m.Position = 0;
                                sr = new StreamReader(m);
                                try
                                {
                                    // The annotation lines are passed to ReadAnnotationsAsHex as
                                    // the raw memory stream.
                                    ReadAnnotationsAsHex(m);
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show(e.Message, "Loading LTC File Section: ANNOTATIONS");
                                }

                                mode = -1;
                                break;
                            }

                            sw.WriteLine(lstr);

                            break;

                        case 3:
                            if (lstr.Trim().ToUpper() == "</EVENTS>")
                            {
                                sw.Flush();
                                m.Position = 0;
                                sr = new StreamReader(m);
                                try
                                {
                                    // Events are loaded into Chart.Limits, the same collection
                                    // SaveChartLTC writes under <Events>.
                                    Chart.Limits.LoadPropertiesFromStream(sr);
                                }
                                catch (Exception e)
                                {
                                    MessageBox.Show(e.Message, "Loading LTC File Section: EVENTS");
                                }

                                mode = -1;
                                break;
                            }

                            sw.WriteLine(lstr);

                            break;


                        case 4:
                            if (lstr.Trim().ToUpper() == "</EXAM>")
                            {
                                ExamFileText = ReadExamTextAsHex(sbExamText.ToString());
                                mode = -1;
                                break;
                            }
                            sbExamText.AppendLine(lstr);

                            break;

                        case 5:
                            if (lstr.Trim().ToUpper() == "</PENCONTROLS>")
                            {
                                PenConfigText = sbPenConfigText.ToString();
                                mode = -1;
                                break;
                            }
                            sbPenConfigText.AppendLine(lstr);


                            break;
                        case 6:
                            if (lstr.Trim().ToUpper() == "</SETTINGS>")
                            {
                                SettingsText = sbSettingsText.ToString();
                                mode = -1;
                                break;
                            }

                            // In files written by SaveChartLTC the settings come before the chart
                            // data, so a comma in a settings line switches the decimal character
                            // before any data line is read.
                            if (float_com == false)
                            {
                                if (lstr.Contains(",") == true)
                                {
                                    float_com = true;
                                    locale.SetDecimalCharacter(",");
                                }
                            }

                            sbSettingsText.AppendLine(lstr);
                            break;
                        case 7:
                            if (lstr.Trim().ToUpper() == "</TRACEPROPERTIES>")
                            {
                                TraceProperties = sbTraceProperties.ToString();
                                mode = -1;
                                break;
                            }

                            sbTraceProperties.AppendLine(lstr);
                            break;

                    }
                }

                bool ChartDataEdited = false;
                // The setting is read from the loaded settings text, and only the exact value "1"
                // counts as edited.
                ChartDataEdited = GetSettingsValue("ChartDataEdited", SettingsText) == "1";



                // An unedited .ltcx file carries no chart data of its own. Dropping the final
                // character gives the companion file name, for example "run.ltcx" becomes
                // "run.ltc", and that file's <ChartData> section is loaded instead. A failure
                // there is reported without undoing the rest of the load.
                if ((SaveLTCX == true) && (ChartDataEdited == false))
                {
                    String fileName = FileName.Substring(0, FileName.Length - 1);
                    try
                    {
                        LoadChartLTCChartData(fileName);
                    }
                    catch (Exception e)
                    {
                        MessageBox.Show(e.Message, "Loading LTCX File Section: CHARTDATA");
                    }
                }



            }
            catch (Exception e)
            {
                MessageBox.Show(FileName + ": " + e.Message, "Loading LTC Chart File");
            }

            // This post-processing runs even when the load above failed, using whatever was read.
            // Unlaundering comes before SetEventsForMoveableAnnotations, and ApplyTraceProperties
            // runs last; if no trace section was found it gets an empty string and applies
            // nothing.
            try
            {
                EnumerateVideoClips();
                EnumerateQuestionMarkers();
                UnlaunderMovementArrows();
                SetEventsForMoveableAnnotations();
                ApplyTraceProperties(TraceProperties);
            }
            catch (Exception e)
            {
                MessageBox.Show(FileName + ": " + e.Message, "Loading LTC Chart File");
            }

            Chart.ResumeLayout();
            locale.RestoreCurrentCulture();
        }

        /// <summary>
        /// Attaches the three mouse handlers to each annotation whose type is exactly
        /// PlotAnnotationText, that the user can move, and whose name is not ANNOTATIONNOTE in any
        /// case. Each call adds the handlers again, even to annotations that already have them. The
        /// handlers only assign LastPatX or X, so a repeated call makes the same assignment twice.
        /// </summary>
        public void SetEventsForMoveableAnnotations()
        {
            foreach (PlotAnnotationBase p in Chart.Annotations)
            {
                if (p.GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText pat = p as PlotAnnotationText;
                    if (pat.UserCanMove == true && pat.Name.ToUpper() != "ANNOTATIONNOTE" )
                    {
                        pat.MouseLeft += pat_MouseLeft;
                        pat.MouseMove += pat_MouseMove;
                        pat.MouseUp += pat_MouseUp;

                    }
                }
            }
        }

        /// <summary>
        /// Resetting LastPatX to -1 ends the hold, and later moves are ignored until pat_MouseLeft
        /// records a position again.
        /// </summary>
        private void pat_MouseUp(object sender, MouseEventArgs e)
        {
            LastPatX = -1;
        }

        /// <summary>
        /// While the left button is down and a position has been recorded, every move puts X back
        /// to the stored value, so the annotation keeps its recorded horizontal position.
        /// </summary>
        private void pat_MouseMove(object sender, MouseEventArgs e)
        {
            if (LastPatX < 0)
                return;
            if (e.Button == MouseButtons.Left && sender.GetType() == typeof(PlotAnnotationText))
            {
                (sender as PlotAnnotationText).X = LastPatX;
                
            }
        }

        /// <summary>
        /// Stores the annotation's X in LastPatX, which makes pat_MouseMove act. A single field is
        /// shared by every movable annotation.
        /// </summary>
        private void pat_MouseLeft(object sender, MouseEventArgs e)
        {
            if (sender.GetType() == typeof(PlotAnnotationText))
            {
                PlotAnnotationText pat = sender as PlotAnnotationText;
                LastPatX = pat.X;
            }
        }




        /// <summary>
        /// Loads only the &lt;ChartData&gt; section of the named file into the chart and skips
        /// every other line. The lines get the same laundering and Infinity replacement as in
        /// LoadChartLTCFile, but the stream goes straight to Chart.LoadDataFromStream, without
        /// ConvertStreamToASCII or the comma decimal check. There is no catch block here;
        /// exceptions reach the caller, and LoadChartLTCFile reports them.
        /// </summary>
        public void LoadChartLTCChartData(String FileName)
        {
            CLocale locale = new CLocale();
            locale.SetPreferredCulture();


            MemoryStream m = null;
            StreamWriter sw = null;

            String whole = FileReadAllText(FileName);
            whole = whole.Replace("\r", "");
            whole = LaunderChartData(whole);
            String[] lines = whole.Split('\n');

            int mode = -1;
            foreach (String l in lines)
            {
                if (mode < 0)
                {
                    String ls = l.Trim().ToUpper();
                    if (ls == "<CHARTDATA>")
                    {
                        mode = 1;
                        m = new MemoryStream();
                        sw = new StreamWriter(m);
                    }
                    continue;
                }

                if (mode == 1)
                {
                    if (l.Trim().ToUpper() == "</CHARTDATA>")
                    {
                        // If the file holds more than one <ChartData> section, each one is loaded
                        // in turn.
                        sw.Flush();
                        m.Position = 0;
                        Chart.LoadDataFromStream(m);

                        mode = -1;
                        continue;
                    }
                    sw.WriteLine(l.Replace("Infinity", "999999.0"));
                    continue;
                }
            }
            locale.RestoreCurrentCulture();
        }

        /// <summary>
        /// Removes every double quote, not only the outer ones, and then trims, so "\" 12 \""
        /// becomes "12".
        /// </summary>
        private String TrimQuotes(String sIn)
        {
            sIn = sIn.Replace("\"", "");
            return sIn.Trim();
        }
        #endregion LoadChart

        #region CHART_CONTENTS
        /// <summary>
        /// Clears the same three chart collections as LoadChartLTCFile but leaves VideoClips
        /// unchanged.
        /// </summary>
        public void ClearChartContents()
        {
            Chart.ClearAllData();
            Chart.Annotations.Clear();
            Chart.Limits.Clear();
        }

        /// <summary>
        /// Sets the font of each annotation whose type is exactly PlotAnnotationText, picked by
        /// GetChartFont from the annotation's name and the given size. Annotations of other types
        /// keep their fonts.
        /// </summary>
        public void AssignAnnotationFonts(int size)
        {
            for (int i = 0; i < Chart.Annotations.Count; i++)
            {
                if (Chart.Annotations[i].GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText pt = Chart.Annotations[i] as PlotAnnotationText;
                    pt.Font = GetChartFont(pt.Name, size);
                }

            }
        }

        #endregion CHART_CONTENTS  
    }
}
