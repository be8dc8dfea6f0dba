/*
 * Carries one backup filter rule for the API: its filter type and the mask string it applies.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;

namespace ApiControllers
{
    public class DatabaseFilterApiModel
    {
        public BackupFilterType Type { get; set; }
        public string Mask { get; set; }
    }
}
