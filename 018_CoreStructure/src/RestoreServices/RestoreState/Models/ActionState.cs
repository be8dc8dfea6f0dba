/*
 * Runtime state of a restore action: status, duration in seconds, start time, progress and issue
 * events, with null properties left out of JSON.
 */
using CoreStructure.MultiTaskTransferInformation.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CoreStructure.RestoreServices.RestoreState.Models
{
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class ActionState
    {
        public Status Status { get; set; }
        public double DurationSeconds { get; set; }
        public DateTime Started { get; set; }
        public Progress Progress { get; set; }
        public List<StateEvent> Issues { get; set; }
    }
}
