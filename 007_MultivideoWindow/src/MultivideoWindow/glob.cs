/*
 * Declares the enums for program mode, role and operation state, along with the video input and
 * display modes.
 */
using MultivideoWindow;
using VideoInputDLL;

namespace MultivideoWindow
{
    public enum ProgramMode
    {
        VideoSetup = 0,
        Normal,
        AudioDictation
    }

    public enum ProgramRole
    {
        Normal = 0,
        AudioDictation = 1,
		VideoRecorder = 2
    }

	public enum OperationMode
	{
		/// <summary>
		/// Unknown is set to -1, while the later members count up from Preview = 0, so Stopped is
		/// 6.
		/// </summary>
		Unknown = -1,
		Preview = 0,
		Capture,
		Playback,
		AudioPreview,
		AudioCapture,
		AudioPlayback,
		Stopped
	};
}

namespace VideoInputDLL
{
public enum videoInputModes
{
	Off = 0,
	Preview,
	CaptureRaw,
	Capture,
	Playback,
	BmpWriter
}

public enum displayModes
{
	Zealous,
	Normal
}
}
