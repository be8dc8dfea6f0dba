/*
 * Contract for an asynchronous schedule migration that callers await.
 */
using System.Threading.Tasks;

namespace VersionMigration;

public interface ISchedulePowerSettingsMigration
{
    Task MigrateSchedules();
}
