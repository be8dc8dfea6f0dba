/*
 * Hands out the given upload sessions in turn, one per call, wrapping back to the first after the
 * last.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BackupManagement.TransferTaskManagement
{
    public class TransferSessionsManager
    {
        public readonly IReadOnlyList<UploadTasksQueueTransferSession> sessions;
        /// <summary>
        /// Starts at -1 so that the first call returns index 0. With an empty list, the reset
        /// leaves 0 and the index access throws.
        /// </summary>
        int _sessionCounter = -1;
        readonly object _lock = new object();

        public TransferSessionsManager(IList<UploadTasksQueueTransferSession> sessions)
        {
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
