using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics;

namespace Common
{
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	[System.Xml.Serialization.XmlRootAttribute(Namespace = "", IsNullable = false)]
	public class Details
	{
		private List<DetailsField> sessionField;
		private List<DetailsTab> tabField;

		public Details()
		{
			sessionField = new List<DetailsField>();
			tabField = new List<DetailsTab>();
		}

		[System.Xml.Serialization.XmlArrayItemAttribute("field", IsNullable = false)]
		public List<DetailsField> session
		{
			get
			{
				return this.sessionField;
			}
			set
			{
				this.sessionField = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute("tab")]
		public List<DetailsTab> tab
		{
			get
			{
				return this.tabField;
			}
			set
			{
				this.tabField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public class DetailsField
	{
		private string varNameField;

		private string valueField;

		public DetailsField()
		{
			this.varNameField = "";
			this.valueField = "";
		}

		[XmlAttribute]
		public string varName
		{
			get
			{
				return this.varNameField;
			}
			set
			{
				this.varNameField = value;
			}
		}

		[XmlAttribute]
		public string value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}
	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
	public class DetailsTab
	{
		private List<DetailsTabField> fieldField;

		private string nameField;

		public DetailsTab()
		{
			this.fieldField = new List<DetailsTabField>();
			this.nameField = "";
		}

		[XmlElement("field")]
		public List<DetailsTabField> field
		{
			get
			{
				return this.fieldField;
			}
			set
			{
				this.fieldField = value;
			}
		}

		[XmlAttribute]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

	}

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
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
			this.nameField = "";
			this.typeField = "";
			this.varNameField = "";
			this.valueField = "";
			this.trackField = false;
			this.trackFieldSpecified = false;
		}

		[XmlAttribute]
		public string name
		{
			get
			{
				return this.nameField;
			}
			set
			{
				this.nameField = value;
			}
		}

		[XmlAttribute]
		public string type
		{
			get
			{
				return this.typeField;
			}
			set
			{
				this.typeField = value;
			}
		}

		[XmlAttribute]
		public string varName
		{
			get
			{
				return this.varNameField;
			}
			set
			{
				this.varNameField = value;
			}
		}

		[XmlAttribute]
		public string value
		{
			get
			{
				return this.valueField;
			}
			set
			{
				this.valueField = value;
			}
		}

		[XmlAttribute]
		public bool track
		{
			get
			{
				return this.trackField;
			}
			set
			{
				this.trackField = value;
			}
		}

		[XmlIgnore()]
		public bool trackSpecified
		{
			get
			{
				return this.trackFieldSpecified;
			}
			set
			{
				this.trackFieldSpecified = value;
			}
		}
	}
}
