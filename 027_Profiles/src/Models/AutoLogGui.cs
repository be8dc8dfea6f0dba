// ReSharper disable ClassNeverInstantiated.Global
namespace Profiles.Models
{
    /// <summary>
    /// Links a Sid to one group through GroupId and its Group navigation.
    /// </summary>
    public class AutoLogGui
    {
        public string Sid { get; set; }

        public int GroupId { get; set; }
        public virtual Groups Group { get; set; }
    }
}
