/*
 * Exercises sign-in, sign-out and session checks end to end through ApiHost, with fakes for the
 * services behind the controllers. Tokens come from api.SignIn and are passed on each Send. A
 * token opens services only after a sign-in with ApiHost.RightAlt, and only until /api/logout.
 * Remembered users are given as AutoAuthCredentials, either to the ApiHost constructor or through
 * the fake Profiles service. api.Administrator is called directly to look up signed-in users by
 * profile hash and to start signing remembered users in. The last test checks how an IOException
 * from a service becomes an HTTP status.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.SystemManagers;
using CoreStructure.SystemManagers.ApiResponses;
using Helpers;
using Profiles.DTOs;
using Profiles.Interfaces;
using Xunit;

namespace Tests.Api
{
    /// <summary>
    /// Sign-in and sign-out (remembered users at start) and the requests that follow them, through
    /// 009's web host and Startup, 003's middleware and controllers and 052's sign-in services.
    /// </summary>
    public class SignInApiTests
    {
        [Fact]
        public void SignedInUser_ReachesItsOwnServices_UntilItLogsOut()
        {
            // The fake returns one special directory, so the JSON must hold a non-empty
            // specialDirectories array with that entry.
            var directories = new Fake<IDirectoriesService>().On("GetSpecialDirectories", a => new SpecialDirectoryResponse
            {
                SpecialDirectories = { new DirectoryChild { Name = "MyComputer", Path = "", Folder = true } }
            });
            using (var api = new ApiHost(new Dictionary<string, object> { ["DirectoriesService"] = directories.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                var response = api.Send(HttpMethod.Get, "/api/system/special-directories", token: token);
                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                Assert.Contains("\"specialDirectories\":[{", response.Content.ReadAsStringAsync().Result);
                Assert.Contains("\"name\":\"MyComputer\"", response.Content.ReadAsStringAsync().Result);

                // Logout must succeed with the same token. Reusing that token afterwards must be
                // refused with 401.
                Assert.Equal(HttpStatusCode.OK, api.Send(HttpMethod.Post, "/api/logout", token: token).StatusCode);
                var afterLogout = api.Send(HttpMethod.Get, "/api/system/special-directories", token: token);
                Assert.Equal(HttpStatusCode.Unauthorized, afterLogout.StatusCode);
                // Lowercased before the search, so the check does not depend on the casing of the
                // error text.
                Assert.Contains("unauthorized", afterLogout.Content.ReadAsStringAsync().Result.ToLowerInvariant());
            }
        }

        [Fact]
        public void WrongAlt_IsRefused_AndItsTokenOpensNothing()
        {
            using (var api = new ApiHost(new Dictionary<string, object>()))
            {
                // A sign-in with the wrong alt still yields a token value, which is used below to
                // show that it grants nothing.
                var token = api.SignIn("wrong-alt");

                var response = api.Send(HttpMethod.Get, "/api/system/special-directories", token: token);

                Assert.Equal(HttpStatusCode.Unauthorized, response.StatusCode);
                // Sending with no token at all gets the same 401, so a refused sign-in's token is
                // worth no more than none.
                Assert.Equal(HttpStatusCode.Unauthorized, api.Send(HttpMethod.Get, "/api/system/special-directories").StatusCode);
            }
        }

        [Fact]
        public void RememberedUser_IsSignedInAtStart_AndRunsTheSchedulesThatTheServiceStarterPosts()
        {
            string ran = null;
            var schedules = new Fake<IScheduleActionsManager>().On("RunActionFromSchedule", a => ran = (string)a[0]);
            // Passed as the third ApiHost argument, this credential is signed in when the host
            // starts, so this test makes no SignIn call.
            var remembered = new AutoAuthCredentials("device", "user-hash", ApiHost.RightAlt, null, "group", 7);
            using (var api = new ApiHost(new Dictionary<string, object> { ["ScheduleActionsManager"] = schedules.Object }, null, remembered))
            {
                // The -u parameter carries the MD5 text hash of "42". A later test finds a
                // signed-in remembered user under that same hash.
                var profileHash = new MD5HashToTextConverter().ComputeMessageHash("42");
                var parameters = $"-agent -tId=5 -u={profileHash}";

                // No token is sent: the parameter string is the whole body, and the request must
                // succeed with only the remembered user signed in.
                var response = api.Send(HttpMethod.Post, "/api/backup/schedules/run", parameters);

                Assert.Equal(HttpStatusCode.OK, response.StatusCode);
                // The schedule manager must receive the parameter string unchanged.
                Assert.Equal(parameters, ran);
            }
        }

        [Fact]
        public void AProfileHashThatNoSignedInUserHas_FindsNoUser()
        {
            using (var api = new ApiHost(new Dictionary<string, object>()))
                Assert.Null(api.Administrator.FindAlreadyLoggedUser("not-signed-in"));
        }

        [Fact]
        public void RememberedUserWhoseSignInIsRetried_IsReportedPending_AndDoesNotHoldUpTheNextUser()
        {
            // This credential uses "wrong-alt", so its sign-in fails. It is listed before the good
            // credential to show that retrying it does not hold up the one after it.
            var failing = new AutoAuthCredentials("old@example.test", "device", "old-hash", "wrong-alt", null, "old-group", 7);
            var remembered = new AutoAuthCredentials("device", "user-hash", ApiHost.RightAlt, null, "group", 7);
            using (var api = new ApiHost(new Dictionary<string, object>()))
            {
                api.Profiles.On("GetDefaultUsers", a => new IAuthCredentials[] { failing, remembered })
                    .On("FindCredentialsByClientToken", a => new AutoAuthCredentials("old@example.test", "device", "old-hash", "wrong-alt", null, "old-group", 7));

                var signingIn = api.Administrator.AuthorizeRememberedUsers();

                // The task from AuthorizeRememberedUsers is still running, because the failing
                // user's sign-in keeps being retried.
                Assert.False(signingIn.IsCompleted);
                // Meanwhile the second remembered user is already signed in and can be found by
                // the hash of "42".
                Assert.NotNull(api.Administrator.FindAlreadyLoggedUser(new MD5HashToTextConverter().ComputeMessageHash("42")));
                var response = api.Send(HttpMethod.Get, "/api/system/special-directories", token: "old-token");
                // A request from a user whose sign-in is still pending gets 503 with
                // authorizationPending, not 401.
                Assert.Equal(HttpStatusCode.ServiceUnavailable, response.StatusCode);
                Assert.Contains("authorizationPending", response.Content.ReadAsStringAsync().Result);
            }
        }

        [Fact]
        public void SystemExceptionFilter_AnswersAnIoFailureAsForbidden()
        {
            // Every GetDirectoryChildren call throws an IOException.
            var directories = new Fake<IDirectoriesService>().On("GetDirectoryChildren", a => throw new IOException("device not ready"));
            using (var api = new ApiHost(new Dictionary<string, object> { ["DirectoriesService"] = directories.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                var response = api.Send(HttpMethod.Post, "/api/system/get-directory-children", new { path = "Z:\\" }, token);

                // The system exception filter must turn the IOException into 403 with a forbidden
                // code.
                Assert.Equal(HttpStatusCode.Forbidden, response.StatusCode);
                Assert.Contains("forbidden", response.Content.ReadAsStringAsync().Result);
            }
        }
    }
}
