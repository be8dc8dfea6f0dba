/*
 * Models the JSON restore state: a process holds items (databases or files) and actions, each with
 * status and progress, and ProcessState or MinorState adds totals, outcome counts, estimated
 * remaining time and speed. Status pairs a state type with an optional outcome. Classes marked
 * with JsonObject drop null properties; the others write nulls.
 */
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.RestoreServices.RestoreState.Enums;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace CoreStructure.RestoreServices.RestoreState.Models
{
    public class Item
    {
        public int Index { get; set; }
        public Int64 Id { get; set; }
        public string Name { get; set; }
        public ItemTypeEnum Type { get; set; }
        public ItemState State { get; set; }
        /// <summary>
        /// These backup details are kept for processing only and never appear in JSON.
        /// </summary>
        [JsonIgnore]
        public DBBackupType? DBBackupType { get; set; }
        [JsonIgnore]
        public long? DiffSize { get; set; }
        [JsonIgnore]
        public long? FullSize { get; set; }
        [JsonIgnore]
        public string DiffDumpFileName { get; set; }
        [JsonIgnore]
        public string FullDumpFileName { get; set; }
        /// <summary>
        /// Unlike the sizes above, transaction log dumps and their size are serialised.
        /// </summary>
        public List<ApiContracts.ApiRequests.DumpDetails> TransactionLogDumps { get; set; }
        public long? LogSize { get; set; }

        public Item() { }

        /// <summary>
        /// Builds the nested ItemState from status and progress, leaving duration and start time
        /// null.
        /// </summary>
        public Item(Int64 id, int index, string name, ItemTypeEnum type, Progress progress, Status status)
        {
            Index = index;
            Id = id;
            Name = name;
            Type = type;
            State = new ItemState()
            {
                Status = status,
                Progress = progress
            };
        }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class ItemState
    {
        public Status Status { get; set; }
        public double? DurationSeconds { get; set; }
        public DateTime? Started { get; set; }
        public Progress Progress { get; set; }
    }


    /// <summary>
    /// Full process view tying restore identity to overall state, items and actions.
    /// </summary>
    public class MainProcessState : RestoreMainObjectIdentity
    {
        public ProcessState State { get; set; }
        public List<Item> Items { get; set; }
        public List<Action> Actions { get; set; }
    }

    /// <summary>
    /// Same shape as MainProcessState but with MinorState, whose speed is fractional and which
    /// tracks duration.
    /// </summary>
    public class ProcessMinorState : RestoreMainObjectIdentity
    {
        public MinorState State { get; set; }
        public List<Item> Items { get; set; }
        public List<Action> Actions { get; set; }
    }

    /// <summary>
    /// Value and Max are nullable, so either can be absent while the unit is always set.
    /// </summary>
    public class Progress
    {
        public long? Value { get; set; }
        public long? Max { get; set; }
        public UnitEnum Unit { get; set; }
    }

    /// <summary>
    /// Identifies a restore by Guid, with an optional restore point id.
    /// </summary>
    public class RestoreMainObjectIdentity
    {
        public Int64? RestorePointId { get; set; }
        public Guid RestoreId { get; set; }
    }

    public class MajorState
    {
        public Status Status { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class ProcessState
    {

        public Status Status { get; set; }
        public Progress Progress { get; set; }
        public EventByLevelSummary ActionOutcomeCounts { get; set; }
        public int? EstimatedRemainingSeconds { get; set; }
        public long? Speed { get; set; }
    }

    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class MinorState
    {
        public Progress Progress { get; set; }
        public EventByLevelSummary ActionOutcomeCounts { get; set; }
        public double? DurationSeconds { get; set; }
        public int? EstimatedRemainingSeconds { get; set; }
        public double? Speed { get; set; }
    }

    public class EventByLevelSummary
    {
        public int Warnings { get; set; }
        public int Errors { get; set; }
        public int Successes { get; set; }
    }

    public class State { }

    /// <summary>
    /// Outcome is nullable and omitted from JSON while unset.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class Status
    {
        public RestoreStateType Type { get; set; }
        public RestoreOutcome? Outcome { get; set; }
    }
}
