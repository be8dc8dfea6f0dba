/*
 * Sends one log request, with cancellation, and separately asks whether remote log transfer is
 * allowed.
 */
using System.Threading;
using System.Threading.Tasks;
using Communication.LogSender.Model;
using CoreStructure.ApiContracts.ApiRequests.Logs;

namespace Communication.LogSender.BackendClient 
{
	public interface ILogSenderClient 
	{
		Task SendMessage(LogRequest request, CancellationToken cancellationToken);
		Task<AllowRemoteLogsTransferResponse> GetAllowRemoteLogsTransfer();
	}
}
