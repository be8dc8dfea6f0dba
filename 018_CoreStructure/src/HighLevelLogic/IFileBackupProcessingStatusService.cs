/*
 * Checks processing of the given multi-file tasks and runs their file backups, returning run
 * results.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using MSSqlServerBackup;

namespace CoreStructure.HighLevelLogic
{
    public interface IFileBackupProcessingStatusService
	{
		Task<ITasksRunResults> CheckMultiFileTaskProcessingAndPerformFileBackup(List<long> multiFileTaskIds);
	}
}
