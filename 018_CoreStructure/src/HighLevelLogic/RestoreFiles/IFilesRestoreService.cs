/*
 * Contract for running a file restore asynchronously. The caller supplies the request, a Guid
 * naming the run and a cancellation token.
 */
using CoreStructure.ApiContracts.ApiRequests;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using NLog;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.HighLevelLogic.RestoreFiles.Enums;
using GarraNia.Models;
using GarraNia.Paths;
using CoreStructure.RemoteCommunication;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.Crypt;

namespace CoreStructure.HighLevelLogic.RestoreFiles
{
	public interface IFilesRestoreService
	{
		/// <summary>
		/// The Task carries no value, so completion or a thrown exception is all a caller sees
		/// directly.
		/// </summary>
		Task RestoreFiles(FilesRestoreRequest filesRestoreRequest, Guid restoreIdGuid, CancellationToken cancellationToken);
	}
}
