/*
 * Pairs a remote element with a local path and a status. Status values start at 1, so the default
 * value 0 is none of the named members.
 */
using System;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;

namespace BaseStructures
{
    [Serializable]
    public enum SynchronizationStatus
    {
        Ignored = 1,
        Synchronized = 2
    }

    public interface ISynchronizedElement : IRemoteElement
    {
        IBardLocalPath LocalPath { get; }
        SynchronizationStatus Status { get; }
    }
}
