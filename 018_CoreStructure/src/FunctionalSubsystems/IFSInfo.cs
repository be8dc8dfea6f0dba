/*
 * Describes a local file system entry: local path, name, attributes, existence status, three
 * timestamps and length. It also has a Refresh method.
 */
using System;
using System.IO;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;

namespace CoreStructure.FunctionalSubsystems
{
    public interface IFSInfo
    {
        IBardLocalPath LocalPath { get; }
        string Name { get; }
        FileAttributes Attributes { get; }
        LocalElementStatus Status { get; }
        DateTime LastWriteTime { get; }
        DateTime LastAccessTime { get; }
        DateTime CreationTime { get; }
        long Length { get; }
        void Refresh();
    }
}
