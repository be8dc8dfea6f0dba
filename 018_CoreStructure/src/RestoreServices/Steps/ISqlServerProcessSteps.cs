/*
 * Splits a SQL Server restore into steps: full, differential and log restores, a database check,
 * dump download and file deletion. Every step is asynchronous and cancellable except the check,
 * and SetProgressHandler supplies the IProgressHandler.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RestoreServices.RestoreState;
using CoreStructure.RestoreServices.RestoreState.Enums;

namespace CoreStructure.RestoreServices.Steps
{
    public interface ISqlServerProcessSteps
    {
        void SetProgressHandler(IProgressHandler progressHandler);
        /// <summary>
        /// noRecovery is optional and false by default, here and on the differential restore alike.
        /// </summary>
        Task RestoreFullDumpStep(ServerConnectionInfo serverConnectionInfo, string dbName, string backupPath, CancellationToken cancellationToken, bool noRecovery = false);
        Task RestoreDiffDumpStep(ServerConnectionInfo serverConnectionInfo, string dbName, string diffBackupPath, CancellationToken cancellationToken, bool noRecovery = false);
        /// <summary>
        /// Returns a nullable decimal, and takes a download folder plus a list of DumpDetails
        /// rather than a single backup path.
        /// </summary>
        Task<decimal?> RestoreLogDumpStep(ServerConnectionInfo serverConnectionInfo, string dbName, string downloadFolder, 
            List<DumpDetails> transactionLogDumpsDetails, CancellationToken cancellationToken);
        RestoreOutcome CheckDbStep(DatabaseRestoreDefinition restoreRequest);
        Task DeleteFilesStep(List<string> backupPaths, CancellationToken cancellationToken);
        Task DumpDownloadStep(List<DumpDownloadData> dumpDownloadDataList, ActionTypeEnum backupActionTypeEnum, CancellationToken cancellationToken);
    }
}
