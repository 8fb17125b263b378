/*
 * Holds an exclusive lock on a shared file so cooperating processes can take turns with it.
 * LockDatabase opens the file and locks every byte of it, and UnlockDatabase closes the stream,
 * which drops the lock. RandomDelay pauses for 500 to 1449 ms, a pause callers can put between
 * retries.
 */
using System;
using System.IO;
using System.Threading;

namespace Common
{
    public class DatabaseLock
    {
        public FileStream fsLock;
        public bool fsLocked;

        private Random rand;

        public void RandomDelay()
        {
            Thread.Sleep(rand.Next(950) + 500);
        }

        public DatabaseLock()
        {
            fsLock = null;
            fsLocked = false;
            rand = new Random((int)DateTime.Now.Ticks);
        }

        /// <summary>
        /// Returns true at once while a lock is held, even if LockTarget names a different file.
        /// </summary>
        public bool LockDatabase(String LockTarget)
        {
            if (fsLocked)
            {
                return fsLocked; // already locked
            }

            try
            {
                string path = LockTarget;
                fsLock = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                // The stream allows shared read and write, so opening it succeeds; this range lock
                // fails if another process already holds one, and that lands in the catch below.
                fsLock.Lock(0, fsLock.Length);
                fsLocked = true;

                return fsLocked;
            }
            catch (Exception excep)
            {
                // Any failure releases the stream and reports false, so callers know no lock is held.
                UnlockDatabase();
                return false;
            }
        }

        public bool UnlockDatabase()
        {
            try
            {
                if (fsLock != null && fsLock.CanSeek)
                {
                    fsLock.Close();
                    fsLock = null;
                }
            }
            catch (Exception excep)
            {
                fsLock = null;
            }

            fsLocked = false;
            return !fsLocked;
        }

        public bool IsLocked()
        {
            return (fsLock != null) ? fsLocked : false;
        }

    }    // class
}  // namespace
