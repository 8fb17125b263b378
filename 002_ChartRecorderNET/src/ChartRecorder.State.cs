/*
 * Holds the recorder's working state as fields that the other parts of the class read and set, and
 * connects it to two named shared-memory blocks: one for the session launcher and one for the
 * video program. InitialSessionSetup has to run first. It binds both blocks and publishes the
 * window handle. It then copies the handed-over session strings and loads the session's question
 * sets and next exam and chart. ViewSession, SetVideoAnnotation, ReduceVideoAnnotationBrightness
 * and GetVideoFileName all dereference the pointers it stores. SharedText and SetSharedText
 * convert between strings and fixed-size null-terminated char buffers, and the capture clock is
 * read and restarted under one lock.
 */
using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using Common;
using Iocomp.Classes;
using Kennedy.ManagedHooks;
using ZalriRio;

namespace ChartRecorderNET
{
    /// <summary>
    /// The recorder's state and its links to the session launcher and the video program.
    /// </summary>
    public partial class ChartRecorder
    {
        public SettingsData GlobalSettings;
        public GlobalOptionsForm GlobalOptions;
        public SingleQuestionEdit SingleQuestionEdit;
        public DownCounterForm DownCounterForm;
        public SequenceEditorPlusIO SeqEditor;
        private KeyboardTracking keyboardTracking;
        private Thread AcquisitionThread, SimulationThread;
        public bool AcquireDataThreadTerminated = false, SimulationDataThreadTerminated = false;

        // Devices and data flow:
        public bool ParagonConnected = false, DatapacConnected = false, MMSConnected = false;
        public bool SuspendDataAcquisition = false, ReceivingData = false, OnPlotTimerBusy = false;
        private double _ParagonTime = 0;
        private int holdCount = 0;
        private double lastGSR = 0;
        private int[] MMSOneShotCounts;
        private double[] MMSComBuffer;
        private int MMSComBufferCount, MMSComBufferIndex;
        public bool CenterOneShotPart2 = false, AutoTrackingBusy = false;

        // Chart recording and questions:
        public bool RecordingAChart = false, ChartEndingInterlock = false, LegacyChartMode = false;
        public bool ChartScrollingState = true, LastRunLengthRecordState = false;
        public double RunLengthIntervalCount = 0;
        public int PostChartCount = 0;
        public bool AskQuestionInProgress = false, AskQuestionGracePeriod = false, SpaceBarPressed = false;
        public double AskQuestionStartCaptureTime = 0, AskQuestionEndCaptureTime = 0;
        public bool ExpectedResponseIsYES = true, NoResponseRequired = false;
        public bool EditSequenceBusy = false, NoteEditMode = false;
        public PlotAnnotationText EditAnnotation;

        // User interface and program options:
        public bool FocusInputMode = false;
        public int FocusLevel = 0, LastX = 0, LeftMargin = 0;
        public bool Collapsed = false;
        public bool DisableAutoCenterSensitivityAdjust = false, EnableAutoCenterOnPenControlDrag = false;
        public bool StartVideoRecordInPreviewMode = false;

        // Blood pressure calibration (Calibrate.ini):
        public bool UseCalibrateINI = false;
        public double MSlope = 1, MOffset = 0;

        // Pen trace offsets, pen positions (percent of the panel) and sensitivities, per channel:
        public double OffsetEDA = 0, OffsetRaw = 0, OffsetR1 = 0, OffsetR2 = 0;
        public double OffsetBP = 0, OffsetEarRaw = 0, OffsetPGAUGE = 0, OffsetCM = 0;
        public double OffsetTEMP = 0, OffsetMMS1 = 0, OffsetMMS2 = 0, OffsetMMS3 = 0;
        public double OffsetMMS4 = 0, OffsetMMS5 = 0, OffsetMMSCOMBINED = 0, OffsetAUX1 = 0;
        public double OffsetAUX2 = 0, OffsetO2 = 0, OffsetPupil = 0, OffsetBlink = 0;
        public int ButtonLocationEDA = 0, ButtonLocationRaw = 0, ButtonLocationR1 = 0, ButtonLocationR2 = 0;
        public int ButtonLocationBP = 0, ButtonLocationEarRaw = 0, ButtonLocationPGAUGE = 0, ButtonLocationCM = 0;
        public int ButtonLocationTEMP = 0, ButtonLocationMMS1 = 0, ButtonLocationMMS2 = 0, ButtonLocationMMS3 = 0;
        public int ButtonLocationMMS4 = 0, ButtonLocationMMS5 = 0, ButtonLocationMMSCOMBINED = 0, ButtonLocationAUX1 = 0;
        public int ButtonLocationAUX2 = 0, ButtonLocationO2 = 0, ButtonLocationPupil = 0, ButtonLocationBlink = 0;
        public double ButtonValueEDA = 0, ButtonValueRaw = 0, ButtonValueR1 = 0, ButtonValueR2 = 0;
        public double ButtonValueBP = 0, ButtonValueEarRaw = 0, ButtonValuePGAUGE = 0, ButtonValueCM = 0;
        public double ButtonValueTEMP = 0, ButtonValueMMS1 = 0, ButtonValueMMS2 = 0, ButtonValueMMS3 = 0;
        public double ButtonValueMMS4 = 0, ButtonValueMMS5 = 0, ButtonValueMMSCOMBINED = 0, ButtonValueAUX1 = 0;
        public double ButtonValueAUX2 = 0, ButtonValueO2 = 0, ButtonValuePupil = 0, ButtonValueBlink = 0;
        // Channels and meters taken and shown (loaded from the settings file at start):
        public bool CollectEarRaw = true, CollectPGAUGE = true, CollectCM = true, CollectTEMP = true;
        public bool CollectMMS1 = true, CollectMMS2 = true, CollectMMS3 = true, CollectMMS4 = true;
        public bool CollectMMS5 = true, CollectMMSCOMBINED = true, CollectAUX1 = true, CollectAUX2 = true;
        public bool CollectO2 = true, CollectPupil = true, CollectBlink = true;
        public bool ShowRaw = true, ShowEarRaw = true, ShowPGAUGE = true, ShowCM = true;
        public bool ShowTEMP = true, ShowMMS1 = true, ShowMMS2 = true, ShowMMS3 = true;
        public bool ShowMMS4 = true, ShowMMS5 = true, ShowMMSCOMBINED = true, ShowAUX1 = true;
        public bool ShowAUX2 = true, ShowO2 = true, ShowPupil = true, ShowBlink = true;
        public bool CollectMeterBP = true, CollectMeterBPM = true, CollectMeterKOhms = true, CollectMeterO2 = true, CollectMeterTemperature = true;
        public bool CollectGaze = true;

