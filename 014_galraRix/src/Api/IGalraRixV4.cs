/*
 * Adds to V3 a logon that can save credentials, deletion of a database task by id, and adding a
 * database task or schedule, each returning a long.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    [ComVisible(true)]
    [Guid("01123ED0-A470-4FC7-B5E3-EA943DA225E6")]
    public interface IGalraRixV4 : IGalraRixV3
    {
        bool LogOn(string user, char[] password, bool saveCredentials);

        void DeleteDatabaseTask(long taskId);

        long AddDatabaseBackupTaskv2(DatabaseBackupTask task);
        
        long AddDailySchedule(DailySchedule dailySchedule);

        long AddWeeklySchedule(WeeklySchedule weeklySchedule);
    }
}
