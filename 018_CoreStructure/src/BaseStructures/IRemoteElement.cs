/*
 * Describes an element as stored remotely: its remote path, name, revision, modification date,
 * last transfer flags and an optional local database id.
 */
using System;
using GarraNia.Paths;

namespace BaseStructures
{
    public interface IRemoteElement
    {
        IBardVisualRemotePath RemotePath { get; }
        DateTime ModificationDate { get; }
        string Name { get; }
        long Revision { get; }
        LastTransferStatus LastTransferStatus { get; }
        long? DatabaseId { get; }
    }
}
