/*
 * Same shape as ChangesTreeIterator, but the lock flag is replaced by the children's
 * IterationResult, so it runs after a node's children have produced a result.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using GarraNia.Paths;

namespace galraRix.Synchronization.PassiveObservers;

internal delegate IterationResult<T> ChangesTreePostIterator<T>(global::Synchronization.ObserversCommon.Interfaces.IObservedRoot synchronizationRoot,
    IQuickFSTree qtCurrentFolder, IBardLocalPath lpCurrentParent, bool isRoot,
    IFSInfo? fCurrentParent, ISynchronizedElement? seCurrentPath, object parameter, IterationResult<T> childResult);
