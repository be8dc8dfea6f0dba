/*
 * Ties a token string and device name to one group.
 */
namespace Profiles.Models
{
    public class Tokens
    {
        public string Token { get; set; }
        public int GroupId { get; set; }
        public string Device { get; set; }

        public virtual Groups Group { get; set; }
    }
}
