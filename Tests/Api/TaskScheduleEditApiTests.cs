/*
 * Edits a task's schedule through the host, with a real BackupIdConverter over a fake
 * synchronization database deciding each task's type. Database tasks go to EditDbTaskSchedule and
 * file tasks to EditFileTaskSchedule, each receiving the request and the task id. Both fakes write
 * to one shared list, so the final assert also checks the order of the calls and that the unknown
 * task reached neither service.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure.AllBackupTypes;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic;
using MSSqlServerBackup;
using Unity;
using Xunit;

namespace Tests.Api
{
    /// <summary>
    /// A task's schedule through BackupTaskEditController: the task's recorded type
    /// sends the new schedule to the database or the file task service, and a task of no known
    /// type is not found.
    /// </summary>
    public class TaskScheduleEditApiTests
    {
        [Fact]
        public void NewSchedule_GoesToTheServiceOfTheTasksKind_AndAnUnknownTaskIsNotFound()
        {
            Guid database = Guid.NewGuid(), file = Guid.NewGuid(), schedule = Guid.NewGuid();
            var edits = new List<string>();
            var types = new Fake<ISynchronizationDatabase>().On("GetBackupType", a =>
                (Guid)a[0] == database ? BackupTypeEnum.Database : (Guid)a[0] == file ? BackupTypeEnum.File : BackupTypeEnum.Unknown);
            var databaseTasks = new Fake<IMultiDbTaskService>().On("EditDbTaskSchedule", a =>
            {
                // a[0] is the request carrying the schedule id, and a[1] is the task id taken from
                // the route.
                edits.Add($"database {a[1]} {((EditMultiTaskScheduleRequest)a[0]).ScheduleId}");
                return Task.CompletedTask;
            });
            var fileTasks = new Fake<IBackupsManager>().On("EditFileTaskSchedule", a =>
            {
                edits.Add($"file {a[1]} {((EditMultiTaskScheduleRequest)a[0]).ScheduleId}");
                return Task.CompletedTask;
            });
            // Every service goes into the container by its interface, and the named dictionary
            // stays empty.
            using (var api = new ApiHost(new Dictionary<string, object>(), c =>
                   {
                       c.RegisterInstance<IBackupIdConverter>(new BackupIdConverter(types.Object));
                       c.RegisterInstance(databaseTasks.Object);
                       c.RegisterInstance(fileTasks.Object);
                   }))
            {
                var token = api.SignIn(ApiHost.RightAlt);
                // Posts the same schedule id for the given task and returns only the status code.
                HttpStatusCode Edit(Guid task) =>
                    api.Send(HttpMethod.Post, $"/api/backup/tasks/{task}/schedule", new { scheduleId = schedule }, token).StatusCode;

                Assert.Equal(HttpStatusCode.OK, Edit(database));
                Assert.Equal(HttpStatusCode.OK, Edit(file));
                // A fresh Guid reads as Unknown and is answered NotFound without any edit.
                Assert.Equal(HttpStatusCode.NotFound, Edit(Guid.NewGuid()));
                Assert.Equal(new[] { $"database {database} {schedule}", $"file {file} {schedule}" }, edits);
            }
        }
    }
}
