namespace Video_Annotation_Tool.Properties {

    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Video_Annotation_Tool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap About {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("About")));
            }
        }

        internal static System.Drawing.Bitmap Loading_Media {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("Loading_Media")));
            }
        }
    }
}
