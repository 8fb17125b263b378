/*
 * Hosts one or more capture devices in a Windows Forms control by calling a native library through
 * P/Invoke. It holds two native handles: _cameraObject drives device listing, preview, capture and
 * file playback, and _outputObject is a second writer used only for annotated capture. Initialize
 * must create the handles before a Start method runs. A successful start sizes the frame bitmaps,
 * lays them out and enables frameTimer. Each tick then copies a new frame into _Image, draws the
 * caption, time and annotation, repaints, and in Capture mode hands the composite to the writer.
 * Stop releases both handles and creates them again.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VideoInputDLL
{
	/// <summary>
	/// Summary description for videoInput.
	/// </summary>
	public class VideoInput : UserControl
	{
		#region Class Vars & manifest constants

		/// <summary>
		/// -1 means no rate has been chosen; the Start methods then request 20 from the device and
		/// use a 20 ms tick.
		/// </summary>
		private int _idealFrameRate;
		/// <summary>
		/// -1 means no camera. Where a device index is needed and this is negative, the code uses
		/// GetCameraCount plus the audio index instead.
		/// </summary>
		private int _currentCamera;
		private int _currentAudio;
		/// <summary>
		/// Native handle returned by VI_Create and passed as obj to every import except the
		/// annotated-capture writer calls; zero until Initialize runs.
		/// </summary>
		private IntPtr _cameraObject;
		/// <summary>
		/// Second native handle. Only StartCaptureAnnotationsToFile and frameTimer_Tick use it,
		/// always with device index 0.
		/// </summary>
		private IntPtr _outputObject;
		/// <summary>
		/// Normal mode: the area inside _bmpNormal between the two bands where the frame is drawn.
		/// Other modes and Playback: the letterboxed area in the control.
		/// </summary>
		private Rectangle _rcImage;
		/// <summary>
		/// Receives each new frame in 24-bit format at the device's size. A non-null value is what
		/// ActiveVideo and OnPaint test for a running stream.
		/// </summary>
		private Bitmap _Image;
		private Graphics _gcImage;
		/// <summary>
		/// Letterboxed destination in the control for _bmpNormal; set by DoLayout only in Normal
		/// mode.
		/// </summary>
		private Rectangle _rcNormal;
		/// <summary>
		/// 32-bit composite of the frame plus caption bands. In Normal mode it is 60 pixels taller
		/// than the video, e.g. 640x480 gives 640x540.
		/// </summary>
		private Bitmap _bmpNormal;
		private Graphics _gcNormal;
		/// <summary>
		/// Last pixel pointer returned by VI_GetPixelsBGR; its bytes are copied into _Image.
		/// </summary>
		private IntPtr _videoData;
		private string _noVideoMsg;
		private bool _flipImage;
		private IntPtr _audioData;

		private videoInputModes _operatingMode;
		private StopWatch elapsedTime;
		private displayModes _displayMode;
		private bool _showDateTime;
		private bool _showVideoCaption;
		private string _caption;
		private bool _showAnnotation;
		private string _annotation;
		private Color _captionColor;
		private Color _annotationColor;
		private Color _dateTimeColor;

		/// <summary>
		/// Band heights in pixels. The top band holds the caption and time stamp, and the bottom
		/// band holds the annotation.
		/// </summary>
		private int topBandHeight = 30;
		private int botBandHeight = 30;
		/// <summary>
		/// Set by GetAudioAmplitude to the largest absolute 16-bit sample per channel in the last
		/// buffer, from 0 to 32768.
		/// </summary>
		public int VolumePeakL, VolumePeakR;
		/// <summary>
		/// Signed mean of the channel's samples in the last buffer, not a mean of magnitudes.
		/// </summary>
		public int VolumeAvgL, VolumeAvgR;
		/// <summary>
		/// Managed copy of the native audio buffer. It is reused across calls and allocated again
		/// only when the byte count changes.
		/// </summary>
		private byte[] AudioBuff;

		private IContainer components;
		/// <summary>
		/// A Windows Forms timer, so Tick runs on the UI thread together with painting and layout.
		/// </summary>
		private System.Windows.Forms.Timer frameTimer;

		#region DLL import

		/// <summary>
		/// Copies size bytes between two raw addresses. It moves pixels between native buffers and
		/// locked bitmap memory.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void iMemCopy(IntPtr src, IntPtr dst, [MarshalAs(UnmanagedType.I4)] int size);

		/// <summary>
		/// Returns the handle that every other import takes as obj; pair each handle with
		/// VI_Release.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_Create();

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void VI_Release(IntPtr obj);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetCameraCount(IntPtr obj);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetAudioCount(IntPtr obj);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetCameraName(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetAudioName(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartPreviewA(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID, [MarshalAs(UnmanagedType.I4)] int audioID);

		/// <summary>
		/// Takes a requested size. The shown callers read the size actually in use back through
		/// VI_GetWidth and VI_GetHeight.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartPreviewB(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.I4)] int audioID,
			[MarshalAs(UnmanagedType.I4)] int width,
			[MarshalAs(UnmanagedType.I4)] int height);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartCaptureToFileA(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.I4)] int audioID,
			[MarshalAs(UnmanagedType.LPStr)] string avFileName);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartCaptureToFileB(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.I4)] int audioID,
			[MarshalAs(UnmanagedType.LPStr)] string avFileName,
			[MarshalAs(UnmanagedType.I4)] int width,
			[MarshalAs(UnmanagedType.I4)] int height);

		/// <summary>
		/// Called with _cameraObject by StartBmpToFile and with _outputObject and index 0 by
		/// StartCaptureAnnotationsToFile; the fps and quality go straight to the native side.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartBmpToFile(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.I4)] int audioID,
			[MarshalAs(UnmanagedType.LPStr)] string avFileName,
			[MarshalAs(UnmanagedType.I4)] int width,
			[MarshalAs(UnmanagedType.I4)] int height,
			[MarshalAs(UnmanagedType.I4)] int fps,
			[MarshalAs(UnmanagedType.I4)] int videoQuality);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartAudioToFile(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.I4)] int audioID,
			[MarshalAs(UnmanagedType.LPStr)] string avFileName);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartAudioPreview(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.I4)] int audioID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartAudioFromFile(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID, [MarshalAs(UnmanagedType.LPStr)] string avFileName);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetBmpToFile_Width(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetBmpToFile_Height(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetBmpToFile_BufferSize(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		/// <summary>
		/// Pointer to the writer's frame buffer. The shown code writes stride times height bytes of
		/// a 32-bit bitmap into it.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetBmpToFile_Buffer(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		/// <summary>
		/// Sets the writer's data-ready flag after a frame has been copied into the buffer.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void VI_SetBmpToFile_DataReady(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		/// <summary>
		/// frameTimer_Tick writes a new frame only while this returns false.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_GetBmpToFile_DataReady(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StartPlayFromFile(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.LPStr)] string avFileName);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void VI_Stop(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void VI_ShowSettingsWindow(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetWidth(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetHeight(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.I4)]
		private static extern int VI_GetSize(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		/// <summary>
		/// Checked before VI_GetPixelsBGR so that only new frames are copied.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_IsNewFrame(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern void VI_SetIdealFramerate(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID, [MarshalAs(UnmanagedType.I4)] int newRate);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetPixelsBGR(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.Bool)] bool flip);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetPixelsRGB(IntPtr obj,
			[MarshalAs(UnmanagedType.I4)] int cameraID,
			[MarshalAs(UnmanagedType.Bool)] bool flip);

		/// <summary>
		/// Parsed by GetAudioAmplitude as interleaved 16-bit little-endian stereo, 4 bytes per
		/// frame.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern IntPtr VI_GetAudio(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern int VI_GetAudioSize(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_IsNewAudioFrame(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_RunMedia(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_PauseMedia(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_StopMedia(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		/// <summary>
		/// Position is given in seconds.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		private static extern bool VI_MediaSeek(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID, [MarshalAs(UnmanagedType.R8)] double position);

		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.R8)]
		private static extern double VI_MediaDuration(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		/// <summary>
		/// Returns seconds; MediaPosition scales the value to milliseconds.
		/// </summary>
		[DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
		[return: MarshalAs(UnmanagedType.R8)]
		private static extern double VI_MediaPosition(IntPtr obj, [MarshalAs(UnmanagedType.I4)] int cameraID);

		#endregion

		#endregion

		#region Constructors

		public VideoInput()
		{
			InitializeComponent();
			elapsedTime = new StopWatch();
			// The designer enables the timer, so it is turned off here; ticks start only after a
			// Start method succeeds.
			frameTimer.Enabled = false;
			DisplayMode = displayModes.Normal;
			// Passed as the flip argument of VI_GetPixelsBGR on every frame.
			_flipImage = true;
			_noVideoMsg = MultiLang.ml.ml_string(68, "NO VIDEO");
			_showDateTime = false;
			_showAnnotation = false;
			_showVideoCaption = false;
			_dateTimeColor = _annotationColor = _captionColor = Color.LightGreen;
			_annotation = "";
			// The -1 values mean "not chosen"; the Start, Stop and transport methods all branch on
			// them.
			_idealFrameRate = -1;
			_currentCamera = -1;
			_currentAudio = -1;
			// Placeholder rectangles until DoLayout runs.
			_rcImage = new Rectangle(0, 0, 10, 10);
			_Image = null;
			_gcImage = null;
			_rcNormal = new Rectangle(0, 0, 10, 10);
			_bmpNormal = null;
			_gcNormal = null;
			_videoData = IntPtr.Zero;
			_audioData = IntPtr.Zero;
			_cameraObject = IntPtr.Zero;
			_operatingMode = videoInputModes.Off;
			// Removed again in VideoInput_Disposed.
			MLRuntime.MLRuntime.LanguageChanged += ml_UpdateControls;
			Disposed += VideoInput_Disposed;
		}

		#endregion

		#region Public Methods & Properties

		public void Initialize()
		{
			// Skipped in the designer, so the native library is never loaded at design time.
			if (DesignMode) return;
			BringToFront();

			// Each handle is created only when it is zero, so repeated calls keep the existing
			// handles. Stop relies on this to create a fresh pair.
			if (_cameraObject == IntPtr.Zero)
			{
				_cameraObject = Create();
			}
			if (_outputObject == IntPtr.Zero)
			{
				_outputObject = Create();
			}
		}

		/// <summary>
		/// Zeroes each handle after release, so a second call releases nothing and a later
		/// Initialize creates new ones.
		/// </summary>
		public void Shutdown()
		{
			if (_cameraObject != IntPtr.Zero)
			{
				Release(_cameraObject);
				_cameraObject = IntPtr.Zero;
			}
			if (_outputObject != IntPtr.Zero)
			{
				Release(_outputObject);
				_outputObject = IntPtr.Zero;
			}
		}

		public double ElapsedTime
		{
			// StopWatch.Peek divided by 10000. The value is reset whenever a Start method
			// succeeds.
			get { return (elapsedTime.Peek()) / ((double)10000); }
		}

		public displayModes DisplayMode
		{
			get { return _displayMode; }
			set { _displayMode = value; }
		}

		public bool ShowDateTime
		{
			get { return _showDateTime; }
			set { _showDateTime = value; }
		}

		public bool ShowVideoCaption
		{
			get { return _showVideoCaption; }
			set { _showVideoCaption = value; }
		}


		public string Caption
		{
			get { return _caption; }
			set { _caption = value; }
		}

		public bool ShowAnnotation
		{
			get { return _showAnnotation; }
			set { _showAnnotation = value; }
		}

		public string Annotation
		{
			get { return _annotation; }
			set { _annotation = value; }
		}

		public Color CaptionColor
		{
			get { return _captionColor; }
			set { _captionColor = value; }
		}

		public Color AnnotationColor
		{
			get { return _annotationColor; }
			set { _annotationColor = value; }
		}

		public Color DateTimeColor
		{
			get { return _dateTimeColor; }
			set { _dateTimeColor = value; }
		}

		public bool ActiveVideo
		{
			// True from a successful video start until Stop disposes the frame bitmap.
			get { return _Image != null; }
		}

		/// <summary>
		/// Saves through the system JPEG encoder with a quality parameter. If no JPEG encoder is
		/// found, it returns without writing a file.
		/// </summary>
		public void saveJpeg(string path, Bitmap img, long quality)
		{
			// Encoder parameter for image quality 
			EncoderParameter qualityParam = new EncoderParameter(Encoder.Quality, quality);
			// JPEG image codec 
			ImageCodecInfo jpegCodec = getEncoderInfo("image/jpeg");
			if (jpegCodec == null) return;
			EncoderParameters encoderParams = new EncoderParameters(1);
			encoderParams.Param[0] = qualityParam;
			img.Save(path, jpegCodec, encoderParams);
		}

		/// <summary>
		/// Linear search of the installed encoders by MIME type; returns null when none matches.
		/// </summary>
		private ImageCodecInfo getEncoderInfo(string mimeType)
		{
			int j;
			ImageCodecInfo[] encoders;
			encoders = ImageCodecInfo.GetImageEncoders();
			for (j = 0; j < encoders.Length; ++j)
			{
				if (encoders[j].MimeType == mimeType)
					return encoders[j];
			}
			return null;
		}

		public void SnapShotJPEG(string fileName, long quality)
		{
			// Saves whatever frame was last copied into _Image.
			saveJpeg(fileName, _Image, quality);
		}

		public string NoVideoMessage
		{
			get { return _noVideoMsg; }
			set { _noVideoMsg = value; }
		}

		public void ShowSettingsWindow()
		{
			// The static helper shows a message box instead when the handle is zero.
			ShowSettingsWindow(_cameraObject, _currentCamera);
		}

		/// <summary>
		/// Both counts are 0 until Initialize has created the handle.
		/// </summary>
		public int AudioDeviceCount
		{
			get
			{
				if (_cameraObject != IntPtr.Zero) return GetAudioCount(_cameraObject);
				else return 0;
			}
		}
		public int VideoDeviceCount
		{
			get
			{
				if (_cameraObject != IntPtr.Zero) return GetCameraCount(_cameraObject);
				else return 0;
			}
		}

		public string GetCameraName(int ID)
		{
			// Converts the native ANSI string pointer to a managed string.
			return GetCameraName(_cameraObject, ID);
		}

		public string GetAudioName(int ID)
		{
			return GetAudioName(_cameraObject, ID);
		}

		/// <summary>
		/// Only stores the index; the next Start, Stop or transport call uses it.
		/// </summary>
		public int CameraID
		{
			get { return _currentCamera; }
			set { _currentCamera = value; }
		}

		public bool Flip
		{
			get { return _flipImage; }
			set { _flipImage = value; }
		}

		public int AudioID
		{
			get { return _currentAudio; }
			set { _currentAudio = value; }
		}

		public videoInputModes CurrentMode
		{
			get { return _operatingMode; }
		}

		/// <summary>
		/// Stored for the Start methods' tick interval and sent to the device at once.
		/// SetIdealFramerate ignores it while the handle is zero.
		/// </summary>
		public int IdealFrameRate
		{
			get { return _idealFrameRate; }
			set
			{
				_idealFrameRate = value;
				SetIdealFramerate(_cameraObject, _currentCamera, value);
			}
		}

		/// <summary>
		/// Both callers pass _Image as output, and the copy goes into _Image. The method returns
		/// true whenever the device reports a new frame, even if the pixel pointer was not used.
		/// </summary>
		private bool GetVideoFrame(ref Bitmap output)
		{
			if (_currentCamera < 0 || output == null) return false;
			if (IsNewFrame(_cameraObject, _currentCamera))
			{
				_videoData = GetPixelsBGR(_cameraObject, _currentCamera, _flipImage);
				int temp1;
				temp1 = _videoData.ToInt32();
				// The pointer is used only when it is non-zero and not equal to this fixed value.
				if (_videoData != IntPtr.Zero && temp1 != -842150451)
				{
					loadBmpFromIntPtr(_videoData, ref _Image);
				}
				return true;
			}
			return false;
		}

		/// <summary>
		/// Returns -1 without an audio device. Otherwise it returns the mean of the two channel
		/// averages, and if no new buffer has arrived it uses the values from the last one.
		/// </summary>
		public int GetAudioAmplitude()
		{
			int numBytes;

			if (_currentAudio < 0) return -1;
			if (VI_IsNewAudioFrame(_cameraObject, _currentAudio))
			{
				numBytes = VI_GetAudioSize(_cameraObject, _currentAudio);
				_audioData = VI_GetAudio(_cameraObject, _currentAudio);
				if (_audioData != IntPtr.Zero && _audioData.ToInt32() != -842150451)
				{
					// Allocated only on the first call or when the native buffer size changes.
					if (AudioBuff == null || AudioBuff.Length != numBytes)
					{
						AudioBuff = new byte[numBytes];
					}
					Marshal.Copy(_audioData, AudioBuff, 0, numBytes);
					int peakL = 0;
					int peakR = 0;
					double sumL = 0;
					double sumR = 0;
					for (int i = 0; i < numBytes; i += 4)
					{
						// Each sample is low byte plus high byte times 256, cast to short. For
						// example, 0x10,0xFF gives 16 + 65280 = 65296, which becomes -240.
						short v1 = (short)(AudioBuff[i] + (AudioBuff[i + 1] * 256));
						short v2 = (short)(AudioBuff[i + 2] + (AudioBuff[i + 3] * 256));
						sumL += v1;
						sumR += v2;
						if (Math.Abs((int)v1) > peakL) peakL = Math.Abs((int)v1);
						if (Math.Abs((int)v2) > peakR) peakR = Math.Abs((int)v2);
					}
					// Converts bytes to stereo frames, e.g. 4096 bytes gives 1024 frames per
					// channel, before the sums are divided.
					numBytes = numBytes / 4;
					VolumePeakL = peakL;
					VolumePeakR = peakR;
					VolumeAvgL = (int)(sumL / numBytes);
					VolumeAvgR = (int)(sumR / numBytes);
				}
			}
			return ((VolumeAvgL + VolumeAvgR) / 2);
		}

		public int VideoWidth
		{
			get
			{
				// Returns -1 with no handle. GetWidth returns 0 for a negative camera index.
				if (_cameraObject != IntPtr.Zero) return GetWidth(_cameraObject, _currentCamera);
				else return -1;
			}
		}
		public int VideoHeight
		{
			get
			{
				if (_cameraObject != IntPtr.Zero) return GetHeight(_cameraObject, _currentCamera);
				else return -1;
			}
		}

		/// <summary>
		/// Frees the old frame, sets the rate and starts the preview. It then sizes the bitmaps,
		/// lays out and starts ticking. It returns false if the native start fails.
		/// </summary>
		public bool StartPreview(int width, int height)
		{
			bool result = true;
			_operatingMode = videoInputModes.Preview;
			// The old frame and its Graphics are disposed before a restart, because they may not
			// match the new size.
			if (_Image != null) _Image.Dispose();
			_Image = null;
			if (_gcImage != null) _gcImage.Dispose();
			_gcImage = null;
			// A rate of -1 means unset, so 20 is requested from the device.
			if (_idealFrameRate < 0) SetIdealFramerate(_cameraObject, _currentCamera, 20);
			else SetIdealFramerate(_cameraObject, _currentCamera, _idealFrameRate);
			if (StartPreviewB(_cameraObject, _currentCamera, _currentAudio, width, height))
			{
				// Sized from what the device reports after the start, not from the width and
				// height arguments.
				_Image = new Bitmap(this.VideoWidth, this.VideoHeight, PixelFormat.Format24bppRgb);
				_gcImage = Graphics.FromImage(_Image);
				if (DisplayMode == displayModes.Normal)
				{
					// Composite height adds both bands, e.g. 480 + 30 + 30 = 540.
					_bmpNormal = new Bitmap(this.VideoWidth, this.VideoHeight + topBandHeight + botBandHeight, PixelFormat.Format32bppRgb);
					_gcNormal = Graphics.FromImage(_bmpNormal);
				}
				// Must follow the bitmap allocation, because DoLayout reads their sizes.
				DoLayout();

				// A rate of zero or less gives a 20 ms tick. Otherwise the tick follows the rate: 25 fps
				// gives 40 ms.
				if (_idealFrameRate <= 0)
					frameTimer.Interval = 20;
				else
					frameTimer.Interval = 1000 / _idealFrameRate;

				frameTimer.Enabled = true;
				elapsedTime.Reset();
			}
			else result = false;
			return result;
		}

		/// <summary>
		/// Same sequence as StartPreview, except that the native side also records to avFileName.
		/// The mode is set before the start and there is no return value. OnPaint draws nothing in
		/// CaptureRaw mode.
		/// </summary>
		public void StartCaptureToFileRaw(int width, int height, string avFileName)
		{
			_operatingMode = videoInputModes.CaptureRaw;

			if (_Image != null) _Image.Dispose();
			_Image = null;
			if (_gcImage != null) _gcImage.Dispose();
			_gcImage = null;
			if (_idealFrameRate < 0) SetIdealFramerate(_cameraObject, _currentCamera, 20);
			else SetIdealFramerate(_cameraObject, _currentCamera, _idealFrameRate);
			if (StartCaptureToFileB(_cameraObject, _currentCamera, _currentAudio, avFileName, width, height))
			{
				_Image = new Bitmap(this.VideoWidth, this.VideoHeight, PixelFormat.Format24bppRgb);
				_gcImage = Graphics.FromImage(_Image);
				if (DisplayMode == displayModes.Normal)
				{
					_bmpNormal = new Bitmap(this.VideoWidth, this.VideoHeight + topBandHeight + botBandHeight, PixelFormat.Format32bppRgb);
					_gcNormal = Graphics.FromImage(_bmpNormal);
				}
				DoLayout();

				if (_idealFrameRate <= 0)
					frameTimer.Interval = 20;
				else
					frameTimer.Interval = 1000 / _idealFrameRate;
				frameTimer.Enabled = true;
				elapsedTime.Reset();
			}
		}

		/// <summary>
		/// Stops and re-creates both handles, then previews the camera without audio (-1). The
		/// composite is sent to a second writer on _outputObject, which records audio from
		/// _currentAudio.
		/// </summary>
		public bool StartCaptureAnnotationsToFile(int width, int height, string avFileName, int videoQuality)
		{
			bool result = true;
			this.Stop();
			if (_idealFrameRate <= 0) SetIdealFramerate(_cameraObject, _currentCamera, 20);
			else SetIdealFramerate(_cameraObject, _currentCamera, _idealFrameRate);
			if (StartPreviewB(_cameraObject, _currentCamera, -1, width, height))
			{
				_Image = new Bitmap(this.VideoWidth, this.VideoHeight, PixelFormat.Format24bppRgb);
				_gcImage = Graphics.FromImage(_Image);
				int tmpHeight = this.VideoHeight;
				// The composite gets bands only in Normal mode. For 640x480 the writer receives
				// 640x540 in Normal mode and 640x480 in the other mode.
				if (DisplayMode == displayModes.Normal) tmpHeight = this.VideoHeight + topBandHeight + botBandHeight;
				_bmpNormal = new Bitmap(this.VideoWidth, tmpHeight, PixelFormat.Format32bppRgb);
				_gcNormal = Graphics.FromImage(_bmpNormal);
				int fps = 20;
				if (_idealFrameRate > 0) fps = _idealFrameRate;
				// The writer is opened at the composite's size, so each buffer copy in
				// frameTimer_Tick matches what it expects.
				if (VI_StartBmpToFile(_outputObject, 0, _currentAudio, avFileName, _bmpNormal.Width, _bmpNormal.Height, fps, videoQuality))
				{
					DoLayout();
					if (_idealFrameRate <= 0)
						frameTimer.Interval = 20;
					else
						frameTimer.Interval = 1000 / _idealFrameRate;
					frameTimer.Enabled = true;
					elapsedTime.Reset();
					// Capture mode is set only after both native starts succeed; only in this mode
					// does frameTimer_Tick send frames to the writer.
					_operatingMode = videoInputModes.Capture;
				}
				else result = false;
			}
			else result = false;
			return result;
		}

		/// <summary>
		/// Frees the frame bitmap and does not enable the timer. The caller then supplies each
		/// frame through BmpToFile_CreateBitmap and SendBmpToFile.
		/// </summary>
		public bool StartBmpToFile(int width, int height, string avFileName, int fps, int videoQuality)
		{
			if (_Image != null) _Image.Dispose();
			_Image = null;
			if (_gcImage != null) _gcImage.Dispose();
			_gcImage = null;
			if (VI_StartBmpToFile(_cameraObject, _currentCamera, _currentAudio, avFileName, width, height, fps, videoQuality))
			{
				_operatingMode = videoInputModes.BmpWriter;
				elapsedTime.Reset();
				return true;
			}
			else return false;
		}

		public Bitmap VideoFrame
		{
			get
			{
				// While hidden, frameTimer_Tick returns early, so the getter pulls the frame
				// itself. While visible, it returns the frame the timer last copied.
				if (!this.Visible)
				{
					GetVideoFrame(ref _Image);
				}
				return _Image;
			}
		}

		public bool BmpToFile_Ready
		{
			get
			{
				if (_operatingMode != videoInputModes.BmpWriter) return false;
				// Returns the native data-ready flag for _cameraObject. It is false in any mode
				// other than BmpWriter.
				return VI_GetBmpToFile_DataReady(_cameraObject, _currentCamera);
			}
		}

		public Bitmap BmpToFile_CreateBitmap()
		{
			if (_operatingMode != videoInputModes.BmpWriter) return null;
			int width, height;
			width = VI_GetBmpToFile_Width(_cameraObject, _currentCamera);
			height = VI_GetBmpToFile_Height(_cameraObject, _currentCamera);
			// Uses the writer's dimensions and the same 32-bit format that SendBmpToFile copies.
			Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppRgb);
			return bmp;
		}

		public void SendBmpToFile(ref Bitmap bmp)
		{
			if (_operatingMode != videoInputModes.BmpWriter) return;
			// Copies the bitmap's locked bytes into the writer buffer before raising the ready
			// flag, so the flag is set only once the buffer holds the full frame.
			sendBmpDataToBuffer(ref bmp,
				VI_GetBmpToFile_Buffer(_cameraObject, _currentCamera));
			VI_SetBmpToFile_DataReady(_cameraObject, _currentCamera);
		}

		/// <summary>
		/// Playback allocates only _Image and ticks every 25 ms. Frames are drawn letterboxed
		/// without overlays, because DoLayout and OnPaint treat Playback separately.
		/// </summary>
		public bool StartPlayFromFile(string avFileName)
		{
			bool result = true;
			if (_Image != null) _Image.Dispose();
			_Image = null;
			if (StartPlayFromFile(_cameraObject, _currentCamera, avFileName))
			{
				_Image = new Bitmap(this.VideoWidth, this.VideoHeight, PixelFormat.Format24bppRgb);
				frameTimer.Interval = 25;
				frameTimer.Enabled = true;
				elapsedTime.Reset();
				_operatingMode = videoInputModes.Playback;
				DoLayout();
			}
			else result = false;
			return result;
		}

		public bool StartAudioToFile(string avFileName)
		{
			bool result = true;
			if (_cameraObject != IntPtr.Zero && _currentAudio > -1)
			{
				int cam = _currentCamera;
				// With no camera, the device index is the camera count plus the audio index, e.g.
				// 2 cameras and audio 1 gives 3.
				if (_currentCamera < 0) cam = GetCameraCount(_cameraObject) + _currentAudio;
				if (VI_StartAudioToFile(_cameraObject, cam, _currentAudio, avFileName))
				{
					elapsedTime.Reset();
				}
				else result = false;
			}
			else result = false;
			return result;
		}

		public bool StartAudioPreview()
		{
			bool result = true;
			// Unlike the file variants, audio preview needs both a camera and an audio index.
			if (_cameraObject != IntPtr.Zero && _currentCamera > -1 && _currentAudio > -1)
			{
				if (VI_StartAudioPreview(_cameraObject, _currentCamera, _currentAudio))
				{
					elapsedTime.Reset();
				}
				else result = false;
			}
			else result = false;
			return result;
		}

		public bool StartAudioFromFile(string avFileName)
		{
			bool result = true;
			if (_cameraObject != IntPtr.Zero && _currentAudio > -1)
			{
				int cam = _currentCamera;
				if (_currentCamera < 0) cam = GetCameraCount(_cameraObject) + _currentAudio;
				if (VI_StartAudioFromFile(_cameraObject, cam, avFileName))
				{
					elapsedTime.Reset();
				}
				else result = false;
			}
			else result = false;
			return result;
		}

		public void Stop()
		{
			int cam = _currentCamera;
			// Same index mapping as the audio methods. It returns early only when the result is
			// still negative.
			if (_currentCamera < 0) cam = GetCameraCount(_cameraObject) + _currentAudio;
			if (cam < 0) return;
			// The static overload applies the same index mapping again before calling VI_Stop.
			Stop(_cameraObject, cam, _currentAudio);
			if (_Image != null)
			{
				_Image.Dispose();
				_Image = null;
				if (_gcImage != null) _gcImage.Dispose();
				_gcImage = null;
			}
			if (_bmpNormal != null)
			{
				_bmpNormal.Dispose();
				_bmpNormal = null;
				if (_gcNormal != null) _gcNormal.Dispose();
				_gcNormal = null;
			}
			// Both handles are released and then re-created by Initialize, so the control can be
			// started again without another Initialize call.
			if (_cameraObject != IntPtr.Zero) Release(_cameraObject);
			if (_outputObject != IntPtr.Zero) Release(_outputObject);
			_cameraObject = IntPtr.Zero;
			_outputObject = IntPtr.Zero;
			Initialize();
			GC.Collect();
			// The next tick sees Off and disables the timer. With _Image null, the repaint shows
			// the no-video message.
			_operatingMode = videoInputModes.Off;
		}

		public void Pause()
		{
			int cam = _currentCamera;
			// Same device index as Stop and the audio methods, so Pause and Run can also act on a
			// device used without a camera.
			if (_currentCamera < 0) cam = GetCameraCount(_cameraObject) + _currentAudio;
			if (cam < 0) return;
			VI_PauseMedia(_cameraObject, cam);
		}

		public void Run()
		{
			int cam = _currentCamera;
			if (_currentCamera < 0) cam = GetCameraCount(_cameraObject) + _currentAudio;
			if (cam < 0) return;
			VI_RunMedia(_cameraObject, cam);
		}

		// Transport of a file played with StartPlayFromFile, on the same device index as Pause
		// and Run. Position in milliseconds (a trackbar value), duration and seek in seconds.
		public void RunMedia() { Run(); }

		public void PauseMedia() { Pause(); }

		public void StopMedia()
		{
			int cam = _currentCamera;
			if (_currentCamera < 0) cam = GetCameraCount(_cameraObject) + _currentAudio;
			if (cam < 0) return;
			VI_StopMedia(_cameraObject, cam);
		}

		public void SeekMedia(double seconds)
		{
			// Ignored when no camera is selected.
			if (_currentCamera >= 0) VI_MediaSeek(_cameraObject, _currentCamera, seconds);
		}

		public double MediaPosition()
		{
			// Native seconds times 1000, e.g. 12.5 s gives 12500. Returns 0 without a camera.
			return _currentCamera < 0 ? 0 : VI_MediaPosition(_cameraObject, _currentCamera) * 1000.0;
		}

		public double MediaDuration()
		{
			// Stays in seconds, unlike MediaPosition.
			return _currentCamera < 0 ? 0 : VI_MediaDuration(_cameraObject, _currentCamera);
		}




		/// <summary>
		/// Copies stride times height bytes into the locked bitmap. The native buffer must hold at
		/// least that many bytes in the same row layout, e.g. 640 pixels x 3 = 1920-byte stride x
		/// 480 rows = 921600 bytes.
		/// </summary>
		private static void loadBmpFromIntPtr(System.IntPtr imageData, ref Bitmap bmp)
		{
			if (imageData == IntPtr.Zero) return;
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			BitmapData bitmapData = bmp.LockBits(rect, ImageLockMode.ReadWrite, bmp.PixelFormat);
			IntPtr scan = bitmapData.Scan0;
			int size = bitmapData.Stride * bitmapData.Height;
			iMemCopy(imageData, scan, size);
			bmp.UnlockBits(bitmapData);
		}

		private static void sendBmpDataToBuffer(ref Bitmap bmp, System.IntPtr buffer)
		{
			Rectangle rect = new Rectangle(0, 0, bmp.Width, bmp.Height);
			// Reverse direction: the bitmap is locked read-only and its bytes are copied out to
			// the native buffer.
			BitmapData bitmapData = bmp.LockBits(rect, ImageLockMode.ReadOnly, bmp.PixelFormat);
			IntPtr scan = bitmapData.Scan0;
			int size = bitmapData.Stride * bitmapData.Height;
			iMemCopy(scan, buffer, size);
			bmp.UnlockBits(bitmapData);
		}

		#region Utility Functions

		private static void MemCopy(IntPtr src, IntPtr dst, int size)
		{
			iMemCopy(src, dst, size);
		}

		#endregion
		#region VideoInput functions

		private static IntPtr Create()
		{
			return VI_Create();
		}

		private static void Release(IntPtr obj)
		{
			VI_Release(obj);
		}

		private static int GetAudioCount(IntPtr obj)
		{
			return VI_GetAudioCount(obj);
		}

		private static string GetAudioName(IntPtr obj, int cameraID)
		{
			return Marshal.PtrToStringAnsi(VI_GetAudioName(obj, cameraID));
		}

		private static int GetCameraCount(IntPtr obj)
		{
			return VI_GetCameraCount(obj);
		}

		private static string GetCameraName(IntPtr obj, int cameraID)
		{
			return Marshal.PtrToStringAnsi(VI_GetCameraName(obj, cameraID));
		}

		private static bool StartPreviewA(IntPtr obj, int cameraID, int audioID)
		{
			return VI_StartPreviewA(obj, cameraID, audioID);
		}

		private static bool StartPreviewB(IntPtr obj, int cameraID, int audioID, int width, int height)
		{
			return VI_StartPreviewB(obj, cameraID, audioID, width, height);
		}

		private static bool StartCaptureToFileA(IntPtr obj, int cameraID, int audioID, string avFileName)
		{
			return VI_StartCaptureToFileA(obj, cameraID, audioID, avFileName);
		}

		private static bool StartCaptureToFileB(IntPtr obj, int cameraID, int audioID, string avFileName, int width, int height)
		{
			return VI_StartCaptureToFileB(obj, cameraID, audioID, avFileName, width, height);
		}

		private static bool StartPlayFromFile(IntPtr obj, int cameraID, string avFileName)
		{
			return VI_StartPlayFromFile(obj, cameraID, avFileName);
		}

		private static void Stop(IntPtr obj, int cameraID, int audioID)
		{
			int cam = cameraID;
			// A negative camera ID becomes the camera count plus the audio ID, as in the public
			// transport methods.
			if (cam < 0) cam = GetCameraCount(obj) + audioID;
			VI_Stop(obj, cam);
		}

		private static void ShowSettingsWindow(IntPtr obj, int cameraID)
		{
			if (obj == IntPtr.Zero)
			{
				MessageBox.Show(MultiLang.ml.ml_string(126, "Sorry, no camera has been selected."), MultiLang.ml.ml_string(125, "CAMERA SETTINGS"));
				return;
			}
			VI_ShowSettingsWindow(obj, cameraID);
		}

		private static int GetWidth(IntPtr obj, int cameraID)
		{
			// A negative index gives 0 instead of a native call.
			if (cameraID < 0) return 0;
			return VI_GetWidth(obj, cameraID);

		}

		private static int GetHeight(IntPtr obj, int cameraID)
		{
			if (cameraID < 0) return 0;
			return VI_GetHeight(obj, cameraID);
		}

		private static int GetSize(IntPtr obj, int cameraID)
		{
			if (cameraID < 0) return 0;
			return VI_GetSize(obj, cameraID);
		}

		private static bool IsNewFrame(IntPtr obj, int cameraID)
		{
			return VI_IsNewFrame(obj, cameraID);
		}

		private static void SetIdealFramerate(IntPtr obj, int cameraID, int newRate)
		{
			// A zero handle is skipped, so IdealFrameRate set before Initialize is only stored.
			if (obj != IntPtr.Zero) VI_SetIdealFramerate(obj, cameraID, newRate);
		}

		private static IntPtr GetPixelsBGR(IntPtr obj, int cameraID, bool flip)
		{
			return VI_GetPixelsBGR(obj, cameraID, flip);
		}

		private static IntPtr GetPixelsRGB(IntPtr obj, int cameraID, bool flip)
		{
			return VI_GetPixelsRGB(obj, cameraID, flip);
		}
		#endregion
		#endregion

		#region Event Handlers

		private void frameTimer_Tick(object sender, EventArgs e)
		{
			// Hidden controls do no work here; VideoFrame pulls frames instead.
			if (!this.Visible) return;
			// Disables the timer but still finishes this tick.
			if (_operatingMode == videoInputModes.Off) frameTimer.Enabled = false;
			if (_Image != null)
			{
				// Overlays are redrawn only when a new frame arrived and not in Playback.
				if (GetVideoFrame(ref _Image) && _operatingMode != videoInputModes.Playback)
				{
					if (DisplayMode == displayModes.Normal)
					{
						// Clearing first leaves the bands gray, and the frame fills the area
						// between them given by _rcImage.
						_gcNormal.Clear(Color.DarkGray);
						_gcNormal.DrawImage(_Image, this._rcImage);
					}
					DrawCaption();
					DrawTimeStamp();
					DrawAnnotation();
				}
			}
			// Repaints on every tick, even without a new frame.
			this.Invalidate();
			if (_operatingMode == videoInputModes.Capture)
			{
				// A frame is sent only while the writer's ready flag is clear; otherwise this tick
				// sends nothing.
				if (!(VI_GetBmpToFile_DataReady(_outputObject, 0)))
				{
					// Outside Normal mode the overlays were drawn on _Image, so the frame is
					// copied into the same-sized composite first.
					if (DisplayMode != displayModes.Normal)
					{
						_gcNormal.DrawImage(_Image, 0, 0, _Image.Width, _Image.Height);
					}
					// Rotate180FlipX flips the composite vertically, so the writer receives rows
					// in reverse order. The second flip below restores it for painting.
					_bmpNormal.RotateFlip(RotateFlipType.Rotate180FlipX);
					Rectangle rect = new Rectangle(0, 0, _bmpNormal.Width, _bmpNormal.Height);
					BitmapData bitmapData = _bmpNormal.LockBits(rect, ImageLockMode.ReadOnly, _bmpNormal.PixelFormat);
					IntPtr scan = bitmapData.Scan0;
					int size = bitmapData.Stride * bitmapData.Height;
					IntPtr buffer = VI_GetBmpToFile_Buffer(_outputObject, 0);
					iMemCopy(scan, buffer, size);
					// The flag is raised after the full copy and before the bitmap is unlocked.
					VI_SetBmpToFile_DataReady(_outputObject, 0);
					_bmpNormal.UnlockBits(bitmapData);
					_bmpNormal.RotateFlip(RotateFlipType.Rotate180FlipX);
				}
			}
		}

		private void DrawCaption()
		{
			float x, y;
			int fntSize = 18;
			// Videos 320 pixels wide or narrower use a 9-point font instead of 18.
			if (this.VideoWidth <= 320) fntSize = 9;
			if (_showVideoCaption && _operatingMode != videoInputModes.Playback)
			{
				Font f = new Font("Arial", fntSize, FontStyle.Regular);
				SolidBrush b = new SolidBrush(this._captionColor);
				SizeF sz = this._gcImage.MeasureString(Caption, f);
				x = 3;
				// Centered in the top band, e.g. a text height of 28 gives y = 1. Outside Normal
				// mode the same y is used on the frame itself.
				y = (this.topBandHeight - sz.Height) / 2;
				if (DisplayMode == displayModes.Normal)
				{
					_gcNormal.DrawString(Caption, f, b, x, y);
				}
				else
				{
					_gcImage.DrawString(Caption, f, b, x, y);
				}
				f.Dispose();
				b.Dispose();
			}
		}

		private void DrawAnnotation()
		{
			float x, y;
			int fntSize = 18;
			if (this.VideoWidth <= 320) fntSize = 9;
			if (_showAnnotation && _operatingMode != videoInputModes.Playback)
			{
				Font f = new Font("Arial", fntSize, FontStyle.Regular);
				SolidBrush b = new SolidBrush(this._annotationColor);
				SizeF sz = this._gcImage.MeasureString(this._annotation, f);
				x = 3;
				if (DisplayMode == displayModes.Normal)
				{
					// Centered in the bottom band of the composite, e.g. height 28 in a 540-pixel
					// composite gives 1 + 510 = 511.
					y = (botBandHeight - sz.Height) / 2 + (_bmpNormal.Height - botBandHeight);
					_gcNormal.DrawString(_annotation, f, b, x, y);
				}
				else
				{
					// Outside Normal mode it sits 3 pixels above the frame's bottom edge, e.g. 480
					// - 28 - 3 = 449.
					y = _Image.Height - sz.Height - 3;
					_gcImage.DrawString(_annotation, f, b, x, y);
				}
				f.Dispose();
				b.Dispose();
			}
		}

		private void DrawTimeStamp()
		{
			int fntSize = 18;
			if (this.VideoWidth <= 320) fntSize = 9;
			if (_showDateTime && _operatingMode != videoInputModes.Playback)
			{
				Font f = new Font("Arial", fntSize, FontStyle.Regular);
				SolidBrush b = new SolidBrush(this._dateTimeColor);
				SizeF sz = this._gcImage.MeasureString(DateTime.Now.ToLocalTime().ToString(), f);
				// Right-aligned with a 3-pixel margin, e.g. a 200-pixel string on a 640-pixel
				// frame starts at x = 437.
				float x = this._Image.Width - sz.Width - 3;
				float y = (topBandHeight - sz.Height) / 2;
				if (DisplayMode == displayModes.Normal)
				{
					_gcNormal.DrawString(DateTime.Now.ToLocalTime().ToString(), f, b, x, y);
				}
				else
				{
					_gcImage.DrawString(DateTime.Now.ToLocalTime().ToString(), f, b, x, y);
				}
				f.Dispose();
				b.Dispose();
			}
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// Background erase is skipped whenever a frame exists. OnPaint clears the control
			// itself in Capture and Preview.
			if (_Image == null)
				base.OnPaintBackground(e);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			float x, y;

			// With no frame, the no-video message is centered in red on dark gray.
			if (_Image == null)
			{
				e.Graphics.Clear(System.Drawing.Color.DarkGray);
				Font f = new Font("Arial", 18);
				SolidBrush b = new SolidBrush(Color.Red);
				SizeF sz = e.Graphics.MeasureString(_noVideoMsg, f);
				x = (this.ClientRectangle.Width - sz.Width) / 2;
				y = (this.ClientRectangle.Height - sz.Height) / 2;
				e.Graphics.DrawString(_noVideoMsg, f, b, x, y);
				f.Dispose();
				b.Dispose();
			}
			else
			{
				// CaptureRaw and BmpWriter are not listed, so nothing is drawn in those modes.
				if (_operatingMode == videoInputModes.Capture ||
					_operatingMode == videoInputModes.Playback ||
					_operatingMode == videoInputModes.Preview)
				{
					if (_operatingMode == videoInputModes.Playback)
					{
						e.Graphics.DrawImage(_Image, this._rcImage);
					}
					else
					{
						e.Graphics.Clear(System.Drawing.Color.DarkGreen);
						if (DisplayMode == displayModes.Normal)
						{
							e.Graphics.DrawImage(_bmpNormal, this._rcNormal);
						}
						else
						{
							e.Graphics.DrawImage(_Image, this._rcImage);
						}
					}
				}
			}
		}

		private void VideoInput_Resize(object sender, EventArgs e)
		{
			DoLayout();
			this.Invalidate();
		}
		/// <summary>
		/// Fits the image into the control keeping its aspect ratio, centered on the longer axis.
		/// For example, a 640x540 composite in an 800x600 control gives width 711 and x = 44.
		/// </summary>
		private void DoLayout()
		{
			// Before any frame exists, the whole control is the image area.
			if (_Image == null)
			{
				_rcImage.X = 0;
				_rcImage.Y = 0;
				_rcImage.Width = this.Width;
				_rcImage.Height = this.Height;
				return;
			}
			double imageRatio, controlRatio;
			int x, y, width, height;

			// Outside Normal mode, and in Playback, the frame itself is fitted into the control.
			if (DisplayMode != displayModes.Normal || _operatingMode == videoInputModes.Playback)
			{
				imageRatio = (double)_Image.Width / (double)_Image.Height;
				controlRatio = (double)this.Width / (double)this.Height;
				// A ratio of zero is replaced by 1 before the comparison.
				if (imageRatio == 0.0) imageRatio = 1.0;
				if (controlRatio == 0.0) controlRatio = 1.0;
				x = 0;
				y = 0;
				width = this.Width;
				height = this.Height;
				if (imageRatio <= controlRatio)
				{
					width = (int)(height * imageRatio);
					x = (this.Width - width) / 2;
				}
				else
				{
					height = (int)(width / imageRatio);
					y = (this.Height - height) / 2;
				}
				_rcImage.X = x;
				_rcImage.Y = y;
				_rcImage.Width = width;
				_rcImage.Height = height;
			}
			else
			{
				imageRatio = (double)_bmpNormal.Width / (double)_bmpNormal.Height;
				controlRatio = (double)this.Width / (double)this.Height;
				if (imageRatio == 0.0) imageRatio = 1.0;
				if (controlRatio == 0.0) controlRatio = 1.0;
				x = 0;
				y = 0;
				width = this.Width;
				height = this.Height;
				if (imageRatio <= controlRatio)
				{
					width = (int)(height * imageRatio);
					x = (this.Width - width) / 2;
				}
				else
				{
					height = (int)(width / imageRatio);
					y = (this.Height - height) / 2;
				}
				_rcNormal.X = x;
				_rcNormal.Y = y;
				_rcNormal.Width = width;
				_rcNormal.Height = height;

				// In Normal mode _rcImage is in composite coordinates: the full width, starting
				// below the top band and 60 pixels shorter than the composite.
				_rcImage.X = 0;
				_rcImage.Y = this.topBandHeight;
				_rcImage.Width = this._bmpNormal.Width;
				_rcImage.Height = this._bmpNormal.Height - topBandHeight - botBandHeight;
			}
		}

		private void cameraSetupToolStripMenuItem_Click(object sender, EventArgs e)
		{
			this.ShowSettingsWindow();
		}

		#endregion

		/// <summary>
		/// Called on each language change; empty here so that derived controls can override it.
		/// </summary>
		protected virtual void ml_UpdateControls() { }

		public void VideoInput_Disposed(object sender, EventArgs e)
		{

			// Detaches from the static event so it no longer holds a reference to this control.
			MLRuntime.MLRuntime.LanguageChanged -= ml_UpdateControls;
		}

		protected override void Dispose(bool disposing)
		{
			// Disposing the designer container also disposes frameTimer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VideoInput));
			this.frameTimer = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// frameTimer
			// 
			this.frameTimer.Enabled = true;
			this.frameTimer.Interval = 20;
			this.frameTimer.Tick += new System.EventHandler(this.frameTimer_Tick);
			// 
			// VideoInput
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.DoubleBuffered = true;
			this.Name = "VideoInput";
			this.Resize += new System.EventHandler(this.VideoInput_Resize);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
