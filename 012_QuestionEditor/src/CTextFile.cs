/*
 * Wraps native text-file reader and writer objects from the LimestoneInternational library in
 * disposable managed classes. Each class gets an opaque handle in its constructor and passes it to
 * every P/Invoke call. The reader also owns a native line buffer from CTextFile_Malloc, which it
 * reuses for every ReadLine. Callers construct an object, check IsOpen, read or write, then Close
 * and Dispose. Dispose or the finalizer releases the native resources once, guarded by the
 * disposed flag.
 */
using System;
using System.Runtime.InteropServices;
using MultiLang;
using Common;

namespace QuestionEditor
{
    /// <summary>
    /// Reads a text file line by line through a native object. It keeps one native buffer for its
    /// lifetime instead of allocating one per line.
    /// </summary>
    public class CTextFileRead : IDisposable
    {
        /// <summary>
        /// Set once native cleanup has run, so a later Dispose call or the finalizer does not
        /// release the handle or free the buffer again.
        /// </summary>
        bool disposed = false;

        /// <summary>
        /// The file name goes to native code as a null-terminated UTF-16 string. A zero return
        /// means the native object could not be created, and the constructor checks for that.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileRead_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CTextFileRead_Create([MarshalAsAttribute(UnmanagedType.LPWStr)]string fileName);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileRead_Release", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFileRead_Release(System.IntPtr obj);

        /// <summary>
        /// Fills the supplied buffer and returns a pointer to UTF-16 text, which ReadLine copies
        /// into a managed string.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileRead_ReadLine", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CTextFileRead_ReadLine(System.IntPtr obj, IntPtr buffer, Int32 nBuffSize);

        /// <summary>
        /// The native result is a one-byte boolean, so it is marshalled as I1 rather than the
        /// default four-byte BOOL.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileRead_Eof", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool CTextFileRead_Eof(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileRead_Close", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFileRead_Close(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_IsOpen", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool CTextFile_IsOpen(System.IntPtr obj);

        /// <summary>
        /// The encoding travels as a four-byte integer and is mapped onto the TEXTENCODING enum.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_GetEncoding", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern TEXTENCODING CTextFile_GetEncoding(System.IntPtr obj);

        /// <summary>
        /// Memory from CTextFile_Malloc is handed back through CTextFile_Free. Dispose and the
        /// config class both follow this pairing.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_Malloc", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CTextFile_Malloc([MarshalAsAttribute(UnmanagedType.I4)]Int32 nBuffSize);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_Free", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFile_Free(System.IntPtr obj);

        /// <summary>
        /// Opaque native reader handle. Zero means not created or already released.
        /// </summary>
        private IntPtr _myTextObject = System.IntPtr.Zero;
        /// <summary>
        /// Native buffer owned by this instance, passed to every ReadLine call and freed in
        /// Dispose.
        /// </summary>
        private IntPtr _myTextBuffer = System.IntPtr.Zero;

        public CTextFileRead(string fileName)
        {
            _myTextObject = System.IntPtr.Zero;
            _myTextBuffer = System.IntPtr.Zero;

            // The buffer is requested first, with 2 * 32768 = 65536 as the size. A failed
            // allocation therefore throws before any native file object exists.
            _myTextBuffer = CTextFile_Malloc(2 * 32768);

            if (_myTextBuffer == System.IntPtr.Zero)
            {
                throw new System.OutOfMemoryException(ml.ml_string(46, "Unable to allocate memory for the read buffer."));
            }

            _myTextObject = CTextFileRead_Create(fileName);

            if (_myTextObject == System.IntPtr.Zero)
            {
                // If this throws, the buffer is already allocated. The finalizer still runs on the
                // partly built object and frees the buffer through Dispose(false).
                throw new System.Exception(ml.ml_string(47, "Unable to create CTextFileRead object in LimestoneInternational DLL."));
            }
        }

        /// <summary>
        /// Safety net for callers that never call Dispose: it runs the same native cleanup.
        /// </summary>
        ~CTextFileRead()
        {
            this.Dispose(false);
        }

        /// <summary>
        /// The only member here that checks the handle for zero first, so it returns false after
        /// Dispose instead of calling native code.
        /// </summary>
        public bool IsOpen()
        {
            if (_myTextObject != System.IntPtr.Zero)
            {
                if (CTextFile_IsOpen(_myTextObject) == true)
                {
                    return true;
                }
            }

            return false;
        }

        public TEXTENCODING GetEncoding()
        {
            TEXTENCODING myEncoding = CTextFile_GetEncoding(_myTextObject);

            return myEncoding;
        }

