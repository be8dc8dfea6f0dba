/*
 * Carries a temporary path string, with no validation of its own.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Settings
{
    public class TmpPathRequest
    {
        public string Path { get; set; }
    }
}
