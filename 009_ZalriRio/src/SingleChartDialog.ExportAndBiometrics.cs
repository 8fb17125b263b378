/*
 * Extends the chart control with helpers that read its plot annotations, limits and channels, and
 * uses them for two jobs: writing a fixed-width text report of a session and placing biometric
 * images on the chart. ExportPDD is the main consumer: it loads the question set named by an
 * annotation, gathers question markers, and converts band and YES/NO limit times to sample indices
 * of the "EDA RAW" channel through GetIndexFromTime. It then writes one row per EDA RAW sample,
 * formatted with Pad, Pad00, TimeTo24Hr and DateToDDMMMYY. UpdateBiometrics loads images from the
 * session's Biometrics folder with LoadBitmap and places or hides them through
 * AddOrUpdateImageAnnotation, which keeps a text and an image annotation paired under one name.
 */
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using UtilitiesLibrary;
using System.Drawing;
using System.Linq;
using ZalriRio;
using Common;

namespace ZalriRio
{
    public partial class SingleChartDialog : UserControl
    {
        #region METHOD DECLARATIONS

        /// <summary>
        /// Returns false as soon as any rectangle annotation's fill colour, with alpha forced to
        /// 255, equals the unaccepted caliper colour; true otherwise, including when there are no
        /// annotations. The type test is an exact match, so subclasses of PlotAnnotationRectangle
        /// are not checked.
        /// </summary>
        public bool GetAllMeasurementsAcceptedStatus()
        {
            bool ret = true;
            foreach (PlotAnnotationBase Annotation in Chart.Annotations)
            {
                if (Annotation.GetType() == typeof(PlotAnnotationRectangle))
                {
                    // Alpha is forced to 255 because the stored fill colour may carry
                    // transparency, while the comparison is meant to match on the colour itself.
                    if (Color.FromArgb(255, (Annotation as PlotAnnotationRectangle).Fill.Pen.Color) == MeasurementCaliper.CALIPER_MODE_UNACCEPTED)
                    {
                        ret = false;
                        break;
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Only makes caliper annotations visible and never hides them; an annotation is shown only
        /// if the channel named by its YAxisName is visible. Names are matched case-insensitively
        /// on the "MEASUREMENTCALIPER_" substring.
        /// </summary>
        public void ShowMeasurements()
        {
            foreach (PlotAnnotationBase Annotation in Chart.Annotations)
            {
                if (Annotation.Name.ToUpper().Contains("MEASUREMENTCALIPER_"))
                {
                    if (Annotation.GetType() == typeof(PlotAnnotationRectangle))
                    {
                        PlotAnnotationRectangle rect = Annotation as PlotAnnotationRectangle;
                        // The channel lookup uses the annotation's Y axis name, so each caliper's
                        // YAxisName must also be a channel name.
                        if (Chart.Channels[rect.YAxisName].Visible)
                        {
                            rect.Visible = true;
                        }
                    }
                    else if (Annotation.GetType() == typeof(PlotAnnotationText))
                    {
                        PlotAnnotationText text = Annotation as PlotAnnotationText;
                        if (Chart.Channels[text.YAxisName].Visible)
                        {
                            text.Visible = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Moves the time axis so the first data cursor lands on tRef, keeping the span unchanged.
        /// The pointer position is treated as a fraction of the span: with span 30, pointer 0.5 and
        /// tRef 100, chartPos becomes 15 and Min becomes 85, so the cursor sits at time 100.
        /// </summary>
        public void SyncChartToTimeReference(double tRef)
        {
            double chartPos = Chart.DataCursors[0].Pointer1.Position;
            double chartSpan = Chart.XAxes["Time"].Span;
            double chartMin = Chart.XAxes["Time"].Min;
            chartPos = chartSpan * chartPos;
            Chart.XAxes["Time"].Min = tRef - chartPos;
        }

        //converts 12h time to 24h
        public string TimeTo24Hr(string tm)
        {
            // Expects "h:mm" or "hh:mm" followed by an optional AM/PM suffix. Trace "1:30 PM":
            // col=1, rawTime="1:30", hr=1, min=30, suffix "PM" gives 13, result "13:30". "12:05
            // AM" gives "00:05"; a string without a colon makes Substring throw.
            tm = tm.Trim();
            int col = tm.IndexOf(':');
            string rawTime = tm.Substring(0, col + 3);
            int hr = Convert.ToInt32(rawTime.Substring(0, col));
            int min = Convert.ToInt32(rawTime.Substring(col + 1, 2));
            string suffix = tm.Substring(col + 3).Trim().ToUpper();
            // Only 1 to 11 PM gain 12 and only 12 AM becomes 0, so 12 PM stays 12 and any other
            // suffix leaves the hour as written.
            if (suffix == "PM" && hr < 12) { hr = hr + 12; }
            else if (suffix == "AM" && hr == 12) { hr = 0; }
            return (Pad00(hr.ToString()) + ":" + Pad00(min.ToString()));
        }

        //converts date string from "M/D/YYYY" to "DD-MMM-YY"
        public string DateToDDMMMYY(string dt)
        {
            // Anything after the first space, such as a time, is dropped before splitting on '/'.
            // Trace "3/7/2021 10:00": tokens month 3, day 7, year 21, giving "07Mar21" with no
            // separators between the parts.
            dt = dt.Trim();
            int pos = dt.IndexOf(' ');
            if (pos >= 0) { dt = dt.Substring(0, pos); }
            string[] tok = dt.Split('/');
            int day = Convert.ToInt32(tok[1]);
            int month = Convert.ToInt32(tok[0]);
            // Subtracting 2000 assumes a four-digit year in this century; a year of 1999 would
            // give -1 and print as "-1".
            int year = Convert.ToInt32(tok[2]) - 2000;
            string date = "";
            date = Pad00(day.ToString());
            // A month outside 1 to 12 matches no case, so the month part is simply left out.
            switch (month)
            {
                case 1:
                    date = date + "Jan";
                    break;
                case 2:
                    date = date + "Feb";
                    break;
                case 3:
                    date = date + "Mar";
                    break;
                case 4:
                    date = date + "Apr";
                    break;
                case 5:
                    date = date + "May";
                    break;
                case 6:
                    date = date + "Jun";
                    break;
                case 7:
                    date = date + "Jul";
                    break;
                case 8:
                    date = date + "Aug";
                    break;
                case 9:
                    date = date + "Sep";
                    break;
                case 10:
                    date = date + "Oct";
                    break;
                case 11:
                    date = date + "Nov";
                    break;
                case 12:
                    date = date + "Dec";
                    break;
            }
            date = date + Pad00(year.ToString());
            return date;
        }

        /// <summary>
        /// Left-pads with zeros to at least two characters: "5" gives "05"; strings already two or
        /// more characters long are returned unchanged.
        /// </summary>
        public string Pad00(string s)
        {
            for (; s.Length < 2; s = "0" + s) ;
            return s;
        }
        /// <summary>
        /// Prepends padChar until the string reaches length, giving right-aligned fixed-width
        /// columns; Pad("42", " ", 6) gives "    42". Longer strings are not cut.
        /// </summary>
        public string Pad(string s, string padChar, int length)
        {
            for (; s.Length < length; s = padChar + s) ;
            return s;
        }

        //calculates the frequency from the first and last points of the channel
        public double GetSampleFrequency(string channel)
        {
            // An empty channel returns -1, which ExportPDD prints as "-1" in its rate lines.
            double cnt = Chart.Channels[channel].Count;
            if (cnt <= 0)
            {
                return -1;
            }
            double time = Chart.Channels[channel].GetX((int)cnt - 1) - Chart.Channels[channel].GetX(0);
            // Divides point count by the time between first and last points: 1000 points from 0 to
            // 9.99 s give about 100.1 Hz, which GetSampleFreq rounds to "100".
            double Hz = (double)cnt / time;
            return Hz;
        }

        //Hz and samples formatting
        public string GetSampleFreq(string channel)
        {
            return GetSampleFrequency(channel).ToString("F0");
        }
        public string GetNumSamples(string channel)
        {
            return Chart.Channels[channel].Count.ToString();
        }
        /// <summary>
        /// Returns the first "QUESTIONMARKER" text annotation (case-insensitive) whose X lies
        /// strictly inside the band, or null. Points exactly on XStart or XStop are not matched.
        /// </summary>
        public PlotAnnotationText GetAnnotationFromBandX(double XStart, double XStop)
        {
            foreach (PlotAnnotationBase Annotation in Chart.Annotations)
            {
                if (Annotation.GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText TextAnnotation = Annotation as PlotAnnotationText;
                    if (TextAnnotation.Name.ToUpper() == "QUESTIONMARKER" && TextAnnotation.X > XStart && TextAnnotation.X < XStop)
                    {
                        return TextAnnotation;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the first YESMarker or NOMarker line, in collection order, whose XReference is
        /// at or after XStop. This is the first such line in the limit list, not necessarily the
        /// one closest to the band. Names are compared case-sensitively here.
        /// </summary>
        public PlotLimitLineX GetYESNOFromBandX(double XStop)
        {
            foreach (PlotLimitBase Limit in Chart.Limits)
            {
                if (Limit.GetType() == typeof(PlotLimitLineX))
                {
                    PlotLimitLineX XLimit = Limit as PlotLimitLineX;
                    if (XLimit.Name == "YESMarker" || XLimit.Name == "NOMarker")
                    {
                        if (XLimit.XReference >= XStop)
                            return XLimit;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Converts a time to a sample index of the channel by bisection on X, assuming X values
        /// rise with index. An empty channel returns -1, and a time beyond the last point returns
        /// the last index.
        /// </summary>
        public int GetIndexFromTime(string channel, double t)
        {
            int start = 0;
            int end = (int)Chart.Channels[channel].Count - 1;

            // binary search
            while (end - start > 2)
            {
                int dn = start + (end - start) / 2;
                double d = Chart.Channels[channel].GetX(dn);

                if (d < t) start = dn;
                if (d >= t) end = dn; // so we get the index of just before the question begins
            }
            return end;
        }

        //Keeps a list of delimeters to check at the point where the limit is hit,
        //if the remaining text is longer but no delimeters are left, just break
        //in the middle of the text
        public string TextSplitter(string str, int l)
        {
            // Returns the leading part of str, at most l characters, cut just after the last
            // space, comma, period, semicolon or colon, then trimmed. Trace "The quick brown fox"
            // with l=10: the cut "The quick " already ends in a space, so "The quick" is returned.
            string line = str.Trim();
            string delimeters = " ,.;:";

            //if string is smaller than the limit, just return the string
            if (l > line.Length) { return str.Trim(); }

            //using Linq Contains to check if line ends with any of the delimeters
            line = line.Substring(0, l);
            while (line.Length > 0 && !delimeters.Contains(line[line.Length - 1]))
            {
                line = line.Substring(0, line.Length - 1);
            }

            //in case the string is too small for the limit, return the string
            if (line.Length == 0)
            {
                return str.Trim();
            }

            return line.Trim();
        }

        public string GetChartVersion()
        {
            string version = "";
            // An empty version text leaves the result as the empty string.
            string sVersion = GetAnnotationText("SoftwareVersion");
            if (sVersion.Length > 0)
            { version = sVersion; }
            return version;
        }

        /// <summary>
        /// Upper-cases and trims the label, splits it on spaces and digits, and passes each
        /// non-empty token through Utilities.ConvertQuestionType. Any token that comes back changed
        /// is replaced in the whole label, with digits and spaces kept where they were.
        /// </summary>
        public string ReformatLabel(string sInputType)
        {
            string sTemp = "";

            sInputType = sInputType.Trim().ToUpper();

            sTemp = sInputType;

            char[] myDelimiters = { ' ', '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };

            string[] sArray = sInputType.Split(myDelimiters);

            for (int indx = 0; indx < sArray.Length; indx++)
            {
                if (sArray[indx].Length > 0)
                {
                    string sReformatted = Utilities.ConvertQuestionType(sArray[indx]);

                    if (sReformatted != sArray[indx])
                    {
                        // string.Replace changes every occurrence, so a token that also appears
                        // inside a longer token is replaced there too.
                        sTemp = sTemp.Replace(sArray[indx], sReformatted);
                    }
                }
            }
            return sTemp;
        }

        /// <summary>
        /// Writes the report in sections, in this order: a header with file, source, version, date,
        /// time, exam and chart numbers, then channel counts and rates, the question texts, the
        /// event table, and one row per EDA RAW sample. The event table must be built before the
        /// sample rows, because the rows take their labels from eventList.
        /// </summary>
        public void ExportPDD(string pddFileName, string sessionName, string SessionFolder, string examNumber, string chartNumber)
        {
            //GO THROUGH EACH ANNOTATION
            string questionSetName = this.GetAnnotationText("ExamFile");
            // Drops everything up to and including the first colon, so "Exam File: set1.qst" gives
            // "set1.qst"; with no colon, the whole text is used.
            int namePos = questionSetName.IndexOf(":");
            if (namePos >= 0)
            { namePos++; }
            else
            { namePos = 0; }
            string questionSetPath = SessionFolder + "\\QuestionSets\\" + questionSetName.Substring(namePos).Trim();

            QuestionSet questionSet = new QuestionSet();
            //LOAD IN EXAMFILE
            if (questionSetName.Length > 0 && File.Exists(questionSetPath))
            {
                questionSet.OpenExamFile(questionSetPath);
            }

            //CALCULATE CHART STATISTICS
            //Questionset stat stats
            List<string> listQuestions = new List<string>();
            // Markers whose text is "X" or "XX" are not counted as questions here, and the event
            // table below skips them in the same way.
            foreach (var item in Chart.Annotations)
            {
                if (item.GetType() == typeof(PlotAnnotationText))
                {
                    PlotAnnotationText text = item as PlotAnnotationText;

                    if (text.Name.ToUpper() == "QUESTIONMARKER")
                    {
                        if (text.Text != "X" && text.Text != "XX")
                        {
                            listQuestions.Add(text.Text.Trim());
                        }
                    }
                }
            }

            string numberOfQuestions = listQuestions.Count.ToString();

            //CREATE THE FILE : Directory path stuff is expected to be included in the pddFileName
            CTextFileWrite pddFile = new Common.CTextFileWrite(pddFileName, TEXTENCODING.ANSI, false);
            
            //WRITE THE FILE NAME
            pddFile.Write("Name of this file: " + pddFileName); pddFile.WriteEndl();
            //WRITE THE SOURCE
            pddFile.Write("Source file: " + sessionName); pddFile.WriteEndl();
            //WRITE THE SOFTWARE VERSION
            pddFile.Write("Instrument: Limestone Windows"); pddFile.WriteEndl();
            string scInstr = "No Version Available";
            string sVersion = GetAnnotationText("SoftwareVersion");
            if (sVersion.Length > 0)
            { scInstr = sVersion; }
            string strInstr = "Software Version: " + scInstr;
            pddFile.Write(strInstr); pddFile.WriteEndl();
            
            //WRITE THE CHART DATE
            string strTime = this.GetAnnotationText("SessionTime");
            // Starts two characters before the last colon, where a two-digit hour begins. In
            // "Time: 9:05 AM" that character is the space, which is neither '1' nor '2', so pos
            // moves on to the single digit and "9:05 AM" is passed on.
            int pos = strTime.LastIndexOf(":") - 2;
            if (strTime[pos] != 49 && strTime[pos] != 50) //not '1' or '2'
            { pos++; }
            strTime = TimeTo24Hr(strTime.Substring(pos));
            string strDate = this.GetAnnotationText("SessionDate");
            // Assumes the date text follows the first colon after one space, as in "Date:
            // 3/7/2021".
            pos = strDate.IndexOf(':') + 2;
            strDate = DateToDDMMMYY(strDate.Substring(pos));
            pddFile.Write("Chart Date: " + strDate); pddFile.WriteEndl();
            //WRITE THE CHART TIME
            pddFile.Write("Time: " + strTime); pddFile.WriteEndl();
            //WRITE EXAM NUMBER
            pddFile.Write("Examination Number: " + examNumber); pddFile.WriteEndl();
            //WRITE CHART NUMBER
            pddFile.Write("Chart Number: " + Pad00(chartNumber)); pddFile.WriteEndl();
            //WRITE NUMBER OF QUESTIONS
            pddFile.Write("Number of questions: " + numberOfQuestions); pddFile.WriteEndl();
            //WRITE MOST FREQUENT SAMPLE RATE
            string strFreq = GetSampleFreq("EDA RAW");
            pddFile.Write("Fastest sample rate (Hz): " + strFreq); pddFile.WriteEndl();
            //WRITE THE NUMBER OF SAMPLES IN EDA_RAW
            string samples = this.GetNumSamples("EDA RAW");
            pddFile.Write("Number of samples: " + samples); pddFile.WriteEndl();
            //WRITE ALL THE SAMPLE RATES
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            // The five fixed channels are always listed; the optional channels below are listed
            // only when they hold samples, and the same tests pick the header columns and row
            // values later on.
            builder.Append("Sample Rate (Hz)- UPneumo: "); builder.AppendLine(this.GetSampleFreq("resp1"));
            builder.Append("Sample Rate (Hz)- LPneumo: "); builder.AppendLine(this.GetSampleFreq("resp2"));
            builder.Append("Sample Rate (Hz)- EDA1: "); builder.AppendLine(this.GetSampleFreq("EDA"));
            builder.Append("Sample Rate (Hz)- Cardio1: "); builder.AppendLine(this.GetSampleFreq("Cardio"));
            builder.Append("Sample Rate (Hz)- Move1: "); builder.AppendLine(this.GetSampleFreq("PGraph"));
            if (Chart.Channels["EDA RAW"].Count > 0)
                { builder.Append("Sample Rate (Hz)- EDA2: "); builder.AppendLine(this.GetSampleFreq("EDA RAW")); }
            if (Chart.Channels["Ear Raw"].Count > 0)
                { builder.Append("Sample Rate (Hz)- PPG1: "); builder.AppendLine(this.GetSampleFreq("Ear Raw")); }
            if (Chart.Channels["Ear Rate"].Count > 0)
                { builder.Append("Sample Rate (Hz)- PPG2: "); builder.AppendLine(this.GetSampleFreq("Ear Rate")); }
            if (Chart.Channels["Temp"].Count > 0)
                { builder.Append("Sample Rate (Hz)- TEMP1: "); builder.AppendLine(this.GetSampleFreq("Temp")); }
            if (Chart.Channels["CM"].Count > 0)
                { builder.Append("Sample Rate (Hz)- Move2: "); builder.AppendLine(this.GetSampleFreq("CM")); }
            
            //READ ALL INSTANCES OF THE CHANNELS
            int chanCount = 0;
            // Counts only channels that hold data, leaving out BASE, YAXIS GRID and any name
            // starting with METER (case-insensitive); the count is zero-padded to two digits.
            for (int indx = 0; indx < Chart.Channels.Count; indx++)
            {
                string name = Chart.Channels[indx].Name;
                if (name.ToUpper() != "BASE" && name.ToUpper() != "YAXIS GRID" && !(name.ToUpper().StartsWith("METER")) && (Chart.Channels[name].Count > 0))
                {
                    chanCount++;
                }
            }
            string sChanCount = Pad00(chanCount.ToString());
            pddFile.Write("Number of channels: " + sChanCount); pddFile.WriteEndl();
            //APPEND ALL THE RATES
            pddFile.Write(builder.ToString()); pddFile.WriteEndl();
            //CREATE HEADER FOR EVENT-LABELS
            string evntLabel = "Event    Label Statement";
            pddFile.Write(evntLabel); pddFile.WriteEndl();
            string eventLabelData = "";
            //foreach question, export it to the PDD
            for (int indx = 0; indx < listQuestions.Count; indx++)
            {
                string stringID = listQuestions[indx];
                // Every question whose "Type ID" equals the marker text is written, so duplicate
                // IDs in the question set each produce an entry under the same event number.
                foreach (QuestionSet.Question questoin in questionSet.QuestionList)
                {
                    string qstChk = questoin.Type + " " + questoin.ID;
                    if (qstChk == stringID)
                    {
                        string qstTx = questoin.Text; //copy this because the string gets trimmed down
                        //if the length is less than truncated length, just print single lines
                        if (qstTx.Length < 65)
                        {
                            // The event number is 2 characters and the label is right-aligned in
                            // 12, plus one space, so question text starts at column 15.
                            eventLabelData = Pad00((indx + 1).ToString()) + Pad(qstChk, " ", 12) + " " + qstTx;
                            pddFile.Write(eventLabelData); pddFile.WriteEndl();
                        }
                        //else multi-line the data with the truncated text
                        else
                        {
                            //first line printed including event/label
                            strTime = TextSplitter(qstTx, 65);
                            eventLabelData = Pad00((indx + 1).ToString()) + Pad(qstChk, " ", 12) + " " + strTime;
                            pddFile.Write(eventLabelData); pddFile.WriteEndl();
                            // The first chunk's length is removed from the text, so TextSplitter
                            // must return a prefix of the trimmed text for this to line up.
                            qstTx = qstTx.Substring(strTime.Length).Trim();
                            //removes the front data from the strings, then prints with the applicable padding
                            //ends when the text is shorter than the truncated length
                            while (qstTx.Length > 0)
                            {
                                // Each remaining chunk of at most 65 characters is cut at a
                                // delimiter and indented by 15 spaces, the width of the event
                                // number, label and space, so wrapped text lines up under the
                                // first line.
                                strTime = TextSplitter(qstTx, 65);
                                qstTx = qstTx.Substring(strTime.Length).Trim();
                                eventLabelData = "               " + strTime;
                                pddFile.Write(eventLabelData); pddFile.WriteEndl();
                            }
                        }
                    }
                }
            }
            pddFile.WriteEndl();
            string sDataHeaders = "Event    Label      Begin        End     Answer";
            pddFile.Write(sDataHeaders); pddFile.WriteEndl();
            List<EventEntry> eventList = new List<EventEntry>();
            int evNum = 1;
            //GO THROUGH ALL LIMITS
            foreach (PlotLimitBase Limit in Chart.Limits)
            {
                // Only QUESTIONMARKER bands that contain a question annotation other than "X" or
                // "XX" become events; evNum counts written events only, so skipped bands leave no
                // gaps in the numbering.
                if (Limit.GetType() == typeof(PlotLimitBandX))
                {
                    PlotLimitBandX BandLimit = Limit as PlotLimitBandX; 
                    if (BandLimit.Name.ToUpper() == "QUESTIONMARKER")
                    {
                        PlotAnnotationText QuestionAnnotation = this.GetAnnotationFromBandX(BandLimit.XStart, BandLimit.XStop);
                        if (QuestionAnnotation != null && QuestionAnnotation.Text != "X" && QuestionAnnotation.Text != "XX")
                        {
                            EventEntry entry = new EventEntry();
                            entry.Label = this.ReformatLabel(QuestionAnnotation.Text);
                            // Labels are cut to 8 characters so they fit the 8-wide label field of
                            // the sample rows.
                            if (entry.Label.Length > 8)
                            {
                                entry.Label = entry.Label.Substring(0, 8);
                            }
                            //GET THE YESNO ANNOTATION
                            PlotLimitLineX YESNOAnnotation = this.GetYESNOFromBandX(BandLimit.XStop);
                            //WRITE START-STOP-RESPONSE
                            pddFile.Write(Pad00(evNum.ToString()));
                            pddFile.Write(Pad(entry.Label, " ", 12));
                            // Band edges are turned into EDA RAW sample indices, so Begin, End and
                            // Answer are row numbers in the sample table rather than times.
                            int start = GetIndexFromTime("EDA RAW", BandLimit.XStart);
                            int stop = GetIndexFromTime("EDA RAW", BandLimit.XStop);
                            entry.Begin = start;
                            entry.End = stop;
                            pddFile.Write(Pad(start.ToString(), " ", 11));
                            pddFile.Write(Pad(stop.ToString(), " ", 11));
                            // When no YES/NO line follows the band, the answer column is left out
                            // of that row and entry.Answer keeps whatever EventEntry starts with.
                            if (YESNOAnnotation != null)
                            {
                                int YESNO = this.GetIndexFromTime("EDA RAW", YESNOAnnotation.XReference);
                                pddFile.Write(Pad(YESNO.ToString(), " ", 11));
                                entry.Answer = YESNO;
                                PlotAnnotationText ResponseAnnotation = this.GetAnnotationFromBandX(YESNOAnnotation.XReference - 3, YESNOAnnotation.XReference + 3);
                                // The response is the marker's title in lower case and becomes the
                                // row label at the answer sample.
                                entry.Response = YESNOAnnotation.TitleText.ToLower();
                            }
                            //SAVE THE DATA TO AN EVENT ENTRY
                            eventList.Add(entry);
                            pddFile.WriteEndl();
                            //INCREMENT THE COUNTER
                            evNum++;
                        }
                    }
                }
            }
            //HEADER HANDLING
            pddFile.WriteEndl();
            strTime = "Sample     Time    Label    UPneumo    LPneumo       EDA1    Cardio1      Move1";
            pddFile.Write(strTime);
            // These optional columns use the same channel tests as the rate lines and the row
            // values below, which keeps each header aligned with its column.
            if (Chart.Channels["EDA RAW"].Count > 0)
                pddFile.Write("       EDA2");
            if (Chart.Channels["Ear Raw"].Count > 0)
                pddFile.Write("       PPG1");
            if (Chart.Channels["Ear Rate"].Count > 0)
                pddFile.Write("       PPG2");
            if (Chart.Channels["Temp"].Count > 0)
                pddFile.Write("      TEMP1");
            if (Chart.Channels["CM"].Count > 0)
                pddFile.Write("      MOVE2");
            pddFile.WriteLine("");

            //READ ONE CHANNEL AND FILE-OUT EVERY CHANNEL LIST. THE TIME ISN'T CONSTANT.
            double min = 0;
            double sec = 0;
            // Rows follow EDA RAW sample by sample, and every other channel is read at the same
            // index, so the columns rely on the channels being indexed in step with EDA RAW.
            for (int indx = 0; indx < Chart.Channels["EDA RAW"].Count; indx++)
            {
                pddFile.Write(Pad((indx + 1).ToString(), " ", 6) + " ");
                double val = Chart.Channels["EDA RAW"].GetX(indx);
                // Splits seconds into whole minutes and the rest: 125.5 s gives min 2 and sec 5.5,
                // printed as "02:05.50".
                min = (int)(val / 60.0);
                sec = val - (min * 60);
                pddFile.Write(Pad00(min.ToString("F0")) + ":");
                pddFile.Write(Pad(sec.ToString("F2"), "0", 5) + " ");
                // The default label is eight dashes; labels are left-padded with dashes to 8, so
                // "R5" prints as "------R5".
                string label = Pad("-", "-", 8);
                // The loop does not stop at a match, so when events overlap, the last matching
                // entry in eventList sets the label.
                foreach (EventEntry entry in eventList)
                {
                    if (indx >= entry.Begin && indx <= entry.End)
                    {
                        label = Pad(entry.Label, "-", 8);
                    }
                    else if (entry.Answer == indx)
                    {
                        label = Pad(entry.Response, "-", 8);
                    }
                }
                pddFile.Write(label);
                double yVal = 0;
                if (Chart.Channels["resp1"].Count > 0) { yVal = Chart.Channels["resp1"].GetY(indx); }
                pddFile.Write(Pad(yVal.ToString("F1"), " ", 11));
                yVal = 0;
                if (Chart.Channels["resp2"].Count > 0) { yVal = Chart.Channels["resp2"].GetY(indx); }
                pddFile.Write(Pad(yVal.ToString("F1"), " ", 11));
                yVal = 0;
                if (Chart.Channels["EDA"].Count > 0) { yVal = Chart.Channels["EDA"].GetY(indx); }
                pddFile.Write(Pad(yVal.ToString("F1"), " ", 11));
                yVal = 0;
                if (Chart.Channels["Cardio"].Count > 0) { yVal = Chart.Channels["Cardio"].GetY(indx); }
                pddFile.Write(Pad(yVal.ToString("F1"), " ", 11));
                yVal = 0;
                if (Chart.Channels["PGraph"].Count > 0) { yVal = Chart.Channels["PGraph"].GetY(indx); }
                pddFile.Write(Pad(yVal.ToString("F1"), " ", 11));
                // The outer test keeps this column in step with the header; the inner test repeats
                // it and does not change the result.
                if (Chart.Channels["EDA RAW"].Count > 0) { yVal = 0; if (Chart.Channels["EDA RAW"].Count > 0) { yVal = Chart.Channels["EDA RAW"].GetY(indx); } pddFile.Write(Pad(yVal.ToString("F1"), " ", 11)); }
                if (Chart.Channels["Ear Raw"].Count > 0) { yVal = 0; if (Chart.Channels["Ear Raw"].Count > 0) { yVal = Chart.Channels["Ear Raw"].GetY(indx); } pddFile.Write(Pad(yVal.ToString("F1"), " ", 11)); }
                if (Chart.Channels["Ear Rate"].Count > 0) { yVal = 0; if (Chart.Channels["Ear Rate"].Count > 0) { yVal = Chart.Channels["Ear Rate"].GetY(indx); } pddFile.Write(Pad(yVal.ToString("F1"), " ", 11)); }
                if (Chart.Channels["Temp"].Count > 0) { yVal = 0; if (Chart.Channels["Temp"].Count > 0) { yVal = Chart.Channels["Temp"].GetY(indx); } pddFile.Write(Pad(yVal.ToString("F1"), " ", 11)); }
                if (Chart.Channels["CM"].Count > 0) { yVal = 0; if (Chart.Channels["CM"].Count > 0) { yVal = Chart.Channels["CM"].GetY(indx); } pddFile.Write(Pad(yVal.ToString("F1"), " ", 11)); }
                pddFile.WriteEndl();
            }
            pddFile.Close();
        }
        public void UpdateBiometrics(string SessionFolder, bool ShowBiometrics)
        {
            // When biometrics are off, the three image and text annotation pairs are hidden and no
            // files are read or created.
            if (!ShowBiometrics)
            {
                HideBiometricAnnotation("ExamineePhoto");
                HideBiometricAnnotation("ExaminerFingerprint");
                HideBiometricAnnotation("ExamineeFingerprint");
                return;
            }

            string path = SessionFolder + "\\Biometrics";
            // CreateDirectory does nothing if the folder already exists, so the file checks below
            // always have a folder to look in.
            Directory.CreateDirectory(path);

            Bitmap b = null;
            // Images are drawn as squares one quarter of the control's height on a side.
            int h_annot = this.Height / 4;
            int w_annot = h_annot;
            string t;

            //biometrics photo
            //try loading the picture from a bitmap:
            //File names:
            //1. "subject_photo.jpg" (subject/examinee photo)
            //2. "subject.bmp" (subject/examinee fingerprint)
            //3. "examiner.bmp" (examiner/operator fingerprint)
            t = Path.Combine(path, "subject_photo.bmp");
            if (File.Exists(t))
            {
                // LoadBitmap returns a blank white bitmap rather than null when the file cannot be
                // decoded, so a file that exists normally leads to a visible annotation.
                b = LoadBitmap(t, h_annot, w_annot);
                if (b != null)
                {
                    // Y values 75, 40 and 5 on the Base axis stack the photo, examinee print and
                    // examiner print at separate heights.
                    AddOrUpdateImageAnnotation("Examinee Photo", b, -1, 75, "ExamineePhoto");
                }
                else
                {
                    AddOrUpdateImageAnnotation(null, null, -1, 75, "ExamineePhoto");
                }
                if (b != null)
                {
                    // The loaded bitmap is disposed once it has been handed to
                    // AddOrUpdateImageAnnotation.
                    b.Dispose();
                }
            }
            //in case there isn't a bitmap, check for any of the JPG files
            else
            {
                //if there is an image file in the folder, convert it to a bitmap
                List<string> file_list = Directory.EnumerateFiles(path).ToList();
                bool success = false;
                foreach (string file in file_list)
                {
                    if (file.ToUpper().EndsWith(".JPG"))
                    {
                        //load the JPEG image, convert to 24BPP bitmap, save it to the path
                        Bitmap old_b = (Bitmap)System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(file)));
                        // Drawing onto a new 24bpp bitmap gives the saved BMP a fixed pixel format
                        // whatever the JPG's own format is.
                        Bitmap new_b = new Bitmap(old_b.Width, old_b.Height, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                        System.Drawing.Graphics.FromImage(new_b).DrawImageUnscaled(old_b, 0, 0);
                        // Writes subject_photo.bmp so later calls find it directly and skip this
                        // conversion.
                        using (Stream s = File.Create(path + "\\subject_photo.bmp")) new_b.Save(s, System.Drawing.Imaging.ImageFormat.Bmp);
                        old_b.Dispose();
                        new_b.Dispose();

                        // t still holds the subject_photo.bmp path, so the file just written is
                        // the one loaded.
                        b = LoadBitmap(t, h_annot, w_annot);
                        if (b != null)
                        {
                            AddOrUpdateImageAnnotation("Examinee Photo", b, -1, 75, "ExamineePhoto");
                            success = true;
                            b.Dispose();
                            break;
                        }
                    }
                }
                //in case the bitmap or jpg load fails, make sure the photo is hidden (already is at this point, but avoid
                //logic errors later on if this changes
                if (success == false)
                    AddOrUpdateImageAnnotation(null, null, -1, 75, "ExamineePhoto");
            }

            //fingerprint 1
            t = path + "\\" + "subject.bmp";
            // A missing fingerprint file hides any annotation pair left over from an earlier call.
            if (File.Exists(t))
            {
                b = LoadBitmap(t, h_annot, w_annot);
                if (b != null)
                {
                    AddOrUpdateImageAnnotation("Examinee Fingerprint", b, -1, 40, "ExamineeFingerprint");
                }
                else
                {
                    AddOrUpdateImageAnnotation(null, null, -1, 40, "ExamineeFingerprint");
                }
                if (b != null)
                {
                    b.Dispose();
                }
            }
            else
            {
                AddOrUpdateImageAnnotation(null, null, -1, 40, "ExamineeFingerprint");
            }

            //fingerprint 2
            t = path + "\\" + "examiner.bmp";
            if (File.Exists(t))
            {
                b = LoadBitmap(t, h_annot, w_annot);
                if (b != null)
                {
                    AddOrUpdateImageAnnotation("Examiner Fingerprint", b, -1, 5, "ExaminerFingerprint");
                }
                else
                {
                    AddOrUpdateImageAnnotation(null, null, -1, 5, "ExaminerFingerprint");
                }
                if (b != null)
                {
                    b.Dispose();
                }
            }
            else
            {
                AddOrUpdateImageAnnotation(null, null, -1, 5, "ExaminerFingerprint");
            }
        }
        /// <summary>
        /// Searches for a text and an image annotation with exactly this name and hides whichever
        /// are found. The loop stops once one of each is found; otherwise the last match of each
        /// type is used.
        /// </summary>
        public void HideBiometricAnnotation(string AnnotationName)
        {
            PlotAnnotationImage ImageAnnotation = null;
            PlotAnnotationText TextAnnotation = null;
            foreach (PlotAnnotationBase Annotation in Chart.Annotations)
            {
                if (Annotation.GetType() == typeof(PlotAnnotationText))
                {
                    if ((Annotation as PlotAnnotationText).Name == AnnotationName)
                        TextAnnotation = Annotation as PlotAnnotationText;
                }
                if (Annotation.GetType() == typeof(PlotAnnotationImage))
                {
                    if ((Annotation as PlotAnnotationImage).Name == AnnotationName)
                        ImageAnnotation = Annotation as PlotAnnotationImage;
                }
                if (ImageAnnotation != null && TextAnnotation != null)
                    break;
            }
            if (ImageAnnotation != null)
            {
                ImageAnnotation.Visible = false;
            }
            if (TextAnnotation != null)
            {
                TextAnnotation.Visible = false;
            }
        }
        /// <summary>
        /// Turns every QuestionMarker text annotation (exact, case-sensitive name) horizontal with
        /// 0 or vertical with 270.
        /// </summary>
        public void SetQuestionLabelRotation(bool Horizontal)
        {
            PlotAnnotationText t = null;
            foreach (PlotAnnotationBase Annotation in Chart.Annotations)
            {

                if (Annotation.GetType() == typeof(PlotAnnotationText) && Annotation.Name == "QuestionMarker")
                {
                    t = Annotation as PlotAnnotationText;

                    if (Horizontal)
                    { t.Rotation = 0; }
                    else
                    { t.Rotation = 270; }
                }
            }
        }

        //Add Annotations for Biometrics data (fingerprints)
        public void AddOrUpdateImageAnnotation(string Text, System.Drawing.Image Image, double Time = -1, int Position = 50, string AnnotationName = "AnnotationMarker", bool UserCanMove = false)
        {
            // A text and an image annotation share one name and act as a pair: the lookup finds
            // both, and any missing one is created so later calls find it.
            PlotAnnotationImage ImageAnnotation = null;
            PlotAnnotationText TextAnnotation = null;
            foreach (PlotAnnotationBase Annotation in Chart.Annotations)
            {
                if (Annotation.GetType() == typeof(PlotAnnotationText))
                {
                    if ((Annotation as PlotAnnotationText).Name == AnnotationName)
                        TextAnnotation = Annotation as PlotAnnotationText;
                }
                if (Annotation.GetType() == typeof(PlotAnnotationImage))
                {
                    if ((Annotation as PlotAnnotationImage).Name == AnnotationName)
                        ImageAnnotation = Annotation as PlotAnnotationImage;
                }
                if (ImageAnnotation != null && TextAnnotation != null)
                    break;
            }

            if (TextAnnotation == null)
            {
                TextAnnotation = new PlotAnnotationText();
                TextAnnotation.Name = AnnotationName;
                Chart.Annotations.Add(TextAnnotation);
                TextAnnotation.Font = new Font("Arial", 10F, FontStyle.Regular);
            }

            if (ImageAnnotation == null)
            {
                ImageAnnotation = new PlotAnnotationImage();
                ImageAnnotation.Name = AnnotationName;
                Chart.Annotations.Add(ImageAnnotation);
            }

            // A null image hides both annotations and returns, which UpdateBiometrics uses to
            // clear a slot; the pair still exists afterwards.
            if (Image == null)
            {
                ImageAnnotation.Visible = false;
                TextAnnotation.Visible = false;
                return;
            }

            ImageAnnotation.Visible = true;
            TextAnnotation.Visible = true;

            double axMin = 0;

            // With no time given, the pair is placed 20 units after the last EDA RAW point, or
            // after the last Base point when EDA RAW is empty: a last sample at 300 gives X = 320.
            int count = Chart.Channels["EDA RAW"].Count;
            if (count > 0)
            {
                axMin = Chart.Channels["EDA RAW"].GetX(count - 1);
            }
            else
            {
                count = (int)Chart.Channels["Base"].Count;
                axMin = Chart.Channels["Base"].GetX(count - 1);
            }
            if (Time < 0) { Time = axMin + 20; }

            TextAnnotation.Text = Text;
            TextAnnotation.Name = AnnotationName;
            TextAnnotation.CanFocus = false;
            TextAnnotation.Enabled = true;
            TextAnnotation.UserCanMove = UserCanMove;
            TextAnnotation.UserCanEdit = false;
            TextAnnotation.FixedSize = true;
            // Text and image share the same X; the image sits 15 units above the caption on the
            // Base axis and on a higher layer, 5 against 3.
            TextAnnotation.X = Time;
            TextAnnotation.Y = Position;
            TextAnnotation.Rotation = 0;
            TextAnnotation.Layer = 3;
            TextAnnotation.ForeColor = Color.Black;
            TextAnnotation.XAxisName = "Time";
            TextAnnotation.YAxisName = "Base";
            TextAnnotation.TextLayout.AlignmentHorizontal.Style = StringAlignment.Center;

            //use an image of the right format for the plot control
            Bitmap resized = ResizeImage((Bitmap)Image, 150, 150);
            
            ImageAnnotation.Name = AnnotationName;
            ImageAnnotation.Image = resized;
            ImageAnnotation.CanFocus = false;
            ImageAnnotation.Enabled = true;
            ImageAnnotation.UserCanMove = UserCanMove;
            ImageAnnotation.UserCanEdit = false;
            ImageAnnotation.FixedSize = true;
            ImageAnnotation.X = Time;
            ImageAnnotation.Y = Position + 15;
            ImageAnnotation.Rotation = 0;
            ImageAnnotation.Layer = 5;
            ImageAnnotation.XAxisName = "Time";
            ImageAnnotation.YAxisName = "Base";
        }

        /// <summary>
        /// Returns null only when the file is missing. Otherwise it returns a W by H bitmap cleared
        /// to white, with the source image stretched over it without keeping aspect ratio, or left
        /// blank if the file cannot be decoded.
        /// </summary>
        public Bitmap LoadBitmap(string FileName, int W, int H) //W - Width, H - Height
        {
            if (!File.Exists(FileName))
                return null;

            Bitmap b = new Bitmap(W, H);

            Graphics g = Graphics.FromImage(b);
            g.Clear(Color.White);

            Bitmap b_src = null;
            try
            {
                // Reading the bytes into memory and copying into a new Bitmap before disposing b1
                // gives an image that no longer depends on the file or the stream.
                Bitmap b1 = (Bitmap)System.Drawing.Image.FromStream(new MemoryStream(File.ReadAllBytes(FileName)));
                b_src = new Bitmap(b1);
                b1.Dispose();
            }
            catch (Exception e)
            {
                // Any read or decode error is swallowed here, and the caller gets the blank white
                // bitmap.
                b_src = null;
            }

            if (b_src != null)
            {
                g.DrawImage(b_src, 0, 0, W, H);
                b_src.Dispose();
            }

            g.Dispose();

            return b;
        }

        #endregion
    }
}
