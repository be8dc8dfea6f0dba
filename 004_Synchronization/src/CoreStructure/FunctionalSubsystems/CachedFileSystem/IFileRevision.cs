/*
 * Exposes a file's identifier and its revision, either of which may be null.
 */
namespace CoreStructure.FunctionalSubsystems.CachedFileSystem
{
    public interface IFileRevision
    {
        long? FileId { get; }
        long? Revision { get; }
    }
}
