/*
 * Keeps reader and writer counts under a monitor lock and does not block. Each Enter method
 * returns at once with true or false, and the caller retries. Once a writer is queued, it gets
 * priority over new readers.
 */
using System;
using System.Threading;

namespace SynchDb.DomainReposities.Locking
{
    internal class LockerSemaphore : SemaphoreSlim, ILocker
    {
        public readonly string Name;
        private readonly Object _locker = new Object();
        private int readCount = 0;
        private int writeCount = 0;
        private int readsSinceLastWrite = 0;
        private bool queuedWrite = false;

        public LockerSemaphore(string name):base(1,1)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }

        public bool EnterWriteLock(int milliseconds = 0)
        {
            lock (_locker)
            {
                // A write is granted only when nothing holds the locker. If readers hold it, the
                // refused writer is marked as queued.
                if (readCount == 0 && writeCount == 0)
                {
                    writeCount++;
                    readsSinceLastWrite = 0;
                    return true;
                }

                if (readCount > 0)
                {
                    queuedWrite = true;
                }

                return false;
            }
            
        }

        public bool EnterReadLock(int milliseconds = 0)
        {
            lock (_locker)
            {
                // After more than 10 reads since the last granted write, a queued writer shuts out
                // new readers. The 12th read after that write is refused until a write is granted.
                if (readsSinceLastWrite > 10 && queuedWrite) { return false; }
                if (writeCount > 0) { return false; }

                readsSinceLastWrite++;
                readCount++;
                return true;
            }
        }


        public void ExitReadLock()
        {
            lock (_locker)
            {
                readCount--;
            }
        }

        public void ExitWriteLock()
        {
            lock (_locker)
            {
                writeCount--;
                queuedWrite = false;
            }
        }
    }
}
