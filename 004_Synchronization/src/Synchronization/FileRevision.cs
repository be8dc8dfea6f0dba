/*
 * Serializable pair of a file id and a revision, either of which may be null, both set once in the
 * constructor.
 */
using CoreStructure.FunctionalSubsystems.CachedFileSystem;
namespace Synchronization
{
	[System.Serializable]
	public class FileRevision : IFileRevision
	{
		public long? FileId { get; private set; }
		public long? Revision { get; private set; }

		public FileRevision(long? fileId, long? revision)
		{
			FileId = fileId;
			Revision = revision;
		}
	}
}
