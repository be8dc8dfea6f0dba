using CoreStructure.RemoteCommunication.Rsync;
using MSSqlServerBackup.Remote.Actions;
using Helpers;
using NLog;

using SynchDb.DomainReposities.BackupConfiguration.DatabaseBackupServices;
using TransferGroupsComponents;

namespace HighLevel.Managers
{
    /// <summary>
    ///     Class is to be used for remote tasks at task level, not subtask level.
    /// </summary>
    public class RemoteDatabaseTaskActions
    {
        private readonly IDatabaseBackupService _backupConfiguration;
        private readonly ILogger _logger;
        private readonly ISystemInformation _systemInformationProvider;
        private readonly IDBBackupRemoteActionsFactory _actionsFactory;
        private readonly IRSyncConnector _rsyncConnector;

        public RemoteDatabaseTaskActions(
            IDatabaseBackupService backupConfiguration,
            ILogger logger, ISystemInformation systemInformationProvider,
            IDBBackupRemoteActionsFactory actionsFactory,
            IRSyncConnector rsyncConnector
        )
        {
            _logger = logger;
            _systemInformationProvider = systemInformationProvider;
            _actionsFactory = actionsFactory;
            _rsyncConnector = rsyncConnector;
            _backupConfiguration = backupConfiguration;
        }

        /// <summary>
        ///     DbBackup component has to remove information about this task so it won't try to upload retention backup to
        ///     system which no longer will be reachable with password saved in its database.
        /// </summary>
        /// <param name="taskRemoteId">Differentiator, so removing won't remove multiple tasks concurrently</param>
        public void RemoveDatabaseBackupTaskRemotely(long? taskRemoteId)
        {
            // Throws if taskRemoteId is null, since Value is read without a check; the id is cast
            // to ulong for the remote action.
            var action = _actionsFactory.CreateRemoveDatabaseBackup((ulong) taskRemoteId.Value);
            // The call blocks until the remote action has been performed.
            SendActionOnNewSession(action);
        }

        public void SendActionOnNewSession(IRemoteAction action)
        {
            // Each action runs on its own session, which is disposed once the action completes or
            // throws.
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(action);
            }
        }
    }
}
