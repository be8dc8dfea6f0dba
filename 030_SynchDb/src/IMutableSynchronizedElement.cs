/*
 * Declares a synchronized element whose paths, modification date, transfer and synchronization
 * status, revision, database id and parent directory can all be set.
 */
using System;
using BaseStructures;
using GarraNia.Paths;
using SynchDb.Models;

namespace SynchDb
{
    public interface IMutableSynchronizedElement : ISynchronizedElement, IRemoteElement
    {
        IBardLocalPath LocalPath { get; set; }
        IBardVisualRemotePath RemotePath { get; set; }
        DateTime ModificationDate { get; set; }
        LastTransferStatus LastTransferStatus { get; set; }
        SynchronizationStatus Status { get; set; }
        long Revision { get; set; }
        long? DatabaseId { get; set; }
        IbardDirectory Parent { get; set; }
    }
}
