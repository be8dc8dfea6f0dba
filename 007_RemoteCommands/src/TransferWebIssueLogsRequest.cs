/*
 * Payload of the transferWebIssueLogs command. The message is limited to 1000 characters.
 */
namespace RemoteCommands
{
    internal class TransferWebIssueLogsRequest
    {
        public string Message { get; set; }
    }
}
