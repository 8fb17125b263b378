/*
 * Covers the annotation tool's remote control and its text printing. The first test records a
 * short video with VideoInput and serializes one annotation next to it. It then starts the tool in
 * REMOTE mode and drives it by writing commands into a named shared-memory struct, waiting each
 * time until the tool sets command back to 0. Closing must rewrite the annotations file with the
 * same content. The second test prints an annotation list through TextPrinter and checks the
 * captured PDF for its text and page count.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;
using Common;
using Video_Annotation_Tool;
using VideoInputDLL;
using Xunit;

namespace SuiteTests
{
    /// <summary>
    /// unsafe is needed to reach the shared struct through a pointer.
    /// </summary>
    public unsafe class VideoAnnotationTests
    {
        /// <summary>
        /// Checks every 100 ms for up to seconds*10 tries, then checks once more, so a condition
        /// that becomes true at the last moment still counts.
        /// </summary>
        static bool WaitFor(Func<bool> done, int seconds = 20)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        [Fact]
        public void RemoteOpensARecordingWithItsAnnotationsPlaysItAndSavesThemOnClose()
        {
            string dir = Path.Combine(Path.GetTempPath(), "VideoAnnotationTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string video = Path.Combine(dir, "Case9.wmv"), xml = Path.Combine(dir, "Case9.xml");
            // A 2 s recording made as GlobalVideo makes one: frames handed to the writer.
            var recorder = new VideoInput();
            recorder.Initialize();
            recorder.CameraID = 0;
            // Starts writing 64 by 48 frames into the .wmv file.
            Assert.True(recorder.StartBmpToFile(64, 48, video, 10, 1));
            Bitmap frame = recorder.BmpToFile_CreateBitmap();
            // Twenty frames 100 ms apart, each a different shade of red from 0 to 190, make up the
            // 2 s recording.
            for (int i = 0; i < 20; i++)
            {
                using (Graphics g = Graphics.FromImage(frame)) g.Clear(Color.FromArgb(i * 10, 0, 0));
                // Passing by ref lets the call replace frame; the next iteration draws into
                // whatever frame then holds.
                recorder.SendBmpToFile(ref frame);
                Thread.Sleep(100);
            }
            recorder.Stop();
            recorder.Shutdown();
            var work = new AnnotationWorkspace();
            work.Annotations.Add(new AnnotationEntry { TimeStamp = 1500, Name = "Q1", Text = "Subject moved, Größe" });   // kept as written, not as ASCII
            // Saved with the video's base name so the two belong together.
            using (var f = new StreamWriter(xml)) new XmlSerializer(typeof(AnnotationWorkspace)).Serialize(f, work);
            // Write time before the run; a later time after closing shows the tool rewrote the
            // file.
            DateTime written = File.GetLastWriteTimeUtc(xml);

            // The controlling program's side: commands through the shared memory of a REMOTE window.
            var shared = (CSharedMemory.vatSharedVariables*)CSharedMemory.BindMemory("vatSharedVariables", sizeof(CSharedMemory.vatSharedVariables)).ToPointer();
            string home = Path.Combine(dir, "home");
            Directory.CreateDirectory(home);
            var psi = new ProcessStartInfo("mono", "\"Video Annotation Tool.exe\" REMOTE")
            { WorkingDirectory = Path.GetDirectoryName(typeof(VideoAnnotationTests).Assembly.Location), UseShellExecute = false };
            psi.EnvironmentVariables["HOME"] = home;
            // MONO_IOMAP=all lets mono resolve the backslash path written below, ignoring case and
            // separator differences.
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process p = Process.Start(psi))
            {
                try
                {
                    // A nonzero windowHandle means the tool is up and listening.
                    Assert.True(WaitFor(() => shared->windowHandle != 0), "window");
                    string path = video.Replace('/', '\\');
                    // The path is copied char by char into the struct's fixed buffer and ends with
                    // a NUL.
                    for (int i = 0; i < path.Length; i++) shared->FilePath[i] = path[i];
                    shared->FilePath[path.Length] = '\0';
                    shared->command = 5;                                     // open
                    // Opening has finished once command is back at 0 and videoLength exceeds 1.5,
                    // close to the 2 s recorded.
                    Assert.True(WaitFor(() => shared->command == 0 && shared->videoLength > 1.5), "open " + shared->videoLength);
                    Assert.True(shared->isVisible);
                    shared->parameter = 0;
                    shared->command = 4;                                     // seek to the start
                    Assert.True(WaitFor(() => shared->command == 0));
                    shared->command = 1;                                     // play
                    Assert.True(WaitFor(() => shared->positionOutput > 1000), "play " + shared->positionOutput); // milliseconds
                    shared->command = 6;                                     // close
                    Assert.True(p.WaitForExit(20000));
                    Assert.True(shared->windowHandle == 0 && !shared->isVisible, "closed");   // so the next Video starts it again
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                    // Reset even if the tool was killed, so a later run does not see a stale
                    // handle.
                    shared->windowHandle = 0;
                }
            }
            Assert.True(File.GetLastWriteTimeUtc(xml) > written);
            using (var f = new StreamReader(xml))
            {
                var saved = (AnnotationWorkspace)new XmlSerializer(typeof(AnnotationWorkspace)).Deserialize(f);
                Assert.Equal("Q1", saved.Annotations[0].Name);
                Assert.Equal(1500, saved.Annotations[0].TimeStamp);
                // The non-ASCII text comes back unchanged.
                Assert.Equal("Subject moved, Größe", saved.Annotations[0].Text);
            }
            Directory.Delete(dir, true);
        }

        [Fact]
        public void AnnotationListIsPrintedAsText()
        {
            // File > Print: the annotation list goes through TextPrinter, paged on the printer's first paper size.
            var pdf = PrintingTests.Printed(() =>
            {
                var printer = new TextPrinter();
                printer.Clear();
                printer.Write("Q1 00:00:01.5\r\nSubject moved\r\n" + new string('-', 80));
                printer.Print();
            }).Single();
            Assert.Contains("Subject moved", pdf.text);
            // The three short lines fit on a single page.
            Assert.Equal(1, pdf.pages);
        }
    }
}
