/*
 * Reply envelope for a child listing: Children holds a code and message beside Params, which
 * carries the parent's name and the child entries. These class names repeat those in
 * FilesJavaMicroService.Responses, so code importing both namespaces must qualify them.
 */
using System;

namespace Communication.SpringApi.Responses
{
	public class Children
	{
		public long Code { get; set; }

		public string Message { get; set; }

		public Params Params { get; set; }
	}

	public class Params
	{
		public string ParentName { get; set; }

		public ChildrenResponse[] Files { get; set; }
	}

	public class ChildrenResponse
	{
		public long FileId { get; set; }

		public string Name { get; set; }

		public string Extension { get; set; }

		public bool Folder { get; set; }

		public long Size { get; set; }

		public bool Encrypted { get; set; }

		/// <summary>
		/// A long here, while FileResponse keeps Sync as a bool.
		/// </summary>
		public long Sync { get; set; }
		public bool Damaged { get; set; }

		public DateTime? ModDate { get; set; }

		public DateTime AddDate { get; set; }

		public long Revision { get; set; }
	}
}
