/*
 * Asynchronous mapping in both directions between a multi-database task's Guid and its local long
 * id.
 */
using CoreStructure.MultiTaskTransferInformation.Model;
using System;
using System.Threading.Tasks;

namespace CoreStructure.MultiDatabaseBackup
{
	public interface IMultiDbTaskGuidMapper
	{
		Task<long> GetTaskLocalId(Guid taskGuid);
		Task<Guid> GetTaskApiId(long localId);
	}
}
