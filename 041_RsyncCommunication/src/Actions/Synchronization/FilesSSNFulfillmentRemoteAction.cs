/*
 * File-backup variant of the fulfillment flow. It builds the opening FilesSSNFulfillmentPackage,
 * including a file id when one was given, and passes the optional occurrence id in both cases. The
 * base class then streams the log summary and waits for the reply.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TransferTasksManagement;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using System;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class FilesSSNFulfillmentRemoteAction : BaseSSNFulfillmentRemoteAction, ISSNFulfillmentRemoteAction
    {
        private Guid _transferGroup;
        private Guid? _occurrenceId;
        /// <summary>
        /// Null when the second constructor is used; HasValue below selects the package form.
        /// </summary>
        private long? _fileId;

        public FilesSSNFulfillmentRemoteAction(ILoggedUserContext context, Guid transferGroup, long fileId,
            ITransferLogSummary transferLogSummary, Guid? occurrenceId, ILogger logger) : base(context, transferLogSummary, logger)
        {
            _transferGroup = transferGroup;
            _fileId = fileId;
            _occurrenceId = occurrenceId;

        }

        /// <summary>
        /// Here the occurrence id comes after the logger, unlike in the other constructor, so
        /// callers must keep this order.
        /// </summary>
        public FilesSSNFulfillmentRemoteAction(ILoggedUserContext context, Guid transferGroup,
            ITransferLogSummary transferLogSummary, ILogger logger, Guid? occurrenceId) : 
            base(context, transferLogSummary, logger)
        {
            _transferGroup = transferGroup;
            _occurrenceId = occurrenceId;

            _fileId = null;
        }

        protected override void SendInitialPackage(PackageOrientedStream stream, SSNOutcome outcome, ulong logLength)
        {
            if (_fileId.HasValue)
            {
                stream.SendPackage(new FilesSSNFulfillmentPackage(_transferGroup, _fileId.Value, logLength, outcome, _occurrenceId));
            }
            else
            {
                // Without a file id the package carries only the group, length, outcome and
                // occurrence id.
                stream.SendPackage(new FilesSSNFulfillmentPackage(_transferGroup, logLength, outcome, _occurrenceId));
            }
        }
    }
}
