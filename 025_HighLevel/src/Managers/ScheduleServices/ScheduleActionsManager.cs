/*
 * Resolves a scheduler trigger into the work it should start. RunActionFromSchedule pulls the
 * trigger id out of a command-line style parameter string and looks up the schedule that owns that
 * trigger. It then starts that schedule's file backups on the thread pool while running its
 * multi-database tasks on the calling thread. Every repository query calls CreateOptions at the
 * moment of the query instead of reusing options kept in a field.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using CoreStructure;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MultiTaskTransferInformation.Interface;
using SynchDb.DomainReposities.FileBackup;
using SynchDb.DomainReposities.Schedules;
using Unity;

namespace HighLevel.Managers.ScheduleServices
{
    public class ScheduleActionsManager : IScheduleActionsManager
    {
        private readonly IMultiDatabaseTaskScheduleAssociationManager _multiDatabaseTaskScheduleAssociationManager;
        private readonly ISchedulesRepositoryFacade _schedulesRepositoryFacade;
        private readonly IMultiFileTaskRepository _multiFileTaskRepository;
        private readonly IDbOptionsProvider _optionsProvider;
        private readonly IFileBackupProcessingStatusService _fileBackupProcessingStatusService;

        /// <summary>
        /// The options provider comes from the Unity registration named OneContextNoTransaction
        /// rather than the default registration.
        /// </summary>
        public ScheduleActionsManager(IMultiDatabaseTaskScheduleAssociationManager multiDatabaseTaskScheduleAssociationManager,
            [Dependency("OneContextNoTransaction")]IDbOptionsProvider optionsProvider, ISchedulesRepositoryFacade schedulesRepositoryFacade, IMultiFileTaskRepository multiFileTaskRepository, IFileBackupProcessingStatusService fileBackupProcessingStatusService)
        {
            _multiDatabaseTaskScheduleAssociationManager = multiDatabaseTaskScheduleAssociationManager;
            _optionsProvider = optionsProvider;
            _schedulesRepositoryFacade = schedulesRepositoryFacade;
            _multiFileTaskRepository = multiFileTaskRepository;
            _fileBackupProcessingStatusService = fileBackupProcessingStatusService;
        }

        public void RunActionFromSchedule(string parameters)
        {
            var triggerId = GetTriggerIdFromParams(parameters);
            var scheduleId = _schedulesRepositoryFacade.GetScheduleIdByTriggerId(triggerId, _optionsProvider.CreateOptions());
            // The backup task is started but not awaited, so the database tasks below begin
            // without waiting for file backups, and an exception thrown inside RunFileBackups does
            // not reach this caller.
            Task.Run(() => RunFileBackups(scheduleId));
            _multiDatabaseTaskScheduleAssociationManager.RunMultiTasksFroScheduleId(scheduleId, triggerId);
        }

        /// <summary>
        /// For "-agent -tId=42 -u=x" the split yields three tokens, and the one starting with -tid
        /// in any case is "-tId=42". Its first digit run is "42", so 42 is returned. More than one
        /// matching token makes SingleOrDefault throw, and a matching token with no digits makes
        /// long.Parse throw.
        /// </summary>
        private long GetTriggerIdFromParams(string parameters)
        {
            var splittedParameters = parameters.Split(' ');
            var trieggerParam = splittedParameters.SingleOrDefault(p => p.ToLowerInvariant().StartsWith("-tid"));
            if (trieggerParam == null) throw new Exception("Cannot find tId parameter");
            var tid = Regex.Match(trieggerParam, @"\d+").Value;
            return long.Parse(tid);
        }

        private void RunFileBackups(long scheduleId)
        {
            var multiFileIdsForSchedule = _multiFileTaskRepository.GetMultiFileTaskIdsByScheduleId(scheduleId, _optionsProvider.CreateOptions());
            _fileBackupProcessingStatusService.CheckMultiFileTaskProcessingAndPerformFileBackup(multiFileIdsForSchedule);
        }
    }
}
