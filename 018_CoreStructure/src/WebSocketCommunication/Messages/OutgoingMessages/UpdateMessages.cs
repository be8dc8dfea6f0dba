/*
 * Defines the update messages sent out about a backup task's progress. Each message carries
 * Version 1 from the base constructor and copies the task and occurrence ids from ITaskInformation
 * when it is built. State, actions and items are set afterwards.
 */
using CoreStructure.MultiBackupTask.State.Model;
using CoreStructure.MultiTaskTransferInformation.Model;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
    public class BackupTaskUpdateMessage
    {
        public BackupTaskUpdateMessage() {
            Version = 1;
        }

        public int Version { get; set; }
    }



    public class ProcessMajorState : BackupTaskUpdateMessage, IContentMessage
    {
        public string BackupTaskId { get; private set; }

        public string BackupId { get; private set; }


        public ProcessMajorState(ITaskInformation information) {
            this.BackupTaskId = information.BackupTaskApiId;
            this.BackupId = information.BackupTaskOccurrenceApiId;
        }

        public MajorState State { get; set; }

        public IList<BackupAction> Actions { get; set; }

        public IList<Item> Items { get; set; }
    }


    public class ProcessMajorStateWithCurrentItem : ProcessMajorState
    {
        public ProcessMajorStateWithCurrentItem(ITaskInformation information, Item currentItem)
            : base(information)
        {
            CurrentItem = currentItem;
        }

        /// <summary>
        /// Included in the JSON even when null, so receivers always see a CurrentItem key.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Include)]
        public Item CurrentItem { get; private set; }
    }


    public class ProcessMinorState : BackupTaskUpdateMessage, IContentMessage
    {
        public BackupMinorState State { get; set; }

        /// <summary>
        /// A public field that starts as an empty list, so the minor message sends an empty Actions
        /// array when none are added, while the major message's lists stay null until assigned.
        /// </summary>
        public IList<MinorUpdateAction> Actions = new List<MinorUpdateAction>();

        public IList<MinorUpdateItem> Items { get; set; }


        public string BackupTaskId { get; }

        public string BackupId { get; }


        public ProcessMinorState(ITaskInformation information) {
            this.BackupTaskId = information.BackupTaskApiId;
            this.BackupId = information.BackupTaskOccurrenceApiId;
        }
    }
}
