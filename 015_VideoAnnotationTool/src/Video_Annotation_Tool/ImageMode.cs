/*
 * Declares the VideoFormat enum, with Unknown as its zero value.
 */
namespace Video_Annotation_Tool
{
	public enum VideoFormat
	{
		Unknown = 0,
		Wmv = 1,
		Avi = 2,
	}

}
