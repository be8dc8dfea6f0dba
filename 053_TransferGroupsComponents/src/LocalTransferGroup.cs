/*
 * Provides a transfer group for two-way synchronization with no backup id and no multi-db task
 * occurrence. It is built directly on TransferGroup, without the remote progress reporting of
 * file-based groups. It does not pass transfer information on: SendTransferInfo only logs a
 * warning.
 */
using System;
using CoreStructure;
using ITransferInfo = CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using CoreStructure.TransferTasksManagement;

using NLog;

namespace TransferGroupsComponents
{
    class LocalTransferGroup : TransferGroup
    {
        public LocalTransferGroup(ILoggedUserContext userContext, Guid transferGuid, TransferTaskManagerStatistics statistics, string logPath, ITransferGroupLog log, ISourceConnection connection, ISynchronizationDatabase synchronizationDatabase, ILogger logger, IDbOptionsProvider dbOptionsProvider)
            : base(userContext, transferGuid, statistics, log, connection, synchronizationDatabase, backupId: null, logger : logger, transferGroupType : TransferGroupType.TwoWaySynchronization, multiDbTaskOccurrenceIdentity: null, newEachTimeDOP : dbOptionsProvider)
        {
        }

        public override void SendTransferInfo(CoreStructure.MultiBackupTask.State.Model.TransferInfo.ITransferInfo info)
        {
            // The info is discarded; the warning makes such calls visible in the log.
            _logger.Warn("{message}", "SendTransferInfo called on LocalTransferGroup instance");
        }
    }
}
