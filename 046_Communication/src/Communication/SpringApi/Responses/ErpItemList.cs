/*
 * A list of entries. Each one holds damage, encryption, folder and versioning flags, a creation
 * date and an optional modification date, an id, revision, size, full path and name.
 */
using System;
using System.Collections.Generic;

namespace Communication.SpringApi.Responses
{
	public class ErpItemList
	{
		public List<ErpItem> Items { get; set; }
	}

	public class ErpItem
	{
		public bool Damaged { get; set; }
		public bool Encrypted { get; set; }
		public bool Folder { get; set; }
		public bool IsVersioned { get; set; }
		public DateTime CreationDate { get; set; }
		public DateTime? ModificationDate { get; set; }
		public long FileId { get; set; }
		public long Revision { get; set; }
		public long Size { get; set; }
		public string FullPath { get; set; }
		public string Name { get; set; }
	}
}
