/*
 * Shared flow for removal requests. A subclass picks the delete package, which is sent once with
 * all ids. One success reply is then read per id, in collection order, and each reply raises
 * ItemRemovedSuccessfully for that id and advances Progress by an equal share. A failing reply
 * ends the loop, so ids already reported stay reported.
 */
using CoreStructure.RemoteCommunication.Actions.Remove;
using CoreStructure.RemoteCommunication.Rsync;
using Helpers;
using RSyncLib;
using RSyncLib.DataPackages;
using RSyncLib.DataPackages.InitTaskPackages;
using RSyncLib.Exceptions;
using System;
using System.Collections.Generic;
using NLog;

namespace RsyncCommunication.Actions.Remove
{
    internal abstract class RemovalRemoteAction : RSyncRemoteAction, IRemoveAction
    {
        private ICollection<long> _fileIds;
        private ThreadSafeEventWrapper<ItemRemovedSuccessfullyEventArgs> _itemRemovedSuccessfully = new ThreadSafeEventWrapper<ItemRemovedSuccessfullyEventArgs>();

        protected abstract BaseDeleteFilesPackage GenerateDeletePackage(ICollection<long> fileIds);

        public RemovalRemoteAction(ILoggedUserContext context, ICollection<long> fileIds, ILogger logger) : base(context, logger)
        {
            _fileIds = fileIds;
        }

        protected override void ProceedRequestInternal(PackageOrientedStream stream)
        {
            stream.SendPackage(GenerateDeletePackage(_fileIds));

            // With an empty collection no reply is read and Progress is not touched, so the
            // division below never sees a zero count.
            foreach (var fId in _fileIds)
            {
                try
                {
                    var response = new OperationSuccessfulPackage(stream.ReadPackage());
                    OnItemRemovedSuccessfully(new ItemRemovedSuccessfullyEventArgs(fId));
                }
                catch (Exception)
                {
                    throw;
                }
                
                // For 3 ids each step adds about 33.33; float rounding, or a Progress that did not
                // start at 0, can push the total past 100, which the check below clamps.
                Progress += 100f / _fileIds.Count;
                if (Progress > 100f)
                {
                    Progress = 100f;
                }
            }
        }

        public event EventHandler<ItemRemovedSuccessfullyEventArgs> ItemRemovedSuccessfully
        {
            add
            {
                _itemRemovedSuccessfully.AddHandler(value);
            }
            remove
            {
                _itemRemovedSuccessfully.RemoveHandler(value);
            }
        }

        protected virtual void OnItemRemovedSuccessfully(ItemRemovedSuccessfullyEventArgs e)
        {
            _itemRemovedSuccessfully.Raise(this, e);
        }
    }
}
