/*
 * Records a snapshot by its GUID and creation time, with an optional database id.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	public class SnapshotData
	{
		public SnapshotData(long id, Guid snapshotGuid, DateTime creationTime)
			: this(snapshotGuid, creationTime)
		{
			Id = id;
		}

		/// <summary>
		/// Leaves Id at 0 when no id is given.
		/// </summary>
		public SnapshotData(Guid snapshotGuid, DateTime creationTime)
		{
			SnapshotGuid = snapshotGuid;
			CreationTime = creationTime;
		}

		public long Id
		{
			get;
			set;
		}

		public Guid SnapshotGuid
		{
			get;
			set;
		}

		public DateTime CreationTime
		{
			get;
			set;
		}
	}
}
