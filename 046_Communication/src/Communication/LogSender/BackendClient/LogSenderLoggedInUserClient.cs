/*
 * Sends log tickets and reads the remote-logs-transfer setting for the logged-in user through the
 * Public API address. Both calls run inside the base class's RequestWithReAuthorization wrapper.
 */
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Communication.LogSender.Model;
using CoreStructure.ApiContracts.ApiRequests.Logs;
using Newtonsoft.Json;
using NLog;

namespace Communication.LogSender.BackendClient
{
    public class LogSenderLoggedInUserClient : LoggedUserHttpClientBase, ILogSenderClient
    {
        protected override Communication.AddressName AddressName => Communication.AddressName.PublicApi;

        public LogSenderLoggedInUserClient(ILogger logger, IUserSessionMaintainer sessionMaintainer, Communication.ILoggedServersAddressing loggedServersAddressing, IHttpClientFactory clientFactory) : base(logger, sessionMaintainer, loggedServersAddressing, clientFactory)
        {
        }

        public async Task SendMessage(LogRequest request, CancellationToken cancellationToken)
        {
            await RequestWithReAuthorization(async () =>
            {
                // The form is built inside the delegate, so each time the wrapper invokes it, a
                // new multipart body is made from the request.
                MultipartFormDataContent form = await request.ToMultipartContent(cancellationToken);
                // The form is posted to assistance/ticket with the caller's cancellation token,
                // which also covers building the form.
                await SendMultipart("assistance/ticket", HttpMethod.Post, form, cancellationToken);
            });
        }

        public async Task<AllowRemoteLogsTransferResponse> GetAllowRemoteLogsTransfer() =>
            await RequestWithReAuthorization(async () =>
            {
                string PATH = "settings/remote-logs-transfer";
                HttpResponseMessage response = await SendMessage(PATH);
                string contentString = await response.Content.ReadAsStringAsync();
                // Json.NET binds the body to AllowRemoteLogsTransfer by property name; a body of
                // null or an empty string gives a null result.
                return JsonConvert.DeserializeObject<AllowRemoteLogsTransferResponse>(contentString);
            });
    }
}
