/*
 * Rebuilds one chart inside a SingleChartDialog from the files of one chart folder in a session.
 * ImportChart first clears the dialog and then runs four loaders in order: sample data, annotation
 * records, event bands and the question list. Sample data goes through a tab-separated stream
 * whose column 8 is rewritten. Annotation records are parsed into flat variables and passed one at
 * a time to ProcessAnnotation, which maps each record's name and text onto dialog drawing calls
 * and tags. The file-name helpers build paths of the form
 * Session\E{exam}\C{chart}\{SessionFolderName}C{chart} plus an extension. BuildTheQuestionSet
 * reads annotations already on the chart, so it has to run after the loaders that draw them.
 */
using Iocomp.Instrumentation.Plotting;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Common;
using Iocomp.Classes;

namespace ZalriRio
{
    public class LegacyChartImportModule
    {
        /// <summary>
        /// Target of every drawing call in this class; its Chart also holds the channels and
        /// annotations that later steps read back.
        /// </summary>
        SingleChartDialog singleChartDialog;
        /// <summary>
        /// Replaced wholesale by BuildTheQuestionSet, so it holds only the questions that matched
        /// markers on the last imported chart.
        /// </summary>
        QuestionSet QuestionSet;
        SettingsData GlobalSettings;
        /// <summary>
        /// Set by whichever annotation first has text starting with a run of dashes, so that line
        /// is tagged SessionDetails1 and every later one SessionDetails2. The code here only ever
        /// sets it to true, so a second ImportChart on the same instance tags all dash lines
        /// SessionDetails2.
        /// </summary>
        bool _GotSessionDetails1 = false;
        /// <summary>
        /// Public so callers can inspect the parsed events after LoadChartEvents has opened a file
        /// into it.
        /// </summary>
        public CEventLog EventLog = new CEventLog();

        /// <summary>
        /// Starts with an empty QuestionSet; nothing is read until ImportChart is called.
        /// </summary>
        public LegacyChartImportModule( SingleChartDialog scd, SettingsData sData)
        {
            this.singleChartDialog = scd;
            this.QuestionSet = new QuestionSet();
            this.GlobalSettings = sData;
        }

        /// <summary>
        /// Always returns true; failures either surface as message boxes inside LoadChartData or
        /// propagate as exceptions from the other loaders.
        /// </summary>
        public bool ImportChart( string SessionFolder, int ExamNo, int ChartNo)
        {
            // Clearing first keeps annotations from an earlier chart from counting in
            // AnnotationTypeExists or being matched in BuildTheQuestionSet.
            this.singleChartDialog.ClearChartContents();
            // Data must load before annotations, because movement arrows measure channel values
            // and the device label below samples the EDA channels.
            this.LoadChartData(SessionFolder, ExamNo, ChartNo);
            this.LoadChartAnnotations(SessionFolder, ExamNo, ChartNo);
            this.LoadChartEvents(SessionFolder, ExamNo, ChartNo);
            this.BuildTheQuestionSet(SessionFolder, ExamNo, ChartNo);

            // The label depends on the measured sample rate: above 70 samples per second it
            // switches to the second text, and a result of -1 (no usable samples) keeps the first.
            string text = "Datapac";
            double freq = this.GetSampleFrequency();
            if (freq > 70d)
            {
                text = "Paragon";
            }
            // The suffix is added only when the combined MMS channel has at least one point.
            if (MMSDataPresent())
            {
                text += " + MMS";
            }
            // Drawn under the tag AcquisitionDevice with visibility false, at X 0 and Y 50.
            this.singleChartDialog.DrawText(text, Color.Black, 0, 50, StringAlignment.Far, "AcquisitionDevice", 12f, 0, false, false, "Base", false);

            return true;
        }

        /// <summary>
        /// Estimates samples per second from the spacing of the first samples, trying the EDA RAW
        /// channel and falling back to EDA. It returns -1 when both channels are empty or the
        /// sampled X values do not advance in total.
        /// </summary>
        public double GetSampleFrequency()
        {
            string devname = "EDA RAW";
            int samplecount = this.singleChartDialog.Chart.Channels[devname].Count;
            if (samplecount <= 0)
            {
                devname = "EDA";
                samplecount = this.singleChartDialog.Chart.Channels[devname].Count;
                if (samplecount <= 0)
                {
                    return -1;
                }
            }

            // At most the first 30 samples are used, which gives 29 intervals. For example, 30
            // samples whose X values run from 0.00 to 0.29 give a total of 0.29 and a rate of 29 /
            // 0.29 = 100.
            double totaldeltatime = 0;
            if (samplecount > 30)
            {
                samplecount = 30;
            }
            // Summing consecutive differences equals the last X minus the first, since the
            // intermediate terms cancel.
            for (int x = 1; x < samplecount; x++)
            {
                double last_time = this.singleChartDialog.Chart.Channels[devname].GetX(x - 1);
                double time = this.singleChartDialog.Chart.Channels[devname].GetX(x);
                totaldeltatime += (time - last_time);
            }
            // A single sample leaves the loop unrun and the total at zero, so -1 also covers that
            // case and avoids a division by zero.
            if (totaldeltatime == 0d)
            {
                return -1;
            }
            return (samplecount - 1) / totaldeltatime;
        }

        /// <summary>
        /// Any exception from looking up the combined MMS channel is treated as no MMS data.
        /// </summary>
        public bool MMSDataPresent()
        {
            int ctMMSData;
            try
            {
                ctMMSData = this.singleChartDialog.Chart.Channels["MMS Combined"].Count;
            }
            catch (Exception)
            {
                return false;
            }
            return ctMMSData > 0;
        }

        /// <summary>
        /// Opens the file only long enough to read the reader's Encrypted flag and closes it again
        /// before returning.
        /// </summary>
        public bool IsEncrypted(string sFile)
        {
            CTextFileRead f = new CTextFileRead(sFile);
            bool result = f.Encrypted;
            f.Close();
            return result;
        }

        /// <summary>
        /// Copies the whole text of a file into a MemoryStream positioned at its start, or returns
        /// null when the reader cannot open the file.
        /// </summary>
        public MemoryStream ReadFile(string sFile)
        {
            CTextFileRead f = new CTextFileRead(sFile);
            if (!f.IsOpen())
                return null;

            var stm = new MemoryStream();
            // The writer is flushed but not disposed; disposing a StreamWriter would also close
            // the MemoryStream the caller still has to read.
            var stmWriter = new StreamWriter(stm);

            // unfortunately for unneccesary strings/arrays but this is what plotter wants and means i dont have to duplicate code 
            string sChartData = f.ReadAllText();
            f.Close();
            stmWriter.Write(sChartData);

            // Without Flush, part of the text could still be buffered in the writer and the stream
            // would look short.
            stmWriter.Flush();
            stm.Seek(0, SeekOrigin.Begin); // get to start after writing

            return stm;
        }

