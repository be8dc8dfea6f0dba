/*
 * Lock status: whether a PIN is set, an optional inactivity time and the remaining attempts.
 */
namespace CoreStructure.ApiContracts.ApiResponses.Settings
{
    public class AppLockSettings
    {
        public bool IsPinSet { get; set; }

        public int? InactivityTime { get; set; }

        public int RemainingAttempts { get; set; }
    }
}
