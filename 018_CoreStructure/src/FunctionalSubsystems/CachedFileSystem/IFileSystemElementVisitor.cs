/*
 * Visitor with one overload for cached files and one for cached directories.
 */
namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IFileSystemElementVisitor
    {
        void Visit(CachedFileSystem.IFile file);
        void Visit(CachedFileSystem.IDirectory directory);
    }
}
