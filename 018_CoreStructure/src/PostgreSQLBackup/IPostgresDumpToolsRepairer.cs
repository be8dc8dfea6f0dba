/*
 * Asynchronously reinstalls the dump tools for a given target server Version, with cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace CoreStructure.PostgreSQLBackup
{
    public interface IPostgresDumpToolsRepairer
    {
		Task ReinstallDumpTools(Version targetServerVersion, CancellationToken cancellationToken);
	}
}
