// Stands in for AboutPolygraphPro.exe, the suite's About box, which the repo lacks. Its callers start it
// with "-poly" and wait for nothing; it shows the product and the suite's file version and closes on OK.
using System;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        Application.EnableVisualStyles();
        string version = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location).FileVersion;
        MessageBox.Show("PolygraphPro\nVersion " + version + "\nLimestone Technologies", "About PolygraphPro");
    }
}
