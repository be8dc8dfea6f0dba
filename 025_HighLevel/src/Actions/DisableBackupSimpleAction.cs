/*
 * Removes a synchronization root for one element: it asks the remote action factory for a
 * remove-root action tied to the connector's Sid and runs it in a session opened just for that
 * call.
 */
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace HighLevel.Actions
{
    class DisableBackupSimpleAction : SimpleRSyncAction
    {
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IActionsAbstractFactory _remoteActionsFactory;

        public DisableBackupSimpleAction(IRSyncConnector rsyncConnector, IActionsAbstractFactory remoteActionsFactory) : base(rsyncConnector, remoteActionsFactory)
        {
            _rsyncConnector = rsyncConnector;
            _remoteActionsFactory = remoteActionsFactory;
        }

        public override void DoAction(long elementId)
        {
            var removeRootAction = _remoteActionsFactory.CreateRemoveSynchronizationRootAction(elementId, _rsyncConnector.Sid);
            // The session is opened per call and disposed by the using block even when
            // PerformAction throws.
            using (var actionSession = _rsyncConnector.CreateSingleActionSession())
            {
                actionSession.PerformAction(removeRootAction);
            }
        }
    }
}
