using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.RestoreServices;
using NLog;
using RestoreServices;
using RestoreServices.Enums;
using Xunit;

namespace Tests.Restore
{
    public class MemoryStatusHandlerTests
    {
        [Fact]
        public async Task ARestoreRunIsSeededAtStart_UpdatedByDatabaseName_AndForgottenWhenDeleted()
        {
            var handler = new MemoryStatusHandler(LogManager.CreateNullLogger());
            var run = Guid.NewGuid();

            await handler.PrepareStatusEntry(new List<DatabaseRestoreDefinition>
            {
                new DatabaseRestoreDefinition { DbName = "sales" },
                new DatabaseRestoreDefinition { DbName = "stock" }
            }, run);
            var seeded = await handler.GetRestoreProcess(run);
            Assert.Equal(new[] { "sales", "stock" }, seeded.RestoreDbs.Select(d => d.Name));
            Assert.All(seeded.RestoreDbs, d => Assert.Equal(StepEnum.Start, d.ActualStep));

            await handler.UpdateStatus(new RestoreDbStatus { Name = "stock", ActualStep = StepEnum.FullBackupFileRestore, StepPercentage = 40 }, run);
            var updated = (await handler.GetRestoreProcess(run)).RestoreDbs.Single(d => d.Name == "stock");
            Assert.Equal(StepEnum.FullBackupFileRestore, updated.ActualStep);
            Assert.Equal(40, updated.StepPercentage);
            Assert.Equal(StepEnum.Start, (await handler.GetRestoreProcess(run)).RestoreDbs.Single(d => d.Name == "sales").ActualStep);

            await handler.DeleteProcessStatus(run);
            var forgotten = await handler.GetRestoreProcess(run);
            Assert.Equal(run, forgotten.Id);
            Assert.Empty(forgotten.RestoreDbs);
        }
    }
}
