/*
 * A disposable database lock that is taken by calling AcquireLock.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    public interface IDatabaseLock : IDisposable
    {
        void AcquireLock();
    }
}
