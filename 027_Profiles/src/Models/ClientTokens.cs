// ReSharper disable ClassNeverInstantiated.Global
using System.ComponentModel.DataAnnotations;

namespace Profiles.Models
{
    public class ClientTokens
    {
        /// <summary>
        /// The token string itself is the primary key, so each token belongs to exactly one group.
        /// </summary>
        [Key]
        public string Token { get; set; }
        public int GroupId { get; set; }
        public virtual Groups Group { get; set; }

    }
}
