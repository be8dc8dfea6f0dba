/*
 * Builds a reader-writer lock by hand from two events: a manual-reset gate that admits readers,
 * and an auto-reset event that lets one writer through once no reader holds it. The milliseconds
 * argument is not used; both Enter methods block until they pass and then return true.
 */
using System.Threading;

namespace SynchDb.DomainReposities.Locking
{
    internal class LockerManual:ILocker
    {
        public readonly string Name;

        private readonly object _locker = new object();
        private int readCount = 0;
        private readonly ManualResetEvent _readOperations = new ManualResetEvent(true);
        private readonly AutoResetEvent _writeOperations = new AutoResetEvent(true);
        private int writeCount = 0;
        private int readsSinceLastWrite = 0;
        private bool queuedWrite = false;

        public LockerManual(string name)
        {
            Name = name;
        }

        public override string ToString()
        {
            return Name;
        }

        public bool EnterWriteLock(int milliseconds = 0)
        {
            // Waits until no writer holds the gate, then closes it so that new readers queue
            // behind this writer.
            _readOperations.WaitOne();
            _readOperations.Reset();
            _writeOperations.WaitOne();
            _readOperations.Reset();
            writeCount++;
            return true;
        }

        public bool EnterReadLock(int milliseconds = 0)
        {
            _readOperations.WaitOne();
            lock (_locker)
            {
                // Each reader closes the writer event, and the last reader to leave opens it again
                // in ExitReadLock.
                _writeOperations.Reset();
                readCount++;
            }
            return true;
        }

        public void ExitReadLock()
        {
           lock (_locker)
           {
                readCount--;
                if (readCount == 0)
                {
                    // Only the last reader out opens the writer event; with two readers in, the
                    // first exit leaves readCount at 1 and writers still wait.
                    _writeOperations.Set();
                }
            } 
        }

        public void ExitWriteLock()
        {
            lock (_locker)
            {
                _readOperations.Set();
                _writeOperations.Set();
                queuedWrite = false;
            }
        }
    }
}
