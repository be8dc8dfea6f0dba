/*
 * Defines, with WorkflowCore, the ordered steps that back up one database of a multi-database
 * task. The run fetches the task details, registers a transfer group and dumps the database,
 * taking the SQL Server or Postgres path by DbmsType. It can then zip the dump and copy it
 * locally, sends the file, deletes temporary files, closes the transfer group and reports
 * completion. Steps share state only through DatabaseBackupState: most take
 * BackupActivitiesStorage as input and write it back as output, so each step sees the record the
 * previous one left. Every step receives the same process id from GetProcessId.
 */
using System.IO;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using ApiControllers;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.TaskScheduler;
using SynchDb;
using MSSqlServerBackup.BackupConfiguration;
using MSSqlServerBackup.Workflow.State;
using MSSqlServerBackup.Workflow.Steps;
using WorkflowCore.Interface;

namespace MSSqlServerBackup.Workflow
{
    /// <summary>
    /// Workflow definition whose instances carry DatabaseBackupState as their data; WorkflowCore
    /// calls Build once to turn it into a step graph and finds it by Id and Version.
    /// </summary>
    public class BackupDatabaseWorkflow : IWorkflow<DatabaseBackupState>
    {
        /// <summary>
        /// Kept as a constant so code that starts this workflow by id and the Id property below use
        /// the same string.
        /// </summary>
        public const string WorkflowDefinitionId = "DatabaseBackupWorkflow";
        
