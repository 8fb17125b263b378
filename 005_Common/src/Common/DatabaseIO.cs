/*
 * Stores client records, archived session files and activity logs in a database file reached at
 * \\server\folder, through one OleDb connection per instance that almost every method shares via
 * the conn and command fields. OpenDatabase takes a lock file, picks the highest-numbered
 * .ACE.OLEDB. provider and opens the connection; on its first call it also loads ten tables into
 * DataSets, and CloseDatabase and RemoveLock undo the opening. SQL is built as text from values
 * HTML-encoded by Launder, and the Find methods return rows as string arrays decoded by UnLaunder.
 * The three import methods zip a local session, move it into the POLYGRAPH, HARM or DORTAVIK
 * subfolder beside the database, insert a row, look its key up again and link it to the client in
 * an index table. Log messages wait in LogEntries until CloseLog writes them to LOGTABLE.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.Net;

namespace Common
{
	/// <summary>
	/// All methods share the conn and command fields without any synchronization, so two
	/// overlapping calls on one instance would replace each other's command and connection.
	/// </summary>
	public class DatabaseIO
	{

		/// <summary>
		/// Set from the trimmed arguments by OpenDatabase once the lock is held. CloseDatabase
		/// resets DatabaseServer, DatabaseFolder, DatabaseFile and DatabaseProvider to empty text.
		/// </summary>
		public string DatabaseServer = "";
		public string DatabaseFolder = "";
		public string DatabaseFile = "";
		public string DatabaseProvider = "";
		/// <summary>
		/// Full path of the lock file beside the database file. TryLock reads it, so OpenDatabase
		/// and NewSchema set it before locking, and CloseDatabase leaves it as it is.
		/// </summary>
		public string DatabaseLockFile = "";
        /// <summary>
        /// Queue of pending log rows: OpenLog clears it, AddLogMsg appends to it, and CloseLog
        /// inserts every entry into LOGTABLE without emptying it. CopyDetailsFileToTable also
        /// checks its count and does nothing when the queue is empty.
        /// </summary>
        public List<DatabaseLogEntry> LogEntries = new List<DatabaseLogEntry>();

		public DatabaseIO()
		{
            // Only the lock helper is created here; no connection exists until OpenDatabase runs.
            dbLock = new DatabaseLock();
		}

		/// <summary>
		/// One adapter per table. Each runs SELECT * over whatever connection is open when
		/// InitializeMemoryCache creates it.
		/// </summary>
		private OleDbDataAdapter oleDA_CLIENTTABLE;
		private OleDbDataAdapter oleDA_MINDEFTABLE;
		private OleDbDataAdapter oleDA_HARMTABLE;
		private OleDbDataAdapter oleDA_POLYTABLE;
		private OleDbDataAdapter oleDA_LOGTABLE;
		private OleDbDataAdapter oleDA_DETAILSTABLE;
		private OleDbDataAdapter oleDA_MINDEFINDEX;
		private OleDbDataAdapter oleDA_HARMINDEX;
		private OleDbDataAdapter oleDA_POLYINDEX;
		private OleDbDataAdapter oleDA_DETAILSINDEX;

		/// <summary>
		/// The in-memory copies filled by the adapters above, one DataSet per table.
		/// </summary>
		private DataSet dsetCLIENTTABLE;
		private DataSet dsetMINDEFTABLE;
		private DataSet dsetHARMTABLE;
		private DataSet dsetPOLYTABLE;
		private DataSet dsetLOGTABLE;
		private DataSet dsetDETAILSTABLE;
		private DataSet dsetMINDEFINDEX;
		private DataSet dsetHARMINDEX;
		private DataSet dsetPOLYINDEX;
		private DataSet dsetDETAILSINDEX;

		/// <summary>
		/// The first OpenDatabase call sets this before it fills the cache, so the OpenDatabase
		/// call made inside InitializeMemoryCache does not start the cache a second time. While it
		/// is true, CloseDatabase returns at its first line.
		/// </summary>
		private bool cacheInitialized = false;
		/// <summary>
		/// These record the server, folder and connection the cache was filled from. They are
		/// written only after all ten fills have succeeded.
		/// </summary>
		private string cacheServer = "";
		private string cacheServerFolder = "";
		private OleDbConnection cacheConn = null;

		/// <summary>
		/// The connection shared by every database method; null means not open. ClientRecordExists,
		/// FindClient, UpdateClient and WriteClient take no server arguments and use it as it is,
		/// so each of them needs a prior OpenDatabase.
		/// </summary>
		private OleDbConnection conn;
		/// <summary>
		/// The most recent command. Each method reassigns it before use, and CloseDatabase disposes
		/// it.
		/// </summary>
		private OleDbCommand command;

		/// <summary>
		/// Opens the database and copies ten tables into their own DataSets. Each Fill runs on the
		/// connection that is already open. Any exception shows a message, clears cacheConn and
		/// returns false. Otherwise the connection is handed to CloseDatabase and true is returned.
		/// </summary>
		public bool InitializeMemoryCache(string dBaseServer, string dBaseFolder)
		{
			try
			{
				// When this is reached from the first OpenDatabase call, cacheInitialized is
				// already true, so the nested OpenDatabase goes straight on to locking and
				// opening.
				if (OpenDatabase(dBaseServer, dBaseFolder))
				{
					oleDA_CLIENTTABLE = new OleDbDataAdapter("SELECT * FROM CLIENTMASTERTABLE;", conn);
					oleDA_MINDEFTABLE = new OleDbDataAdapter("SELECT * FROM MINDEFTABLE;", conn);
					oleDA_HARMTABLE = new OleDbDataAdapter("SELECT * FROM HARMTABLE;", conn);
					oleDA_POLYTABLE = new OleDbDataAdapter("SELECT * FROM POLYTABLE;", conn);
					oleDA_LOGTABLE = new OleDbDataAdapter("SELECT * FROM LOGTABLE;", conn);
					oleDA_DETAILSTABLE = new OleDbDataAdapter("SELECT * FROM DETAILSTABLE;", conn);
					oleDA_MINDEFINDEX = new OleDbDataAdapter("SELECT * FROM MINDEFINDEX;", conn);
					oleDA_HARMINDEX = new OleDbDataAdapter("SELECT * FROM HARMINDEX;", conn);
					oleDA_POLYINDEX = new OleDbDataAdapter("SELECT * FROM POLYINDEX;", conn);
					oleDA_DETAILSINDEX = new OleDbDataAdapter("SELECT * FROM DETAILSINDEX;", conn);

					dsetCLIENTTABLE = new DataSet();
					dsetMINDEFTABLE = new DataSet();
					dsetHARMTABLE = new DataSet();
					dsetPOLYTABLE = new DataSet();
					dsetLOGTABLE = new DataSet();
					dsetDETAILSTABLE = new DataSet();
					dsetMINDEFINDEX = new DataSet();
					dsetHARMINDEX = new DataSet();
					dsetPOLYINDEX = new DataSet();
					dsetDETAILSINDEX = new DataSet();

					oleDA_CLIENTTABLE.Fill(dsetCLIENTTABLE);
					oleDA_MINDEFTABLE.Fill(dsetMINDEFTABLE);
					oleDA_HARMTABLE.Fill(dsetHARMTABLE);
					oleDA_POLYTABLE.Fill(dsetPOLYTABLE);
					oleDA_LOGTABLE.Fill(dsetLOGTABLE);
					oleDA_DETAILSTABLE.Fill(dsetDETAILSTABLE);
					oleDA_MINDEFINDEX.Fill(dsetMINDEFINDEX);
					oleDA_HARMINDEX.Fill(dsetHARMINDEX);
					oleDA_POLYINDEX.Fill(dsetPOLYINDEX);
					oleDA_DETAILSINDEX.Fill(dsetDETAILSINDEX);

					// Copied from the fields OpenDatabase has just set, so they hold the trimmed
					// server and folder names.
					cacheServer = DatabaseServer;
					cacheServerFolder = DatabaseFolder;
					cacheConn = conn;
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Memory Cache Initialization");
				cacheConn = null;
				CloseDatabase();
				return false;
			}
			CloseDatabase();
			return true;
        }

        //
        // File Locking Section
        //

        private DatabaseLock dbLock;

		/// <summary>
		/// HTML-encodes text before it goes into SQL or storage. For example, O'Neil becomes
		/// O&amp;#39;Neil and &lt;a&gt; becomes &amp;lt;a&amp;gt;. Stored text is therefore
		/// encoded, and readers pass it back through UnLaunder.
		/// </summary>
		public static string Launder(string fixme)
		{
			return WebUtility.HtmlEncode(fixme);
		}
		/// <summary>
		/// Reverses Launder, so O&amp;#39;Neil reads back as O'Neil. Each Find method that reads
		/// rows applies it to every field.
		/// </summary>
		public static string UnLaunder(string fixme)
		{
			return WebUtility.HtmlDecode(fixme);
		}
		/// <summary>
		/// Wraps a column name in brackets so that names with spaces or reserved words can be used;
		/// AGE becomes [AGE]. A name containing [ or ] raises ArgumentException, because it could
		/// close the bracket early.
		/// </summary>
		private static string QuoteColumnName(string name)
		{
			if (name.IndexOfAny(new char[] { '[', ']' }) >= 0)
			{
				throw new ArgumentException("Invalid column name.");
			}
			return "[" + name + "]";
		}
		/// <summary>
		/// Turns text into a bare numeric literal for SQL. Trimmed whole numbers pass through, so '
		/// 42 ' gives 42. true and false give -1 and 0, the same values this class writes for
		/// ARCHIVED and ERROR. null, 12.5, abc and anything else give NULL, and a comparison such
		/// as PRIMARYKEY = NULL matches no row.
		/// </summary>
		private static string SqlNumber(string value)
		{
			long number;
			bool flag;
			if (value == null) { return "NULL"; }
			if (long.TryParse(value.Trim(), out number)) { return number.ToString(); }
			if (bool.TryParse(value.Trim(), out flag)) { return flag ? "-1" : "0"; }
			return "NULL";
		}
		/// <summary>
		/// Keeps only the providers whose trimmed, upper-cased name contains .ACE.OLEDB., so the
		/// case of the registered name does not matter. The list may be empty.
		/// </summary>
		public static List<string> EnumerateOLEDBProviders()
		{
			List<string> allProviders = EnumerateALLProviders();
			List<string> oleProviders = new List<string>();

			foreach (string name in allProviders)
			{
				// Upper-casing happens before Contains, so a lower-case registration still
				// matches.
				if (name.Trim().ToUpper().Contains(".ACE.OLEDB."))
				{
					oleProviders.Add(name);
				}
			}
			return oleProviders;
		}
		public static List<string> EnumerateALLProviders()
		{
			List<string> allProviders = new List<string>();

			// Column 0 of each enumerator row is taken as the name, and every row is collected
			// before the reader is closed.
			OleDbDataReader rdr = OleDbEnumerator.GetRootEnumerator();
			while (rdr.Read())
			{
				allProviders.Add(rdr[0].ToString());
			}
			rdr.Close();
			return allProviders;
		}
		public static string GetBestJetDBProvider(List<string> providers)
		{
			string theChosenOne = "";
			double highestValue = -1;

			foreach (string provider in providers)
			{
				try
				{
					// LastIndexOf finds the final .OLEDB., and +7 skips its seven characters, so
					// only the text after it is parsed.
					double ver = Convert.ToDouble(provider.Substring(provider.LastIndexOf(".OLEDB.") + 7));
					if (ver > highestValue)
					{
						theChosenOne = provider;
						highestValue = ver;
					}
				}
				catch (Exception) { }
			}
			return theChosenOne;
		}
		/// <summary>
		/// Reports whether the database file exists at \\server\folder\DrariTroDB.accdb. A server
		/// or folder that is empty after trimming gives false without touching the file system, and
		/// an exception from the check also gives false.
		/// </summary>
		public static bool PingDatabase(string dBaseServer, string dBaseFolder)
		{
			string vServer = "";
			string vFolder = "";
			string datasource = "";

			vServer = dBaseServer.Trim();
			vFolder = dBaseFolder.Trim();

			if (vServer.Length == 0 || vFolder.Length == 0)
			{
				return false;
			}

			datasource = GetDatasourceFile(dBaseServer, dBaseFolder);
			try
			{
				return File.Exists(datasource);
			}
			catch (Exception) { return false; }
		}
		/// <summary>
		/// Builds a UNC path from the trimmed parts; server srv and folder cases give \\srv\cases.
		/// Either part empty after trimming gives null, which GetDatasourceFile and GetDatalockFile
		/// pass on.
		/// </summary>
		public static string GetDatasourceFolder(string dBaseServer, string dBaseFolder)
		{
			string vServer = "";
			string vFolder = "";
			string datasource = "";

			vServer = dBaseServer.Trim();
			vFolder = dBaseFolder.Trim();

			if (vServer.Length == 0 || vFolder.Length == 0)
			{
				return null;
			}

			if (vServer == null || vServer.Length == 0)
			{
				datasource = vFolder;
			}
			else
			{

				datasource = "\\\\" + vServer + "\\" + vFolder;
			}
			return datasource;
		}
		/// <summary>
		/// Appends the fixed database file name to the folder, giving \\srv\cases\DrariTroDB.accdb.
		/// A null folder gives null.
		/// </summary>
		public static string GetDatasourceFile(string dBaseServer, string dBaseFolder)
		{
			string datasourceFolder = GetDatasourceFolder(dBaseServer, dBaseFolder);
			if (datasourceFolder == null)
			{
				return null;
			}
			return datasourceFolder + "\\" + "DrariTroDB.accdb";
		}
        /// <summary>
        /// The lock file sits in the same folder as the database file, for example
        /// \\srv\cases\DrariTroDBLock.lock. A null folder gives null.
        /// </summary>
        public static string GetDatalockFile(string dBaseServer, string dBaseFolder)
        {
            string datasourceFolder = GetDatasourceFolder(dBaseServer, dBaseFolder);
            if (datasourceFolder == null)
            {
                return null;
            }
            return datasourceFolder + "\\" + "DrariTroDBLock.lock";
        }
        /// <summary>
        /// Combines enumeration and choice. Callers treat an empty result as meaning no usable
        /// provider and stop.
        /// </summary>
        public static string GetBestProvider()
		{
			return GetBestJetDBProvider(EnumerateOLEDBProviders());
		}
		/// <summary>
		/// Creates a fresh database at \\server\folder. It chooses the provider, fills DatabaseFile
		/// and DatabaseLockFile (TryLock inside BuildNewEmptySchema reads the latter), builds the
		/// schema and only then writes the lock file with fixed text. A missing provider or path
		/// returns false before anything on disk changes.
		/// </summary>
		public bool NewSchema(string dBaseServer, string dBaseFolder)
		{
			DatabaseProvider = GetBestProvider();
			if (DatabaseProvider == null || DatabaseProvider.Length == 0) { return false; }
			DatabaseFile = GetDatasourceFile(dBaseServer, dBaseFolder);
			DatabaseLockFile = GetDatalockFile(dBaseServer, dBaseFolder);
			if (DatabaseFile == null || DatabaseFile.Length == 0) return false;
            if (DatabaseLockFile == null || DatabaseLockFile.Length == 0) return false;
            // BuildNewEmptySchema deletes any existing database file at this path before writing
            // the template.
            if (BuildNewEmptySchema(DatabaseFile))
			{
				string LFContent = "L.O.C.K.D.A.T.A";
				File.WriteAllText(DatabaseLockFile, LFContent);
				return true;
			}
			return false;
		}
		/// <summary>
		/// Opens the shared connection to the .accdb file at \\server\folder while holding the lock
		/// file. The first call on an instance loads the memory cache first, and that load comes
		/// back through this method. Failure at any step shows a message or returns false, and
		/// every step after the lock releases the lock again before returning.
		/// </summary>
		public bool OpenDatabase(string dBaseServer, string dBaseFolder)
		{
			// The flag is set before the call, so the nested OpenDatabase inside
			// InitializeMemoryCache passes over this line.
			if (!cacheInitialized) { cacheInitialized = true; InitializeMemoryCache(dBaseServer, dBaseFolder); }

			// Only an empty folder is rejected here, with a message. An empty server passes this
			// point and is turned away at the DatabaseServer check further down, without a
			// message.
			if (dBaseFolder.Trim().Length == 0 ||
			   (dBaseServer.Trim().Length == 0 && dBaseFolder.Trim().Length == 0))
			{
				MessageBox.Show("No server and/or database folder specified.", "OpenDatabase");
				return false;
			}
			// An open connection is reused and true is returned. The server and folder arguments
			// are not compared with the ones the connection was opened for.
			if (conn != null)
			{
				if (!cacheInitialized)
				{
					MessageBox.Show("The connection is already active!", "OpenDatabase");
					return false;
				}
				return true;
			}

            // The lock path has to be set before TryLock, which reads DatabaseLockFile.
            DatabaseLockFile = GetDatalockFile(dBaseServer, dBaseFolder);
            try
            {
                // A false result is turned into an exception, so a failed lock and an error thrown
                // by the lock code end in the same message.
                if (!TryLock())
                {
                    throw new Exception("The database is locked.  Please try again.");
                }
            }
            catch (Exception lockex)
            {
                MessageBox.Show(lockex.Message, "OpenDatabase: Lock Failed");
                return false;
            }

            // From here on, every early return first gives the lock back through RemoveLock.
            DatabaseProvider = GetBestProvider();
			if (DatabaseProvider == null || DatabaseProvider.Length == 0) { RemoveLock(); CloseDatabase(); return false; }
			DatabaseServer = dBaseServer.Trim();
			DatabaseFolder = dBaseFolder.Trim();
			if (DatabaseServer.Length == 0 || DatabaseFolder.Length == 0) { RemoveLock(); CloseDatabase(); return false; }
			DatabaseFile = GetDatasourceFile(dBaseServer, dBaseFolder);
            if (DatabaseFile == null || DatabaseFile.Length == 0) { RemoveLock(); CloseDatabase(); return false; }
            if (DatabaseLockFile == null || DatabaseLockFile.Length == 0) { RemoveLock(); CloseDatabase(); return false; }

            try
			{
				// The connection string has the form Provider=<chosen provider>; Data
				// Source=\\srv\cases\DrariTroDB.accdb;.
				conn = new OleDbConnection("Provider=" + DatabaseProvider + "; Data Source=" + DatabaseFile + ";");
				conn.Open();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Open Database Failed");
				// conn is reset so that later calls do not treat a half-opened connection as open,
				// and the lock taken above is released.
				conn = null;
				RemoveLock();
				return false;
			}
			return true;
		}
		/// <summary>
		/// Disposes the command and the connection, resets the server, folder, file and provider
		/// fields, and releases the lock. After the first OpenDatabase has set cacheInitialized, it
		/// returns at its first line and leaves the connection and the lock as they are.
		/// </summary>
		public void CloseDatabase()
		{
			if (cacheInitialized) { return; }
			if (command != null) { command.Dispose(); }
			command = null;
			if (conn != null) { conn.Close(); conn.Dispose(); }
			conn = null;
			DatabaseServer = "";
			DatabaseFolder = "";
			DatabaseFile = "";
			DatabaseProvider = "";
            RemoveLock();
		}
		/// <summary>
		/// Creates the folder, replaces the database file with the embedded NewDatabase template,
		/// and then, under the lock, opens it, creates twelve tables, drops _Blank and makes the
		/// POLYGRAPH, HARM and DORTAVIK subfolders. It returns true only when every SQL and folder
		/// step succeeds.
		/// </summary>
		public bool BuildNewEmptySchema(string dBaseFile)
		{
			/*
			 * Create If Not Exists The Database Folder
             * Then Create An Empty Database File If It Is Missing
			 */
			string assembledFolder = "";
			try
			{
				// The folder is everything before the last backslash. For example,
				// \\srv\cases\DrariTroDB.accdb gives \\srv\cases.
				assembledFolder = dBaseFile.Substring(0, dBaseFile.LastIndexOf('\\'));
				// Directory.CreateDirectory does nothing when the folder already exists, so
				// rebuilding in an existing folder passes this step.
				Directory.CreateDirectory(assembledFolder);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message + " PATH: " + assembledFolder, "ERROR Creating Database Folder");
				return false;
			}

			try
			{
				// An existing database file is deleted here, so all the data in it is gone before
				// the template is written.
				if (File.Exists(dBaseFile))
				{
					File.Delete(dBaseFile);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Build Schema Error");
				return false;
			}

			// The template bytes come from the project resources and become the new database file.
			Byte[] abinary = Common_Files.Properties.Resources.NewDatabase;
			try
			{
				File.WriteAllBytes(dBaseFile, abinary);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Error Writing Database File");
				return false;
			}

			// retval records whether a failure happened. It is inverted on return, so a result of
			// true means success.
			bool retval = false;
            try
            {
                // This early return is inside the try, so the finally block still runs
                // CloseDatabase and RemoveLock.
                if (conn != null)
                {
                    MessageBox.Show("The database connection is already active!", "Build Empty Schema");
                    return false;
                }

                try
                {
                    // TryLock reads DatabaseLockFile. NewSchema sets it before calling here; any
                    // other caller has to set it first.
                    if (!TryLock())
                    {
                        throw new Exception("The database is locked.  Please try again.");
                    }
                }
                catch (Exception lockex)
                {
                    MessageBox.Show(lockex.Message, "OpenDatabase: Lock Failed");
                    return false;
                }

                DatabaseProvider = GetBestProvider();
                if (DatabaseProvider == null || DatabaseProvider.Length == 0) { RemoveLock(); CloseDatabase(); return false; }

                // The connection is made to the file passed in, not to DatabaseFile.
                conn = new OleDbConnection("Provider=" + DatabaseProvider + "; Data Source=" + dBaseFile + ";");
                conn.Open();
                command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.Connection = conn;
                /*
                 * First Create The Empty Tables
                 */
                command.CommandText = sCreateClientMasterTable;
                // The client master table comes first, then the five index tables, then the data
                // tables. None of the statements declares a foreign key, so this order does not
                // tie the tables together.
                command.ExecuteNonQuery();

                command.CommandText = sNotesIndex;
                command.ExecuteNonQuery();

                command.CommandText = sDORTAVIKIndex;
                command.ExecuteNonQuery();

                command.CommandText = sHARMIndex;
                command.ExecuteNonQuery();

                command.CommandText = sPOLYIndex;
                command.ExecuteNonQuery();

                command.CommandText = sDETAILSIndex;
                command.ExecuteNonQuery();

                command.CommandText = sNotesTable;
                command.ExecuteNonQuery();

                command.CommandText = sDORTAVIKTable;
                command.ExecuteNonQuery();

                command.CommandText = sHARMTable;
                command.ExecuteNonQuery();

                command.CommandText = sPOLYTable;
                command.ExecuteNonQuery();

                command.CommandText = sLOGTable;
                command.ExecuteNonQuery();

                command.CommandText = sDETAILSTable;
                command.ExecuteNonQuery();

                // The template must contain a table named _Blank. Otherwise this DROP throws, and
                // the build reports failure even though the tables above already exist.
                command.CommandText = "DROP TABLE _Blank";
                command.ExecuteNonQuery();
                /*
                 * Second Create The Folders For The Polygraph, DORTAVIK, HARM Files.
                 * 
                 */
                Directory.CreateDirectory(assembledFolder + "\\" + "POLYGRAPH");
                // Together with POLYGRAPH, these are the subfolders that the import methods move
                // archives into and that RestoreSessionFromFile reads from.
                Directory.CreateDirectory(assembledFolder + "\\" + "HARM");
                Directory.CreateDirectory(assembledFolder + "\\" + "DORTAVIK");
                retval = false;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Database Commands Failed");
                // Any failing SQL statement or subfolder creation ends here and marks the build as
                // failed.
                retval = true;
            }
            finally
            {
                // If CloseDatabase returns early because cacheInitialized is set, the RemoveLock
                // call that follows is what releases the lock. RemoveLock checks IsLocked first,
                // so running it twice does not unlock twice.
                CloseDatabase();
                RemoveLock();
            }
			return !retval;
		}
		/// <summary>
		/// Calls LockDatabase on DatabaseLockFile until IsLocked reports true, with a random delay
		/// after each failed try. Because attempts-- &gt;= 0 starts at 25, the body runs at most 26
		/// times (25 down to 0). When the lock is already held, the loop is skipped and true is
		/// returned.
		/// </summary>
		public bool TryLock()
		{
            const int MAX_ATTEMPTS = 25;
            int attempts = MAX_ATTEMPTS;
            while (attempts-- >= 0 && !dbLock.IsLocked())
            {
                if (!dbLock.LockDatabase(DatabaseLockFile))
                {
					dbLock.RandomDelay();
                }
            }
			return dbLock.IsLocked();
		}
        /// <summary>
        /// Unlocks only when the helper reports that a lock is held, so every exit path can call it
        /// without checking first.
        /// </summary>
        public void RemoveLock()
        {
            if (dbLock.IsLocked()) { dbLock.UnlockDatabase(); }
        }
		/// <summary>
		/// Inserts a new, non-archived client row over the already open conn; there is no
		/// OpenDatabase here. Every field is laundered first. On success the connection goes to
		/// CloseDatabase and the queued log entries to CloseLog. Any exception shows a message and
		/// returns false.
		/// </summary>
		public bool WriteClient(string nric, string rank, string firstname, string lastname,
								string militaryunit, string position, string mobilephone,
								string officephone, string homephone, string street,
								string unitnumber, string city, string stateprovince,
								string postalcode, string reqdtestingareas, string requestor,
								string dossierfileref)
		{
			nric = Launder(nric);
			rank = Launder(rank);
			firstname = Launder(firstname);
			lastname = Launder(lastname);
			militaryunit = Launder(militaryunit);
			position = Launder(position);
			mobilephone = Launder(mobilephone);
			officephone = Launder(officephone);
			homephone = Launder(homephone);
			street = Launder(street);
			unitnumber = Launder(unitnumber);
			city = Launder(city);
			stateprovince = Launder(stateprovince);
			postalcode = Launder(postalcode);
			reqdtestingareas = Launder(reqdtestingareas);
			requestor = Launder(requestor);
			dossierfileref = Launder(dossierfileref);
			try
			{
                // OpenLog empties LogEntries before the write, so only this client's messages are
                // queued.
                OpenLog();
				command = conn.CreateCommand();
				command.CommandType = CommandType.Text;
				command.Connection = conn;

				string sql = BuildAddClientSQL(nric, rank, firstname, lastname, militaryunit,
								position, mobilephone, officephone, homephone, street,
								unitnumber, city, stateprovince, postalcode,
								reqdtestingareas, requestor, dossierfileref);
				command.CommandText = sql;
				command.ExecuteNonQuery();
				CloseDatabase();
                CloseLog(DatabaseServer, DatabaseFolder);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Add Client Error");
                AddDebugMsg("-1", ex.Message);
                CloseDatabase();
                CloseLog(DatabaseServer, DatabaseFolder);
				return false;
			}
            // The names are unlaundered so the message holds them as typed; AddLogMsg launders the
            // whole message again. AddDebugMsg queues it only when DebugLogs is true.
            AddDebugMsg("-1", "Client added successfully: " + UnLaunder(firstname) + " " + UnLaunder(lastname));
            CloseLog(DatabaseServer, DatabaseFolder);
			return true;
		}
		/// <summary>
		/// Builds one INSERT with 18 columns: ARCHIVED fixed to '0', then the 17 caller fields in
		/// parameter order. Values go between single quotes exactly as given, so callers pass
		/// laundered text. For nric S123 and firstname Ann, the VALUES list begins ('0', 'S123',
		/// then rank, then 'Ann'.
		/// </summary>
		private string BuildAddClientSQL(string nric, string rank, string firstname, string lastname,
								string militaryunit, string position, string mobilephone, string officephone,
								string homephone, string street, string unitnumber, string city, string stateprovince,
								string postalcode, string reqdtestingareas, string requestor, string dossierfileref)
		{
			StringBuilder sb = new StringBuilder();

			sb.Append("insert into ClientMasterTable (");
			sb.Append("ARCHIVED,");
			sb.Append("NRICNUMBER,");
			sb.Append("RANK,");
			sb.Append("FIRSTNAME,");
			sb.Append("LASTNAME,");
			sb.Append("UNIT,");
			sb.Append("CURRENTPOSITION,");
			sb.Append("MOBILEPHONE,");
			sb.Append("OFFICEPHONE,");
			sb.Append("HOMEPHONE,");
			sb.Append("STREET,");
			sb.Append("UNITNUMBER,");
			sb.Append("CITY,");
			sb.Append("STATEPROVINCE,");
			sb.Append("POSTALCODE,");
			sb.Append("REQUIREDTESTINGAREAS,");
			sb.Append("REQUESTOR,");
			sb.Append("DOSSIERFILEREF");

			sb.Append(") values (");
            sb.Append("'0', ");
			sb.Append("'" + nric + "', ");
			sb.Append("'" + rank + "', ");
			sb.Append("'" + firstname + "', ");
			sb.Append("'" + lastname + "', ");
			sb.Append("'" + militaryunit + "',");
			sb.Append("'" + position + "',");
			sb.Append("'" + mobilephone + "',");
			sb.Append("'" + officephone + "',");
			sb.Append("'" + homephone + "',");
			sb.Append("'" + street + "',");
			sb.Append("'" + unitnumber + "',");
			sb.Append("'" + city + "',");
			sb.Append("'" + stateprovince + "',");
			sb.Append("'" + postalcode + "',");
			sb.Append("'" + reqdtestingareas + "',");
			sb.Append("'" + requestor + "',");
			sb.Append("'" + dossierfileref + "'");
			sb.Append(");");
			return sb.ToString();
		}
		/// <summary>
		/// The ID is matched exactly against the numeric PRIMARYKEY. An ID that is not a number
		/// becomes NULL and matches no row.
		/// </summary>
		public bool ClientRecordExists(string clientID)
		{
			// An empty or blank ID returns false without touching the database.
			if (clientID.Trim().Length == 0) { return false; }
			clientID = Launder(clientID);
			try
			{
				// Runs on the shared conn as the caller left it open.
				command = conn.CreateCommand();
				command.CommandType = CommandType.Text;
				command.Connection = conn;
				string sql = "Select * from ClientMasterTable Where PRIMARYKEY = " + SqlNumber(clientID) + ";";

				command.CommandText = sql;
				command.ExecuteNonQuery();

				List<string> results = new List<string>();

				// Every field of every matching row is collected, but only whether any were found
				// matters.
				OleDbDataReader rdr = command.ExecuteReader();
				while (rdr.Read())
				{
					for (int i = 0; i < rdr.FieldCount; i++)
					{
						results.Add(rdr[i].ToString());
					}
				}
				rdr.Close();

				// The connection is disposed and forgotten here, so the next database call has to
				// go through OpenDatabase again.
				if (conn != null) { conn.Dispose(); }
				conn = null;
				if (command != null) { command.Dispose(); }
				command = null;

				return (results.Count > 0);
			}
			catch (Exception ex)
			{
		        MessageBox.Show(ex.Message, "Client Record Exists Error");
				return false;
			}
		}
		/// <summary>
		/// Fixed row widths used to cut the flat result lists of the Find methods into rows. They
		/// match the CREATE TABLE constants; CLIENTMASTERTABLE has PRIMARYKEY, ARCHIVED and 17 text
		/// columns, 19 in all. DETAILSTABLE is absent because its columns grow while the program
		/// runs, so FindDETAILS reads its width from the schema instead. Any other name returns 0.
		/// </summary>
		public int GetColumnCount(string tableName)
		{
			switch (tableName.ToUpper().Trim())
			{
				case "CLIENTMASTERTABLE":
					return 19;
				case "POLYTABLE":
					return 8;
				case "HARMTABLE":
					return 7;
				case "LOGTABLE":
					return 5;
				case "MINDEFTABLE":
					return 7;
				case "POLYINDEX":
					return 3;
				case "HARMINDEX":
					return 3;
				case "MINDEFINDEX":
					return 3;
				case "NOTESINDEX":
					return 3;
				case "DETAILSINDEX":
					return 3;
			}
			return 0;
		}
        /// <summary>
        /// Searches ClientMasterTable over the open conn with the LIKE terms built by
        /// BuildSearchClientSQL. It returns rows as arrays of 19 unlaundered strings in table
        /// column order. It returns null both when nothing matches and on an error, and it disposes
        /// the connection after a search.
        /// </summary>
        public string[][] FindClient(bool ANDFIELDS, bool NOT,
                                     string primarykey, string archived, string nric, string rank, string firstname, string lastname,
                                     string militaryunit, string position, string mobilephone,
                                     string officephone, string homephone, string street,
                                     string unitnumber, string city, string stateprovince,
                                     string postalcode, string reqdtestingareas, string requestor,
                                     string dossierfileref)
        {
            // primarykey and archived are not laundered here; BuildSearchClientSQL launders
            // primarykey and turns archived into a number.
            nric = Launder(nric);
            rank = Launder(rank);
            firstname = Launder(firstname);
            lastname = Launder(lastname);
            militaryunit = Launder(militaryunit);
            position = Launder(position);
            mobilephone = Launder(mobilephone);
            officephone = Launder(officephone);
            homephone = Launder(homephone);
            street = Launder(street);
            unitnumber = Launder(unitnumber);
            city = Launder(city);
            stateprovince = Launder(stateprovince);
            postalcode = Launder(postalcode);
            reqdtestingareas = Launder(reqdtestingareas);
            requestor = Launder(requestor);
            dossierfileref = Launder(dossierfileref);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.Connection = conn;
                string sql = BuildSearchClientSQL(ANDFIELDS, NOT,
                                                  primarykey, archived, nric, rank, firstname, lastname,
                                                  militaryunit, position, mobilephone,
                                                  officephone, homephone, street,
                                                  unitnumber, city, stateprovince,
                                                  postalcode, reqdtestingareas, requestor,
                                                  dossierfileref);

                command.CommandText = sql;
                OleDbDataReader rdr = command.ExecuteReader();
                while (rdr.Read())
                {
                    for (int i = 0; i < rdr.FieldCount; i++)
                    {
                        // Values are read row after row into one flat list.
                        results.Add(UnLaunder(rdr[i].ToString()));
                    }
                }
                rdr.Close();

                int records;
                int fields;
                // The rows are recovered by dividing the flat list by the fixed width. With 38
                // values and a width of 19 there are 2 rows, and row 1, column 3 is results[1 * 19
                // + 3], that is results[22].
                records = results.Count / (GetColumnCount("ClientMasterTable"));
                fields = GetColumnCount("ClientMasterTable");

                if (records > 0 && fields > 0)
                {
                    retvalDoubleArray = new string[records][];
                    for (int i = 0; i < records; i++)
                    { retvalDoubleArray[i] = new string[fields]; }
                }

                for (int k = 0; k < records; k++)
                {
                    for (int j = 0; j < fields; j++)
                    {
                        retvalDoubleArray[k][j] = results[(k * fields) + j];
                    }
                }

                // The connection is disposed directly, not through CloseDatabase, so the lock and
                // the Database fields keep their values.
                if (conn != null) { conn.Dispose(); }
                conn = null;
                if (command != null) { command.Dispose(); }
                command = null;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Search For Client Error");
                return null;
            }
            return retvalDoubleArray;
        }
        /// <summary>
        /// Clears every row reference and then the array itself. Because the array is passed by
        /// ref, the caller's variable also becomes null. Null input is ignored.
        /// </summary>
        public void DropSearchResults(ref string[][] results)
		{
			if (results == null) { return; }
			int dim = results.Length;
			for (int i = 0; i < dim; i++)
			{
				results[i] = null;
			}
			results = null;
		}
		/// <summary>
		/// Builds the query in two parts. sb1 holds the fixed head with the ARCHIVED test, and sb
		/// collects one LIKE term for each non-empty field, joined by AND or OR. For archived 0,
		/// AND, firstname Ann and lastname Lee, the result is Select * from ClientMasterTable Where
		/// ARCHIVED = 0 AND (FIRSTNAME LIKE '%Ann%' AND LASTNAME LIKE '%Lee%' );
		/// </summary>
		private string BuildSearchClientSQL(bool ANDFIELDS, bool NOT,
											string primarykey, string archived, string nric, string rank, string firstname, string lastname,
											string militaryunit, string position, string mobilephone,
											string officephone, string homephone, string street,
											string unitnumber, string city, string stateprovince,
											string postalcode, string reqdtestingareas, string requestor,
											string dossierfileref)
		{
			string logic = " AND ";
			if (!ANDFIELDS) { logic = " OR "; }

			StringBuilder sb1 = new StringBuilder();
			StringBuilder sb = new StringBuilder();

			sb1.Append("Select * from ClientMasterTable Where ");
			// NOT covers both the ARCHIVED test and the field group. Its closing parenthesis is
			// added after the field group's own one.
			if (NOT) { sb1.Append(" NOT ("); }
			// archived goes through SqlNumber, so true gives -1 and 0 gives 0. Empty text gives
			// ARCHIVED = NULL, which matches no row.
			sb1.Append("ARCHIVED = " + SqlNumber(archived) + " AND (");

			if (primarykey.Length > 0)
			{
				// Checking sb's length puts the joining word only between terms, never before the
				// first one.
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				// LIKE '%...%' matches anywhere in the value, so a key of 1 also finds keys 10, 21
				// and 100.
				sb.Append("PRIMARYKEY LIKE '%" + Launder(primarykey) + "%' ");
			}
			if (nric.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("NRICNUMBER LIKE '%" + nric + "%' ");
			}

			if (rank.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("RANK LIKE '%" + rank + "%' ");
			}

			if (firstname.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("FIRSTNAME LIKE '%" + firstname + "%' ");
			}
			if (lastname.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("LASTNAME LIKE '%" + lastname + "%' ");
			}

			if (militaryunit.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("UNIT LIKE '%" + militaryunit + "%' ");
			}

			if (position.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("CURRENTPOSITION LIKE '%" + position + "%' ");
			}

			if (mobilephone.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("MOBILEPHONE LIKE '%" + mobilephone + "%' ");
			}
			if (homephone.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("HOMEPHONE LIKE '%" + homephone + "%' ");
			}
			if (officephone.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("OFFICEPHONE LIKE '%" + officephone + "%' ");
			}

			if (street.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("STREET LIKE '%" + street + "%' ");
			}

			if (unitnumber.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("UNITNUMBER LIKE '%" + unitnumber + "%' ");
			}

			if (city.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("CITY LIKE '%" + city + "%' ");
			}
			if (stateprovince.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("STATEPROVINCE LIKE '%" + stateprovince + "%' ");
			}
			if (postalcode.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("POSTALCODE LIKE '%" + postalcode + "%' ");
			}

			if (reqdtestingareas.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("REQUIREDTESTINGAREAS LIKE '%" + reqdtestingareas + "%' ");
			}

			if (requestor.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("REQUESTOR LIKE '%" + requestor + "%' ");
			}

			if (dossierfileref.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(logic); }
				sb.Append("DOSSIERFILEREF LIKE '%" + dossierfileref + "%' ");
			}

			sb.Append(")");
			if (NOT) { sb.Append(")"); }
			sb.Append(";");

			string retval = sb1.ToString() + sb.ToString();
			// With no field terms the text ends in AND ();. That empty group is cut out, leaving
			// Select * from ClientMasterTable Where ARCHIVED = 0;
			if (retval.ToUpper().EndsWith(" AND ();")) { retval = retval.Replace(" AND ()", ""); }
			return retval;
		}
		/// <summary>
		/// Updates an existing client row over the open conn, and the SET list holds only the
		/// non-empty fields. Unlike FindClient and ClientRecordExists, it leaves the connection
		/// open. An empty primarykey raises an exception, which the catch turns into a message and
		/// false.
		/// </summary>
		public bool UpdateClient(string primarykey, string archived, string nric, string rank, string firstname, string lastname,
								 string militaryunit, string position, string mobilephone,
								 string officephone, string homephone, string street,
								 string unitnumber, string city, string stateprovince,
								 string postalcode, string reqdtestingareas, string requestor,
								 string dossierfileref)
		{
			nric = Launder(nric);
			rank = Launder(rank);
			firstname = Launder(firstname);
			lastname = Launder(lastname);
			militaryunit = Launder(militaryunit);
			position = Launder(position);
			mobilephone = Launder(mobilephone);
			officephone = Launder(officephone);
			homephone = Launder(homephone);
			street = Launder(street);
			unitnumber = Launder(unitnumber);
			city = Launder(city);
			stateprovince = Launder(stateprovince);
			postalcode = Launder(postalcode);
			reqdtestingareas = Launder(reqdtestingareas);
			requestor = Launder(requestor);
			dossierfileref = Launder(dossierfileref);
			try
			{
				if (primarykey.Trim().Length == 0) { throw new Exception("The client ID field is empty.  Cannot update this record."); }
				command = conn.CreateCommand();
				command.CommandType = CommandType.Text;
				command.Connection = conn;
				string sql = BuildUpdateClientSQL(primarykey, archived, nric, rank, firstname, lastname,
												  militaryunit, position, mobilephone,
												  officephone, homephone, street,
												  unitnumber, city, stateprovince,
												  postalcode, reqdtestingareas, requestor,
												  dossierfileref);

				command.CommandText = sql;
				command.ExecuteNonQuery();
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Update Client Record Error");
				return false;
			}
			return true;
		}
		/// <summary>
		/// Assembled like the search builder but joined with commas. An empty argument leaves its
		/// column untouched, so this path can never set a column to empty text. For archived true,
		/// city Oslo and primarykey 7, the result is Update ClientMasterTable Set ARCHIVED = -1,
		/// CITY = 'Oslo'  Where PRIMARYKEY = 7;
		/// </summary>
		private string BuildUpdateClientSQL(string primarykey, string archived, string nric, string rank, string firstname, string lastname,
											string militaryunit, string position, string mobilephone,
											string officephone, string homephone, string street,
											string unitnumber, string city, string stateprovince,
											string postalcode, string reqdtestingareas, string requestor,
											string dossierfileref)
		{
			StringBuilder sb1 = new StringBuilder();
			StringBuilder sb = new StringBuilder();

			sb1.Append("Update ClientMasterTable Set ");

			if (archived.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("ARCHIVED = " + SqlNumber(archived));
			}
			if (nric.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("NRICNUMBER = '" + nric + "' ");
			}

			if (rank.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("RANK = '" + rank + "' ");
			}

			if (firstname.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("FIRSTNAME = '" + firstname + "' ");
			}
			if (lastname.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("LASTNAME = '" + lastname + "' ");
			}

			if (militaryunit.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("UNIT = '" + militaryunit + "' ");
			}

			if (position.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("CURRENTPOSITION = '" + position + "' ");
			}

			if (mobilephone.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("MOBILEPHONE = '" + mobilephone + "' ");
			}
			if (homephone.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("HOMEPHONE = '" + homephone + "' ");
			}
			if (officephone.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("OFFICEPHONE = '" + officephone + "' ");
			}

			if (street.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("STREET = '" + street + "' ");
			}

			if (unitnumber.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("UNITNUMBER = '" + unitnumber + "' ");
			}

			if (city.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("CITY = '" + city + "' ");
			}
			if (stateprovince.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("STATEPROVINCE = '" + stateprovince + "' ");
			}
			if (postalcode.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("POSTALCODE = '" + postalcode + "' ");
			}

			if (reqdtestingareas.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("REQUIREDTESTINGAREAS = '" + reqdtestingareas + "' ");
			}

			if (requestor.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("REQUESTOR = '" + requestor + "' ");
			}

			if (dossierfileref.Length > 0)
			{
				if (sb.ToString().Length > 0) { sb.Append(", "); }
				sb.Append("DOSSIERFILEREF = '" + dossierfileref + "' ");
			}
			// A primarykey that is not a whole number becomes NULL, and the update then touches no
			// row.
			sb.Append(" Where PRIMARYKEY = " + SqlNumber(primarykey) + ";");
			return sb1.ToString() + sb.ToString();
		}
        /// <summary>
        /// Picks a file name in targetFolder that is not yet taken. For client 12, session S1 and
        /// .lip, it tries 12_S1.lip, then 12_S1_1.lip, 12_S1_2.lip and so on. The loop stops when
        /// increment reaches 3000, so once 12_S1_2999.lip has been tried, that name is returned
        /// whether it exists or not.
        /// </summary>
        public string FindNextAvailableArchiveName(string targetFolder, string clientID, string sessionID, string suffix = ".lip")
        {
            string launderedSessionID = LaunderSessionID(sessionID);
            string fileName = "";
            fileName = clientID + "_" + launderedSessionID;
            int increment = 1;
            while (File.Exists(targetFolder + "\\" + fileName + suffix) && increment < 3000)
            {
                fileName = clientID + "_" + sessionID + "_" + increment.ToString();
                increment++;
            }
            return fileName + suffix;
        }
        /// <summary>
        /// Replaces spaces, commas and semicolons with underscores, so Run 1,a;b becomes Run_1_a_b.
        /// </summary>
        public string LaunderSessionID(string id)
        {
            string retval = id;
            retval = retval.Replace(" ", "_");
            retval = retval.Replace(",", "_");
            retval = retval.Replace(";", "_");
            return retval;
        }
        /// <summary>
        /// Archives one local polygraph session folder to the server and records it. The steps run
        /// in order: check the database file, load Details.txt and copy its fields to DETAILSTABLE,
        /// zip the folder, move the zip to the server's POLYGRAPH folder, add a POLYTABLE row, look
        /// up its key and link it in POLYINDEX. Each failure shows a message, writes the log
        /// through CloseLog and returns false; earlier steps are not undone.
        /// </summary>
        public bool ImportPolygraphSession(string dBaseServer, string dBaseFolder, string clientID, string sFolder)
        {
            Cursor.Current = Cursors.WaitCursor;
            // OpenLog followed by this AddLogMsg leaves LogEntries non-empty.
            // CopyDetailsFileToTable needs that, or it returns true without writing anything.
            OpenLog();
            AddLogMsg(clientID, "Import Polygraph Session for clientID: " + clientID.ToString());
            string datasource = GetDatasourceFile(dBaseServer, dBaseFolder);
            if (!File.Exists(datasource))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(datasource, "ERROR: Unable to access database File");
                AddDebugMsg(clientID, "ERROR: Unable to access database File");
                AddDebugMsg(clientID, datasource);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
            // The session folder is sFolder inside the Sessions folder of the local polygraph
            // program folder, and everything in it goes into the archive.
            string vSessionFolder = UtilitiesLibrary.Utilities.GetMyPolygraphProFolder() + "\\Sessions\\" + sFolder;
            // The zip is built in the user's Personal folder and moved afterwards.
            string TempFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // weServeIt is the POLYGRAPH subfolder beside the database file, for example
            // \\srv\cases\POLYGRAPH.
            string weServeIt = datasource.Substring(0, datasource.LastIndexOf('\\')) + "\\POLYGRAPH";
            string detailsFile = vSessionFolder + "\\" + "Details.txt";
            AddDebugMsg(clientID, "Loading details file for session: " + Launder(sFolder));
            DetailsTXT details = new DetailsTXT();
            try
            {
                details.Load(detailsFile);
                // CopyDetailsFileToTable loads the file again by itself. The details object here
                // supplies the session name, dates and examiner used below.
                CopyDetailsFileToTable(dBaseServer, dBaseFolder, clientID, detailsFile);

            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message + ": " + detailsFile, "ERROR: Unable to load Details.txt File");
                AddLogMsg(clientID, "ERROR: Unable to load Details.txt file for session: " + sFolder);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
            // The archive name is based on the session name from Details.txt, not on the folder
            // name.
            string fileName = FindNextAvailableArchiveName(weServeIt, clientID, details.SessionName, ".lip");
            try
            {
                AddDebugMsg(clientID, "Copying .lip file to the server...");
                // A leftover zip with the same name is removed first, because
                // ZipFile.CreateFromDirectory throws when its target file exists. The finished zip
                // is then moved onto the server.
                if (File.Exists(TempFolder + "\\" + fileName)) { File.Delete(TempFolder + "\\" + fileName); }
                ZipFile.CreateFromDirectory(vSessionFolder, TempFolder + "\\" + fileName);
                // File.Move throws if the server already holds a file of that name;
                // FindNextAvailableArchiveName picked a free name just before.
                File.Move(TempFolder + "\\" + fileName, weServeIt + "\\" + fileName);
                AddLogMsg(clientID, fileName + "has been successfully copied.");
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message + ": " + detailsFile, "ERROR: Unable to zip session folder");
                AddDebugMsg(clientID, ex.Message + ": " + detailsFile);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
            try
            {
                // Initialization of session details.
                if (details.SessionDate.Trim() == "??Session Date??")
                { details.SessionDate = "0"; }
                // The placeholder text is mapped to 0 first. The date is read as a tick count, so
                // 0 gives DateTime's minimum value, and a date that is not a number throws into
                // the catch below.
                long dateInt64 = Convert.ToInt64(details.SessionDate.Trim());
                System.DateTime polyDate = new DateTime(dateInt64);
                string starttimestamp = polyDate.ToShortDateString() + " " + polyDate.ToShortTimeString();

                // End of initialization of session details.
                if (WritePolyTable(dBaseServer, dBaseFolder, false, false, "",
                                                            clientID, fileName, details.SessionName,
                                                            details.ModifyDate.Trim(), details.Examiner))
                {
                    // The new row is found again by AND-matching client ID, archive file name,
                    // modify date and examiner among rows whose ARCHIVED text contains 0. The
                    // first match's PRIMARYKEY becomes the link stored in POLYINDEX.
                    string key = FindPolyTableKey(dBaseServer, dBaseFolder, false,
                                                                        clientID, fileName,
                                                                        details.ModifyDate.Trim(), details.Examiner);
                    if (key == null || key.Length == 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Operation aborted.  Press any key to continue...", "Unable to find newly created record!");
                        AddDebugMsg(clientID, "Unable to find a newly created polytable record!");
                        CloseLog(dBaseServer, dBaseFolder);
                        return false;
                    }
                    if (!WritePolyIndexTable(dBaseServer, dBaseFolder, clientID, key))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Operation aborted.  Press any key to continue...", "Unable to write the polygraph index table!");
                        AddDebugMsg(clientID, "Unable to write to the polygraph index table!");
                        CloseLog(dBaseServer, dBaseFolder);
                        return false;
                    }
                    CloseLog(dBaseServer, dBaseFolder);
                    return true;
                }
				// WritePolyTable returned false after showing its own message.
				CloseLog(dBaseServer, dBaseFolder);
				return false;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message + ": " + detailsFile, "ERROR: Unable to create a new record in the polygraph table.");
                AddLogMsg(clientID, ex.Message);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
        }

        /// <summary>
        /// Inserts a POLYTABLE row, or, when recordID is non-empty, updates the row whose
        /// PRIMARYKEY it names. The connection is opened here and handed to CloseDatabase
        /// afterwards. The flags become -1 or 0, so logicARCH true with logicERR false ends the
        /// values with -1,0.
        /// </summary>
        public bool WritePolyTable(string server,
                                string filefolder, bool logicARCH, bool logicERR, string recordID,
                                string clientID,
                                string lipFile,
                                string sessionID,
                                string sessionDate,
                                string examiner)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                clientID = Launder(clientID);
                lipFile = Launder(lipFile);
                sessionID = Launder(sessionID);
                sessionDate = Launder(sessionDate);
                examiner = Launder(examiner);

                // If OpenDatabase fails, it has already reported why, and no SQL is run.
                if (OpenDatabase(server, filefolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    // For client 12 and file 12_S1.lip, the INSERT values begin (12, '12_S1.lip'.
                    // A client ID that is not a whole number becomes NULL.
                    string sql = "INSERT INTO POLYTABLE (CLIENTID, FILE, SESSIONID, SESSIONDATE, EXAMINER, ARCHIVED, ERROR) values (" +
                    SqlNumber(clientID) + ", '" + lipFile + "', '" + sessionID + "', '" + sessionDate + "', '" + examiner + "'," + (logicARCH ? "-1," : "0,") + (logicERR ? "-1" : "0") +
                    ");";
                    if (recordID.Length > 0)
                    {
                        sql = "UPDATE POLYTABLE SET CLIENTID='" + clientID + "'" +
                                                  ",FILE='" + lipFile + "'" +
                                                  ",SESSIONID='" + sessionID + "'" +
                                                  ",SESSIONDATE='" + sessionDate + "'" +
                                                  ",EXAMINER='" + examiner + "'" +
                                                  ",ARCHIVED=" + (logicARCH ? "-1," : "0,") +
                                                  "ERROR=" + (logicERR ? "-1" : "0") +
                                               " WHERE PRIMARYKEY=" + SqlNumber(recordID) + ";";
                    }
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    CloseDatabase();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the POLYTABLE.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Searches POLYTABLE and returns rows of 8 unlaundered strings, or null when nothing
        /// matches or on an error. A non-empty key replaces the whole search with an exact
        /// PRIMARYKEY match.
        /// </summary>
        public string[][] FindPoly(string dBaseServer, string dBaseFolder, bool logicARCH,
                                   bool logicAND, bool logicNOT,
                                   string key, string clientID,
                                   string lipFilePath,
                                   string sessionDate,
                                   string examiner)
        {
            key = Launder(key);
            clientID = Launder(clientID);
            lipFilePath = Launder(lipFilePath);
            sessionDate = Launder(sessionDate);
            examiner = Launder(examiner);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string logic = " OR ";
                    if (logicAND) { logic = " AND "; }
                    string startNOT = "";
                    if (logicNOT) { startNOT = " NOT ("; }
                    string endNOT = "";
                    if (logicNOT) { endNOT = ")"; }
                    string arch = "";
                    if (logicARCH) { arch = "-1"; }
                    else { arch = "0"; }

                    // Every criterion is always included. Under AND, an empty one becomes LIKE
                    // '%%', which matches any non-null value and does not narrow the search. Under
                    // OR, an empty one matches every row where that column is not null. ARCHIVED
                    // is matched as text with LIKE '%0%' or '%-1%'.
                    string sql = "SELECT * FROM POLYTABLE WHERE " + startNOT + "CLIENTID LIKE '%" + clientID + "%'" + logic + "FILE LIKE '%" + lipFilePath + "%'" + logic + "SESSIONDATE LIKE '%" + sessionDate + "%'" + logic + "EXAMINER LIKE '%" + examiner + "%'" + logic + "ARCHIVED LIKE '%" + arch + "%'" + endNOT + ";";
                    if (key != null && key.Length > 0) { sql = "SELECT * FROM POLYTABLE WHERE PRIMARYKEY = " + SqlNumber(key) + ";"; }
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    // The width comes from GetColumnCount, 8 for POLYTABLE, so 16 values make 2
                    // rows.
                    records = results.Count / (GetColumnCount("POLYTABLE"));
                    fields = GetColumnCount("POLYTABLE");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Find Polygraph Table Search Error");
                return null;
            }
            return retvalDoubleArray;
        }

        /// <summary>
        /// Runs an AND search without NOT and returns column 0, the PRIMARYKEY, of the first row.
        /// No match gives an empty string, and an exception gives null. The query has no ORDER BY,
        /// so when several rows match, the database decides which one comes first.
        /// </summary>
        public string FindPolyTableKey(string server, string fileFolder, bool logicARCH,
                                       string clientID,
                                       string lipFilePath, string sessionDate, string examiner)
        {
            try
            {
				string[][] resultset = FindPoly(server, fileFolder, logicARCH, true, false, "",
                                                clientID,
                                                lipFilePath, sessionDate, examiner);
                if (resultset == null)
                {
                    return "";
                }
                string key = resultset[0][0];
                DropSearchResults(ref resultset);
                return key;
            }
            catch (Exception) { return null; }

        }

        // index table
        public bool WritePolyIndexTable(string dBaseServer, string dBaseFolder,
                                        string clientID,
                                        string PolyTableKey)
        {
            // Adds a POLYINDEX row that links the client ID to the POLYTABLE key. The method opens
            // and closes the connection itself.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                clientID = Launder(clientID);
                PolyTableKey = Launder(PolyTableKey);
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "INSERT INTO POLYINDEX (CLIENTID, TLINK) values ('" + clientID + "', '" + PolyTableKey + "');";
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    CloseDatabase();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the polygraph table index.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns every POLYINDEX row for one client as arrays of 3 strings: PRIMARYKEY, CLIENTID
        /// and TLINK. The client is matched exactly through SqlNumber, so an ID that is not numeric
        /// finds nothing and null comes back.
        /// </summary>
        public string[][] FindPolyIndexItems(string dBaseServer, string dBaseFolder, string clientID)
        {
            clientID = Launder(clientID);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "SELECT * FROM POLYINDEX WHERE CLIENTID = " + SqlNumber(clientID) + ";";
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    records = results.Count / (GetColumnCount("POLYINDEX"));
                    fields = GetColumnCount("POLYINDEX");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Find Polygraph Index Table Search Error");
                return null;
            }
            return retvalDoubleArray;
        }

        //
        // LOGGER SECTION
        //

        public bool OpenLog()
        {
            // Starts a new batch by dropping whatever was queued; nothing is written to the
            // database here.
            LogEntries.Clear();
            return true;
        }
        /// <summary>
        /// Queues a message stamped with the current local date and time. The message is laundered
        /// before it is cut to 254 characters, so encoded characters count toward the limit: 250
        /// apostrophes become 1250 characters and are cut to 254. Nothing is written until CloseLog
        /// runs.
        /// </summary>
        public bool AddLogMsg(string clientid, string logentry)
        {
            DateTime thedate = DateTime.Now;
            string time = thedate.ToShortDateString() + " " + thedate.ToShortTimeString();
            logentry = Launder(logentry);
            int len = logentry.Length;
            if (len > 254) { len = 254; }
            logentry = logentry.Substring(0, len);
            LogEntries.Add(new DatabaseLogEntry(clientid, time, logentry));
            return true;
        }
        /// <summary>
        /// When false, AddDebugMsg drops its messages; AddLogMsg always queues.
        /// </summary>
        public bool DebugLogs = false;
        public bool AddDebugMsg(string clientid, string logentry)
        {
            if (!DebugLogs) { return true; }
            return AddLogMsg(clientid, logentry);
        }
        /// <summary>
        /// Writes every queued entry to LOGTABLE with one INSERT each. An open connection is used
        /// and left open; otherwise the database is opened only for this and closed again. An empty
        /// queue returns true at once. LogEntries is not cleared, so a second call without OpenLog
        /// in between writes the same entries again.
        /// </summary>
        public bool CloseLog(string dBaseServer, string dBaseFolder)
        {
            Cursor.Current = Cursors.WaitCursor;

            if (LogEntries.Count == 0) { return true; }
            // This is recorded before any opening, so only a connection opened here is closed
            // here.
            bool wasAPreviouslyOpenConnection = (conn != null);

            try
            {
                if (!wasAPreviouslyOpenConnection)
                {
                    if (!OpenDatabase(dBaseServer, dBaseFolder))
                    {
                        MessageBox.Show("Unable to open the database.", "Activity Logger");
                        return false;
                    }
                }
                command = conn.CreateCommand();
                command.CommandType = CommandType.Text;
                command.Connection = conn;
                foreach (DatabaseLogEntry oneLogEntry in LogEntries)
                {
                    string LAUNDER_PART1 = Launder(oneLogEntry.ClientID.Trim());
                    string LAUNDER_PART2 = Launder(oneLogEntry.Date.Trim());
                    string LAUNDER_PART3 = Launder(oneLogEntry.LogEntry.Trim());
                    // Each insert sets CLIENTID, LOGDATE and LOGENTRY; ARCHIVED is left unset.
                    string logSQL = "INSERT INTO LOGTABLE (CLIENTID, LOGDATE, LOGENTRY) VALUES ('" + LAUNDER_PART1 + "', '" + LAUNDER_PART2 + "', '" + LAUNDER_PART3 + "');";
                    command.CommandText = logSQL;
                    command.ExecuteNonQuery();
                }
                if (!wasAPreviouslyOpenConnection) { CloseDatabase(); }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception ex)
            {
                if (!wasAPreviouslyOpenConnection) { CloseDatabase(); }
                MessageBox.Show(ex.Message, "Unable to write to the system log.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the LOGTABLE rows for one client as arrays of 5 strings: PRIMARYKEY, CLIENTID,
        /// LOGDATE, LOGENTRY and ARCHIVED. It returns null when there are none or on an error. The
        /// client ID must be a whole number to match.
        /// </summary>
        public string[][] FindLogRecords(string dBaseServer, string dBaseFolder, string clientID)
        {
            clientID = Launder(clientID);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "SELECT * FROM LOGTABLE WHERE CLIENTID = " + SqlNumber(clientID) + ";";
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    records = results.Count / (GetColumnCount("LOGTABLE"));
                    fields = GetColumnCount("LOGTABLE");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Activity Log Error");
                return null;
            }
            return retvalDoubleArray;
        }
        /// <summary>
        /// Local HARM sessions live in My HARM under the user's Personal folder. ImportHARMSession
        /// reads .harm files from there, and RestoreSessionFromFile extracts into it.
        /// </summary>
        public string GetHARMSessionFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\My HARM";
		}
		/// <summary>
		/// The DORTAVIK counterpart of GetHARMSessionFolder. ImportDORTAVIKSession reads .dortavik
		/// files here, and restores land here.
		/// </summary>
		public string GetDORTAVIKSessionFolder()
		{
			return Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\My DORTAVIK";
		}
		/// <summary>
		/// Breadth-first search under root for the first folder whose full path ends with target,
		/// ignoring case. searchFolders works as a queue: the children of the folder just tested
		/// are appended, and the front entry is taken next. For root R with children A and B, the
		/// order is A, B, then A's children. Because only the end of the path is compared, a target
		/// of HARM also matches MYHARM.
		/// </summary>
		public string LocateFolder(string root, string target)
		{
			string retval = "";
			List<string> searchFolders = new List<string>();

			IEnumerable<string> searchResults = Directory.EnumerateDirectories(root);
			do
			{
				foreach (string oneFolder in searchResults)
				{
					searchFolders.Add(oneFolder);
				}
				string nextFolder = searchFolders[0];
				searchFolders.RemoveAt(0);
				if (nextFolder.ToUpper().EndsWith(target.ToUpper()))
				{
					retval = nextFolder;
					break;
				}
				searchResults = Directory.EnumerateDirectories(nextFolder);
			} while (searchFolders.Count > 0 || System.Linq.Enumerable.Any(searchResults));

			return retval;
		}
		/// <summary>
		/// Archives one .harm file from the local HARM folder. The file is copied alone into a
		/// fresh My Harm folder under the temp path. That folder is zipped, the zip is moved to the
		/// server's HARM folder, and the temporary folder is removed. A HARMTABLE row is then
		/// added, found again and linked in HARMINDEX. The session date stored is the local file's
		/// creation time.
		/// </summary>
		public bool ImportHARMSession(string dBaseServer, string dBaseFolder, string clientID, string sFile)
		{
            Cursor.Current = Cursors.WaitCursor;
            OpenLog();
            AddLogMsg(clientID, "Import H.A.R.M. Session for clientID: " + clientID.ToString());

            string datasource = GetDatasourceFile(dBaseServer, dBaseFolder);
            if (!File.Exists(datasource))
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show(datasource, "ERROR: Unable to access database File");
                AddDebugMsg(clientID, "ERROR: Unable to access database File");
                AddDebugMsg(clientID, datasource);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
			}

			string sPathName = GetHARMSessionFolder() + "\\" + sFile + ".harm";

			string starttimestamp = "N/A";
			string sFileLaundered = LaunderSessionID(sFile);
			// Unlike the polygraph import, this uses the system temp path.
			string TempFolder = System.IO.Path.GetTempPath();
			string newFolder = TempFolder + "\\My Harm";
            string fileName = "";

            try
			{
				// Get the time Session took place - sorta.
				DateTime thedate = System.IO.File.GetCreationTime(sPathName);
				starttimestamp = thedate.ToShortDateString() + " " + thedate.ToShortTimeString();
                // The temporary folder is deleted first, so the zip holds only this session's
                // file.
                if (Directory.Exists(newFolder))
                {
                   Directory.Delete(newFolder, true);
                }
                Directory.CreateDirectory(newFolder);
                string startingFile = newFolder + "\\" + sFile + ".harm";
                File.Copy(sPathName, startingFile);
                string weServeIt = datasource.Substring(0, datasource.LastIndexOf('\\')) + "\\HARM";
                // Archives here end in .zip; client 12 and session S1 give 12_S1.zip.
                fileName = FindNextAvailableArchiveName(weServeIt, clientID, sFile, ".zip");
                AddDebugMsg(clientID, "Copying archive file to the server...");
                if (File.Exists(TempFolder + "\\" + fileName)) { File.Delete(TempFolder + "\\" + fileName); }
                ZipFile.CreateFromDirectory(newFolder, TempFolder + "\\" + fileName);
                File.Move(TempFolder + "\\" + fileName, weServeIt + "\\" + fileName);
                AddLogMsg(clientID, fileName + "has been successfully copied.");
                if (Directory.Exists(newFolder))
                {
                    Directory.Delete(newFolder, true);
                }
            }
            catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show(ex.Message, "ERROR: Unable to archive HARM session.");
                AddDebugMsg(clientID, ex.Message + ": ERROR: Unable to archive HARM session.");
                CloseLog(dBaseServer, dBaseFolder);
				return false;
			}
			try
			{
				if (WriteHARMTable(dBaseServer, dBaseFolder, false, false, "",
											clientID,
											fileName,
											sFile,
											starttimestamp))
				{
					// FindHARMTableKey always searches non-archived rows with AND and no NOT. It
					// matches on client ID, the archive name and the creation-time stamp just
					// written.
					string key = FindHARMTableKey(dBaseServer, dBaseFolder, true, false,
													clientID,
													fileName, starttimestamp);
					if (key == null || key.Length == 0)
					{
						Cursor.Current = Cursors.Default;
						MessageBox.Show("Operation aborted.  Press any key to continue...", "Unable to find newly created record!");
                        AddLogMsg(clientID, "Unable to find a newly created HARMTABLE record!");
                        CloseLog(dBaseServer, dBaseFolder);
						return false;
					}
					if (!WriteHARMIndexTable(dBaseServer, dBaseFolder, clientID, key))
					{
						Cursor.Current = Cursors.Default;
						MessageBox.Show("Operation aborted.  Press any key to continue...", "Unable to write the H.A.R.M. index table!");
                        AddDebugMsg(clientID, "Unable to write to the H.A.R.M. index table!");
                        CloseLog(dBaseServer, dBaseFolder);
						return false;
					}
                    CloseLog(dBaseServer, dBaseFolder);
					return true;
				}
                CloseLog(dBaseServer, dBaseFolder);
                return false;
			}
			catch (Exception ex)
			{
				Cursor.Current = Cursors.Default;
				MessageBox.Show(ex.Message, "ERROR: Unable to create a new record in the H.A.R.M. table.");
                AddDebugMsg(clientID, ex.Message);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
			}
		}
        /// <summary>
        /// Follows the pattern of WritePolyTable, without an examiner. It inserts into HARMTABLE,
        /// or, when recordID is non-empty, updates the row whose PRIMARYKEY it names. For client
        /// 12, file 12_S1.zip, session S1 and both flags false, the values read (12, '12_S1.zip',
        /// 'S1', then the date, then 0,0).
        /// </summary>
        public bool WriteHARMTable(string server,
                                string filefolder, bool bArchived, bool bError, string recordID,
                                string clientID,
                                string zipFile,
                                string sessionID,
                                string sessionDate
            )
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                clientID = Launder(clientID);
                zipFile = Launder(zipFile);
                sessionID = Launder(sessionID);
                sessionDate = Launder(sessionDate);
                if (OpenDatabase(server, filefolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "INSERT INTO HARMTABLE (CLIENTID, FILE, SESSIONID, SESSIONDATE, ARCHIVED, ERROR) values (" + SqlNumber(clientID) + ", '" + zipFile + "', '" + sessionID + "', '" + sessionDate + "', " + (bArchived ? "-1," : "0,") + (bError ? "-1" : "0") + ");";
                    if (recordID.Length > 0)
                    {
                        sql = "UPDATE HARMTABLE SET CLIENTID='" + clientID + "'" +
                                                  ",FILE='" + zipFile + "'" +
                                                  ",SESSIONID='" + sessionID + "'" +
                                                  ",SESSIONDATE='" + sessionDate + "'" +
                                                  ",ARCHIVED=" + (bArchived ? "-1," : "0,") +
                                                  "ERROR=" + (bError ? "-1" : "0") +
                                               " WHERE PRIMARYKEY=" + SqlNumber(recordID) + ";";
                    }
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    CloseDatabase();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the HARM table.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Searches HARMTABLE and returns rows of 7 strings, or null. The ARCHIVED test is joined
        /// to the LIKE terms by the same AND or OR. So under OR every row with a matching ARCHIVED
        /// value is returned whatever else is given, and under AND an empty term becomes LIKE '%%'
        /// and does not narrow the search. A non-empty key switches to an exact PRIMARYKEY lookup.
        /// </summary>
        public string[][] FindHARM(string server, string fileFolder, bool bArchived, bool logicAND, bool logicNOT,
                                   string key, string clientID,
                                   string zipFilePath,
                                   string sessionDate)
        {
            key = Launder(key);
            clientID = Launder(clientID);
            zipFilePath = Launder(zipFilePath);
            sessionDate = Launder(sessionDate);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(server, fileFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string logic = " OR ";
                    if (logicAND) { logic = " AND "; }
                    string startNOT = "";
                    if (logicNOT) { startNOT = " NOT ("; }
                    string endNOT = "";
                    if (logicNOT) { endNOT = ")"; }

                    string sql = "SELECT * FROM HARMTABLE WHERE " + startNOT +
                                                                  "ARCHIVED = " + (bArchived ? "-1 " : "0 ") +
                                                              logic + "CLIENTID LIKE '%" + clientID + "%'" +
                                                              logic + "FILE LIKE '%" + zipFilePath + "%'" +
                                                              logic + "SESSIONDATE LIKE '%" + sessionDate + "%'" +
                                                              endNOT + ";";
                    if (key != null && key.Length > 0) { sql = "SELECT * FROM HARMTABLE WHERE PRIMARYKEY = " + SqlNumber(key) + ";"; }
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    records = results.Count / (GetColumnCount("HARMTABLE"));
                    fields = GetColumnCount("HARMTABLE");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Find H.A.R.M. Table Search Error");
                // Unlike most of the Find methods, this catch also calls CloseDatabase.
                CloseDatabase();
                return null;
            }
            return retvalDoubleArray;
        }
        /// <summary>
        /// The search is fixed to AND, no NOT and non-archived rows. It returns the first row's
        /// PRIMARYKEY, an empty string when nothing matches, and null on an exception.
        /// </summary>
        public string FindHARMTableKey(string server, string fileFolder, bool logicAND, bool logicNOT,
                                       string clientID,
                                       string lipFilePath, string sessionDate)
        {
            try
            {
                string[][] resultset = FindHARM(server, fileFolder, false, true, false, "",                                                
                                                clientID,
                                                lipFilePath, sessionDate);
                if (resultset == null)
                {
                    return "";
                }
                string key = resultset[0][0];
                DropSearchResults(ref resultset);
                return key;
            }
            catch (Exception) { return null; }
        }

        // index table
        public bool WriteHARMIndexTable(string server, string filefolder,
                                        string clientID,
                                        string HARMTableKey)
        {
            // Links the client ID and the HARMTABLE key in one HARMINDEX row. The method opens and
            // closes the connection itself.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                clientID = Launder(clientID);
                HARMTableKey = Launder(HARMTableKey);
                if (OpenDatabase(server, filefolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "INSERT INTO HARMINDEX (CLIENTID, TLINK) values ('" + clientID + "', '" + HARMTableKey + "');";
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    CloseDatabase();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the HARM table index.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Matches the client exactly through SqlNumber. It returns rows of 3 strings, or null when
        /// there are none or on an error.
        /// </summary>
        public string[][] FindHARMIndexItems(string dBaseServer, string dBaseFolder, string clientID)
        {
            clientID = Launder(clientID);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "SELECT * FROM HARMINDEX WHERE CLIENTID = " + SqlNumber(clientID) + ";";
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    records = results.Count / (GetColumnCount("HARMINDEX"));
                    fields = GetColumnCount("HARMINDEX");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Find H.A.R.M. Index Table Search Error");
                return null;
            }
            return retvalDoubleArray;
        }
        /// <summary>
        /// Imports one DORTAVIK session into the server's DORTAVIK folder and records it in
        /// MINDEFTABLE and MINDEFINDEX.
        /// </summary>
        public bool ImportDORTAVIKSession(string dBaseServer, string dBaseFolder, string clientID, string sFile)
        {
            Cursor.Current = Cursors.WaitCursor;
            OpenLog();
            AddLogMsg(clientID, "Import DORTAVIK Session for clientID: " + clientID.ToString());
            string datasource = GetDatasourceFile(dBaseServer, dBaseFolder);
            if (!File.Exists(datasource))
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(datasource, "ERROR: Unable to access database File");
                AddDebugMsg(clientID, "ERROR: Unable to access database File");
                AddDebugMsg(clientID, datasource);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }

            // The local file uses a lower-case .dortavik extension. The copy placed in the archive
            // ends in .DORTAVIK.
            string sPathName = GetDORTAVIKSessionFolder() + "\\" + sFile + ".dortavik";

            string starttimestamp = "N/A";
            string sFileLaundered = LaunderSessionID(sFile);
            string TempFolder = System.IO.Path.GetTempPath();
            string newFolder = TempFolder + "\\My DORTAVIK";
            string fileName = "";
            try
            {
                // Get the time Session took place - sorta.
                DateTime thedate = System.IO.File.GetCreationTime(sPathName);
                starttimestamp = thedate.ToShortDateString() + " " + thedate.ToShortTimeString();
                if (Directory.Exists(newFolder))
                {
                    Directory.Delete(newFolder, true);
                }
                Directory.CreateDirectory(newFolder);
                string startingFile = newFolder + "\\" + sFile + ".DORTAVIK";
                File.Copy(sPathName, startingFile);

                // Archives go to the DORTAVIK subfolder that BuildNewEmptySchema created and that
                // RestoreSessionFromFile reads.
                string weServeIt = datasource.Substring(0, datasource.LastIndexOf('\\')) + "\\DORTAVIK";

                fileName = FindNextAvailableArchiveName(weServeIt, clientID, sFile, ".zip");
                AddDebugMsg(clientID, "Copying archive file to the server...");
                if (File.Exists(TempFolder + "\\" + fileName)) { File.Delete(TempFolder + "\\" + fileName); }
                ZipFile.CreateFromDirectory(newFolder, TempFolder + "\\" + fileName);
                File.Move(TempFolder + "\\" + fileName, weServeIt + "\\" + fileName);
                AddLogMsg(clientID, fileName + "has been successfully copied.");
                if (Directory.Exists(newFolder))
                {
                    Directory.Delete(newFolder, true);
                }
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "ERROR: Unable to archive DORTAVIK session.");
                AddDebugMsg(clientID, ex.Message + ": ERROR: Unable to archive DORTAVIK session.");
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
            try
            {
                if (WriteDORTAVIKTable(dBaseServer, dBaseFolder, false, false, "",
                                            clientID,
                                            fileName,
                                            sFile,
                                            starttimestamp))
                {
                    // The key is found by an AND search on client ID, archive name and the
                    // creation-time stamp among non-archived MINDEFTABLE rows.
                    string key = FindDORTAVIKTableKey(dBaseServer, dBaseFolder, true, false,
                                                    clientID,
                                                    fileName, starttimestamp);
                    if (key == null || key.Length == 0)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Operation aborted.  Press any key to continue...", "Unable to find newly created record!");
                        AddDebugMsg(clientID, "Unable to find a newly created MINDEFTABLE record!");
                        CloseLog(dBaseServer, dBaseFolder);
                        return false;
                    }
                    if (!WriteDORTAVIKIndexTable(dBaseServer, dBaseFolder, clientID, key))
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show("Operation aborted.  Press any key to continue...", "Unable to write the DORTAVIK index table!");
                        AddDebugMsg(clientID, "Unable to write to the DORTAVIK index table!");
                        CloseLog(dBaseServer, dBaseFolder);
                        return false;
                    }
                    CloseLog(dBaseServer, dBaseFolder);
                    return true;
                }
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                MessageBox.Show(ex.Message, "ERROR: Unable to create a new record in the DORTAVIK table.");
                AddDebugMsg(clientID, ex.Message);
                CloseLog(dBaseServer, dBaseFolder);
                return false;
            }
        }
        /// <summary>
        /// Works like WriteHARMTable but targets MINDEFTABLE, whose columns match HARMTABLE's.
        /// </summary>
        public bool WriteDORTAVIKTable(string dBaseServer, string dBaseFolder, bool bArchived, bool bError, string recordID, string clientID, string zipFile, string sessionID, string sessionDate)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                clientID = Launder(clientID);
                zipFile = Launder(zipFile);
                sessionID = Launder(sessionID);
                sessionDate = Launder(sessionDate);
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "INSERT INTO MINDEFTABLE (CLIENTID, FILE, SESSIONID, SESSIONDATE, ARCHIVED, ERROR) values (" + SqlNumber(clientID) + ", '" + zipFile + "', '" + sessionID + "', '" + sessionDate + "', " + (bArchived ? "-1," : "0,") + (bError ? "-1" : "0") + ");";
                    if (recordID.Length > 0)
                    {
                        sql = "UPDATE MINDEFTABLE SET CLIENTID='" + clientID + "'" +
                                                  ",FILE='" + zipFile + "'" +
                                                  ",SESSIONID='" + sessionID + "'" +
                                                  ",SESSIONDATE='" + sessionDate + "'" +
                                                  ",ARCHIVED=" + (bArchived ? "-1," : "0,") +
                                                  "ERROR=" + (bError ? "-1" : "0") +
                                               " WHERE PRIMARYKEY=" + SqlNumber(recordID) + ";";
                    }
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    CloseDatabase();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the DORTAVIK table.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Searches MINDEFTABLE with the same clause layout as FindHARM. The ARCHIVED test comes
        /// first, then the CLIENTID, FILE and SESSIONDATE LIKE terms, all joined by one operator
        /// and optionally wrapped in NOT. Rows have 7 strings.
        /// </summary>
        public string[][] FindDORTAVIK(string dBaseServer, string dBaseFolder, bool bArchived, bool logicAND, bool logicNOT, string key, string clientID, string zipFilePath, string sessionDate)
        {
            key = Launder(key);
            clientID = Launder(clientID);
            zipFilePath = Launder(zipFilePath);
            sessionDate = Launder(sessionDate);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string logic = " OR ";
                    if (logicAND) { logic = " AND "; }
                    string startNOT = "";
                    if (logicNOT) { startNOT = " NOT ("; }
                    string endNOT = "";
                    if (logicNOT) { endNOT = ")"; }

                    string sql = "SELECT * FROM MINDEFTABLE WHERE " + startNOT +
                                "ARCHIVED = " + (bArchived ? "-1" : "0") + logic +
                                "CLIENTID LIKE '%" + clientID + "%'" + logic +
                                "FILE LIKE '%" + zipFilePath + "%'" + logic +
                                "SESSIONDATE LIKE '%" + sessionDate + "%'" +
                                endNOT + ";";
                    if (key != null && key.Length > 0) { sql = "SELECT * FROM MINDEFTABLE WHERE PRIMARYKEY = " + SqlNumber(key) + ";"; }
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    records = results.Count / (GetColumnCount("MINDEFTABLE"));
                    fields = GetColumnCount("MINDEFTABLE");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Find DORTAVIK Table Search Error");
                return null;
            }
            return retvalDoubleArray;
        }
        /// <summary>
        /// Returns the first row's PRIMARYKEY from an AND search of non-archived rows. It gives an
        /// empty string when nothing matches and null on an exception.
        /// </summary>
        public string FindDORTAVIKTableKey(string dBaseServer, string dBaseFolder, bool logicAND, bool logicNOT,
                                       string clientID,
                                       string lipFilePath, string sessionDate)
        {
            try
            {
                string[][] resultset = FindDORTAVIK(dBaseServer, dBaseFolder, false, true, false, "",                                                
                                                clientID,
                                                lipFilePath, sessionDate);
                if (resultset == null)
                {
                    return "";
                }
                string key = resultset[0][0];
                DropSearchResults(ref resultset);
                return key;
            }
            catch (Exception) { return null; }
        }

        // index table
        public bool WriteDORTAVIKIndexTable(string server, string filefolder,
                                        string clientID,
                                        string DORTAVIKTableKey)
        {
            // Writes to MINDEFINDEX, the index table created by sDORTAVIKIndex, linking the client
            // ID to the MINDEFTABLE key.
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                clientID = Launder(clientID);
                DORTAVIKTableKey = Launder(DORTAVIKTableKey);
                if (OpenDatabase(server, filefolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "INSERT INTO MINDEFINDEX (CLIENTID, TLINK) values ('" + clientID + "', '" + DORTAVIKTableKey + "');";
                    command.CommandText = sql;
                    command.ExecuteNonQuery();
                    CloseDatabase();
                    Cursor.Current = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the DORTAVIK table index.");
                Cursor.Current = Cursors.Default;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Returns the MINDEFINDEX rows for one numeric client ID as arrays of 3 strings, or null
        /// when there are none or on an error.
        /// </summary>
        public string[][] FindDORTAVIKIndexItems(string dBaseServer, string dBaseFolder, string clientID)
        {
            clientID = Launder(clientID);

            List<string> results = new List<string>();
            string[][] retvalDoubleArray = null;
            try
            {
                if (OpenDatabase(dBaseServer, dBaseFolder))
                {
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;
                    string sql = "SELECT * FROM MINDEFINDEX WHERE CLIENTID = " + SqlNumber(clientID) + ";";
                    command.CommandText = sql;
                    OleDbDataReader rdr = command.ExecuteReader();
                    while (rdr.Read())
                    {
                        for (int i = 0; i < rdr.FieldCount; i++)
                        {
                            results.Add(UnLaunder(rdr[i].ToString()));
                        }
                    }
                    rdr.Close();

                    int records;
                    int fields;
                    records = results.Count / (GetColumnCount("MINDEFINDEX"));
                    fields = GetColumnCount("MINDEFINDEX");

                    if (records > 0 && fields > 0)
                    {
                        retvalDoubleArray = new string[records][];
                        for (int i = 0; i < records; i++)
                        { retvalDoubleArray[i] = new string[fields]; }
                    }

                    for (int k = 0; k < records; k++)
                    {
                        for (int j = 0; j < fields; j++)
                        {
                            retvalDoubleArray[k][j] = results[(k * fields) + j];
                        }
                    }
                    CloseDatabase();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Find DORTAVIK Index Table Search Error");
                return null;
            }
            return retvalDoubleArray;
        }
        /// <summary>
        /// Unzips an archive from the server folder for its session type into the local session
        /// folder. Polygraph archives go into a new folder named after the session. HARM and
        /// DORTAVIK archives go directly into the session folder.
        /// </summary>
        public bool RestoreSessionFromFile(SessionType sessionType, string dBaseServer, string dBaseFolder, string archFile, string sessionID)
        {
            try
            {
                // cptitle is used only as the caption of the dialogs below.
                string cptitle = "";
                switch (sessionType)
                {
                    case SessionType.Polygraph:
                        cptitle = "Restore Polygraph Session: " + sessionID;
                        break;
                    case SessionType.DORTAVIK:
                        cptitle = "Restore MIDEF Session: " + sessionID;
                        break;
                    case SessionType.HARM:
                        cptitle = "Restore HARM Session: " + sessionID;
                        break;
                }
                // An empty server means dBaseFolder is used as a local or mapped path. Otherwise
                // the path is \\server\folder, such as \\srv\cases.
                string dBaseFolderName = "\\\\" + dBaseServer + "\\" + dBaseFolder;
                if (dBaseServer.Trim().Length == 0)
                {
                    dBaseFolderName = dBaseFolder;
                }
                if (!System.IO.Directory.Exists(dBaseFolderName))
                {
                    throw new Exception("Folder not found: " + dBaseFolderName);
                }
                string sessionFolder = "";
                switch (sessionType)
                {
                    case SessionType.Polygraph:
                        sessionFolder = UtilitiesLibrary.Utilities.GetMyPolygraphProFolder() + @"\Sessions";
                        dBaseFolderName = dBaseFolderName + @"\POLYGRAPH";
                        break;
                    case SessionType.DORTAVIK:
                        sessionFolder = GetDORTAVIKSessionFolder();
                        // DORTAVIK archives are read from a DORTAVIK subfolder.
                        dBaseFolderName = dBaseFolderName + @"\DORTAVIK";
                        break;
                    case SessionType.HARM:
                        sessionFolder = GetHARMSessionFolder();
                        dBaseFolderName = dBaseFolderName + @"\HARM";
                        break;
                }
                // A session type outside the three cases leaves sessionFolder empty, and it is
                // rejected here.
                if (sessionFolder.Length == 0 || !System.IO.Directory.Exists(sessionFolder))
                {
                    throw new Exception("The session folder is invalid: " + sessionFolder);
                }
                string sourceArchFile = dBaseFolderName + @"\" + archFile;
                if (!System.IO.File.Exists(sourceArchFile))
                {
                    throw new Exception("The archive file is invalid: " + sourceArchFile);
                }
                string targetSessionFolder = sessionFolder;
                if (sessionType == SessionType.Polygraph)
                {
                    targetSessionFolder = targetSessionFolder + @"\" + sessionID;
                    // An existing folder for the session stops the restore, so an archive is never
                    // extracted over a local polygraph session.
                    if (System.IO.Directory.Exists(targetSessionFolder))
                    {
                        MessageBox.Show(sessionID + ": session already exists.", "Polygraph Session Restore Error");
                        return false;
                    }
                    // The user can cancel here, before anything has been created.
                    if (MessageBox.Show("Restoring archive file: " + archFile + " to folder: " + targetSessionFolder, cptitle, MessageBoxButtons.OKCancel) != DialogResult.OK)
                    {
                        return false;
                    }
                    System.IO.Directory.CreateDirectory(targetSessionFolder);
                    System.IO.Compression.ZipFile.ExtractToDirectory(sourceArchFile, targetSessionFolder);
                    MessageBox.Show("Restoration Complete.", cptitle);
                    return true;
                }
                // HARM and DORTAVIK archives are extracted straight into the shared session
                // folder, so the check looks for the session file itself, such as S1.harm.
                string sessionFile = ".harm";
                if (sessionType == SessionType.DORTAVIK)
                {
                    sessionFile = ".dortavik";
                }
                string targetArchiveFile = (sessionFolder + @"\" + sessionID + sessionFile);
                if (System.IO.File.Exists(targetSessionFolder + @"\" + sessionID + sessionFile))
                {
                    string caption = sessionType == SessionType.HARM ? "H.A.R.M. Session Restore Error" : "DORTAVIK Session Restore Error";
                    MessageBox.Show(sessionID + ": already exists, unable to replace an existing file!", caption);
                    return false;
                }
                System.IO.Directory.CreateDirectory(targetSessionFolder);
                // ZipFile.ExtractToDirectory throws if a file from the archive already exists in
                // the folder, and the catch reports it.
                System.IO.Compression.ZipFile.ExtractToDirectory(sourceArchFile, targetSessionFolder);
                MessageBox.Show("Restoration Complete.", cptitle);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Error Restoring Session");
                return false;
            }
        }
		/// <summary>
		/// Returns sessionFolder\sessionName, or the first free name with _1, _2 and so on
		/// appended; with S1 and S1_1 taken it returns ...\S1_2. After 5000 tries it stops and
		/// returns ...\S1_4999 whether that exists or not. Nothing is created.
		/// </summary>
		public string CollisionAvoidanceFolder(string sessionFolder, string sessionName)
		{
			string targetFolder = "";
			int attempts = 0;
			do
			{
				targetFolder = sessionFolder + @"\" + sessionName;
				if (attempts > 0) { targetFolder = targetFolder + "_" + attempts.ToString(); }
				attempts++;
			} while (Directory.Exists(targetFolder) && attempts < 5000);
			return targetFolder;
		}
        /// <summary>
        /// Adds to DETAILSTABLE, as VARCHAR(255), each name in Columns that the table lacks, using
        /// the connection passed in. Existing names are read from the schema and compared trimmed
        /// and upper-cased. A name whose ALTER fails is removed from Columns together with the
        /// value at the same index, so the two lists stay paired for
        /// BuildDETAILSTABLEUpdateCommand. The method starts with OpenLog, which clears entries
        /// queued by the caller, and ends with CloseLog, which writes its warnings.
        /// </summary>
        public bool UpdateDETAILSTABLEColumns(string dBaseServer, string dBaseFolder,
                                              OleDbConnection conn,
                                              ref List<string> Columns,
                                              ref List<string> Values,
                                              string clientID)
        {
            List<string> foundColumns = new List<string>();
            List<string> missingColumns = new List<string>();
            OpenLog();            
            try
            {
                OleDbCommand oCmd = new OleDbCommand("Select * from DETAILSTABLE", conn);
                // SchemaOnly returns the column metadata without any rows. The reader is closed
                // before the ALTER commands reuse oCmd.
                OleDbDataReader reader = oCmd.ExecuteReader(CommandBehavior.SchemaOnly);
                DataTable schemaT = reader.GetSchemaTable();

                DataColumn nameCol = schemaT.Columns["ColumnName"];
                reader.Close();

                foreach (DataRow row in schemaT.Rows)
                {
                    foundColumns.Add(row[nameCol].ToString().Trim().ToUpper());
                }
                foreach (string columnName in Columns)
                {
                    // Blank names are skipped. If the table has EXAMINER and Columns holds
                    // examiner and AGE, only AGE counts as missing.
                    if (columnName.Trim().Length > 0 && !foundColumns.Contains(columnName.Trim().ToUpper()))
                    { missingColumns.Add(columnName.Trim().ToUpper()); }
                }
                if (missingColumns.Count > 0)
                {
                    string offender = "";
                    for (int i = 0; i < missingColumns.Count; i++)
                    {
                        try
                        {
                            offender = missingColumns[i];
                            string cmd = "ALTER TABLE DETAILSTABLE ADD ";
                            // Spaces are removed and the name is bracketed, so AGE gives ALTER
                            // TABLE DETAILSTABLE ADD [AGE] VARCHAR(255); the trailing comma is
                            // replaced by the semicolon on the next line.
                            cmd += QuoteColumnName(offender.Replace(" ", "")) + " VARCHAR(255),";
                            cmd = cmd.Substring(0, cmd.Length - 1) + ";";

                            oCmd.CommandText = cmd;
                            oCmd.ExecuteNonQuery();
                        }
                        catch (Exception finex)
                        {
                            // IndexOf compares exactly, so the entry is found only when Columns
                            // already holds the upper-cased, space-free form, which
                            // CopyDetailsFileToTable supplies.
                            int idx = Columns.IndexOf(offender);
                            AddLogMsg(clientID, "WARNING: " + finex.Message + ": varName=\"" + offender + "\"");
                            if (idx >= 0) { Columns.RemoveAt(idx); Values.RemoveAt(idx); }
						}
					}
				}
			}
			catch (Exception ex)
			{
				// A failure before the ALTER loop returns false without calling CloseLog, so
				// queued warnings stay unwritten.
				MessageBox.Show(ex.Message, "Update Details Table Columns - Failed");
				return false;
			}
            CloseLog(dBaseServer, dBaseFolder);
            return true;
		}
		/// <summary>
		/// Builds one INSERT from two parallel lists, where Columns[i] must pair with Values[i].
		/// Column names are bracketed. The ', ' left after the last item of each list becomes ',
		/// )', which the final Replace turns into ')'. For CLIENTID with 12 and SESSIONNAME with
		/// Run 1, the result is INSERT INTO DETAILSTABLE ([CLIENTID], [SESSIONNAME]) VALUES (12,
		/// 'Run 1');
		/// </summary>
		public string BuildDETAILSTABLEUpdateCommand(List<string> Columns, List<string> Values)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("INSERT INTO DETAILSTABLE (");
			foreach (string oneName in Columns)
			{
				sb.Append(QuoteColumnName(oneName) + ", ");
			}
			sb.Append(") VALUES (");
			foreach (string oneValue in Values)
			{
				// Each value is trimmed and laundered before the quoting test. In that test,
				// Convert.ToInt64 runs only after IsNumber has succeeded, so it cannot throw. -5
				// stays bare, while +5 is quoted because it reads back as 5.
				string laundered = Launder(oneValue.Trim());
				// Values that parse as a whole Int64, contain no space and read back as the same
				// text are written bare; everything else is quoted. For example, 42 stays 42, 007
				// becomes '007', "a b" becomes 'a b' and "x" becomes 'x'.
				if (laundered.Contains(" ") || !IsNumber(laundered) || Convert.ToInt64(laundered).ToString() != laundered)
                { laundered = "'" + laundered + "'"; }
				if (laundered.Length == 0) { laundered = "''"; }
				sb.Append(laundered + ", ");
			}
			sb.Append(");");
			return sb.ToString().Replace(", )", ")");
		}
		/// <summary>
		/// True when Convert.ToInt64 accepts the text, as with 42 or -7. 4.5, 1e3 and numbers
		/// beyond the Int64 range throw inside and give false.
		/// </summary>
		public bool IsNumber(string sNum)
		{
			try
			{
				Convert.ToInt64(sNum);
				return true;
			}
			catch (Exception) { return false; }
		}
        /// <summary>
        /// Turns one Details.txt into a DETAILSTABLE row and links that row in DETAILSINDEX. Fixed
        /// columns come first, then each session field and each tab field under its name
        /// upper-cased with spaces removed; a name already in Columns keeps its first value.
        /// Missing columns are added before the insert, the new row is found again by an AND
        /// search, and its key is written to the index. When LogEntries is empty, it returns true
        /// at once without writing.
        /// </summary>
        public bool CopyDetailsFileToTable(string dBaseServer, string dBaseFolder,
                                           string clientID,
                                           string detailsFile)
        {
            Cursor.Current = Cursors.WaitCursor;
            if (LogEntries.Count == 0) { return true; }
			try
			{
				clientID = Launder(clientID);
				DetailsTXT details = new DetailsTXT();
				details.Load(detailsFile);

				List<string> Columns = new List<string>();
				List<string> Values = new List<string>();

				// CLIENTID, SESSIONNAME, SESSIONDATE, EXAMINER and EXAMINEE go in here, and the
				// lookup after the insert matches on the same five values.
				Columns.Add("CLIENTID");
				Values.Add(clientID);

				Columns.Add("SESSIONNAME");
				Values.Add(details.SessionName);

				Columns.Add("SESSIONDATE");
				// SessionDateConvert produces the text stored here. The lookup after the insert
				// repeats the same conversion, so both sides match.
				Values.Add(details.SessionDateConvert(details.SessionDate));

				Columns.Add("MODIFYDATE");
				Values.Add(details.ModifyDate);

				Columns.Add("EXAMINER");
				Values.Add(details.Examiner);

				Columns.Add("EXAMINEE");
				Values.Add(details.Examinee);

				Columns.Add("CONFIRMATION");
				Values.Add(details.Confession);

				Columns.Add("COMMENTS");
				Values.Add("");

				// New rows are stored as not archived, which the lookup after the insert needs
				// because it tests ARCHIVED = 0.
				Columns.Add("ARCHIVED");
				Values.Add("0");

				foreach (DetailsField detailsField in details.Details.session)
				{
					// A field named Heart Rate becomes HEARTRATE. If two fields reduce to the same
					// name, the first value is kept.
					string varName = detailsField.varName.Trim().ToUpper().Replace(" ", "");
					if (!Columns.Contains(varName))
					{
						Columns.Add(varName);
						Values.Add(detailsField.value);
					}
				}
				for (int tabIndex = 0; tabIndex < details.Details.tab.Count; tabIndex++)
				{
					for (int tabFieldIndex = 0; tabFieldIndex < details.Details.tab[tabIndex].field.Count; tabFieldIndex++)
					{
						DetailsTabField detailsTabField = details.Details.tab[tabIndex].field[tabFieldIndex];
						string varName = detailsTabField.varName.Trim().ToUpper().Replace(" ", "");
						// Tab fields with an empty name are skipped.
						if (varName.Length > 0)
						{
							if (!Columns.Contains(varName))
							{
								Columns.Add(varName);
								Values.Add(detailsTabField.value);
							}
						}
					}
				}
				// The connection is opened once here. FindDETAILS and WriteDETAILSIndexTable call
				// OpenDatabase, which returns the same open conn, and UpdateDETAILSTABLEColumns
				// receives it as an argument.
				if (OpenDatabase(dBaseServer, dBaseFolder))
				{
                    command = conn.CreateCommand();
                    command.CommandType = CommandType.Text;
                    command.Connection = conn;

                    // Missing columns must exist before the INSERT names them, and columns that
                    // cannot be added are removed from both lists here.
                    UpdateDETAILSTABLEColumns(dBaseServer, dBaseFolder, conn, ref Columns, ref Values, clientID);
					string sqlcmd = BuildDETAILSTABLEUpdateCommand(Columns, Values);
					command.CommandText = sqlcmd;
					command.ExecuteNonQuery();

					// Update Detail Tables Index
					string key = FindDETAILS(dBaseServer, dBaseFolder, false, true, false, "",
											clientID,
											Launder(details.SessionName), Launder(details.SessionDateConvert(details.SessionDate)), Launder(details.Examiner), Launder(details.Examinee))[0][0];
					// The key is column 0 of the first row found by AND-matching client ID,
					// session name, session date, examiner and examinee among non-archived rows.
					// If no row is found, indexing the null result throws into the catch before
					// this line runs.
					WriteDETAILSIndexTable(dBaseServer, dBaseFolder, clientID, key);

					CloseDatabase();
					Cursor.Current = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
                CloseDatabase();
                MessageBox.Show(ex.Message, "Unable to write to the DETAILS table.");
				Cursor.Current = Cursors.Default;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Searches DETAILSTABLE. Because that table gains columns, the row width is read from the
		/// schema first, and each returned row has as many strings as the table has columns. The
		/// clause layout follows FindHARM, with SESSIONNAME, EXAMINER and EXAMINEE added. Only key
		/// and clientID are laundered here; the other patterns must arrive laundered, as
		/// CopyDetailsFileToTable passes them.
		/// </summary>
		public string[][] FindDETAILS(string dBaseServer, string dBaseFolder, bool bArchived, bool logicAND, bool logicNOT, string key, string clientID, string sessionName, string sessionDate, string examiner, string examinee)
		{
			key = Launder(key);
			clientID = Launder(clientID);
			List<string> results = new List<string>();
			string[][] retvalDoubleArray = null;
			try
			{
				if (OpenDatabase(dBaseServer, dBaseFolder))
				{
					List<string> Columns = new List<string>();

					OleDbCommand oCmd = new OleDbCommand("Select * from DETAILSTABLE", conn);
					OleDbDataReader reader = oCmd.ExecuteReader(CommandBehavior.SchemaOnly);
					DataTable schemaT = reader.GetSchemaTable();

					DataColumn nameCol = schemaT.Columns["ColumnName"];

					foreach (DataRow row in schemaT.Rows)
					{
						Columns.Add(row[nameCol].ToString());
					}
					reader.Close();

					command = conn.CreateCommand();
					command.CommandType = CommandType.Text;
					command.Connection = conn;

					string logic = " OR ";
					if (logicAND) { logic = " AND "; }
					string startNOT = "";
					if (logicNOT) { startNOT = " NOT ("; }
					string endNOT = "";
					if (logicNOT) { endNOT = ")"; }

					string sql = "SELECT * FROM DETAILSTABLE WHERE " + startNOT +
												   "ARCHIVED = " + (bArchived ? "-1" : "0") + logic +
                                                   "CLIENTID LIKE '%" + clientID + "%'" + logic +
                                                   "SESSIONNAME LIKE '%" + sessionName + "%'" + logic +
                                                   "SESSIONDATE LIKE '%" + sessionDate + "%'" + logic +
                                                   "EXAMINER LIKE '%" + examiner + "%'" + logic +
                                                   "EXAMINEE LIKE '%" + examinee + "%'" +
												   endNOT + ";";
					if (key != null && key.Length > 0) { sql = "SELECT * FROM DETAILSTABLE WHERE PRIMARYKEY = " + SqlNumber(key) + ";"; }
					command.CommandText = sql;
					OleDbDataReader rdr = command.ExecuteReader();
					while (rdr.Read())
					{
						for (int i = 0; i < rdr.FieldCount; i++)
						{
							results.Add(UnLaunder(rdr[i].ToString()));
						}
					}
					rdr.Close();

					int records;
					int fields;
					// With 3 rows and 20 columns, 60 values are read and split into rows of 20.
					records = results.Count / (Columns.Count);
					fields = Columns.Count;

					if (records > 0 && fields > 0)
					{
						retvalDoubleArray = new string[records][];
						for (int i = 0; i < records; i++)
						{ retvalDoubleArray[i] = new string[fields]; }
					}

					for (int k = 0; k < records; k++)
					{
						for (int j = 0; j < fields; j++)
						{
							retvalDoubleArray[k][j] = results[(k * fields) + j];
						}
					}
					CloseDatabase();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Find DETAILS Table Search Error");
				return null;
			}
			return retvalDoubleArray;
		}
		/// <summary>
		/// Returns DETAILSTABLE's column names in schema order, the same order the FindDETAILS rows
		/// use. It returns an empty list when the database cannot be opened and null on an
		/// exception.
		/// </summary>
		public List<string> GetDetailsTableColumnHeadings(string dBaseServer, string dBaseFolder)
		{
			List<string> Columns = new List<string>();
			try
			{
				if (OpenDatabase(dBaseServer, dBaseFolder))
				{
					OleDbCommand oCmd = new OleDbCommand("Select * from DETAILSTABLE", conn);
					OleDbDataReader reader = oCmd.ExecuteReader(CommandBehavior.SchemaOnly);
					DataTable schemaT = reader.GetSchemaTable();

					DataColumn nameCol = schemaT.Columns["ColumnName"];

					foreach (DataRow row in schemaT.Rows)
					{
						Columns.Add(row[nameCol].ToString());
					}

					reader.Close();
					CloseDatabase();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Find DETAILS Table Column Headings - Error");
				return null;
			}
			return Columns;
		}
		/// <summary>
		/// Searches by client ID alone. The other patterns are empty and become LIKE '%%', which
		/// under AND matches only non-null values, so rows with a null SESSIONNAME, SESSIONDATE,
		/// EXAMINER or EXAMINEE are not found. Returns the first row's PRIMARYKEY, an empty string
		/// when nothing matches, and null on an exception.
		/// </summary>
		public string FindDETAILSTableKey(string dBaseServer, string dBaseFolder, bool logicAND, bool logicNOT,
										  string clientID)
		{
			try
			{
				string[][] resultset = FindDETAILS(dBaseServer, dBaseFolder, false, true, false, "",
																				clientID,
																				"", "", "", "");
				if (resultset == null)
				{
					return "";
				}
				string key = resultset[0][0];
				DropSearchResults(ref resultset);
				return key;
			}
			catch (Exception) { return null; }

		}

		// index table
		public bool WriteDETAILSIndexTable(string server, string filefolder,
											string clientID,
											string DETAILSTableKey)
		{
			// Links the client ID and the DETAILSTABLE key in one DETAILSINDEX row. The method
			// opens the connection through OpenDatabase and passes it to CloseDatabase afterwards.
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				clientID = Launder(clientID);
				DETAILSTableKey = Launder(DETAILSTableKey);
				if (OpenDatabase(server, filefolder))
				{
					command = conn.CreateCommand();
					command.CommandType = CommandType.Text;
					command.Connection = conn;
					string sql = "INSERT INTO DETAILSINDEX (CLIENTID, TLINK) values ('" + clientID + "', '" + DETAILSTableKey + "');";
					command.CommandText = sql;
					command.ExecuteNonQuery();
					CloseDatabase();
					Cursor.Current = Cursors.Default;
				}
			}
			catch (Exception ex)
			{
				CloseDatabase();
				MessageBox.Show(ex.Message, "Unable to write to the DETAILS table index.");
				Cursor.Current = Cursors.Default;
				return false;
			}
			return true;
		}
		/// <summary>
		/// Returns the DETAILSINDEX rows for one numeric client ID as arrays of 3 strings, or null
		/// when there are none or on an error.
		/// </summary>
		public string[][] FindDETAILSIndexItems(string dBaseServer, string dBaseFolder, string clientID)
		{
			clientID = Launder(clientID);

			List<string> results = new List<string>();
			string[][] retvalDoubleArray = null;
			try
			{
				if (OpenDatabase(dBaseServer, dBaseFolder))
				{
					command = conn.CreateCommand();
					command.CommandType = CommandType.Text;
					command.Connection = conn;
					string sql = "SELECT * FROM DETAILSINDEX WHERE CLIENTID = " + SqlNumber(clientID) + ";";
					command.CommandText = sql;
					OleDbDataReader rdr = command.ExecuteReader();
					while (rdr.Read())
					{
						for (int i = 0; i < rdr.FieldCount; i++)
						{
							results.Add(UnLaunder(rdr[i].ToString()));
						}
					}
					rdr.Close();

					int records;
					int fields;
					records = results.Count / (GetColumnCount("DETAILSINDEX"));
					fields = GetColumnCount("DETAILSINDEX");

					if (records > 0 && fields > 0)
					{
						retvalDoubleArray = new string[records][];
						for (int i = 0; i < records; i++)
						{ retvalDoubleArray[i] = new string[fields]; }
					}

					for (int k = 0; k < records; k++)
					{
						for (int j = 0; j < fields; j++)
						{
							retvalDoubleArray[k][j] = results[(k * fields) + j];
						}
					}
					CloseDatabase();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message, "Find DETAILS Index Table Search Error");
				return null;
			}
			return retvalDoubleArray;

		}
        //
        // SQL COMMANDS SECTION
        //
        public const string sCreateClientMasterTable = "CREATE TABLE CLIENTMASTERTABLE (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "ARCHIVED BIT," +
                    "NRICNUMBER VARCHAR(255)," +
                    "RANK VARCHAR(255)," +
                    "FIRSTNAME VARCHAR(255)," +
                    "LASTNAME VARCHAR(255)," +
                    "UNIT VARCHAR(255)," +
                    "CURRENTPOSITION VARCHAR(255)," +
                    "MOBILEPHONE VARCHAR(255)," +
                    "OFFICEPHONE VARCHAR(255)," +
                    "HOMEPHONE VARCHAR(255)," +
                    "STREET VARCHAR(255)," +
                    "UNITNUMBER VARCHAR(255)," +
                    "CITY VARCHAR(255)," +
                    "STATEPROVINCE VARCHAR(255)," +
                    "POSTALCODE VARCHAR(255)," +
                    "REQUIREDTESTINGAREAS VARCHAR(255)," +
                    "REQUESTOR VARCHAR(255)," +
                    "DOSSIERFILEREF VARCHAR(255))";
        /// <summary>
        /// The five index tables share one shape: an identity PRIMARYKEY, CLIENTID and TLINK, where
        /// TLINK holds the PRIMARYKEY of a row in the matching data table. That is why
        /// GetColumnCount gives 3 for each.
        /// </summary>
        public const string sNotesIndex = "CREATE TABLE NOTESINDEX (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER," +
                    "TLINK INTEGER)";
        /// <summary>
        /// MINDEFINDEX is the index table that the DORTAVIK methods write and read.
        /// </summary>
        public const string sDORTAVIKIndex = "CREATE TABLE MINDEFINDEX (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER," +
                    "TLINK INTEGER)";
        public const string sHARMIndex = "CREATE TABLE HARMINDEX (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER," +
                    "TLINK INTEGER)";
        public const string sPOLYIndex = "CREATE TABLE POLYINDEX (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER," +
                    "TLINK INTEGER)";
        public const string sDETAILSIndex = "CREATE TABLE DETAILSINDEX (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER," +
                    "TLINK INTEGER)";
        /// <summary>
        /// NOTESTABLE is created with the other tables. Its columns match HARMTABLE's, minus the
        /// ERROR column.
        /// </summary>
        public const string sNotesTable = "CREATE TABLE NOTESTABLE (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER, FILE VARCHAR(255), SESSIONID VARCHAR(255),SESSIONDATE VARCHAR(255),ARCHIVED BIT)";
        /// <summary>
        /// MINDEFTABLE holds the DORTAVIK archives. Like HARMTABLE it has 7 columns: PRIMARYKEY,
        /// CLIENTID, FILE, SESSIONID, SESSIONDATE, ARCHIVED and ERROR. After ToString, a BIT column
        /// reaches the Find methods as True or False.
        /// </summary>
        public const string sDORTAVIKTable = "CREATE TABLE MINDEFTABLE (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER, FILE VARCHAR(255), SESSIONID VARCHAR(255),SESSIONDATE VARCHAR(255),ARCHIVED BIT,ERROR BIT)";
        public const string sHARMTable = "CREATE TABLE HARMTABLE (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER, FILE VARCHAR(255), SESSIONID VARCHAR(255),SESSIONDATE VARCHAR(255),ARCHIVED BIT,ERROR BIT)";
        /// <summary>
        /// POLYTABLE adds EXAMINER to the HARMTABLE layout, giving the 8 columns GetColumnCount
        /// reports.
        /// </summary>
        public const string sPOLYTable = "CREATE TABLE POLYTABLE (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER, FILE VARCHAR(255), SESSIONID VARCHAR(255),SESSIONDATE VARCHAR(255),EXAMINER VARCHAR(255),ARCHIVED BIT,ERROR BIT)";
        /// <summary>
        /// LOGENTRY holds 255 characters, and AddLogMsg cuts each message to 254.
        /// </summary>
        public const string sLOGTable = "CREATE TABLE LOGTABLE (" +
                    "PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
                    "CLIENTID INTEGER, LOGDATE VARCHAR(255), LOGENTRY VARCHAR(255),ARCHIVED BIT)";
		/// <summary>
		/// These are the starting columns of DETAILSTABLE. UpdateDETAILSTABLEColumns adds one
		/// VARCHAR(255) column for each new details field name, which is why FindDETAILS reads the
		/// width from the schema.
		/// </summary>
		public const string sDETAILSTable = "CREATE TABLE DETAILSTABLE (" +
					"PRIMARYKEY INTEGER NOT NULL IDENTITY PRIMARY KEY," +
					"CLIENTID INTEGER, SESSIONNAME VARCHAR(255),SESSIONDATE VARCHAR(255),MODIFYDATE VARCHAR(255),EXAMINER VARCHAR(255),EXAMINEE VARCHAR(255),CONFIRMATION VARCHAR(255),SESSIONCOMMENTS VARCHAR(255),ARCHIVED BIT)";
	}
}
