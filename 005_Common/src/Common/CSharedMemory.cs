/*
 * Creates or opens a named shared memory region and maps it into this process, returning a raw
 * pointer that callers can cast to one of the nested sequential-layout structs. BindMemory keeps
 * the mapping handle and view pointer in static fields, so each call overwrites the pair from the
 * previous call. Any process that maps the same name sees the same bytes, so the field order,
 * types and Pack setting of each struct fix the byte offsets both sides read. The strcpy import
 * copies a managed string into one of the structs' fixed character buffers.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Common
{
    public class CSharedMemory
    {
        /// <summary>
        /// Static, so it is shared by every caller in the process; a second BindMemory call
        /// replaces it.
        /// </summary>
        private static IntPtr m_ptr;
        private static IntPtr m_hmap;

        /// <summary>
        /// Passing a handle of -1 asks Windows for a mapping backed by the paging file rather than
        /// a disk file; if a mapping with that name already exists, Windows opens the existing one.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "CreateFileMapping")]
        public static extern IntPtr CreateFileMapping(
                        IntPtr hFile,
                        IntPtr pAttributes,
                        uint flProtect,
                        uint dwMaximumSizeHigh,
                        uint dwMaximumSizeLow,
                        string pName);
        /// <summary>
        /// A byte count of zero maps the whole mapping object, from the offset given by the two
        /// offset arguments.
        /// </summary>
        [DllImport("Kernel32", EntryPoint = "MapViewOfFile")]
        public static extern IntPtr MapViewOfFile(
                        IntPtr hFileMappingObject,
                        uint dwDesiredAccess,
                        uint dwFileOffsetHigh,
                        uint dwFileOffsetLow,
                        IntPtr dwNumberOfBytesToMap);
        /// <summary>
        /// Calls wcscpy, which copies UTF-16 characters until the terminator and does no bounds
        /// check. The destination must therefore hold the source length plus one, so a 1024-char
        /// buffer takes at most 1023 characters.
        /// </summary>
        [DllImport("msvcrt.dll", EntryPoint = "wcscpy", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        unsafe public static extern char* strcpy(char* strDestination, string strSource);

        /// <summary>
        /// Only the low 32 bits of the size are used, with the high part passed as 0. For example,
        /// size 4096 gives a 4096-byte mapping, while a negative size becomes a very large unsigned
        /// value after the cast. When either Win32 call fails, the returned pointer is IntPtr.Zero.
        /// </summary>
        public static IntPtr BindMemory(string strname, int size)
        {
            uint PAGE_WRITECOPY = 0x00000008;
            uint FILE_MAP_READ = 0x00000004;
            uint FILE_MAP_WRITE = 0x00000002;
            uint FILE_MAP_COPY = 0x00000001;
            uint SECTION_EXTEND_SIZE = 0x00000010;
            // The OR works out to 0xF0000 plus 0x1F, which is 0xF001F.
            uint FILE_MAP_ALL_ACCESS = 0xF0000 | FILE_MAP_READ | FILE_MAP_WRITE | FILE_MAP_COPY | PAGE_WRITECOPY | SECTION_EXTEND_SIZE;
            m_hmap = CreateFileMapping(
            new IntPtr(-1),
            IntPtr.Zero,
            0x04, // windows choose to read and write (PAGE_READWRITE)
            0,
                           (uint)(size),
                           strname);
            m_ptr = MapViewOfFile(m_hmap, FILE_MAP_ALL_ACCESS, 0, 0, IntPtr.Zero);
            return m_ptr;
        }
        /// <summary>
        /// Each fixed char element takes 2 bytes, so every 1024-char buffer here occupies 2048
        /// bytes of the shared block.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
        unsafe public struct sharedVariables
        {
            public uint appStacker;
            public uint appLauncher;
            public uint appEditor;
            public uint appViewer;
            public uint appRuntime;
            public uint appFingerPrint;
            public uint appArchive;
            public uint globalSessionLogPointer;
            public bool allowedToUpdateFrontEndList;
            public bool fingerDone;
            public fixed char fingerBuffer[1024];

            public fixed char viewerBuffer[1024];
            public bool viewerBufReady;
            public fixed char editorBuffer[1024];
            public bool editorBufReady;
            public fixed char stackerBuffer[1024];
            public bool stackerBufReady;
            public bool runDone;
            public bool runLock;
            public uint runExamNumber;
            public uint runChartNumber;
            public fixed char runSubject[1024];
            public fixed char runExaminer[1024];
            public fixed char runDate[1024];
            public fixed char runSessionFolder[1024];
            public fixed char runField1[1024];
            public fixed char runField2[1024];
            public fixed char runField3[1024];
            public fixed char runField4[1024];
            public fixed char runField5[1024];
            public fixed char runExamFile[1024];

        }


        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
        unsafe public struct seqEditorSharedVariables
        {
            public uint windowHandle;
            public uint command;
            /// <summary>
            /// With Pack 8, this double is aligned to offset 8, after two 4-byte uints. Tracing the
            /// layout gives status at 16, rcommand at 20, rparameter at 24 and rstatus at 32, for a
            /// struct size of 40.
            /// </summary>
            public double parameter;
            public uint status;
            public uint rcommand;
            public double rparameter;
            public uint rstatus;
        }

        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
        unsafe public struct vatSharedVariables
        {
            public uint remoteEnabled;
            public uint windowHandle;
            public bool isVisible;
            public uint command;
            public double parameter;
            public uint status;
            public uint rcommand;
            public double rparameter;
            public uint rstatus;
            public double positionOutput;
            public double videoLength;
            /// <summary>
            /// Holds 512 UTF-16 characters in 1024 bytes, which leaves room for at most 511
            /// characters plus the terminator.
            /// </summary>
            public fixed char FilePath[512];
        }

        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Unicode)]
        unsafe public struct videoSharedVariables
        {
            public uint app1Video;
            public uint app2Video;
            public uint app3Video;
            public uint app4Video;
            public uint app5Video;
            public uint appRuntime;
            public uint appForceVideo;
            public uint appForceAudio;
            public uint allowedToUpdateFrontEndList;
            public uint appExtra4;
            public bool videoRunning;
            public bool videoOn;
            public bool videoFrameReady;
            public double videoFrame;
            public double video1Seconds;
            public double video2Seconds;
            public double video3Seconds;
            public double video4Seconds;
            public double video5Seconds;
            public fixed char video1FilePath[512];
            public fixed char newSessionPath[512];
            public fixed char newFileName[512];
            public fixed char video4FilePath[512];
            public fixed char video5FilePath[512];
            public fixed char runFilePath[512];
            public fixed char currentAnnotation[512];

            public bool annotationReady;
            public bool runRunning;
            public bool runRecording;
            public bool runIsVideo;
            public bool videoLoaded;
            public bool dictationMode;
            public bool chartRecording;
            public bool showAudioMeterOnVideo;
            /// <summary>
            /// Each of these three buffers holds a single char, so they have no room for a
            /// terminator after any text.
            /// </summary>
            public fixed char Red[1];
            public fixed char Green[1];
            public fixed char Blue[1];

        }
    }

}
