////////////////////////////////////////////////////////////////////////////////////////////////////
//	file:	SessionLogManager_DLL.cs
//
//	summary:	Implements the session log manager dll class
////////////////////////////////////////////////////////////////////////////////////////////////////

using System;
using System.Collections.Generic;
using System.Windows.Forms;


namespace SessionLogManager
{
	/// <summary>
	/// Client for a separate session-log server reached through a named RPC message port: most
	/// public methods normalize a folder path, post one operation code with a text payload, then
	/// poll for a numbered reply and its text. Posting and reply polling each retry in 100 ms
	/// sleeps until 60000 ms of sleep has built up. If the port is not initialized, the boolean
	/// methods return true and the text methods return "NO DATA AVAILABLE" without posting
	/// anything. Log text arrives as a series of chunks, each acknowledged before the next is
	/// polled. Failures raise MessageBox dialogs on the calling thread, and all calls share the
	/// single port created in the constructor.
	/// </summary>
	public class CSessionLogManager
	{
		/// <summary>
		/// Name of the message port shared with the server.
		/// </summary>
		private const string SLM_RPC_PORT_NAME = "SLM_RPC_PORT";
		/// <summary>
		/// Wait budget in milliseconds for each posting or polling loop. It counts only sleep time,
		/// so time spent inside the port calls is not included.
		/// </summary>
		private const int SLM_RPC_PORT_TIMEOUT = 60000;
		private const int SLM_RPC_PORT_TIMEOUT_INC = 100;

		/// <summary>
		/// Operation codes, posted as the message item number.
		/// </summary>
		private const int SLM_ITEM_OP_READY = 3000;						// Verify Server is Listening
		private const int SLM_ITEM_OP_OPEN = 3001;						// Start New Session
		private const int SLM_ITEM_OP_CLOSE = 3002;						// Stop Session
		private const int SLM_ITEM_OP_LOG = 3003;             // Log Message
		private const int SLM_ITEM_OP_STATUS = 3004;					// Get Temper Status
		private const int SLM_ITEM_OP_GET_TEXT = 3005;				// Retrieve Session Log
		private const int SLM_ITEM_OP_CLOSE_ALL = 3006;

		/// <summary>
		/// Posted by SetTamperingStatus, which reads the reply the same way as GetTamperingStatus.
		/// </summary>
		private const int SLM_ITEM_OP_UNSTATUS = 3007;

		private const int SLM_ITEM_OP_DUMP = 3200;						// Full Dump

		/// <summary>
		/// Reply item numbers: READY means success and ERROR means the server refused.
		/// </summary>
		private const int SLM_ITEM_ACK_WAIT = 4000;
		private const int SLM_ITEM_ACK_READY = 4001;
		private const int SLM_ITEM_ACK_ERROR = 4002;

		/// <summary>
		/// Item numbers used during chunked transfers: WAIT carries one chunk of text and ERROR
		/// ends the transfer early.
		/// </summary>
		private const int SLM_DATA_WAIT = 32760;
		private const int SLM_DATA_ERROR = 32762;

		private CRPCMsgPort pMsgPort;

		public CSessionLogManager()
		{
			// The 100 ms retry step is also passed to the port as its second argument.
			pMsgPort = new CRPCMsgPort(SLM_RPC_PORT_NAME, SLM_RPC_PORT_TIMEOUT_INC);
		}
    /// <summary>
    /// Strips trailing backslashes, then lowercases and trims. For example, "C:\Logs\Case1\\"
    /// becomes "c:\logs\case1". Trimming runs last, so a backslash followed by a space survives. An
    /// empty string stays empty and a null path throws.
    /// </summary>
    private string fixPath(string sPath)
    {
      while (sPath.Length > 0 && sPath[sPath.Length-1] == '\\')
        sPath = sPath.Remove(sPath.Length-1);
      return sPath.ToLower().Trim();        
    }

