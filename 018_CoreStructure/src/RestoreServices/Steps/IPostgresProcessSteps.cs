/*
 * Splits a Postgres restore into steps that a caller invokes: dump download, full dump restore,
 * database check and file deletion. Every step takes a cancellation token except the synchronous
 * check.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;

namespace CoreStructure.RestoreServices.Steps
{
    public interface IPostgresProcessSteps
    {
        void SetProgressHandler(IProgressHandler progressHandler);
        /// <summary>
        /// Unlike the SQL Server steps, only a full dump restore exists here, and it also takes a
        /// PostgresConfigApiModel.
        /// </summary>
        Task RestoreFullDumpStep(PostgresServerConnectionInfo serverConnectionInfo, PostgresConfigApiModel postgresConfig, string dbName, string backupPath, CancellationToken cancellationToken);
        Task DeleteFilesStep(List<string> backupPaths, CancellationToken cancellationToken);
        Task DumpDownloadStep(List<DumpDownloadData> dumpDownloadDataList, ActionTypeEnum backupActionTypeEnum, CancellationToken cancellationToken);
        RestoreOutcome CheckDbStep(DatabaseRestoreDefinition restoreRequest);
    }
}
