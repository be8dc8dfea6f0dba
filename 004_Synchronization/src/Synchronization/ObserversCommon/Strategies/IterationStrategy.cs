/*
 * Template for a depth-first walk over a quick FS tree, starting at the node and paths given to
 * the constructor. For each node IterateInternal reads the local info, applies the root's file
 * filter, looks up the database element, maps the local path to a remote path and takes a walker
 * lock, then calls Visit, walks the children recursively and calls PostVisit. Every hook returns
 * IterationInstruction flags that are ANDed into the node's current set, so hooks can only
 * withdraw permissions, never restore them. Subclasses store what they compute in Result, which
 * Iterate returns.
 */
using System;
using BaseStructures;
using Synchronization.ObserversCommon.Enums;
using Synchronization.ObserversCommon.Interfaces;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using Synchronization.PassiveObservers;
using RsyncCommunication.Exceptions;
using NLog;

namespace Synchronization.ObserversCommon.Strategies
{
    /// <summary>
    /// Implements common functionality for iterations
    /// </summary>
    /// <typeparam name="T">Strategy result type</typeparam>
    internal abstract class IterationStrategy<T> where T:class
    {
        /// <summary>
        /// Supplies the file filter, the elements cache and the root's local and target remote
        /// paths used at every node.
        /// </summary>
        protected readonly IObservedRoot _observedRoot;

        /// <summary>
        /// The iteration starts at this local path
        /// </summary>
        private readonly IBardLocalPath _lpCurrentPath;
        /// <summary>
        /// The iteration starts at this remote path
        /// </summary>
        private readonly IBardVisualRemotePath _rpCurrentPath;
        /// <summary>
        /// The iteration starts at this tree node
        /// </summary>
        private readonly IQuickFSTree _qtCurrentPath;
        protected readonly ILogger _logger;
        protected readonly ITransferTasksManager _tasksManager;
        protected readonly ISourceConnection _sourceConnection;

        protected readonly ObserverHelper _observerHelper;

        protected IterationStrategy(IObservedRoot observedRoot, IBardLocalPath lpCurrentPath, IBardVisualRemotePath rpCurrentPath, IQuickFSTree qtCurrentPath,ISourceConnection sourceConnection, ObserverHelper observerHelper, ILogger logger, ITransferTasksManager tasksManager)
        {
            _observedRoot = observedRoot;
            _lpCurrentPath = lpCurrentPath;
            _rpCurrentPath = rpCurrentPath;
            _qtCurrentPath = qtCurrentPath;
            _sourceConnection = sourceConnection;
            _observerHelper = observerHelper;
            _logger = logger;
            _tasksManager = tasksManager;
        }

        /// <summary>
        /// Called just before the current element children are enumarted, can e.g. build the tree of changes
        /// </summary>
        /// <returns>IterationInstruction</returns>
        public abstract IterationInstruction Visit(IQuickFSTree qtCurrentFolder, IBardLocalPath lpCurrentParent, IBardVisualRemotePath rpCurrentParent, IFSInfo fCurrentParent, ISynchronizedElement seCurrentPath);

        /// <summary>
        /// Called after the current element children were enumerated
        /// </summary>
        public virtual IterationInstruction PostVisit(IQuickFSTree qtCurrentFolder, IBardLocalPath lpCurrentParent, IBardVisualRemotePath rpCurrentParent, IFSInfo fCurrentParent, ISynchronizedElement seCurrentPath)
        {
            // These defaults keep all three flags, so ANDing them changes nothing; an override
            // returns fewer flags to prune the walk.
            return IterationInstruction.VisitMe | IterationInstruction.VisitMyChildren | IterationInstruction.VisitOutsideMyFamily;
        }

        /// <summary>
        /// Called when an error occurs in element, not children
        /// </summary>
        public virtual IterationInstruction OnProblemWithMe(IterateProblemWithMe problem, IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, IBardVisualRemotePath rpCurrentPath, Exception ex)
        {
            // One node can raise several problems, each its own call whose answer is ANDed in
            // turn.
            return IterationInstruction.VisitMe | IterationInstruction.VisitMyChildren | IterationInstruction.VisitOutsideMyFamily;
        }


