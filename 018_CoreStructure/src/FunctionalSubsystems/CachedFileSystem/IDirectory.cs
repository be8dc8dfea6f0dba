/*
 * A cached directory node listing its files and subdirectories. Together with IFile leaves it
 * forms a tree that IFileSystemElementVisitor can walk.
 */
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.Crypt;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IDirectory : IFileSystemElement
    {
        IList<IFile> Files { get; }
        IList<IDirectory> Subdirectories { get; }
    }
}
