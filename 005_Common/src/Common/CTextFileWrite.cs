using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Common
{
    /// <summary>
    /// A .Net wrapper to the CTextFile object in TorreRa.dll.
    /// </summary>
    public class CTextFileWrite : IDisposable
    {
        /// <summary>
        /// Set once the native writer is released, so a second Dispose, or the finalizer after
        /// Dispose, does nothing.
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
        static extern IntPtr CTextFileWrite_Create([MarshalAs(UnmanagedType.LPWStr)] string fileName,
            [MarshalAs(UnmanagedType.I4)] TEXTENCODING encoding,
            [MarshalAs(UnmanagedType.I1)] bool bUseCryptography);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_Release(IntPtr obj);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_Write(IntPtr obj, [MarshalAs(UnmanagedType.LPWStr)] string sData);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_WriteEndl(IntPtr obj);

        /// <summary>
        /// The object is a CTextFile. Both CTextFileWrite and CTextFileRead are derived from CTextFile so the function name is same.
        /// </summary>
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFile_IsOpen(IntPtr obj);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_Close(IntPtr obj);
        /// <summary>
        /// Returns the encoding of this file.
        /// The object is a CTextFile. Both CTextFileWrite and CTextFileRead are derived from CTextFile so the function name is same.
        /// </summary>
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern TEXTENCODING CTextFile_GetEncoding(IntPtr obj);

        #endregion

        #region Member variables
        /// <summary>
        /// Handle to the native writer. The constructor throws rather than leave it zero, so it is
        /// zero only after Dispose.
        /// </summary>
        IntPtr _myTextObject = IntPtr.Zero;
        #endregion

        #region Constructor and Destructor.
        /// <summary>
        /// Constructor.
        /// This will open a text file requested for writing.
        /// </summary>
        /// <param name="fileName"></param>
        public CTextFileWrite(String fileName, TEXTENCODING encoding, bool bUseCryptography)
        {
            // The encoding and the encryption switch are fixed at creation. No member below
            // changes them later.
            _myTextObject = CTextFileWrite_Create(fileName, encoding, bUseCryptography);  // Create the CTextFileWrite object in the DLL.
            if (_myTextObject == IntPtr.Zero)
                throw new Exception("Unable to create CTextFileWrite object in TorreRa DLL.");
        }

        /// <summary>
        /// Reached only when Dispose was not called.
        /// </summary>
        ~CTextFileWrite()
        {
            Dispose(false);
        }
        #endregion

        #region Public Interfaces

        /// <summary>
        /// True if the file is open for writing.
        /// </summary>
        /// <returns></returns>
        public bool IsOpen()
        {
            // Same check as the reader: a zero handle reports false without calling the library.
            return (_myTextObject != IntPtr.Zero && CTextFile_IsOpen(_myTextObject) == true) ? true : false;
        }

        /// <summary>
        /// Get the encoding requested for this file.
        /// If the file has not yet been opened, this will return "TEXTENCODING_INVALID"
        /// </summary>
        /// <returns></returns>
        public TEXTENCODING GetEncoding()
        {
            return CTextFile_GetEncoding(_myTextObject);
        }

        /// <summary>
        /// Write some data to the text file.
        /// </summary>
        /// <param name="sData"></param>
        public void Write(String sData)
        {
            CTextFileWrite_Write(_myTextObject, sData);
        }

        /// <summary>
        /// Write an end-of-line character to the text file.
        /// </summary>
        public void WriteEndl()
        {
            CTextFileWrite_WriteEndl(_myTextObject);
        }

        /// <summary>
        /// Equivalent to Write followed by WriteEndl. The end-of-line is written even for an empty
        /// string.
        /// </summary>
        public void WriteLine(String sData)
        {
            CTextFileWrite_Write(_myTextObject, sData);
            CTextFileWrite_WriteEndl(_myTextObject);
        }

        /// <summary>
        /// Closes the CTextFile object.
        /// </summary>
        public void Close()
        {
            // The handle stays valid after Close. Dispose closes again before releasing, so
            // calling Close first is optional for callers.
            CTextFileWrite_Close(_myTextObject);
        }

        /// <summary>
        /// Dispose of the CTextFile object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myTextObject != IntPtr.Zero)
                {
                    // Closing before release means a writer disposed without an explicit Close is
                    // still closed.
                    CTextFileWrite_Close(_myTextObject);
                    CTextFileWrite_Release(_myTextObject);
                    _myTextObject = IntPtr.Zero;
                }

                disposed = true;
            }
        }
        #endregion
    }
}
