/*
 * Stores PIN state for a remote user id.
 */
namespace Profiles.Models
{
    public class UserPins
    {
        public long Id { get; set; }
        public long RemoteUserId { get; set; }
        public string IsPinSet { get; set; }
        public string PinHash { get; set; }
        public int? InactivityTime { get; set; }
        /// <summary>
        /// New instances start with 3 remaining attempts unless set otherwise.
        /// </summary>
        public int RemainingAttempts { get; set; } = 3;
    }
}
