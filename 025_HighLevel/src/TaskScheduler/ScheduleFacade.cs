/*
 * Persists a schedule through the schedule service in one of three forms chosen by its type. The
 * SQL Server and Postgres default types are converted to database schedules and stored with a
 * database or Postgres tag. Every other type is converted to a file schedule. The id the service
 * returns is passed back to the caller.
 */
using System.Threading.Tasks;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;

namespace HighLevel.TaskScheduler
{
    public class ScheduleFacade : IScheduler
    {
        private readonly IScheduleService _scheduleService;
        private readonly ScheduleConverter _scheduleConverter;

        public ScheduleFacade(IScheduleService scheduleService, ScheduleConverter scheduleConverter)
        {
            _scheduleService = scheduleService;
            _scheduleConverter = scheduleConverter;
        }

        /// <summary>
        /// Any type other than the six listed below goes to the file-schedule path.
        /// </summary>
        public async Task<long> Persist(Schedule schedule)
        {
            
            // The three SQL Server default types are stored as database schedules.
            if( schedule.Type ==  ScheduleType.DbOftenBackupDefault 
                || schedule.Type ==  ScheduleType.DbOptimalBackupDefault
                || schedule.Type ==  ScheduleType.DbWeeklyBackupDefault)
            {
                var dbSchedule = _scheduleConverter.ConvertToDatabaseSchedule(schedule);
                // The original type is passed along with the converted schedule, so the service
                // still receives which default it was.
                return await _scheduleService.AddDbSchedule(dbSchedule, NewScheduleType.DbSchedule, schedule.Type);
            }
            
            // The Postgres types use the same database conversion but are stored as Postgres
            // schedules.
            if(schedule.Type == ScheduleType.PostgresOftenBackupDefault
                || schedule.Type == ScheduleType.PostgresOptimalBackupDefault
                || schedule.Type == ScheduleType.PostgresWeeklyBackupDefault)
            {
                var dbSchedule = _scheduleConverter.ConvertToDatabaseSchedule(schedule);
                return await _scheduleService.AddDbSchedule(dbSchedule, NewScheduleType.PostgresSchedule, schedule.Type);
            }
            var fileSchedule = _scheduleConverter.ConvertToFileSchedule(schedule);
            return await _scheduleService.AddFileSchedule(fileSchedule, schedule.Type);
        }
    }
}
