// Stands in for the Xceed Zip ActiveX control (AxXceedZipLib.AxXceedZip, XceedZipLib enums), which cannot be
// had. Written from the caller (011 PDFConversion): unzipping is handed on to System.IO.Compression. The
// licence call accepts no key (none is made). Only unzipping of the whole archive is done; the extra-header
// setting and the disk requests of spanned archives are kept, not acted on.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace XceedZipLib
{
    [Flags]
    public enum xcdExtraHeader { xehNone = 0, xehSecurityDescriptor = 1 }

    /// <summary>Unzip results; anything other than xerSuccess is a failure (reported by its number).</summary>
    public enum xcdError { xerSuccess = 0 }
}

namespace AxXceedZipLib
{
    using XceedZipLib;

    public class _IXceedZipEvents_InsertDiskEvent { public bool bDiskInserted; }
    public class _IXceedZipEvents_UnzipPreprocessingFileEvent { public string sDestFilename; }
    public class _IXceedZipEvents_GlobalStatusEvent { public int nBytesPercent; }
    public class _IXceedZipEvents_ProcessCompletedEvent { }
    public delegate void _IXceedZipEvents_InsertDiskEventHandler(object sender, _IXceedZipEvents_InsertDiskEvent e);
    public delegate void _IXceedZipEvents_UnzipPreprocessingFileEventHandler(object sender, _IXceedZipEvents_UnzipPreprocessingFileEvent e);
    public delegate void _IXceedZipEvents_GlobalStatusEventHandler(object sender, _IXceedZipEvents_GlobalStatusEvent e);
    public delegate void _IXceedZipEvents_ProcessCompletedEventHandler(object sender, _IXceedZipEvents_ProcessCompletedEvent e);

    public class AxXceedZip : Control, ISupportInitialize
    {
        public event _IXceedZipEvents_InsertDiskEventHandler InsertDisk;
        public event _IXceedZipEvents_UnzipPreprocessingFileEventHandler UnzipPreprocessingFile;
        public event _IXceedZipEvents_GlobalStatusEventHandler GlobalStatus;
        public event _IXceedZipEvents_ProcessCompletedEventHandler ProcessCompleted;

        public AxHost.State OcxState { get; set; }
        public xcdExtraHeader IgnoredExtraHeaders { get; set; }
        public bool ProcessSubfolders { get; set; }
        public bool PreservePaths { get; set; }
        public bool SkipIfExisting { get; set; }
        public bool Abort { get; set; }
        public string ZipFilename { get; set; } = "";
        public string UnzipToFolder { get; set; } = "";
        readonly List<string> patterns = new List<string>();

        /// <summary>The file patterns to take from the archive ("*" for all); setting it replaces the list.</summary>
        public string FilesToProcess
        {
            get { return string.Join("|", patterns); }
            set { patterns.Clear(); if (value.Length > 0) patterns.Add(value); }
        }

        public void AddFilesToProcess(string pattern) { patterns.Add(pattern); }

        /// <summary>No licence key is known here: every key is refused.</summary>
        public bool License(string key) { return false; }

        public void BeginInit() { }
        public void EndInit() { }

        /// <summary>
        /// Writes the archive's files matching the patterns under UnzipToFolder (with their folders when
        /// PreservePaths is set), each destination offered first to UnzipPreprocessingFile.
        /// </summary>
        public xcdError Unzip()
        {
            try
            {
                var match = patterns.Select(p => new Regex("^" + Regex.Escape(p).Replace("\\*", ".*").Replace("\\?", ".") + "$", RegexOptions.IgnoreCase)).ToList();
                using (ZipArchive zip = ZipFile.OpenRead(ZipFilename))
                {
                    var entries = zip.Entries.Where(e => e.Name.Length > 0 && (ProcessSubfolders || !e.FullName.Contains('/'))
                        && match.Any(m => m.IsMatch(e.Name))).ToList();
                    long total = Math.Max(1, entries.Sum(e => e.Length)), done = 0;
                    foreach (ZipArchiveEntry entry in entries)
                    {
                        if (Abort) break;
                        string relative = PreservePaths ? entry.FullName.Replace('/', '\\') : entry.Name;
                        var pre = new _IXceedZipEvents_UnzipPreprocessingFileEvent { sDestFilename = UnzipToFolder.TrimEnd('\\', '/') + "\\" + relative };
                        UnzipPreprocessingFile?.Invoke(this, pre);
                        if (!(SkipIfExisting && File.Exists(pre.sDestFilename)))
                        {
                            Directory.CreateDirectory(Path.GetDirectoryName(pre.sDestFilename.Replace('\\', Path.DirectorySeparatorChar)));
                            entry.ExtractToFile(pre.sDestFilename.Replace('\\', Path.DirectorySeparatorChar), true);
                        }
                        done += entry.Length;
                        GlobalStatus?.Invoke(this, new _IXceedZipEvents_GlobalStatusEvent { nBytesPercent = (int)(100 * done / total) });
                    }
                }
                ProcessCompleted?.Invoke(this, new _IXceedZipEvents_ProcessCompletedEvent());
                return xcdError.xerSuccess;
            }
            catch (Exception)
            {
                return (xcdError)1;
            }
        }
    }
}
