/*
 * Read-only metadata of a cached file system element: size, capability flags, timestamps, file
 * attributes and encryption algorithm. Size and all three times are nullable, so callers must
 * handle missing values.
 */
using System;
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IElementDescriptor
    {
        long? FileSize { get; }
        bool IsDownloadable { get; }
        bool IsWritable { get; }
        bool IsShared { get; }
        bool IsDamaged { get; }
        bool IsSpecialFolder { get; }
        bool IsVersioned { get; }
        DateTime? CreationTime { get; }
        DateTime? LastWriteTime { get; }
        DateTime? LastAccessTime { get; }
        FileAttributes Attributes { get; }
        EncryptionType EncryptionAlgorithm { get; }
    }
}
