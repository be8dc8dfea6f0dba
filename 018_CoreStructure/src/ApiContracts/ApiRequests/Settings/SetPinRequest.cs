/*
 * Carries a new PIN plus an optional inactivity time, which may be null.
 */
namespace CoreStructure.ApiContracts.ApiRequests.Settings
{
    public class SetPinRequest
    {
        public string NewPin { get; set; }

        public int? InactivityTime { get; set; }
    }
}
