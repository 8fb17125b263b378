/*
 * Reads a text file line by line through a native library and holds two unmanaged handles: a
 * reader object and a 65536-byte buffer that the library fills for each line. The constructor
 * allocates the buffer first and then creates the reader. ReadLine passes both handles to the
 * native call and copies the returned wide-character pointer into a managed string. ExamFileData
 * loops while IsOpen is true and Eof is false, then calls Close. Dispose or the finalizer releases
 * the reader and frees the buffer, once.
 */
using System;
using Common;

using System.Runtime.InteropServices;

namespace Session_Details_Designer
{
    public class CTextFileRead : IDisposable
    {
        /// <summary>
        /// Every import below uses the C calling convention; bool results are marshalled as one
        /// byte (I1) and TEXTENCODING as a four-byte integer (I4).
        /// </summary>
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFileRead_Create([MarshalAs(UnmanagedType.LPWStr)] string fileName);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileRead_Release(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFileRead_ReadLine(IntPtr obj, IntPtr buffer, int nBuffSize);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFileRead_Eof(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFileRead_Close(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool CTextFile_IsOpen(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern TEXTENCODING CTextFile_GetEncoding(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFile_Malloc([MarshalAs(UnmanagedType.I4)] int nBuffSize);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFile_Free(IntPtr obj);

        /// <summary>
        /// Native reader handle; zero before creation and after Dispose, which IsOpen and Dispose
        /// both test.
        /// </summary>
        IntPtr _myTextObject = IntPtr.Zero;
        /// <summary>
        /// Native line buffer reused by every ReadLine call, so each call overwrites the text of
        /// the previous line before it is copied out.
        /// </summary>
        IntPtr _myTextBuffer = IntPtr.Zero;

        bool disposed = false;

        public CTextFileRead(string fileName)
        {
            _myTextObject = IntPtr.Zero;
            _myTextBuffer = IntPtr.Zero;
            // The buffer is allocated before the reader, so a failed allocation throws before any
            // native reader exists.
            _myTextBuffer = CTextFile_Malloc(65536);
            if (_myTextBuffer == IntPtr.Zero)
                throw new OutOfMemoryException(MultiLang.ml.ml_string(44, "Unable to allocate memory for the read buffer."));
            _myTextObject = CTextFileRead_Create(fileName);
            // If this throws, the buffer is already allocated; the finalizer still runs for the
            // partly built object and frees it through Dispose(false).
            if (_myTextObject == IntPtr.Zero)
                throw new Exception(MultiLang.ml.ml_string(45, "Unable to create CTextFileRead object in LimestoneInternational DLL."));
        }
        ~CTextFileRead()
        {
            Dispose(false);
        }
        /// <summary>
        /// Returns false without a native call once the handle is zero, for example after Dispose.
        /// </summary>
        public bool IsOpen()
        {
            if (_myTextObject != IntPtr.Zero)
            {
                if (CTextFile_IsOpen(_myTextObject))
                    return true;
            }
            return false;
        }
        /// <summary>
        /// Passes the handle through without the zero check that IsOpen makes.
        /// </summary>
        public TEXTENCODING GetEncoding()
        {
            return CTextFile_GetEncoding(_myTextObject);
        }
        public string ReadLine()
        {
            IntPtr pWideString = CTextFileRead_ReadLine(_myTextObject, _myTextBuffer, 65535);
            // Marshal.PtrToStringUni copies the characters into a new managed string, so the
            // result stays valid when the next ReadLine reuses the buffer; a zero pointer gives
            // null.
            string sResult = Marshal.PtrToStringUni(pWideString);
            return sResult;
        }
        public bool Eof()
        {
            return CTextFileRead_Eof(_myTextObject);
        }
        /// <summary>
        /// Closes the file only; the reader object and the buffer stay allocated until Dispose.
        /// </summary>
        public void Close()
        {
            CTextFileRead_Close(_myTextObject);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Both the Dispose and the finalizer paths release the same unmanaged handles, as the
        /// class holds no managed resources. Zeroing each handle and setting the flag make later
        /// calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myTextObject != IntPtr.Zero)
                {
                    CTextFileRead_Release(_myTextObject);
                    _myTextObject = IntPtr.Zero;
                }
                if (_myTextBuffer != IntPtr.Zero)
                {
                    CTextFile_Free(_myTextBuffer);
                    _myTextBuffer = IntPtr.Zero;
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
    }
}
