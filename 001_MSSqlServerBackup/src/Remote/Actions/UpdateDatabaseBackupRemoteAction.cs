/*
 * Remote action that sends one package asking the remote side to update a database backup,
 * carrying the backup id and its maximum backup limit.
 */
using RsyncCommunication.Actions;

namespace MSSqlServerBackup.Remote.Actions;

internal class UpdateDatabaseBackupRemoteAction : RSyncRemoteAction, IUpdateDatabaseBackupRemoteAction
{
    public ulong DatabaseBackupId { get; private set; }

    public uint MaxBackupLimit { get; private set; }

    public UpdateDatabaseBackupRemoteAction(Helpers.ILoggedUserContext context, ulong backupId, uint maxBackupLimit, NLog.ILogger logger)
        : base(context, logger)
    {
        DatabaseBackupId = backupId;
        MaxBackupLimit = maxBackupLimit;
    }

    /// <summary>
    /// Sends a single package and reads no reply here.
    /// </summary>
    protected override void ProceedRequestInternal(RSyncLib.PackageOrientedStream stream)
    {
        stream.SendPackage(new RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages.UpdateDatabaseBackupPackage(DatabaseBackupId, MaxBackupLimit));
    }
}