        /// <summary>
        /// Like ReadFile, but keeps only the first row and the non-blank rows from index 4 on. Rows
        /// 1 to 3 are dropped, so the plotter sees the header line directly followed by data.
        /// </summary>
        public MemoryStream ReadChartDataFile(string sFile)
        {
            CTextFileRead f = new CTextFileRead(sFile);
            if (!f.IsOpen())
                return null;

            var stm = new MemoryStream();
            var stmWriter = new StreamWriter(stm);

            // unfortunately for unneccesary strings/arrays but this is what plotter wants and means i dont have to duplicate code 
            string sChartData = f.ReadAllText();
            f.Close();
            // Removing carriage returns and splitting on line feeds handles both CRLF and LF files
            // in the same way.
            sChartData = sChartData.Replace("\r", "");
            char[] rowDelim = new[] { '\n' };
            string[] rows = sChartData.Split(rowDelim);
            stmWriter.WriteLine(rows[0]);
            for (int lineno = 4; lineno < rows.Length; lineno++)
            {
                if (rows[lineno].Trim().Length > 0)
                    stmWriter.WriteLine(rows[lineno]);
            }

            stmWriter.Flush();
            stm.Seek(0, SeekOrigin.Begin); // get to start after writing

            return stm;
        }
        /// <summary>
        /// Produces the same filtered stream as ReadChartDataFile, but rewrites every data row so
        /// that column 8 takes its value from another device's column. Column 9 becomes "0", and
        /// column 46 is also overwritten when it holds exactly "0".
        /// </summary>
        public MemoryStream ReadChartDataFileXFix(string sFile)
        {
            CTextFileRead f = new CTextFileRead(sFile);
            if (!f.IsOpen())
                return null;

            var stm = new MemoryStream();
            var stmWriter = new StreamWriter(stm);

            // unfortunately for unneccesary strings/arrays but this is what plotter wants and means i dont have to duplicate code 
            string sChartData = f.ReadAllText();
            f.Close();
            sChartData = sChartData.Replace("\r", "");
            char[] rowDelim = new[] { '\n' };
            string[] rows = sChartData.Split(rowDelim);
            stmWriter.WriteLine(rows[0]);

            // -1 until a source column is chosen; once set, it stays the same for every later row.
            int Xdeviceindex = -1;
            // Fixed destination column for the copied value; the column after it is also written.
            int Xindex = 8;
            var builder = new StringBuilder();
            for (int lineno = 4; lineno < rows.Length; lineno++)
            {
                if (rows[lineno].Trim().Length == 0)
                    continue;
                string[] cols = rows[lineno].Split('\t');

                // The source is chosen from the first non-blank data row only: the first
                // even-numbered column other than 8 with non-blank content. For a row starting
                // with two blanks and then "3.5", column 2 is chosen.
                if (Xdeviceindex < 0)
                {
                    // find x device   it will have a blank string in the X column
                    for (int x = 0; x < cols.Length; x += 2)
                    {
                        if (x == Xindex)
                            continue;

                        if (cols[x].Trim().Length > 0)
                        {
                            Xdeviceindex = x;
                            break;
                        }
                    }
                }
                // If the first non-blank data row has no candidate column, reading stops, and the
                // stream holds only the header row.
                if (Xdeviceindex < 0)
                    break;

                // Rows too short to hold either the source or destination column are dropped
                // rather than written unchanged.
                if (cols.Length <= Xindex || cols.Length <= Xdeviceindex)
                    continue;

                // Rows with no value in the source column are dropped from the output as well.
                if (cols[Xdeviceindex].Trim().Length == 0)
                    continue;

                // With source column 2 holding "3.5", the row leaves with "3.5" in column 8 and
                // "0" in column 9.
                cols[Xindex] = cols[Xdeviceindex];
                cols[Xindex + 1] = "0";
                // Column 46 is replaced only when it exists and equals the literal "0"; any other
                // value there is left as it was.
                if (cols.Length > 46 && cols[46] == "0")
                    cols[46] = cols[Xdeviceindex]; 

                // The builder is reused for each row and rejoins the columns with tabs, so column
                // count and order stay as read.
                builder.Clear();
                for (int cc = 0; cc < cols.Length; cc++)
                {
                    if (cc > 0)
                        builder.Append('\t');
                    builder.Append(cols[cc]);
                }
                stmWriter.WriteLine(builder.ToString()); // write entire line back
            }

            stmWriter.Flush();
            stm.Seek(0, SeekOrigin.Begin); // get to start after writing

            return stm;
        }

        /// <summary>
        /// Loads nothing when no .chartdata or .data file exists for the chart; a null stream from
        /// an unopenable file goes to the plotter unchanged.
        /// </summary>
        public void LoadChartData(string SessionFolder, int ExamNo, int ChartNo)
        {
            string chartdata = GetChartDataFileName(SessionFolder, ExamNo, ChartNo);
            try
            {
                if (chartdata != string.Empty)
                {
                    var stm = ReadChartDataFileXFix(chartdata);
                    this.singleChartDialog.Chart.LoadDataFromStream(stm);
                }
            }
            catch (Exception ex)
            {
                // Errors whose message begins with INVALID FILE FORMAT, in any letter case, are
                // ignored silently; every other load error is shown in a message box and the
                // import continues.
                if (!ex.Message.ToUpper().StartsWith("INVALID FILE FORMAT"))
                {
                    MessageBox.Show(ex.Message, "Error Loading Chart Data");
                }
            }            
        }

