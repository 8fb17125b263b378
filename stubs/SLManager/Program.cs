// Stands in for the SLManager session-log service that SessionLogManager.CSessionLogManager (005) reaches
// through the "SLM_RPC_PORT" message port (CRPCMsgPort: loopback TCP, frames of an int code and a string).
// It keeps the open sessions, appends logged messages to SessionLog.txt in the session folder, sends a log
// or the dump back in acknowledged chunks, and reports a log changed since its own last write or reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SLManager
{
    static class Program
    {
        const int OP_READY = 3000, OP_OPEN = 3001, OP_CLOSE = 3002, OP_LOG = 3003, OP_STATUS = 3004,
            OP_GET_TEXT = 3005, OP_CLOSE_ALL = 3006, OP_UNSTATUS = 3007, OP_DUMP = 3200;
        const int ACK_READY = 4001, ACK_ERROR = 4002, DATA_WAIT = 32760, DATA_ERROR = 32762, CHUNK = 4000;

        static readonly Dictionary<string, int> open = new Dictionary<string, int>();      // folder -> open count
        static readonly Dictionary<string, string> seen = new Dictionary<string, string>(); // log file -> size/time

        static void Main()
        {
            const string name = "SLM_RPC_PORT";
            int port;
            if (!int.TryParse(Environment.GetEnvironmentVariable(name), out port))
            {
                int h = 0;
                foreach (char c in name)
                    h = (h * 31 + c) & 16383;
                port = 49152 + h;
            }
            var listener = new TcpListener(IPAddress.Loopback, port);
            try { listener.Start(); }
            catch (SocketException e) { Console.Error.WriteLine("SLManager: port " + port + ": " + e.Message); return; }
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            using (client)
            try
            {
                var r = new BinaryReader(client.GetStream());
                var w = new BinaryWriter(client.GetStream());
                while (true)
                {
                    int op = r.ReadInt32();
                    string arg = r.ReadString();
                    string reply;
                    lock (open)
                        try { reply = op == OP_DUMP ? Dump() : Answer(op, arg.TrimEnd('\\', '/'), arg); }
                        catch (Exception) { reply = null; }
                    if (op == OP_GET_TEXT || op == OP_DUMP)
                    {
                        if (reply == null) { Send(w, DATA_ERROR, ""); continue; }
                        for (int i = 0; i < reply.Length; i += CHUNK)
                        {
                            Send(w, DATA_WAIT, reply.Substring(i, Math.Min(CHUNK, reply.Length - i)));
                            r.ReadInt32(); r.ReadString();   // the client's acknowledgement
                        }
                        Send(w, ACK_READY, "");
                    }
                    else if (op != 0)
                        Send(w, reply == null ? ACK_ERROR : ACK_READY, reply ?? "");
                }
            }
            catch (IOException) { }   // the client has gone
        }

        static void Send(BinaryWriter w, int code, string text)
        {
            w.Write(code);
            w.Write(text);
            w.Flush();
        }

        // Reply text for an op, or null for an error reply.
        static string Answer(int op, string folder, string arg)
        {
            int n;
            switch (op)
            {
                case OP_READY:
                    return "";
                case OP_OPEN:
                    if (!Directory.Exists(OnDisk(folder))) return null;
                    open.TryGetValue(folder, out n);
                    open[folder] = n + 1;
                    return "";
                case OP_CLOSE:
                    if (!open.TryGetValue(folder, out n)) return null;
                    if (n > 1) open[folder] = n - 1; else open.Remove(folder);
                    return "";
                case OP_CLOSE_ALL:
                    open.Remove(folder);
                    return "";
                case OP_LOG:
                    // "folder~text": the text has no '~'; the message goes to the open session holding the folder.
                    int sep = arg.LastIndexOf('~');
                    string session = null, path = arg.Substring(0, sep).TrimEnd('\\', '/');
                    foreach (string k in open.Keys)
                        if ((path == k || path.StartsWith(k + "\\") || path.StartsWith(k + "/")) && (session == null || k.Length > session.Length))
                            session = k;
                    if (session == null) return null;
                    File.AppendAllText(LogFile(session), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + arg.Substring(sep + 1) + Environment.NewLine);
                    seen[LogFile(session)] = Stamp(LogFile(session));
                    return "";
                case OP_STATUS:
                    return seen.ContainsKey(LogFile(folder)) && seen[LogFile(folder)] != Stamp(LogFile(folder)) ? "YES" : "NO";
                case OP_UNSTATUS:
                    seen[LogFile(folder)] = Stamp(LogFile(folder));
                    return "YES";
                case OP_GET_TEXT:
                    return File.Exists(LogFile(folder)) ? File.ReadAllText(LogFile(folder)) : null;
            }
            return null;
        }

        static string Dump()
        {
            var sb = new StringBuilder();
            foreach (var kv in open)
                sb.Append(kv.Key + "\t" + kv.Value + " open" + Environment.NewLine);
            return sb.ToString();
        }

        static string LogFile(string folder) => Path.Combine(OnDisk(folder), "SessionLog.txt");

        // The client lower-cases folder names: the folder as it is on disk, its names matched ignoring case.
        static string OnDisk(string folder)
        {
            string found = folder.StartsWith("\\") || folder.StartsWith("/") ? "/" : ".";
            foreach (string name in folder.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string next = Directory.Exists(found) ? Directory.GetFileSystemEntries(found)
                    .FirstOrDefault(e => string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase)) : null;
                if (next == null) return folder;
                found = next;
            }
            return found;
        }

        static string Stamp(string file) => File.Exists(file) ? new FileInfo(file).Length + "/" + File.GetLastWriteTimeUtc(file).Ticks : "";
    }
}
