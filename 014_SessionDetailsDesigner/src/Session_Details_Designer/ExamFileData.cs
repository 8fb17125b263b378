/*
 * Parses an exam file into question sequences, which are lists of integers, and Question records.
 * The text is read line by line through CTextFileRead. It is then split on '~' into records and
 * each record on '|' into fields. A record whose first field is all digits becomes a sequence; any
 * other record becomes a Question filled by field position. OpenExamFile joins every non-empty
 * line. OpenExamFileLTC keeps only the lines between <Exam> and </Exam>, joins them with CRLF and
 * first passes the text through ReadExamTextAsHex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;

namespace Session_Details_Designer
{
    /// <summary>
    /// Places all of the Questions in the List Questions.
    /// </summary>
    public class ExamFileData
    {
        /// <summary>
        /// Determines which questions are allowed to be used
        /// in a section, and the sequences the questions need to be shown.
        /// </summary>
        public List<List<int>> QuestionSequences;
        /// <summary>
        /// List of Questions.
        /// </summary>
        public List<Question> QuestionList;

        /// <summary>
        /// Clear builds the two lists, so they are non-null even before any file is opened.
        /// </summary>
        public ExamFileData()
        {
            Clear();
        }
        /// <summary>
        /// The bool result is dropped; on a read failure OpenExamFile has already cleared, so the
        /// lists are empty rather than null.
        /// </summary>
        public ExamFileData(string sFilePath) 
        {
            OpenExamFile(sFilePath);
        }
        /// <summary>
        /// True when every character is an ASCII digit: "12" passes, "-1" and "1.5" fail. An empty
        /// string passes because the loop never runs.
        /// </summary>
        bool IsNumber(string sTest)
        {
            string[] sNumbers = {"0", "1", "2", "3", "4", "5", "6", "7", "8", "9"};
            for (int i = 0; i < sTest.Length; i++)
            {
                if (!sNumbers.Contains(sTest.Substring(i, 1)))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Decodes a dump of space-separated hex bytes. Text that already holds a '|' field
        /// separator is returned unchanged. For dump text, LF characters are removed, the text is
        /// split on CR and each trimmed line is turned byte by byte into a stream. For example, the
        /// line "FF FE 41 00" adds four bytes. Only when the first non-empty line starts with "FF
        /// FE " (the UTF-16 little-endian byte order mark) is the stream decoded; otherwise the
        /// result is an empty string.
        /// </summary>
        public string ReadExamTextAsHex(string HexIn)
        {
            if (HexIn.Contains("|"))
                return HexIn;

            HexIn = HexIn.Replace("\n", "");
            string[] asLines = HexIn.Split(new char[] { '\r' });

            MemoryStream buf = new MemoryStream();
            byte[] b = new byte[1];
            bool bHasByteOrderMark = false;
            bool bCheckedForByteOrderMark = false;

            foreach (string sLine in asLines)
            {
                string sWorkLine = sLine.Trim();
                if (sWorkLine.Length == 0)
                    continue;

                if (!bCheckedForByteOrderMark)
                {
                    bCheckedForByteOrderMark = true;
                    if (sWorkLine.IndexOf("FF FE ") == 0)
                        bHasByteOrderMark = true;
                }                
                string[] asBytes = sWorkLine.Split(new char[] { ' ' });
                foreach (string sByte in asBytes) 
                {
                    // Each token must be valid base-16 for a byte; any other token makes
                    // Convert.ToByte throw, and nothing here catches it.
                    b[0] = Convert.ToByte(sByte, 16);
                    buf.Write(b, 0, 1);
                }
            }
            buf.Seek(0, SeekOrigin.Begin);
            // StreamReader detects the byte order mark at the start of the stream, decodes the
            // bytes as UTF-16 little-endian and leaves the mark out of the returned text.
            StreamReader sw = new StreamReader(buf);
            if (bHasByteOrderMark)
                return sw.ReadToEnd();
            return "";
        }
        /// <summary>
        /// Reads the exam file and places all of the Question Sequences in List QuestionSequences and all of the Questions in the list Questions.
        /// </summary>
        /// <param name="sFilePath">Path to the exam file.</param>
        public bool OpenExamFileLTC(string sFilePath)
        {
            // A missing file returns false before Clear runs, so data from an earlier load is
            // kept.
            if (!File.Exists(sFilePath))
                return false;
            Clear();
            string sFile = "";
            try
            {
                CTextFileRead r = new CTextFileRead(sFilePath);
                string s = "";
                bool startReading = false;
                // Stops at the end of the file, or at once if the native reader reports the file
                // as not open.
                while (r.IsOpen() && !r.Eof())
                {
                    s = r.ReadLine();
                    s.Trim();
                    // Reading ends at the first line equal to "</Exam>"; lines after it are never
                    // read.
                    if (s == "</Exam>")
                        break;
                    
                    if(   s.Length != 0 )
                    {
                        // The append comes before the tag test, so the "<Exam>" line itself is
                        // left out and only the lines after it are kept.
                        if( startReading )
                            sFile += s + "\r\n";
                        if (s == "<Exam>")
                            startReading = true;
                    }
                }
                r.Close();
            }
            catch
            {
                Clear();
                return false;
            }
            // Runs outside the try block, so a bad hex token propagates to the caller instead of
            // returning false.
            sFile = ReadExamTextAsHex(sFile);

            // Empty records, such as the one after a trailing '~', are skipped below.
            string[] sLny = sFile.Split(new char[] { '~' });
            foreach (string sLn in sLny)
            {
                if (sLn.Length == 0)
                    continue;
                string[] sTkn = sLn.Split(new char[] { '|' });
                // A record whose first field is all digits becomes a sequence, for example "3|1|2"
                // gives the list [3, 1, 2].
                if (IsNumber(sTkn[0]))
                    // Create Question Sequence
                {
                    List<int> TempSeq = new List<int>();
                    foreach (string sQ in sTkn)
                    {
                        // Because records were already split on '~', no token holds a '~' here, so
                        // sInfo[0] is always the whole token.
                        string[] sInfo = sQ.Split(new char[] { '~' });
                        // Fields after the first are not checked by IsNumber; a non-numeric one
                        // makes Convert.ToInt32 throw past this method.
                        TempSeq.Add(Convert.ToInt32(sInfo[0]));
                    }
                    QuestionSequences.Add(TempSeq);
                }
                else
                {
                    // Create Question
                    Question TempQ = new Question();
                    // ShowMedia starts false, and fields 2, 4, 5 and 6 can each switch it on; no
                    // field switches it off again.
                    TempQ.ShowMedia = false;
                    // Field position selects the property; fields past index 7 are ignored, and a
                    // record with fewer fields leaves the remaining properties at their defaults.
                    int i = 0;

                    foreach (string sToken in sTkn)
                    {
                        switch (i)
                        {
                            case 0:
                                TempQ.Type = sToken;
                                break;
                            case 1:
                                TempQ.Text = sToken;
                                break;
                            case 2:
                                TempQ.MediaPath = sToken;
                                TempQ.MediaName = Path.GetFileName(sToken);
                                // Only the file-name part is compared, so both "None" and
                                // "C:\media\None" leave ShowMedia unchanged.
                                if (TempQ.MediaName != "None")
                                    TempQ.ShowMedia = true;
                                break;
                            case 3:
                                TempQ.Response = sToken;
                                break;
                            case 4:
                                if (sToken == "YES")
                                {
                                    TempQ.SpaceBar = true;
                                    TempQ.ShowMedia = true;
                                }
                                else
                                    TempQ.SpaceBar = false;
                                break;
                            case 5:
                                // A non-numeric length makes Convert.ToInt32 throw; "0" leaves
                                // ShowMedia unchanged, and any other number turns it on.
                                TempQ.Length = Convert.ToInt32(sToken);
                                if (TempQ.Length != 0)
                                    TempQ.ShowMedia = true;
                                break;
                            case 6:
                                // Only the exact text "1" enables ShowQText; "YES" and "true" do
                                // not.
                                if (sToken == "1")
                                {
                                    TempQ.ShowQText = true;
                                    TempQ.ShowMedia = true;
                                }
                                else
                                    TempQ.ShowQText = false;
                                break;
                            case 7:
                                TempQ.ID = sToken;
                                break;
                        }
                        i++;
                    }
                    QuestionList.Add(TempQ);
                }
            }
            return true;
        }          
        /// <summary>
        /// Unlike OpenExamFileLTC, this method has no File.Exists check, no &lt;Exam&gt; filtering
        /// and no hex decoding. Lines are joined with no separator, so only '~' marks where a
        /// record ends and a record may span several lines.
        /// </summary>
        public bool OpenExamFile(string sFilePath)
        {
            Clear();
            string sFile = "";
            try
            {
                CTextFileRead r = new CTextFileRead(sFilePath);
                string s = "";
                while (r.IsOpen() && !r.Eof())
                {
                    s = r.ReadLine();
                    s.Trim();
                    if(s.Length != 0 )
                        sFile += s;
                }
                r.Close();
            }
            catch
            {
                Clear();
                return false;
            }
            // From here the parsing matches OpenExamFileLTC field for field.
            string[] sLny = sFile.Split(new char[] { '~' });
            foreach (string sLn in sLny)
            {
                if (sLn.Length == 0)
                    continue;
                string[] sTkn = sLn.Split(new char[] { '|' });
                if (IsNumber(sTkn[0]))
                // Create Question Sequence
                {
                    List<int> TempSeq = new List<int>();
                    foreach (string sQ in sTkn)
                    {
                        string[] sInfo = sQ.Split(new char[] { '~' });
                        TempSeq.Add(Convert.ToInt32(sInfo[0]));
                    }
                    QuestionSequences.Add(TempSeq);
                }
                else
                {
                    // Create Question
                    Question TempQ = new Question();
                    TempQ.ShowMedia = false;
                    int i = 0;

                    foreach (string sToken in sTkn)
                    {
                        switch (i)
                        {
                            case 0:
                                TempQ.Type = sToken;
                                break;
                            case 1:
                                TempQ.Text = sToken;
                                break;
                            case 2:
                                TempQ.MediaPath = sToken;
                                TempQ.MediaName = Path.GetFileName(sToken);
                                if (TempQ.MediaName != "None")
                                    TempQ.ShowMedia = true;
                                break;
                            case 3:
                                TempQ.Response = sToken;
                                break;
                            case 4:
                                if (sToken == "YES")
                                {
                                    TempQ.SpaceBar = true;
                                    TempQ.ShowMedia = true;
                                }
                                else
                                    TempQ.SpaceBar = false;
                                break;
                            case 5:
                                TempQ.Length = Convert.ToInt32(sToken);
                                if (TempQ.Length != 0)
                                    TempQ.ShowMedia = true;
                                break;
                            case 6:
                                if (sToken == "1")
                                {
                                    TempQ.ShowQText = true;
                                    TempQ.ShowMedia = true;
                                }
                                else
                                    TempQ.ShowQText = false;
                                break;
                            case 7:
                                TempQ.ID = sToken;
                                break;
                        }
                        i++;
                    }
                    QuestionList.Add(TempQ);
                }
            }
            return true;
        }
        /// <summary>
        /// Clears the lists Question Sequences and Questions.
        /// </summary>
        public void Clear()
        {
            // New lists replace the old ones instead of emptying them, so any list reference taken
            // before a reload keeps its earlier contents.
            QuestionSequences = new List<List<int>>();
            QuestionList = new List<Question>();
        }

        
    }

}
