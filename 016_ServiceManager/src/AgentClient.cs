/*
 * Posts a parameters string as JSON to a fixed local endpoint, retrying non-success responses with
 * growing delays.
 */
using NLog;
using Polly;
using Polly.Retry;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace ServiceManager
{
    public class AgentClient
    {
        private readonly HttpClient _httpClient;
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        public AgentClient()
        {
            _httpClient = new HttpClient();
        }

        public async Task SendParameters(string parameters)
        {
            // Only non-success responses are retried; an exception from the post ends the call at
            // once. Three waits allow at most four attempts, 105 seconds of waiting in all.
            var retryPolicy = Policy.HandleResult<HttpResponseMessage>(r => !r.IsSuccessStatusCode)
                .WaitAndRetryAsync(new[]
                    {
                        TimeSpan.FromSeconds(15),
                        TimeSpan.FromSeconds(30),
                        TimeSpan.FromSeconds(60)
                    }
                );
            
            // Serializing a string yields a JSON string literal, so the body is quoted text rather
            // than an object.
            var parametersJson = JsonConvert.SerializeObject(parameters);
            
            var requestUri = "http://localhost:8248/api/backup/schedules/run";
            var response = await retryPolicy.ExecuteAsync(() =>
            {
                // Each attempt sends new content, as the framework disposes the content it has sent.
                var bodyContent = new StringContent(parametersJson, Encoding.UTF8, "application/json");
                _logger.Info("{message} {requestUri} {bodyContent}", "Sending parameters", requestUri, bodyContent);
                return _httpClient.PostAsync(requestUri, bodyContent);
            });
            
            _logger.Info("{message} {statusCode} {requestUri} {response}", "Parameters sent", response.StatusCode, response.RequestMessage.RequestUri, JsonConvert.SerializeObject(response.Content));
            // Throws after the retries are spent, so callers see a failure only when every attempt
            // failed.
            response.EnsureSuccessStatusCode();
        }
    }
}
