using System.Xml;

namespace CalbeZo
{
    /// <summary>
    /// The chart list of a session's LTScoringConfig.xml: its measurement (CSV) files, in order.
    /// </summary>
    public class SimpleOSSSessionConfiguration
    {
        public string[] Charts;

        public static SimpleOSSSessionConfiguration LoadXml(string file)
        {
            XmlNodeList files = OSSSessionConfiguration.Read(file).SelectNodes("//MeasurementsFile");
            SimpleOSSSessionConfiguration c = new SimpleOSSSessionConfiguration { Charts = new string[files.Count] };
            for (int i = 0; i < files.Count; i++)
                c.Charts[i] = files[i].InnerText.Trim();
            return c;
        }
    }
}
