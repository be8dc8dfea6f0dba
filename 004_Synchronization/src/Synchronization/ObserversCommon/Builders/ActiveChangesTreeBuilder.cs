/*
 * Builds trees of active changes for an observed root and hands the walking itself to other code.
 * The two-way variant passes a new, empty QuickFSTree together with the connection to
 * QuickTreeResults.IterateChangesTree, uses the helper's BuildActiveChangesTreeRecTWS as the
 * per-node callback, and returns that tree. The other variant builds a BuildActiveChangesStrategy
 * that also gets the remote path and the transfer tasks manager, and returns whatever its Iterate
 * yields for the monitor.
 */
using CoreStructure.FunctionalSubsystems;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.MultiBackupTask.State;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths;
using galraRix.Synchronization.PassiveObservers;
using Synchronization.ObserversCommon.Strategies;
using Synchronization.ObserversCommon.Interfaces;
using System;
using UsnJorunalReader.Exceptions;

namespace Synchronization.ObserversCommon.Builders;

public class ActiveChangesTreeBuilder
{
    private readonly ObserverHelper _observerHelper;
    private readonly ILoggedUserContext _loggedUserContext;
    private readonly ITransferTasksManager _transferTasksManager;

    public ActiveChangesTreeBuilder(ObserverHelper observerHelper, ILoggedUserContext loggedUserContext, ITransferTasksManager transferTasksManager)
    {
        _observerHelper = observerHelper ?? throw new ArgumentNullException(nameof(observerHelper));
        _loggedUserContext = loggedUserContext ?? throw new ArgumentNullException(nameof(loggedUserContext));
        // Unlike the two dependencies above, this one is not checked for null; it is only passed
        // on to BuildActiveChangesStrategy.
        _transferTasksManager = transferTasksManager;
    }

    public IQuickFSTree BuildActiveChangesTreeTWS(IObservedRoot observedRoot, IBardLocalPath diskPath, bool isRoot,
        IQuickFSTree qtDiskTree, ISourceConnection connection, IFileBackupStateMonitor monitor)
    {
        IQuickFSTree toReturn = new QuickFSTree();

        // The object array is the untyped parameter of the walk and holds the result tree first
        // and the connection second. The generic bool is the type argument of the iteration
        // results.
        QuickTreeResults.IterateChangesTree<bool>(qtDiskTree, observedRoot, diskPath, isRoot,
            new object[] { toReturn, connection }, connection, _observerHelper, _observerHelper.BuildActiveChangesTreeRecTWS,
            _loggedUserContext.GetLogger(), monitor);

        return toReturn;
    }

    public IQuickFSTree BuildActiveChangesTree(IObservedRoot observedRoot, IBardLocalPath diskPath,
        IBardVisualRemotePath rpDiskPath, IQuickFSTree qtDiskTree, ISourceConnection connection,
        IFileBackupStateMonitor monitor)
    {
        return new BuildActiveChangesStrategy(observedRoot, diskPath, rpDiskPath, qtDiskTree, connection,
                _observerHelper, _loggedUserContext.GetLogger(), _transferTasksManager)
            .Iterate(monitor);
    }
}
