/*
 * Declares two enums listing the video input modes and display modes; no behaviour.
 */
using ZalriRio;
using System.Windows.Forms;

namespace VideoInputDLL
{
	public enum videoInputModes
	{
		Off = 0,
		Preview = 1,
		CaptureRaw = 2,
		Capture = 3,
		Playback = 4,
		BmpWriter = 5,
	}

	public enum displayModes
	{
		Zealous = 0,
		Normal = 1,
	}


}
