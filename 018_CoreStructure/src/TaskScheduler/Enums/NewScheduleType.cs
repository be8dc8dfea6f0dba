/*
 * Schedule kinds for file, database and Postgres backups.
 */
namespace CoreStructure.TaskScheduler.Enums
{
    public enum NewScheduleType
    {
        FileSchedule,
        DbSchedule,
        PostgresSchedule
    }
}
