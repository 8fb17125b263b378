/*
 * Bundles one log line with its client ID and date text, stored as given.
 */
using System;

namespace Common
{
    public class DatabaseLogEntry
    {
        public string Date;
        public string LogEntry;
        public string ClientID;
        public DatabaseLogEntry(String clientid, String date, String logentry)
        {
            Date = date;
            LogEntry = logentry;
            ClientID = clientid;
        }

    }
}