        public String ReadLine()
        {
            // The same instance buffer is overwritten on each call with a size of 65535. Each line
            // must be copied out before the next read.
            IntPtr dataPtr = CTextFileRead_ReadLine(_myTextObject, _myTextBuffer, 65535);
            // PtrToStringUni copies up to the first null character into a new managed string. A
            // zero pointer yields null.
            String myText = Marshal.PtrToStringUni(dataPtr);

            return myText;
        }

        public bool Eof()
        {
            return CTextFileRead_Eof(_myTextObject);
        }

        public void Close()
        {
            CTextFileRead_Close(_myTextObject);
        }

        /// <summary>
        /// Public disposal: releases native resources now and then stops the finalizer from
        /// repeating the work.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is not consulted: the same native release runs from both Dispose and
        /// the finalizer, because only unmanaged resources are held.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myTextObject != System.IntPtr.Zero)
                {
                    // The reader is released without a separate Close call here; the writer's
                    // Dispose does call Close.
                    CTextFileRead_Release(_myTextObject);
                    _myTextObject = System.IntPtr.Zero;
                }

                if (_myTextBuffer != System.IntPtr.Zero)
                {
                    CTextFile_Free(_myTextBuffer);
                    _myTextBuffer = System.IntPtr.Zero;
                }

                this.disposed = true;
            }
        }
    }


    /// <summary>
    /// Writes text to a file through a native writer object. The encoding and the cryptography flag
    /// are fixed when the object is created.
    /// </summary>
    public class CTextFileWrite : IDisposable
    {
        bool disposed = false;

        /// <summary>
        /// bUseCryptography is marshalled as a single byte. The encoding is sent as a four-byte
        /// integer.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileWrite_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CTextFileWrite_Create([MarshalAsAttribute(UnmanagedType.LPWStr)]string fileName, [MarshalAsAttribute(UnmanagedType.I4)] TEXTENCODING encoding, [MarshalAsAttribute(UnmanagedType.I1)]bool bUseCryptography);
    
        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileWrite_Release", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFileWrite_Release(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileWrite_Write", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFileWrite_Write(System.IntPtr obj, [MarshalAsAttribute(UnmanagedType.LPWStr)]string sData);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileWrite_WriteEndl", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFileWrite_WriteEndl(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_IsOpen", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool CTextFile_IsOpen(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFileWrite_Close", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFileWrite_Close(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_GetEncoding", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern TEXTENCODING CTextFile_GetEncoding(System.IntPtr obj);

        /// <summary>
        /// Opaque native writer handle. Zero means not created or already released.
        /// </summary>
        private IntPtr _myTextObject = System.IntPtr.Zero;

        public CTextFileWrite(string fileName, TEXTENCODING encoding, bool bUseCryptography)
        {
            _myTextObject = CTextFileWrite_Create(fileName, encoding, bUseCryptography);

            if (_myTextObject == System.IntPtr.Zero)
            {
                throw new System.Exception(ml.ml_string(48, "Unable to create CTextFileWrite object in LimestoneInternational DLL."));
            }
        }

        ~CTextFileWrite()
        {
            this.Dispose(false);
        }


        /// <summary>
        /// Returns false without calling native code once the handle has been cleared by Dispose.
        /// </summary>
        public bool IsOpen()
        {
            if (_myTextObject != System.IntPtr.Zero)
            {
                if (CTextFile_IsOpen(_myTextObject) == true)
                {
                    return true;
                }
            }

            return false;
        }

        public TEXTENCODING GetEncoding()
        {
            TEXTENCODING myEncoding = CTextFile_GetEncoding(_myTextObject);

            return myEncoding;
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
        /// Same as calling Write and then WriteEndl, in that order.
        /// </summary>
        public void WriteLine(string sData)
        {
            CTextFileWrite_Write(_myTextObject, sData);
            CTextFileWrite_WriteEndl(_myTextObject);
        }

        public void Close()
        {
            CTextFileWrite_Close(_myTextObject);
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// As with the reader, disposing is ignored and both paths run the same native cleanup.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myTextObject != System.IntPtr.Zero)
                {
                    // Close runs before Release, so a writer that is only disposed is still
                    // closed. If Close was already called explicitly, it is called a second time
                    // here.
                    CTextFileWrite_Close(_myTextObject);
                    CTextFileWrite_Release(_myTextObject);
                    _myTextObject = System.IntPtr.Zero;
                }

                this.disposed = true;
            }
        }


    }
}
