/*
 * Contract for task migration, which callers can cancel through a token.
 */
using System.Threading;
using System.Threading.Tasks;

namespace VersionMigration.Interfaces;

public interface ITaskMigrator
{
    Task MigrateTasks(CancellationToken cancellationToken);
}
