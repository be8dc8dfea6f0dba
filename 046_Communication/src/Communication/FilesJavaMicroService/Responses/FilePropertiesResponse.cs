/*
 * Describes one entry: its id, optional parent id, name, content type, folder flag, size,
 * encryption and damage flags, dates and revision.
 */
using System;

namespace Communication.FilesJavaMicroService.Responses
{
	public class FilePropertiesResponse
	{
		public long FileId { get; set; }

		/// <summary>
		/// Nullable, so an entry with no parent id can be represented.
		/// </summary>
		public long? ParentId { get; set; }

		public string Name { get; set; }

		public string ContentType { get; set; }

		public bool Folder { get; set; }

		public long Size { get; set; }

		public bool Encrypted { get; set; }

		public bool Damaged { get; set; }

		public DateTime? ModificationDate { get; set; }

		public DateTime CreationDate { get; set; }

		public long Revision { get; set; }
	}
}
