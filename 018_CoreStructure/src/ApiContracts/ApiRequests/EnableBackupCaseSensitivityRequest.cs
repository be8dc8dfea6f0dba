/*
 * Request body whose only member is the EnableBackupCaseSensitivity flag.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
    public class EnableBackupCaseSensitivityRequest
    {
        public bool EnableBackupCaseSensitivity { get; set; }
    }
}
