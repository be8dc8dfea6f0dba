/*
 * Registers a file as a synchronization root on the server, with a sid and a schedule name. It
 * sends one package through the single-package base flow and then raises SynchronizationRootAdded.
 * The event carries the file id and sid only, not the schedule name.
 */
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationRootPackages;
using System;
using NLog;

namespace RsyncCommunication.Actions.Synchronization
{
    internal class AddSynchronizationRootRemoteAction : SendSinglePackageRSyncAction, IAddSynchronizationRootAction
    {
        public event EventHandler<SynchronizationRootAddedEventArgs> SynchronizationRootAdded
        {
            add
            {
                _synchronizationRootAdded.AddHandler(value);
            }
            remove
            {
                _synchronizationRootAdded.RemoveHandler(value);
            }
        }

        private ThreadSafeEventWrapper<SynchronizationRootAddedEventArgs> _synchronizationRootAdded = new ThreadSafeEventWrapper<SynchronizationRootAddedEventArgs>();
        /// <summary>
        /// The constructor arguments are kept here because the event is built after the request;
        /// _fileId and _sid become its arguments.
        /// </summary>
        private long _fileId;
        private string _sid;
        private string _scheduleName;

        public AddSynchronizationRootRemoteAction(ILoggedUserContext context, long fileId, string sid, string scheduleName, ILogger logger) : 
            base(context, new AddSynchronizationRootPackageV2(fileId, sid, scheduleName), logger)
        {
            _fileId = fileId;
            _sid = sid;
            _scheduleName = scheduleName;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            base.ProceedRequestInternal(stream);
            // Runs only when the base request returns normally; if it throws, subscribers are not
            // told the root was added.
            OnSynchronizationRootAdded(new SynchronizationRootAddedEventArgs(_fileId, _sid));
        }

        /// <summary>
        /// Raises through the thread-safe wrapper with this action as sender.
        /// </summary>
        protected virtual void OnSynchronizationRootAdded(SynchronizationRootAddedEventArgs e)
        {
            _synchronizationRootAdded.Raise(this, e);
        }
    }
}
