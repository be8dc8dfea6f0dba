/*
 * Entity row for a file backup filter: a type, a mask, and flags for skipping system, hidden and
 * temporary files. ToApiModel copies these field for field into the API model.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace SynchDb.Models
{
    public class FileBackupFilter : SoftDeleteEntity
    {
        public long Id { get; set; }
        public BackupFilterType FilterType { get; set; }
        public string Mask { get; set; }
        public bool SkipSystemFiles { get; set; }
        public bool SkipHiddenFiles { get; set; }
        public bool SkipTempFiles { get; set; }

        public FileFilterApiModel ToApiModel()
        {
            return new FileFilterApiModel(FilterType, Mask, SkipSystemFiles, SkipHiddenFiles, SkipTempFiles);
        }
    }
}
