/*
 * Pairs a Sid with one user, by id and reference.
 */
namespace Profiles.Models
{
    public class RememberedUsers
    {
        public string Sid { get; set; }
        public int UserId { get; set; }

        public virtual Users User { get; set; }
    }
}
