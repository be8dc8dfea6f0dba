/*
 * Coarse backup kinds; BackupIdConverter maps unmatched lookups to Unknown.
 */
namespace CoreStructure.ApiContracts.ApiResponses
{
    public enum BackupTypeEnum
    {
        Database,
        File,
        Unknown,
    }
}
