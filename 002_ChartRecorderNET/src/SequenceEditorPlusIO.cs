using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace ChartRecorderNET
{
    /// <summary>
    /// Runs the question set editor (QuestionEditor+.exe, from the program's folder) on one exam
    /// file, whose question order sequences it edits, and tells whether it is still open.
    /// </summary>
    public class SequenceEditorPlusIO
    {
        private Process editor;

        public SequenceEditorPlusIO(string examFile)
        {
            string exe = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "QuestionEditor+.exe");
            if (File.Exists(exe))
            {
                editor = Process.Start(exe, "\"" + examFile + "\"");
            }
        }

        public bool IsRemoteProgramRunning()
        {
            return editor != null && !editor.HasExited;
        }

        public void Close()
        {
            if (editor != null)
            {
                editor.Dispose();
                editor = null;
            }
        }
    }
}
