/*
 * Produces a temporary file name for a server and database, a remote name from a backup result,
 * and the name that replaces the temporary one.
 */
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.Models;

namespace CoreStructure.PostgreSQLBackup.Helpers
{
	public interface IFileNamesProvider
	{
		string CreateTmpFileName(string server, string database);
		string CreateRemoteName(BackupInformationData backupResult);
		string ChangeNameFromTmp(BackupInformationData data);
	}
}
