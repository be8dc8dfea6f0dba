using BaseStructures;
using GarraNia.Paths;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using Synchronization.ObserversCommon.SynchronizationRequests;
using System.Collections.Generic;

namespace Synchronization.ObserversCommon
{
    /// <summary>
    /// An observed local root with its filter, cache and pending synchronization requests.
    /// </summary>
    interface IObservedRoot
    {
        IBardLocalPath LocalPath { get; set; }
        ISynchronizationRoot RootNode { get; }
        IFileFilter FileFilter { get; }
        IElementsCache ElementsCache { get; }
        bool AcceptedByWatcher { get; set; }
        /// <summary>
        /// Lock on this object when adding or removing requests.
        /// </summary>
        object SynchronizationRequestLock { get; }
        SynchronizationType SynchronizationType { get; }
        IQuickFSTree GlobalChangesTree { get; }

        void AddSynchronizationRequest(ISynchronizationRequest request);
        void RemoveSynchronizationRequest(ISynchronizationRequest request);

        /// <summary>
        /// Updates only necessary changes
        /// </summary>
        /// <returns>
        /// True if there were any new elements
        /// </returns>
        bool Update();
        /// <summary>
        /// Updates all the tree (for two way)
        /// </summary>
        /// <returns>
        /// True if there were any new elements
        /// </returns>
        bool UpdateWithCache(bool cacheElements, bool getModifiedElementsOnly = false);

        /// <summary>
        /// Returns the actions recorded for the path; a set because several may apply.
        /// </summary>
        HashSet<QuickTreeAction> EnumActions(IBardLocalPath localPath);
    }
}
