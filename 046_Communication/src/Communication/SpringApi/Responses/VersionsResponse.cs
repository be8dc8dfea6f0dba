/*
 * Lists a file's versions and whether it is versioned. Each Version has an id, size, name, hash,
 * and add, delete and last-modification dates.
 */
using System;

namespace Communication.SpringApi.Responses
{
	public class VersionedResponse
	{
		public Version[] Versions { get; set; }

		public bool Versioned { get; set; }
	}

	/// <summary>
	/// Inside this namespace, the name Version resolves to this class rather than System.Version.
	/// </summary>
	public class Version
	{
		public long Id { get; set; }

		public long Size { get; set; }

		public string FileName { get; set; }

		public string VersionHash { get; set; }

		public DateTime AddDate { get; set; }

		public DateTime DelDate { get; set; }

		public DateTime LastModDate { get; set; }
	}
}
