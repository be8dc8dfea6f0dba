/*
 * Snapshot of a backup run for reporting: its actions, items, task and occurrence ids, and a state
 * that combines the major state's status with the minor state's progress and outcome counts.
 */
using System.Collections.Generic;
using System.Linq;
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiTaskTransferInformation.Model;
using Newtonsoft.Json;
using WebSocketCommunication.Messages.OutgoingMessages;

namespace CoreStructure
{
    public class RecentState
    {
        public readonly IList<BackupAction> Actions;
        public string BackupTaskId; //backup task api id
        [JsonProperty("id")]
        public readonly string BackupId; //backup task occurrence api id
        public readonly IList<Item> Items;

        public RecentState(IList<BackupAction> allActions, IList<Item> allItems, ITaskInformation taskInformation, ProcessMinorState processMinorState, ProcessMajorState majorState)
        {
            // ToList makes new lists, so later changes to the passed lists do not reach this
            // snapshot, though the elements themselves are shared.
            Actions = allActions.ToList();
            Items = allItems.ToList();

            this.BackupTaskId = taskInformation.BackupTaskApiId;
            this.BackupId = taskInformation.BackupTaskOccurrenceApiId;

            State = new BackupRecentState(majorState.State.Status,
                                          processMinorState.State.Progress,
                                          processMinorState.State.ActionOutcomeCounts);


        }

        public BackupRecentState State { get; }
    }
}
