/*
 * Callback signature for one step of a changes-tree walk. The local info and the stored element
 * may be null, and lockIsAvailable tells the callback whether locking is possible.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using GarraNia.Paths;

namespace galraRix.Synchronization.PassiveObservers;

internal delegate IterationResult<T> ChangesTreeIterator<T>(global::Synchronization.ObserversCommon.Interfaces.IObservedRoot synchronizationRoot,
    IQuickFSTree qtCurrentFolder, IBardLocalPath lpCurrentParent, bool isRoot,
    IFSInfo? fCurrentParent, ISynchronizedElement? seCurrentPath, object parameter, bool lockIsAvailable);
