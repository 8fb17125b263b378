/*
 * Checks the session log client both against a real service process and with no service. FreePort
 * picks a loopback port and sets SLM_RPC_PORT in this process. The first test also passes that
 * port to SLManager.exe, started under mono, and polls until the service accepts connections. It
 * then walks through logging, tampering detection and stopping. The second test runs the same
 * calls with nothing listening.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SessionLogManager;
using Xunit;

namespace SuiteTests
{
    public class SessionLogTests
    {
        static int FreePort()
        {
            // Port 0 lets the OS choose a free port. The listener stops right away so the service
            // can bind that port.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            // Set for this process as well as for the child, so both sides see the same port.
            Environment.SetEnvironmentVariable("SLM_RPC_PORT", port.ToString());
            return port;
        }

        [Fact]
        public void SessionLogKeepsTheMessagesOfAnOpenSessionAndSeesTampering()
        {
            int port = FreePort();
            var psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Path.GetDirectoryName(typeof(SessionLogTests).Assembly.Location), "SLManager.exe") + "\"") { UseShellExecute = false };
            psi.EnvironmentVariables["SLM_RPC_PORT"] = port.ToString();
            string folder = Path.Combine(Path.GetTempPath(), "slm" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Process service = Process.Start(psi);
            try
            {
                // Tries to connect up to 100 times, 100 ms apart, for about 10 s in all. If no
                // attempt succeeds, the loop just ends and the assertions below fail.
                for (int i = 0; i < 100; i++)
                    try { new TcpClient("127.0.0.1", port).Close(); break; } catch (SocketException) { Thread.Sleep(100); }

                var slm = new CSessionLogManager();
                Assert.True(slm.StartSessionLogging(folder));
                Assert.True(slm.LogMessage(folder, "Saving chart 1"));
                // The entry is logged against a subfolder yet appears in the same log, and its
                // tilde comes back as a dash.
                Assert.True(slm.LogMessage(folder + "/sub", "Edited~question"));
                string[] log = slm.GetSessionLog(folder).TrimEnd().Split('\n');
                Assert.Equal(2, log.Length);
                Assert.EndsWith("\tSaving chart 1", log[0].TrimEnd());
                Assert.EndsWith("\tEdited-question", log[1].TrimEnd());

                Assert.False(slm.GetTamperingStatus(folder));
                // Appending outside the service makes the status report tampering.
                // SetTamperingStatus accepts the current content, after which the status reads
                // false again.
                File.AppendAllText(Path.Combine(folder, "SessionLog.txt"), "edited outside\n");
                Assert.True(slm.GetTamperingStatus(folder));
                Assert.True(slm.SetTamperingStatus(folder));
                Assert.False(slm.GetTamperingStatus(folder));

                Assert.True(slm.StopSessionLogging(folder));
                Assert.False(slm.LogMessage(folder, "after the stop"));
            }
            finally
            {
                // Kill, then wait for exit, before the folder is deleted.
                service.Kill();
                service.WaitForExit();
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void WithoutTheServiceCallsReportSuccessAndTamperingAndNoLog()
        {
            // A fresh port with nothing listening on it.
            FreePort();
            var slm = new CSessionLogManager();
            // With no service, start and log still return true, the log reads as a fixed
            // placeholder, and tampering is reported.
            Assert.True(slm.StartSessionLogging("/tmp"));
            Assert.True(slm.LogMessage("/tmp", "x"));
            Assert.Equal("NO DATA AVAILABLE", slm.GetSessionLog("/tmp"));
            Assert.True(slm.GetTamperingStatus("/tmp"));
        }
    }
}
