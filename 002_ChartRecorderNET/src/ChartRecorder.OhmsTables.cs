/*
 * Adds to the ChartRecorder form a delegate type with no arguments and two static 13-entry number
 * tables, shared by all instances.
 */
using System;
using System.Media;
using System.Windows.Forms;
using Microsoft.Win32;
using Kennedy.ManagedHooks;
using Common;
using ZalriRio;
using ChartRecorderNET.Properties;
using System.Net.Sockets;

namespace ChartRecorderNET
{
    public partial class ChartRecorder : Form
    {
        delegate void GenericDelegate();
        /// <summary>
        /// Rises from 60 to 163 and ends in -1, while the next table falls from 65280 to 100 and
        /// also ends in -1.
        /// </summary>
        private static Double[] ohms_out_lo = new Double[13] { 60, 66.3, 72.3, 85.5, 91.5, 100, 110.1, 122, 130.8, 138.4, 152.3, 163, -1 };
        private static Double[] a2d_low_in = new Double[13] { 65280, 61370, 52680, 38245, 32249, 22250, 19850, 13945, 9867, 7090, 2960, 100, -1 };
    }
}
