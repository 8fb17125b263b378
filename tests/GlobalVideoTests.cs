using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Common;
using Xunit;

namespace SuiteTests
{
    public unsafe class GlobalVideoTests
    {
        static string Bin => Path.GetDirectoryName(typeof(GlobalVideoTests).Assembly.Location);

        static Process Start(string home, string args)
        {
            var psi = new ProcessStartInfo("mono", "GlobalVideo.exe " + args) { WorkingDirectory = Bin, UseShellExecute = false };
            psi.EnvironmentVariables["HOME"] = home;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        static CSharedMemory.videoSharedVariables* shared =
            (CSharedMemory.videoSharedVariables*)CSharedMemory.BindMemory("videoSharedVariables", sizeof(CSharedMemory.videoSharedVariables)).ToPointer();

        static bool WaitFor(Func<bool> done, int seconds = 20)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++) Thread.Sleep(100);
            return done();
        }

        /// <summary>
        /// A fresh home whose settings name the first camera for channel 1 and the first microphone, as
        /// Tools > Options saves them: the program writes its settings file at its first start, then warns
        /// that no device is chosen.
        /// </summary>
        static string HomeWithDevices(string session)
        {
            string home = Path.Combine(Path.GetDirectoryName(session), "home");
            Directory.CreateDirectory(home);
            string config() => Directory.GetFiles(home, "user.config", SearchOption.AllDirectories).FirstOrDefault();
            using (Process p = Start(home, "\"" + session + "\" first"))
            {
                Xdotool("search --onlyvisible --name \"WARNING: Hardware Devices Removed\"");   // written, and no more till it is answered
                p.Kill();
                p.WaitForExit();
                *shared = default(CSharedMemory.videoSharedVariables);   // as after the window has closed
            }
            XDocument settings = XDocument.Load(config());
            Assert.Equal("Video In 1", settings.Descendants("setting").First(s => (string)s.Attribute("name") == "Channel1Caption").Element("value").Value);   // at its default, written too
            foreach (string name in new[] { "Channel1VideoDeviceIndex", "NormalModeAudioDeviceIndex" })
                settings.Descendants("setting").First(s => (string)s.Attribute("name") == name).Element("value").Value = "1";
            settings.Save(config());
            return home;
        }

        static string Text(char* p) => new string(p, 0, Enumerable.Range(0, 512).First(i => p[i] == '\0'));

        [Fact]
        public void VideoRoleRecordsTheSessionAndTakesChartRecordersAnnotation()
        {
            string session = Path.Combine(Path.GetTempPath(), "GlobalVideoTests-" + Guid.NewGuid().ToString("N"), "Case7");
            Directory.CreateDirectory(session);
            string home = HomeWithDevices(session);
            // ChartRecorder's side of the shared memory: an annotation (text, band colour) waiting for the video.
            shared->currentAnnotation[0] = 'R';
            shared->currentAnnotation[1] = '1';
            shared->currentAnnotation[2] = '\0';
            shared->Red[0] = (char)255;
            shared->Green[0] = shared->Blue[0] = (char)0;
            shared->annotationReady = true;
            // As ChartRecorder starts it: session folder (Windows style), session name, role.
            using (Process p = Start(home, "\"" + session.Replace('/', '\\') + "\" \"Case7\" \"VIDEO\""))
            {
                bool recording = WaitFor(() => shared->runRecording && shared->video1Seconds > 1);
                bool taken = !shared->annotationReady;
                string file = Text(shared->video1FilePath);
                p.Kill();
                p.WaitForExit();
                shared->app1Video = 0;
                Assert.True(recording);
                Assert.True(taken);
                Assert.Equal(session.Replace('/', '\\') + "\\Case7.wmv", file);
            }
            // The composite of one channel: 640 x 480 between a 60-row caption band and a 40-row annotation band.
            using (var r = new BinaryReader(File.OpenRead(Path.Combine(session, "Case7.wmv"))))
            {
                Assert.Equal("VISTUB1\0", Encoding.ASCII.GetString(r.ReadBytes(8)));
                Assert.Equal(new[] { 640, 580, 4 }, new[] { r.ReadInt32(), r.ReadInt32(), r.ReadInt32() });
            }
            Directory.Delete(Path.GetDirectoryName(session), true);
        }

        /// <summary>
        /// Runs xdotool on the test's display until it finds the window, for up to a minute (a search that meets
        /// a window going away fails, and is run again); true when it did.
        /// </summary>
        internal static bool Xdotool(string args)
        {
            for (var w = Stopwatch.StartNew(); w.Elapsed.TotalSeconds < 60; Thread.Sleep(100))
                using (Process x = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false }))
                {
                    if (!x.WaitForExit(30000)) x.Kill();
                    else if (x.ExitCode == 0) return true;
                }
            return false;
        }

        [Fact]
        public void VideoPreviewPreviewsAndRecordStartsAndStopsRecordings()
        {
            string session = Path.Combine(Path.GetTempPath(), "GlobalVideoTests-" + Guid.NewGuid().ToString("N"), "Case9");
            Directory.CreateDirectory(session);
            string home = HomeWithDevices(session);
            // Record is pressed by its mnemonic, Alt+R, as a user at the keyboard would.
            const string record = " windowfocus --sync key alt+r";
            using (Process p = Start(home, "\"" + session.Replace('/', '\\') + "\" \"Case9\" \"VIDEO\" \"PREVIEW\""))
            {
                bool previewing = Xdotool("search --name \"Multivideo - PREVIEW VIDEO\"");
                bool idle = !shared->runRecording && !File.Exists(Path.Combine(session, "Case9.wmv"));
                Xdotool("search --name \"Multivideo - PREVIEW VIDEO\"" + record);
                bool first = WaitFor(() => shared->runRecording && shared->video1Seconds > 0);
                Xdotool("search --name \"Multivideo - RECORDING VIDEO\"" + record);
                bool stopped = WaitFor(() => !shared->runRecording);
                Xdotool("search --name \"Multivideo - PREVIEW VIDEO\"" + record);
                bool second = WaitFor(() => shared->runRecording);
                string file = Text(shared->video1FilePath);
                p.Kill();
                p.WaitForExit();
                shared->app1Video = 0;
                Assert.True(previewing);
                Assert.True(idle);
                Assert.True(first);
                Assert.True(stopped);
                Assert.True(second);
                Assert.Equal(session.Replace('/', '\\') + "\\Case90001.wmv", file);
            }
            Assert.True(File.Exists(Path.Combine(session, "Case9.wmv")));
            Directory.Delete(Path.GetDirectoryName(session), true);
        }

        [Fact]
        public void AudioRoleRecordsADictation()
        {
            string session = Path.Combine(Path.GetTempPath(), "GlobalVideoTests-" + Guid.NewGuid().ToString("N"), "Case8");
            Directory.CreateDirectory(session);
            string home = HomeWithDevices(session);
            using (Process p = Start(home, "\"" + session.Replace('/', '\\') + "\" \"Case8\" \"AUDIO\""))
            {
                bool recording = WaitFor(() => shared->runRecording);
                bool sound = !shared->runIsVideo;
                p.Kill();
                p.WaitForExit();
                shared->app1Video = 0;
                Assert.True(recording);
                Assert.True(sound);
            }
            Assert.True(Directory.Exists(Path.Combine(session, "Biometrics")));
            Assert.True(File.Exists(Path.Combine(session, "Case8.wma")));
            Directory.Delete(Path.GetDirectoryName(session), true);
        }
    }
}
