using CoreStructure.HighLevelLogic.Schedules;
using System.Threading;
using System.Threading.Tasks;

namespace SynchDb.Migrations
{
    /// <summary>
    /// Interface that describes an interface of an object that is capable of managing
    /// database migrations.
    /// </summary>
    public interface IMigrationManager
    {
        /// <summary>
        /// Ensures that a database is newly created and complies with a newest version of synchdb
        /// in cases when it cannot be created by means of EnsureCreated from Entity Framework because
        /// a database already exists and is only minimally defined (e.g. only FilterEntries table
        /// contain data). In this particular case we have to use a SQL script that creates a schema
        /// according to a current database version.
        /// </summary>
        /// <param name="scheduleMigrator">An instance of schedule migrator.</param>
        /// <param name="cancellationToken">Cancellation token</param>
        Task EnsureDatabaseExistInNewestVersion(IScheduleMigrator scheduleMigrator, CancellationToken cancellationToken);
    }
}
