/*
 * Packs a support report into multipart form content: text fields for message, context, category
 * and email, then one "file" part per readable log file. Each file is read completely into memory,
 * one at a time. A file that cannot be opened or read is logged as a warning and skipped, so the
 * result may hold fewer files than FilePaths lists.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.IO;

namespace CoreStructure.ApiContracts.ApiRequests.Logs
{
    public class LogRequest
    {
        private readonly ILogger _logger;
        public LogRequest(ILogger logger)
        {
            _logger = logger;
        }

        public string UserMessage { get; set; }
        public string ApplicationContext { get; set; }
        public IEnumerable<string> FilePaths { get; set; }
        public LogCategory Category { get; set; }
        public string Email { get; set; }

        public async Task<MultipartFormDataContent> ToMultipartContent(CancellationToken cancellationToken)
        {
            var content = new MultipartFormDataContent
            {
                { new StringContent(UserMessage ?? string.Empty), "message" },
                { new StringContent(ApplicationContext ?? string.Empty), "applicationContext" },
                { new StringContent(Category.ToString()), "category" },
                { new StringContent(Email ?? string.Empty), "email" },
            };
            const int copyBufferSize = 81920;
            // FilePaths must not be null. Distinct drops repeated paths, and longer paths are
            // attached first.
            foreach (var filePath in FilePaths.Distinct().OrderByDescending(x => x.Length))
            {
                Stream dataStream = new MemoryStream();
                try
                {
                    // FileShare.ReadWrite allows opening a log file that another writer still has
                    // open for writing.
                    using (var ifs = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        await ifs.CopyToAsync(dataStream, copyBufferSize, cancellationToken);
                    }

                    dataStream.Seek(0, SeekOrigin.Begin);
                    dataStream.Flush();
                }
                catch (Exception e)
                {
                    _logger.Warn(e, "{message} {filePath} {exception}", "Error reading log file", filePath, e);
                    continue;
                }
                // Takes the text after the last backslash, so C:\logs\client.log gives client.log.
                var fileName = filePath.Split('\\').Last();
                content.Add(new StreamContent(dataStream), "file", VerifyFileNameUniqueness(fileName));
            }

            return content;
        }

        private static string VerifyFileNameUniqueness(string fileName)
        {
            // Gives client.log a new GUID prefix, so several such files get distinct part names;
            // any other name passes unchanged.
            return fileName == "client.log" ? $"{Guid.NewGuid()}-{fileName}" : fileName;
        }
    }
}
