/*
 * String keys that pick between the PostgreSQL and SQL Server registrations of a server-info
 * provider.
 */
namespace CoreStructure.MultiDatabaseBackup.Helpers
{
	public static class NamedDIOptionsForServerInfoProvider
	{
		public const string ForPostgres = "ForPostgres";
		public const string ForSqlServer = "ForSqlServer";
	}
}
