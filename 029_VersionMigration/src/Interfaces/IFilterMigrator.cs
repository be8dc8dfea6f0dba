/*
 * Declares asynchronous file-filter migration and synchronous database-filter migration for use
 * within this assembly.
 */
using System.Threading.Tasks;

namespace VersionMigration.Interfaces;

interface IFilterMigrator
{
    Task MigrateFileFilters();
    void MigrateDbFilters();
}
