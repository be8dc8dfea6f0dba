/*
 * Describes a working copy of a file: its GUID, a hash of the copy, the original path, the
 * underlying snapshot GUID, the creation time and the transfer group. An id is present only when
 * the record comes with one.
 */
using System;
namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	public class WorkingCopyData
	{
		/// <summary>
		/// The hash array reference is stored as given; Id stays 0.
		/// </summary>
		public WorkingCopyData(Guid workingCopyGuid, byte[] copyHashsum, string originalPath, Guid underlyingSnapshot, DateTime creationTime, Guid transferGroup)
		{
			WorkingCopyGuid = workingCopyGuid;
			CopyHashSum = copyHashsum;
			OriginalPath = originalPath;
			UnderlyingSnapshot = underlyingSnapshot;
			CreationTime = creationTime;
			TransferGroup = transferGroup;
		}

		/// <summary>
		/// Runs the six-argument constructor first, then sets the id.
		/// </summary>
		public WorkingCopyData(long copyId, Guid workingCopyGuid, byte[] copyHashsum, string originalPath, Guid underlyingSnapshot, DateTime creationTime, Guid transferGroup)
			: this(workingCopyGuid, copyHashsum, originalPath, underlyingSnapshot, creationTime, transferGroup)
		{
			Id = copyId;
		}

		public long Id
		{
			get;
			set;
		}

		public Guid WorkingCopyGuid
		{
			get;
			set;
		}

		public byte[] CopyHashSum
		{
			get;
			set;
		}

		public string OriginalPath
		{
			get;
			set;
		}

		public Guid UnderlyingSnapshot
		{
			get;
			set;
		}

		public DateTime CreationTime
		{
			get;
			set;
		}

		public Guid TransferGroup
		{
			get;
			set;
		}
	}
}
