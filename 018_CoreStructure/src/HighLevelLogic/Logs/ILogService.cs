/*
 * Sends support logs with optional user and client logs, and transfers user logs or web issue
 * logs.
 */
using System.Threading.Tasks;
using CoreStructure.ApiContracts.ApiRequests.Logs;

namespace CoreStructure.HighLevelLogic.Logs
{
	public interface ILogService
	{
		Task SendLogs(SupportMessageRequest request, bool sendUserLogs, bool sendClientLogs);

		Task TransferLogsFromUser();

		Task TransferWebIssueLogsFromUser(string message);
	}
}
