/*
 * Records one run of a database backup task and works out its result. A stored Outcome takes
 * precedence. When none is stored, the result is derived from the per-database occurrences. Their
 * statuses only produce log warnings, and their outcomes alone decide between Error, Warning and
 * Success.
 */
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using static ApiControllers.Status;
using CoreStructure.TransferTasksManagement;
using NLog;

namespace SynchDb.Models {
  public class MultiDbTaskOccurrence {
    public long Id { get; set; }

    public long RemoteId { get; set; }

    public long MultiDbTaskId { get; set; }

    public DateTime StartTime { get; set; }

    public Guid ApiId { get; set; }

    public string Outcome { get; set; }

    public List<BackupTaskOccurences> BackupTaskOccurrences { get; set; }

    public MultiDbTask MultiDbTask { get; set; }

    public StatusOutcome GetOutcome() {
      // Only the first character counts. "Success" and "S" both give Success, and "Warning" gives
      // Warning. Any other first letter throws NotSupportedException, and a null or empty Outcome
      // throws before the switch.
      switch (Outcome[0]) {
        case 'S':
          return StatusOutcome.Success;
        case 'W':
          return StatusOutcome.Warning;
        case 'E':
          return StatusOutcome.Error;
        default:
          throw new NotSupportedException();
      }
    }

    public StatusOutcome GetOutcomeForFinishedOccurrence(ILogger logger) {
      if (!string.IsNullOrEmpty(Outcome)) {
        return GetOutcome();
      }

      // With no child occurrences the set is empty and All returns true, so no warning is logged
      // and the result falls through to Success. A null list throws.
      var statuses = BackupTaskOccurrences.Select(x => x.GetStatus()).ToImmutableHashSet();
      var allTasksStatusesAreSuccessful = statuses.All(x => x == TransferGroupStatus.Passed);
      if (!allTasksStatusesAreSuccessful) {
        logger.Swallow(() => {
          var incomplete = BackupTaskOccurrences.Where(x => x.GetStatus() != TransferGroupStatus.Passed);
          logger.Warn("{message} {backupGuids} {multiDbBackupOccurrenceId}", "Not all db backups are finished", incomplete.Select((x => x.BackupGuid)), Id);
        });
      }

      var containsStatusSet = statuses.Any(s => s == TransferGroupStatus.Set);
      if (containsStatusSet) {
        logger.Swallow(() => {
          var setButNotFinished = BackupTaskOccurrences.Where(x => x.GetStatus() == TransferGroupStatus.Set).Select(x => x.BackupGuid).ToList();
            logger.Warn("{message} {backupGuids} {multiDbBackupOccurrenceId}", "Not all db backups have status set", setButNotFinished, Id);
        });
      }

      var outcomes = new HashSet<TransferGroupOutcome>(BackupTaskOccurrences.Select(x => x.GetOutcome()));

      // An outcome of 'U' marks a child whose outcome is not set. Warning is added to the set, so
      // for example {Success, 'U'} yields Warning rather than Success.
      var containsNotSetOutcome = outcomes.Any((TransferGroupOutcome outcome) => outcome == (TransferGroupOutcome)'U');
      if (containsNotSetOutcome) {
        logger.Swallow(() => {
          var withNotSetOutcome = BackupTaskOccurrences.Where((bo) => bo.GetOutcome() == (TransferGroupOutcome)'U').Select(bo => bo.BackupGuid).ToList();
          logger.Warn("{message} {backupsWithoutOutcomeSet}", "There is backup task with not set outcome", withNotSetOutcome);
        });
        logger.Swallow(() => outcomes.Add(TransferGroupOutcome.Warning));
      }

      // Error and Cancelled outrank Warning, which outranks Success. {Warning, Cancelled} gives
      // Error, and {Success, Warning} gives Warning.
      var containsFailedOrSetOutcome = outcomes.Any(x => x == TransferGroupOutcome.Error || x == TransferGroupOutcome.Cancelled);
      if (containsFailedOrSetOutcome) {
        return StatusOutcome.Error;
      }
      
      var containsWarningOutcome = outcomes.Any(x  => x == TransferGroupOutcome.Warning);
      if (containsWarningOutcome) {
        return StatusOutcome.Warning;
      }

      return StatusOutcome.Success;
    }
  }
}
