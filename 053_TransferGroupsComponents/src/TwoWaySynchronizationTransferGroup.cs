/*
 * Implements a two-way synchronization transfer group. Beyond TransferGroup, it only fixes the
 * group type it reports and ignores transfer information sent to it.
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
using CoreStructure.MultiBackupTask.State.Model.TransferInfo;

using NLog;

namespace TransferGroupsComponents
{
    class TwoWaySynchronizationTransferGroup : TransferGroup
    {

        public TwoWaySynchronizationTransferGroup(ILoggedUserContext userContext, Guid transferGroupId, TransferTaskManagerStatistics statistics, string logPath, long syncFileId, ITransferGroupLog log, ISourceConnection connection, IRSyncConnector rsync, IActionsAbstractFactory actionsFactory, ISynchronizationDatabase synchronizationDatabase, ILogger logger, IDbOptionsProvider dbOptionsProvider)
            : base(userContext, transferGroupId, statistics, log, connection, synchronizationDatabase, syncFileId, logger, TransferGroupType.FileBackup, null, dbOptionsProvider)
        {
        }


        /// <summary>
        /// This override is the value callers see when they read TransferGroupType on this group.
        /// </summary>
        public override TransferGroupType TransferGroupType => TransferGroupType.TwoWaySynchronization;

        public override void SendTransferInfo(ITransferInfo info)
        {
            // Transfer info is dropped and only a warning is written to the log.
            _logger.Warn("{message}", "SendTransferInfo called on TwoWaySynchronizationTransferGroup instance");
        }
    }
}
