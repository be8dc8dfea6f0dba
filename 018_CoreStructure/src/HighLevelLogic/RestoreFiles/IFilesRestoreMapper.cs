/*
 * Maps a task id, given as a string, onto a restore request asynchronously.
 */
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
	public interface IFilesRestoreMapper
	{
		Task MapFromTaskId(FilesRestoreRequest request, string taskId);
	}
}
