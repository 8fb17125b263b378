/*
 * Exposes the native configuration object from LimestoneInternational as a disposable managed
 * class. A handle created in the constructor is passed to every getter and setter. The string
 * getters allocate a temporary 4096-size native buffer, let the native call fill it, copy the
 * result into a managed string and free the buffer before returning. Setters only pass values to
 * the native object; SaveConfiguration is a separate native call. Dispose or the finalizer
 * releases the handle once.
 */
using MultiLang;
using System;
using System.Runtime.InteropServices;

namespace QuestionEditor
{
    public class LTGlobalConfig : IDisposable
    {
        /// <summary>
        /// Stops the native handle from being released twice when Dispose is called and the
        /// finalizer later runs.
        /// </summary>
        bool disposed = false;

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfig_Create", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LTConfig_Create();

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfig_Release", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LTConfig_Release(System.IntPtr obj);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigSaveConfiguration", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LTConfigSaveConfiguration(System.IntPtr obj);

        /// <summary>
        /// The result is a one-byte boolean, hence the I1 marshalling.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigGetEnableSessionEncryption", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool LTConfigGetEnableSessionEncryption(System.IntPtr obj);

        /// <summary>
        /// The caller supplies a buffer and its size. The returned pointer is read as UTF-16 text.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigGetUserDefinedExaminationsFolder", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LTConfigGetUserDefinedExaminationsFolder(System.IntPtr obj, IntPtr buffer, Int32 nBuffSize);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigSetUserDefinedExaminationsFolder", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LTConfigSetUserDefinedExaminationsFolder(System.IntPtr obj, [MarshalAsAttribute(UnmanagedType.LPWStr)] string folderPath);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_Malloc", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CTextFile_Malloc([MarshalAsAttribute(UnmanagedType.I4)] Int32 nBuffSize);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "CTextFile_Free", CallingConvention = CallingConvention.Cdecl)]
        private static extern void CTextFile_Free(System.IntPtr obj);

        // TEXT TO SPEECH
        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigSetTextToSpeechVoice", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LTConfigSetTextToSpeechVoice(System.IntPtr obj, [MarshalAsAttribute(UnmanagedType.LPWStr)] string sVoice);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigGetTextToSpeechVoice", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LTConfigGetTextToSpeechVoice(System.IntPtr obj, IntPtr buffer, Int32 nBuffSize);

        /// <summary>
        /// The rate is passed as a plain int, with no range check on the managed side.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigSetTextToSpeechRate", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LTConfigSetTextToSpeechRate(System.IntPtr obj, int rate);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigGetTextToSpeechRate", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        private static extern Int32 LTConfigGetTextToSpeechRate(System.IntPtr obj);

        /// <summary>
        /// The flag goes out as a four-byte BOOL, while the matching getter reads back a single
        /// byte.
        /// </summary>
        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigSetTextToSpeechEnable", CallingConvention = CallingConvention.Cdecl)]
        private static extern void LTConfigSetTextToSpeechEnable(System.IntPtr obj, [MarshalAsAttribute(UnmanagedType.Bool)] bool bValue);

        [DllImportAttribute("LimestoneInternational", EntryPoint = "LTConfigGetTextToSpeechEnable", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool LTConfigGetTextToSpeechEnable(System.IntPtr obj);


        /// <summary>
        /// Opaque native configuration handle, cleared to zero on release.
        /// </summary>
        private IntPtr _myObject = System.IntPtr.Zero;
        
        public LTGlobalConfig()
        {
            _myObject = LTConfig_Create();

            if (_myObject == System.IntPtr.Zero)
            {
                throw new System.Exception(ml.ml_string(49, "Unable to create CConfigurationData object in LimestoneInternational DLL."));
            }
        }

        ~LTGlobalConfig()
        {
            this.Dispose(false);
        }

        public bool GetEnableSessionEncryption()
        {
            return LTConfigGetEnableSessionEncryption(_myObject);
        }

        /// <summary>
        /// The order matters here: allocate the buffer, call native code, copy the text with
        /// PtrToStringUni, then free. Freeing before the copy would leave the pointer reading
        /// released memory.
        /// </summary>
        public string GetExamTemplateDirectory()
        {
            IntPtr pTextBuffText = CTextFile_Malloc(4096);
            String myStrData = Marshal.PtrToStringUni(LTConfigGetUserDefinedExaminationsFolder(_myObject, pTextBuffText, 4096));

            // Runs on every successful call, so no buffer outlives the method. If PtrToStringUni
            // throws, this line is skipped.
            CTextFile_Free(pTextBuffText);

            return myStrData;
        }

        public void SetExamTemplateDirectory(string newFolder)
        {
            LTConfigSetUserDefinedExaminationsFolder(_myObject, newFolder);
        }

        public void SetTextToSpeechVoice(string sVoice)
        {
            LTConfigSetTextToSpeechVoice(_myObject, sVoice);
        }

        public void SaveConfiguration()
        {
            LTConfigSaveConfiguration(_myObject);
        }

        /// <summary>
        /// Uses the same allocate, fill, copy and free sequence as GetExamTemplateDirectory, also
        /// with a 4096 size.
        /// </summary>
        public string GetTextToSpeechVoice()
        {
            IntPtr pTextBuffData = CTextFile_Malloc(4096);
            String myStrData = Marshal.PtrToStringUni(LTConfigGetTextToSpeechVoice(_myObject, pTextBuffData, 4096));

            CTextFile_Free(pTextBuffData);

            return myStrData;
        }

        public void SetTextToSpeechRate(int rate)
        {
            LTConfigSetTextToSpeechRate(_myObject, rate);
        }

        public int GetTextToSpeechRate()
        {
            return LTConfigGetTextToSpeechRate(_myObject);
        }

        public void SetTextToSpeechEnable(bool bEnable)
        {
            LTConfigSetTextToSpeechEnable(_myObject, bEnable);
        }

        public bool GetTextToSpeechEnable()
        {
            return LTConfigGetTextToSpeechEnable(_myObject);
        }


        /// <summary>
        /// Releases the handle now and stops the finalizer from running the same cleanup again.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The disposing flag is unused. Releasing the native object and zeroing the field is the
        /// only cleanup, so it is the same from either path.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (_myObject != System.IntPtr.Zero)
                {
                    LTConfig_Release(_myObject);
                    _myObject = System.IntPtr.Zero;
                }

                this.disposed = true;
            }
        }
    }
}
