/*
 * Checks the local file-backup endpoint. A task whose scope names a nonexistent path gets 400,
 * with that path's name in the body. A task whose paths all exist reaches
 * IBackupsManager.AddFileBackup unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.HighLevelLogic;
using Xunit;

namespace Tests.Api
{
    /// <summary>Through AddFileBackupController: a local file task is added only when every path in its scope exists.</summary>
    public class FileBackupApiTests
    {
        [Fact]
        public void AddLocalFileTask_GoesToTheManager_OnlyWhenEveryPathExists()
        {
            var added = new List<AddFileBackupApiModel>();
            // The fake manager records each model it receives and answers null, so "added" shows
            // exactly which requests reached it.
            var manager = new Fake<IBackupsManager>().On("AddFileBackup", a =>
            {
                added.Add((AddFileBackupApiModel)a[0]);
                return System.Threading.Tasks.Task.FromResult<CoreStructure.ApiContracts.ApiResponses.FileBackupApiGetModel>(null);
            });
            var existing = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "api-files-" + Guid.NewGuid().ToString("N"))).FullName;
            // A sibling path of the created directory that never exists.
            var missing = existing + "-missing";
            // Builds the request body; each call gets a new schedule id.
            object Task(params string[] paths) => new { name = "documents", scope = new { paths }, scheduleSettings = new { scheduleId = Guid.NewGuid() } };
            try
            {
                using (var api = new ApiHost(new Dictionary<string, object> { ["BackupsManager"] = manager.Object }))
                {
                    var token = api.SignIn(ApiHost.RightAlt);

                    // The refused request goes first, so the single entry checked below proves
                    // that it never reached the manager.
                    var refused = api.Send(HttpMethod.Post, "/api/backup/file-backup/local-file-backup/tasks", Task(existing, missing), token);
                    var accepted = api.Send(HttpMethod.Post, "/api/backup/file-backup/local-file-backup/tasks", Task(existing), token);

                    Assert.Equal(HttpStatusCode.BadRequest, refused.StatusCode);
                    Assert.Contains(Path.GetFileName(missing), refused.Content.ReadAsStringAsync().Result);
                    Assert.Equal(HttpStatusCode.OK, accepted.StatusCode);
                    // The scope paths reach the manager exactly as they were sent.
                    Assert.Equal(new[] { existing }, Assert.Single(added).Scope.Paths);
                }
            }
            finally
            {
                // The directory is never written into, so a non-recursive delete is enough.
                Directory.Delete(existing);
            }
        }
    }
}
