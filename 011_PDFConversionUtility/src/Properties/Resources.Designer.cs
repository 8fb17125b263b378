namespace PDFConversionUtility.Properties {
    /// <summary>The embedded .docx templates (Properties/Resources.resx).</summary>
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("PDFConversionUtility.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static byte[] ExamTemplate {
            get { return (byte[])ResourceManager.GetObject("ExamTemplate"); }
        }

        internal static byte[] ChartTemplate {
            get { return (byte[])ResourceManager.GetObject("ChartTemplate"); }
        }
    }
}
