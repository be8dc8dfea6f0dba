/*
 * Read-only client description: version number, product code string, operating system string.
 */
using System;

namespace CoreStructure.RemoteCommunication
{
	public interface IProductClientVersion
	{
		Version VersionNumber { get; }
		string ProductCodeString { get; }
		string OperatingSystemString { get; }
	}
}
