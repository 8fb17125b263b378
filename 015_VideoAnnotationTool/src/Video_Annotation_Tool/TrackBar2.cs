using System.Windows.Forms;

namespace Video_Annotation_Tool
{
    /// <summary>
    /// The media position slider (milliseconds); Form1 uses it as a plain TrackBar.
    /// </summary>
    public class TrackBar2 : TrackBar
    {
    }
}
