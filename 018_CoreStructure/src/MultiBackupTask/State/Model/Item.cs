/*
 * Describes one backup item with its identifier, name, type, position, progress and status, and
 * exposes the last two together as an ItemMajorState. Items compare equal by ProcessItemId alone.
 */
using ApiControllers;
using Newtonsoft.Json;
using System;

namespace CoreStructure.MultiBackupTask.State.Model
{
    public class Item
    {
        [JsonProperty("id")]
        public Guid ProcessItemId { get; set; }
        public string Name { get; set; }
        public ItemType Type { get; set; }

        [JsonIgnore]
        public Progress Progress { get; set; }
        public int Index { get; set; }
        
        [JsonIgnore]
        public Status Status { get; set; }

        public ItemMajorState State => new ItemMajorState(this.Progress, Status);

        [JsonProperty("remoteId")]
        public string BusinessId { get; set; }

        /// <summary>
        /// Sets only BusinessId, serialized as "remoteId"; ProcessItemId must be assigned
        /// separately.
        /// </summary>
        public Item(string id)
        {
            this.BusinessId = id;
        }

        public enum ItemType
        {
            Database,
            File,
            Network
        }

        /// <summary>
        /// Requires the exact Item type, so a derived class never equals an Item, and compares only
        /// ProcessItemId, matching GetHashCode.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || obj.GetType() != typeof(Item)) return false;
            
            return this.ProcessItemId == ((Item)obj).ProcessItemId;
        }

        public override int GetHashCode()
        {    
            return this.ProcessItemId.GetHashCode();
        }
    }
}
