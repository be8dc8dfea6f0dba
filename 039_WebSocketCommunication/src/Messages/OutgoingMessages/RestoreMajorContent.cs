/*
 * Major-state restore payload carrying the state plus flattened copies of actions and items. The
 * two wrapper types copy a source Action or Item through its base constructor, lifting the values
 * held in its State object up to constructor arguments, so a source with a null State cannot be
 * copied. Null members are left out of the JSON.
 */
using CoreStructure.RestoreServices.RestoreState.Models;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class RestoreMajorContent : RestoreMainObjectIdentity, IContentMessage
    {
        public MajorState State { get; set; }
        public List<ActionMajorContent> Actions { get; set; }
        public List<ItemMajorContent> Items { get; set; }
    }

    public class ActionMajorContent : Action
    { 
        public ActionMajorContent(Action action):base(
            action.Id, action.ItemId, action.Index,
            action.Type,
            action.State.DurationSeconds, action.State.Started, action.State.Status,
            action.State.Progress, action.State.Issues
            ) { }
    }

    public class ItemMajorContent : Item
    {
        public ItemMajorContent(Item item) : base(
            item.Id, item.Index, item.Name, item.Type,
            item.State.Progress, item.State.Status
            ){}
    }

}
