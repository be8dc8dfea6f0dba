/*
 * Registry of multi-database task runners. A runner can be found by a backup remote id or by its
 * local task id, can have extra backup remote ids attached, and has running checks by local or
 * remote id. A separate set holds local task ids that are waiting to run.
 */
using System.Collections.Generic;

namespace CoreStructure.MultiTaskTransferInformation.Interface
{
	public interface IMultiDbRunnerProvider
	{
		void Register(IMultiDbTaskRunner multiDbTaskRunner);
		void RegisterAdditionalBackupRemoteIds(IMultiDbTaskRunner multiDbTaskRunner, IList<long> additionalBackupRemoteIds);
		IMultiDbTaskRunner GetMultiDbTaskRunnerByBackupRemoteId(long backupRemoteId);
		IMultiDbTaskRunner GetMultiDbTaskRunnerByMultiDbTaskLocalId(long multiDbTaskLocalId);
		void Unregister(IMultiDbTaskRunner multiDbTaskRunner);
		bool IsMultiDbTaskRunningByLocalId(long multiDbTaskLocalId);
		bool IsMultiDbTaskRunningByRemoteId(long multiDbTaskRemoteId);
		bool IsMultiDbTaskWaitingToRun(long multiDbTaskLocalId);
		/// <summary>
		/// Waiting tasks are added and released as lists of local ids, the same kind of id
		/// IsMultiDbTaskWaitingToRun checks one at a time.
		/// </summary>
		void AddWaitingTasks(IList<long> localTasksIds);
		void ReleaseWaitingTasks(IList<long> localTasksIds);
	}
}
