/*
 * Holds at most one TransactionLogBackupInheritance per remote task id until it is taken. A single
 * lock guards the dictionary, so adds and take-and-remove calls from different threads do not
 * interleave.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using CoreStructure.MSSqlServerBackup;
using Unity;

namespace MSSqlServerBackup.TransactionLogServices
{
    public class TransactionLogInfoProvider : ITransactionLogInfoProvider
    {
        private readonly Dictionary<long, TransactionLogBackupInheritance> _storage = new();
        private readonly object _lock = new();
        
        /// <summary>
        /// Returns the default value when nothing is stored, and removes the entry, so each stored
        /// value is handed out once.
        /// </summary>
        public TransactionLogBackupInheritance TryGetAndRemove(long backupTaskRemoteId)
        {
            lock (_lock)
            {
                _storage.TryGetValue(backupTaskRemoteId, out var transactionLogBackupInheritance);
                _storage.Remove(backupTaskRemoteId);
                return transactionLogBackupInheritance;
            }
        }

        public void Add(long backupTaskRemoteId, TransactionLogBackupInheritance transactionLogBackupInheritance)
        {
            lock (_lock)
            {
                // The indexer replaces an existing entry for the same id instead of throwing.
                _storage[backupTaskRemoteId] = transactionLogBackupInheritance;
            }
        }
    }

}
