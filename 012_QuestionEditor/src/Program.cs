using ZalriRio;
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

namespace QuestionEditor
{
    static class Program
    {
        /// <summary>
        /// The main entry point: the question set (.exam) to edit is the first argument (ChartRecorder
        /// passes it in quotes); without one, a set is chosen in the exam template folder.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            GlobalErrorForm.Title = "Question Editor";
            GlobalErrorForm.Initialize();

            // The executable and ZalriRio.dll must have the same file version. If they
            // differ, startup stops before any window is created.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            string sLibVersion = DLLVersion.Version();
            if (sLibVersion != fvi.FileVersion)
                throw new Exception("Incorrect DLL Version being accessed: I am " + fvi.FileVersion + " but ZalriRio.dll is " + sLibVersion);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            Common.CLocale cLocale = new Common.CLocale();
            cLocale.SetPreferredCulture();

            string examFile = args.Length > 0 ? args[0] : null;
            if (examFile == null)
            {
                using (LTGlobalConfig config = new LTGlobalConfig())
                using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Question sets (*.exam)|*.exam", InitialDirectory = config.GetExamTemplateDirectory() })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    examFile = dialog.FileName;
                }
            }

            Application.Run(new ExamEditorForm(examFile));
        }
    }
}
