/*
 * A cached file element that adds only a non-nullable Size.
 */
using CoreStructure.FunctionalSubsystems.CachedFileSystem;

namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IFile : IFileSystemElement
    {
        long Size { get; }
    }
}
