/*
 * Children wraps an array of ChildrenResponse entries. Each entry carries an id, content type,
 * folder flag, size, encryption and damage flags, creation and optional modification dates,
 * revision, origin, favorite value and tags.
 */
using System;

namespace Communication.FilesJavaMicroService.Responses
{
	public class Children
	{
		public ChildrenResponse[] Items { get; set; }
	}

	public class ChildrenResponse
	{
		public long FileId { get; set; }

		public string ContentType { get; set; }

		public bool Folder { get; set; }

		public long Size { get; set; }

		public bool Encrypted { get; set; }

		public bool Damaged { get; set; }

		/// <summary>
		/// Nullable, unlike CreationDate, so an entry can come without a modification date.
		/// </summary>
		public DateTime? ModificationDate { get; set; }

		public DateTime CreationDate { get; set; }

		public long Revision { get; set; }

		public string Origin { get; set; }

		public long Favorite { get; set; }

		public string[] tags { get; set; }
	}
}
