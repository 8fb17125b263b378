namespace QuestionEditor {
    
    
    /// <summary>
    /// The answers offered in the editor; the defaults are the two answers the charts read.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class QuestionResponses : global::System.Configuration.ApplicationSettingsBase {
        
        private static QuestionResponses defaultInstance = ((QuestionResponses)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new QuestionResponses())));
        
        // Mono leaves a collection changed in place (Clear/Add) marked as its default and saves it
        // empty; assigning it again marks it changed, as .NET's getter does.
        public override void Save() {
            Response = Response;
            base.Save();
        }
        
        public static QuestionResponses Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>YES</string>
  <string>NO</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection Response {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Response"]));
            }
            set {
                this["Response"] = value;
            }
        }
    }
}
