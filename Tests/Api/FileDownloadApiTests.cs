/*
 * Drives the download routes over HTTP against a fake download manager that records the request it
 * is started with and every id it is asked to cancel. One signed-in token is used for a start and
 * two cancels. The asserts then check the status codes and the returned id, how the JSON body was
 * mapped onto FilesDownloadRequest, and that the empty id never reached the manager.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices.Enums;
using Xunit;

namespace Tests.Api
{
    /// <summary>Through FileDownloadController: a download starts with the files and conflict rule asked for, and is cancelled by its id.</summary>
    public class FileDownloadApiTests
    {
        [Fact]
        public void Download_StartsWithTheAskedFiles_AndOnlyANonEmptyIdIsCancelled()
        {
            // The id the fake hands back, which must show up in the download reply and be the only
            // id cancelled.
            var downloadId = Guid.NewGuid();
            // Stays null unless the route calls RunDownloadTask, and the FileIds assert would then
            // throw instead of failing cleanly.
            FilesDownloadRequest started = null;
            var cancelled = new List<Guid>();
            var downloads = new Fake<IFilesDownloadManager>()
                .On("RunDownloadTask", a =>
                {
                    started = (FilesDownloadRequest)a[0];
                    return Task.FromResult(downloadId);
                })
                .On("CancelDownloadFilesTask", a =>
                {
                    cancelled.Add((Guid)a[0]);
                    return true;
                });
            using (var api = new ApiHost(new Dictionary<string, object> { ["FilesDownloadManager"] = downloads.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                // The body carries int ids and the lowercase string "skip", which the asserts
                // expect as long ids and ConflictResolutionEnum.Skip.
                var download = api.Send(HttpMethod.Post, "/api/download-files",
                    new { fileIds = new[] { 11, 12 }, target = new { path = "/tmp/restored" }, conflictResolution = "skip" }, token);
                // Guid.Empty is expected to be refused with BadRequest before the manager is
                // asked, which is why cancelled ends with downloadId alone.
                var emptyCancel = api.Send(HttpMethod.Post, $"/api/download-files/cancel/{Guid.Empty}", token: token);
                var cancel = api.Send(HttpMethod.Post, $"/api/download-files/cancel/{downloadId}", token: token);

                Assert.Equal(HttpStatusCode.OK, download.StatusCode);
                Assert.Contains(downloadId.ToString(), download.Content.ReadAsStringAsync().Result);
                Assert.Equal(new long[] { 11, 12 }, started.FileIds);
                Assert.Equal(ConflictResolutionEnum.Skip, started.ConflictResolution);
                Assert.Equal("/tmp/restored", started.Target.Path);
                Assert.Equal(HttpStatusCode.BadRequest, emptyCancel.StatusCode);
                Assert.Equal(HttpStatusCode.OK, cancel.StatusCode);
                Assert.Equal(new[] { downloadId }, cancelled);
            }
        }
    }
}
