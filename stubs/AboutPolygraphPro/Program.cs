// Stands in for AboutPolygraphPro.exe, which the programs start with "-poly" from their own folder and
// which is not in the repo: a plain About window with the suite's file version.
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

static class Program
{
    static void Main(string[] args)
    {
        string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        MessageBox.Show("Polygraph Pro Suite\r\nVersion " + version, "About Polygraph Pro Suite");
    }
}
