/*
 * Converts each stored schedule into the file or database schedule form. It chooses the form by
 * what the schedule is attached to: file root nodes, database backups, both, or neither. A
 * schedule used by both keeps its id as a database schedule, and a new file schedule is created
 * for its file roots. A schedule with neither becomes a database schedule when it runs on startup,
 * and a file schedule otherwise.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.TaskScheduler.MigrationToNewSchedules;
using Schedules.Schedules;
using BaseStructures;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.TaskScheduler;
using SynchDb;

namespace HighLevel.Managers.ScheduleServices
{
    public class ScheduleMigrator : IScheduleMigrator
    {
        private readonly IEntityActionsPerformer _entityActionsPerformer;
        private readonly ScheduleConverter _scheduleConverter;
        private readonly IScheduleService _scheduleService;

        public ScheduleMigrator(IEntityActionsPerformer entityActionsPerformer, ScheduleConverter scheduleConverter, IScheduleService scheduleService)
        {
            _entityActionsPerformer = entityActionsPerformer;
            _scheduleConverter = scheduleConverter;
            _scheduleService = scheduleService;
        }

        public void Migrate()
        {
            // Every schedule is handled on its own. Each branch ends with continue, so a schedule
            // is converted in exactly one way.
            var currentSchedules = _entityActionsPerformer.GetSchedules();
            foreach (var schedule in currentSchedules)
            {
                // A schedule without an id cannot be matched to roots or backups, so it is skipped
                // and left unchanged.
                if (!schedule.Id.HasValue)
                {
                    continue;
                }

                var rootNodeIdsByScheduleId = _entityActionsPerformer.GetRootNodeIdsByScheduleId(schedule.Id.Value);
                var dbBackupsIdsByScheduleId = _entityActionsPerformer.GetDatabaseBackupsIds(schedule.Id.Value);

                // The three predicates are mutually exclusive. With no roots and no database
                // backups, none of them is true, and control falls through to the startup and
                // default cases.
                if (IsFileSchedule(rootNodeIdsByScheduleId, dbBackupsIdsByScheduleId))
                {
                    FileSchedule converted = _scheduleConverter.ConvertToFileSchedule(schedule);
                    _scheduleService.EditFileSchedule(converted);

                    continue;
                }

                if (IsDatabaseSchedule(rootNodeIdsByScheduleId, dbBackupsIdsByScheduleId))
                {
                    DatabaseSchedule converted = _scheduleConverter.ConvertToDatabaseSchedule(schedule);
                    _scheduleService.EditDbSchedule(converted);

                    continue;
                }

                // Example: roots [5, 7] and database backups [3]. The original schedule is edited
                // as a database schedule, a new file schedule is added, and roots 5 and 7 are
                // pointed at the new schedule's id.
                if (IsFileAndDatabaseSchedule(rootNodeIdsByScheduleId, dbBackupsIdsByScheduleId))
                {
                    DatabaseSchedule converted = _scheduleConverter.ConvertToDatabaseSchedule(schedule);
                    _scheduleService.EditDbSchedule(converted);

                    FileSchedule convertedToFileSchedule = _scheduleConverter.ConvertToFileSchedule(schedule);
                    var newFileScheduleId = _scheduleService.AddFileSchedule(convertedToFileSchedule);

                    // Select is lazy. Each files backup is fetched as the foreach below reaches
                    // it, after the new file schedule already exists.
                    var syncRoots = rootNodeIdsByScheduleId.Select(rootNodeId =>
                    {
                        ISynchronizationRoot root = _entityActionsPerformer.GetFilesBackup(rootNodeId);
                        return root;
                    });

                    foreach (var syncRoot in syncRoots)
                    {
                        _entityActionsPerformer.SetSchedule(syncRoot, newFileScheduleId);
                    }
                    continue;
                }

                // Reached only when the schedule has neither roots nor database backups.
                if (schedule.Type == ScheduleType.OnStartup)
                {
                    DatabaseSchedule converted = _scheduleConverter.ConvertToDatabaseSchedule(schedule); //if it is on startup, the schedule type is not important, it can be either database or file schedule
                    _scheduleService.EditDbSchedule(converted);
                    
                    continue;
                }

                //Edit like a file schedule
                FileSchedule fileSchedule = _scheduleConverter.ConvertToFileSchedule(schedule);
                _scheduleService.EditFileSchedule(fileSchedule);
            }
        }

        /// <summary>
        /// True when the schedule drives only file roots.
        /// </summary>
        private bool IsFileSchedule(List<long> rootNodeIds, List<long> dbBackupIds)
        {
            return rootNodeIds.Any() && !dbBackupIds.Any();
        }

        /// <summary>
        /// True when the schedule drives only database backups.
        /// </summary>
        private bool IsDatabaseSchedule(List<long> rootNodeIds, List<long> dbBackupIds)
        {
            return !rootNodeIds.Any() && dbBackupIds.Any();
        }

        /// <summary>
        /// True when the schedule drives both file roots and database backups.
        /// </summary>
        private bool IsFileAndDatabaseSchedule(List<long> rootNodeIds, List<long> dbBackupIds)
        {
            return rootNodeIds.Any() && dbBackupIds.Any();
        }
    }
}
