/*
 * Stores a per-user, per-Sid AutoLogGui string, with the owning user.
 */
namespace Profiles.Models
{
    public class UserSidSettings
    {
        public int UserId { get; set; }
        public string Sid { get; set; }
        public string AutoLogGui { get; set; }

        public virtual Users User { get; set; }
    }
}
