/*
 * Registers a new database backup on the server and reads back the id the server assigns. The
 * action sends the sid, server name, database name, backup limit and schedule name in one package.
 * It then reads the next package from the same stream as the result.
 */
using Communication.PublicApi;
using RsyncCommunication.Actions;
using NLog;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SQLBackupPackages;

namespace MSSqlServerBackup.Remote.Actions
{
    partial interface ISetUpDatabaseBackupRemoteAction : CoreStructure.RemoteCommunication.Rsync.IRemoteAction
    {
        string Sid { get; }
        string ScheduleName { get; }
    }

    class SetUpNewDatabaseBackupRemoteAction : RSyncRemoteAction, ISetUpDatabaseBackupRemoteAction
    {
        public string ServerName { get; private set; }
        public string DatabaseName { get; private set; }
        public string Sid { get; private set; }
        public uint MaxBackupsAmountOnServer { get; private set; }
        public string ScheduleName { get; private set; }
        /// <summary>
        /// Stays 0 until ProceedRequestInternal has read the server's reply.
        /// </summary>
        public long DatabaseBackupId { get; private set; }
       
        public SetUpNewDatabaseBackupRemoteAction(Helpers.ILoggedUserContext context, string sid, string serverName,
            string databaseName, uint maxBackupsAmount, string scheduleName, ILogger logger)
            : base(context, logger)
        {
            ServerName = serverName;
            DatabaseName = databaseName;
            Sid = sid;
            MaxBackupsAmountOnServer = maxBackupsAmount;
            ScheduleName = scheduleName;
        }

        protected override void ProceedRequestInternal(RSyncLib.PackageOrientedStream stream)
        {
            stream.SendPackage(new SetUpNewDatabaseBackupPackageV2(Sid, ServerName, DatabaseName, MaxBackupsAmountOnServer, ScheduleName));

            // The reply is read only after the request has been sent on the same stream; its
            // DataSize field carries the new backup id.
            var resultPackage = new NumberValuePackage(stream.ReadPackage());
            DatabaseBackupId = resultPackage.DataSize;
        }
    }
}
