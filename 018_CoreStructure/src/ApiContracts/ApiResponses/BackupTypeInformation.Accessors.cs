/*
 * Adds BackupType to the partial class as a read-only alias for its Type member.
 */
namespace CoreStructure.ApiContracts.ApiResponses
{
    public partial class BackupTypeInformation
    {
        public BackupTypeEnum BackupType => Type;
    }
}