        /// <summary>
        /// Called when an error occurs while enumerating children
        /// </summary>
        public virtual IterationInstruction OnProblemWithMyChildren(IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, IBardVisualRemotePath rpCurrentPath, 
            Exception ex, IFileBackupStateMonitor monitor)
        {
            return IterationInstruction.VisitMe | IterationInstruction.VisitMyChildren | IterationInstruction.VisitOutsideMyFamily;
        }

        private IterationInstruction IterateInternal(IQuickFSTree qtCurrentPath, IBardLocalPath lpCurrentPath, IBardVisualRemotePath rpCurrentPath, IFileBackupStateMonitor monitor)
        {
            // Cancellation is checked on entering every node, before any lookup or lock.
            if (monitor.IsCanceled) throw new UserCanceledException();

            ISynchronizedElement dbCurrentElement;
            // Iterate the instructions:
            IterationInstruction currentInstruction = IterationInstruction.VisitMe | IterationInstruction.VisitMyChildren | IterationInstruction.VisitOutsideMyFamily;

            IFSInfo fLocalInfo = null;
            try
            {
                // A null result and a thrown exception are both reported as
                // CannotRetrieveLocalElement; only the second passes the exception on.
                if ((fLocalInfo = _sourceConnection.GetInfo(lpCurrentPath)) ==null)
                    currentInstruction &= OnProblemWithMe(IterateProblemWithMe.CannotRetrieveLocalElement, qtCurrentPath, lpCurrentPath, rpCurrentPath, null);
            }
            catch (Exception ex)
            {
                currentInstruction &= OnProblemWithMe(IterateProblemWithMe.CannotRetrieveLocalElement, qtCurrentPath, lpCurrentPath, rpCurrentPath, ex);
            }

            // The filter is consulted only when local info exists, so an element that cannot be
            // read is never reported as FilterForbids.
            if (fLocalInfo != null)
            {
                var canContinue = _observedRoot.FileFilter.Allow(lpCurrentPath, fLocalInfo);
                if (!canContinue) currentInstruction &= OnProblemWithMe(IterateProblemWithMe.FilterForbids, qtCurrentPath, lpCurrentPath, rpCurrentPath, null);
            }

            // Retrieve DB info
            if (!_observedRoot.ElementsCache.TryGetElementData(lpCurrentPath, out dbCurrentElement))
            {
                // Example: if this is answered with VisitMyChildren | VisitOutsideMyFamily,
                // VisitMe is cleared, so Visit and PostVisit are skipped for this node while its
                // children are still walked; if VisitMe survives, Visit receives whatever the
                // failed lookup left in dbCurrentElement.
                currentInstruction &= OnProblemWithMe(IterateProblemWithMe.CannotRetrieveDatabaseElement, qtCurrentPath, lpCurrentPath, rpCurrentPath, null);
            }

            //Transform paths:
            if (_observedRoot.LocalPath.IsAncestorOf(lpCurrentPath) || _observedRoot.LocalPath == lpCurrentPath)
            {
                // Inside the root the incoming remote path is ignored and recomputed from the
                // root's TargetRemotePath and the node's position below the root's LocalPath.
                rpCurrentPath = PathUtils.TransformDescendants(_observedRoot.RootNode.TargetRemotePath, _observedRoot.LocalPath, lpCurrentPath);
            }
            else
            {
                // Outside the root the caller's remote path is kept as passed, possibly null.
                currentInstruction &= OnProblemWithMe(IterateProblemWithMe.NotUnderObservedRoot, qtCurrentPath, lpCurrentPath, rpCurrentPath, null);
            }
            // The lock is taken only when a remote path exists; a null lock, whether not attempted
            // or not granted, is allowed by using and disposes nothing.
            IDisposable synchronizationLock = null;
            if (rpCurrentPath != null)
            {
                synchronizationLock = _observerHelper.SynchronizationHandles.AcquireSynchronizationWalkerElementLock(rpCurrentPath);
                // A refused lock is reported as CannotLock; whether the node is still visited
                // depends on that hook's answer.
                if (synchronizationLock == null)
                {
                    currentInstruction &= OnProblemWithMe(IterateProblemWithMe.CannotLock, qtCurrentPath, lpCurrentPath, rpCurrentPath, null);
                }
            }
            
            // The lock is held through Visit, the whole subtree walk and PostVisit, so each
            // ancestor's lock is still held while its descendants take theirs.
            using (synchronizationLock)
            {
                // Do visit
                if ((currentInstruction & IterationInstruction.VisitMe) == IterationInstruction.VisitMe)
                {
                    currentInstruction &= Visit(qtCurrentPath, lpCurrentPath, rpCurrentPath, fLocalInfo, dbCurrentElement);
                }
                // Do children
                if ((currentInstruction & IterationInstruction.VisitMyChildren) == IterationInstruction.VisitMyChildren)
                {
                    try
                    {
                        bool abort = false;
                        // Each child is walked by a recursive call, and on Abort the callback
                        // returns false to PlainSearch so that no later sibling is handled.
                        qtCurrentPath.PlainSearch(delegate(IQuickFSTree qtChild)
                        {
                            // A null parent remote path stays null for the child, which recomputes
                            // its own if it lies under the root.
                            IterationInstruction instruction =
                                this.IterateInternal( qtChild,
                                    //Changing current item path:
                                    lpCurrentPath.Combine(qtChild.Name),
                                    rpCurrentPath == null ? rpCurrentPath : rpCurrentPath.Combine(qtChild.Name), monitor);

                            // IterateInternal only ever returns the full flag set or Abort, so
                            // equality with Abort is enough here.
                            if (instruction == IterationInstruction.Abort)
                            {
                                abort = true;
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        });
                        if (abort)
                        {
                            // An aborting child makes this node return Abort at once, skipping its
                            // PostVisit and remaining siblings, and each ancestor does the same in
                            // turn.
                            return IterationInstruction.Abort;
                        }

                    }
                    catch (IterationException ex)
                    {
                        // Only IterationException is handled here; its inner exception goes to
                        // OnProblemWithMyChildren, whose flags are ANDed in like the rest.
                        _logger.Error(ex, "{message}{path}", "Error while internal iteration ", lpCurrentPath?.FullPath);
                        currentInstruction &= OnProblemWithMyChildren(qtCurrentPath, lpCurrentPath, rpCurrentPath, ex.InnerException,
                            monitor);
                    }
                }

                // Do post-anything-processing
                if ((currentInstruction & IterationInstruction.VisitMe) == IterationInstruction.VisitMe)
                {
                    // PostVisit runs only if VisitMe survived Visit and the children's problem
                    // hook. Afterwards, a node that has lost VisitOutsideMyFamily returns Abort,
                    // which by the rule above ends the whole walk, not just this subtree.
                    currentInstruction &= PostVisit(qtCurrentPath, lpCurrentPath, rpCurrentPath, fLocalInfo, dbCurrentElement);
                }
                // Leave

                if ((currentInstruction & IterationInstruction.VisitOutsideMyFamily) == IterationInstruction.VisitOutsideMyFamily)
                    return IterationInstruction.VisitMe | IterationInstruction.VisitMyChildren | IterationInstruction.VisitOutsideMyFamily;
                else
                    return IterationInstruction.Abort;
            }
            
        }
        /// <summary>
        /// Filled in by subclasses during the walk and null until they set it.
        /// </summary>
        protected T Result
        {
            get;
            set;
        }

        /// <summary>
        /// Iterate all elements (DB and FS) and try to update change marks in DB
        /// </summary>
        /// <returns>The result of the strategy</returns>
        public T Iterate(IFileBackupStateMonitor monitor)
        {
            // The returned instruction is discarded, so an aborted walk and a complete one both
            // return whatever Result holds.
            IterateInternal(_qtCurrentPath, _lpCurrentPath, _rpCurrentPath, monitor);
            return Result;
        }

    }


}
