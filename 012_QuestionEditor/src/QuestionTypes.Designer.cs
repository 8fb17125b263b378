namespace QuestionEditor {
    
    
    /// <summary>
    /// The question types offered in the editor; the defaults are the question types SettingsData (005) knows.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal sealed partial class QuestionTypes : global::System.Configuration.ApplicationSettingsBase {
        
        private static QuestionTypes defaultInstance = ((QuestionTypes)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new QuestionTypes())));
        
        // Mono leaves a collection changed in place (Clear/Add) marked as its default and saves it
        // empty; assigning it again marks it changed, as .NET's getter does.
        public override void Save() {
            Types = Types;
            base.Save();
        }
        
        public static QuestionTypes Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-16""?>
<ArrayOfString xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <string>C</string>
  <string>R</string>
  <string>I</string>
  <string>N</string>
  <string>SR</string>
  <string>S</string>
  <string>T</string>
  <string>DL</string>
  <string>X</string>
  <string>XX</string>
  <string>Key</string>
  <string>Non-Key</string>
  <string>Alternate</string>
  <string>Relevant</string>
  <string>Irrelevant</string>
  <string>Comparison</string>
  <string>Sacrifice Relevant</string>
  <string>Neutral</string>
  <string>Sacrifice</string>
  <string>S-Relevant</string>
  <string>Symptomatic</string>
  <string>Outside Issue</string>
  <string>Weak Relevant</string>
  <string>Medium Relevant</string>
  <string>B</string>
  <string>E</string>
  <string>Fear of Error</string>
  <string>Hope of Error</string>
  <string>Number</string>
  <string>Math</string>
  <string>Critical</string>
</ArrayOfString>")]
        public global::System.Collections.Specialized.StringCollection Types {
            get {
                return ((global::System.Collections.Specialized.StringCollection)(this["Types"]));
            }
            set {
                this["Types"] = value;
            }
        }
    }
}
