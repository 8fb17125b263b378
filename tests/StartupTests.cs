using System;
using System.Diagnostics;
using System.IO;
using Xunit;
using ZalriRio;

namespace SuiteTests
{
    public class StartupTests
    {
        static string Bin(string file) => Path.Combine(Path.GetDirectoryName(typeof(StartupTests).Assembly.Location), file);

        [Fact]
        public void VersionCheckOfEveryMainPassesForTheBuiltFiles()
        {
            // Program.Main compares its own file version with DLLVersion.Version() and throws on a
            // mismatch; it runs first thing, so it is made here in a fresh domain as at a start.
            AppDomain domain = AppDomain.CreateDomain("Start", null, AppDomain.CurrentDomain.SetupInformation);
            domain.DoCallBack(CheckVersion);
            string dll = (string)domain.GetData("version");
            AppDomain.Unload(domain);
            Assert.Equal(FileVersionInfo.GetVersionInfo(Bin("RuntimeDiagnostic.exe")).FileVersion, dll);
            Assert.NotEqual("N/A", dll);
        }

        static void CheckVersion() => AppDomain.CurrentDomain.SetData("version", DLLVersion.Version());

        [Fact]
        public void SignalAnalyzerFindsTheBeatsOfACardioTrace()
        {
            // 10 s at 30 samples/s of a pulse at 1.2 beats/s: a sharp rise then a slow fall.
            var sa = new CSignalAnalyzer(300);
            for (int i = 0; i < 300; i++)
            {
                double phase = (i % 25) / 25.0;
                double y = phase < 0.2 ? phase / 0.2 * 40 : 40 * (1 - (phase - 0.2) / 0.8);
                sa.Add(i / 30.0, 100 + y);
            }
            sa.Analyze();
            Assert.InRange(sa.RisingEdges.Count, 11, 12);
            Assert.InRange(sa.GetCycles(), 11.5, 12.5);
            Assert.InRange(sa.GetMeanAmplitude(), 35, 41);
            // A flat trace, as from a sensor that is not connected, has no beats.
            var flat = new CSignalAnalyzer(300);
            for (int i = 0; i < 300; i++)
                flat.Add(i / 30.0, 100);
            flat.Analyze();
            Assert.Empty(flat.RisingEdges);
        }
    }
}
