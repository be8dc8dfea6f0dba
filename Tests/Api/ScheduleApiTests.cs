/*
 * Posts a file schedule with one weekly trigger as JSON, then checks both what reached the fake
 * schedule service and what came back. The fake keeps the FileSchedule and gives it id 5. It later
 * builds the reply model from that same object with a separate api id, so the reply reflects how
 * the triggers were parsed. GetTasksForSchedule returns two items, which the reply must report as
 * taskCount 2.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.HighLevelLogic.Schedules;
using Schedules.Schedules;
using Schedules.TimeSettings;
using Xunit;
using AppWeeklyTrigger = Schedules.AppTriggers.WeeklyTrigger;

namespace Tests.Api
{
    /// <summary>
    /// Through ScheduleController: a file schedule's triggers are read by the trigger and
    /// time-setting converters that Startup registers, added as a normal schedule, and answered
    /// with the stored schedule and its task count.
    /// </summary>
    public class ScheduleApiTests
    {
        [Fact]
        public void AddFileSchedule_ReadsItsTriggersAndAnswersTheStoredSchedule()
        {
            FileSchedule added = null;
            CoreStructure.TaskScheduler.ScheduleType? addedAs = null;
            var apiId = Guid.NewGuid();
            var service = new Fake<IScheduleService>()
                .On("AddFileSchedule", a =>
                {
                    added = (FileSchedule)a[0];
                    addedAs = (CoreStructure.TaskScheduler.ScheduleType)a[1];
                    // Setting the id on the captured object makes the model built later look like
                    // a stored schedule.
                    added.Id = 5;
                    return Task.FromResult(5L);
                })
                .On("GetFileScheduleModel", a => new FileScheduleServiceGetModel(added, apiId))
                .On("GetTasksForSchedule", a => new List<object> { "task-1", "task-2" });
            using (var api = new ApiHost(new Dictionary<string, object> { ["ScheduleService"] = service.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                var response = api.Send(HttpMethod.Post, "/api/backup/file-backup/schedules", new
                {
                    name = "Evenings",
                    triggers = new object[]
                    {
                        new { type = "weekly", weeksInterval = 2, weekDays = new[] { true, false, false, false, true, false, false },
                            timeSettings = new { type = "beginTime", beginTime = "20:15:00" } }
                    }
                }, token);

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // The file schedule route is expected to pass ScheduleType.Normal.
                Assert.Equal(CoreStructure.TaskScheduler.ScheduleType.Normal, addedAs);
                var weekly = Assert.IsType<AppWeeklyTrigger>(Assert.Single(added.Triggers));
                Assert.Equal(2, weekly.WeeksInterval);
                Assert.True(weekly.WeekDays[0] && weekly.WeekDays[4] && !weekly.WeekDays[1]);
                Assert.Equal(new TimeSpan(20, 15, 0), Assert.IsType<BeginTimeOption>(weekly.TimeSettings).BeginTime);
                var body = response.Content.ReadAsStringAsync().Result;
                // The reply's id is the api id from the model, not the local id 5.
                Assert.Contains("\"id\":\"" + apiId + "\"", body);
                Assert.Contains("\"taskCount\":2", body);
                Assert.Contains("\"type\":\"weekly\"", body);
                Assert.Contains("\"beginTime\":\"20:15:00\"", body);
            }
        }
    }
}
