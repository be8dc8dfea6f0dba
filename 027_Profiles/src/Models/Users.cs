/*
 * Describes a user account with login, password and its type, hashes and remote id, plus linked
 * groups and remembered Sid entries.
 */
using System.Collections.Generic;

namespace Profiles.Models
{
    public class Users
    {
        /// <summary>
        /// Starts both collections empty so callers can add items without null checks.
        /// </summary>
        public Users()
        {
            Groups = new HashSet<Groups>();
            RememberedUsers = new HashSet<RememberedUsers>();
        }

        public int UserId { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }
        public long PasswordType { get; set; }
        public string ProfileHash { get; set; }
        public long RemoteUserId { get; set; }
        public string UserHash { get; set; }

        public virtual ICollection<Groups> Groups { get; set; }
        public virtual ICollection<RememberedUsers> RememberedUsers { get; set; }
    }
}
