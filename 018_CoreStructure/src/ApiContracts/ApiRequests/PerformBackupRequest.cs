/*
 * Lists the ids of the backups to run; the field starts as an empty list.
 */
using System.Collections.Generic;

namespace CoreStructure.ApiContracts.ApiRequests
{
	public class PerformBackupRequest
	{
		public List<long> BackupIds = new List<long>();
	}
}
