/*
 * Wraps a native configuration object and exposes the session-encryption setting and the
 * user-defined examinations folder. The constructor creates the handle, and Dispose or the
 * finalizer releases it once. GetExamTemplateDirectory takes a 4096-sized native buffer for each
 * call, copies the returned wide-character text and then frees the buffer, so no buffer outlives
 * the call.
 */
using System;

using System.Runtime.InteropServices;

namespace Session_Details_Designer
{
    public class LTGlobalConfig : IDisposable
    {
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr LTConfig_Create();
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void LTConfig_Release(IntPtr obj);
        /// <summary>
        /// The native bool is marshalled as a single byte (I1).
        /// </summary>
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        static extern bool LTConfigGetEnableSessionEncryption(IntPtr obj);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr LTConfigGetUserDefinedExaminationsFolder(IntPtr obj, IntPtr buffer, int nBuffSize);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void LTConfigSetUserDefinedExaminationsFolder(IntPtr obj, [MarshalAs(UnmanagedType.LPWStr)] string folderPath);

        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr CTextFile_Malloc([MarshalAs(UnmanagedType.I4)] int nBuffSize);
        [DllImport("LimestoneInternational", CallingConvention = CallingConvention.Cdecl)]
        static extern void CTextFile_Free(IntPtr obj);

        /// <summary>
        /// Native configuration handle, shared by every getter and setter; it is zeroed only by
        /// Dispose.
        /// </summary>
        IntPtr _myObject = IntPtr.Zero;
        bool disposed = false;

        public LTGlobalConfig()
        {
            _myObject = LTConfig_Create();
            // The constructor throws instead of keeping a zero handle, so every method after
            // construction has a live object.
            if (_myObject == IntPtr.Zero)
                throw new Exception(MultiLang.ml.ml_string(47, "Unable to create CConfigurationData object in LimestoneInternational DLL."));
        }
        ~LTGlobalConfig()
        {
            Dispose(false);
        }

        public bool GetEnableSessionEncryption()
        {
            return LTConfigGetEnableSessionEncryption(_myObject);
        }
        public string GetExamTemplateDirectory()
        {
            IntPtr p = CTextFile_Malloc(4096);
            // Marshal.PtrToStringUni copies the characters into a managed string before
            // CTextFile_Free runs, so the result stays valid after the buffer is freed.
            string s = Marshal.PtrToStringUni(LTConfigGetUserDefinedExaminationsFolder(_myObject, p, 4096));
            CTextFile_Free(p);
            return s;
        }
        public void SetExamTemplateDirectory(string newFolder)
        {
            // The folder path is passed as a UTF-16 string; the method returns nothing, so success
            // cannot be checked here.
            LTConfigSetUserDefinedExaminationsFolder(_myObject, newFolder);
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        protected virtual void Dispose(bool disposing)
        {
            // The flag and the zeroed handle make repeated Dispose calls, or a finalizer after
            // Dispose, do nothing.
            if (!this.disposed)
            {
                if (_myObject != IntPtr.Zero)
                {
                    LTConfig_Release(_myObject);
                    _myObject = IntPtr.Zero;
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
    }
}
