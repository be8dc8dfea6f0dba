/*
 * Request to restore a SQL Server database from full and/or differential dump ids, and Validate
 * checks the database name and the server credentials. Each failure throws, with its own exception
 * type for a bad name and for missing SQL credentials.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.RestoreServices.Exceptions;
using System;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class PerformMsSqlRestoreRequest
    {
        public int? IdDumpFull { get; set; }

        public int? IdDumpDiff { get; set; }

        public DBBackupType BackupType { get; set; }

        public string DbName { get; set; }

        public ServerConnectionInfo ServerConnectionInfo { get; set; }

        /// <summary>
        /// IdDumpFull, IdDumpDiff and BackupType are not checked here. ServerConnectionInfo is read
        /// without a null check, so it has to be set before this is called.
        /// </summary>
        public void Validate()
        {
            if (string.IsNullOrWhiteSpace(DbName))
            {
                throw new BadDatabaseNameException();
            }

            // A Windows-authenticated connection must carry no login or password; any non-blank
            // value throws a plain Exception.
            if (ServerConnectionInfo.AuthenticationType == AuthenticationType.WindowsNT)
            {
                if (!String.IsNullOrWhiteSpace(ServerConnectionInfo.Login) || !String.IsNullOrWhiteSpace(ServerConnectionInfo.Password))
                {
                    throw new Exception();
                }
            }

            // SQL Server authentication throws NoCredentialsException unless the login and the
            // password are both non-blank.
            if (ServerConnectionInfo.AuthenticationType == AuthenticationType.SqlServer)
            {
                if (String.IsNullOrWhiteSpace(ServerConnectionInfo.Login) || String.IsNullOrWhiteSpace(ServerConnectionInfo.Password))
                {
                    throw new NoCredentialsException();
                }
            }
        }
    }
}
