// ReSharper disable UnusedAutoPropertyAccessor.Global
using System.Collections.Generic;

namespace Profiles.Models
{
    public class Groups
    {
        /// <summary>
        /// Both collections start empty rather than null, so entries can be added to a new group
        /// without a null check.
        /// </summary>
        public Groups()
        {
            AutoLogGui = new HashSet<AutoLogGui>();
            Tokens = new HashSet<Tokens>();
        }

        public int GroupId { get; set; }
        /// <summary>
        /// UserId, together with the User navigation, links each group to one owning user.
        /// </summary>
        public int UserId { get; set; }
        public string Hash { get; set; }
        public string GroupName { get; set; }
        public string GroupOwnerName { get; set; }
        public bool AutoLogService { get; set; }
        public bool RemoteApiAccess { get; set; }
        public long AccountId { get; set; }

        public virtual Users User { get; set; }
        public virtual ICollection<AutoLogGui> AutoLogGui { get; set; }
        public virtual ICollection<Tokens> Tokens { get; set; }
    }
}
