/*
 * Asks the server to migrate a synchronization root given by remote path and schedule name. It
 * reads one number reply and exposes it as RootNodeIdOnServer, which holds 0 until the request has
 * run.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class MigrateSynchronizationRootAction : RSyncRemoteAction, IUpdateSynchronizationRootAction
    {
        public long RootNodeIdOnServer { get { return _rootNodeIdOnServer; } }

        private string _remotePath;
        private string _scheduleName;
        private long _rootNodeIdOnServer;

        public MigrateSynchronizationRootAction(ILoggedUserContext context, string remotePath, 
            string scheduleName, ILogger logger) : base(context, logger)
        {
            _remotePath = remotePath;
            _scheduleName = scheduleName;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new MigrateSynchronizationRootPackage(_remotePath, _scheduleName));
            // The server's node id arrives in the DataSize field of a number package; if the read
            // throws, the property keeps its earlier value.
            _rootNodeIdOnServer = new NumberValuePackage(stream.ReadPackage()).DataSize;
        }
    }
}
