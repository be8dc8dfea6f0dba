/*
 * Holds a numeric Id with a single AutoUpdate on/off flag.
 */
namespace Profiles.Models
{
    public class Settings
    {
        public int Id { get; set; }
        public bool AutoUpdate { get; set; }
    }
}
