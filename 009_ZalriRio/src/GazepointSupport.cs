/*
 * Connects to a local eye-tracking server over TCP, turns its text records into packets on a
 * background thread and lets a caller drain them as an averaged pupil diameter and gaze point; it
 * also holds an owner-drawn icon combo box and a small filter that spreads one sample over a fixed
 * number of slots. Start opens the connection, which sends the SET commands that switch data on,
 * then starts a worker thread. The worker reads bytes, splits them into CRLF lines, parses each
 * REC record and enqueues it. When the link drops, the worker launches the server program if it is
 * not running and reconnects. The queue is guarded by one lock object that the consumer methods
 * also take, and Stop clears the enable flag and waits for the worker to end before closing the
 * stream.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ZalriRio
{
    /// <summary>
    /// Client for the tracker's TCP data feed; the worker thread fills the queue and the caller
    /// empties it with GetMeanPupilDiameter or GetNextPacket.
    /// </summary>
    public class GazeptGP3HD150
    {
        public int ServerPort { get { return _ServerPort; } set { _ServerPort = value; } }
        int _ServerPort = 4242;
        public string ServerAddr { get { return _ServerAddr; } set { _ServerAddr = value; } }
        string _ServerAddr = "127.0.0.1";
        /// <summary>
        /// TCPInitialize sets this flag and the worker sets it after every read; while it is false
        /// the worker loop keeps trying to reconnect.
        /// </summary>
        public bool TCPStatus { get { return _TCPStatus; } set { _TCPStatus = value; } }
        private bool _TCPStatus = false;

        /// <summary>
        /// Sum of the gaps between successive CNT values, so it includes records that never
        /// arrived; the first record after a reset only sets the reference count and adds nothing.
        /// </summary>
        public long TotalPackets {  get
            {
                long n = 0;
                lock(Serialize)
                {
                    n = _TotalPackets;
                }
                return n;
            }
        }
        public long PacketsReceived { get
            {
                long n = 0;
                lock (Serialize)
                {
                    n = _PacketsReceived;
                }
                return n;
            }
        }
        public long PacketsMissed { get
            {
                long n = 0;
                lock (Serialize)
                {
                    n = _PacketsMissed;
                }
                return n;
            }
        }
        /// <summary>
        /// The worker writes these counters without taking the lock; RunBackgroundWorker resets
        /// them to zero.
        /// </summary>
        long _TotalPackets = 0;
        long _PacketsReceived = 0;
        long _PacketsMissed = 0;
        /// <summary>
        /// _ThreadEnable asks the worker loop to keep going, and _ThreadRunning reports that the
        /// loop is still alive; Stop and RunBackgroundWorker both rely on the second one.
        /// </summary>
        bool _ThreadEnable = false;
        bool _ThreadRunning = false;
        /// <summary>
        /// Lock shared by the queue, the getters and the process and connection helpers.
        /// </summary>
        object Serialize = new object();
        Queue<EyeTrackerPacket> MyQueue;
        /// <summary>
        /// Outputs of GetMeanPupilDiameter: the mean gaze point of the drained packets, and whether
        /// any of them was valid. The coordinates keep their old values when BPOGV becomes false.
        /// </summary>
        public double BPOGX;
        public double BPOGY;
        public bool BPOGV;

        public GazeptGP3HD150()
        {
            MyQueue = new Queue<EyeTrackerPacket>();
        }

        /// <summary>
        /// Tries to connect once right away; if that fails, the worker still starts and retries
        /// every cycle.
        /// </summary>
        public void Start()
        {
            TCPInitialize();
            RunBackgroundWorker();
        }
        public void Stop()
        {
            // Waits for the worker to see the flag and exit; the worker can be blocked in Read for
            // up to 2 s or in a 5 s sleep, so the stream is closed below only after it has ended.
            _ThreadEnable = false;
            while (_ThreadRunning)
                Thread.Sleep(10);
            try
            {
                if (gp3_client != null)
                {
                    data_write.Close();
                    data_feed.Close();
                    gp3_client.Close();

                    data_feed = null;
                    data_write = null;
                    gp3_client = null;
                }
            }
            catch (Exception ex1)
            {
            }
        }
        #region P U B L I C   F U N C T I O N S 

        /// <summary>
        /// Returns null when the queue is empty, so callers must check PacketsWaiting first or test
        /// the result.
        /// </summary>
        public EyeTrackerPacket GetNextPacket()
        {
            EyeTrackerPacket Pkt = null;
            lock (Serialize)
            {
                if (MyQueue.Count > 0)
                {
                    Pkt = MyQueue.Dequeue();
                }
            }
            return Pkt;
        }
        public bool PacketsWaiting
        {
            get
            {
                bool b;
                lock (Serialize)
                {
                    b = MyQueue.Count > 0;
                }
                return b;
            }
        }
        /// <summary>
        /// Drains every queued packet. For example, packet A has LPMM 4.0 and RPMM 4.2, both valid,
        /// and packet B has a valid LPMM of 4.4 and an invalid RPMM; the result is 12.6 / 3 = 4.2.
        /// </summary>
        public double GetMeanPupilDiameter() 
        {
            bool blink = false;
            double total_diam = 0.0;
            double total_samples = 0.0;
            double sum_x=0, sum_y=0, sum_counts=0;
            EyeTrackerPacket Pkt = null;

            // This method is the only reader here, so a packet seen as waiting is still there when
            // GetNextPacket runs.
            while (PacketsWaiting)
            {
                Pkt = GetNextPacket();
                if (Pkt.LPMMV)
                {
                    total_diam += Pkt.LPMM;
                    total_samples++;
                }
                if (Pkt.RPMMV)
                {
                    total_diam += Pkt.RPMM;
                    total_samples++;
                }
                if (Pkt.BlinkActive)
                    blink = true;

                if (Pkt.BPOGV)
                {
                    sum_x += Pkt.BPOGX;
                    sum_y += Pkt.BPOGY;
                    sum_counts ++;
                }
            }
            if(sum_counts>0)
            {
                BPOGX = sum_x / sum_counts;
                BPOGY = sum_y / sum_counts;
                BPOGV = true;
            }
            else
            {
                BPOGV = false;
            }

            // A blink in any drained packet wins over the samples and gives -9999; an empty queue,
            // or no valid pupil value, gives -1.
            if(total_samples>0 && blink == false)
                return total_diam/total_samples;
            if(blink == true)
                return -9999;
            return -1;
        }
        public void ClearQueue()
        {
            lock (Serialize)
            {
                while (MyQueue.Count > 0)
                {
                    MyQueue.Dequeue();
                }
            }
        }
        #endregion


        #region S T A R T   A N D   S T O P   G A Z E P O I N T
        /// <summary>
        /// Fixed install path; StartGazepoint does nothing when no file is found there.
        /// </summary>
        const string GazepointExecutable = "C:\\Program Files (x86)\\Gazepoint\\Gazepoint\\bin\\Gazepoint.exe";
        public bool IsGazepointInstalled()
        {
            bool f;
            lock (Serialize)
            {
                f = File.Exists(GazepointExecutable);
            }
            return f;
        }
        public bool IsGazepointRunning()
        {
            lock (Serialize)
            {
                // The name check below compares in upper case, so a match does not depend on
                // letter case.
                Process[] processlist = Process.GetProcessesByName("Gazepoint");   // by name: a process that ends meanwhile is passed over
                foreach(Process p in processlist)
                {
                    if (p.ProcessName.Trim().ToUpper() == "GAZEPOINT")
                        return true;
                }
                return false;
            }
        }
        /// <summary>
        /// Starts the server program minimised; the worker waits 5 s after calling this before it
        /// tries to connect.
        /// </summary>
        public void StartGazepoint()
        {
            lock (Serialize)
            {
                if (File.Exists(GazepointExecutable) == false)
                    return;

                ProcessStartInfo si = new ProcessStartInfo(GazepointExecutable);
                si.WindowStyle = ProcessWindowStyle.Minimized;
                Process proc = Process.Start(si);
            }
        }
        /// <summary>
        /// Asks each matching process to close its main window and waits with no timeout while
        /// holding the lock, so the worker's enqueue and GetNextPacket block until the process has
        /// exited.
        /// </summary>
        public void StopGazepoint()
        {
            lock (Serialize)
            {
                Process[] processlist = Process.GetProcessesByName("Gazepoint");   // by name: a process that ends meanwhile is passed over
                foreach (Process p in processlist)
                {
                    if (p.ProcessName.Trim().ToUpper() == "GAZEPOINT")
                    {
                        p.CloseMainWindow();
                        p.WaitForExit();
                    }
                }
            }
        }
        #endregion

        #region T C P   S U P P O R T

        /// <summary>
        /// *****   OUTPUT PROTOCOL   *****
        /// </summary>

        /// <summary>
        /// Pupil Data Packet - If it is enabled, this data is sent at 60 Hz if the tracker is running and calibrated.
        /// </summary>
        /*
<REC CNT="100000" TIME="1663.482422" 
LPMM="4.345212" 
LPMMV="1" 
RPMM="4.384225" 
RPMMV="1" 
/>
         */
        /// <summary>
        /// Best POG Packet - If it is enabled, this data is sent at 60 Hz if the tracker is running and calibrated.
        /// </summary>
        /*
<REC CNT="100000" TIME="1663.482422" 
BPOGX="0.529674" 
BPOGY="0.445311" 
BPOGV="1" 
/>
         */
        /// <summary>
        /// Blink Packet - If it is enabled, this data is sent at 60 Hz if the tracker is running and calibrated.
        /// </summary>
        /*
<REC CNT="100000" TIME="1663.482422" 
BKID="0" 
BKPMIN="5" 
BKDUR="0.016667" 
BPOGX="0.529674" 
BPOGY="0.445311" 
BPOGV="1" 
/>
         */
        #endregion
        #region TCP

        TcpClient gp3_client;
        /// <summary>
        /// Stream and writer over gp3_client; Stop and TCPInitialize close and clear all three
        /// together.
        /// </summary>
        NetworkStream data_feed;
        StreamWriter data_write;
        /// <summary>
        /// Holds bytes received after the last CRLF until the rest of that line arrives.
        /// </summary>
        string incoming_data = "";
        /// <summary>
        /// CNT of the previous record, or -1 before the first record since the last start.
        /// </summary>
        int lastCnt = -1;
        byte[] inputBuff = new byte[1024];
        /// <summary>
        /// TCP Client Initialization
        /// </summary>
        /// <returns>true on successful initialization</returns>
        bool TCPInitialize()
        {
            // Any earlier connection is closed first, so calling this again gives a new
            // connection.
            lock (Serialize)
            {
                try
                {
                    if (gp3_client != null)
                    {
                        data_write.Close();
                        data_feed.Close();
                        gp3_client.Close();

                        data_feed = null;
                        data_write = null;
                        gp3_client = null;
                    }
                }
                catch (Exception ex1)
                {
                }

                try
                {
                    gp3_client = new TcpClient();
                    // Reads and writes time out after 2000 ms; the read timeout is what lets
                    // ProcessIncomingData return and the worker see Stop.
                    gp3_client.ReceiveTimeout = 2000;
                    gp3_client.SendTimeout = 2000;
                    IAsyncResult result = gp3_client.BeginConnect(ServerAddr, ServerPort, null, null);
                    // BeginConnect, then a one-second wait: a host that does not answer fails
                    // after 1 s instead of the socket's default connect timeout.
                    if (!result.AsyncWaitHandle.WaitOne(TimeSpan.FromSeconds(1)))            //Try to connect for one second
                        throw new Exception("Failed to connect.");
                    gp3_client.EndConnect(result);                              //Make sure call is completed.             
                }
                catch(Exception ex)
                {
                    return _TCPStatus = false;
                }
                try
                {
                    // Text left over from the old connection is dropped so it cannot join the
                    // first line of the new one.
                    incoming_data = "";
                    data_feed = gp3_client.GetStream();
                    data_write = new StreamWriter(data_feed);
                    // Turns the tracker display off, enables best gaze, blink and pupil-size
                    // fields, then starts the stream; all five commands go out in one Flush.
                    data_write.Write("<SET ID=\"TRACKER_DISPLAY\" STATE=\"0\" />\r\n");
                    data_write.Write("<SET ID=\"ENABLE_SEND_POG_BEST\" STATE=\"1\" />\r\n");
                    data_write.Write("<SET ID=\"ENABLE_SEND_BLINK\" STATE=\"1\" />\r\n");
                    data_write.Write("<SET ID=\"ENABLE_SEND_PUPILMM\" STATE=\"1\" />\r\n");
                    data_write.Write("<SET ID=\"ENABLE_SEND_DATA\" STATE=\"1\" />\r\n");
                    data_write.Flush();

                }
                catch(Exception ex)
                {
                    gp3_client.Close();

                    data_feed = null;
                    data_write = null;
                    gp3_client = null;

                    return _TCPStatus = false;
                }
                return _TCPStatus = true;
            }
        }
        #endregion

        #region N E T W O R K   P R O C E S S I N G

        /// <summary>
        /// Does nothing if a worker is already running. Otherwise it resets the counters and the
        /// queue before the new thread starts.
        /// </summary>
        public void RunBackgroundWorker()
        {
            if (_ThreadRunning == true)
                return;

            _ThreadEnable = true;
            lastCnt = -1;
            _PacketsReceived = 0;
            _TotalPackets = 0;
            _PacketsMissed = 0;
            ClearQueue();

            Thread thr= new Thread(() =>
            {                    // Keep in mind that this is a method running in a Thread.
                _ThreadRunning = true;
                do
                {
                    // Reconnect path: 2 s pause, launch the server if it is absent and wait 5 s,
                    // then one connect attempt; the loop comes back here until TCPInitialize
                    // succeeds.
                    if (TCPStatus == false)
                    {
                        //Try to bring up the server
                        Thread.Sleep(2000);
                        if(IsGazepointRunning()==false)
                        {
                            StartGazepoint();
                            Thread.Sleep(5000);
                        } 
                        TCPInitialize();
                    }
                    else
                    {
                        // A false result, from a closed stream or a read error, sends the next
                        // pass into the reconnect branch.
                        TCPStatus = ProcessIncomingData();
                    }
                } while (_ThreadEnable);
                _ThreadRunning = false;
            });
            thr.Start();
        }

        //Check to Process Incoming Data
        public bool ProcessIncomingData()
        {
            // Returns false with no connection, which keeps the worker in its reconnect branch.
            if (data_feed == null)
                return false;
            // Blocks until data arrives or the 2000 ms ReceiveTimeout expires; a timeout keeps the
            // connection, while any other read failure drops it so the loop reconnects.
            int bytesAvailable;
            try
            {
                bytesAvailable = data_feed.Read(inputBuff, 0, inputBuff.Length);
            }
            catch (IOException ex)
            {
                SocketException se = ex.InnerException as SocketException;
                return se != null && se.SocketErrorCode == SocketError.TimedOut;
            }
            // A zero-byte read means the server closed the connection.
            if (bytesAvailable == 0)
                return false;

            if (bytesAvailable > 0)
            {
                // Each byte becomes one char, so the text is read as single-byte characters.
                for (int i = 0; i < bytesAvailable; i++)
                {
                    incoming_data += ((char)inputBuff[i]).ToString();
                }

                string line;
                int line_end_index = incoming_data.IndexOf("\r\n");
                // Takes each full CRLF line off the front of the buffer; a partial line stays in
                // incoming_data for the next read.
                while (line_end_index >= 0)
                {
                    line = incoming_data.Substring(0, line_end_index + 2);      // Get out one line of data
                    incoming_data = incoming_data.Substring(line_end_index + 2);
                    // Lines without "<REC", such as replies to the SET commands, are dropped.
                    if (line.IndexOf("\r\n") != -1 && line.IndexOf("<REC") != -1)
                    {
                        EyeTrackerPacket Pkt = new EyeTrackerPacket();
                        Pkt.CNT = int.Parse(ParseField("CNT",line));
                        _PacketsReceived++;

                        if (lastCnt == -1)
                            lastCnt = Pkt.CNT;
                        else
                        {
                            // Example: lastCnt 100 and CNT 103 add 3 to the total and 2 to the
                            // missed count. A repeated or smaller CNT, as after a counter reset,
                            // adds 1 to the total and none to the missed count.
                            int offset = Pkt.CNT - lastCnt;
                            lastCnt = Pkt.CNT;
                            if (offset <= 0)
                                _TotalPackets ++;
                            else
                            {
                                _TotalPackets += offset;
                                _PacketsMissed += (offset-1);
                            }
                        }
                        // ParseField returns "0" for an absent field, so a record without a field
                        // gets 0 and a false validity flag.
                        Pkt.LPMM = double.Parse(ParseField("LPMM", line), CultureInfo.InvariantCulture);
                        Pkt.LPMMV = 1 == int.Parse(ParseField("LPMMV", line));
                        Pkt.RPMM = double.Parse(ParseField("RPMM", line), CultureInfo.InvariantCulture);
                        Pkt.RPMMV = 1 == int.Parse(ParseField("RPMMV", line));
                        Pkt.BKID = int.Parse(ParseField("BKID", line));
                        Pkt.BKPMIN = int.Parse(ParseField("BKPMIN", line));
                        Pkt.BKDUR = double.Parse(ParseField ("BKDUR", line), CultureInfo.InvariantCulture);
                        // Any nonzero BKID marks the packet as inside a blink.
                        Pkt.BlinkActive = Pkt.BKID != 0;
                        Pkt.BPOGX = double.Parse(ParseField("BPOGX", line), CultureInfo.InvariantCulture);
                        Pkt.BPOGY = double.Parse(ParseField("BPOGY", line), CultureInfo.InvariantCulture);
                        Pkt.BPOGV= 1 == int.Parse(ParseField("BPOGV", line));

                        // Only the enqueue is locked; parsing is done before the lock is taken, so
                        // the consumer waits only briefly.
                        lock(Serialize)
                        {
                            MyQueue.Enqueue(Pkt);
                        }
                    }
                    line_end_index = incoming_data.IndexOf("\r\n");
                }
            }
            return true;
        }
        //Check for a field
        string ParseField(string FieldName, string incoming_data)
        {
            // Finds the value between the quotes after Name=". For example, FieldName CNT in a
            // line with CNT="12" gives "12". The trailing quote in the pattern keeps LPMM from
            // matching LPMMV.
            int index = incoming_data.IndexOf(FieldName + "=\"");
            if(index>=0)
            {
                index += (FieldName + "=\"").Length;
                int index2 = incoming_data.IndexOf("\"",index);
                return incoming_data.Substring(index, index2 - index);
            }
            return "0";
        }
        #endregion

    }
    /// <summary>
    /// One parsed REC record; each V field marks whether the value before it is valid.
    /// </summary>
    public class EyeTrackerPacket
    {
        public int CNT;
        public double LPMM;
        public bool LPMMV;
        public double RPMM;
        public bool RPMMV;
        public int BKID;
        public int BKPMIN;
        public double BKDUR;
        public bool BlinkActive;
        public double BPOGX;
        public double BPOGY;
        public bool BPOGV;
    }

    #region I C O N   S E L E C T O R   C O M B O

    /// <summary>
    /// Combo box that shows the twelve Type_ resource images as its items and draws each one itself
    /// instead of showing text.
    /// </summary>
    class IconSelectorCombo : ComboBox
    {
        public IconSelectorCombo()
        {
            this.DrawMode = DrawMode.OwnerDrawFixed;
            this.DropDownStyle = ComboBoxStyle.DropDownList;
            // Row height is the first image's height plus 2 pixels, so every item is sized from
            // Type_0.
            this.ItemHeight = Properties.Resources.Type_0.Height + 2; 

            DropDownItemIconSelect dd = new DropDownItemIconSelect(Properties.Resources.Type_0);
            this.Items.Add(dd); 
            dd = new DropDownItemIconSelect(Properties.Resources.Type_1);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_2);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_3);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_4);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_5);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_6);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_7);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_8);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_9);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_10);
            this.Items.Add(dd);
            dd = new DropDownItemIconSelect(Properties.Resources.Type_11);
            this.Items.Add(dd);

        }
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            e.DrawFocusRectangle();
            // The index can fall outside the items list, for example -1 when nothing is selected;
            // then only the background and focus rectangle are drawn.
            if (e.Index >= 0 && e.Index < Items.Count)
            {
                DropDownItemIconSelect dd = (DropDownItemIconSelect)Items[e.Index];
                // Draws the image at its own size at the item's top-left corner, with no scaling
                // to the row.
                e.Graphics.DrawImage(dd.Image, e.Bounds.Left, e.Bounds.Top, dd.Image.Width, dd.Image.Height);
            }

            base.OnDrawItem(e);
        }

    }
    /// <summary>
    /// Item wrapper that holds the bitmap the combo box draws for that entry.
    /// </summary>
    public class DropDownItemIconSelect
    {
        Image img;
        public Image Image
        {
            get
            {
                return this.img;
            }
            set
            {
                this.img = value;
            }
        }
        public DropDownItemIconSelect(Bitmap bmp)
        {
            img = (Image)bmp;
        }
    }
    #endregion

    /// <summary>
    /// Spreads each new sample over Levels slots, starting at the sample and stepping by the change
    /// since the last sample divided by Levels.
    /// </summary>
    public class InterpolationFilter
    {
        /// <summary>
        /// Setting Levels replaces the buffer and fills it with -1, so earlier output is lost.
        /// </summary>
        public int Levels { get { return _Levels; } set { _Levels = value; buffer = new double[_Levels]; for (int a = 0; a < buffer.Length; a++) buffer[a] = -1; } }
        int _Levels = 1;
        private double LastSample = -1;
        double[] buffer;
        public InterpolationFilter(int levels)
        {
            Levels = levels;
            LastSample = -1;
        }
        public double Get(int n)
        {
            return buffer[n];
        }
        public double[] Filter(double input)
        {
            // Example: Levels 4, a last sample of 2 and an input of 6 give a slope of 1 and a
            // buffer of 6, 7, 8, 9. On the first call, or after a negative sample, the slope is 0
            // and every slot holds the input.
            double Slope = (input - LastSample) / _Levels;
            if (LastSample < 0)
                Slope = 0;
            for (double n = 0; n < _Levels; n++)
            {
                buffer[(int)n] = input + (n * Slope);
            }
            LastSample = input;
            // Returns the same array on every call, so the next Filter call overwrites values the
            // caller still holds.
            return buffer;
        }
    }
}
