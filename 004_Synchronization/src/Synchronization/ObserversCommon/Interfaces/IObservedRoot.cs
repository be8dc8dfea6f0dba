/*
 * Describes one observed root: a reassignable local path, the root node, file filter, elements
 * cache, synchronization type and global changes tree. Its methods add and remove synchronization
 * requests, and Update returns a bool.
 */
using BaseStructures;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using GarraNia.Paths;
using Synchronization.ObserversCommon.SynchronizationRequests;

namespace Synchronization.ObserversCommon.Interfaces;

public interface IObservedRoot
{
    IBardLocalPath LocalPath { get; set; }
    ISynchronizationRoot RootNode { get; }
    IFileFilter FileFilter { get; }
    IElementsCache ElementsCache { get; }
    SynchronizationType SynchronizationType { get; }
    IQuickFSTree GlobalChangesTree { get; }
    void AddSynchronizationRequest(ISynchronizationRequest request);
    void RemoveSynchronizationRequest(ISynchronizationRequest request);
    bool Update();
}
