/*
 * Exposes a file id and a revision, both nullable, so either may be absent.
 */
namespace Synchronization.Interfaces;

public interface IFileRevision
{
    long? FileId { get; }
    long? Revision { get; }
}
