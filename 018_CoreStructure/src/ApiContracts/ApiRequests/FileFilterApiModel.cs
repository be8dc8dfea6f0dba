/*
 * Describes a backup file filter: a filter type, a name mask and three flags for skipping system,
 * hidden and temporary files.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class FileFilterApiModel
    {
        /// <summary>
        /// Leaves every member at its type default: Mask is null and all three flags are false.
        /// </summary>
        public FileFilterApiModel()
        {
            
        }
        /// <summary>
        /// Copies all five values as given, with no check on the mask.
        /// </summary>
        public FileFilterApiModel(BackupFilterType type, string mask, bool skipSystemFiles, bool skipHiddenFiles, bool skipTempFiles)
        {
            Type = type;
            Mask = mask;
            SkipSystemFiles = skipSystemFiles;
            SkipHiddenFiles = skipHiddenFiles;
            SkipTempFiles = skipTempFiles;
        }

        public BackupFilterType Type { get; set; }
        public string Mask { get; set; }
        public bool SkipSystemFiles { get; set; }
        public bool SkipHiddenFiles { get; set; }
        public bool SkipTempFiles { get; set; }
    }
}
