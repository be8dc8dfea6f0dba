/*
 * Base contract for cached file and directory nodes. It exposes an internal id, optional database
 * and parent ids, attributes, sync, deletion and damage state, encryption and revision.
 * GetDescriptor returns fuller metadata. Accept dispatches to the visitor, and Combine builds a
 * remote path from the parent directory's path.
 */
using System;
using GarraNia.Paths;
using CoreStructure.FunctionalSubsystems.Crypt;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IFileSystemElement
    {
        ulong InternalId { get; }
        long? DatabaseId { get; }
        string Name { get; }
        long? DatabaseParentId { get; }
        System.IO.FileAttributes Attributes { get; }
        bool IsSynchronized { get; }
        DateTime? DeleteDate { get; }
        bool HasWritePrivilege { get; }
        IElementDescriptor GetDescriptor();
        bool IsDamaged { get; }
        void Accept(IFileSystemElementVisitor visitor);
        EncryptionType Encryption { get; }
        long Revision { get; }
        IBardVisualRemotePath Combine(IBardVisualRemotePath parentDirectory);
    }
}
