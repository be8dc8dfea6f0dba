/*
 * Checks the order in which the abort route looks up a restore, using fakes. The file restore
 * manager is asked first, and the database restore runner is asked only when the file manager
 * reports no such restore. An id that neither one knows is answered NotFound. The runner records
 * each id it is asked about, which shows it was skipped for a file restore.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.RestoreServices;
using CoreStructure.RestoreServices.RestoreState;
using Unity;
using Xunit;

namespace Tests.Api
{
    /// <summary>Through RestoreController: an abort goes to the file restore first, then to the database restore.</summary>
    public class RestoreApiTests
    {
        [Fact]
        public void Abort_EndsTheFileOrTheDatabaseRestoreThatHoldsTheId_AndAnUnknownIdIsNotFound()
        {
            Guid fileRestore = Guid.NewGuid(), databaseRestore = Guid.NewGuid();
            var askedDatabaseRunner = new List<Guid>();
            // Answers true only for fileRestore, so any other id falls through to the database
            // runner.
            var files = new Fake<IFilesRestoreManager>().On("CancelRestoreFilesTask", a => (Guid)a[0] == fileRestore);
            var databases = new Fake<IRestoreDbServiceRunner>().On("CancelRestoreTask", a =>
            {
                askedDatabaseRunner.Add((Guid)a[0]);
                return (Guid)a[0] == databaseRestore;
            });
            using (var api = new ApiHost(new Dictionary<string, object> { ["FilesRestoreManager"] = files.Object, ["RestoreDbServiceRunner"] = databases.Object },
                c => c.RegisterInstance(new Fake<IRestoreProcessStateHandler>().Object)))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Post, $"/api/backup/restores/{fileRestore}/abort", token: token).StatusCode);
                // Still empty after the file abort, because the file manager's true answer ended
                // the lookup.
                Assert.Empty(askedDatabaseRunner);
                Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Post, $"/api/backup/restores/{databaseRestore}/abort", token: token).StatusCode);
                // A fresh Guid makes both fakes answer false.
                Assert.Equal(HttpStatusCode.NotFound, api.Send(HttpMethod.Post, $"/api/backup/restores/{Guid.NewGuid()}/abort", token: token).StatusCode);
            }
        }
    }
}
