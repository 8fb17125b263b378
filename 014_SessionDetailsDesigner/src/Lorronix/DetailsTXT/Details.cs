using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;


namespace Lorronix.DetailsTXT
{
    /// <summary>
    /// The Details File
    /// used for controling the import and layout of custom details file
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "xsd", "4.0.30319.1" ) ]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute( "code" )]
    [System.Xml.Serialization.XmlTypeAttribute( AnonymousType=true ) ]
    [System.Xml.Serialization.XmlRootAttribute( Namespace="", IsNullable=false ) ]
    public class Details
    {
        private List<DetailsField> sessionField;
        private List<DetailsTab> tabField;

        // initialise the objects
        public Details()
        {
            sessionField = new List<DetailsField>();
            tabField = new List<DetailsTab>();
        }

        // settings: name => value
        [System.Xml.Serialization.XmlArrayItemAttribute("field", IsNullable=false)]
        public List<DetailsField> session
        {
            get { return this.sessionField;}
            set{ this.sessionField = value;}
        }

        // Tab Settings: name => value
        [System.Xml.Serialization.XmlElementAttribute("tab")]
        public List<DetailsTab> tab
        {
            get { return this.tabField;}
            set{ this.tabField = value;}
        }

    }


    // A single Session field name => value
    [System.CodeDom.Compiler.GeneratedCodeAttribute( "xsd", "4.0.30319.1" )]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute( "code" ) ]
    [System.Xml.Serialization.XmlTypeAttribute( AnonymousType=true ) ]
    public class DetailsField
    {
        private string varNameField;
        private string valueField;

        public DetailsField()
        {
            varNameField = "";
            valueField = "";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string varName
        {
            get{ return this.varNameField;}
            set{ this.varNameField = value;}
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }
    }

    ///////////////////////////////////////////////////////////////
    // Details Tab : a named tab holding a list of fields
    ///////////////////////////////////////////////////////////////
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DetailsTab
    {
        private List<DetailsTabField> fieldField;

        private string nameField;

        public DetailsTab() {
            fieldField = new List<DetailsTabField>();
            nameField = "";
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("field")]
        public List<DetailsTabField> field {
            get{ return this.fieldField;}
            set{ this.fieldField = value; }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name {
            get{ return this.nameField;}
            set{ this.nameField = value; }
        }
    }

    ///////////////////////////////////////////////////////////////
    // Fields inside a details tab
    ///////////////////////////////////////////////////////////////
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true)]
    public class DetailsTabField
    {
        private string nameField;

        private string typeField;
        
        private string varNameField;

        private string valueField;

        private bool trackField;

        private bool trackFieldSpecified;

        public DetailsTabField()
        {
            nameField = "";
            typeField = "";
            varNameField = "";
            valueField = "";
            trackField = false;
            trackFieldSpecified = false;
        }


        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string name
        {
            get{ return this.nameField; }
            set{ this.nameField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string type
        {
            get { return this.typeField; }
            set { this.typeField = value; }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string varName
        {
            get { return this.varNameField; }
            set { this.varNameField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string value
        {
            get { return this.valueField; }
            set { this.valueField = value; }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public bool track
        {
            get { return this.trackField; }
            set { this.trackField = value; }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool trackSpecified {
            get { return this.trackFieldSpecified; }
            set { this.trackFieldSpecified = value; }
        }
    }
}
