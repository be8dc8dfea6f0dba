/*
 * Uploads a local file under a parent id by handing the work to a FileUploadHttpMethods instance.
 * After confirming the file exists, it awaits PostDamagedAsync and then PutFilesAsync, so the
 * second call starts only once the first completes. Any failure in either call is logged and
 * rethrown unchanged.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Communication;
using Communication.Communication;
using Communication.FileUploader;
using Helpers;
using NLog;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;

namespace FileUpload
{
    public interface IFileUploader
    {
        Task UploadFileAsync(long parentId, CancellationToken cancellationToken, string uploadLocalPath, bool isEncrypted = false, bool forceVss = false, string filename = null);
    }

    public class FileUploader : LoggedUserHttpClientBase, IFileUploader
    {
        private readonly FileUploadHttpMethods _fileUploaderHttpMethods;
        private readonly ILogger _logger;

        public FileUploader(ILoggedServersAddressing loggedServersAddressing, IUserSessionMaintainer sessionMaintainer, IHttpClientFactory httpClientFactory, ILoggedUserContext loggedUserContext, ILogger logger) 
            : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
        {
            // The helper is built here from the same addressing, session and client factory that
            // are passed to the base class.
            _fileUploaderHttpMethods = new FileUploadHttpMethods(loggedServersAddressing, sessionMaintainer, httpClientFactory, loggedUserContext, logger);
            _logger = logger;
        }

        protected override AddressName AddressName => AddressName.Uploader;

        public async Task UploadFileAsync(long parentId, CancellationToken cancellationToken, string uploadLocalPath, bool isEncrypted = false, bool forceVss = false,
            string filename = null)
        {
            _logger.Trace("{message}", "Started file upload");
            // This check runs before the try block, so a missing path throws FileNotFoundException
            // (with the path as its message) without being logged as an error.
            if (!File.Exists(uploadLocalPath))
            {
                _logger.Trace("{message}", "File does not exist");
                throw new FileNotFoundException(uploadLocalPath);
            }
            try
            {
                // A null or empty filename both take this branch, and PutFilesAsync then receives
                // null; the other branch passes the filename to both calls.
                if (string.IsNullOrEmpty(filename))
                {
                    await _fileUploaderHttpMethods.PostDamagedAsync(uploadLocalPath, parentId, cancellationToken);
                    await _fileUploaderHttpMethods.PutFilesAsync(uploadLocalPath, parentId, cancellationToken, isEncrypted, forceVss, null);
                }
                else
                {
                    await _fileUploaderHttpMethods.PostDamagedAsync(uploadLocalPath, filename, parentId, cancellationToken);
                    await _fileUploaderHttpMethods.PutFilesAsync(uploadLocalPath, parentId, cancellationToken, isEncrypted, forceVss, filename);
                }
                
            }
            catch (Exception e)
            {
                _logger.Error("{message}, {exception}", "Error during file upload", e);
                // A bare throw keeps the original stack trace, so callers see the helper's own
                // exception, including a cancellation.
                throw;
            }
        }
    }
}
