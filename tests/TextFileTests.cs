/*
 * Exercises Common's text-file wrappers, SettingsData and LTGlobalConfig. Each test works in its
 * own GUID-named temp folder, which the constructor creates and Dispose removes. Lines reads a
 * CTextFileRead until Eof. The tests cover a settings round trip stored as UTF-16, line reading of
 * UTF-16 and ANSI files, UTF-8 writing with a byte-order mark followed by a read-back, and global
 * config persisted under a redirected HOME.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Common;
using Xunit;

namespace SuiteTests
{
    /// <summary>The native TorreRa library through Common's wrappers and SettingsData.</summary>
    public class TextFileTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "TextFileTests-" + Guid.NewGuid().ToString("N"));

        public TextFileTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Stops only when Eof is true, so a last line with no newline is still returned, as the
        /// 'x' in the ANSI test shows.
        /// </summary>
        static List<string> Lines(CTextFileRead r)
        {
            var lines = new List<string>();
            while (!r.Eof())
                lines.Add(r.ReadLine());
            return lines;
        }

        [Fact]
        public void SettingsDataSavesAndLoadsBackItsSettings()
        {
            // Joined with a backslash, like the path in WrittenFileReadsBack.
            string file = dir + "\\GlobalConfiguration.ini";
            var settings = new SettingsData();
            Assert.True(settings.Load(file));   // first run: no file yet
            settings.CpoQuestionMarkerIntensity = 17;
            settings.CpoSolidGridLines = true;
            settings.XAxisScaleFactor = 2.5;
            // Quotes, an equals sign and a non-ASCII letter are the characters an ini line could
            // split or mangle.
            settings.CrF1Text = "Pneumo \"upper\" = ä";
            Assert.True(settings.Save());
            settings.Clear();
            byte[] bytes = File.ReadAllBytes(file);
            // FF FE is the UTF-16 little-endian byte-order mark.
            Assert.Equal(new byte[] { 0xFF, 0xFE }, new[] { bytes[0], bytes[1] });

            var loaded = new SettingsData();
            Assert.True(loaded.Load(file));
            Assert.Equal(17, loaded.CpoQuestionMarkerIntensity);
            Assert.True(loaded.CpoSolidGridLines);
            Assert.Equal(2.5, loaded.XAxisScaleFactor);
            Assert.Equal("Pneumo \"upper\" = ä", loaded.CrF1Text);
            loaded.Clear();
        }

        [Fact]
        public void ReadsUtf16AndAnsiFilesLineByLine()
        {
            string uni = Path.Combine(dir, "uni.txt"), ansi = Path.Combine(dir, "ansi.txt");
            // UnicodeEncoding(false, true) writes little-endian with a byte-order mark. The blank
            // middle line must come back as an empty string.
            File.WriteAllText(uni, "Zeile ä\r\n\r\nΩ last\r\n", new UnicodeEncoding(false, true));
            // No byte-order mark, a CRLF ending followed by a bare LF, and a last line without a
            // newline. The expected lines fix how its non-ASCII bytes decode.
            File.WriteAllBytes(ansi, new byte[] { (byte)'c', (byte)'a', (byte)'f', 0xE9, 13, 10, 0x80, (byte)'5', 10, (byte)'x' });

            using (var r = new CTextFileRead(uni))
            {
                Assert.Equal(TEXTENCODING.UNI16_LE, r.GetEncoding());
                Assert.Equal(new[] { "Zeile ä", "", "Ω last" }, Lines(r));
                // Past the end, ReadLine returns null rather than throwing.
                Assert.Null(r.ReadLine());
            }
            using (var r = new CTextFileRead(ansi))
            {
                Assert.Equal(TEXTENCODING.ANSI, r.GetEncoding());
                Assert.False(r.Encrypted);
                Assert.Equal(new[] { "café", "€5", "x" }, Lines(r));
            }
        }

        [Fact]
        public void WrittenFileReadsBack()
        {
            // Backslashes as the callers build paths.
            string file = dir + "\\exam.txt";
            // The file gets a UTF-8 byte-order mark, as the byte comparison below expects.
            using (var w = new CTextFileWrite(file, TEXTENCODING.UTF_8, true))
            {
                Assert.True(w.IsOpen());
                w.WriteLine("Grüße 😀");
                w.Write("a");
                w.Write("b");
                // WriteEndl ends the line built by the two Write calls with CRLF, the same ending
                // WriteLine writes.
                w.WriteEndl();
                w.Close();
                Assert.False(w.IsOpen());
            }
            // Read through the slash-joined path, so the backslash-joined name must have produced
            // this same file.
            Assert.Equal(Encoding.UTF8.GetBytes("\uFEFFGrüße 😀\r\nab\r\n"), File.ReadAllBytes(Path.Combine(dir, "exam.txt")));
            using (var r = new CTextFileRead(file))
            {
                Assert.Equal(TEXTENCODING.UTF_8, r.GetEncoding());
                // ReadAllText joins lines with Environment.NewLine rather than the CRLF stored on
                // disk, and the byte-order mark is not part of the text.
                Assert.Equal("Grüße 😀" + Environment.NewLine + "ab" + Environment.NewLine, r.ReadAllText());
            }
        }

        [Fact]
        public void GlobalConfigKeepsTheExaminationsFolderAcrossInstances()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            // HOME points at the temp folder so the config file is written there; the finally
            // block restores the old value.
            Environment.SetEnvironmentVariable("HOME", dir);
            try
            {
                using (var config = new LTGlobalConfig())
                {
                    // Empty before any value has been set.
                    Assert.Equal("", config.GetExamTemplateDirectory());
                    config.SetExamTemplateDirectory("/data/Exams ü");
                }
                // A second instance reads what the first stored, non-ASCII letter included.
                using (var config = new LTGlobalConfig())
                {
                    Assert.Equal("/data/Exams ü", config.GetExamTemplateDirectory());
                    Assert.False(config.GetEnableSessionEncryption());
                }
                // The ini file lies under HOME in a fixed folder path.
                Assert.True(File.Exists(Path.Combine(dir, "My PolygraphPro", "Configuration", "LTGlobalConfig.ini")));
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }
    }
}
