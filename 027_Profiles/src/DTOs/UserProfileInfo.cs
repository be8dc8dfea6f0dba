/*
 * Plain mutable holder for an account id, user hash and login.
 */
namespace Profiles.DTOs
{
    public class UserProfileInfo
    {
        public long AccountId { get; set; }
        public string UserHash { get; set; }
        public string Login { get; set; }
    }
}
