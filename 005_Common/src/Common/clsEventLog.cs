/*
 * Parses a tab-separated event log of timed markers into question intervals, yes/no responses and
 * signal adjustments. Open reads the whole file through CTextFileRead, checks the header line,
 * then walks the lines in order. A start event opens a CQuestionResult that the next stop closes,
 * and a yes or no fills in the latest question's response. Question codes come from
 * GetQuestionTypeString, which strips the start word with CleanResponse and maps the rest with
 * ClassifyQuestionType. Results stay in the public lists and chart times until the next Open
 * clears them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml.Serialization;

namespace Common
{
    public class CEventLog
    {
        /// <summary>
        /// The header must equal the file's first line exactly; the chart, start and stop keywords
        /// are matched against lower-cased event text.
        /// </summary>
        public string EVENTFILE_HEADER = "Time\tEvent";
        public string EVENTFILE_X_BEGIN_CHART = "x  begin chart";
        public string EVENTFILE_BEGIN_CHART = "begin chart";
        public string EVENTFILE_XX_END_CHART = "xx  end chart";
        public string EVENTFILE_END_CHART = "end chart";
        public string EVENTFILE_START = "start";
        public string EVENTFILE_REMOVE_START_STR = "start ";
        public string EVENTFILE_START_X = "start x";
        public string EVENTFILE_START_XX = "start xx";
        public string EVENTFILE_STOP = "stop";
        public string EVENTFILE_VIDEOOFFSET_EQUALS = "VIDEO OFFSET=";
        public string EVENTFILE_VIDEOENDSET_EQUALS = "VIDEO ENDSET=";
        public string EVENTFILE_VIDEOOFFSET = "VIDEO OFFSET";
        public string EVENTFILE_VIDEOENDSET = "VIDEO ENDSET";

        /// <summary>
        /// One entry per start event, in file order; m_StartTimes gets the same start times in the
        /// same order.
        /// </summary>
        public List<CQuestionResult> m_QuestionArr = new List<CQuestionResult>();
        public List<CSignalAdjustment> m_AdjustmentArr = new List<CSignalAdjustment>();
        public List<double> m_StartTimes = new List<double>();
        /// <summary>
        /// Times of the last begin-chart and end-chart markers; a repeated marker overwrites the
        /// earlier time, and both stay 0 when none is found.
        /// </summary>
        public double m_StartChart = 0;
        public double m_EndChart = 0;

        public CEventLog()
        {
        }

        /// <summary>
        /// Returns false when the file can't be opened, the header doesn't match, or a time column
        /// isn't a number, clearing the question and adjustment lists in the last two cases.
        /// Otherwise it returns true, even when a blank line ends parsing early.
        /// </summary>
        public bool Open(string FileName)
        {
            string data;
            string strWord = "";
            string strEvent = "";
            double fTime = 0;
            int iColumn = 0;
            int i;
            int iLineCount=1;
            CTextFileRead fp = new CTextFileRead(FileName);
            CQuestionResult pQR = null;


            // Clearing first means no failed Open leaves results from an earlier file behind.
            m_QuestionArr.Clear();
            m_AdjustmentArr.Clear();
            m_StartTimes.Clear();
            m_StartChart = m_EndChart = 0;

            if( !fp.IsOpen()) {
                return false;
            }

            StringBuilder AllText = new StringBuilder();
            while (!fp.Eof()) {
                AllText.AppendLine(fp.ReadLine());
            }

            // Lines are rejoined and split on a single marker character so each line break becomes one
            // break; a line holding that character would be split in two.
            string [] AllLine = AllText.ToString().Replace(Environment.NewLine, "╓").Split('╓');

            // The first line is compared before any trimming, so surrounding spaces make the
            // header check fail.
            data = AllLine[0];
            if (data != EVENTFILE_HEADER) {
                if (fp.IsOpen()) {
                    fp.Close();
                }
                Close();
                return false;
            }


            for (i = 1; i < AllLine.Length; i++)
            {
                iLineCount++;
                data = AllLine[i].Trim();
                if (data == String.Empty)
                {
                    // The first blank line ends parsing; the empty element left after the last
                    // line's newline also lands here, so a normal file ends through this break.
                    break;
                }

                // For "12.5\tStart R1" the tab is at index 4, giving time text "12.5" and event
                // "Start R1"; a line with no tab is a bare time with no event.
                iColumn = data.IndexOf('\t'); // first tab boundary

                if (iColumn < 0)
                {
                    strEvent = String.Empty; // no event
                    strWord = data.Trim();
                } 
                else
                {
                    strEvent = data.Substring(iColumn + 1).Trim();
                    strWord = data.Substring(0, iColumn).Trim();
                }

                try
                {
                    // Invariant culture means the time must use a dot as the decimal separator
                    // whatever the machine's locale.
                    fTime = Convert.ToDouble(strWord, CultureInfo.InvariantCulture);
                }
                catch
                {
                    if (fp.IsOpen())
                    {
                        fp.Close();
                    }
                    Close();
                    return false;
                }
                // The original-case event feeds the long label, while the lower-cased copy drives
                // keyword matching.
                string origstrEvent = strEvent;
                if (strEvent != String.Empty)
                {
                    strEvent = strEvent.ToLower();
                }

                string cleantrimstrEvent = CleanResponse(origstrEvent);


                if (strEvent != String.Empty)
                {
                    // A line takes only the first branch it matches, so the chart markers win over
                    // start, stop and the answer tests.
                    if (strEvent.IndexOf(EVENTFILE_X_BEGIN_CHART, 0) != -1 || strEvent.IndexOf(EVENTFILE_BEGIN_CHART, 0) != -1)
                    { // find begin chart
                        m_StartChart = fTime;
                    }
                    else if (strEvent.IndexOf(EVENTFILE_XX_END_CHART, 0) != -1 || strEvent.IndexOf(EVENTFILE_END_CHART, 0) != -1)
                    { // find end chart
                        m_EndChart = fTime;
                    }
                    else if (strEvent.IndexOf(EVENTFILE_START, 0) == 0)
                    { // find start input
                        // Only an event that begins with start counts here. Example: "Start R1" at
                        // 12.5 gives code R (from "r1") and long label "R1". A start before the
                        // previous stop just replaces pQR, so the earlier question keeps fEnd at
                        // -1.
                        m_StartTimes.Add(fTime);
                        pQR = new CQuestionResult(GetQuestionTypeString(strEvent), cleantrimstrEvent, fTime);
                        m_QuestionArr.Add(pQR);
                    }
                    else if (strEvent.IndexOf(EVENTFILE_STOP, 0) != -1)
                    { // find end input
                        // A stop with no open question is ignored, so only the first stop after a
                        // start sets an end time.
                        if (pQR != null)
                        {
                            pQR.fEnd = fTime;
                            pQR = null;
                        }
                    }
                    else if (strEvent.IndexOf("yes") >= 0 || strEvent.IndexOf("+") >= 0 && strEvent.IndexOf(" adjust ") < 0)
                    {
                        // Reached for any event containing yes, or containing + without " adjust "
                        // (&& binds tighter than ||). Only the latest question is answered, and
                        // only while its response is still none, so the first answer after a start
                        // wins.
                        if (m_QuestionArr.Count > 0)
                        {
                            CQuestionResult item = m_QuestionArr[m_QuestionArr.Count - 1];
                            if (item != null && item.strResponse.ToLower() == "none")
                            {
                                item.strResponse = "yes";
                                item.fResponseTime = fTime;

                            }
                        }
                    }
                    else if (strEvent.IndexOf("no") >= 0 || strEvent.IndexOf("-") != -1 && strEvent.IndexOf(" adjust ") <0)
                    {
                        // Same rule as the yes branch, for events containing no, or containing -
                        // without " adjust ".
                        if (m_QuestionArr.Count > 0)
                        {
                            CQuestionResult item = m_QuestionArr[m_QuestionArr.Count - 1];
                            if (item != null && item.strResponse.ToLower() == "none")
                            {
                                item.strResponse = "no";
                                item.fResponseTime = fTime;
                            }
                        }
                    }
                    else if (strEvent.IndexOf(" adjust ") >= 0 )
                    {
                        // Example: "cm adjust 2.5" splits into cm, adjust and 2.5, giving signal
                        // cm and amount 2.5. This conversion has no catch, so a last word that
                        // isn't a number throws a FormatException out of Open.
                        char[] delim = {' '};
                        string[] words = strEvent.Split(delim);
                        string signal = words[0];
                        double adjust = Convert.ToDouble(words[words.Length-1], CultureInfo.InvariantCulture);
                        m_AdjustmentArr.Add(new CSignalAdjustment(signal, fTime, adjust));
                    }
                }
            }
            if (fp.IsOpen())
            {
                fp.Close();
            }

            return true;
        }
        /// <summary>
        /// Drops parsed questions and adjustments after a failed parse.
        /// </summary>
        private void Close()
        {
           m_QuestionArr.Clear();
            m_AdjustmentArr.Clear();
        }

        /// <summary>
        /// Text shorter than "start " comes back untouched and untrimmed. When the text contains
        /// "start " in any case, its first six characters are dropped and the rest trimmed, so
        /// "Start R1" becomes "R1".
        /// </summary>
        public string CleanResponse(string response) {
            if (response.Length < EVENTFILE_REMOVE_START_STR.Length)
            {
                return response;
            }
            string trimresp = response;

            if (response.ToLower().IndexOf(EVENTFILE_REMOVE_START_STR) >= 0)
            {
                trimresp = response.Substring(EVENTFILE_REMOVE_START_STR.Length);
            }

            return trimresp.Trim();
        }

        /// <summary>
        /// Maps a question label to a short code: SR, I, R, C, KEY, X, XX, or O for anything
        /// unrecognized, after upper-casing and trimming it.
        /// </summary>
        public string ClassifyQuestionType(string sInputType)
        {
            sInputType = sInputType.ToUpper();

            sInputType = sInputType.Trim();

            // With a space, everything from the last space on is dropped, so "SACRIFICE RELEVANT
            // 3" becomes "SACRIFICE RELEVANT". Without one, the text is cut at the first digit,
            // space or parenthesis, so "R1" becomes "R" and "C(2)" becomes "C".
            int i = sInputType.LastIndexOf(' ');
            if (i >= 0)
            {
                sInputType = sInputType.Substring(0, i);
            }
            else
            {
                i=0;
                // remove any numbers
                char[] delim = { ' ', '0','1','2','3','4','5','6','7','8','9','(',')' };
                sInputType = sInputType.Split(delim)[0];
            }

            // Order matters: the sacrifice and weak relevant forms and the IRRELEVANT tests come
            // before the RELEVANT substring test, so "IRRELEVANT" maps to I, not R.
            if (sInputType == "SR")
            {
                return "SR";
            }
            else if (sInputType == "SACRIFICE")
            {
                return "SR";
            }
            else if (sInputType == "S-RELEVANT")
            {
                return "SR";
            }
            else if (sInputType == "SACRIFICE RELEVANT")
            {
                return "SR";
            }
            else if (sInputType == "SACRAFICE RELEVANT")
            {
                return "SR";
            }
            else if (sInputType == "WR")
            {
                return "SR";
            }
            else if (sInputType == "WEAK-RELEVANT")
            {
                return "SR";
            }
            else if (sInputType == "WEAK RELEVANT")
            {
                return "SR";
            }
            else if (sInputType == "I")
            {
                return "I";
            }
            else if (sInputType == "IRRELEVANT")
            {
                return "I";
            }
            else if (sInputType.IndexOf("IRRELEVANT") >= 0)
            {
                return "I";
            }
            else if (sInputType == "IRELEVANT")
            {
                return "I";
            }
            else if (sInputType.IndexOf("IRELEVANT") >= 0)
            {
                return "I";
            }
            else if (sInputType == "N")
            {
                return "I";
            }
            else if (sInputType == "NEUTRAL")
            {
                return "I";
            }
            else if (sInputType.IndexOf("NEUTRAL") >= 0)
            {
                return "I";
            }
            else if (sInputType == "R")
            {
                return "R";
            }
            else if (sInputType == "REL")
            {
                return "R";
            }
            else if (sInputType == "RELEVANT")
            {
                return "R";
            }
            else if (sInputType.IndexOf("RELEVANT") >= 0)
            {
                return "R";
            }
            else if (sInputType == "C")
            {
                return "C";
            }
            else if (sInputType == "CO")
            {
                return "C";
            }
            else if (sInputType == "DL")
            {
                return "C";
            }
            else if (sInputType == "COMPARISON")
            {
                return "C";
            }
            else if (sInputType.IndexOf("COMPARISON") >= 0)
            {
                return "C";
            }
            else if (sInputType == "CONTROL")
            {
                return "C";
            }
            else if (sInputType.IndexOf("CONTROL") >= 0)
            {
                return "C";
            }
            else if (sInputType == "KEY")
            {
                return "KEY";
            }
            else if (sInputType == "CRITICAL")
            {
                return "KEY";
            }
            else if (sInputType == "X")
            {
                return "X";
            }
            else if (sInputType == "XX")
            {
                return "XX";
            }
            // Anything unmatched, including an empty label, ends up here.
            return "O";
        }

        /// <summary>
        /// Turns a raw start event into its code: "start c2" goes through CleanResponse to "c2",
        /// which classifies as C.
        /// </summary>
        public string GetQuestionTypeString(string strCommand)
        {
            string cleanresp = CleanResponse(strCommand);
            return ClassifyQuestionType(cleanresp);
        }


    }

    /// <summary>
    /// One signal adjustment from the event log: its start time, its amount, and the data and time
    /// column names for that signal.
    /// </summary>
    public class CSignalAdjustment {
        public double		fAdjustment;
        public double		fStartTime;
        public string strDataColumn = "";
        public string strTimeColumn = "";
        public string strSignal = "";

        public CSignalAdjustment() {
        }

        public CSignalAdjustment(string strSignal, double fStartTime, double fAdjustment) {

            this.strSignal = strSignal;
            // Only the parameter is upper-cased, for case-insensitive matching; the field keeps
            // the text as passed, which Open supplies lower-cased.
            strSignal = this.strSignal.ToUpper();

            
            this.fStartTime = fStartTime;
            this.fAdjustment = fAdjustment;

            if (strSignal == "CM") {
			    this.strDataColumn = "CM(Y)";
			    this.strTimeColumn = "CM(X)";
            }
            else if (strSignal == "GSR") {
                // GSR data is read from the EDA columns.
                this.strDataColumn = "EDA(Y)";
                this.strTimeColumn = "EDA(X)";
            }
            else if (strSignal == "RESP1") {
                this.strDataColumn = "RESP1(Y)";
			    this.strTimeColumn = "RESP1(X)";
            }
            else if (strSignal == "RESP2") {
                this.strDataColumn = "RESP2(Y)";
                this.strTimeColumn = "RESP2(X)";
            }
            else if (strSignal == "CARDIO") {
                this.strDataColumn = "CARDIO(Y)";
                this.strTimeColumn = "CARDIO(X)";
            }
            else {
                // Unknown signals build column names from the stored signal with lower-case
                // suffixes, so "ple" gives "ple(y)" and "ple(x)".
                this.strDataColumn = this.strSignal + "(y)";
                this.strTimeColumn = this.strSignal + "(x)";
            }
        }
    }
    /// <summary>
    /// Timing and answer for one question; fEnd and fResponseTime stay -1 and strResponse stays
    /// none until a stop or an answer event fills them in.
    /// </summary>
    public class CQuestionResult
    {
        public double fStart;
        public double fEnd;
        public double fResponseTime;

        public int dStartSampleNumber;
        public int dStopSampleNumber;
        public int dResponseSampleNumber;

        public string strLongLabel = "";
        public string strLabel = "";
        public string strResponse = "";

        public CQuestionResult()
        {
        }

        public CQuestionResult(string strLabel, string strLongLabel, double fStart, double fEnd = -1, string strResponse = "none", double fResponseTime = -1)
        {

            this.fStart = fStart;
            this.fEnd = fEnd;
            this.strLabel = strLabel;
            this.strResponse = strResponse;

            this.fResponseTime = fResponseTime;
            this.strLongLabel = strLongLabel;
        }

        /// <summary>
        /// Builds a new result with the same times, labels and response.
        /// </summary>
        public CQuestionResult Copy()
        {
            CQuestionResult copy = new CQuestionResult(strLabel, strLongLabel, fStart, fEnd, strResponse, fResponseTime);

            return copy;
        }
    }

}
