/*
 * Declares two parameterless, void-returning delegate types nested in the ChartViewer form class.
 */
using System.Windows.Forms;
using System.Security.Cryptography;
using Iocomp.Classes;
using Iocomp.Instrumentation.Plotting;

namespace ChartViewerNET {
    public partial class ChartViewer : Form {
        delegate void GenericDelegate();
        delegate void GenericDelegate2();
    }
}
