/*
 * Mutable data holder for a profile's account id, user hash and login.
 */
namespace Profiles {
    public class UserProfileInfo
    {
        public UserProfileInfo() {}

        public long AccountId { get; set; }

        public string UserHash { get; set; }

        public string Login { get; set; }
    }
}
