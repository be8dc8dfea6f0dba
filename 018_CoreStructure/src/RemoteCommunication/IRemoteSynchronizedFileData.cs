/*
 * Read-only id, sid, name, IBardPath and two-way flag for a synchronized file.
 */
namespace CoreStructure.RemoteCommunication
{
	public interface IRemoteSynchronizedFileData
	{
		long Id { get; }
		string Sid { get; }
		string Name { get; }
		string IBardPath { get; }
		bool IsTwoWaySynchronization { get; }
	}
}
