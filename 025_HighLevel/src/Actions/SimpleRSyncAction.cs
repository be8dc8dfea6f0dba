/*
 * Defines a one-method contract for actions keyed by an element id, and an abstract base that
 * stores the rsync connector and the remote action factory and exposes them to subclasses through
 * protected properties.
 */
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.RemoteCommunication.Rsync;

namespace HighLevel.Actions
{
    interface ISimpleAction
    {
        void DoAction(long elementId);
    }

    abstract class SimpleRSyncAction : ISimpleAction
    {
        private readonly IRSyncConnector _rsyncConnector;
        private readonly IActionsAbstractFactory _remoteActionsFactory;

        protected IRSyncConnector RsyncConnector => _rsyncConnector;

        protected IActionsAbstractFactory RemoteActionsFactory => _remoteActionsFactory;

        public SimpleRSyncAction(IRSyncConnector rsyncConnector, IActionsAbstractFactory actionsFactory)
        {
            _rsyncConnector = rsyncConnector;
            _remoteActionsFactory = actionsFactory;
        }

        /// <summary>
        /// Subclasses supply the work for one element id; the base checks neither the id nor the
        /// stored dependencies.
        /// </summary>
        public abstract void DoAction(long elementId);
    }
}
