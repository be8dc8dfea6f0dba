/*
 * Reports a database backup act to the server in one DbSSActPackageV4. The package holds the
 * transfer group, backup id, detailed status byte and occurrence id. No reply is read, so the
 * request ends once the package is sent.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using System;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class DbSSNActRemoteAction : RSyncRemoteAction, ISSNActRemoteAction
    {
        private Guid _transferGroup;
        private long _backupId;
        /// <summary>
        /// Sent exactly as given; this class puts no range on the byte.
        /// </summary>
        private byte _detailedBackupStatus;
        private Guid _occurrenceId;

        public DbSSNActRemoteAction(ILoggedUserContext context, Guid transferGroup,
            long backupId, byte detailedBackupStatus, Guid occurrenceId, ILogger logger) :
            base(context, logger)
        {
            _transferGroup = transferGroup;
            _backupId = backupId;
            _detailedBackupStatus = detailedBackupStatus;
            _occurrenceId = occurrenceId;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new DbSSActPackageV4(_transferGroup, _backupId, _detailedBackupStatus, _occurrenceId));
        }
    }
}
