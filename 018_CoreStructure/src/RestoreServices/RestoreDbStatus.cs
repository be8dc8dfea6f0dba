/*
 * Holds the restore status of one database: its current step, step percentage, last message type,
 * and downloaded and total byte counts kept apart for differential and full dumps. Constructors
 * fill progressively more fields, each chaining to the shorter one. UpdateEntry merges a newer
 * status into this one, so fields a new report leaves null keep their earlier values.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RestoreServices.Enums;
using RestoreServices.Enums;

namespace CoreStructure.RestoreServices
{
    public class RestoreDbStatus
    {
        public string Name { get; set; }
        public StepEnum ActualStep { get; set; }
        public int? StepPercentage { get; set; }
        public MessageType? LastWsMessageType { get; set; }
        public long? DownloadedDiffBytes { get; set; }
        public long? TotalDiffBytes { get; set; }
        public long? DownloadedFullBytes { get; set; }
        public long? TotalFullBytes { get; set; }

        public RestoreDbStatus() { }

        public RestoreDbStatus(string name, MessageType lastWsMessageType)
        {
            Name = name;
            LastWsMessageType = lastWsMessageType;
        }
        
        public RestoreDbStatus(string name, StepEnum actualStep, MessageType lastWsMessageType)
        {
            Name = name;
            ActualStep = actualStep;
            LastWsMessageType = lastWsMessageType;
        }

        public RestoreDbStatus(string name, StepEnum actualStep, MessageType lastWsMessageType, int stepPercentage)
            : this(name, actualStep, lastWsMessageType)
        {
            StepPercentage = stepPercentage;
        }

        /// <summary>
        /// Routes the byte counts by restore type: Differential fills the diff pair, and any other
        /// type fills the full pair, leaving the other pair null so a later merge cannot overwrite
        /// it.
        /// </summary>
        public RestoreDbStatus(string name, StepEnum actualStep, MessageType lastWsMessageType, int stepPercentage, 
            long downloadedBytes, long totalBytes, DBBackupType restoreType) : this(name, actualStep, lastWsMessageType, stepPercentage)
        {
            if(restoreType == DBBackupType.Differential)
            {
                DownloadedDiffBytes = downloadedBytes;
                TotalDiffBytes = totalBytes;
            }
            //if restore type is not specified or is full or file
            else
            {
                DownloadedFullBytes = downloadedBytes;
                TotalFullBytes = totalBytes;
            }

        }

        /// <summary>
        /// Merges a newer report: nullable fields are copied only when they have a value. Example:
        /// existing TotalFullBytes 500 and a diff-only update keep 500 while TotalDiffBytes and
        /// DownloadedDiffBytes take the new numbers.
        /// </summary>
        public void UpdateEntry(RestoreDbStatus newDbStatus)
        {
            // Name and ActualStep are overwritten unconditionally, even when the update left them
            // null or default.
            Name = newDbStatus.Name;
            ActualStep = newDbStatus.ActualStep;
            if (newDbStatus.TotalFullBytes.HasValue)
            {
                TotalFullBytes = newDbStatus.TotalFullBytes;
            }
            if (newDbStatus.DownloadedFullBytes.HasValue)
            {
                DownloadedFullBytes = newDbStatus.DownloadedFullBytes;
            }
            if (newDbStatus.TotalDiffBytes.HasValue)
            {
                TotalDiffBytes = newDbStatus.TotalDiffBytes;
            }
            if (newDbStatus.DownloadedDiffBytes.HasValue)
            {
                DownloadedDiffBytes = newDbStatus.DownloadedDiffBytes;
            }
            if(newDbStatus.LastWsMessageType.HasValue)
            {
                LastWsMessageType = newDbStatus.LastWsMessageType;
            }
            if(newDbStatus.StepPercentage.HasValue)
            {
                StepPercentage = newDbStatus.StepPercentage;
            }
        }
    }
}
