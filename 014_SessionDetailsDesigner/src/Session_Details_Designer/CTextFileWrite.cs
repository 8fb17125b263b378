/*
 * Writes text to a file through a native writer object that is created with a chosen encoding and
 * a cryptography on/off flag. Write, WriteEndl and WriteLine all forward to the one native handle,
 * and WriteLine is simply Write followed by WriteEndl. Dispose or the finalizer closes the native
 * file and then releases the handle, so a writer that was never closed is still closed before
 * release.
 */
using System;
using Common;

using System.Runtime.InteropServices;

namespace Session_Details_Designer
{
    public class CTextFileWrite : IDisposable
    {
        /// <summary>
        /// The file name and written strings are marshalled as UTF-16 (LPWStr), the encoding as a
        /// four-byte integer and the cryptography flag as one byte.
        /// </summary>
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFileWrite_Create([MarshalAs(UnmanagedType.LPWStr)] string fileName, 
                                                    [MarshalAs(UnmanagedType.I4)] TEXTENCODING encoding,
                                                    [MarshalAs(UnmanagedType.I1)] bool bUseCryptography);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_Release(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_Write(IntPtr obj, [MarshalAs(UnmanagedType.LPWStr)] string sData);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_WriteEndl(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFile_IsOpen(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileWrite_Close(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern TEXTENCODING CTextFile_GetEncoding(IntPtr obj);

        /// <summary>
        /// Native writer handle; zero only after Dispose, because the constructor throws instead of
        /// keeping a zero handle.
        /// </summary>
        IntPtr _myTextObject = IntPtr.Zero;
        bool disposed = false;

        public CTextFileWrite(string fileName, TEXTENCODING encoding, bool bUseCryptography)
        {
            // The encoding and the cryptography flag are fixed here for the life of the writer; no
            // method changes them later.
            _myTextObject = CTextFileWrite_Create(fileName, encoding, bUseCryptography);
            if (_myTextObject == IntPtr.Zero)
                throw new Exception(MultiLang.ml.ml_string(46, "Unable to create CTextFileWrite object in LimestoneInternational DLL."));
        }
        ~CTextFileWrite()
        {
            Dispose(false);
        }
        /// <summary>
        /// Returns false without a native call once Dispose has zeroed the handle.
        /// </summary>
        public bool IsOpen()
        {
            if (_myTextObject != IntPtr.Zero)
            {
                if( CTextFile_IsOpen(_myTextObject) )
                    return true;
            }
            return false;
        }
        public TEXTENCODING GetEncoding()
        {
            return CTextFile_GetEncoding(_myTextObject);
        }

        public void Write(string sData)
        {
            CTextFileWrite_Write(_myTextObject, sData);
        }
        public void WriteEndl()
        {
            CTextFileWrite_WriteEndl(_myTextObject);
        }
        /// <summary>
        /// Writes the text and then the line ending as two native calls; WriteLine("") writes only
        /// the line ending.
        /// </summary>
        public void WriteLine(string sData)
        {
            CTextFileWrite_Write(_myTextObject, sData);
            CTextFileWrite_WriteEndl(_myTextObject);
        }
        public void Close()
        {
            // Leaves the handle alive, so Dispose later calls the native close a second time
            // before releasing.
            CTextFileWrite_Close(_myTextObject);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // Close runs before Release so that the file is closed while the native object still
            // exists; the handle is then zeroed and the flag set, which makes repeated calls do
            // nothing.
            if (!this.disposed)
            {
                if (_myTextObject != IntPtr.Zero)
                {
                    CTextFileWrite_Close(_myTextObject);
                    CTextFileWrite_Release(_myTextObject);
                    _myTextObject = IntPtr.Zero;
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
    }
}
