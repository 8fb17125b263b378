namespace ChartViewerNET.Properties
{
    using System.Drawing;

    internal class Resources
    {
        static System.Resources.ResourceManager resourceMan;
        internal static System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null) resourceMan = new System.Resources.ResourceManager("ChartViewerNET.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }
        internal static Bitmap Add_Note { get { return (Bitmap)ResourceManager.GetObject("Add_Note"); } }
        internal static Bitmap Arrow_Down { get { return (Bitmap)ResourceManager.GetObject("Arrow_Down"); } }
        internal static Bitmap Arrow_Up { get { return (Bitmap)ResourceManager.GetObject("Arrow_Up"); } }
        internal static Bitmap ChartStacker { get { return (Bitmap)ResourceManager.GetObject("ChartStacker"); } }
        internal static Bitmap Clock { get { return (Bitmap)ResourceManager.GetObject("Clock"); } }
        internal static Bitmap Dossier { get { return (Bitmap)ResourceManager.GetObject("Dossier"); } }
        internal static Bitmap Rewind { get { return (Bitmap)ResourceManager.GetObject("Rewind"); } }
        internal static Bitmap calculator { get { return (Bitmap)ResourceManager.GetObject("calculator"); } }
        internal static Bitmap configuration { get { return (Bitmap)ResourceManager.GetObject("configuration"); } }
        internal static Bitmap crop { get { return (Bitmap)ResourceManager.GetObject("crop"); } }
        internal static Bitmap pReview { get { return (Bitmap)ResourceManager.GetObject("pReview"); } }
        internal static Bitmap pause { get { return (Bitmap)ResourceManager.GetObject("pause"); } }
        internal static Bitmap play { get { return (Bitmap)ResourceManager.GetObject("play"); } }
        internal static Bitmap printer { get { return (Bitmap)ResourceManager.GetObject("printer"); } }
        internal static Bitmap webcam { get { return (Bitmap)ResourceManager.GetObject("webcam"); } }
    }
}
