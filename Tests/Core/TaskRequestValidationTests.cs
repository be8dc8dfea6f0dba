/*
 * Checks that Validate on an AddMultiDbTaskAPIModel with several fields missing throws a single
 * ValidationException listing every missing field, each with reason NOT_PROVIDED and named under
 * its component, and that it rewrites a loopback server address.
 */
using System.Linq;
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using Xunit;

namespace Tests.Core
{
    public class TaskRequestValidationTests
    {
        [Fact]
        public void AddDatabaseTask_ReportsEveryMissingFieldAtOnce_UnderItsComponent()
        {
            var request = new AddMultiDbTaskAPIModel
            {
                Name = "nightly",
                Server = new ServerInfo { DbmsType = DbmsType.Postgres, Address = "127.4.5.6" },
                Authentication = new AuthAPIModel { Type = AuthenticationType.Postgres, Login = "backup" },
                ScheduleSettings = new ScheduleAPIModel(null),
            };

            var error = Assert.Throws<ValidationException>(() => request.Validate());

            // The order is fixed: the password missing from authentication, the port missing from
            // the server, then scope, the schedule id (the schedule model was built from null) and
            // retention.
            Assert.Equal(new[] { "authentication.password", "server.port", "scope", "scheduleSettings.scheduleId", "retention" },
                error._validationErrors.Select(e => e.FieldName).ToArray());
            Assert.All(error._validationErrors, e => Assert.Equal(JsonErrorCodes.NOT_PROVIDED, e.Reason));
            // Any loopback address is kept as the one the server entries use.
            Assert.Equal("127.0.0.1", request.Server.Address);
        }
    }
}
