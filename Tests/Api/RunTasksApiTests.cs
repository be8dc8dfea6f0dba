/*
 * Sends run and cancel requests to the run-stop routes, backed by a fake run controller. For run
 * requests the fake reports TASK_NOT_FOUND_ERROR for one chosen id and a triggered run for any
 * other. A mixed batch is expected to be answered NotFound, with the unknown id in the body.
 * Cancels are recorded as pairs of id and action.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.ProtocolndependentControllers.Models;
using MSSqlServerBackup;
using Xunit;

namespace Tests.Api
{
    /// <summary>Through MultiDbBackupRunStopController: runs and cancels go to the run controller, and a task it cannot find is answered by its id.</summary>
    public class RunTasksApiTests
    {
        [Fact]
        public void RunOfAnUnknownTask_IsAnsweredAsNotFound_AndACancelReachesTheTasks()
        {
            var unknown = Guid.NewGuid();
            var controlled = new List<(string, TaskControlAction)>();
            var runs = new Fake<IRunTasksController>()
                .On("RunBackupTasks", a =>
                {
                    var result = new TasksRunResult();
                    // Each requested id gets one entry keyed by its parsed Guid; the string
                    // comparison matches because both the request and the check use Guid.ToString.
                    foreach (var id in ((AllTaskIds)a[0]).TaskIds)
                        result.AddInfo(Guid.Parse(id), id == unknown.ToString() ? TRunResult.TASK_NOT_FOUND_ERROR : TRunResult.TaskSuccessfulRunTriggered);
                    return Task.FromResult<ITasksRunResults>(result);
                })
                .On("TaskControlAction", a =>
                {
                    foreach (var id in ((AllTaskIds)a[0]).TaskIds)
                        controlled.Add((id, (TaskControlAction)a[1]));
                    return Task.CompletedTask;
                });
            using (var api = new ApiHost(new Dictionary<string, object> { ["RunTasksController"] = runs.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);
                var known = Guid.NewGuid().ToString();

                // One known and one unknown id in one request: a single not-found entry is enough
                // to make the whole reply NotFound, even though the known task was triggered.
                var run = api.Send(HttpMethod.Post, "/api/backup/operations/run-tasks", new { taskIds = new[] { known, unknown.ToString() } }, token);
                // The cancel route reaches TaskControlAction with the body's ids and an action,
                // which the assert expects to be Cancel.
                var cancel = api.Send(HttpMethod.Post, "/api/backup/operations/cancel-tasks", new { taskIds = new[] { known } }, token);

                Assert.Equal(HttpStatusCode.NotFound, run.StatusCode);
                Assert.Contains(unknown.ToString(), run.Content.ReadAsStringAsync().Result);
                Assert.Equal(HttpStatusCode.OK, cancel.StatusCode);
                // Exactly one pair, so only the id in the cancel body was passed on.
                Assert.Equal(new[] { (known, TaskControlAction.Cancel) }, controlled);
            }
        }
    }
}