        /// <summary>
        /// Input(stepProperty, stateValue) copies state into a step before it runs;
        /// Output(stateProperty, stepValue) copies a step's result back into state after it
        /// finishes. The lambda parameter names do not change this. In Step_LocalBackup's Output,
        /// the lambda named step is the state, so the step's RemoteFileName lands in state for
        /// SendFileToRsyncStep. In CloseTransferGroupStep's Input, the lambda named data is the
        /// step, so it receives the state's WasTransferGroupClosed written by the send step.
        /// </summary>
        public void Build(IWorkflowBuilder<DatabaseBackupState> builder)
        {
            // With Terminate, an exception in any step ends the whole instance rather than
            // retrying it, so later steps do not run for that instance. The three steps below run
            // for every database. The first fills IbardBackupTask, which almost every later step
            // and several If conditions read. The second produces TransferGroupId.
            // Step_CheckIsZeroDb only consumes state and writes nothing back.
            var bkp = builder.UseDefaultErrorBehavior(WorkflowCore.Models.WorkflowErrorHandling.Terminate)
                .Then<Step_1_GetBackupTaskInformationStep>()
                    .Input(step => step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                    .Input(step => step.CymevelBackupTaskRemoteId, data => data.BackupTaskRemoteId)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Output(data => data.BackupActivitiesStorage, step=>step.BackupInformation)
                    .Output(data => data.IbardBackupTask, step=>step.BackupTask)
                .Then<RegisterTransferGroupStep>()
                    .Input(step=>step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                    .Input(step=>step.IbardBackupTask, data => data.IbardBackupTask)
                    .Input(step=>step.ProfileTemporaryPath, data=>data.ProfileTemporaryPath)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Input(step=>step.MultiDbTaskOccurrenceLocalId, data=>data.MultiDbBackupOccurrenceLocalId)
                    .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation)
                    .Output(data=>data.TransferGroupId, step=>step.TransferGroupId)
                .Then<Step_CheckIsZeroDb>()
                    .Input(step=>step.ServerMultiTaskModel, data=>data.AdditionalBackupData.ServerMultiTaskModel)
                    .Input(step=>step.ProcessId, (_, ctx)=> GetProcessId(_,ctx.Workflow))
                    .Input(step=>step.CymevelBackupTask, data=>data.IbardBackupTask)
                    .Input(step=>step.BusinessProcessKey, data=>data.BusinessProcessKey)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                    .Input(step=>step.PostgresConfig, data=>data.AdditionalBackupData.PostgresConfig);

            // Each If/Do below is its own step, evaluated in turn when reached, not an else chain.
            // SQL Server runs an integrity check, a dump, then a verify; Postgres runs only its
            // own dump step. Both dump steps write DumpFileInformation and FileToSendPath. When
            // Compression is on, the dump is zipped, FileToSendPath switches to the archive and
            // the dump is deleted at once. The archive path is Path.Combine of the temp folder and
            // PathToFile plus .zip; for a rooted PathToFile, Combine returns the second part, so
            // C:\tmp\db.bak gives C:\tmp\db.bak.zip.
            var sendStep = bkp.If(data=>data.AdditionalBackupData.ServerMultiTaskModel.DbmsType == DbmsType.SqlServer)
                    .Do(then => then
                        .Then<Step_CheckDbIntegrity>()
                            .Input(step => step.ProcessId,
                                (_, ctx) => GetProcessId(_, ctx.Workflow))
                            .Input(step=>step.CymevelBackupTask, data=>data.IbardBackupTask)
                            .Input(step=>step.BusinessProcessKey, data=>data.BusinessProcessKey)
                            .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                            .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                    )
                .If(data=>data.AdditionalBackupData.ServerMultiTaskModel.DbmsType == DbmsType.SqlServer)
                    .Do(then => then
                        .Then<DumpDatabaseStep>()
                            .Input(step=>step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                            .Input(step=>step.BackupOptions, data=>data.BackupOptions)
                            .Input(step=>step.BackupTask, data=>data.IbardBackupTask)
                            .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                            .Input(step=>step.ProfileTemporaryPath, data=>data.ProfileTemporaryPath)
                            .Input(step=>step.BackupInformation, data => data.BackupActivitiesStorage)
                            .Input(step=>step.BackupProcessKey, data=>data.BusinessProcessKey)
                            .Output(data => data.BackupActivitiesStorage, step=>step.BackupInformation)
                            .Output(data => data.DumpFileInformation, step=>step.BackupData)
                            .Output(data => data.FileToSendPath, step=>step.BackupData.PathToFile)
                    )
                .If(data=>data.AdditionalBackupData.ServerMultiTaskModel.DbmsType == DbmsType.Postgres)
                    .Do(then => then
                        .Then<PostgresDumpDatabaseStep>()
                            .Input(step=>step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                            .Input(step=>step.ServerMultiTaskModel, data=>data.AdditionalBackupData.ServerMultiTaskModel)
                            .Input(step=>step.PostgresConfig, data=>data.AdditionalBackupData.PostgresConfig)
                            .Input(step=>step.BackupTask, data=>data.IbardBackupTask)
                            .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                            .Input(step=>step.ProfileTemporaryPath, data=>data.ProfileTemporaryPath)
                            .Input(step=>step.BackupInformation, data => data.BackupActivitiesStorage)
                            .Input(step=>step.BackupProcessKey, data=>data.BusinessProcessKey)
                            .Output(data => data.BackupActivitiesStorage, step=>step.BackupInformation)
                            .Output(data => data.DumpFileInformation, step=>step.BackupData)
                            .Output(data => data.FileToSendPath, step=>step.BackupData.PathToFile))
                .If(data=>data.AdditionalBackupData.ServerMultiTaskModel.DbmsType == DbmsType.SqlServer)
                    .Do(then => then
                        .Then<Step_VerifyDump>()
                            .Input(step=>step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                            .Input(step=>step.DumpFilePath, data => data.DumpFileInformation.PathToFile)
                            .Input(step=>step.IbardBackuptask, data=>data.IbardBackupTask)
                            .Input(step=>step.BusinessProcessKey, data=>data.BusinessProcessKey)
                            .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                            .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                    )
                .If(data=>data.IbardBackupTask.Compression)
                    .Do(then=>then
                        .Then<Step_CompressFileToZipStep>()
                            .Input(step=>step.AdditionalBackupData, data=>data.AdditionalBackupData)
                            .Input(step=>step.ProcessId, (_,ctx)=> GetProcessId(_,ctx.Workflow))
                            .Input(step=>step.BackupProcessKey, data=>data.BusinessProcessKey)
                            .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                            .Input(step=>step.FileToCompressPath, data=>data.DumpFileInformation.PathToFile)
                            .Input(step=>step.ServerCompression, data=>data.DumpFileInformation.ServerCompression)
                            .Input(step=>step.FileNameInArchive, (data,ctx) => Path.GetFileName(data.DumpFileInformation.PathToFile))
                            .Input(step=>step.CompressedFilePath, data => Path.Combine(data.ProfileTemporaryPath, $"{data.DumpFileInformation.PathToFile}.zip"))
                            .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                            .Output(data=>data.CompressedFilePath, step=>step.CompressedFilePath)
                            .Output(data=>data.FileToSendPath, step=>step.CompressedFilePath)
                            .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation)
                        .Then<RemoveFileStep>()
                            .Input(step =>step.ProcessId, (data,ctx) => GetProcessId(data, ctx.Workflow))
                            .Input(step=>step.FileToRemovePath, data=>data.DumpFileInformation.PathToFile)
                            .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                            .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation)
                    )
                .If(data=>!string.IsNullOrEmpty(data.AdditionalBackupData.TaskLocalBackupPath))
                    .Do(then=>then
                        .Then<Step_LocalBackup>()
                            .Input(step=>step.ProcessId, (data, ctx)=>GetProcessId(data, ctx.Workflow))
                            .Input(step=>step.PathToDump, data=>data.FileToSendPath)
                            .Input(step=>step.AdditionalBackupData, data=>data.AdditionalBackupData)
                            .Input(step=>step.DumpFileData, data=>data.DumpFileInformation)
                            .Input(step=>step.TransferGroupId,
                                data => data.TransferGroupId)
                            .Input(step=>step.BackupProcessKey, data=>data.BusinessProcessKey)
                            .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                            .Output(step=>step.RemoteFileName, data=>data.RemoteFileName))
                .Then<SendFileToRsyncStep>()
                    .Input(step =>step.ProcessId, (data,ctx) => GetProcessId(data, ctx.Workflow))
                    .Input(step=>step.DumpFileData, data=>data.DumpFileInformation)
                    .Input(step =>step.TransferGroupId, data => data.TransferGroupId)
                    .Input(step =>step.IbardBackupTask, data => data.IbardBackupTask)
                    .Input(step =>step.FileToSendPath, data => data.FileToSendPath)
                    .Input(step =>step.RemoteFileName, data => data.RemoteFileName)
                    .Input(step =>step.ProfileTemporaryPath, data => data.ProfileTemporaryPath)
                    .Input(step =>step.BackupBusinessProcessKey, data => data.BusinessProcessKey)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Input(step=>step.RemoteUploadFolderId, data=>data.RemoteUploadFolderId)
                    .Output(data => data.BackupActivitiesStorage, step => step.BackupInformation)
                    .Output(data => data.WasTransferGroupClosed, step => step.WasTransferGroupClosed)
                    .Output(data => data.RemoteDumpFileId, step => step.RemoteDumpFileId);

            // The local copy above runs only when TaskLocalBackupPath is non-empty and is given
            // FileToSendPath, so it copies the archive or the dump, whichever is to be sent. Of
            // the two possible temporary files, the dump is left when Compression is off and the
            // archive when it is on, and the two opposite conditions delete exactly that one.
            // Closing the transfer group is then told, through WasTransferGroupClosed, whether
            // sending already closed it. After that the cancellation token for BusinessProcessKey
            // is removed, completion is reported with the send step's RemoteDumpFileId, and the
            // backup ends.
            sendStep.If(data => !data.IbardBackupTask.Compression)
                .Do(then => then
                    .Then<RemoveFileStep>()
                    .Input(step =>step.ProcessId, (data,ctx) => GetProcessId(data, ctx.Workflow))
                    .Input(step=>step.FileToRemovePath, data=>data.DumpFileInformation.PathToFile)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation))
                .If(data => data.IbardBackupTask.Compression)
                .Do(then => then
                    .Then<RemoveFileStep>()
                    .Input(step =>step.ProcessId, (data,ctx) => GetProcessId(data, ctx.Workflow))
                    .Input(step=>step.FileToRemovePath, data=>data.CompressedFilePath)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation))
                .Then<CloseTransferGroupStep>()
                .Input(step => step.ProcessId, (_,ctx) => GetProcessId(_, ctx.Workflow))
                .Input(step => step.TransferGroupId, data => data.TransferGroupId)
                .Input(step => step.BackupId, data => data.IbardBackupTask.BackupTaskId)
                .Input(step => step.BackupInformation, data => data.BackupActivitiesStorage)
                .Input(step => step.IbardBackupTask, data => data.IbardBackupTask)
                .Input(step => step.ProfileTempPath, data => data.ProfileTemporaryPath)
                .Input(data=>data.WasTransferGroupClosed, step=>step.WasTransferGroupClosed)
                .Output(data => data.BackupActivitiesStorage, step => step.BackupInformation)
                .Then<RemoveCancellationTokenStep>()
                    .Input(step=>step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Input(step=>step.TransferGroupId, data=>data.TransferGroupId)
                    .Input(step=>step.ProcessKey, data=>data.BusinessProcessKey)
                    .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation)
                .Then<InformFinishedStep>()
                    .Input(step=>step.ProcessId, (_, ctx) => GetProcessId(_, ctx.Workflow))
                    .Input(step=>step.IbardBackupTask, data=>data.IbardBackupTask)
                    .Input(step=>step.BackupInformation, data=>data.BackupActivitiesStorage)
                    .Input(step=>step.DumpFileRemoteId, data=>data.RemoteDumpFileId)
                    .Output(data=>data.BackupActivitiesStorage, step=>step.BackupInformation)
                .Then<Step_10_EndBackup>()
                    .Input(step=>step.ProcessId, (_,ctx)=>GetProcessId(_, ctx.Workflow));
        }

        /// <summary>
        /// Returns the shared constant so registration and callers starting the workflow by
        /// WorkflowDefinitionId refer to this definition.
        /// </summary>
        public string Id => WorkflowDefinitionId;
        /// <summary>
        /// WorkflowCore keys definitions by Id together with Version; 1 is the only version
        /// declared here.
        /// </summary>
        public int Version => 1;

        /// <summary>
        /// Builds the ProcessId handed to every step. All steps of one run get the same value,
        /// while two runs of the same task occurrence differ in the workflow instance id.
        /// </summary>
        public static string GetProcessId(DatabaseBackupState backupState, WorkflowCore.Models.WorkflowInstance workflow)
        {
            // Joins the task GUID, the occurrence's API id and the instance id with double dashes;
            // for illustrative values a1, 42 and w7 the result is a1--42--w7.
            return $"{backupState.MultiDbBackupOccurrenceLocalId.BackupTaskGuid}--"
                   + $"{backupState.MultiDbBackupOccurrenceLocalId.MultiDbBackupTaskOccurrenceApiId}--"
                   + $"{workflow.Id}";
        }
    }
}
