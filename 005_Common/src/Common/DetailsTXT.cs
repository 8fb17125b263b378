/*
 * Keeps a set of session details as name/value fields inside a Details object, reads them from a
 * text file and writes them back to one. Each string property reads or writes one named field
 * through GetSessionVariable and SetSessionVariable. Load wraps the file text in a <Details> root
 * element, strips <!-- --> blocks, lowercases capitalized "TRUE"/"True" attribute values and
 * deserializes with XmlSerializer. Save does the reverse: it serializes, cuts the text down to the
 * inner session markup, prepends a comment header and writes UTF-16, so one method's output is the
 * other's input.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using System.Text;

namespace Common
{
    public class DetailsTXT
    {
        /// <summary>
        /// Every property reads and writes the session list of this object, and Load replaces it
        /// wholesale.
        /// </summary>
        Details _details;

        /// <summary>
        /// Each setter below adds its name to the session list when it is missing, so a new
        /// instance holds entries for all six names; Confession is stored under "Confirmation".
        /// </summary>
        public DetailsTXT()
        {
            _details = new Details();

            this.SessionName = "";
            this.SessionDate = "01/01/2001";
            this.ModifyDate = "01/01/2001";
            this.Examiner = "";
            this.Examinee = "";
            this.Confession = "";
        }

        ~DetailsTXT() { }


        public Details Details
        {
            get { return _details; }
            set { _details = value; }
        }

        public string SessionName
        { 
            get{return this.GetSessionVariable("SessionName");}
            set{this.SetSessionVariable("SessionName", value);}
        }

        public string SessionDate
        {
            get
            {
                // Falls back to the spaced key "Session Date" when "SessionDate" is missing or
                // only whitespace; the setter writes only the unspaced key.
                string res = this.GetSessionVariable("SessionDate");
                if (res.Trim().Length == 0)
                    res = this.GetSessionVariable("Session Date");
                return res;    
            }
            set{this.SetSessionVariable("SessionDate", value);}
        }
        /// <summary>
        /// Treats the value as DateTime ticks; the placeholder "??Session Date??" becomes 0 ticks,
        /// giving DateTime.MinValue (for example "1/1/0001 12:00 AM" under en-US), and any
        /// non-numeric text makes Convert.ToInt64 throw FormatException.
        /// </summary>
        public string SessionDateConvert(string sValue)
        {
            if (sValue.Trim() == "??Session Date??")
                sValue = "0";

            long i64SessionDate = Convert.ToInt64(sValue.Trim());
            DateTime dtSessionDate = new DateTime(i64SessionDate);
            sValue = dtSessionDate.ToShortDateString() + " " + dtSessionDate.ToShortTimeString();
            return sValue;
        }
        public string ModifyDate
        { 
            get{return this.GetSessionVariable("ModifyDate");}
            set{this.SetSessionVariable("ModifyDate", value);}
        }

        public string Examiner
        { 
            get{return this.GetSessionVariable("Examiner");}
            set{this.SetSessionVariable("Examiner", value);}
        }

        public string Examinee
        { 
            get{return this.GetSessionVariable("Examinee");}
            set{this.SetSessionVariable("Examinee", value);}
        }
        
        public string Confession
        { 
            get{return this.GetSessionVariable("Confirmation");}
            set{this.SetSessionVariable("Confirmation", value);}
        }
        
        /// <summary>
        /// Matches names exactly and case-sensitively, updating only the first match or appending a
        /// new field, so names stay unique when they are only set through here.
        /// </summary>
        private void SetSessionVariable(string varName, string value)
        {
            foreach (DetailsField df in _details.session)
                if (df.varName == varName)
                {
                    df.value = value;
                    return;
                }

            DetailsField dfield = new DetailsField();
            dfield.varName = varName;
            dfield.value   = value;
            _details.session.Add(dfield);
        }
        
        /// <summary>
        /// A missing name and an empty value both give "", so callers cannot tell them apart.
        /// </summary>
        private string GetSessionVariable(string varName)
        {
            foreach (DetailsField df in _details.session)
                if (df.varName == varName)
                {
                    return df.value;
                }

            return "";
        }

        public void Load(string fileName)
        {
            try
            {
                StreamReader sr = new StreamReader(fileName);
                string allLines = sr.ReadToEnd();
                sr.Close();

                // Save writes no root element, so one is added here for XmlSerializer to find.
                allLines = "<Details>" + allLines + "</Details>";

                // The search restarts from the start after each removal; the count at2-at1+3 runs
                // through the three characters of "-->". A comment with no closing "-->" makes
                // Remove throw.
                int at1 = allLines.IndexOf("<!--");
                while (at1 >= 0)
                {
                    int at2 = allLines.IndexOf("-->", at1);
                    allLines = allLines.Remove(at1,at2-at1+3);
                    at1 = allLines.IndexOf("<!--");
                }

                // XmlSerializer parses booleans only as lowercase "true"/"false" or "1"/"0", so
                // quoted capitalized forms are rewritten first.
                allLines = allLines.Replace("\"TRUE\"","\"true\"");
                allLines = allLines.Replace("\"True\"","\"true\"");

                XmlSerializer serializer = new XmlSerializer(typeof(Details));
                using (TextReader reader = new StringReader(allLines))
                {
                   _details = (Details)serializer.Deserialize(reader);
                }
            }
            catch (Exception err)
            {
                // Only the message is kept, so the original exception type and stack trace do not
                // reach the caller.
                throw new Exception(err.Message);
            }
        }				
        
        public void Save(string fileName)
        {
            try
            {
                XmlSerializer     serializer = new XmlSerializer(typeof(Details));
                StringBuilder     output     = new StringBuilder();
                // Serializing to a string first lets the text be trimmed before it reaches the
                // file.
                using (TextWriter writer     = new StringWriter(output))
                {
                    serializer.Serialize(writer, _details);
                }

                // Encoding.Unicode writes UTF-16 with a byte order mark, which the StreamReader in
                // Load detects.
                StreamWriter sw = new StreamWriter(fileName, false, System.Text.Encoding.Unicode );
                string allLines = output.ToString();

                // Drops the XML declaration and the <Details> start tag, then everything from the
                // closing tag on, leaving only the session markup.
                allLines = allLines.Remove(0,allLines.IndexOf("<session"));
                allLines = allLines.Remove( allLines.IndexOf("</Details>"));

                // Load strips this header again through its comment-removal loop.
                allLines = 
                    "<!--\r\n" +
                    "File: Details.txt\r\n" +
                    "\r\n" +
                    "Auth: Example Software\r\n" +
                    "\r\n" +
                    "Date: September 19 2011\r\n" +
                    "\r\n" +
                    "Purp: Default Details.txt file.  Users can modify/add/delete <tab>\r\n" +
                    "sections if they wish to customize their Examinee Details info.\r\n" +
                    "\r\n" +
                    "--> \r\n" + allLines;

                sw.Write(allLines);

                sw.Close();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
        }	
    }
}
