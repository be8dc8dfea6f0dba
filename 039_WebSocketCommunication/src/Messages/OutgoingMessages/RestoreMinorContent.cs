/*
 * Outgoing minor restore update holding an overall state plus lists of action and item states,
 * each entry tagged with an index and an id.
 */
using System;
using System.Collections.Generic;
using CoreStructure.RestoreServices.RestoreState.Models;
using Newtonsoft.Json;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
    /// <summary>
    /// Null properties such as an unset Actions or Items list are left out of the JSON rather than
    /// written as null.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class RestoreMinorContent : RestoreMainObjectIdentity, IContentMessage
    {
        public MinorState State { get; set; }
        public List<ActionMinorContent> Actions { get; set; }
        public List<ItemMinorContent> Items { get; set; }
    }

    public class ActionMinorContent
    {
        public int Index { get; set; }
        /// <summary>
        /// Action entries use Guid ids, while item entries use long ids.
        /// </summary>
        public Guid Id { get; set; }
        public MinorState State { get; set; }
    }

    public class ItemMinorContent
    {
        public int Index { get; set; }
        public long Id { get; set; }
        public MinorState State { get; set; }
    }
}
