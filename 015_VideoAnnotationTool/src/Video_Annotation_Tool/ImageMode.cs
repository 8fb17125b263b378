namespace Video_Annotation_Tool
{
	public enum ImageMode
	{
		Still = 0,
		Video = 1,
	}


	/// <summary>
	/// Unknown is zero, so it is the default value.
	/// </summary>
	public enum VideoFormat
	{
		Unknown = 0,
		Wmv = 1,
		Avi = 2,
	}

	public enum ViewMode
	{
		Annotation = 0,
		Playback = 1,
	}

}