        /// <summary>
        /// Parses a markers file of lines like Prefix.Key = Value. Consecutive lines that share the
        /// text before the first dot form one annotation. When the prefix changes, the collected
        /// values are sent to ProcessAnnotation and reset to their defaults.
        /// </summary>
        public void LoadChartAnnotations(string SessionFolder, int ExamNo, int ChartNo)
        {
            string chartannotations = GetChartAnnotationFileName(SessionFolder, ExamNo, ChartNo);
            // A missing markers file leaves the chart without annotations and is not an error.
            if (!File.Exists(chartannotations))
                return;

            // unfortunately for unneccesary strings/arrays but this is what plotter wants and means i dont have to duplicate code 
            var stm = ReadFile(chartannotations);
            var stmReader = new StreamReader(stm);
            string sData = stmReader.ReadToEnd();
            // Same CRLF normalisation as the data readers, so keys and values carry no trailing
            // carriage return.
            sData = sData.Replace("\r", "");
            char[] rowDelim = new[] { '\n' };
            string[] rows = sData.Split(rowDelim);

            // Parse the data
            // all inbetween these variables
            string _Name = "";
            // These defaults apply to any key an annotation does not supply. Text, name and font
            // values come through as strings, while numbers are parsed with Convert and so follow
            // the current culture.
            bool _Visible = true;
            double _X = 0d;
            double _Y = 0d;
            double _X2 = 0d;
            double _Y2 = 0d;
            double _Width = 0d;
            double _Height = 0d;
            int _PenColor = 0;
            int _BrushColor = 0;
            int _BrushStyle = 1;
            string _Text = "";
            string _FontName = "MS Sans Serif";
            int _FontColor = 16777215;
            int _FontHeight = -11;
            int _FontStyle = 0;
            string _ChannelName = "Base";
            double _TextRotation = 0d;
            int _Style = 0;
            int _ImageIndex = -1;
            string _AnnotationName = "";

            foreach (string t in rows)
            {
                // The AnnotationCount header line and blank lines are skipped and do not start or
                // end an annotation.
                if (!t.StartsWith("AnnotationCount ="))
                {
                    if (t.Trim().Length != 0)
                    {
                        // The text before the first dot identifies the annotation; a change in it
                        // is the only signal that the previous record is complete.
                        string XName = t.Substring(0, t.IndexOf('.'));
                        if (XName != _AnnotationName)
                        {
                            // On the very first record _AnnotationName is still empty, so nothing
                            // is flushed yet.
                            if (_AnnotationName.Length > 0)
                            {
                                // Hit the next annotation, so process annotation
                                // process preceeding annotation info
                                ProcessAnnotation(_Name, _Visible, _X, _Y, _X2, _Y2, _Width, _Height, _PenColor, _BrushColor, _BrushStyle, _Text, _FontName, _FontColor, _FontHeight, _FontStyle, _ChannelName, _TextRotation, _Style, _ImageIndex);
                                _Name = "";
                                _Visible = true;
                                _X = 0d;
                                _Y = 0d;
                                _X2 = 0d;
                                _Y2 = 0d;
                                _Width = 0d;
                                _Height = 0d;
                                _PenColor = 0;
                                _BrushColor = 0;
                                _BrushStyle = 1;
                                _Text = "";
                                _FontName = "MS Sans Serif";
                                _FontColor = 16777215;
                                _FontHeight = -11;
                                _FontStyle = 0;
                                _ChannelName = "Base";
                                _TextRotation = 0d;
                                _Style = 0;
                                // The reset sets ImageIndex to 0 here, while the starting value
                                // above is -1.
                                _ImageIndex = 0;
                            }
                            _AnnotationName = XName;
                        }

                        // Only the text after the first dot is split, so a key such as Font.Name
                        // stays intact and matches FONT.NAME below.
                        string[] tempSplit = t.Substring(t.IndexOf('.') + 1).Split('=');
                        if (tempSplit.Length > 1)
                        {
                            // Keys are matched after trimming and upper-casing; unknown keys and
                            // lines without an equals sign are ignored.
                            switch (tempSplit[0].Trim().ToUpper())
                            {
                                case "NAME":
                                    _Name = tempSplit[1].Trim();
                                    continue;
                                case "VISIBLE":
                                    // Any value other than the literal 0 counts as visible.
                                    _Visible = tempSplit[1].Trim() != "0";
                                    continue;
                                case "X":
                                    // A value that is not a valid number makes Convert throw, and
                                    // the exception leaves this method and ImportChart.
                                    _X = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "Y":
                                    _Y = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "X2":
                                    _X2 = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "Y2":
                                    _Y2 = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "WIDTH":
                                    _Width = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "HEIGHT":
                                    _Height = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "PENCOLOR":
                                    _PenColor = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "BRUSHCOLOR":
                                    _BrushColor = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "BRUSHSTYLE":
                                    _BrushStyle = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "TEXT":
                                    // Text takes everything after the first equals sign, so a
                                    // value like R=5 survives intact, whereas the other keys keep
                                    // only the piece before any second equals sign.
                                    _Text = t.Substring(t.IndexOf('=') + 1).Trim();
                                    continue;
                                case "FONT.NAME":
                                    // Font names use the same whole-remainder rule as Text.
                                    _FontName = t.Substring(t.IndexOf('=') + 1).Trim();
                                    continue;
                                case "FONT.COLOR":
                                    _FontColor = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "FONT.HEIGHT":
                                    _FontHeight = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "FONT.STYLE":
                                    _FontStyle = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "CHANNELNAME":
                                    _ChannelName = tempSplit[1].Trim();
                                    continue;
                                case "TEXTROTATION":
                                    _TextRotation = Convert.ToDouble(tempSplit[1].Trim());
                                    continue;
                                case "STYLE":
                                    _Style = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                case "IMAGEINDEX":
                                    _ImageIndex = Convert.ToInt32(tempSplit[1].Trim());
                                    continue;
                                default:
                                    continue;
                            }
                        }
                    }
                }
            }
            // process last annotation item
            ProcessAnnotation(_Name, _Visible, _X, _Y, _X2, _Y2, _Width, _Height, _PenColor, _BrushColor, _BrushStyle, _Text, _FontName, _FontColor, _FontHeight, _FontStyle, _ChannelName, _TextRotation, _Style, _ImageIndex);

        }

