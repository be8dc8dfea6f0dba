/*
 * Adapts System.Threading.ReaderWriterLock to ILocker. The Enter methods wait up to the given
 * milliseconds and report a timeout as false instead of an exception.
 */
using NLog;
using NLog.Fluent;
using System;
using System.Threading;

namespace SynchDb.DomainReposities.Locking
{
    internal class LockerRWL : ILocker
    {
        public readonly string Name;
        public override string ToString()
        {
            return Name;
        }

        private readonly ReaderWriterLock _rwLock = new ReaderWriterLock();

        public LockerRWL(string name)
        {
            Name = name;
        }
        public bool EnterReadLock(int milliseconds = 0)
        {
            try
            {
                _rwLock.AcquireReaderLock(milliseconds);
                return true;
            }
            catch (System.ApplicationException)
            {
                // The lock throws ApplicationException when the timeout expires; returning false
                // lets the lock manager log a warning and try again.
                return false;
            }
        }

        public bool EnterWriteLock(int milliseconds = 0)
        {
            try
            {
                _rwLock.AcquireWriterLock(milliseconds);
                return true;
            }
            catch (System.ApplicationException)
            {
                return false;
            }
        }

        public void ExitReadLock()
        {
            // ReaderWriterLock is bound to threads, so the release must run on the thread that
            // acquired the lock.
            _rwLock.ReleaseReaderLock();
        }

        public void ExitWriteLock()
        {
          _rwLock.ReleaseWriterLock();
        }
    }
}
