/*
 * Wraps a native configuration object from the TorreRa library in a disposable .NET class. The
 * constructor creates the native object and keeps its handle, which each getter and setter then
 * passes to a native export. The exam-folder getter borrows a 4096-size unmanaged buffer from the
 * library's allocator, lets the native call fill it, copies the result into a managed string and
 * frees the buffer. Dispose or the finalizer releases the native object once and zeroes the
 * handle.
 */
using System;
using System.Runtime.InteropServices;

namespace Common
{
    /// <summary>
    /// A .Net wrapper to the CConfigurationData object in TorreRa.dll,
    /// the in-memory repository for global configuration data.
    /// </summary>
    public class LTGlobalConfig : IDisposable
    {
        /// <summary>
        /// Set after the first release so later Dispose calls do nothing and the native object is
        /// not released twice.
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
        static extern IntPtr LTConfig_Create();


        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void LTConfig_Release(IntPtr obj);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool LTConfigGetEnableSessionEncryption(IntPtr obj);

        /// <summary>
        /// The returned pointer is read by the caller as a null-terminated UTF-16 string; the size
        /// passed matches the allocation made in the getter.
        /// </summary>
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr LTConfigGetUserDefinedExaminationsFolder(IntPtr obj, IntPtr buffer, int nBuffSize);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void LTConfigSetUserDefinedExaminationsFolder(IntPtr obj, [MarshalAs(UnmanagedType.LPWStr)] string folderPath);


        /// <summary>
        /// Buffers from this allocator are returned with CTextFile_Free, not with Marshal's free
        /// methods.
        /// </summary>
        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFile_Malloc([MarshalAs(UnmanagedType.I4)] int nBuffSize);

        [DllImport("TorreRa", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFile_Free(IntPtr obj);

        #endregion

        #region Member variables
        /// <summary>
        /// Native handle; zero means it was never created or has already been released.
        /// </summary>
        IntPtr _myObject = IntPtr.Zero;
        #endregion


        #region Constructor and Destructor.
        /// <summary>
        /// Constructor
        /// </summary>
        public LTGlobalConfig()
        {
            _myObject = IntPtr.Zero;

            // Create the configuration object.
            _myObject = LTConfig_Create();
            // A zero handle means creation failed; throwing here leaves nothing for Dispose to
            // release.
            if (_myObject == IntPtr.Zero)
                throw new Exception("Unable to create CConfigurationData object in TorreRa DLL.");
        }

        ~LTGlobalConfig()
        {
            // Dispose(bool) ignores its flag, so the finalizer path releases the native object the
            // same way an explicit Dispose does.
            Dispose(false);
        }
        #endregion


        #region Public Interfaces


        public bool GetEnableSessionEncryption()
        {
            return LTConfigGetEnableSessionEncryption(_myObject);
        }


        public string GetExamTemplateDirectory()
        {
            IntPtr pBuffer = CTextFile_Malloc(4096);
            // The string is copied into managed memory before the buffer is freed on the next
            // line; a zero return pointer yields null.
            string sRetVal = Marshal.PtrToStringUni(LTConfigGetUserDefinedExaminationsFolder(_myObject, pBuffer, 4096));
            CTextFile_Free(pBuffer);
            return sRetVal;
        }


        public void SetExamTemplateDirectory(string newFolder)
        {
            // The folder path is marshalled as a UTF-16 string only for the duration of this call.
            LTConfigSetUserDefinedExaminationsFolder(_myObject, newFolder);
        }


        public void Dispose()
        {
            Dispose(true);
            // Once the native object is released, the finalizer has nothing left to do, so it is
            // skipped.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myObject != IntPtr.Zero)
                {
                    LTConfig_Release(_myObject);
                    _myObject = IntPtr.Zero;
                }
                disposed = true;
            }
        }
        #endregion
    }
}