        /// <summary>
        /// Opens the events file into EventLog and draws one vertical band per question result,
        /// coloured by its short label. R, I, C and SR get their own colours, and any other label
        /// is grey.
        /// </summary>
        public void LoadChartEvents(string SessionFolder, int ExamNo, int ChartNo)
        {
            string chartevents = GetChartEventsFileName(SessionFolder, ExamNo, ChartNo);
            EventLog.Open(chartevents);

            foreach (CQuestionResult cQuestionResult in EventLog.m_QuestionArr)
            {
                Color col = Color.Gray;
                switch (cQuestionResult.strLabel)
                {
                    case "R":
                        col = Color.Red;
                        break;

                    case "I":
                        col = Color.Yellow;
                        break;

                    case "C":
                        col = Color.Green;
                        break;

                    case "SR":
                        col = Color.Orange;
                        break;
                }
                // A band that ends before it starts is widened to one unit after the start; for
                // example, start 12 and end 10 become a band from 12 to 13.
                if (cQuestionResult.fEnd < cQuestionResult.fStart)
                {
                    cQuestionResult.fEnd = cQuestionResult.fStart + 1d;
                }
                // The label position and font size come from the global settings, and the band is
                // tagged QuestionMarker.
                this.singleChartDialog.VerticalBand(this.GlobalSettings.CvoQuestionLabelPosition, this.GlobalSettings.CvoChartFontSize, cQuestionResult.strLongLabel, col, Color.Black, cQuestionResult.fStart, cQuestionResult.fEnd, "QuestionMarker", false);
            }
        }

        /// <summary>
        /// Returns the signed difference between consecutive Y values with the largest magnitude,
        /// over the samples nearest to X1 and X2. For Y values 1, 3, 2 and -2 the steps are +2, -1
        /// and -4, so the result is -4.
        /// </summary>
        public double CalculateMaximumYChange(double X1, double X2, string ChannelName)
        {
            // A failing channel lookup returns 0, and so does a channel with no points, which the
            // movement-arrow code then treats as non-negative.
            try
            {
                int n = this.singleChartDialog.Chart.Channels[ChannelName].Count;
            }
            catch (Exception)
            {
                return 0d;
            }

            if (this.singleChartDialog.Chart.Channels[ChannelName].Count <= 0)
            {
                return 0d;
            }
            int i = this.singleChartDialog.Chart.Channels[ChannelName].CalculateXValueNearestIndex(X1);
            int num = this.singleChartDialog.Chart.Channels[ChannelName].CalculateXValueNearestIndex(X2);
            // Swapping makes the scan work whichever of the two X values is larger.
            if (i > num)
            {
                int temp = i;
                i = num;
                num = temp;
            }
            double result = 0d;
            for (int j = i; j < num; j++)
            {
                double num2 = this.singleChartDialog.Chart.Channels[ChannelName].GetY(j + 1);
                num2 -= this.singleChartDialog.Chart.Channels[ChannelName].GetY(j);
                // The strict comparison keeps the first of several equally large steps; when both
                // indices are equal the loop does not run and 0 is returned.
                if (Math.Abs(num2) > Math.Abs(result))
                {
                    result = num2;
                }
            }
            return result;
        }

