/*
 * Request body with one flag saying whether automatic updates are allowed.
 */
namespace CoreStructure.ApiContracts.ApiRequests
{
    public class AutoUpdateRequest
    {
        public bool AllowAutomaticUpdates { get; set; }
    }
}
