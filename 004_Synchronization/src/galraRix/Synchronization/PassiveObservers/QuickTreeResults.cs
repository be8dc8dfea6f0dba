/*
 * Walks a change tree depth-first alongside the matching local paths. At each node it checks for
 * cancellation, reads file info, applies the file filter for full synchronization, and looks up
 * cached element data. It then calls the iterator, whose continue flags decide whether to descend
 * into the children and whether the remaining siblings are visited. An optional post-iterator
 * combines a node's own data with the result of its children's walk. `IterationResult` carries
 * either a result value or a continue instruction between these steps.
 */
using System;
using System.IO;
using Synchronization.ObserversCommon;
using Synchronization.ObserversCommon.Interfaces;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using Unity;
using Synchronization.ObserversCommon.Models;
using System.Collections.Concurrent;
using BaseStructures;
using GarraNia.Paths;
using CoreStructure.SourceAccess.Exceptions;
using System.Runtime.ConstrainedExecution;
using CoreStructure.SourceAccess;
using CoreStructure.MultiBackupTask.State;
using NLog;
using RsyncCommunication.Exceptions;

namespace galraRix.Synchronization.PassiveObservers
{
    /// <summary>
    /// Carrier for a walk step: either a value, which always has the Abort flag, or a bare continue
    /// instruction with `Result` left at its default.
    /// </summary>
    public class IterationResult<T>
    {
        public T Result { get; }
        public ContinueInstruction ContinueFlag { get; }

        public IterationResult(T result)
        {
            Result = result;
            // Abort here makes `IterateChangesTree` return this result straight away, without
            // visiting children.
            ContinueFlag = ContinueInstruction.Abort;
        }

        public IterationResult(ContinueInstruction continueInstruction)
        {
            ContinueFlag = continueInstruction;
        }
    }

    static class QuickTreeResults
    {
        /// <summary>
        /// `isRoot` is passed to every child, so once it is true it stays true for the whole
        /// subtree below.
        /// </summary>
        internal static IterationResult<T> IterateChangesTree<T>(this IQuickFSTree qtCurrentPath, IObservedRoot synchronizationRoot, IBardLocalPath lpCurrentPath, bool isRoot, object parameter,
            ISourceConnection connection, ObserverHelper observerHelper, ChangesTreeIterator<T> iterator, ILogger logger, IFileBackupStateMonitor monitor, ChangesTreePostIterator<T> postIterator = null)
        {
            // Checked at every node, so cancellation can stop the walk partway through the tree.
            if (monitor.IsCanceled) throw new UserCanceledException();
            IFSInfo fsInfo = null;

            // Failures to read info are logged and leave `fsInfo` null. Only a
            // `SourceAccessException` wrapping `UnauthorizedAccessException` propagates. With null
            // info the filter is skipped and the callbacks receive null.
            try
            {
                fsInfo = connection.GetInfo(lpCurrentPath);
            }
            catch (SourceAccessException exception)
            {
                logger.Error(exception, "{message} {path}", "Error while getting file info", lpCurrentPath?.FullPath);
                if (exception.InnerException is UnauthorizedAccessException) throw;
            }
            catch (Exception exception)
            {
                logger.Error(exception, "{message} {path}", "Error while getting file info", lpCurrentPath?.FullPath);
            }

            // file filter
            if (fsInfo != null && synchronizationRoot.SynchronizationType == SynchronizationType.FullSynchronization && !synchronizationRoot.FileFilter.Allow(lpCurrentPath, fsInfo))
                return new IterationResult<T>(ContinueInstruction.ContinueSiblings);

            // Get the data
            BaseStructures.ISynchronizedElement elementData = default;
            // The return value is ignored; the callbacks receive whatever the out parameter holds
            // when no entry exists.
            synchronizationRoot.ElementsCache.TryGetElementData(lpCurrentPath, out elementData);

            // Additional data for children
            var rootForPath = observerHelper.GlobalCollection.GetRootForPath(lpCurrentPath);
            // A registered root at this path marks this node and, through the recursion, all of
            // its descendants.
            if (rootForPath != null)
            {
                isRoot = true;
            }

            // Parent iteration + child recursion
            var rootIterationResult = iterator.Invoke(synchronizationRoot, qtCurrentPath, lpCurrentPath, isRoot, fsInfo, elementData, parameter, false);
            // Returns before the children and without the post-iterator, both on Abort and when
            // `ContinueChildren` is not set.
            if (rootIterationResult.ContinueFlag == ContinueInstruction.Abort) return rootIterationResult;
            if ((rootIterationResult.ContinueFlag & ContinueInstruction.ContinueChildren) != ContinueInstruction.ContinueChildren) return rootIterationResult;

            // Holds the result of the last child visited. Without a post-iterator, an Abort from
            // that child is returned in place of this node's own result.
            IterationResult<T> childrenWalkResult = null;

            /// Iterating children
            qtCurrentPath.PlainSearch(qtChild =>
            {
                try
                {
                    var childLp = lpCurrentPath.Combine(qtChild.Name);

                    var childIteratorResult = qtChild.IterateChangesTree(synchronizationRoot, childLp, isRoot, parameter, connection,
                        observerHelper, iterator, logger, monitor, postIterator);

                    childrenWalkResult = childIteratorResult;
                    // A child result lacking `ContinueSiblings` stops the loop over the remaining
                    // siblings.
                    return (childIteratorResult.ContinueFlag & ContinueInstruction.ContinueSiblings) == ContinueInstruction.ContinueSiblings;
                }
                catch (PathTooLongException)
                {
                    // A path too long to combine or process skips only this child; the walk moves
                    // on to its siblings, and `childrenWalkResult` keeps its previous value.
                    return true;
                }
            });

            // Parent iteration post children
            if (postIterator != null)
                return postIterator.Invoke(synchronizationRoot, qtCurrentPath, lpCurrentPath, isRoot, fsInfo, elementData, parameter, childrenWalkResult);
            else if (childrenWalkResult != null)
                return childrenWalkResult.ContinueFlag == ContinueInstruction.Abort ? childrenWalkResult : rootIterationResult;
            else return rootIterationResult;
        }
    }
}