        /// <summary>
        /// Compares annotation names without regard to case or surrounding spaces; used to keep a
        /// second BP sensitivity label off the chart.
        /// </summary>
        public bool AnnotationTypeExists(string Name)
        {
            foreach (object obj in this.singleChartDialog.Chart.Annotations)
            {
                if (((PlotAnnotationBase)obj).Name.ToUpper().Trim() == Name.ToUpper().Trim())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Draws one parsed annotation. Most records are routed by their upper-cased name, and
        /// records with an empty name are routed by their text. Style 5 records get an arrow chosen
        /// by image index before any other check, and then still go through the name switch below.
        /// </summary>
        public void ProcessAnnotation(string _Name, bool _Visible, double _X, double _Y, double _X2, double _Y2, double _Width, double _Height, int _PenColor, int _BrushColor, int _BrushStyle, string _Text, string _FontName, int _FontColor, int _FontHeight, int _FontStyle, string _ChannelName, double _TextRotation, int _Style, int _ImageIndex)
        {
            // Image index 0 draws with the first argument false and 2 with it true; other indices
            // draw no arrow here.
            if (_Style == 5 /*"plsCUSTOM"*/)         // movement arrow
            {
                switch (_ImageIndex)
                {
                    case 0:
                        this.singleChartDialog.DrawMovementArrow(false, Color.Black, _X, _Y, _ChannelName, 0, StringAlignment.Center, "MovementArrow");
                        break;
                    case 2:
                        this.singleChartDialog.DrawMovementArrow(true, Color.Black, _X, _Y, _ChannelName, 0, StringAlignment.Center, "MovementArrow");
                        break;
                }
            }
            // Black unless a simulation line switches it to red further down.
            Color color = Color.Black;
            string xText = _Text.ToUpper().Trim();

            // Caliper, VMR markers and photo or fingerprint placeholders are dropped, matched by
            // substring in the name or text regardless of case.
            if (_Name.ToUpper().Contains("MEASUREMENTCALIPER_"))
                return; // dont draw these

            if (_Name.ToUpper().Contains("VMR_MARKER"))
                return; // dont draw these

            if (_Name.ToUpper().Contains("VMRMETERMARKER"))
                return; // dont draw these

            if (_Text.ToUpper().Contains("EXAMINEE PHOTO"))
                return; // dont draw these
            if (_Text.ToUpper().Contains("EXAMINEE FINGERPRINT"))
                return; // dont draw these
            if (_Text.ToUpper().Contains("EXAMINER FINGERPRINT"))
                return; // dont draw these

            // temporary fix that makes B2B annotations work
            if (_ChannelName == "BP") _ChannelName = "Cardio";

            // make this match possible orions MMS channel name
            if (_ChannelName == "MMS ALL") _ChannelName = "MMS Combined";

            switch (_Name.ToUpper().Trim())
            {
                // Unnamed records are classified by their text. Every test runs in turn and the
                // last match wins; for example, text containing both EXAM: and DATE: is tagged
                // SessionDate. Text matching no test leaves the tag empty and draws nothing.
                case "": // do these first
                    string tagName = "";
                    // Begin and end chart lines become grey bands 3 units wide centred on X and
                    // end the case at once.
                    if (xText.Contains("BEGIN CHART"))
                    {
                        this.singleChartDialog.VerticalBand(1, this.GlobalSettings.CvoChartFontSize, _Text, Color.Gray, Color.Black, _X - 1.5d, _X + 1.5d, "BeginChartMarker", false);
                        break;
                    }
                    if (xText.Contains("END CHART"))
                    {
                        this.singleChartDialog.VerticalBand(1, this.GlobalSettings.CvoChartFontSize, _Text, Color.Gray, Color.Black, _X - 1.5d, _X + 1.5d, "EndChartMarker", false);
                        break;
                    }
                    // A dash-ruled line becomes SessionDetails1 the first time and SessionDetails2
                    // after that, through the shared flag.
                    if (xText.StartsWith("------------"))
                    {
                        if (!_GotSessionDetails1)
                        {
                            tagName = "SessionDetails1";
                            _GotSessionDetails1 = true;
                        }
                        else
                        {
                            tagName = "SessionDetails2";
                        }
                    }

                    if (xText.Contains("FOLDER:"))
                    {
                        tagName = "SessionName";
                    }
                    if (xText.Contains("EXAMINEE:"))
                    {
                        tagName = "Examinee";
                    }
                    if (xText.Contains("EXAMINER:"))
                    {
                        tagName = "Examiner";
                    }
                    // A line naming an .exam file is tagged ExamFile; other EXAM: lines are tagged
                    // ExamNumber.
                    if (xText.ToUpper().Contains("EXAM: ") && xText.ToUpper().Contains(".EXAM"))
                    {
                        tagName = "ExamFile";
                    }
                    else if (xText.ToUpper().Contains("EXAM: "))
                    {
                        tagName = "ExamNumber";
                    }
                    if (xText.Contains("DATE:"))
                    {
                        tagName = "SessionDate";
                    }
                    if (xText.Contains("TIME:"))
                    {
                        tagName = "SessionTime";
                    }
                    // Sensitivity lines have equals signs replaced with hyphens in the drawn text.
                    // Text containing RESP1 SENSITIVITY also contains P1 SENSITIVITY, so both
                    // tests give it the same tag.
                    if (xText.Contains("RESP1 SENSITIVITY"))
                    {
                        tagName = "RESP1Sensitivity";
                        _Text = _Text.Replace("=", "-");
                    }
                    if (xText.Contains("RESP2 SENSITIVITY"))
                    {
                        tagName = "RESP2Sensitivity";
                        _Text = _Text.Replace("=", "-");
                    }
                    if (xText.Contains("P1 SENSITIVITY"))
                    {
                        tagName = "RESP1Sensitivity";
                        _Text = _Text.Replace("=", "-");
                    }
                    if (xText.Contains("P2 SENSITIVITY"))
                    {
                        tagName = "RESP2Sensitivity";
                        _Text = _Text.Replace("=", "-");
                    }
                    if (xText.Contains("EDA SENSITIVITY"))
                    {
                        tagName = "EDASensitivity";
                        _Text = _Text.Replace("=", "-");
                    }
                    if (xText.Contains("BP SENSITIVITY"))
                    {
                        tagName = "BPSensitivity";
                        _Text = _Text.Replace("=", "-");
                    }
                    if (xText.Contains("CHART:"))
                    {
                        tagName = "ChartNumber";
                    }
                    if (xText.Contains("SIMULATION"))
                    {
                        tagName = "SimulationData";
                        color = Color.Red;
                        _Text = _Text.ToUpper();
                    }
                    // Every recognised header line is moved to X 5. This runs before the MMHG
                    // test, so a BP marker keeps its own X unless an earlier test also matched.
                    if (tagName.Length > 0)
                        _X = 5;
                    if (xText.Contains("MMHG"))
                    {
                        tagName = "BPMarker";
                    }

                    // detect repeated sensitivity
                    if (tagName == "BPSensitivity" && AnnotationTypeExists(tagName))
                    {
                        // Only the first BP sensitivity line is kept; a later one finds an
                        // annotation with that name already on the chart and is skipped.
                        tagName = "";
                    }
                    // Header texts are drawn at 14 points under their tag and keep the record's
                    // visibility.
                    if (tagName.Length > 0)
                        this.singleChartDialog.DrawText(_Text, color, _X, _Y, StringAlignment.Far, tagName, 14f, 0d, _Visible, false, "Base", false);
                    break;
                case "MOVEMENTARROW":
                    {
                        // The sign of the largest step within 0.05 of the arrow's X chooses the
                        // arrow's first argument: true for zero or more, false for negative. The
                        // step itself is also passed on.
                        double num = CalculateMaximumYChange(_X - 0.05d, _X + 0.05d, _ChannelName);
                        if (num >= 0)
                        {
                            this.singleChartDialog.DrawMovementArrow(true, Color.Black, _X, _Y, _ChannelName, num, StringAlignment.Center, "MovementArrow");
                        }
                        else
                        {
                            this.singleChartDialog.DrawMovementArrow(false, Color.Black, _X, _Y, _ChannelName, num, StringAlignment.Center, "MovementArrow");
                        }
                        break;
                    }
                case "ANNOTATIONMARKER":
                    // Exact YES or + draws a yes mark and exact NO or - draws a no mark; any other
                    // text becomes a labelled vertical line tagged AnnotationMarker.
                    if (xText == "YES" || xText == "+")
                    {
                        this.singleChartDialog.MarkYes(this.GlobalSettings, _X, color, Color.Black, AnnotationPosition.Bottom, false);
                        break;
                    }
                    if (xText == "NO" || xText == "-")
                    {
                        this.singleChartDialog.MarkNo(this.GlobalSettings, _X, color, Color.Black, AnnotationPosition.Bottom, false);
                        break;
                    }
                    this.singleChartDialog.VerticalLine(this.GlobalSettings.CvoChartFontSize, _Text, _X, Color.Black, Color.Black, AnnotationPosition.Bottom, "AnnotationMarker", true, false);
                    break;
                // Note-style text is drawn at 12 points, and both flags after the rotation are
                // true, unlike the other text calls.
                case "2009NOTESTYLE":
                    this.singleChartDialog.DrawText(_Text, color, _X, _Y, StringAlignment.Far, "AnnotationNote", 12f, 0d, true, true, "Base", false);
                    break;
                case "SOFTWARE_VERSION":
                    // The version text is always drawn with visibility false.
                    this.singleChartDialog.DrawText(_Text, color, _X, _Y, StringAlignment.Far, "SoftwareVersion", 12f, 0d, false, false, "Base", false);
                    break;
                case "YNANNOTATIONMARKER":
                    // Unlike the case above, this one matches YES or + anywhere in the text, and
                    // anything else, including empty text, draws a no mark.
                    if (xText.Contains("YES") || xText.Contains("+"))
                    {
                        this.singleChartDialog.MarkYes(this.GlobalSettings, _X, Color.Black, Color.Black, AnnotationPosition.Bottom, false);
                        break;
                    }
                    this.singleChartDialog.MarkNo(this.GlobalSettings, _X, Color.Black, Color.Black, AnnotationPosition.Bottom, false);
                    break;
                case "BP_MARKER":
                    this.singleChartDialog.DrawText(_Text, color, _X, _Y, StringAlignment.Far, "BPMarker", 12f, 0d, _Visible, false, "Base", false);
                    break;
                // Classified by text like unnamed records, but starting from GeneralAnnotation, so
                // every record of this kind is drawn.
                case "OPTIONAL_ANNOTATION":
                    {
                        string defaultOptionName = "GeneralAnnotation";
                        if (xText.Contains("FOLDER:"))
                        {
                            defaultOptionName = "SessionName";
                        }
                        if (xText.Contains("EXAMINEE:"))
                        {
                            defaultOptionName = "Examinee";
                        }
                        if (xText.Contains("EXAMINER:"))
                        {
                            defaultOptionName = "Examiner";
                        }
                        if (xText.StartsWith("------------"))
                        {
                            if (!_GotSessionDetails1)
                            {
                                defaultOptionName = "SessionDetails1";
                                _GotSessionDetails1 = true;
                            }
                            else
                            {
                                defaultOptionName = "SessionDetails2";
                            }
                        }

                        if (xText.ToUpper().Contains("EXAM: ") && xText.ToUpper().Contains(".EXAM"))
                        {
                            defaultOptionName = "ExamFile";
                        }
                        else if (xText.ToUpper().Contains("EXAM: "))
                        {
                            defaultOptionName = "ExamNumber";
                        }
                        if (xText.Contains("DATE:"))
                        {
                            defaultOptionName = "SessionDate";
                        }
                        if (xText.Contains("TIME:"))
                        {
                            defaultOptionName = "SessionTime";
                        }
                        if (xText.Contains("RESP1 SENSITIVITY"))
                        {
                            defaultOptionName = "RESP1Sensitivity";
                            _Text = _Text.Replace("=", "-");
                        }
                        if (xText.Contains("RESP2 SENSITIVITY"))
                        {
                            defaultOptionName = "RESP2Sensitivity";
                            _Text = _Text.Replace("=", "-");
                        }
                        if (xText.Contains("P1 SENSITIVITY"))
                        {
                            defaultOptionName = "RESP1Sensitivity";
                            _Text = _Text.Replace("=", "-");
                        }
                        if (xText.Contains("P2 SENSITIVITY"))
                        {
                            defaultOptionName = "RESP2Sensitivity";
                            _Text = _Text.Replace("=", "-");
                        }
                        if (xText.Contains("EDA SENSITIVITY"))
                        {
                            defaultOptionName = "EDASensitivity";
                            _Text = _Text.Replace("=", "-");
                        }
                        if (xText.Contains("BP SENSITIVITY"))
                        {
                            defaultOptionName = "BPSensitivity";
                            _Text = _Text.Replace("=", "-");
                        }
                        if (xText.Contains("CHART:"))
                        {
                            defaultOptionName = "ChartNumber";
                        }
                        if (xText.Contains("SIMULATION"))
                        {
                            defaultOptionName = "SimulationData";
                            color = Color.Red;
                            _Text = _Text.ToUpper();
                        }
                        // The name is never empty at this point, so every optional annotation is
                        // moved to X 5 before the MMHG test.
                        if (defaultOptionName.Length > 0)
                            _X = 5;
                        if (xText.Contains("MMHG"))
                        {
                            defaultOptionName = "BPMarker";
                        }
                         
                        if(defaultOptionName.Length == 0)
                            defaultOptionName = "GeneralAnnotation";

                        // detect repeated sensitivity
                        if(defaultOptionName == "BPSensitivity" && AnnotationTypeExists(defaultOptionName))
                        {
                            // Ends the case without drawing when a BP sensitivity label already
                            // exists on the chart.
                            break;
                        }
                        this.singleChartDialog.DrawText(_Text, color, _X, _Y, StringAlignment.Far, defaultOptionName, 14f, 0d, _Visible, false, "Base", false);
                        break;
                    }
                // Only begin and end chart texts draw anything for this name; other question
                // markers are left out here.
                case "QUESTIONMARKER":
                    if (xText.Contains("BEGIN CHART"))
                    {
                        this.singleChartDialog.VerticalBand(1, this.GlobalSettings.CvoChartFontSize, _Text, Color.Gray, Color.Black, _X - 1.5d, _X + 1.5d, "BeginChartMarker", false);
                        break;
                    }
                    if (xText.Contains("END CHART"))
                    {
                        this.singleChartDialog.VerticalBand(1, this.GlobalSettings.CvoChartFontSize, _Text, Color.Gray, Color.Black, _X - 1.5d, _X + 1.5d, "EndChartMarker", false);
                        break;
                    }
                    break;
                case "MULTI_VIDEO_START":
                case "ANY_VIDEO_START":
                    {
                        // The upper-cased text is split at its last space into a file part and an
                        // id. The extension is added when missing, so CAM1 CLIP 7 is drawn with
                        // the label CAM1 CLIP.WMV 7.
                        string[] split = SplitVideoAnnoText(xText);
                        string videofile = split[0].Trim().ToUpper();
                        if (!videofile.EndsWith(".WMV"))
                            videofile += ".WMV";
                        string id = split[1].Trim().ToUpper();
                        this.singleChartDialog.DrawImage(AnnotationImage.WebcamStart, videofile + " " + id, _X, 3, "VideoStart", true, "Base", false);
                        break;
                    }
                case "MULTI_VIDEO_STOP":
                case "ANY_VIDEO_STOP":
                    {
                        string[] split = SplitVideoAnnoText(xText);
                        string videofile = split[0].Trim().ToUpper();
                        if (!videofile.EndsWith(".WMV"))
                            videofile += ".WMV";
                        string id = split[1].Trim().ToUpper();
                        this.singleChartDialog.DrawImage(AnnotationImage.WebcamStop, videofile + " " + id, _X, 3, "VideoStop", true, "Base", false);
                        break;
                    }
                case "VIDEO_START":
                    {
                        // Uses the part of the upper-cased text after the first equals sign as the
                        // label; the text must contain one or the index lookup throws.
                        xText = xText.Split('=')[1].Trim();
                        _Name = "VideoStartMarker";
                        this.singleChartDialog.DrawImage(AnnotationImage.WebcamStart, xText, _X, 3, "VideoStartMarker", true, "Base", false);
                        break;
                    }
                // Marker names ending in 0 to 4 draw MMS labels in lanes 1 to 5, all red and
                // centred.
                case "MMSEVENTMARKER0":
                    this.singleChartDialog.DrawMMSLabel(1, _Text, Color.Red, _X, _Y, StringAlignment.Center, 8, 0, false);
                    break;
                case "MMSEVENTMARKER1":
                    this.singleChartDialog.DrawMMSLabel(2, _Text, Color.Red, _X, _Y, StringAlignment.Center, 8, 0, false);
                    break;
                case "MMSEVENTMARKER2":
                    this.singleChartDialog.DrawMMSLabel(3, _Text, Color.Red, _X, _Y, StringAlignment.Center, 8, 0, false);
                    break;
                case "MMSEVENTMARKER3":
                    this.singleChartDialog.DrawMMSLabel(4, _Text, Color.Red, _X, _Y, StringAlignment.Center, 8, 0, false);
                    break;
                case "MMSEVENTMARKER4":
                    this.singleChartDialog.DrawMMSLabel(5, _Text, Color.Red, _X, _Y, StringAlignment.Center, 8, 0, false);
                    break;
                // These names are accepted and deliberately produce nothing.
                case "A":
                case "B":
                case "VIDEO_STOP":
                    break;
                // Any other name is drawn as text whose tag is the record's own name, keeping its
                // rotation and visibility, unless its text is a begin or end chart line.
                default:
                    if (xText.Contains("BEGIN CHART"))
                    {
                        this.singleChartDialog.VerticalBand(1, this.GlobalSettings.CvoChartFontSize, _Text, Color.Gray, Color.Black, _X - 1.5d, _X + 1.5d, "BeginChartMarker", false);
                        break;
                    }
                    if (xText.Contains("END CHART"))
                    {
                        this.singleChartDialog.VerticalBand(1, this.GlobalSettings.CvoChartFontSize, _Text, Color.Gray, Color.Black, _X - 1.5d, _X + 1.5d, "EndChartMarker", false);
                        break;
                    }
                    this.singleChartDialog.DrawText(_Text, Color.Black, _X, _Y, StringAlignment.Far, _Name, 12f, _TextRotation, _Visible, false, "Base", false);
                    break;
            }
        }

        /// <summary>
        /// Splits at the last space, so the id is the final word and the file part keeps any
        /// earlier spaces. Text without a space makes the Substring call throw.
        /// </summary>
        public string[] SplitVideoAnnoText(string txt)
        {
            string[] split = new string[2];

            int x = txt.LastIndexOf(' ');
            split[0] = txt.Substring(0, x);
            split[1] = txt.Substring(x + 1);

            return split;
        }

        /// <summary>
        /// Rebuilds QuestionSet from the chart's question-marker text annotations. Each marker is
        /// matched against a question from the exam file, and matches are kept in chart order.
        /// </summary>
        public void BuildTheQuestionSet(string SessionFolder, int ExamNo, int ChartNo)
        {
            string chartExamFilename = GetChartExamFileName(SessionFolder, ExamNo, ChartNo);

            // A separate set collects the matches, because QuestionSet is still needed as the
            // lookup source while the loop runs.
            var tempQuestionSet = new QuestionSet();
            this.QuestionSet.QuestionList.Clear();
            this.QuestionSet.SequenceList.Clear();

            // If the exam file does not open, QuestionSet stays cleared and no sequence is added.
            if (this.QuestionSet.OpenExamFile(chartExamFilename))
            {
                int ctAnnotations = this.singleChartDialog.Chart.Annotations.Count;
                for (int i = 0; i < ctAnnotations; i++)
                {
                    // Only annotations whose exact type is PlotAnnotationText are checked;
                    // subclasses do not match this test.
                    if (this.singleChartDialog.Chart.Annotations[i].GetType() == typeof(PlotAnnotationText))
                    {
                        PlotAnnotationText plotAnnotationText = this.singleChartDialog.Chart.Annotations[i] as PlotAnnotationText;
                        if (plotAnnotationText.Name.ToUpper().Trim() == "QUESTIONMARKER")
                        {
                            string Type = plotAnnotationText.Text;
                            // Anything from the first opening parenthesis on is dropped, so a
                            // marker reading R 3 (12s) is looked up as R 3.
                            if (Type.Contains('('))
                            {
                                Type = Type.Substring(0, Type.IndexOf('(')).Trim();
                            }
                            Type = Type.ToUpper();
                            QuestionSet.Question question = null;
                            foreach (QuestionSet.Question q in this.QuestionSet.QuestionList)
                            {
                                string questType = q.Type.ToUpper().Trim();
                                // Types X and XX match on their own; every other type is compared
                                // with its ID appended, so type R with ID 3 matches R 3.
                                if (questType != "X" && questType != "XX")
                                    questType = questType + " " + q.ID.ToString();
                                if (Type == questType )
                                {
                                    question = q;
                                    break;
                                }
                            }
                            if (question != null)
                            {
                                // The new entry takes the marker's full text as its type and
                                // copies the ID, response and text from the exam question; the
                                // remaining fields are blank, zero or false.
                                tempQuestionSet.QuestionList.Add(new QuestionSet.Question(plotAnnotationText.Text, question.ID, question.Response, question.Text, "", "", 0, 0, false, false));
                            }
                        }
                    }
                }
                this.QuestionSet = tempQuestionSet;
                // A single sequence numbers the matched questions 1 to n in the order the markers
                // appear on the chart.
                int seqno = 1;
                var seq = new QuestionSet.Sequence();
                foreach (var q in this.QuestionSet.QuestionList)
                {
                    seq.QuestionSequence.Add(seqno);
                    seqno++;
                }
                this.QuestionSet.SequenceList.Add(seq);
            }
        }

        /// <summary>
        /// Serialises each question as eight pipe-terminated fields followed by a tilde, with a
        /// single line break after the last record. For example: R 3|text|path|response|NO|12|1|3|~
        /// </summary>
        public string ExportQuestionData()
        {
            var sb = new StringBuilder();
            // when we start a new version, split out the question data and pipe delimit each piece 
            foreach (var q in this.QuestionSet.QuestionList)
            {
                sb.Append(q.Type + "|");
                sb.Append(q.Text + "|");
                sb.Append(q.MediaPath + "|");
                sb.Append(q.Response + "|");
                sb.Append((q.SpaceBar ? "YES" : "NO") + "|");
                // Length is written with no decimal places, and the spacebar and show-text flags
                // become YES/NO and 1/0.
                sb.Append(q.Length.ToString("F0") + "|");
                sb.Append((q.ShowQText ? "1" : "0") + "|");
                sb.Append(q.ID + "|");
                sb.Append("~");
            }
            sb.AppendLine();
            return sb.ToString();
        }

        /// <summary>
        /// Returns a fixed pen table as blocks of six Key=Value lines separated by blank lines; the
        /// last block has no trailing blank line. The first 17 pens are hidden at position 0, and
        /// the last 8 are visible with their own positions and values.
        /// </summary>
        public string DefaultButtonData()
        {
            var sb = new StringBuilder();
            sb.AppendLine("PenName=O2");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            // Colours are written as four comma-separated numbers.
            sb.AppendLine("PenColor=255,0,255,255");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=Aux 2");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,64,64,64");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=Aux 1");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,64,64,64");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=MMS All");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=MMS 5");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=MMS 4");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=MMS 3");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=MMS 2");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=MMS 1");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=B2B Ear");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,255,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=B2B Cardio");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,255,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=CM");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=Temp");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,255,165,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=PGraph");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=Ear");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,255,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=Pulse");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,255,0,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=EDA RAW");
            sb.AppendLine("PenPosition=0");
            sb.AppendLine("PenVisible=NO");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,192,0");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=Resp2");
            sb.AppendLine("PenPosition=27");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,255");
            sb.AppendLine("PenValue=0.2824");
            sb.AppendLine("");
            sb.AppendLine("PenName=EDA");
            sb.AppendLine("PenPosition=62");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,192,0");
            sb.AppendLine("PenValue=3.56133");
            sb.AppendLine("");
            sb.AppendLine("PenName=BP");
            sb.AppendLine("PenPosition=70");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,255,0,0");
            sb.AppendLine("PenValue=3.9336");
            sb.AppendLine("");
            sb.AppendLine("PenName=Resp1");
            sb.AppendLine("PenPosition=13");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,255");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=HRV");
            sb.AppendLine("PenPosition=18");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,255");
            sb.AppendLine("PenValue=1.0000");
            sb.AppendLine("");
            sb.AppendLine("PenName=V. R.");
            sb.AppendLine("PenPosition=25");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,255");
            sb.AppendLine("PenValue=20.000");
            sb.AppendLine("");
            sb.AppendLine("PenName=RE1");
            sb.AppendLine("PenPosition=25");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,255");
            sb.AppendLine("PenValue=100.00");
            sb.AppendLine("");
            sb.AppendLine("PenName=RE2");
            sb.AppendLine("PenPosition=30");
            sb.AppendLine("PenVisible=YES");
            sb.AppendLine("PenThickness=2");
            sb.AppendLine("PenColor=255,0,0,255");
            sb.AppendLine("PenValue=100.00");
            return sb.ToString();
        }

        /// <summary>
        /// For session folder D:\Sessions\S01, exam 2 and chart 3, this checks
        /// D:\Sessions\S01\E2\C3\S01C3.chartdata, then the same path ending in .data, and returns
        /// an empty string if neither exists.
        /// </summary>
        public string GetChartDataFileName(string SessionFolder, int ExamNo, int ChartNo)
        {
            // The last path segment becomes part of the file name; without a backslash the whole
            // string is used, and a trailing backslash gives an empty segment.
            var sSessionFolderName = SessionFolder.Substring((SessionFolder.LastIndexOf('\\') + 1));
            string chartData = SessionFolder + "\\E" + ExamNo.ToString() + "\\C" + ChartNo.ToString() + "\\" + sSessionFolderName + "C" + ChartNo.ToString() + ".chartdata";
            if (File.Exists(chartData))
            {
                return chartData;
            }
            chartData = SessionFolder + "\\E" + ExamNo.ToString() + "\\C" + ChartNo.ToString() + "\\" + sSessionFolderName + "C" + ChartNo.ToString() + ".data";
            if (File.Exists(chartData))
            {
                return chartData;
            }
            return "";
        }

        /// <summary>
        /// Returns the .markersX path when that file exists and otherwise the plain .markers path,
        /// whether or not that file exists.
        /// </summary>
        public string GetChartAnnotationFileName(string SessionFolder, int ExamNo, int ChartNo)
        {
            var sSessionFolderName = SessionFolder.Substring((SessionFolder.LastIndexOf('\\') + 1));
            string chartAnnotationFile = SessionFolder + "\\E" + ExamNo.ToString() + "\\C" + ChartNo.ToString() + "\\" + sSessionFolderName + "C" + ChartNo.ToString() + ".markers";

            if (File.Exists(chartAnnotationFile + "X"))
                return chartAnnotationFile + "X";   // legacy markers file is encrypted

            return chartAnnotationFile;
        }

        /// <summary>
        /// Same choice as for markers: the .eventsX path if present, otherwise .events.
        /// </summary>
        public string GetChartEventsFileName(string SessionFolder, int ExamNo, int ChartNo)
        {
            var sSessionFolderName = SessionFolder.Substring((SessionFolder.LastIndexOf('\\') + 1));
            string chartEventsFile = SessionFolder + "\\E" + ExamNo.ToString() + "\\C" + ChartNo.ToString() + "\\" + sSessionFolderName + "C" + ChartNo.ToString() + ".events";
            if (File.Exists(chartEventsFile + "X"))
                return chartEventsFile + "X";   // legacy events file is encrypted

            return chartEventsFile;
        }

        /// <summary>
        /// Returns the first *.exam file in the exam folder E{ExamNo}, or the folder path itself
        /// when none is found. EnumerateFiles throws if the folder is missing and does not
        /// guarantee which file comes first.
        /// </summary>
        public string GetChartExamFileName(string SessionFolder, int ExamNo, int ChartNo)
        {
            var sSessionFolderName = SessionFolder.Substring((SessionFolder.LastIndexOf('\\') + 1));

            string sExamFolder = SessionFolder + "\\E" + ExamNo.ToString();

            foreach (string file in Directory.EnumerateFiles(sExamFolder, "*.exam"))
            {
                sExamFolder = file;
                break;
            }
            return sExamFolder;
        }

        /// <summary>
        /// Follows the same X-suffix preference as markers and events, using the .buttons
        /// extension.
        /// </summary>
        public string GetChartButtonsFileName(string SessionFolder, int ExamNo, int ChartNo)
        {
            var sSessionFolderName = SessionFolder.Substring((SessionFolder.LastIndexOf('\\') + 1));
            string chartQuestionsFile = SessionFolder + "\\E" + ExamNo.ToString() + "\\C" + ChartNo.ToString() + "\\" + sSessionFolderName + "C" + ChartNo.ToString() + ".buttons";
            if (File.Exists(chartQuestionsFile + "X"))
                return chartQuestionsFile + "X";

            return chartQuestionsFile;
        }
    }
}
