/*
 * Exception raised when a backup of a database already exists on a server; it keeps both server
 * and database names as public fields besides the message.
 */
namespace MSSqlServerBackup
{
    using System;

    public class DatabaseAlreadyBackedUpException : Exception
    {
        public readonly string ServerName;
        public readonly string DatabaseName;

        public DatabaseAlreadyBackedUpException(string serverName, string databaseName) : base($"There already exist backup of database {databaseName} on server {serverName}")

        {
            ServerName = serverName;
            DatabaseName = databaseName;
        }
    }
}
