/*
 * Bundles the services that recovery steps need: the synchronization database and its handle
 * manager, the rsync connector, the action factory, the user queries facade, the background
 * synchronization manager and the source access manager. One instance is passed to the recovery
 * factories, which hand it to each configurable recovery info through Initialize. The properties
 * are get-only and are set once in the constructor.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.HighLevel;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.SynchronizationDatabaseWrapper;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;

namespace CoreStructure.CrashRecovery
{
    public class IBardRecoveryConfiguration
    {
        public ISynchronizationDatabase SynchronizationDatabase { get; }
        public IRSyncConnector RsyncConnector { get; }
        public IActionsAbstractFactory ActionsAbstractFactory { get; }
        public IUserQueriesFacade UserQueriesFacade { get; }
        public ISynchronizationDatabaseHandlesManager SynchronizationHandlesManager { get; }
        public ISynchronizationManager BackgroundSynchronizationManager { get; }
        public ISourceAccessManager AccessManager { get; }
        public IScheduleHelper ScheduleHelper { get; }

        /// <summary>
        /// The constructor throws for a null handles manager, synchronization database, rsync
        /// connector, action factory, user queries facade, background synchronization manager or
        /// schedule service. sourceAccessManager is assigned without a check.
        /// </summary>
        public IBardRecoveryConfiguration(ISynchronizationDatabaseHandlesManager synchronizationHandlesManager, ISynchronizationDatabase synchronizationDatabase,
            IRSyncConnector rsyncConnector, IActionsAbstractFactory actionsAbstractFactory, IUserQueriesFacade userQueriesFacade,
            ISourceAccessManager sourceAccessManager, ISynchronizationManager backgroundSynchronization, IScheduleService scheduleService)
        {
            if (synchronizationHandlesManager == null)
            {
                throw new System.ArgumentNullException("synchronizationHandlesManager");
            }

            if (synchronizationDatabase == null)
            {
                throw new System.ArgumentNullException("synchronizationDatabase");
            }

            if (rsyncConnector == null)
            {
                throw new System.ArgumentNullException("rsyncConnector");
            }

            if (actionsAbstractFactory == null)
            {
                throw new System.ArgumentNullException("actionsAbstractFactory");
            }

            if (userQueriesFacade == null)
            {
                throw new System.ArgumentNullException("userQueriesFacade");
            }

            if (backgroundSynchronization == null)
            {
                throw new System.ArgumentNullException("backgroundSynchronization");
            }

            // This check throws ArgumentException, not ArgumentNullException, so a handler that
            // catches only ArgumentNullException will not see it.
            if (scheduleService == null)
            {
                throw new System.ArgumentException("scheduleManager");
            }


            this.SynchronizationHandlesManager = synchronizationHandlesManager;
            this.SynchronizationDatabase = synchronizationDatabase;
            this.RsyncConnector = rsyncConnector;
            this.ActionsAbstractFactory = actionsAbstractFactory;
            this.UserQueriesFacade = userQueriesFacade;
            this.BackgroundSynchronizationManager = backgroundSynchronization;
            this.AccessManager = sourceAccessManager;
        }
    }
}
