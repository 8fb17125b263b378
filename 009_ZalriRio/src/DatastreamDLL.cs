/*
 * Declares the native entry points of Datastream.dll and wraps the buffer-based ones so that
 * callers can work with managed arrays and strings. Each wrapped read pins a 128-byte fixed buffer
 * held inside a class instance, passes its address to the native reader and, only when the native
 * call returns a positive value, copies the requested count of bytes into the caller's array. The
 * Polygraph, MMS and Paragon stream reads reuse one static buffer per device, so that buffer is
 * shared by every call on that device; the ADU reads allocate a fresh buffer on each call. The
 * serial-number getters turn a native wide-character pointer into a .NET string, and the ADU open
 * calls return IntPtr handles of the type that the read, write and close entry points take.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace ZalriRio
{
    /// <summary>
    /// Provides access to the LimeStone acquisition devices data stream.
    /// </summary>
    public class DatastreamDLL
    {
        #region LimeStone DataStream

        /// <summary>
        /// Every import uses Cdecl, so the caller pops the arguments, and SetLastError, so
        /// Marshal.GetLastWin32Error can read the native error code right after each call.
        /// </summary>
        [DllImport("Datastream.dll", EntryPoint = "StartPolygraphDataStream", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartPolygraphDatastream();

        [DllImport("Datastream.dll", EntryPoint = "StartMMSDataStream", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartMMSDatastream();

        [DllImport("Datastream.dll", EntryPoint = "StartParagonDataStream", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int StartParagonDatastream();

        /// <summary>
        /// This private overload takes a raw byte pointer, and the public ReadPolygraphDatastream
        /// below takes a byte array, so overload resolution picks the native one only inside the
        /// unsafe wrapper.
        /// </summary>
        [DllImport("Datastream.dll", EntryPoint = "ReadPolygraphDataStream", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int ReadPolygraphDatastream(byte* sBuffer, int nSize, int timeout);

        [DllImport("Datastream.dll", EntryPoint = "ReadMMSDataStream", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int ReadMMSDatastream(byte* sBuffer, int nSize, int timeout);

        [DllImport("Datastream.dll", EntryPoint = "ReadParagonDataStream", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private static extern unsafe int ReadParagonDatastream(byte* sBuffer, int nSize, int timeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLastPolyReadError();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetLastPolyOpenError();

        /// <summary>
        /// A StringBuilder is marshaled as a writable character buffer, ANSI by default because no
        /// CharSet is given, and its contents are copied back after the call.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int WritePolygraphAduDevice(StringBuilder sValue);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int WriteMMSAduDevice(StringBuilder sValue);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int WriteParagonDevice(StringBuilder sValue);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopPolygraphDataStream();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopMMSDataStream();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void StopParagonDataStream();

        /// <summary>
        /// With no MarshalAs attribute, the bool is passed as a four-byte Win32 BOOL, so true
        /// becomes 1 and false becomes 0.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern void SetPolygraphGSR(bool bHi);

        /// <summary>
        /// The native side writes the serial into the StringBuilder's buffer, so the caller sets
        /// its capacity before the call; that capacity fixes the size of the buffer handed over.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetPolygraphSerialNumber(StringBuilder sSerial);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetMMSSerialNumber(StringBuilder sSerial);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int GetParagonSerialNumber(StringBuilder sSerial);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsPolygraphAttached();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsMMSAttached();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsParagonAttached();

        /// <summary>
        /// Returning IntPtr instead of string stops the marshaler from freeing the returned memory
        /// with CoTaskMemFree; the public GetPolySerialNumber wrapper does the conversion with
        /// PtrToStringUni.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetPolySerial();

        [DllImport("Datastream.dll", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetParagonSerial();

        [DllImport("Datastream.dll", SetLastError = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr GetMMSSerial();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsPolygraphStarted();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsParagonStarted();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public static extern int IsMMSStarted();

        #endregion LimeStone DataStream

        #region LimeStone Direct Access

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static int EnumerateLTDevices();

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAduDevice(uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAduDeviceByProductId(int iProductId, uint iTimeout);

        /// <summary>
        /// The MarshalAs LPStr attribute overrides CharSet.Auto for this parameter, so the serial
        /// number always goes out as a null-terminated ANSI string.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAduDeviceBySerialNumber([MarshalAs(UnmanagedType.LPStr)] string psSerialNumber, uint iTimeout);

        /// <summary>
        /// This is private because callers go through ReadAduDevice, which supplies a pinned
        /// 128-byte buffer for the byte pointer.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private extern unsafe static int __ReadAduDevice(IntPtr hDevice,
            byte* Buffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, uint iTimeout);

        /// <summary>
        /// The string is marshaled as an ANSI char pointer under the default CharSet, so
        /// nNumberOfBytesToWrite counts single-byte characters.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static int __WriteAduDevice(IntPtr hDevice, string Buffer,
            uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static void __CloseAduDevice(IntPtr hDevice);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAdu232(uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAdu232ByProductId(int iProductId, uint iTimeout);

        /// <summary>
        /// This is private and takes a StringBuilder; the public overload of the same name further
        /// down accepts a plain string and wraps it.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private extern static IntPtr __OpenAdu232BySerialNumber(StringBuilder psSerialNumber, uint iTimeout);

        /// <summary>
        /// This is public and takes a raw pointer, so a caller can read directly into memory it has
        /// pinned itself, or go through ReadAdu232.
        /// </summary>
        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public unsafe extern static int __ReadAdu232(IntPtr hRS232,
            byte* lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static int __WriteAdu232(IntPtr hRS232, string Buffer,
            uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static void __CloseAdu232(IntPtr hRS232);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAduStream(uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAduStreamByProductId(int iProductId, uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static IntPtr __OpenAduStreamBySerialNumber([MarshalAs(UnmanagedType.LPStr)] string psSerialNumber, uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        private unsafe extern static int __ReadAduStream(IntPtr hStream,
            byte* lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, uint iTimeout);

        [DllImport("Datastream.dll", SetLastError = true, CallingConvention = CallingConvention.Cdecl)]
        public extern static void __CloseAduStream(IntPtr hStream);

        #endregion LimeStone Direct Access

        /// <summary>
        /// Wrapper functions
        /// </summary>
        private class ByteBufferWrapper
        {
            /// <summary>
            /// The buffer sits inside a class, so it lives on the managed heap and has to be pinned
            /// with a fixed statement before its address can go to native code.
            /// </summary>
            public ByteBuffer byteBuffer;
        }

        /// <summary>
        /// The fixed-size buffer puts 128 bytes inline in the struct, which gives the native reader
        /// one contiguous block.
        /// </summary>
        private unsafe struct ByteBuffer
        {
            /// <summary>
            /// At 128 bytes, this buffer bounds the byte count that any wrapper below can pass to a
            /// native reader.
            /// </summary>
            public fixed byte Buffer[128];
        }

        /// <summary>
        /// These static instances are shared by every call on the same device, so each read
        /// overwrites whatever bytes the previous read on that device left behind.
        /// </summary>
        private static ByteBufferWrapper localPolygraphBuff = new ByteBufferWrapper();
        private static ByteBufferWrapper localMMSBuff = new ByteBufferWrapper();
        private static ByteBufferWrapper localParagonBuff = new ByteBufferWrapper();

        /// <summary>
        /// Call the ReadPolygraphDatastream function to read the byte data from the Polygraph communications pipe.
        /// </summary>
        /// <param name="byteBuff">The _byteBuffer which contains the data from the Polygraph data stream.</param>
        /// <param name="timeout">The timeout value in milliseconds before the read is aborted.</param>
        /// <returns></returns>
        public static unsafe bool ReadPolygraphDatastream(byte[] byteBuff, int nSize, int timeout)
        {
            bool bRead = false;

            // Pinning the first element fixes the whole wrapper object in place until the block
            // ends, so the garbage collector cannot move it while native code writes into it.
            fixed (byte* pBuff = &localPolygraphBuff.byteBuffer.Buffer[0])
            {
                // The assignment inside the condition sets bRead to true only when the native call
                // returns a positive value; zero or a negative result leaves byteBuff untouched
                // and returns false.
                if (bRead = ReadPolygraphDatastream(pBuff, nSize, timeout) > 0)
                {
                    // The copy length is nSize, not the count the native call reported. For
                    // example, with nSize 8 and a return of 3, all 8 bytes are copied, and the
                    // last 5 hold whatever an earlier read left in the shared buffer. The caller's
                    // array must hold at least nSize elements, or an IndexOutOfRangeException is
                    // thrown.
                    for (int i = 0; i < nSize; i++)
                    {
                        byteBuff[i] = pBuff[i];
                    }
                }
            }
            return bRead;
        }

        /// <summary>
        /// Call the ReadMMSDatastream function to read the byte data from the MMS communications pipe.
        /// </summary>
        /// <param name="byteBuff">The _byteBuffer which contains the data from the data stream.</param>
        /// <param name="timeout">The timeout value in milliseconds before the read is aborted.</param>
        /// <returns></returns>
        public static unsafe bool ReadMMSDatastream(byte[] byteBuff, int nSize, int timeout)
        {
            bool bRead = false;

            // Pins the MMS buffer in the same way as the Polygraph read, so the two devices never
            // share storage.
            fixed (byte* pBuff = &localMMSBuff.byteBuffer.Buffer[0])
            {
                if (bRead = ReadMMSDatastream(pBuff, nSize, timeout) > 0)
                {
                    for (int i = 0; i < nSize; i++)
                    {
                        byteBuff[i] = pBuff[i];
                    }
                }
            }
            return bRead;
        }
        /// <summary>
        /// Follows the same pin, read and copy steps as ReadPolygraphDatastream, using the Paragon
        /// static buffer and native reader.
        /// </summary>
        public static unsafe bool ReadParagonDatastream(byte[] byteBuff, int nSize, int timeout)
        {
            bool bRead = false;

            fixed (byte* pBuff = &localParagonBuff.byteBuffer.Buffer[0])
            {
                if (bRead = ReadParagonDatastream(pBuff, nSize, timeout) > 0)
                {
                    for (int i = 0; i < nSize; i++)
                    {
                        byteBuff[i] = pBuff[i];
                    }
                }
            }
            return bRead;
        }

        /// <summary>
        /// Convert the LPWSTR string to a .NET string.
        /// </summary>
        /// <returns></returns>
        public static string GetPolySerialNumber()
        {
            // PtrToStringUni reads UTF-16 characters up to the first null terminator; if the
            // native call returns IntPtr.Zero, the result is null rather than an empty string.
            return Marshal.PtrToStringUni(GetPolySerial());
        }

        /// <summary>
        /// Convert the LPWSTR string to a .NET string.
        /// </summary>
        /// <returns></returns>
        public static string GetParagonSerialNumber()
        {
            // Uses the same UTF-16 conversion as GetPolySerialNumber, so a zero pointer from the
            // native call also yields null here.
            return Marshal.PtrToStringUni(GetParagonSerial());
        }

        /// <summary>
        /// Convert the LPWSTR string to a .NET string.
        /// </summary>
        /// <returns></returns>
        public static string GetMMSSerialNumber()
        {
            // Uses the same conversion for the MMS device; the pointer is read but never freed on
            // this side.
            return Marshal.PtrToStringUni(GetMMSSerial());
        }

        /// <summary>
        /// Wrapper functions
        /// </summary>
        public static unsafe bool ReadAduDevice(IntPtr hDevice, byte[] byteBuff, uint NumberOfBytesToRead,
            out uint NumberOfBytesRead, uint iTimeout)
        {
            // A new wrapper on each call starts zeroed, so unlike the stream reads, no bytes carry
            // over between calls.
            ByteBufferWrapper localBuff = new ByteBufferWrapper();

            bool bRead = false;

            fixed (byte* pBuff = &localBuff.byteBuffer.Buffer[0])
            {
                // The native call sets NumberOfBytesRead even when it fails, and the out parameter
                // passes that value straight through to the caller.
                if ((bRead = (__ReadAduDevice(hDevice, pBuff, NumberOfBytesToRead, out NumberOfBytesRead, iTimeout) > 0)) == true)
                {
                    // The loop copies NumberOfBytesToRead bytes rather than NumberOfBytesRead. For
                    // example, a request for 10 that yields 4 bytes copies 4 data bytes followed
                    // by 6 zeros from the fresh buffer.
                    for (int i = 0; i < NumberOfBytesToRead; i++)
                    {
                        byteBuff[i] = pBuff[i];
                    }
                }
            }
            return bRead;
        }

        /// <summary>
        /// This public overload has the same name as the private import and converts the string to
        /// a StringBuilder, which the import marshals as an ANSI character buffer.
        /// </summary>
        public static IntPtr __OpenAdu232BySerialNumber(string psSerialNumber, uint iTimeout)
        {
            return __OpenAdu232BySerialNumber(new StringBuilder(psSerialNumber), iTimeout);
        }



        /// <summary>
        /// The destination here is a caller-supplied pointer, so the caller must pin memory that
        /// holds at least NumberOfBytesToRead bytes before calling.
        /// </summary>
        public static unsafe bool ReadAdu232(IntPtr hDevice, byte* byteBuff, uint NumberOfBytesToRead,
            out uint NumberOfBytesRead, uint iTimeout)
        {
            ByteBufferWrapper localBuff = new ByteBufferWrapper();

            bool bRead = false;

            fixed (byte* pBuff = &localBuff.byteBuffer.Buffer[0])
            {
                if ((bRead = (__ReadAdu232(hDevice, pBuff, NumberOfBytesToRead, out NumberOfBytesRead, iTimeout) > 0)) == true)
                {
                    for (int i = 0; i < NumberOfBytesToRead; i++)
                    {
                        // Writes through the raw pointer with no bounds check, so the caller's
                        // memory size is the only limit on this copy.
                        byteBuff[i] = pBuff[i];
                    }
                }
            }
            return bRead;
        }

        /// <summary>
        /// Follows the same steps as ReadAduDevice with a stream handle: a fresh zeroed buffer, a
        /// copy only on a positive result, and NumberOfBytesToRead bytes copied.
        /// </summary>
        public static unsafe bool ReadAduStream(IntPtr hDevice, byte[] byteBuff, uint NumberOfBytesToRead,
            out uint NumberOfBytesRead, uint iTimeout)
        {
            ByteBufferWrapper localBuff = new ByteBufferWrapper();

            bool bRead = false;

            fixed (byte* pBuff = &localBuff.byteBuffer.Buffer[0])
            {
                if ((bRead = (__ReadAduStream(hDevice, pBuff, NumberOfBytesToRead, out NumberOfBytesRead, iTimeout) > 0)) == true)
                {
                    for (int i = 0; i < NumberOfBytesToRead; i++)
                    {
                        byteBuff[i] = pBuff[i];
                    }
                }
            }
            return bRead;
        }
    }
}
