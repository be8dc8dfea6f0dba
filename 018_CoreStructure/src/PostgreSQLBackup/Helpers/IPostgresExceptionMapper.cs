/*
 * Handles error text from pg_dump or pg_restore; both methods return void.
 */
namespace CoreStructure.PostgreSQLBackup.Helpers
{
	public interface IPostgresExceptionMapper
	{
		void MapExceptionForPgDump(string exString);
		void MapExceptionForPgRestore(string exString);
	}
}
