/*
 * Uploads log files to the collector. It builds a cookie jar holding the session cookie when there
 * is one and opens every file. It then posts the message, the context and the files as one
 * multipart form, and closes the files whether the post succeeds or throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace LogSender
{
    /// <summary>
    /// Posts log files, with a message and its context, as one multipart form to a path under the
    /// log collector's address, carrying the session cookie.
    /// </summary>
    public class LogSender
    {
        private readonly LogSenderParam _param;

        public LogSender(LogSenderParam param)
        {
            _param = param;
        }

        public async Task SendLogs(string message, string context, IList<string> logFilesPaths, string path)
        {
            var cookies = new CookieContainer();
            // With no session id the jar stays empty and the post goes out without a cookie.
            if (!string.IsNullOrEmpty(_param.SessionId))
                cookies.Add(_param.LogCollectorAddress, new Cookie(_param.CookieKey, _param.SessionId));

            var logs = logFilesPaths.Select(filePath => new FileLog(File.OpenRead(filePath), filePath)).ToList();
            try
            {
                using (var client = new HttpClient(new HttpClientHandler { CookieContainer = cookies }))
                using (var form = new MultipartFormDataContent())
                {
                    // A null message or context is sent as an empty string, so the form always
                    // carries both fields.
                    form.Add(new StringContent(message ?? string.Empty), "message");
                    form.Add(new StringContent(context ?? string.Empty), "context");
                    foreach (var log in logs)
                        form.Add(new StreamContent(log.FileStream), "files", log.GetName());

                    var response = await client.PostAsync(new Uri(_param.LogCollectorAddress, path), form);
                    // A non-success status throws here; the finally block still closes every file.
                    response.EnsureSuccessStatusCode();
                }
            }
            finally
            {
                logs.ForEach(log => log.FileStream.Dispose());
            }
        }
    }
}
