/*
 * Sends upload requests for the logged-in user to the uploader server address chosen through the
 * base class. The two PostDamagedAsync overloads post a local file's name, size and parent folder
 * id to files/damaged. They run inside RequestWithReAuthorization with two re-auth tries. A
 * backend Conflict reply is logged and then treated as success, and every other failure is logged
 * and rethrown. PutFilesAsync instead has GenerateDataContent build a multipart form that holds
 * the opened file stream. It sends that form with PUT to files, without the re-authorization
 * wrapper.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using IHttpClientFactory = System.Net.Http.IHttpClientFactory;
using System.Threading;
using System.Threading.Tasks;
using Communication.Communication;
using CoreStructure.Communication;
using Helpers;
using Microsoft.Extensions.Http;
using NLog;

namespace Communication.FileUploader;

public class FileUploadHttpMethods : LoggedUserHttpClientBase
{
    private readonly ILogger _logger;


    protected override Communication.AddressName AddressName => Communication.AddressName.Uploader;

    public FileUploadHttpMethods(Communication.ILoggedServersAddressing loggedServersAddressing,
        IUserSessionMaintainer sessionMaintainer, IHttpClientFactory httpClientFactory,
        Helpers.ILoggedUserContext loggedUserContext, ILogger logger) 
        : base(logger, sessionMaintainer, loggedServersAddressing, httpClientFactory)
    {
        _logger = logger;
    }
        
    public async Task PostDamagedAsync(string uploadLocalPath, long parentId, CancellationToken cancellationToken)
    {
        try
        {
            await RequestWithReAuthorization(async () =>
            {
                var path = $"files/damaged";
                // FileInfo is built inside the retried lambda, so each attempt reads the file's
                // current length. If the file is missing, Length throws FileNotFoundException,
                // which reaches the general catch and is rethrown.
                var fileInfo = new FileInfo(uploadLocalPath);

                var form = new
                {
                    filename = fileInfo.Name,
                    filesize = fileInfo.Length,
                    parentId = parentId
                };
                    
                await SendMessageNoStreamNeeded(HttpMethod.Post, path, form, cancellationToken, completeStreamNeeded: HttpCompletionOption.ResponseHeadersRead);
            }, reAuthTries: 2);
        }
        catch (BackendCommunicationException e)
        {
            // The error is logged before the status check, so even a swallowed Conflict leaves an
            // error entry. A 409 then returns normally to the caller.
            _logger.Error("{message}, {exception}", "Error during file upload", e);
            if(e.StatusCode != HttpStatusCode.Conflict)
                throw;
        }
        catch (Exception e)
        {
            _logger.Error("{message}, {exception}", "Error during file upload", e);
            throw;
        }
    }
    
    /// <summary>
    /// Sends the same request as the overload above, but the server-side name comes from
    /// remoteFileName while the size is still read from the local file. For example, a local
    /// report.tmp of 2048 bytes is sent as filename report.pdf with filesize 2048.
    /// </summary>
    public async Task PostDamagedAsync(string uploadLocalPath, string remoteFileName, long parentId, CancellationToken cancellationToken)
    {
        try
        {
            await RequestWithReAuthorization(async () =>
            {
                var path = $"files/damaged";
                var fileInfo = new FileInfo(uploadLocalPath);

                var form = new
                {
                    filename = remoteFileName,
                    filesize = fileInfo.Length,
                    parentId = parentId
                };
                    
                await SendMessageNoStreamNeeded(HttpMethod.Post, path, form, cancellationToken, completeStreamNeeded: HttpCompletionOption.ResponseHeadersRead);
            }, reAuthTries: 2);
        }
        catch (BackendCommunicationException e)
        {
            _logger.Error("{message}, {exception}", "Error during file upload", e);
            if(e.StatusCode != HttpStatusCode.Conflict)
                throw;
        }
        catch (Exception e)
        {
            _logger.Error("{message}, {exception}", "Error during file upload", e);
            throw;
        }
    }


    public async Task PutFilesAsync(string uploadLocalPath, long parentId, CancellationToken cancellationToken, bool isEncrypted, bool forceVss, string remoteFilename = null!)
    {
        string path = $"files";

        try
        {
            var fileInfo = new FileInfo(uploadLocalPath);

            // A null or empty remoteFilename, with null as the default, falls back to the local
            // file's own name.
            if (string.IsNullOrEmpty(remoteFilename))
            {
                    await SendMultipart(path, HttpMethod.Put, GenerateDataContent(parentId, fileInfo.Length, fileInfo.Name, uploadLocalPath, isEncrypted), cancellationToken);
            }
            else
            {
                 await SendMultipart(path, HttpMethod.Put, GenerateDataContent(parentId, fileInfo.Length, remoteFilename, uploadLocalPath, isEncrypted), cancellationToken);
            }
        }
        catch (Exception e)
        {
            _logger.Error("{message}", e);
            throw;
        }
    }

    private MultipartFormDataContent GenerateDataContent(long parentId, long fileSize, string fileName, string localUploadPath, bool isEncrypted)
    {
        var dataContent = new MultipartFormDataContent();

        // The file is opened here and its stream is owned by the StreamContent below, so disposing
        // the returned content also closes the file.
        var stream = File.OpenRead(localUploadPath);

        dataContent.Add(new StringContent(parentId.ToString()), "parentId");
        dataContent.Add(new StringContent(fileSize.ToString()), "size");
        dataContent.Add(new StringContent(fileName), "name");
        // The file part uses fileName as its form filename, which matches the name field above.
        dataContent.Add(new StreamContent(stream), "file", fileName);

        return dataContent;
    }
}
