/*
 * One restore action within a restore state: its id, the item it belongs to, position, type with
 * parameters, and a state holding status, progress, timing and issues. Null properties are omitted
 * when serialised to JSON, and UncompressedSize is never serialised.
 */
using CoreStructure.MultiTaskTransferInformation.Model;
using CoreStructure.RestoreServices.RestoreState.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CoreStructure.RestoreServices.RestoreState.Models
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class Action
    {
        public Guid Id { get; set; }
        public Int64 ItemId { get; set; }
        public int Index { get; set; }
        public ActionType Type { get; set; }
        public ActionState State { get; set; }
        [JsonIgnore]
        public long UncompressedSize { get; set; }

        public Action() { }
        
        /// <summary>
        /// Builds the nested ActionState from the loose arguments, so callers need not create it
        /// separately; the issues list is stored by reference.
        /// </summary>
        public Action(Guid id, Int64 itemId, int index, ActionType type, double durationSeconds, DateTime started,
            Status status, Progress progress, List<StateEvent> issues)
        {
            Id = id;
            ItemId = itemId;
            Index = index;
            Type = type;
            State = new ActionState
            {
                Progress = progress,
                Status = status,
                Started = started,
                DurationSeconds = durationSeconds,
                Issues = issues
            };

        }

    }
}
