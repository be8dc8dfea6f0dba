/*
 * Checks DbRestoreMapper.CreateDbRestoreList, which fetches a restore point through
 * IBackupTasksClient and turns each requested database into a restore entry. The point's backup
 * type decides which dumps an entry keeps and what its size is, while the target name, server and
 * login come from the request. A requested database that the restore point doesn't hold makes the
 * whole call fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ApiControllers;
using Communication.BackupTasks;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.RestoreServices.Exceptions;
using RestoreServices;
using Tests.Sync;
using Xunit;
using Database = CoreStructure.ApiContracts.ApiRequests.Database;
using DbmsType = CoreStructure.ApiContracts.ApiRequests.MultiDbTask.DbmsType;

namespace Tests.DbBackup
{
    public class DbRestoreMapperTests
    {
        /// <summary>
        /// Each dump's FileId is its id, so the id assertions below show which dump was chosen.
        /// </summary>
        private static BasicFile Dump(long id, long size) => new BasicFile { FileId = id, Size = size, Name = "dump" + id };

        [Fact]
        public async Task RestorePoint_ItsBackupTypeDecidesWhichDumpsARestoreTakes()
        {
            var point = new DatabasesRestorePointResponse
            {
                Databases = new List<DatabaseRestorePoint>
                {
                    new DatabaseRestorePoint { Id = 1, Name = "sales", BackupType = BackupTypeEnum.Differential, FullBackupFile = Dump(10, 100),
                        DifferentialBackupFile = Dump(11, 20), TransactionLogBackupFiles = new List<BasicFile> { Dump(12, 5) } },
                    new DatabaseRestorePoint { Id = 2, Name = "stock", BackupType = BackupTypeEnum.Transaction, FullBackupFile = Dump(20, 100),
                        DifferentialBackupFile = Dump(21, 20), TransactionLogBackupFiles = new List<BasicFile> { Dump(22, 5), Dump(23, 7) },
                        AlternativeBackupRestoreFileId = 30 },
                    new DatabaseRestorePoint { Id = 3, Name = "crm", BackupType = BackupTypeEnum.Full, FullBackupFile = Dump(40, 100),
                        DifferentialBackupFile = Dump(41, 20) }
                }
            };
            // The client answers any call with this restore point and keeps each call's arguments,
            // checked at the end.
            var client = new Fake<IBackupTasksClient>((m, a) => Task.FromResult(point));
            var request = new DbRestoreRequest
            {
                Target = new Target
                {
                    Server = new ServerInfo { DbmsType = DbmsType.SqlServer, Name = @"SRV\SQL" },
                    Authentication = new Authentication { Type = AuthenticationType.SqlServer, Login = "sa", Password = "pw" }
                },
                Databases = new List<Database>
                {
                    new Database { Id = 1, TargetName = "sales_copy" }, new Database { Id = 2, TargetName = "stock" },
                    new Database { Id = 99, OriginalName = "crm", TargetName = "crm" }
                }
            };
            var task = Guid.NewGuid();

            var restores = await new DbRestoreMapper(client.Object).CreateDbRestoreList(request, task, 77, CancellationToken.None);

            var sales = restores[0];
            // Differential keeps the full and differential dumps, 100 + 20 = 120 bytes; the
            // transaction log dump is dropped although the point lists one.
            Assert.Equal((DBBackupType.Differential, 11L, 120L), (sales.BackupType, sales.DifferentialDumpDetails.Id, sales.Size.Value));
            Assert.Null(sales.TransactionLogDumpsDetails);
            // The request's TargetName replaces the restore point's name, and the server and login
            // come from the request's target.
            Assert.Equal(("sales_copy", @"SRV\SQL", "sa"), (sales.DbName, sales.ServerConnectionInfo.SelectedServer, sales.ServerConnectionInfo.Login));
            var stock = restores[1];
            // Transaction keeps full, differential and both logs, 100 + 20 + 5 + 7 = 132 bytes,
            // and carries AlternativeBackupRestoreFileId 30 over.
            Assert.Equal((DBBackupType.TransactionLog, 132L, 30L), (stock.BackupType, stock.Size.Value, stock.AlternativeBackupRestoreFileId.Value));
            Assert.Equal(new long[] { 22, 23 }, stock.TransactionLogDumpsDetails.Select(d => d.Id));
            // Request id 99 matches nothing, so crm is found by its original name and takes the
            // point's id 3; Full keeps only the 100-byte full dump.
            var crm = restores[2];
            Assert.Equal((3L, DBBackupType.Full, 40L, 100L), (crm.Id, crm.BackupType, crm.FullDumpDetails.Id, crm.Size.Value));
            Assert.Null(crm.DifferentialDumpDetails);
            // The client received the task Guid and restore point 77 as its first two arguments.
            Assert.Equal(new object[] { task, 77L }, client.CallsOf("GetRestorePointDatabase").Single().Take(2));

            // Neither id 5 nor the name gone matches a database in the restore point, so the whole
            // call throws DataBaseNotFoundException.
            request.Databases.Add(new Database { Id = 5, OriginalName = "gone" });
            await Assert.ThrowsAsync<DataBaseNotFoundException>(() =>
                new DbRestoreMapper(client.Object).CreateDbRestoreList(request, task, 77, CancellationToken.None));
        }
    }
}
