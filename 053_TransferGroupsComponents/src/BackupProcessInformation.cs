/*
 * Collects logged events per file path and reduces them to counts and one overall outcome.
 * SaveInformation appends each event to the list for its path and creates that list the first time
 * a path is seen. The count properties and GetOutcome scan the whole dictionary again on every
 * read. Example: file A with [Message, Warning] and file B with [Message] give one success, one
 * with warnings and none failed, so GetOutcome returns Warning.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure.TransferTasksManagement;
using GarraNia.Paths;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;

namespace TransferGroupsComponents
{
    public class BackupProcessInformation
    {
        public LogEventType Message { get; set; }
        public string EventId { get; set; }

        public BackupProcessInformation(LogEventType message, string eventId)
        {
            Message = message;
            EventId = eventId;
        }
    }

    public class TransferGroupOutcomeProvider : ITransferGroupOutcomeProvider
    {
        public Dictionary<IBardLocalPath, List<BackupProcessInformation>> TgProcessInformations { get; set; }

        public TransferGroupOutcomeProvider()
        {
            TgProcessInformations = new Dictionary<IBardLocalPath, List<BackupProcessInformation>>();
        }

        /// <summary>
        /// Counts distinct paths, not events; a path saved several times counts once.
        /// </summary>
        public int TotalTasks => TgProcessInformations.Keys.Count;
        /// <summary>
        /// A file counts as succeeded only if all its events are Message.
        /// </summary>
        public int SuccessfullyEndedTasks => TgProcessInformations.Count(x => x.Value.All(y => y.Message == LogEventType.Message));
        /// <summary>
        /// A path counts here when it has no Error but at least one Warning, so a path falls into
        /// at most one of the three counts; a path with an empty list counts only as a success.
        /// </summary>
        public int SucceededWithWarningsTasks => TgProcessInformations.Count(x => x.Value.All(y => y.Message != LogEventType.Error) && x.Value.Any(y => y.Message == LogEventType.Warning));
        public int FailedTasks => TgProcessInformations.Count(x => x.Value.Any(y => y.Message == LogEventType.Error));

        /// <summary>
        /// The worst file decides: any failure gives Error, else any warning gives
        /// Warning; no entries gives Success.
        /// </summary>
        public SSNOutcome GetOutcome()
        {
            if (FailedTasks > 0) return SSNOutcome.Error;
            if (SucceededWithWarningsTasks > 0) return SSNOutcome.Warning;
            return SSNOutcome.Success;
        }

        public void SaveInformation(IBardLocalPath filePath, LogEventType eventType, string eventId)
        {
            if (TgProcessInformations.ContainsKey(filePath))
                TgProcessInformations[filePath].Add(new BackupProcessInformation(eventType, eventId));
            else
            {
                TgProcessInformations.Add(filePath, new List<BackupProcessInformation>() { new BackupProcessInformation(eventType, eventId) });
            }
        }
    }
}
