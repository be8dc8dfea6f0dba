/*
 * Rebuilds a synchronization request from a crash-recovery record and keeps that record in step
 * with the request. The recovery constructor reads a local path and a host id from the record and
 * looks up the root's remote id in the global collection. When a host id is present, it creates a
 * transfer group for that host and starts the request as BindedNewlyRecovered; otherwise the
 * request starts Unbinded. ProtectRequest registers a record once, and ReprotectRequest replaces
 * an existing record with a freshly built one.
 */
using System;
using CoreStructure.CrashRecovery;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.TransferTasksManagement;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Models;
using GarraNia.Paths;
using TransferGroupsComponents;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;

namespace Synchronization.ObserversCommon.SynchronizationRequests
{
    /// <summary>
    /// Master class for all synchronization requests: crash recovery of a request. A request made
    /// from a recovery record is bound again to its transfer group; a protected request keeps its
    /// record up to date whenever it is bound or unbound, and removes it when disposed.
    /// </summary>
    public abstract partial class BaseSynchronizationRequest
    {
        /// <summary>
        /// Used to register records in ProtectRequest and ReprotectRequest.
        /// </summary>
        private readonly ICrashRecoveryManager _crashManager;

        /// <summary>
        /// A non-null record marks the request as protected. _recoveryHandle is the registration
        /// that gets removed when the record is replaced.
        /// </summary>
        protected ICrashRecoveryInfo _crashRecoveryInfo;
        protected ICrashRecoveryInfoHandle _recoveryHandle;

        /// <summary>
        /// Every argument except statistics and observerHelper is checked for null. The record and
        /// handle are adopted unchanged, so a recovered request already counts as protected and a
        /// later ProtectRequest does nothing.
        /// </summary>
        protected BaseSynchronizationRequest(ObservedRootCollection<ObservedRoot> currentGlobalCollection,
            ICrashRecoveryInfo crashInfo,
            ICrashRecoveryInfoHandle crashHandle,
            ICrashRecoveryManager crashManager, 
            TransferGroupsComponents.IUploadTasksStatistics statistics, ObserverHelper observerHelper)
        {
            if (crashManager == null)
            {
                throw new ArgumentNullException(nameof(crashManager));
            }
            if (currentGlobalCollection == null)
            {
                throw new ArgumentNullException(nameof(currentGlobalCollection));
            }
            if (crashInfo == null)
            {
                throw new ArgumentNullException(nameof(crashInfo));
            }
            if (crashHandle == null)
            {
                throw new ArgumentNullException(nameof(crashHandle));
            }
            _crashManager = crashManager;
            _currentGlobalCollection = currentGlobalCollection;
            _observerHelper = observerHelper;
            _synchronizationRequestId = Guid.Empty;

            _crashRecoveryInfo = crashInfo;
            _recoveryHandle = crashHandle;

            Guid localHostId;
            // LocalPath must be set here, before the root lookup below, because that lookup reads
            // it.
            ObserverHelper.GetFromRecoveryInfo(_crashRecoveryInfo, out IBardLocalPath localPath, out localHostId);
            LocalPath = localPath;
            try
            {
                // If this lookup throws ElementNotFoundException, the catch starts the request
                // Unbinded instead of failing construction.
                var remoteId = _currentGlobalCollection.GetRootForPath(this.LocalPath).RootNode.RemoteId;
                // With Guid.Empty as the host id, no group is created and the request starts
                // Unbinded.
                if (localHostId != Guid.Empty)
                {
                    // remoteId is nullable. A known remote id yields a files transfer group tied
                    // to it; otherwise a plain transfer group is created for the host.
                    if (remoteId != null)
                    {
                        BoundedGroup = statistics.CreateFilesTransferGroup(localHostId, remoteId.Value, null, null, null);
                    }
                    else
                    {
                        BoundedGroup = statistics.CreateTransferGroup(localHostId, null);
                    }

                    // The group gets a preparing handle and an OnGroupObsoleted subscription
                    // before the state is set, so the request holds both once it counts as bound.
                    _preparingHandle = BoundedGroup.CreatePreparingHandle();
                    BoundedGroup.GroupObsoleted += OnGroupObsoleted;
                    _state = SynchronizationRequestState.BindedNewlyRecovered;
                }
                else
                {
                    _state = SynchronizationRequestState.Unbinded;
                }

            }
            catch (ElementNotFoundException)
            {
                this._state = SynchronizationRequestState.Unbinded;
            }
        }

        protected virtual void OnGroupObsoletedInternal(bool completed)
        {
        }

        /// <summary>
        /// Does nothing for an unprotected request. The new record is registered before the old
        /// handle is removed, so some record exists at every moment. For example, record R1 with
        /// handle H1 becomes R2 with H2, and H1 is removed last.
        /// </summary>
        protected virtual void ReprotectRequest()
        {
            if (_crashRecoveryInfo == null)
                return;
            var newCrashRecoveryInfo = CreateRequestRecoveryInfo();
            var newHandle = _crashManager.Register(newCrashRecoveryInfo);
            ICrashRecoveryInfoHandle oldHandle = this._recoveryHandle;
            _recoveryHandle = newHandle;
            _crashRecoveryInfo = newCrashRecoveryInfo;
            oldHandle.Remove();
        }

        /// <summary>
        /// Calling it again does nothing; only the first call registers a crash record. A request
        /// that gives no record (the default) stays unprotected.
        /// </summary>
        public virtual void ProtectRequest()
        {
            if (_crashRecoveryInfo != null)
                return;
            _crashRecoveryInfo = CreateRequestRecoveryInfo();
            if (_crashRecoveryInfo != null)
                _recoveryHandle = _crashManager.Register(_crashRecoveryInfo);
        }

        /// <summary>
        /// The base class gives no record; a subclass must override this to get crash protection.
        /// </summary>
        protected virtual ICrashRecoveryInfo CreateRequestRecoveryInfo() => null;
    }
}
