/*
 * Parses exam text into questions and display sequences, and the class is marked as the root of an
 * XML document for XmlSerializer. OpenExamFile and ImportExamText both clear the two shared lists
 * and strip line breaks. They then split records on '~' and fields on '|', and fill QuestionList
 * in record order. OpenExamFile reads any record whose fields are all digit strings as a sequence.
 * ImportExamText reads every record as a question and then builds one sequence of one-based
 * positions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;
using Common;

namespace ZalriRio {
    [XmlRootAttribute("QuestionSetXml", Namespace = "", IsNullable = false)]
    public class QuestionSet {
        /// <summary>
        /// Both loaders fill this in record order, and ImportExamText numbers its entries by
        /// one-based position in this list.
        /// </summary>
        public List<Question> QuestionList = new List<Question>();
        public List<Sequence> SequenceList = new List<Sequence>();

        /// <summary>
        /// Holds one parsed record; fields that a short record does not reach keep their defaults
        /// of null strings, zero and false.
        /// </summary>
        public class Question {
            public string Type;
            public string ID;
            public string Response;
            public string Text;
            public string MediaPath;
            public string MediaName;
            public double Length;
            public int Order;
            public bool SpaceBar;
            public bool ShowQText;

            /// <summary>
            /// XmlSerializer needs a public parameterless constructor, and both loaders also use it
            /// and then set the fields one by one.
            /// </summary>
            public Question() {
            }
            public Question(string sType, string sID, string sResponse, string sText, string sMediaPath, string sMediaName, double dLength, int iOrder, bool bSpaceBar, bool bShowQTest) {
                Type = sType;
                ID = sID;
                Response = sResponse;
                Text = sText;
                MediaPath = sMediaPath;
                MediaName = sMediaName;
                Length = dLength;
                Order = iOrder;
                SpaceBar = bSpaceBar;
                ShowQText = bShowQTest;
            }
        }
        public class Sequence {
            public List<int> QuestionSequence = new List<int>();
        }
        /// <summary>
        /// Returns false only when opening or reading the file throws, and by then both lists are
        /// already empty. If the file is not open but nothing throws, text stays empty and the
        /// method returns true with no questions. Conversion exceptions during parsing are not
        /// caught and leave the lists partly filled.
        /// </summary>
        public bool OpenExamFile(string fPath) {
            QuestionList.Clear();
            SequenceList.Clear();
            string text = "";
            int nIndex = 0;

            try {
                CTextFileRead ctfr = new CTextFileRead(fPath);
                if (ctfr.IsOpen()) {
                    text = ctfr.ReadAllText();
                }
                ctfr.Close();
            } catch (Exception) {
                return false;
            }

            // Line breaks are removed rather than turned into spaces, so a record may span lines,
            // and "Blue\r\nSky" becomes "BlueSky".
            text = text.Replace("\n", "");
            text = text.Replace("\r", "");

            // Records are separated by '~'; whitespace-only records, including the one after a
            // trailing '~', are skipped.
            string[] Questions = text.Split('~');
            foreach (string sQ in Questions) {
                if (sQ.Trim().Length == 0)
                    continue;
                string[] fields = sQ.Split('|');
                // A record such as "1|3|2" is a sequence, while one empty or non-digit field, as
                // in "1||2" or "1|-2", makes it a question. A question whose fields are all digits
                // is read as a sequence.
                if (IsNumericSequence(fields)) {
                    Sequence sequence = new Sequence();
                    foreach (string sField in fields) {
                        string[] strings = sField.Split('~');
                        // A digit run too large for an int throws OverflowException, which this
                        // method does not catch.
                        sequence.QuestionSequence.Add(Convert.ToInt32(strings[0]));
                    }
                    SequenceList.Add(sequence);
                } else {
                    Question Q = new Question();
                    int nField = 0;
                    // Fields are positional: type, text, media path, response, space bar, length,
                    // show-text flag and ID, and any field past the eighth is ignored.
                    foreach (string sField in fields) {
                        switch (nField) {
                            case 0: {
                                    Q.Type = sField;
                                    break;
                                }
                            case 1: {
                                    Q.Text = sField;
                                    break;
                                }
                            case 2: {
                                    Q.MediaPath = sField;
                                    // Only the file name part is kept, so "media\\clip.wav" gives
                                    // "clip.wav".
                                    Q.MediaName = Path.GetFileName(sField);
                                    break;
                                }
                            case 3: {
                                    Q.Response = sField;
                                    break;
                                }
                            case 4: {
                                    // Only the exact, case-sensitive "YES" sets the flag, so "yes"
                                    // or "Y" leave it false.
                                    if (sField == "YES") {
                                        Q.SpaceBar = true;
                                    } else {
                                        Q.SpaceBar = false;
                                    }
                                    break;
                                }
                            case 5: {
                                    Q.Length = (int)(Convert.ToDouble(sField) + 0.5);
                                    break;
                                }
                            case 6: {
                                    // Only "1" turns the flag on; any other value, including
                                    // "true", leaves it off.
                                    if (sField == "1") {
                                        Q.ShowQText = true;
                                    } else {
                                        Q.ShowQText = false;
                                    }
                                    break;
                                }
                            case 7: {
                                    // An empty ID falls back to the zero-based count of questions
                                    // read so far, so the third question gets "2". A record with
                                    // fewer than eight fields keeps a null ID.
                                    if (sField.Length > 0) {
                                        Q.ID = sField;
                                    } else {
                                        Q.ID = nIndex.ToString();
                                    }
                                    break;
                                }
                            default: {
                                    break;
                                }
                        }
                        nField += 1;
                    }

                    QuestionList.Add(Q);
                    nIndex += 1;
                }
            }
            return (true);
        }
        /// <summary>
        /// Accepts only ASCII digits 0-9, so signs, spaces and decimal points fail: "12" gives
        /// true, while "-1" and "1.0" give false.
        /// </summary>
        public bool IsIntegerString(string sInt) {
            if (sInt.Length == 0)
                return (false);
            string[] Digits = { "0", "1", "2", "3", "4", "5", "6", "7", "8", "9" };
            bool bRet = true;
            for (int i = 0; i < sInt.Length; i++) {
                if (Digits.Contains(sInt[i].ToString()) == false) {
                    bRet = false;
                    break;
                }
            }
            return bRet;
        }
        /// <summary>
        /// True only if every field passes IsIntegerString; an empty array would give true, though
        /// Split always yields at least one field.
        /// </summary>
        public bool IsNumericSequence(string[] fields) {
            bool bRet = true;
            foreach (string sField in fields) {
                if (IsIntegerString(sField) == false) {
                    bRet = false;
                    break;
                }
            }
            return bRet;
        }
        /// <summary>
        /// Uses the same field layout as OpenExamFile, but with no sequence detection and no file
        /// step; a null ExamText throws.
        /// </summary>
        public bool ImportExamText(string ExamText) {
            QuestionList.Clear();
            SequenceList.Clear();
            ExamText = ExamText.Replace("\n", "");
            ExamText = ExamText.Replace("\r", "");
            string[] Questions = ExamText.Split('~');
            foreach (string sQ in Questions) {
                if (sQ.Trim().Length == 0)
                    continue;
                string[] fields = sQ.Split('|');
                Question Q = new Question();
                int nField = 0;
                foreach (string sField in fields) {
                    switch (nField) {
                        case 0: {
                                Q.Type = sField;
                                break;
                            }
                        case 1: {
                                Q.Text = sField;
                                break;
                            }
                        case 2: {
                                Q.MediaPath = sField;
                                Q.MediaName = Path.GetFileName(sField);
                                break;
                            }
                        case 3: {
                                Q.Response = sField;
                                break;
                            }
                        case 4: {
                                if (sField == "YES") {
                                    Q.SpaceBar = true;
                                } else {
                                    Q.SpaceBar = false;
                                }
                                break;
                            }
                        case 5: {
                                // Unlike OpenExamFile, the length must be a whole number here:
                                // "2.5" throws FormatException, which is not caught.
                                Q.Length = Convert.ToInt32(sField);
                                break;
                            }
                        case 6: {
                                if (sField == "1") {
                                    Q.ShowQText = true;
                                } else {
                                    Q.ShowQText = false;
                                }
                                break;
                            }
                        case 7: {
                                // The ID is stored as given, even when it is empty, because this
                                // loader has no index fallback.
                                Q.ID = sField;
                                break;
                            }
                        default: {
                                break;
                            }
                    }
                    nField += 1;
                }

                QuestionList.Add(Q);
            }
            // Builds one default sequence 1..N in list order, so three questions give [1, 2, 3].
            int Index = 1;
            Sequence sequence = new Sequence();
            foreach (Question Q in QuestionList) {
                sequence.QuestionSequence.Add(Index);
                Index += 1;
            }
            SequenceList.Add(sequence);
            return (true);
        }
    }
}
