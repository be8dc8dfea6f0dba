/*
 * Deserialized reply of the remote-logs-transfer setting, read by LogSenderLoggedInUserClient.
 */
namespace Communication.LogSender.Model
{
    public class AllowRemoteLogsTransferResponse
    {
        public bool AllowRemoteLogsTransfer { get; set; }
    }
}
