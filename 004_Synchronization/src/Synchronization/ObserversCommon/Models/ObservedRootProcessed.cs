/*
 * Wraps an ObservedRoot behind IObservedRoot and forwards each member to it: the path getter and
 * setter, root node, filter, cache, global tree, synchronization type, request add and remove, and
 * Update. The wrapper keeps no state of its own, so changes made through it and directly on
 * UnderlyingRoot are the same changes. UpdateWithCache is reached only through UnderlyingRoot.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using System;
using Synchronization.ObserversCommon.Interfaces;
using Synchronization.ObserversCommon.SynchronizationRequests;

namespace Synchronization.ObserversCommon.Models
{
    internal class ObservedRootProcessed : IObservedRoot
    {
        private readonly ObservedRoot _decoratedRoot;

        public ObservedRoot UnderlyingRoot => _decoratedRoot;

        public ObservedRootProcessed(ObservedRoot observedRoot)
        {
            // Rejecting null here means no forwarded call can meet a null root.
            _decoratedRoot = observedRoot ?? throw new ArgumentNullException(nameof(observedRoot));
        }

        public IBardLocalPath LocalPath { get => _decoratedRoot.LocalPath; set => _decoratedRoot.LocalPath = value; }
        public ISynchronizationRoot RootNode => _decoratedRoot.RootNode;
        public IFileFilter FileFilter => _decoratedRoot.FileFilter;
        public IElementsCache ElementsCache => _decoratedRoot.ElementsCache;
        public IQuickFSTree GlobalChangesTree => _decoratedRoot.GlobalChangesTree;
        public SynchronizationType SynchronizationType => _decoratedRoot.SynchronizationType;

        public void AddSynchronizationRequest(ISynchronizationRequest request)
        {
            _decoratedRoot.AddSynchronizationRequest(request);
        }

        public void RemoveSynchronizationRequest(ISynchronizationRequest request)
        {
            _decoratedRoot.RemoveSynchronizationRequest(request);
        }

        public bool Update()
        {
            return _decoratedRoot.Update();
        }
    }
}
