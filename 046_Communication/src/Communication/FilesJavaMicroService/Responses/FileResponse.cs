/*
 * Describes one stored entry in detail: its place (parent and own id), its content (name, type,
 * size, hash), sync and state flags, dates, revision, and the storage and account it belongs to.
 */
using System;

namespace Communication.FilesJavaMicroService.Responses
{
	public class FileResponse
	{
		/// <summary>
		/// A plain long here, while FilePropertiesResponse allows a null parent id.
		/// </summary>
		public long ParentId { get; set; }

		public long FileId { get; set; }

		public string Name { get; set; }

		public string ContentType { get; set; }

		public bool IsFolder { get; set; }

		public long Size { get; set; }

		public bool Encrypted { get; set; }

		public bool Sync { get; set; }

		public bool TwoWaySync { get; set; }

		public bool Damaged { get; set; }

		public DateTime ModDate { get; set; }

		public DateTime AddDate { get; set; }

		public long Revision { get; set; }

		public long StorageId { get; set; }

		public string FileHash { get; set; }

		public long AccountId { get; set; }

		public string AccountHash { get; set; }

		public long DeletionState { get; set; }

		/// <summary>
		/// Holds a single character, not a string.
		/// </summary>
		public char RecoveryState { get; set; }
	}
}
