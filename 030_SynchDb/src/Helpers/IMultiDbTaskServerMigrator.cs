using System.Threading;
using System.Threading.Tasks;

namespace SynchDb.Helpers
{
    /// <summary>
    /// An interface of a service that makes sure that in a synchronization database
    /// the server name is up-to-date and depends on a database created by a multi-file
    /// task or on database-file.
    /// </summary>
    public interface IMultiDbTaskServerMigrator
    {
        /// <summary>
        /// Verifies that in every file for multi-file task, the server name is actually up-to-date
        /// and fixes it if not.
        /// </summary>
        /// <param name="cancellationToken">Cancellation token.</param>
        /// <returns>An async task.</returns>
        Task MigrateServersInMultiDbTasks(CancellationToken cancellationToken);
    }
}
