/*
 * Loads, edits and saves the details file: an XML-like text with session and tab elements but no
 * enclosing root, read into and written from a Details object through XmlSerializer. The session
 * values are exposed as string properties backed by name/value pairs in Details.session, which the
 * private get and set helpers search by name. Load wraps the text in a root element, strips
 * comments and normalises boolean spellings before deserialising; Save removes that wrapping so
 * the file it writes can be read back by Load.
 */
using System;
using System.Xml.Serialization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Lorronix.DetailsTXT
{
    public class DetailsTXT
	{   
        /// <summary>
        /// Replaced wholesale by Load or the Details setter; every session property reads and
        /// writes its session list.
        /// </summary>
        private Details _details;

		/// <summary>
		/// Class Constructor
		/// </summary>
		public DetailsTXT()
        {
            // The defaults below go through the property setters, so a new object starts with six
            // session entries in this order. SessionComments has no entry until it is set.
            _details = new Details();
            SessionName = "";
            SessionDate = "01/01/2001";
            ModifyDate = "01/01/2001";
            Examiner = "";
            Examinee = "";
            Confession = "";    
        }
        
        // Class Destructor
        ~DetailsTXT()
        { 
        }

        /// <summary>
        /// Details object
        /// </summary>
 
        public Details Details
		{
			get { return _details; }
			set { _details = value; }
		}

		/// <summary>
		/// Accessors
		/// </summary>

        public string SessionName
		{
            get { return GetSessionVariable("SessionName"); }
            set { SetSessionVariable("SessionName", value); }
		}

        public string SessionDate
		{
            get 
            { 
                // Falls back to the key "Session Date", written with a space, when the main key is
                // missing or blank. The setter always writes "SessionDate".
                string sSessionDate = GetSessionVariable("SessionDate"); 
                if ( sSessionDate.Trim().Length == 0 )
                    sSessionDate = GetSessionVariable("Session Date");
                return sSessionDate;
            }
            set { SetSessionVariable("SessionDate", value); }
        }

        public string ModifyDate
		{
            get { return GetSessionVariable("ModifyDate"); }
            set { SetSessionVariable("ModifyDate", value); }
        }

        public string Examiner
        {
            get { return GetSessionVariable("Examiner"); }
            set { SetSessionVariable("Examiner", value); }
        }
		
		public string Examinee
		{
            get { return GetSessionVariable("Examinee"); }
            set { SetSessionVariable("Examinee", value); }
        }	

        public string Confession
        {
            // Stored under the key "Confirmation", not under the property name, so a file must use
            // that varName.
            get { return GetSessionVariable("Confirmation"); }
            set { SetSessionVariable("Confirmation", value); }
        }

        public string SessionComments
		{
            get { return GetSessionVariable("SessionComments"); }
            set { SetSessionVariable("SessionComments", value); }
        }

        /// <summary>
        /// Private functions get and set session variables
        /// </summary>

        private void SetSessionVariable(string varName, string value)
        {
            // Updates the first entry with a matching name, or appends a new pair if none exists.
            // Repeated sets therefore never add a second entry for the same name.
            foreach (DetailsField df in _details.session)
            {
                if (df.varName == varName)
                {
                    df.value = value;
                    return;
                }
            }

            DetailsField newDF = new DetailsField();
            newDF.varName = varName;
            newDF.value = value;
            _details.session.Add(newDF);
        }

        private string GetSessionVariable(string varName)
        {
            // Uses an exact, case-sensitive match; the first match wins, and a missing name yields
            // an empty string.
            foreach (DetailsField df in _details.session)
            {
                if (df.varName == varName)
                {
                    return df.value;
                }
            }
            return ""; 
        }

        /// <summary>
        /// load Details object from Details.txt file
        /// </summary>
        
        public void Load(string fileName)
        {
            try
            {
                // Unload file (string)
                StreamReader sr = new StreamReader(fileName);
                string doc = sr.ReadToEnd();
                sr.Close();
                // The file holds top-level session and tab elements with no root, so a Details
                // root is added to give the serializer a single document element.
                doc = "<Details>" + doc + "</Details>";

                // Remove comment information (<!-- ... -->)
                int nCommentStart = doc.IndexOf("<!--");
                int nCommentEnd;
                // Each pass removes text from "<!--" through the end of the next "-->". In
                // "a<!--x-->b" the comment starts at 1 and "-->" at 6, so 6 - 1 + 3 = 8 characters
                // go, leaving "ab". An unclosed comment makes IndexOf return -1, Remove throws,
                // and Load fails.
                while (nCommentStart >= 0)
                {
                    nCommentEnd = doc.IndexOf("-->", nCommentStart);
                    doc = doc.Remove(nCommentStart, nCommentEnd - nCommentStart + 3);
                    nCommentStart = doc.IndexOf("<!--");
                }

                // make sure all "TRUE" and "True" are "true" (C# XML deserialising limitation)
                doc = doc.Replace("\"TRUE\"", "\"true\"");
                doc = doc.Replace("\"True\"", "\"true\"");

                // Deserialize file/string
                XmlSerializer detailsSerializer = new XmlSerializer(typeof(Details));
                using (TextReader reader = new StringReader(doc))
                {
                    _details = (Details)detailsSerializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                // Rethrows with only the message, so callers see a plain Exception without the
                // original type or stack trace.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// save Details object to Details.txt file
        /// </summary>

        public void Save(string fileName)
        {
            // Output is UTF-16 and overwrites any existing file. A fixed comment header is placed
            // before the session element, and Load strips it again on the next read.
            try
            {
                // Serialize Details object to string
                XmlSerializer detailsSerializer = new XmlSerializer(typeof(Details));
                StringBuilder details = new StringBuilder();
                using (TextWriter writer = new StringWriter(details))
                {
                    detailsSerializer.Serialize(writer, _details);
                }

                // Dump to file
                StreamWriter sw = new StreamWriter(fileName, false, Encoding.Unicode);

                // Remove encloseing <Details> and stuff
                string sDetails = details.ToString();
                // Cuts the XML declaration and the opening root tag, keeping everything from the
                // session element onward. This relies on the serialized text containing
                // "<session".
                sDetails = sDetails.Remove(0, sDetails.IndexOf("<session"));
                // Drops the closing root tag so the file stays rootless, which matches the form
                // that Load wraps again.
                sDetails = sDetails.Remove(sDetails.IndexOf("</Details>"));

                // Make sure we have a comment line at the start
                sDetails = "<!--\r\nFile: Details.txt\r\n\r\nAuth: Lorronix Technologies\r\n\r\nDate: Nov 26 2013\r\n\r\nPurp: Default Details.txt file.  Users can modify/add/delete <tab>\r\nsections if they wish to customize their Examinee Details info.\r\n\r\n--> \r\n" + sDetails;

                // Write it all to the file
                sw.Write(sDetails);
                sw.Close();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
        }
	}
}
