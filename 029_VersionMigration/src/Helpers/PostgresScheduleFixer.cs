/*
 * Reclassifies database backup schedules as Postgres schedules. FixPostgresDbSchedules walks the
 * given schedules one at a time and reuses a single options object from the injected provider. A
 * schedule is converted when its default properties carry a predefined tag of "P", "R" or "S".
 * Failing that, it is converted when any of its tasks has the Postgres backup subtype. Conversion
 * rebuilds the schedule from its triggers, copies and name, sets the type to PostgresSchedule and
 * saves it through the schedule service, passing along its API id.
 */
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure;
using NLog;
using Schedules.Schedules;
using SynchDb.DomainReposities.Schedules;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Schedules.Enums;
using Unity;

namespace VersionMigration.Helpers;

internal class PostgresScheduleFixer
{
    private readonly ISchedulesRepositoryFacade _schedulesFacade;
    private readonly IScheduleService _scheduleService;
    private readonly IDbOptionsProvider _optionsProvider;
    public PostgresScheduleFixer(IScheduleService scheduleService, ISchedulesRepositoryFacade schedulesFacade, ILogger logger, [Dependency("OneContextNoTransaction")] IDbOptionsProvider optionsProvider)
    {
        _scheduleService = scheduleService;
        _optionsProvider = optionsProvider;
        _schedulesFacade = schedulesFacade;
    }
    internal async Task FixPostgresDbSchedules(List<DbScheduleServiceGetModel> dbSchedules)
    {
        var dbOptions = _optionsProvider.CreateOptions();
        foreach (var dbSchedule in dbSchedules)
        {
            // Each schedule must have an Id, because reading .Value on a null Id throws
            // InvalidOperationException.
            var subtype = _schedulesFacade.GetDefaultDbScheduleProperties(dbSchedule.Id!.Value, dbOptions);
            if (subtype.PredefinedScheduleTag == "P" || subtype.PredefinedScheduleTag == "R" || subtype.PredefinedScheduleTag == "S")
            {
                await SetAsPostgres(dbSchedule);
            }
            else if (IsPostgresScheduleByTasks(dbSchedule.Id!.Value, dbOptions))
            {
                await SetAsPostgres(dbSchedule);
            }
        }
    }

    private async Task SetAsPostgres(DbScheduleServiceGetModel dbSchedule)
    {
        // Only the listed fields are carried over; anything else on the model is left out of the
        // edited schedule.
        var schedule = new DatabaseSchedule()
        {
            Id = dbSchedule.Id,
            AlternatingBackupDifferentialCopies = dbSchedule.AlternatingBackupDifferentialCopies,
            AlternatingBackupTriggers = dbSchedule.AlternatingBackupTriggers,
            DifferentialBackupTriggers = dbSchedule.DifferentialBackupTriggers,
            TransactionalBackupTriggers = dbSchedule.TransactionalBackupTriggers,
            FullBackupTriggers = dbSchedule.FullBackupTriggers,
            Name = dbSchedule.Name,
            Type = ScheduleType.PostgresSchedule
        };

        await _scheduleService.EditDbSchedule(schedule, false, dbSchedule.ApiId, null, true);
    }

    private bool IsPostgresScheduleByTasks(long scheduleId, IDbAccessOptions dbOptions)
    {
        var tasksForSchedule = _schedulesFacade.GetDbTasksForSchedule(scheduleId, dbOptions);
        // Any stops at the first Postgres task, and a schedule with no tasks is not converted.
        var isPostgresSchedule = tasksForSchedule.Any(x => x.SpecificType == BackupSubtypeEnum.Postgres);
        if (isPostgresSchedule) return true;
        return false;
    }
}
