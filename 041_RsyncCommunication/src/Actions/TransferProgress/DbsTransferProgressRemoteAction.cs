/*
 * Holds three one-way requests of the same shape: each sends a single package and reads nothing
 * back. Two of them report how much of a transfer group has been sent, one for a database backup
 * and one for a file backup. The third sends an interval package with a null value.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;
using RSyncLib.DataPackages.InitTaskPackages.TransferProgress;
using NLog;

namespace RsyncCommunication.Actions.TransferProgress
{
    public class DbsTransferProgressRemoteAction : RSyncRemoteAction, ITransferProgressRemoteAction
    {
        /// <summary>
        /// These three values go into DbsProgressPackage unchanged; nothing here checks that
        /// transferredDataAmount stays within transferGroupSize.
        /// </summary>
        private long backupId;
        private long transferGroupSize;
        private long transferredDataAmount;

        public DbsTransferProgressRemoteAction(ILoggedUserContext context, long backupId, long transferGroupSize, long transferredDataAmount, ILogger logger)
            : base(context, logger)
        {
            this.backupId = backupId;
            this.transferGroupSize = transferGroupSize;
            this.transferredDataAmount = transferredDataAmount;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new DbsProgressPackage(backupId, transferGroupSize, transferredDataAmount));
        }
    }

    /// <summary>
    /// Same fields and flow as the class above, but the values go into a FilesProgressPackage.
    /// </summary>
    public class FilesTransferProgressRemoteAction : RSyncRemoteAction, ITransferProgressRemoteAction
    {
        private long backupId;
        private long transferGroupSize;
        private long transferredDataAmount;

        public FilesTransferProgressRemoteAction(ILoggedUserContext context, long backupId, long transferGroupSize, long transferredDataAmount, ILogger logger)
            : base(context, logger)
        {
            this.backupId = backupId;
            this.transferGroupSize = transferGroupSize;
            this.transferredDataAmount = transferredDataAmount;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new FilesProgressPackage(backupId, transferGroupSize, transferredDataAmount));
        }
    }

    /// <summary>
    /// Keeps no state of its own; the action carries only its context and logger.
    /// </summary>
    public class GetTransferProgressIntervalRemoteAction : RSyncRemoteAction, ITransferProgressRemoteAction
    {
        public GetTransferProgressIntervalRemoteAction(ILoggedUserContext context, ILogger logger) : base(context, logger)
        {
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            // The (int?) cast makes the null argument bind to the constructor overload that takes
            // a nullable int.
            stream.SendPackage(new ProgressIntervalPackage((int?)null));
        }
    }
}
