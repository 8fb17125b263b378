/*
 * Drives ChartRecorder in this process as the launcher would. The constructor writes a session
 * folder with one question set and puts its path, examinee and examiner into shared memory. Start
 * builds the recorder and runs its Load, and each test then invokes private handlers by
 * reflection, pumps the message loop and checks the chart file, the shared memory or the printed
 * output. Dispose undoes this in order: the recorder is stopped if still open, both shared blocks
 * are zeroed, and the temporary folder is deleted. The shared-memory pointers are static, so every
 * test instance reads and writes the same two blocks.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using ChartRecorderNET;
using Common;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    /// <summary>
    /// ChartRecorder as the launcher starts it: the session handed over in the shared memory
    /// "sharedVariables", live data from the Datastream stand-in (one Paragon).
    /// </summary>
    public unsafe class ChartRecorderTests : IDisposable
    {
        /// <summary>
        /// Bound once for the class and written through directly. Whatever one test leaves in these
        /// blocks is seen by the next test unless Dispose clears it.
        /// </summary>
        static CSharedMemory.sharedVariables* front =
            (CSharedMemory.sharedVariables*)CSharedMemory.BindMemory("sharedVariables", sizeof(CSharedMemory.sharedVariables)).ToPointer();
        static CSharedMemory.videoSharedVariables* video =
            (CSharedMemory.videoSharedVariables*)CSharedMemory.BindMemory("videoSharedVariables", sizeof(CSharedMemory.videoSharedVariables)).ToPointer();

        /// <summary>
        /// A new folder for each test instance, so charts from one test never meet another's.
        /// Dispose deletes it with everything under it.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "ChartRecorderTests-" + Guid.NewGuid().ToString("N"));
        readonly string session;
        ChartRecorder rec;

        /// <summary>
        /// Copies the string's UTF-16 characters into a fixed char buffer and ends them with a NUL.
        /// There is no length check, so s must fit the buffer with one character to spare.
        /// </summary>
        static void Put(char* p, string s) { for (int i = 0; i < s.Length; i++) p[i] = s[i]; p[s.Length] = '\0'; }

        public ChartRecorderTests()
        {
            session = dir + "\\Case2";   // the launcher's folders are Windows paths (MONO_IOMAP=all)
            // Basic.exam holds two question lines whose first fields are X and R. It is written as
            // UTF-16 (Encoding.Unicode), like ExamOrder.dat below.
            Directory.CreateDirectory(session + "\\QuestionSets");
            File.WriteAllText(session + "\\QuestionSets\\Basic.exam",
                "X|Test starts|None|NO|NO|0|0|1|~\r\nR|Did you take it?|None|NO|NO|0|0|2|~\r\n1|2~\r\n", Encoding.Unicode);
            // Names Basic as the session's exam. The restart test expects that name selected in
            // cbQuestionSet.
            File.WriteAllText(session + "\\QuestionSets\\ExamOrder.dat", "Basic\r\n", Encoding.Unicode);
            // The session reaches the recorder only through shared memory, so these must be
            // written before Start constructs ChartRecorder.
            Put(front->runSessionFolder, session);
            Put(front->runSubject, "Bob Examinee");
            Put(front->runExaminer, "Ann Examiner");
        }

        ChartRecorder Start()
        {
            // Kept in the field so that Click, Field, Stop and Dispose all act on the latest
            // recorder.
            rec = new ChartRecorder();
            var s = rec.GlobalSettings;   // no dialogs or prints after a chart
            s.CrPrinterONOFF = s.CrShowLastChartAfterEndChart = s.CrBPCuffPressureCheckPopup = false;
            s.CrSecToRecordAfterEndOfChart = 0;
            s.CrCheckForCameraOnStartup = false;
            Click("OnFormLoad");   // the window's Load: program options onto the pens
            Pump(3.5);   // START stays disabled until the traces are centred, 3 s after the start
            return rec;
        }

        void Click(string handler)
        {
            // Calls a private instance handler with a null sender and EventArgs.Empty. A misspelt
            // name makes GetMethod return null, and Invoke then throws NullReferenceException.
            typeof(ChartRecorder).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(rec, new object[] { null, EventArgs.Empty });
        }

        static void Pump(double seconds)
        {
            // Runs the WinForms message loop on this thread for the given wall-clock time, in 20
            // ms steps, so timers and queued UI work get to run. A plain Sleep would hold them
            // back.
            var w = Stopwatch.StartNew();
            while (w.Elapsed.TotalSeconds < seconds) { Application.DoEvents(); Thread.Sleep(20); }
        }

        /// <summary>Ends the recorder as its closing does: threads stopped, hook removed, launcher told.</summary>
        void Stop()
        {
            // The threads are asked to stop by clearing their run flags. Both terminated flags are
            // then polled up to 100 times at 50 ms, about 5 s, and teardown goes on either way.
            rec.AcquireDataThreadRun = rec.SimulationDataThreadRun = false;
            for (int i = 0; i < 100 && !(rec.AcquireDataThreadTerminated && rec.SimulationDataThreadTerminated); i++) Thread.Sleep(50);
            rec.UninstallKeyboardHook();
            rec.FinalSessionSetup();
            rec.Dispose();
            // Cleared so that Dispose does not stop the same recorder a second time.
            rec = null;
        }

        public void Dispose()
        {
            // Stop runs only when a test left a recorder open. The File > Exit test nulls rec
            // itself because its window is already disposed.
            if (rec != null) Stop();
            *front = default(CSharedMemory.sharedVariables);
            *video = default(CSharedMemory.videoSharedVariables);
            Directory.Delete(dir, true);
        }

        /// <summary>Records one chart (Start, a question asked, Stop) and returns it loaded back.</summary>
        SingleChartDialog RecordChart()
        {
            // The first click starts the chart. Then come 2 s of data, the question held for 1 s,
            // 1 s more, and a second click to stop. That is about 4 s of chart, with the question
            // near 2 s, so callers expect its marker between 1.5 and 3.5.
            Click("btnStartStop_Click");
            Pump(2);
            AskQuestion();
            Pump(1);
            Click("btnStartStop_Click");
            var chart = new SingleChartDialog();
            string exam, pens, name, examiner, examinee, date, time, examFile, device, settings; int e, c;
            // The chart file is named after the session folder with exam 1 and chart 1
            // (Case2_E001C001.ltc).
            chart.LoadChartLTCFile(session + "\\Case2_E001C001.ltc", out exam, out pens, out e, out c, out name, out examiner, out examinee,
                out date, out time, out examFile, out device, out settings);
            // The header must carry the names put into shared memory in the constructor, the exam
            // file from the question set, and the connected device's id.
            Assert.Equal(new object[] { "Case2", "Ann Examiner", "Bob Examinee", "Basic.exam", "PGN-000001" }, new object[] { name, examiner, examinee, examFile, device });
            return chart;
        }

        /// <summary>Ask Question held down for a second, as the mouse presses and releases the button.</summary>
        void AskQuestion()
        {
            var button = (Button)Field("btnAskQuestion");
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            // WndProc is called directly so the button sees a separate press and release with a
            // second between them; PerformClick would give only a single click.
            wndProc.Invoke(button, new object[] { Message.Create(button.Handle, 0x201, (IntPtr)1, IntPtr.Zero) });   // WM_LBUTTONDOWN
            Pump(1);
            wndProc.Invoke(button, new object[] { Message.Create(button.Handle, 0x202, IntPtr.Zero, IntPtr.Zero) });   // WM_LBUTTONUP
        }

        object Field(string name) => typeof(ChartRecorder).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rec);

        [Fact]
        public void StartStopRecordsTheChartIntoTheSessionWithItsQuestion()
        {
            Start();
            // A session with no charts starts at exam 1, chart 1.
            Assert.Equal(new[] { 1, 1 }, new[] { rec.ExamNumber, rec.ChartNumber });
            SingleChartDialog chart = RecordChart();
            Assert.True(File.Exists(Path.Combine(dir, "Case2", "Case2_E001C001.ltc")));
            Assert.True(chart.Chart.Channels["Resp1"].Count > 50);   // about 4 s of the Paragon's data
            Assert.InRange(chart.GetVerticalBandXTime("QuestionMarker", "X"), 1.5, 3.5);
            double pen = ((ChartPenPanel)Field("MovingButtonPanel")).mbResp1.Value;
            // The Resp1 sensitivity annotation must end with the pen's value at two decimals; a
            // pen at 1.5 would give " Sensitivity - 1.50".
            Assert.EndsWith(" Sensitivity - " + pen.ToString("F2"), chart.Chart.Annotations.OfType<Iocomp.Classes.PlotAnnotationText>().First(a => a.Name == "RESP1Sensitivity").Text);
            // Stopping a chart moves the recorder on to the next chart number.
            Assert.Equal(2, rec.ChartNumber);
        }

        [Fact]
        public void AStartOnASessionWithChartsGoesOnWithTheLastChartsExam()
        {
            Start();
            RecordChart();
            Stop();
            Start();
            // The restart finds the chart already in the session: the exam stays 1, the chart
            // becomes 2, and the last chart's question set is selected again.
            Assert.Equal(new[] { 1, 2 }, new[] { rec.ExamNumber, rec.ChartNumber });
            Assert.Equal("Basic", ((ComboBox)Field("cbQuestionSet")).SelectedItem);
        }

        [Fact]
        public void PrintLastPrintsTheNewestChartOnCutSheets()
        {
            string bin = Path.GetDirectoryName(typeof(ChartRecorderTests).Assembly.Location);
            // Runs the .ci/printer script found next to the build output's parent folder. Its jobs
            // come out as PDFs in ~/PDF.
            Process.Start("bash", "\"" + Path.Combine(bin, "..", ".ci", "printer") + "\"").WaitForExit();
            string pdfDir = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "PDF");
            Directory.CreateDirectory(pdfDir);
            // The files already there are listed first, so the new job is found as the one file
            // not in this list.
            var before = Directory.GetFiles(pdfDir);
            Start();
            RecordChart();
            // The printer choice (PrintCutSheets(true)) is confirmed as it opens.
            var confirm = new System.Windows.Forms.Timer { Interval = 300 };
            // Each tick closes the first modal form it finds with OK, and the timer then stops
            // itself. It has to run on the message loop because the print call blocks on that
            // dialog.
            confirm.Tick += delegate
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
                if (dlg != null) { confirm.Stop(); dlg.DialogResult = DialogResult.OK; }
            };
            confirm.Start();
            Click("tsbPrintLast_Click");
            string pdf = null;
            // Polls up to 300 times at 200 ms, about 60 s, for the new PDF to appear.
            for (int i = 0; i < 300 && pdf == null; i++) { Thread.Sleep(200); pdf = Directory.GetFiles(pdfDir).Except(before).FirstOrDefault(); }
            Assert.NotNull(pdf);
            // Waits until two size readings 500 ms apart agree, so the PDF is complete before it
            // is converted.
            for (long size = -1; size != new FileInfo(pdf).Length; Thread.Sleep(500)) size = new FileInfo(pdf).Length;
            string png = Path.GetTempFileName();
            // With -singlefile, pdftoppm writes its output to the given root with ".png" appended,
            // which is why the bitmap opens png + ".png".
            Process.Start("pdftoppm", "-r 50 -png -singlefile \"" + pdf + "\" \"" + png + "\"").WaitForExit();
            using (var page = new System.Drawing.Bitmap(png + ".png"))
            {
                // The chart fills the page inside its quarter-inch margins (12 pixels at 50 dpi), down to its time scale.
                Func<int, int, float> at = (x, y) => page.GetPixel(x, y).GetBrightness();
                // Every pixel in the last 12 columns or the last 12 rows must be near white
                // (brightness at least 0.98). This covers the right and bottom margins.
                Assert.DoesNotContain(Enumerable.Range(0, page.Width * page.Height).Where(i => i % page.Width >= page.Width - 12 || i / page.Width >= page.Height - 12),
                    i => at(i % page.Width, i / page.Width) < 0.98f);
                // At least one pixel darker than 0.5 must lie in the 18 rows that start 30 pixels
                // above the bottom edge, where the time scale ends the chart.
                Assert.Contains(Enumerable.Range(0, page.Width * 18), i => at(i % page.Width, page.Height - 30 + i / page.Width) < 0.5f);
            }
        }

        [Fact]
        public void VideoRecordingIsMarkedOnTheChartAndQuestionsGoToTheVideo()
        {
            Start();
            // GlobalVideo's side, as it records: its window, the file and the recording time.
            video->app1Video = 1;
            // The recording flags are set before START, so the chart begins with video running.
            video->runRecording = video->runIsVideo = true;
            Put(video->video1FilePath, session + "\\Case2.wmv");
            video->video1Seconds = 5;
            Click("btnStartStop_Click");
            Pump(1);
            // Asking a question posts its label ("X", the first question) into the video block and
            // raises annotationReady. The test clears the flag itself, as the video side would, so
            // that the stop can be seen to post again.
            rec.AskQuestionStart();
            Assert.True(video->annotationReady);
            Assert.Equal("X", new string(video->currentAnnotation));
            video->annotationReady = false;   // taken by the video
            rec.AskQuestionStop();
            Assert.True(video->annotationReady);
            Click("btnStartStop_Click");
            var chart = new SingleChartDialog();
            chart.LoadChartLTCFile(session + "\\Case2_E001C001.ltc", out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _, out _);
            var start = chart.Chart.Annotations.OfType<Iocomp.Classes.PlotAnnotationText>().First(a => a.Name == "VideoStart");
            Assert.StartsWith("Case2.wmv ", start.Text);
            rec.DoVideo();   // a video window is open: nothing more is started
        }

        [Fact]
        public void AboutStartsTheAboutProgramFromTheRecordersFolderAndItPassesItsVersionCheck()
        {
            // Saving the settings after Start stores the camera check switched off for the
            // separately started recorder.
            Start().GlobalSettings.Save();   // no camera question to hold the started recorder at its Load
            Stop();
            // The recorder as ./run starts it: it looks for the programs it starts in its own folder (the test host is not in bin/).
            string bin = Path.GetDirectoryName(typeof(ChartRecorderTests).Assembly.Location);
            var psi = new ProcessStartInfo("mono", "ChartRecorder.exe") { WorkingDirectory = bin, UseShellExecute = false };
            // MONO_IOMAP=all lets the recorder's backslash-joined Windows paths resolve on this
            // file system.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                // Help → About..., then the About window (shown only past its version check) is closed.
                bool shown = GlobalVideoTests.Xdotool("search --onlyvisible --name ChartRecorder sleep 3 " +
                    "mousemove --window %1 445 14 click 1 sleep 1 mousemove --window %1 487 38 click 1") &&
                    GlobalVideoTests.Xdotool("search --onlyvisible --name \"About Polygraph Pro Suite\" windowfocus --sync key Return");
                // The recorder is killed before the assertion, so a failed check does not leave it
                // running.
                p.Kill();
                Assert.True(shown);
            }
        }

        [Fact]
        public void FileExitClosesTheWindowAndTellsTheLauncher()
        {
            Start();
            ((ToolStripMenuItem)Field("exitToolStripMenuItem1")).PerformClick();
            Assert.True(rec.IsDisposed);
            Assert.True(front->runDone);
            // The window is already disposed, so rec is cleared and Dispose skips Stop.
            rec = null;
        }

        [Fact]
        public void StoppingTheEyeTrackerSoftwareIsNotUpsetByProcessesEndingMeanwhile()
        {
            // The acquisition thread ends by stopping the tracker's software; an error there leaves the thread
            // unfinished, and File > Exit waits for it for ever.
            bool others = true;
            // This thread keeps starting and waiting on short-lived processes, so processes end
            // while StopGazepoint runs. The finally block stops it even if a call throws.
            var t = new Thread(() => { while (others) Process.Start("true").WaitForExit(); });
            t.Start();
            try { for (int i = 0; i < 20; i++) new GazeptGP3HD150().StopGazepoint(); }
            finally { others = false; t.Join(); }
        }

        [Fact]
        public void SimulationModeReplaysTheSimulationData()
        {
            Start();
            // The acquisition thread is stopped first, with the same 5 s wait as Stop, so that
            // only the simulation thread feeds PlotDataQueue.
            rec.AcquireDataThreadRun = false;   // no device: the simulation thread feeds the chart
            for (int i = 0; i < 100 && !rec.AcquireDataThreadTerminated; i++) Thread.Sleep(50);
            rec.ParagonConnected = false;
            rec.SimulationConnected = true;
            rec.SuspendDataAcquisition = false;
            // The queue is cleared under its lock, so the later check sees only packets from this
            // run.
            lock (rec.PlotDataQueue) rec.PlotDataQueue.Clear();
            rec.SimulationDataThreadRun = true;
            rec.SimulationDataThreadTerminated = false;
            var thread = new Thread(rec.SimulationDataThread);
            thread.Start();
            Thread.Sleep(300);
            rec.SimulationDataThreadRun = false;
            thread.Join();
            double[] eda;
            // OffsetEDA is subtracted to get back the values the simulation read from its data.
            lock (rec.PlotDataQueue) eda = rec.PlotDataQueue.Where(p => p.PacketType == PlotDataPacketType.EDA).Select(p => p.Value - rec.OffsetEDA).ToArray();
            string[] rows = ChartRecorderNET.Properties.Resources.SimulationData.Split('\n');
            Assert.True(eda.Length > 5);
            // The values must equal the first column of the rows after the resource's header row,
            // in order. Replay therefore starts at the first data row and skips none.
            Assert.Equal(rows.Skip(1).Take(eda.Length).Select(r => double.Parse(r.Split(',')[0])), eda);
        }
    }
}
