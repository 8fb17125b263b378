/*
 * Reads and writes a session's details file by mapping it to a Details object through
 * XmlSerializer; the file's content is a run of XML elements with no root. Load wraps the text in
 * a Details root, strips comments and lowercases capitalized true values, then replaces the held
 * Details object. Save serializes that object, cuts away the declaration and root tags, and
 * prepends a header comment, so a saved file loads back through the same wrapping. The string
 * properties read and write named entries in the session list through two private helpers.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;

namespace Lorronix.DetailsTXT {
    /****************************************************************
     * Deal with Details.txt file within a session
     *  The section corresponding to each XML node within Details is called a <tab>. 
     ****************************************************************/
    public class DetailsTXT {
        /// <summary>
        /// Replaced wholesale by Load and by the Details setter, so entries added through the
        /// properties before Load are discarded.
        /// </summary>
        private Details _details;

        public DetailsTXT() {
            _details = new Details();
            // Each setter call appends a new session entry here, so a fresh object starts with
            // these six entries in this order and the dates set to 01/01/2001.
            this.SessionName = "";
            this.SessionDate = "01/01/2001";
            this.ModifyDate = "01/01/2001";
            this.Examiner = "";
            this.Examinee = "";
            this.Confession = "";
        }

        ~DetailsTXT() {
        }

        public Details Details {
            get { return _details; }
            set { _details = value; }
        }

        public string SessionName {
            get { return GetSessionVariable("SessionName"); }
            set { SetSessionVariable("SessionName", value); }
        }

        public string SessionDate {
            get {
                string val = GetSessionVariable("SessionDate");
                // Falls back to a key spelled with a space when the joined key is missing or
                // blank; the setter writes only the joined key.
                if (val.Trim().Length == 0) val = GetSessionVariable("Session Date");
                return val;
            }
            set { SetSessionVariable("SessionDate", value); }
        }

        public string ModifyDate {
            get { return GetSessionVariable("ModifyDate"); }
            set { SetSessionVariable("ModifyDate", value); }
        }

        public string Examiner {
            get { return GetSessionVariable("Examiner"); }
            set { SetSessionVariable("Examiner", value); }
        }

        public string Examinee {
            get { return GetSessionVariable("Examinee"); }
            set { SetSessionVariable("Examinee", value); }
        }

        public string Confession {
            // The property name and the stored key differ: this reads and writes the entry named
            // Confirmation.
            get { return GetSessionVariable("Confirmation"); }
            set { SetSessionVariable("Confirmation", value); }
        }

        public string SessionComments {
            get { return GetSessionVariable("SessionComments"); }
            set { SetSessionVariable("SessionComments", value); }
        }

        /// <summary>
        /// Updates the first entry whose name matches exactly (ordinal, case-sensitive) and
        /// returns; only when none matches is a new entry appended, so this never adds a duplicate
        /// name.
        /// </summary>
        private void SetSessionVariable(string varName, string value) {
            foreach (DetailsField df in _details.session) {
                if (df.varName == varName) {
                    df.value = value;
                    return;
                }
            }

            DetailsField det = new DetailsField();
            det.varName = varName;
            det.value = value;
            _details.session.Add(det);
        }

        private string GetSessionVariable(string varName) {
            foreach (DetailsField item in _details.session) {
                if (item.varName == varName) {
                    return item.value;
                }
            }
            // A missing key yields an empty string rather than null.
            return "";
        }

        /// <summary>
        /// Load a Details.txt file
        /// Assumes fileName exists
        /// </summary>
        /// <param name="fileName">Full path to Details.txt file</param>
        public void Load(string fileName) {
            try {
                StreamReader sr = new StreamReader(fileName);
                string rawXML = sr.ReadToEnd();
                sr.Close();
                // The file holds sibling elements without a root, which XmlSerializer cannot read,
                // so a Details root is added here and removed again by Save.
                rawXML = "<Details>" + rawXML + "</Details>";

                // XML throws an exception if there is a comment and we try to read it, so remove all comments
                int idx = rawXML.IndexOf("<!--");
                while (idx >= 0) {
                    int eidx = rawXML.IndexOf("-->", idx);
                    // Removes from the start of the comment through the three characters of its
                    // terminator, then searches again from the beginning.
                    rawXML = rawXML.Remove(idx, eidx + 3 - idx);
                    idx = rawXML.IndexOf("<!--");
                }

                // Fix any problems where attribute is not lower case
                rawXML = rawXML.Replace("\"TRUE\"", "\"true\"");
                // XmlSerializer accepts only lowercase true for booleans; this rewrites every
                // exactly quoted TRUE or True in the text, not just attribute values.
                rawXML = rawXML.Replace("\"True\"", "\"true\"");

                XmlSerializer deserializer = new XmlSerializer(typeof(Details));
                using (TextReader reader = new StringReader(rawXML)) {
                    _details = (Details)deserializer.Deserialize(reader);
                }
            }
            catch (Exception e) {
                // Callers receive a plain Exception carrying only the original message, not its
                // type or stack trace.
                throw (new Exception(e.Message));
            }
        }

        /// <summary>
        /// Save the session details to a Details.txt file
        /// </summary>
        /// <param name="fileName">Full path to Details.txt file</param>
        public void Save(string fileName) {
            try {
                XmlSerializer serializer = new XmlSerializer(typeof(Details));
                StringBuilder builder = new StringBuilder();
                using (TextWriter writer = new StringWriter(builder)) {
                    serializer.Serialize(writer, _details);
                }
                // Encoding.Unicode writes UTF-16 with a byte-order mark, which StreamReader in
                // Load detects when reading.
                StreamWriter sw = new StreamWriter(fileName, false, Encoding.Unicode);
                string rawXML = builder.ToString();
                // Drops the XML declaration and the opening Details tag, keeping text from the
                // first session element onward.
                rawXML = rawXML.Remove(0, rawXML.IndexOf("<session"));
                // Drops the closing root tag and anything after it, leaving the rootless form Load
                // expects.
                rawXML = rawXML.Remove(rawXML.IndexOf("</Details>"));

                rawXML = "<!--\r\n" +
                    "File: Details.txt\r\n\r\n" +
                    "Auth: Example Software\r\n\r\n" +
                    "Date: Nov 26 2013\r\n\r\n" +
                    MultiLang.ml.ml_string(48, "Purp: Default Details.txt file.  Users can modify/add/delete <tab>\r\n") +
                    MultiLang.ml.ml_string(49, "sections if they wish to customize their Examinee Details info.\r\n\r\n") +
                    "--> \r\n" + 
                    rawXML;

                // The header is an XML comment, which Load strips before deserializing.
                sw.Write(rawXML);
                sw.Close();
            }
            catch (Exception e) {
                throw (new Exception(e.Message));
            }
        }
    }
}
