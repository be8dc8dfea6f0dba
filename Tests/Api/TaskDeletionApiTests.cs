/*
 * Deletes a mix of database, file and unknown task ids, then runs a cleanup, all through the host
 * with fakes. The real BackupIdConverter sorts the ids by the type the fake synchronization
 * database reports. Database ids are mapped to a local id by the fake guid mapper before reaching
 * DeleteMultiTask, and file ids go in one list to RemoveFileBackup. The unknown id reaches neither
 * service. The cleaner returns a report with a database-tasks failure, and the reply is expected
 * to be BadRequest with one flag per scope.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure.AllBackupTypes;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic;
using CoreStructure.MultiDatabaseBackup;
using HighLevel.CleanupServices;
using MSSqlServerBackup;
using Unity;
using Xunit;

namespace Tests.Api
{
    /// <summary>
    /// Task deletion through BackupDeletionController: 018's id converter sorts the ids
    /// by the type the local database records, database tasks go to the task service by their
    /// local id and file tasks to the backups manager; a failed cleanup is answered per scope.
    /// </summary>
    public class TaskDeletionApiTests
    {
        [Fact]
        public void DeleteTasks_SendsEachIdToItsKindsService_AndAFailedCleanupNamesTheFailingScope()
        {
            Guid database = Guid.NewGuid(), file = Guid.NewGuid(), unknown = Guid.NewGuid();
            var deletedDatabaseTasks = new List<long>();
            var deletedFileTasks = new List<Guid>();
            // Each of the three ids gets its own type: Database, File or Unknown.
            var types = new Fake<ISynchronizationDatabase>().On("GetBackupType", a =>
                (Guid)a[0] == database ? BackupTypeEnum.Database : (Guid)a[0] == file ? BackupTypeEnum.File : BackupTypeEnum.Unknown);
            var service = new Fake<IMultiDbTaskService>().On("DeleteMultiTask", a =>
            {
                deletedDatabaseTasks.Add((long)a[0]);
                return Task.CompletedTask;
            });
            var files = new Fake<IBackupsManager>().On("RemoveFileBackup", a =>
            {
                deletedFileTasks.AddRange((List<Guid>)a[0]);
                return Task.CompletedTask;
            });
            // Only the DatabaseTasks scope fails; the file scope stays clear, which the false flag
            // checked below relies on.
            var report = new CleanupReport();
            report.AddFailure(CleanupFailureScope.DatabaseTasks, new InvalidOperationException("task in use"));
            var cleaner = new Fake<IBackupTaskCleaner>().On("CleanupNow", a => Task.FromResult(report));
            using (var api = new ApiHost(new Dictionary<string, object>
                   {
                       ["MultiDbTaskService"] = service.Object, ["BackupsManager"] = files.Object,
                       ["BackupIdConverter"] = new BackupIdConverter(types.Object),
                       ["MultiDbTaskGuidMapper"] = new Fake<IMultiDbTaskGuidMapper>().On("GetTaskLocalId", a => Task.FromResult(17L)).Object
                   },
                   c => c.RegisterInstance(cleaner.Object)))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                var delete = api.Send(HttpMethod.Post, "/api/backup/operations/delete-tasks",
                    new { taskIds = new[] { database.ToString(), file.ToString(), unknown.ToString() } }, token);
                var cleanup = api.Send(HttpMethod.Post, "/api/backup/operations/cleanup-tasks", token: token);

                Assert.Equal(HttpStatusCode.OK, delete.StatusCode);
                // A single entry: only the database id reached the task service.
                Assert.Equal(new[] { 17L }, deletedDatabaseTasks);
                Assert.Equal(new[] { file }, deletedFileTasks);
                // The failure in the report makes the cleanup answer BadRequest, naming the error
                // and giving one flag per scope.
                Assert.Equal(HttpStatusCode.BadRequest, cleanup.StatusCode);
                var body = cleanup.Content.ReadAsStringAsync().Result;
                Assert.Contains("tasksCleanupFailed", body);
                Assert.Contains("\"dbCleanupFailed\":true", body);
                Assert.Contains("\"fileCleanupFailed\":false", body);
            }
        }
    }
}
