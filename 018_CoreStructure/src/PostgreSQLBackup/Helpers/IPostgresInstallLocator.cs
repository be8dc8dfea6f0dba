/*
 * Finds PostgreSQL installations and returns them as a read-only list.
 */
using System.Collections.Generic;

namespace CoreStructure.PostgreSQLBackup.Helpers
{
	public interface IPostgresInstallLocator
	{
		IReadOnlyList<PostgresInstall> FindInstalls();
	}
}
