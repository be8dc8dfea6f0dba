/*
 * Pushes schedule assignments to the server. Each method builds one action from the factory and
 * runs it in a single-action session, which is disposed afterwards. The migration method also
 * returns the server's node id. No state is kept between calls.
 */
using System;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using CoreStructure.TaskScheduler;

namespace HighLevel.TaskScheduler
{
    public class RsyncSchedulesPersistance : IRemoteSchedulesStore
    {
        private readonly IActionsAbstractFactory actionsFactory;
        readonly IRSyncConnector _rsyncConnector;

        public RsyncSchedulesPersistance(IActionsAbstractFactory factory, IRSyncConnector connector)
        {
            actionsFactory = factory;
            _rsyncConnector = connector;
        }

        public long SetScheduleForTaskWithMigration(ISynchronizationRoot syncRoot, string scheduleName)
        {
            var action = actionsFactory.CreateMigrateSynchronizationRootAction(syncRoot.TargetRemotePath.FullPath,
                scheduleName);
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(action);
                // Read only after PerformAction has run the action in the session.
                return action.RootNodeIdOnServer;
            }
        }

        public void SetScheduleForTask(ISynchronizationRoot syncRoot, Guid scheduleGuid)
        {
            // An existing root or database task is addressed by its remote id, whereas migration
            // addresses the root by its remote path and a schedule name.
            var action = actionsFactory.CreateUpdateSynchronizationRootAction(syncRoot.RemoteId.Value,
                scheduleGuid);
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(action);
            }
        }

        public void SetScheduleForTask(IDatabaseBackupTask syncRoot, Guid scheduleGuid)
        {
            var action = actionsFactory.CreateUpdateDatabaseRootAction(syncRoot.RemoteId.Value,
                scheduleGuid);
            using (var session = _rsyncConnector.CreateSingleActionSession())
            {
                session.PerformAction(action);
            }
        }
    }
}
