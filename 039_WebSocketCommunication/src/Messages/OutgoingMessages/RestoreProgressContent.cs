/*
 * Outgoing restore progress message whose constructor overloads fill in more and more detail:
 * step, free text, percentage and byte counts. Step, Percent and the byte counts have getters
 * only, so a constructor is the only place to set them.
 */
using System;
using CoreStructure.RestoreServices.Enums;
using CoreStructure.RestoreServices.RestoreState.Models;
using Newtonsoft.Json;
using StepEnum = RestoreServices.Enums.StepEnum;

namespace WebSocketCommunication.Messages.OutgoingMessages
{
    /// <summary>
    /// Unset nullable values drop out of the JSON; for example, the percent overload leaves
    /// TotalBytes and DownloadedBytes null, so the client receives only Percent.
    /// </summary>
    [JsonObject(ItemNullValueHandling = NullValueHandling.Ignore)]
    public class RestoreProgressContent : IContentMessage
    {
        public Guid RestoreGuid { get; set; }

        /// <summary>
        /// The step is not nullable, so it is always serialized, and the first overload leaves it
        /// at the enum's default value.
        /// </summary>
        public StepEnum Step { get; }

        public int? Percent { get; }

        public long? TotalBytes { get; }

        public long? DownloadedBytes { get; }

        public string DbName { get; set; }

        public string Message { get; set; }

        public MessageType Type { get; set; }

        public RestoreProgressContent(Guid restoreGuid, string dbName, MessageType type)
        {
            RestoreGuid = restoreGuid;
            DbName = dbName;
            Type = type;
        }

        public RestoreProgressContent(Guid restoreGuid, StepEnum stepEnum, string dbName, MessageType type)
        {
            RestoreGuid = restoreGuid;
            Step = stepEnum;
            DbName = dbName;
            Type = type;
        }

        public RestoreProgressContent(Guid restoreGuid, StepEnum stepEnum, string dbName, string message, MessageType type)
        {
            RestoreGuid = restoreGuid;
            Step = stepEnum;
            DbName = dbName;
            Type = type;
            Message = message;
        }

        public RestoreProgressContent(Guid restoreGuid, StepEnum stepEnum, int percent, string dbName, MessageType type)
        {
            RestoreGuid = restoreGuid;
            Step = stepEnum;
            Percent = percent;
            DbName = dbName;
            Type = type;
        }

        /// <summary>
        /// The percent is taken as given and is not derived from the byte counts: passing 400 of
        /// 1000 bytes matches a percent of 40 only if the caller supplies 40.
        /// </summary>
        public RestoreProgressContent(Guid restoreGuid, StepEnum stepEnum, int percent, long totalBytes, long downloadedBytes, string dbName, MessageType type)
        {
            RestoreGuid = restoreGuid;
            Step = stepEnum;
            Percent = percent;
            TotalBytes = totalBytes;
            DownloadedBytes = downloadedBytes;
            DbName = dbName;
            Type = type;
        }
    }
}
