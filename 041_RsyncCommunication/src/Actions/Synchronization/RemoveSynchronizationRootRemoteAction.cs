/*
 * Removes a file's synchronization root for a given sid on the server. It sends the removal
 * package and reads one success reply, and only then raises SynchronizationRootRemoved with the
 * same file id and sid. An error package from the server is logged through the user context's
 * logger and rethrown, so no event fires.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.Exceptions;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages;
using System;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class RemoveSynchronizationRootRemoteAction : RSyncRemoteAction, IRemoveSynchronizationRootAction
    {
        public event EventHandler<SynchronizationRootRemovedEventArgs> SynchronizationRootRemoved
        {
            add
            {
                _synchronizationRootRemoved.AddHandler(value);
            }
            remove
            {
                _synchronizationRootRemoved.RemoveHandler(value);
            }
        }

        /// <summary>
        /// Stores the subscribers added through the accessors above; they are raised with this
        /// action as sender.
        /// </summary>
        private ThreadSafeEventWrapper<SynchronizationRootRemovedEventArgs> _synchronizationRootRemoved = new ThreadSafeEventWrapper<SynchronizationRootRemovedEventArgs>();
        private long _fileId;
        private string _sid;

        public RemoveSynchronizationRootRemoteAction(ILoggedUserContext context, long fileId, string sid, ILogger logger) : base(context, logger)
        {
            _fileId = fileId;
            _sid = sid;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(new RemoveSynchronizationRootPackage(_fileId, _sid));
            try
            {
                var response = new OperationSuccessfulPackage(stream.ReadPackage());
            }
            catch (ErrorPackageRecievedException e)
            {
                // Only ErrorPackageRecievedException is logged here; other exceptions from the
                // read leave the method without this log entry.
                _userContext.GetLogger().Error(e);
                throw e;
            }

            // Reached only when the reply was read and wrapped without an exception.
            OnSynchronizationRootRemoved(new SynchronizationRootRemovedEventArgs(_fileId, _sid));
        }

        protected virtual void OnSynchronizationRootRemoved(SynchronizationRootRemovedEventArgs e)
        {
            _synchronizationRootRemoved.Raise(this, e);
        }
    }
}
