/*
 * Reports a file backup act to the server in one FilesSSActPackageV4. The package carries the
 * transfer group, synchronization file id, detailed status byte and occurrence id. No reply is
 * read, so completion means only that the package was sent.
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
    internal class FilesSSNActRemoteAction : RSyncRemoteAction, ISSNActRemoteAction
    {
        private Guid _transferGroup;
        private long _synchronizationFileId;
        private byte _detailedBackupStatus;
        private Guid _occurrenceId;

        public FilesSSNActRemoteAction(ILoggedUserContext context, Guid transferGroup,
            long synchronizationFileId, byte detailedBackupStatus, Guid occurrenceId, ILogger logger) : 
            base(context, logger)
        {
            _transferGroup = transferGroup;
            _synchronizationFileId = synchronizationFileId;
            _detailedBackupStatus = detailedBackupStatus;
            _occurrenceId = occurrenceId;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            // Values go into the package in the order the constructor received them and are not
            // checked or changed here.
            stream.SendPackage(new FilesSSActPackageV4(_transferGroup, _synchronizationFileId, _detailedBackupStatus, _occurrenceId));
        }
    }
}
