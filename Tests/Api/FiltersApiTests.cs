/*
 * Checks the filters routes against a fake filters manager. A POSTed body must arrive as the
 * FilterData passed to AddFilter, a GET returns what GetFilter builds for the route's id, and a
 * DELETE passes that id on. The fake only records, and the asserts compare what it captured with
 * the JSON sent and received.
 */
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements;
using CoreStructure.HighLevelLogic;
using Xunit;

namespace Tests.Api
{
    /// <summary>Through FiltersController: the user's filters manager gets the body and the ids of the routes.</summary>
    public class FiltersApiTests
    {
        [Fact]
        public void Filters_AreAddedReadAndDeletedThroughTheUsersManager()
        {
            FilterData added = null;
            var deleted = new List<int>();
            var filters = new Fake<IFiltersManager>()
                .On("AddFilter", a => added = (FilterData)a[0])
                .On("GetFilter", a => new FilterData((int)a[0], "documents only", false) { ExtensionFilter = "*.docx", SQLServerExtensionFilter = "*.bak" })
                .On("DeleteFilter", a => { deleted.Add((int)a[0]); return null; });
            using (var api = new ApiHost(new Dictionary<string, object> { ["FiltersManager"] = filters.Object }))
            {
                var token = api.SignIn(ApiHost.RightAlt);

                // sqlServerExtensionFilter is sent empty, and only extensionFilter and
                // systemFilesDeny are checked on the captured filter.
                var add = api.Send(HttpMethod.Post, "/api/filters", new { extensionFilter = "*.tmp", sqlServerExtensionFilter = "", systemFilesDeny = true }, token);
                var read = api.Send(HttpMethod.Get, "/api/filters/7", token: token);
                var delete = api.Send(HttpMethod.Delete, "/api/filters/7", token: token);

                Assert.Equal(HttpStatusCode.OK, add.StatusCode);
                Assert.Equal("*.tmp", added.ExtensionFilter);
                Assert.True(added.SystemFilesDeny);
                Assert.Equal(HttpStatusCode.OK, read.StatusCode);
                Assert.Contains("*.docx", read.Content.ReadAsStringAsync().Result);
                Assert.Equal(HttpStatusCode.OK, delete.StatusCode);
                Assert.Equal(new[] { 7 }, deleted);
            }
        }
    }
}
