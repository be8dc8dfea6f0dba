using CoreStructure.CrashRecovery;
using GarraNia.Paths;
using System;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;

namespace CoreStructure.HighLevel.BGSynchronizationManagement
{
    /// <summary>
    /// Background synchronization process task.
    /// Build for reaction for message from synchronization listner and reactions on changes like creation of new data or deletion.
    /// </summary>
    public interface IBackgroundSynchronizationPerformer
    {
        /// <summary>
        /// Whether synchronization runs one way or two ways for this root is set by
        /// synchronizationType.
        /// </summary>
        void AddSynchronizationRoot(IBardLocalPath localPathToElement, bool userNewRoot, SynchronizationType synchronizationType);

        /// <remarks>Throws an exception if the provided path does not exist in the synchronization tree.</remarks>
        void RemoveSynchronizationRoot(IBardLocalPath localPathToElement, bool onlyFromThisObserver = false);

        /// <summary>
        /// Completion is reported through the SynchronizeNowStarted and SynchronizeNowEnded events.
        /// </summary>
        void SynchronizeNow(IBardLocalPath localPath, SyncNowMode mode = SyncNowMode.Normal);

        event EventHandler<SynchronizeNowChangedEventArgs> SynchronizeNowStarted;
        event EventHandler<SynchronizeNowChangedEventArgs> SynchronizeNowEnded;

        /// <summary>
        /// Try to recreate synchronization for given object.
        /// </summary>
        /// <param name="crashRecovery"></param>
        /// <param name="handle">Handle used by recovery to try to recover the object.</param>
        bool TryRecover(ICrashRecoveryInfo crashRecovery, ICrashRecoveryInfoHandle handle);

        void SynchronizeNowActively(IBardLocalPath localPathToElement);

        /// <summary>
        /// Starts a background synchronization processes.
        /// </summary>
        void Start();

        /// <summary>
        /// Terminates a background synchronization processes.
        /// Process can not be reused after termination and new <see cref="IBackgroundSynchronizationPerformer"/> must be
        /// instantiated.
        /// </summary>
        void Stop();
    }
}
