/*
 * Entity row for one run of a backup task. Status, outcome and type are stored as letter strings,
 * and the class converts them to the core enums. GetOutcome and GetStatus read only the first
 * letter, ignoring case, and throw NotImplementedException for unknown letters. ToBackupOccurence
 * checks each stored code against its enum and then builds the domain BackupOccurence.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.TransferTasksManagement;

namespace SynchDb.Models
{
    public class BackupTaskOccurences
    {
        public long Id { get; set; }
        public string BackupGuid { get; set; }
        public long BackupId { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public string Status { get; set; }
        public string Outcome { get; set; }
        public string BackupType { get; set; }
        public long DetailedStatus { get; set; }
        public MultiDbTaskOccurrence MultiDbTaskOccurrence{ get; set; }

        public TransferGroupOutcome GetOutcome()
        {
            // A null or empty outcome becomes 'U' instead of throwing. Otherwise "success" or
            // "Success" both lower-case to 's' and yield 'S'.
            if (string.IsNullOrEmpty(Outcome)) return (TransferGroupOutcome)'U';
            TransferGroupOutcome res;
            switch (Outcome.ToLower().ToCharArray()[0])
            {
                case 'n':
                    res = (TransferGroupOutcome)'N';
                    break;
                case 's':
                    res = (TransferGroupOutcome)'S';
                    break;
                case 'w':
                    res = (TransferGroupOutcome)'W';
                    break;
                case 'e':
                    res = (TransferGroupOutcome)'E';
                    break;
                default:
                    throw new NotImplementedException();
            }

            return res;
        }

        public TransferGroupStatus GetStatus()
        {
            TransferGroupStatus res;
            // A missing status becomes 'N' here, while ToBackupOccurence treats the same missing
            // status as 'C'.
            if (string.IsNullOrEmpty(Status)) return (TransferGroupStatus)'N';
            switch (Status.ToLower().ToCharArray()[0])
            {
                case 'c':
                    res = (TransferGroupStatus)'C';
                    break;
                case 'a':
                    res = (TransferGroupStatus)'A';
                    break;
                case 'p':
                    res = (TransferGroupStatus)'P';

                    break;
                case 's':
                    res = (TransferGroupStatus)'S';

                    break;
                default:
                    throw new NotImplementedException();
            }

            return res;
        }

        public BackupOccurence ToBackupOccurence()
        {
            string status = Status;
            // Only Status gets a default: a blank value or a single NUL character counts as "C".
            // Outcome and BackupType must be non-empty, because their first character is read
            // without a check.
            if (string.IsNullOrWhiteSpace(status) || status == "\0") status = "C";
            // Unlike GetStatus, the stored letter is used as-is, so case matters. Its character
            // code must equal a defined enum value; for example, 'C' is tested as 67.
            if (!Enum.IsDefined(typeof(TransferGroupStatus), (int)status[0]))
                throw new ArgumentException("TransferGroupStatus option not recognized.");
            if (!Enum.IsDefined(typeof(TransferGroupOutcome), (int)Outcome[0]))
                throw new ArgumentException("TransferGroupOutcome option not recognized.");
            if (!Enum.IsDefined(typeof(TransferGroupType), (int)BackupType[0]))
                throw new ArgumentException("TransferGroupType option not recognized.");
            // DetailedStatus is stored as a number rather than a letter, so it is checked directly
            // against the enum.
            if (!Enum.IsDefined(typeof(TransferGroupDetailedStatus), (int)DetailedStatus))
                throw new ArgumentException("TransferGroupDetailedStatus option not recognized.");
            // All four checks run before construction, so an unrecognized code throws
            // ArgumentException and no BackupOccurence is built.
            return new BackupOccurence(BackupId, BackupGuid, (TransferGroupStatus)(int)status[0],
                (TransferGroupOutcome)(int)Outcome[0], (TransferGroupType)BackupType[0],
                (TransferGroupDetailedStatus)DetailedStatus,
                StartTime, EndTime);
        }
    }
}
