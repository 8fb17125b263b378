using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorronix.DetailsTXT
{
    [Serializable]    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class Details {
    
        private List<DetailsField> sessionField;
        private List<DetailsTab> tabField;
    
        public Details() {   
            this.sessionField = new List<DetailsField>();
            this.tabField = new List<DetailsTab>();
        }
    
        [System.Xml.Serialization.XmlArrayItemAttribute("field", IsNullable=false)]
        public List<DetailsField> session {
            get { return this.sessionField; }
            set { this.sessionField = value; }
        }
    
        [System.Xml.Serialization.XmlElementAttribute("tab")]
        public List<DetailsTab> tab {
            get {    return this.tabField; }
            set {    this.tabField = value; }
        }
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DetailsField {       
        private string varNameField;
        private string valueField;
        
        public DetailsField() {   
            this.varNameField = "";
            this.valueField = "";
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string varName {
            get {               return this.varNameField; }
            set {               this.varNameField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {               return this.valueField; }
            set {               this.valueField = value; }
        }
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DetailsTab {       
        private List<DetailsTabField> fieldField;
    
        private string nameField;
        
        public DetailsTab() {   
            this.fieldField = new List<DetailsTabField>();
            this.nameField = "";
        }
        
        [System.Xml.Serialization.XmlElementAttribute("field")]
        public List<DetailsTabField> field {
            get {               return this.fieldField; }
            set {               this.fieldField = value; }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {               return this.nameField; }
            set {               this.nameField = value; }
        }
    }

    [Serializable()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DetailsTabField {       
        private string nameField;
        private string typeField;
        private string varNameField;
        private string valueField;
        private bool trackField;
        private bool trackFieldSpecified;
        
        public DetailsTabField() {   
            this.nameField = "";
            this.typeField = "";
            this.varNameField = "";
            this.valueField = "";
            this.trackField = false;
            this.trackFieldSpecified = false;
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get {               return this.nameField; }
            set {               this.nameField = value; }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type {
            get {               return this.typeField; }
            set {               this.typeField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string varName {
            get {               return this.varNameField; }
            set {               this.varNameField = value; }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value {
            get {               return this.valueField; }
            set {               this.valueField = value; }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool track {
            get {               return this.trackField; }
            set {               this.trackField = value; }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool trackSpecified {
            get {               return this.trackFieldSpecified; }
            set {               this.trackFieldSpecified = value; }
        }
    }
}
