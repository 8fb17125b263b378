using Microsoft.Win32.SafeHandles;
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common
{
    /// <summary>
    /// A .Net wrapper to the CTextFile object in TorreRa.dll.
    /// </summary>
    public class CTextFileRead : IDisposable
    {
        /// <summary>
        /// Set once the native reader and buffer are released, so a second Dispose, or the
        /// finalizer after Dispose, does nothing.
        /// </summary>
        private bool disposed = false;

        #region Imports from the DLL
        // 3/27/18
        // https://docs.microsoft.com/en-us/dotnet/framework/interop/marshalling-different-types-of-strings#recommended-declaration-of-string-parameters-for-platform-invoke
        // https://docs.microsoft.com/en-us/dotnet/framework/interop/default-marshaling-for-strings
        // https://blogs.msdn.microsoft.com/shawnhar/2007/09/04/string-interop-tips-and-tricks/
        // Note: Difference between declaring a buffer parameter with [MarshalAs(UnmanagedType.LPWStr), Out]
        //                              vs StringBuilder output parameter. Former allows for pre-allocated buffer.

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFileRead_Create([MarshalAs(UnmanagedType.LPWStr)] string fileName);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileRead_Release(IntPtr obj);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFileRead_ReadLine(IntPtr obj, IntPtr buffer, int nBuffSize);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFileRead_Eof(IntPtr obj);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileRead_Close(IntPtr obj);
        /// <summary>
        /// The object is a CTextFile. Both CTextFileWrite and CTextFileRead are derived from CTextFile so the function name is same.
        /// </summary>
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFile_IsOpen(IntPtr obj);

        /// <summary>
        /// Returns the encoding of this file.
        /// The object is a CTextFile. Both CTextFileWrite and CTextFileRead are derived from CTextFile so the function name is same.
        /// </summary>
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern TEXTENCODING CTextFile_GetEncoding(IntPtr obj);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFile_Malloc([MarshalAs(UnmanagedType.I4)] int nBuffSize);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFile_Free(IntPtr obj);

        // The file is encrypted.
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFile_Encrypted(IntPtr obj);
        #endregion

        #region Member variables
        /// <summary>
        /// Handle to the native reader. It is zero before creation and after release, and only
        /// IsOpen checks for zero before calling the library.
        /// </summary>
        IntPtr _myTextObject = IntPtr.Zero;
        /// <summary>
        /// Native buffer the library reads each line into. It comes from CTextFile_Malloc, so it
        /// goes back through CTextFile_Free.
        /// </summary>
        IntPtr _myTextBuffer = IntPtr.Zero;
        #endregion

        #region Constructor and Destructor.
        /// <summary>
        /// Constructor.
        /// This will open a text file requested for reading.
        /// </summary>
        /// <param name="fileName"></param>
        public CTextFileRead(string fileName)
        {
            _myTextObject = IntPtr.Zero;
            _myTextBuffer = IntPtr.Zero;

            // Create a buffer for the read-line from the text file.
            _myTextBuffer = CTextFile_Malloc(1024 * 64);
            // The buffer is allocated before the reader. If reader creation then fails, the
            // constructor throws with the buffer still held, and only the finalizer frees it.
            if (_myTextBuffer == IntPtr.Zero)
                throw new OutOfMemoryException("Unable to allocate memory for the read buffer.");

            // Create the object to read the text file.
            _myTextObject = CTextFileRead_Create(fileName);
            if (_myTextObject == IntPtr.Zero)
                throw new Exception("Unable to create CTextFileRead object in TorreRa DLL.");
        }

        /// <summary>
        /// Runs only when Dispose was not called, and frees both native allocations.
        /// </summary>
        ~CTextFileRead()
        {
            Dispose(false);
        }
        #endregion

        #region Public Interfaces

        /// <summary>
        /// True if the file is open for reading.
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            // The handle is tested first, so a released reader reports false instead of handing
            // zero to the library.
            if (_myTextObject != IntPtr.Zero && CTextFile_IsOpen(_myTextObject) == true)
                return true;
            return false;
        }

        /// <summary>
        /// Get the encoding used in the text file.
        /// If the file has not yet been opened, this will return "TEXTENCODING_INVALID"
        /// </summary>
        /// <returns></returns>
        public TEXTENCODING GetEncoding()
        {
            return CTextFile_GetEncoding(_myTextObject);
        }

        /// <summary>
        /// Read a single line from this text file.
        /// </summary>
        /// <returns>The line read...  NULL if end-of-file</returns>
        public string ReadLine()
        {
            // PtrToStringUni copies the text into a managed string, so the returned line survives
            // later reads into the same buffer. A zero pointer becomes null.
            return Marshal.PtrToStringUni(CTextFileRead_ReadLine(_myTextObject, _myTextBuffer, 32766));
        }

        public String ReadAllText()
        {
            StringBuilder contents = new StringBuilder();
            // Eof is checked before each read, so an empty file gives an empty string. AppendLine
            // adds Environment.NewLine after every line, so the result always ends with a line
            // break.
            while (Eof() == false)
            {
                contents.AppendLine(ReadLine());
            }
            return contents.ToString();
        }

        /// <summary>
        /// True if the file has been read to the end.
        /// </summary>
        /// <returns></returns>
        public bool Eof()
        {
            return CTextFileRead_Eof(_myTextObject);
        }

        /// <summary>
        /// True if the file is encrypted.
        /// </summary>
        public bool Encrypted
        {
            get
            {
                return CTextFile_Encrypted(_myTextObject);
            }
        }

        /// <summary>
        /// Closes the CTextFile object.
        /// </summary>
        public void Close()
        {
            // The handle stays valid after Close. Dispose still has to release it.
            CTextFileRead_Close(_myTextObject);
        }

        /// <summary>
        /// Dispose of the CTextFile object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // Skips the finalizer, since the native memory is already released.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myTextObject != IntPtr.Zero)
                {
                    // The reader is released before the buffer is freed, the reverse of the order
                    // they were created in. Each field is zeroed at once so nothing is released
                    // twice.
                    CTextFileRead_Release(_myTextObject);
                    _myTextObject = IntPtr.Zero;
                }
                if (_myTextBuffer != IntPtr.Zero)
                {
                    CTextFile_Free(_myTextBuffer);
                    _myTextBuffer = IntPtr.Zero;
                }

                disposed = true;
            }
        }
        #endregion
    }
}
