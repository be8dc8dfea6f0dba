/*
 * Carries the GUIDs of the backups to remove.
 */
using System;
using System.Collections.Generic;

namespace CoreStructure.ApiContracts.ApiRequests
{
	public class RemoveFileBackupRequest
	{
		public List<Guid> BackupIds { get; set; }
	}
}
