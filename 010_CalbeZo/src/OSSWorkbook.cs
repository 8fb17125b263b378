using System.IO;
using SpreadsheetGear;

namespace CalbeZo
{
    /// <summary>
    /// The OSS-3 report workbook embedded in this program, and the workbooks the report is built in.
    /// </summary>
    static class OSSWorkbook
    {
        public static IWorkbook FinalBook;
        public static IWorkbook ChartData;

        /// <summary>Writes the embedded OSS-3 workbook to the given file.</summary>
        public static void ExtractOSS_3FromAssembly(string path)
        {
            using (Stream source = typeof(OSSWorkbook).Assembly.GetManifestResourceStream("CalbeZo.OSS-3.xls"))
            using (FileStream target = File.Create(path))
                source.CopyTo(target);
        }
    }
}
