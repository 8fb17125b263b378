// Stand-in for Kennedy.ManagedHooks (the global low-level keyboard hook ChartRecorder installs):
// it hooks this application's own key messages, through a message filter, and hands each key
// down/up to the KeyboardEvent handler. Every key then goes on to its window as usual.
using System;
using System.Windows.Forms;

namespace Kennedy.ManagedHooks
{
    public enum KeyboardEvents { KeyDown, KeyUp, SysKeyDown, SysKeyUp }

    public class KeyboardHook : IMessageFilter, IDisposable
    {
        public delegate IntPtr KeyboardEventHandler(KeyboardEvents kEvent, Keys key);
        public event KeyboardEventHandler KeyboardEvent;

        public void InstallHook() { Application.AddMessageFilter(this); }
        public void UninstallHook() { Application.RemoveMessageFilter(this); }
        public void Dispose() { UninstallHook(); }

        public bool PreFilterMessage(ref Message m)
        {
            KeyboardEventHandler handler = KeyboardEvent;
            // WM_KEYDOWN 0x100, WM_KEYUP 0x101, WM_SYSKEYDOWN 0x104, WM_SYSKEYUP 0x105
            if (handler != null && (m.Msg == 0x100 || m.Msg == 0x101 || m.Msg == 0x104 || m.Msg == 0x105))
            {
                KeyboardEvents kEvent = m.Msg == 0x100 ? KeyboardEvents.KeyDown : m.Msg == 0x101 ? KeyboardEvents.KeyUp
                                      : m.Msg == 0x104 ? KeyboardEvents.SysKeyDown : KeyboardEvents.SysKeyUp;
                handler(kEvent, (Keys)((int)(long)m.WParam & 0xFFFF));
            }
            return false;
        }
    }

    public class KeyboardTracking : KeyboardHook
    {
    }
}
