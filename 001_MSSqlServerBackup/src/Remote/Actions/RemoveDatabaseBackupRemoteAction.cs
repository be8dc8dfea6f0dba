/*
 * Defines the remote action that asks the server to delete one database backup. The backup is
 * identified by an unsigned id, and the request is a single removal package sent over the package
 * stream.
 */
using RsyncCommunication.Actions;
using Communication.PublicApi;
using NLog;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages;

namespace MSSqlServerBackup.Remote.Actions
{
    public partial interface IRemoveDatabaseBackupRemoteAction : CoreStructure.RemoteCommunication.Rsync.IRemoteAction
    {
    }

    class RemoveDatabaseBackupRemoteAction : RSyncRemoteAction, IRemoveDatabaseBackupRemoteAction
    {
        public ulong DatabaseBackupId { get; private set; }

        public RemoveDatabaseBackupRemoteAction(Helpers.ILoggedUserContext context, ulong backupId, ILogger logger)
            : base(context, logger)
        {
            DatabaseBackupId = backupId;
        }

        protected override void ProceedRequestInternal(RSyncLib.PackageOrientedStream stream)
        {
            // One package is sent and nothing is read back, so completing this method only means
            // the package was written.
            stream.SendPackage(new RemoveDatabaseBackupPackage(DatabaseBackupId));
        }
    }
}
