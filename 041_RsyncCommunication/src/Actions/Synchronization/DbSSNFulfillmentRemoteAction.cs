/*
 * Database variant of the fulfillment flow. It supplies only the opening package, choosing between
 * two DbSSNFulfillmentPackage forms according to whether a file backup id was given. The base
 * class streams the summary and handles the reply.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using System;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class DbSSNFulfillmentRemoteAction : BaseSSNFulfillmentRemoteAction, ISSNFulfillmentRemoteAction
    {
        private Guid _transferGroup;
        /// <summary>
        /// Nullable so that the constructor without a backup id can mark it absent; that absence
        /// later selects the package form.
        /// </summary>
        private long? _fileBackupId;
        private ITransferGroupLog _transferLog;

        public DbSSNFulfillmentRemoteAction(ILoggedUserContext context, Guid transferGroup, long fileBackupId,
            ITransferLogSummary transferLogSummary, ILogger logger) : base(context, transferLogSummary, logger)
        {
            _transferGroup = transferGroup;
            _fileBackupId = fileBackupId;
        }
        public DbSSNFulfillmentRemoteAction(ILoggedUserContext context, Guid transferGroup,
            ITransferLogSummary transferLogSummary, ILogger logger) : base(context, transferLogSummary, logger)
        {
            _transferGroup = transferGroup;
            _fileBackupId = null;
        }


        protected override void SendInitialPackage(PackageOrientedStream stream, SSNOutcome outcome, ulong logLength)
        {
            if (_fileBackupId.HasValue)
            {
                stream.SendPackage(new DbSSNFulfillmentPackage(_transferGroup, _fileBackupId.Value, outcome, logLength));
            }
            else
            {
                // This overload takes the length before the outcome, unlike the form above, so
                // each call must keep its own argument order.
                stream.SendPackage(new DbSSNFulfillmentPackage(_transferGroup, logLength, outcome));
            }
        }
    }
}
