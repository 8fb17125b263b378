////////////////////////////////////////////////////////////////////////////////////////////////////
//	file:	CRPCMsgPort.cs
//
//	summary:	Client end of a named RPC message port, carried over a loopback TCP connection.
//	            The TCP port is the number in the environment variable named like the port, else
//	            49152 + a 14-bit hash of the name (the start script computes the same). Each frame
//	            is an int code and a length-prefixed UTF-8 string; an acknowledgement is code 0.
////////////////////////////////////////////////////////////////////////////////////////////////////

using System;
using System.IO;
using System.Net.Sockets;

namespace SessionLogManager
{
	class CRPCMsgPort
	{
		private TcpClient client;
		private BinaryReader reader;
		private BinaryWriter writer;

		public CRPCMsgPort(string portName, int timeoutInc)
		{
			int port;
			if (!int.TryParse(Environment.GetEnvironmentVariable(portName), out port))
			{
				int h = 0;
				foreach (char c in portName)
					h = (h * 31 + c) & 16383;
				port = 49152 + h;
			}
			try
			{
				client = new TcpClient();
				if (!client.ConnectAsync("127.0.0.1", port).Wait(timeoutInc) || !client.Connected)
					throw new IOException("no service on port " + port);
				reader = new BinaryReader(client.GetStream());
				writer = new BinaryWriter(client.GetStream());
			}
			catch (Exception)
			{
				client.Close();
				client = null;
			}
		}

		public bool IsPortInitialized()
		{
			return client != null;
		}

		public bool PostRPCMessage(int op, string payload)
		{
			try
			{
				writer.Write(op);
				writer.Write(payload);
				writer.Flush();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public void PostRPCAck()
		{
			PostRPCMessage(0, "");
		}

		public bool IsRPCResponseWaiting(ref int item, ref string msg)
		{
			try
			{
				if (!client.GetStream().DataAvailable)
					return false;
				item = reader.ReadInt32();
				msg = reader.ReadString();
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		public bool IsRPCDataWaiting(ref int item, ref string msg)
		{
			return IsRPCResponseWaiting(ref item, ref msg);
		}
	}
}
