/*
 * Serializable data model holding a media file path and its timed text annotations; both
 * constructors start every field at an empty string, an empty list or -1.
 */
using System;
using System.Collections.Generic;

namespace Video_Annotation_Tool
{
	[Serializable()]
	public class AnnotationWorkspace : object
	{
		public List<AnnotationEntry> Annotations;
		public string MediaFile { get; set; }
		public AnnotationWorkspace() : base()
		{
			 this.MediaFile = "";
			 this.Annotations = new List<AnnotationEntry>();
		}
	}

	[Serializable()]
	public class AnnotationEntry : object
	{
		public long TimeStamp { get; set; }
		public string Name { get; set; }
		public string Text { get; set; }

		public AnnotationEntry(): base()		
		{
			// Starts at -1 rather than 0.
			this.TimeStamp = -1;
			this.Name = "";
			this.Text = "";
		}
	}
}
