/*
 * Wraps a native videoInputDLL object. The constructor creates the object, CameraCount asks it how
 * many cameras it sees, and the finalizer releases it when the garbage collector collects the
 * wrapper.
 */
using System;
using System.Runtime.InteropServices;

namespace ChartRecorderNET
{
    //==============================================================
    public class VideoInputDLL
    {
        [DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr VI_Create();
        [DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
        static extern void VI_Release(IntPtr obj);

        [DllImport("videoInputDLL", CallingConvention = CallingConvention.Cdecl)]
        [return: MarshalAs(UnmanagedType.I4)]
        static extern int VI_GetCameraCount(IntPtr obj);

        /// <summary>
        /// Handle to the native object, passed as the first argument to every native call after
        /// creation.
        /// </summary>
        IntPtr MyVI = IntPtr.Zero;

        public VideoInputDLL()
        {
            MyVI = VI_Create();
        }
        ~VideoInputDLL()
        {
            VI_Release(MyVI);
        }

        //-------------------------------------------------------------
        public int CameraCount
        {
            get
            {
                return VI_GetCameraCount(MyVI);
            }
        }
    }
};