		/// <summary>
		/// Returns true only when the reply item is READY.
		/// </summary>
		public bool StartSessionLogging(string pathName)
    {
      if ( !pMsgPort.IsPortInitialized() )
        return true;
      pathName = fixPath(pathName);

      int nItem = 0;
      string sMsg = "";

      bool status;

      int timeout = 0;
      // Retries the post up to 600 times, 60000 / 100, before giving up.
      while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_OPEN, pathName)) == false && timeout < SLM_RPC_PORT_TIMEOUT)
      {
        timeout += SLM_RPC_PORT_TIMEOUT_INC;
        System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
      }

      if (status)
      {
				timeout = 0;
				// Reply polling has its own 60 s budget. If no reply arrives, nItem stays 0.
				while (pMsgPort.IsRPCResponseWaiting(ref nItem, ref sMsg) == false && timeout < SLM_RPC_PORT_TIMEOUT)
				{
					timeout += SLM_RPC_PORT_TIMEOUT_INC;
					System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
				}

				// A reply that never arrived leaves nItem at 0, which returns false without any
				// dialog.
				return nItem == SLM_ITEM_ACK_READY;
      }
      else 
        MessageBox.Show("ERROR Starting Session Log: Communications with SLManager timed out. PATH=" + pathName); 
      return false;
    }


    /// <summary>
    /// Same exchange as StartSessionLogging, but it posts CLOSE_ALL for the folder.
    /// </summary>
    public bool StopSessionLoggingALL(string pathName)
    {
      if (!pMsgPort.IsPortInitialized())
        return true;
      pathName = fixPath(pathName);

      int nItem = 0;
      string sMsg = "";

      bool status;

      int timeout = 0;
      while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_CLOSE_ALL, pathName)) == false && timeout < SLM_RPC_PORT_TIMEOUT)
      {
        timeout += SLM_RPC_PORT_TIMEOUT_INC;
        System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
      }

      if (status)
      {
        timeout = 0;
        while (pMsgPort.IsRPCResponseWaiting(ref nItem, ref sMsg) == false && timeout < SLM_RPC_PORT_TIMEOUT)
        {
          timeout += SLM_RPC_PORT_TIMEOUT_INC;
          System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
        }

        return nItem == SLM_ITEM_ACK_READY;
      }
      else
        MessageBox.Show("ERROR Stop ALL Logging for a folder: Communications with SLManager timed out. PATH=" + pathName);
      return false;
    }

    /// <summary>
    /// Same exchange, posting CLOSE for a single path.
    /// </summary>
    public bool StopSessionLogging(string pathName)
    {
      if (!pMsgPort.IsPortInitialized())
        return true;

      pathName = fixPath(pathName);


			int nItem = 0;
			string sMsg = "";

			bool status;

			int timeout = 0;
			while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_CLOSE, pathName)) == false && timeout < SLM_RPC_PORT_TIMEOUT)
			{
				timeout += SLM_RPC_PORT_TIMEOUT_INC;
				System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
			}

			if (status)
			{
				timeout = 0;
				while (pMsgPort.IsRPCResponseWaiting(ref nItem, ref sMsg) == false && timeout < SLM_RPC_PORT_TIMEOUT)
				{
					timeout += SLM_RPC_PORT_TIMEOUT_INC;
					System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
				}

				return nItem == SLM_ITEM_ACK_READY;
			}
			else
				MessageBox.Show("ERROR Stop Session Log: Communications with SLManager timed out. PATH=" + pathName);
			return false;
		}

		/// <summary>
		/// Returns true only when the reply is READY and its text equals "YES" case-insensitively.
		/// An ERROR reply returns false silently. Note that an uninitialized port also returns true
		/// here.
		/// </summary>
		public bool GetTamperingStatus(string pathName)
		{
			if (!pMsgPort.IsPortInitialized())
				return true;

      pathName = fixPath(pathName);


      int nItem = 0;
			string sMsg = "";

			bool status;

			int timeout = 0;
			while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_STATUS, pathName)) == false && timeout < SLM_RPC_PORT_TIMEOUT)
			{
				timeout += SLM_RPC_PORT_TIMEOUT_INC;
				System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
			}

			if (status)
			{
				timeout = 0;
				while (pMsgPort.IsRPCResponseWaiting(ref nItem, ref sMsg) == false && timeout < SLM_RPC_PORT_TIMEOUT)
				{
					timeout += SLM_RPC_PORT_TIMEOUT_INC;
					System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
				}
				if (nItem == SLM_ITEM_ACK_READY)
					return sMsg.ToUpper() == "YES";
				else if (nItem == SLM_ITEM_ACK_ERROR)
					return false;

				// Reached when the reply item is neither READY nor ERROR, including 0 after a
				// polling timeout.
				MessageBox.Show("ERROR Get Tampering Status: Timed out.");
			}
			else
				MessageBox.Show("ERROR Stop Session Log: Timed out.");
			return false;

		}

    public bool SetTamperingStatus(string pathName)
    {
      if (!pMsgPort.IsPortInitialized())
        return true;

      pathName = fixPath(pathName);

      int nItem = 0;
      string sMsg = "";

      bool status;

      int timeout = 0;
      while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_UNSTATUS, pathName)) == false && timeout < SLM_RPC_PORT_TIMEOUT)
      {
        timeout += SLM_RPC_PORT_TIMEOUT_INC;
        System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
      }

      if (status)
      {
        timeout = 0;
        while (pMsgPort.IsRPCResponseWaiting(ref nItem, ref sMsg) == false && timeout < SLM_RPC_PORT_TIMEOUT)
        {
          timeout += SLM_RPC_PORT_TIMEOUT_INC;
          System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
        }
        if (nItem == SLM_ITEM_ACK_READY)
          return sMsg.ToUpper() == "YES";
        else if (nItem == SLM_ITEM_ACK_ERROR)
          return false;

        MessageBox.Show("ERROR Get UnTampering Status: Timed out.");
      }
      else
        MessageBox.Show("ERROR UnTampering Status: Timed out.");
      return false;

    }

		/// <summary>
		/// Payload is the path, a tilde, then the message. Tildes in the message become hyphens, so
		/// "a~b" for path "c:\logs" is posted as "c:\logs~a-b". A null msg throws.
		/// </summary>
		public bool LogMessage(string pathName, string msg)
		{
			if (!pMsgPort.IsPortInitialized())
				return true;

      pathName = fixPath(pathName);


      int nItem = 0;
			string sMsg = "";
			msg = msg.Replace("~", "-");
			string sPostMsg = pathName + "~" + msg;

			bool status;

			int timeout = 0;
			while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_LOG, sPostMsg)) == false && timeout < SLM_RPC_PORT_TIMEOUT)
			{
				timeout += SLM_RPC_PORT_TIMEOUT_INC;
				System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
			}

			if (status)
			{
				timeout = 0;
				while (pMsgPort.IsRPCResponseWaiting(ref nItem, ref sMsg) == false && timeout < SLM_RPC_PORT_TIMEOUT)
				{
					timeout += SLM_RPC_PORT_TIMEOUT_INC;
					System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
				}
				// READY returns true and ERROR returns false. Any other item, including no reply
				// at all, shows a dialog and returns false.
				if (nItem == SLM_ITEM_ACK_READY)
					return true;
				else if (nItem == SLM_ITEM_ACK_ERROR)
					return false;
				else
					MessageBox.Show("ERROR1 Logging Message: Timed out. MSG=" + msg);
			}
			else
				MessageBox.Show("ERROR2 Logging Message: Timed out. MSG=" + msg);
			return false;
		}

		/// <summary>
		/// Requests a full dump with an empty payload and no path normalization, then collects
		/// chunks the same way as GetSessionLog.
		/// </summary>
		public string GetSessionDump()
		{
			string sLog = "NO DATA AVAILABLE";

			if (!pMsgPort.IsPortInitialized())
				return sLog;

			int nItem = 0;
			string sMsgRx = "";

			bool status;

			//Send Req
			int timeout = 0;
			while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_DUMP, "")) == false && timeout < SLM_RPC_PORT_TIMEOUT)
			{
				timeout += SLM_RPC_PORT_TIMEOUT_INC;
				System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
			}

			// Cleared after posting, so a failed post returns an empty string rather than the
			// placeholder.
			sLog = "";

			if (status)
			{
				bool bTrans = false;
				// Each pass waits up to 60 s for one data item. WAIT appends its chunk and loops
				// again, READY ends the transfer, DATA_ERROR returns the text gathered so far, and
				// any other item ends with a dialog.
				while (bTrans == false)
				{
					// Reset on every pass so a timed-out poll yields 0 and falls into the garbled
					// branch instead of repeating the previous item.
					nItem = 0;
					timeout = 0;
					while (pMsgPort.IsRPCDataWaiting(ref nItem, ref sMsgRx) == false && timeout < SLM_RPC_PORT_TIMEOUT)
					{
						timeout += SLM_RPC_PORT_TIMEOUT_INC;
						System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
					}
					if (nItem == SLM_DATA_ERROR)
					{
						bTrans = true;
						return sLog;
					}
					else if (nItem == SLM_DATA_WAIT)
					{
						sLog += sMsgRx;
						// Each chunk is acknowledged before polling for the next one.
						pMsgPort.PostRPCAck();
					}
					else if (nItem == SLM_ITEM_ACK_READY)
						bTrans = true;
					else
					{
						MessageBox.Show("ERROR Get Session Log: Communications with SLManager garbled.");
						bTrans = true;
					}
				}
			}
			else
				MessageBox.Show("ERROR Get Session Log: Communications with SLManager timed out.");
			return sLog;
		}

		/// <summary>
		/// Posts GET_TEXT for the normalized path and concatenates the returned chunks in arrival
		/// order. On DATA_ERROR or a garbled reply, the result may hold only part of the log.
		/// </summary>
		public string GetSessionLog(string pathName)
		{
			string sLog = "NO DATA AVAILABLE";

			if (!pMsgPort.IsPortInitialized())
				return sLog;

      pathName = fixPath(pathName);

      int nItem = 0;
			string sMsgRx = "";

			bool status;

			//Send Req
			int timeout = 0;
			while ((status = pMsgPort.PostRPCMessage(SLM_ITEM_OP_GET_TEXT, pathName) ) == false && timeout < SLM_RPC_PORT_TIMEOUT)
			{
				timeout += SLM_RPC_PORT_TIMEOUT_INC;
				System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
			}

			// Reset so a failed post returns "" rather than "NO DATA AVAILABLE".
			sLog = "";

			if (status)
			{
				bool bTrans = false;
				while (bTrans == false)
				{
					// Clearing nItem lets a silent timeout be detected as code 0.
					nItem = 0;
					timeout = 0;
					while (pMsgPort.IsRPCDataWaiting(ref nItem, ref sMsgRx) == false && timeout < SLM_RPC_PORT_TIMEOUT)
					{
						timeout += SLM_RPC_PORT_TIMEOUT_INC;
						System.Threading.Thread.Sleep(SLM_RPC_PORT_TIMEOUT_INC);
					}
					if (nItem == SLM_DATA_ERROR)
					{
						bTrans = true;
						return sLog;
					}
					else if (nItem == SLM_DATA_WAIT)
					{
						sLog += sMsgRx;
						// The acknowledgement comes after appending, so each chunk is added once
						// before the next request.
						pMsgPort.PostRPCAck();
					}
					else if (nItem == SLM_ITEM_ACK_READY)
						bTrans = true;
					else
					{
						MessageBox.Show("ERROR Get Session Log: Communications with SLManager garbled.");
						bTrans = true;
					}
				}
			}
			else
				MessageBox.Show("ERROR Get Session Log: Communications with SLManager timed out.");
			return sLog;
		}
	}
}
