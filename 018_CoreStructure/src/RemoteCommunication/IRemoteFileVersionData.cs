/*
 * Read-only data for one remote file version: id, size, local and server dates, and a main-version
 * flag.
 */
using System;

namespace CoreStructure.RemoteCommunication
{
	public interface IRemoteFileVersionData
	{
		long Id { get; }
		long Size { get; }
		DateTime LocalModificationDate { get; }
		DateTime ServerCreationDate { get; }
		bool IsMainVersion { get; }
	}
}
