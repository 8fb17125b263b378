using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace SuiteTests
{
    public class DiagnosticTests
    {
        [Fact]
        public void RuntimeDiagnosticRunsEveryCheckOnThisMachineAndLogsItsVerdict()
        {
            // The program as started by ./run, with its data root in a fresh home folder: the checks run
            // when the window is shown, the log is appended, then the window waits for OK.
            string home = Path.Combine(Path.GetTempPath(), "DiagnosticTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            string log = Path.Combine(home, "My PolygraphPro", "Configuration", "Diagnostic_Log.txt");
            var start = new ProcessStartInfo("mono", "RuntimeDiagnostic.exe")
            {
                WorkingDirectory = Path.GetDirectoryName(typeof(DiagnosticTests).Assembly.Location),
                UseShellExecute = false,
            };
            start.EnvironmentVariables["HOME"] = home;
            start.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process program = Process.Start(start))
            {
                for (int i = 0; i < 600 && !(File.Exists(log) && File.ReadAllText(log).Contains("TESTING COMPLETE")); i++)
                    Thread.Sleep(100);
                program.Kill();
            }

            var values = File.ReadAllLines(log).Where(l => l.Contains(": "))
                .ToDictionary(l => l.Substring(0, l.IndexOf(": ")).Trim(), l => l.Substring(l.IndexOf(": ") + 2));
            Func<string, double> number = name => double.Parse(values[name].Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(Environment.ProcessorCount.ToString(), values["Logical Processors"]);
            Assert.True(number("Hard Drive Free Space") > 0); // the data root's disk was found
            Assert.Equal("1", values["Audio Source"]);
            Assert.NotEqual("Not Connected", values["Paragon"]);
            Assert.Equal("Not Connected", values["Datapac_USB"]);
            Assert.Equal("Not Connected", values["Movement Monitoring System"]);
            Assert.All(new[] { "My PolygraphPro", "Sessions", "Temp Space" }, name => Assert.Equal("Passed", values[name]));
            // Only processors, clock, memory, disk space and the disc writer decide the verdict.
            bool passed = number("Logical Processors") >= 4 && number("CPU Clock") >= 1.5 && number("Total Memory") >= 4
                && number("Available Memory") >= 2 && number("Hard Drive Free Space") >= 50 && values["CD/DVD Writer"] == "Passed";
            Assert.Equal(passed ? "PASSED" : "FAILED", values["TESTING COMPLETE"]);
            Directory.Delete(home, true);
        }
    }
}
