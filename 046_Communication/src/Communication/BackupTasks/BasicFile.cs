/*
 * File or folder entry of a backup, with its size, state flags, dates and revision, convertible to
 * a DumpDetails.
 */
using CoreStructure.ApiContracts.ApiRequests;
using System;

namespace Communication.BackupTasks
{
	public class BasicFile
	{
		public long FileId { get; set; }
		public string Name { get; set; }
		public bool Folder { get; set; }
		public long Size { get; set; }
		public bool Encrypted { get; set; }
		public bool Damaged { get; set; }
		public DateTime? ModificationDate { get; set; }
		public DateTime CreationDate { get; set; }
		public int Revision { get; set; }

		/// <summary>
		/// Carries over only the id, name, encryption flag and size; folder, damage, dates and
		/// revision are dropped.
		/// </summary>
		public DumpDetails ToDumpDetails()
		{
			return new DumpDetails
			{
				Id = FileId,
				Name = Name,
				Encrypted = Encrypted,
				Size = Size
			};
		}
	}
}
