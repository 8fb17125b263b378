using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Lorronix.IO.TextEditor
{
    /// <summary>The word processor a TextEditorIO drives.</summary>
    public enum TextEditorIOMode
    {
        MsWord,
        WordPad,
        Hidden
    }

    /// <summary>The ShowWindow commands the callers use.</summary>
    public enum nCmdShow : uint
    {
        SW_SHOW = 5,
        SW_RESTORE = 9
    }

    /// <summary>
    /// Opens a document in Microsoft Word or WordPad, run as a separate process, and lets the
    /// caller place, raise, paste into and close that editor's window.
    /// </summary>
    public class TextEditorIO
    {
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(IntPtr hWnd, uint nCmdShow);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(IntPtr hWnd);
        [DllImport("user32.dll")]
        static extern bool MoveWindow(IntPtr hWnd, int x, int y, int width, int height, bool repaint);

        Process _editor;

        public TextEditorIO()
        {
            CurrentEditor = TextEditorIOMode.WordPad;
        }

        public TextEditorIOMode CurrentEditor { get; private set; }

        public void SelectEditorToUse(TextEditorIOMode mode)
        {
            CurrentEditor = mode;
        }

        public bool IsProcessRunning()
        {
            return _editor != null && !_editor.HasExited;
        }

        /// <summary>
        /// Starts the current editor on the document. When the editor program cannot be started,
        /// no process is running afterwards (IsProcessRunning is false).
        /// </summary>
        public void OpenDocument(string sFileName)
        {
            CloseDocument();
            try
            {
                _editor = Process.Start(CurrentEditor == TextEditorIOMode.MsWord ? "winword.exe" : "wordpad.exe", "\"" + sFileName + "\"");
                if (_editor != null) _editor.WaitForInputIdle(10000);
            }
            catch (Win32Exception)
            {
                _editor = null;
            }
        }

        /// <summary>Asks the editor to close (it may ask to save) and waits until it has.</summary>
        public void CloseDocument()
        {
            if (IsProcessRunning())
            {
                _editor.CloseMainWindow();
                _editor.WaitForExit();
            }
            _editor = null;
        }

        public void BringEditWindowToTop()
        {
            if (!IsProcessRunning()) return;
            _editor.Refresh();
            ShowWindow(_editor.MainWindowHandle, (uint)nCmdShow.SW_RESTORE);
            SetForegroundWindow(_editor.MainWindowHandle);
        }

        public void SetEditorMainWindowLocation(Rectangle r)
        {
            if (!IsProcessRunning()) return;
            _editor.Refresh();
            if (_editor.MainWindowHandle != IntPtr.Zero)
                MoveWindow(_editor.MainWindowHandle, r.X, r.Y, r.Width, r.Height, true);
        }

        /// <summary>Pastes the clipboard into the editor at its caret; false when no editor runs.</summary>
        public bool PasteText()
        {
            if (!IsProcessRunning()) return false;
            BringEditWindowToTop();
            SendKeys.SendWait("^v");
            return true;
        }

        /// <summary>Keeps one of this process's windows above the others, at the given bounds.</summary>
        public static void LockWindowInTopmost(IntPtr hWnd, Rectangle r)
        {
            Form form = Control.FromHandle(hWnd) as Form;
            if (form == null) return;
            form.TopMost = true;
            form.Bounds = r;
        }
    }
}
