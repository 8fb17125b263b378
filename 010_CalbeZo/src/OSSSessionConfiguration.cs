/*
 * Reads a session's scoring XML into plain fields: SetDefaults fills every field, then LoadXml
 * overwrites each value the document holds, matching elements by name at any depth. Read loads the
 * file and is also used by the chart-list loader. Value trims an element's text or returns the
 * fallback when the element is absent.
 */
using System.IO;
using System.Xml;

namespace CalbeZo
{
    /// <summary>
    /// The scoring settings of a session, read from its LTScoringConfig.xml (written by ChartViewer).
    /// </summary>
    public class OSSSessionConfiguration
    {
        public class QuestionText
        {
            public string Label;
            public string Value;
        }

        /// <summary>The measurement time spans (CalculationTimeMax) of the channels.</summary>
        public class TimeSpans
        {
            public string RESP1, RESP2, EDA, BP, PULSE, PGAUGE;
        }

        public string ManualReview;
        public string EdaType;
        public string BPType;
        public QuestionText[] QuestionTexts;
        public TimeSpans tSpan;

        public void SetDefaults()
        {
            ManualReview = "0";
            EdaType = "0";
            BPType = "0";
            QuestionTexts = new QuestionText[0];
            tSpan = new TimeSpans();
        }

        /// <summary>The relevant questions, then the comparison questions, as they stand in the file.</summary>
        public static OSSSessionConfiguration LoadXml(string file)
        {
            XmlDocument doc = Read(file);
            OSSSessionConfiguration c = new OSSSessionConfiguration();
            // Defaults come first, so a file without ManualReview, EdaType or BPType keeps "0",
            // and tSpan is never null.
            c.SetDefaults();
            c.ManualReview = Value(doc.SelectSingleNode("//ManualReview"), c.ManualReview);
            c.EdaType = Value(doc.SelectSingleNode("//EdaType"), c.EdaType);
            c.BPType = Value(doc.SelectSingleNode("//BPType"), c.BPType);
            // The union yields nodes in document order. A question element with no label attribute
            // gets an empty Label.
            XmlNodeList questions = doc.SelectNodes("//RelevantQuestion | //ComparisonQuestion");
            c.QuestionTexts = new QuestionText[questions.Count];
            for (int i = 0; i < questions.Count; i++)
                c.QuestionTexts[i] = new QuestionText { Label = ((XmlElement)questions[i]).GetAttribute("label"), Value = questions[i].InnerText.Trim() };
            XmlNode t = doc.SelectSingleNode("//CalculationTimeMax");
            // Without CalculationTimeMax every span stays null, and with it each missing channel
            // child element also leaves null.
            if (t != null)
            {
                c.tSpan.RESP1 = Value(t["RESP1"], null);
                c.tSpan.RESP2 = Value(t["RESP2"], null);
                c.tSpan.EDA = Value(t["EDA"], null);
                c.tSpan.BP = Value(t["BP"], null);
                c.tSpan.PULSE = Value(t["PULSE"], null);
                c.tSpan.PGAUGE = Value(t["PGAUGE"], null);
            }
            return c;
        }

        internal static XmlDocument Read(string file)
        {
            XmlDocument doc = new XmlDocument();
            using (FileStream stream = File.OpenRead(file))
                doc.Load(stream);
            return doc;
        }

        /// <summary>
        /// For example, &lt;EdaType&gt; 1 &lt;/EdaType&gt; gives "1", while an empty element gives
        /// an empty string rather than the fallback.
        /// </summary>
        static string Value(XmlNode node, string otherwise)
        {
            return node == null ? otherwise : node.InnerText.Trim();
        }
    }
}
