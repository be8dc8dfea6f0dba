/*
 * Hands out upload sessions from a fixed list in round-robin order, going back to the first after
 * the last. The counter starts at -1 so the first call returns index 0, and the lock gives
 * concurrent callers separate steps.
 */
namespace BackupManagement.TransferTaskManagement
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    public class TransferSessionsManager
    {
        public readonly IReadOnlyList<UploadTasksQueueTransferSession> sessions;

        private int _sessionCounter = -1;

        private readonly object _lock = new object();

        public TransferSessionsManager(IList<UploadTasksQueueTransferSession> sessions)
        {
            // The list is copied, so later changes to the caller's list do not affect the
            // rotation. If the list is empty, GetNextSession throws on index 0.
            this.sessions = sessions.ToList().AsReadOnly();
        }

        public UploadTasksQueueTransferSession GetNextSession()
        {
            lock (_lock)
            {
                _sessionCounter++;

                if (_sessionCounter >= sessions.Count)
                {
                    _sessionCounter = 0;
                }

                return sessions[_sessionCounter];
            }
        }
    }
}
