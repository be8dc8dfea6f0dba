/*
 * Picks the remote file name for a backup dump by its DBMS type. SQL Server names come from a
 * BackupFileNameFilter built from the dump's server and database name, and Postgres names come
 * from the injected provider.
 */
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBackup.Models;
using CoreStructure.PostgreSQLBackup.Helpers;
using MSSqlServerBackup.Services.Interfaces;

namespace MSSqlServerBackup.Services
{
    public class RemoteFileNameProvider : IRemoteFileNameProvider
    {
        private readonly IFileNamesProvider _postgresFileNamesProvider;
        
        public RemoteFileNameProvider(IFileNamesProvider postgresFileNamesProvider)
        {
            _postgresFileNamesProvider = postgresFileNamesProvider;
        }
        
        public string GetRemoteFileName(BackupInformationData dumpFileData)
        {
            BackupFileNameFilter backupFileNameFilter = new BackupFileNameFilter(dumpFileData.ServerName, dumpFileData.DatabaseName);

            // Stays empty for any DbmsType other than SqlServer and Postgres.
            var serverFileName = "";
            if (dumpFileData.DbmsType == DbmsType.SqlServer)
            {
                serverFileName = backupFileNameFilter.CreateServerFileName(dumpFileData);
            }
            else if(dumpFileData.DbmsType == DbmsType.Postgres)
            {
                serverFileName = _postgresFileNamesProvider.CreateRemoteName(dumpFileData);
            }

            return serverFileName;
        }
    }
}
