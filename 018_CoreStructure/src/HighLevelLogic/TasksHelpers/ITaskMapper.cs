/*
 * Contract that fills request objects with credentials looked up from a task Guid, with one method
 * for database tasks and one for multi-file tasks.
 */
using ApiControllers.Requests;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.ProtocolndependentControllers;
using System;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.FileBackup;

namespace CoreStructure.HighLevelLogic.TasksHelpers
{
	public interface ITaskMapper
	{
		/// <summary>
		/// The request goes in and a request of the same type comes back in the Task, so callers
		/// use the returned object.
		/// </summary>
		Task<DatabaseListRequest> GetCredentialFromDbTaskId(Guid taskId, DatabaseListRequest databaseListRequest);
		Task<VerifyConnectionRequest> GetCredentialFromFileTaskId(Guid multiFileTaskId, VerifyConnectionRequest verifyRequest);
	}
}