        // Sensitivities written into the chart header: the pens' current values.
        public double R1Sensitivity { get { return MovingButtonPanel.mbResp1.Value; } }
        public double R2Sensitivity { get { return MovingButtonPanel.mbResp2.Value; } }
        public double EDASensitivity { get { return MovingButtonPanel.mbEDA.Value; } }
        public double BPSensitivity { get { return MovingButtonPanel.mbBP.Value; } }
        public double PGaugeSensitivity { get { return MovingButtonPanel.mbPGraph.Value; } }

        /// <summary>
        /// Seconds since the chart clock was last reset.
        /// </summary>
        public double CaptureTime
        {
            // The lock pairs with ResetElapsedTime, so a reading never overlaps a Restart of
            // ElapsedTime running on another thread.
            get { lock (CaptureTimeMutex) return ElapsedTime.Elapsed.TotalSeconds; }
        }

        /// <summary>
        /// Zeroes the chart clock; CaptureTime counts from here, taking the same CaptureTimeMutex
        /// as the reader.
        /// </summary>
        public void ResetElapsedTime()
        {
            lock (CaptureTimeMutex)
                ElapsedTime.Restart();
        }

        [DllImport("user32.dll")]
        static extern IntPtr GetForegroundWindow();
        [DllImport("user32.dll")]
        static extern uint GetWindowThreadProcessId(IntPtr hWnd, out int lpdwProcessId);
        [DllImport("user32.dll")]
        static extern uint RegisterWindowMessage(string lpString);
        [DllImport("user32.dll")]
        static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        // Shared memory with the session launcher (sharedVariables) and the video program
        // (videoSharedVariables, GlobalVideo.exe):
        public unsafe CSharedMemory.sharedVariables* FrontendVars;
        public unsafe CSharedMemory.videoSharedVariables* VideoVars;

        /// <summary>
        /// Scans at most size chars for the first '\0' and returns the text before it. A buffer
        /// holding "D:\Exams\Session1\0..." yields "D:\Exams\Session1", a leading '\0' yields an
        /// empty string, and with no terminator all size chars are returned.
        /// </summary>
        private static unsafe string SharedText(char* p, int size)
        {
            int n = 0;
            while (n < size && p[n] != '\0') n++;
            return new string(p, 0, n);
        }

        /// <summary>
        /// Copies at most size - 1 chars and then writes the terminator at index n. A 1024-char
        /// buffer therefore holds at most 1023 characters of s, and longer text is cut off.
        /// </summary>
        private static unsafe void SetSharedText(char* p, int size, string s)
        {
            int n = Math.Min(s.Length, size - 1);
            for (int i = 0; i < n; i++) p[i] = s[i];
            p[n] = '\0';
        }

        /// <summary>
        /// Binds the shared memory and takes the session the launcher handed over (its folder,
        /// examinee, examiner, date and exam file); without one the sample session stays. Then
        /// reads the session's question sets and finds the exam and chart to record next.
        /// </summary>
        public unsafe void InitialSessionSetup()
        {
            // Both blocks are bound by name with their struct sizes, and the raw pointers are kept
            // in fields for every later shared-memory access.
            FrontendVars = (CSharedMemory.sharedVariables*)CSharedMemory.BindMemory("sharedVariables", sizeof(CSharedMemory.sharedVariables)).ToPointer();
            VideoVars = (CSharedMemory.videoSharedVariables*)CSharedMemory.BindMemory("videoSharedVariables", sizeof(CSharedMemory.videoSharedVariables)).ToPointer();
            // Publishes this form's window handle in appRuntime, narrowed through long to uint.
            FrontendVars->appRuntime = (uint)(long)Handle;
            // runDone is cleared as soon as the block is bound.
            FrontendVars->runDone = false;
            // Trailing backslashes are trimmed so that LastIndexOf finds the final folder:
            // "D:\Exams\Session1\" becomes "D:\Exams\Session1" and SessionName "Session1". A
            // folder with no backslash gives -1 + 1 = 0, so the whole string becomes the name.
            string folder = SharedText(FrontendVars->runSessionFolder, 1024).TrimEnd('\\');
            // An empty folder means no session was handed over, and SessionPath, SessionName,
            // Examinee, Examiner, SessionDate and ExamFile keep their current values.
            if (folder.Length > 0)
            {
                SessionPath = folder;
                SessionName = folder.Substring(folder.LastIndexOf('\\') + 1);
                Examinee = SharedText(FrontendVars->runSubject, 1024);
                Examiner = SharedText(FrontendVars->runExaminer, 1024);
                SessionDate = SharedText(FrontendVars->runDate, 1024);
                ExamFile = SharedText(FrontendVars->runExamFile, 1024);
            }
            // The date falls back to today's short date only when it is still empty, while
            // SessionTime is always set to now.
            if (SessionDate.Length == 0)
                SessionDate = DateTime.Now.ToShortDateString();
            SessionTime = DateTime.Now.ToShortTimeString();
            ExamFileCmd = "ADDCHART";
            // CreateDirectory does nothing when the folder exists and creates any missing parent
            // folders, so the QuestionSets folder is in place before the session is scanned.
            Directory.CreateDirectory(SessionPath + "\\QuestionSets");
            // Both of these calls take SessionPath, so they run only after it is settled above.
            TestForLegacyCharts(SessionPath);
            LoadExamFileList(SessionPath);
            FindExamAndChartNumberOnStartup();
        }

        /// <summary>
        /// Hands the session and its last saved chart to ChartViewer as "session|E#/C#" (the viewer's chart
        /// tab; none before the first chart) in the launcher's viewer buffer, starting ChartViewer when it is not running.
        /// </summary>
        public unsafe void ViewSession()
        {
            // The name without extension ends in E###C###, for example "Session1_E002C015"; with
            // no chart the file name is empty.
            string last = Path.GetFileNameWithoutExtension(GetLastChartFile());   // <session>_E###C###
            // Takes the three exam digits at length - 7 and the last three chart digits. int.Parse
            // drops leading zeros, so "Session1_E002C015" gives "Session1|E2/C15", and an empty
            // name gives "Session1|".
            SetSharedText(FrontendVars->viewerBuffer, 1024, SessionName + "|" + (last.Length == 0 ? "" : "E" + int.Parse(last.Substring(last.Length - 7, 3)) + "/C" + int.Parse(last.Substring(last.Length - 3))));
            // The ready flag is raised only after the text is fully written into viewerBuffer.
            FrontendVars->viewerBufReady = true;
            // A zero appViewer starts ChartViewer; otherwise the raised flag is left for the
            // running viewer.
            if (FrontendVars->appViewer == 0)
            {
                RunExternalApp("ChartViewer.exe", "");
            }
        }

        /// <summary>
        /// Puts a text and its band colour in the video's annotation slot.
        /// </summary>
        public unsafe void SetVideoAnnotation(string text, Color color)
        {
            // The annotation slot holds 512 chars, so at most 511 characters of text are stored.
            SetSharedText(VideoVars->currentAnnotation, 512, text);
            // Each colour byte is kept in the first element of its char array, which always fits
            // since a byte is at most 255.
            VideoVars->Red[0] = (char)color.R;
            VideoVars->Green[0] = (char)color.G;
            VideoVars->Blue[0] = (char)color.B;
            // The ready flag is set last, after the text and all three components are in place.
            VideoVars->annotationReady = true;
        }

        /// <summary>
        /// Shows the current video annotation again at half its colour's brightness.
        /// </summary>
        public unsafe void ReduceVideoAnnotationBrightness()
        {
            // Halves the stored components with integer division, so (200,100,50) becomes
            // (100,50,25) and repeated calls dim the colour toward 0.
            VideoVars->Red[0] = (char)(VideoVars->Red[0] / 2);
            VideoVars->Green[0] = (char)(VideoVars->Green[0] / 2);
            VideoVars->Blue[0] = (char)(VideoVars->Blue[0] / 2);
            // Raising annotationReady again with the text unchanged re-sends the same annotation
            // at the new colour.
            VideoVars->annotationReady = true;
        }

        public unsafe string GetVideoFileName()
        {
            // Reads the video path from its 512-char field up to the first terminator.
            return SharedText(VideoVars->video1FilePath, 512);
        }
    }
}
