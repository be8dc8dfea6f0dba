/*
 * Asks the update server whether a newer build exists and hands any offer to UpdateDownloader,
 * either in an hourly loop or on demand; it also reads version.config to report or activate an
 * update that is already staged. RootPath is two folders above the running binaries, for example
 * C:\Root\1.4.2\Agent\ gives C:\Root\, which holds version.config and the version folders.
 * _appVersion is set only by the hourly loop, and DownloadAndPrepareUpdate reuses it.
 */
using NLog;
using Polly;
using Polly.Retry;
using Polly.Wrap;
using Versions;
using System;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Threading;
using System.Threading.Tasks;


using System.IO;
using CancellationTokenHelper;

namespace UpdateDownloader
{
    public class UpdateChecker
    {
        private string RootPath { get; }
        private readonly string _clientVersionsUrl;
        private readonly ILogger _logger;
        private string _appVersion;

        public UpdateDownloader Downloader { get; set; }

        private readonly HttpClient _httpClient;

        public UpdateChecker(string clientVersionsUrl, UpdateDownloader downloader, ILogger logger, HttpClient httpClient = null)
        {
            _clientVersionsUrl = clientVersionsUrl;
            _logger = logger;
            Downloader = downloader;
            RootPath = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\..\"));
            _httpClient = httpClient ?? new HttpClient();
        }

        public void StartCheckingUpdateAvailability()
        {
            // The policy treats every result as a failure and waits one hour before each rerun, so
            // the body runs once now and then hourly without end. The returned task is not
            // awaited, so this method returns as soon as the first pass starts.
            var asyncRetryPolicy = CreateDownloadPolicy();
            asyncRetryPolicy.ExecuteAsync(async () =>
            {
                // Every exception, including HTTP errors and cancellation thrown by the
                // downloader, is caught and logged, so the policy only ever sees a result and the
                // loop keeps running.
                try
                {
                    _appVersion = VersionConfig.GetConfig(RootPath).ApplicationVersion;
                    // The version is reread from the config on each pass, so after a switch the
                    // next check reports the new version.
                    CheckUpdateResponse checkUpdateResponse = await SendUpdateCheckRequest(new CheckUpdateRequest(_appVersion));

                    if (checkUpdateResponse.Update != null)
                    {
                        // The global auto-update token is tested here and also passed on, so a
                        // cancel requested later stops the downloader at its next checkpoint.
                        if (!CancellationTokenHelper.UpdateProcessConfiguration.CtsAutoUpdate.Token.IsCancellationRequested)
                        {
                            _logger.Info("{message}", "Found new update");
                            Downloader.DownloadAndPrepareUpdate(checkUpdateResponse, UpdateProcessConfiguration.CtsAutoUpdate.Token);
                        }
                    }
                    _logger.Trace("{message}", "No new update");
                }
                catch (Exception ex)
                {
                    _logger.Error("{message} {exception}", "Error during checking update availability", ex);
                }
                // A placeholder response exists only to satisfy the policy's result type.
                return new HttpResponseMessage();
            });
        }

        private AsyncRetryPolicy<HttpResponseMessage> CreateDownloadPolicy()
        {
            return Policy.HandleResult<HttpResponseMessage>(x => true)
                .WaitAndRetryForeverAsync((x => TimeSpan.FromHours(1)));
        }

        private async Task<CheckUpdateResponse> SendUpdateCheckRequest(CheckUpdateRequest request)
        {
            var response = await _httpClient.PostAsJsonAsync(_clientVersionsUrl, request);
            // A non-success status throws HttpRequestException; inside the loop it is logged and
            // retried an hour later.
            response.EnsureSuccessStatusCode();

            return await response.Content.ReadAsAsync<CheckUpdateResponse>();
        }

        /// <summary>
        /// Contains no await, so it completes synchronously, and it does nothing unless the config
        /// records a staged version.
        /// </summary>
        public async Task SwitchOnNewVersion()
        {
            var config = VersionConfig.GetConfig(RootPath);

            if (config.NewVersionInfo != null)
            {
                Downloader.SwitchOnNewVersion(config.NewVersionInfo?.NewVersionNumber);
            }
        }

        /// <summary>
        /// Unlike the hourly loop, this path lets exceptions reach the caller and uses the caller's
        /// token.
        /// </summary>
        public async Task DownloadAndPrepareUpdate(CancellationToken token)
        {
            var checkUpdateResponse = await SendUpdateCheckRequest(new CheckUpdateRequest(_appVersion));

            if (checkUpdateResponse.Update != null)
            {
                Downloader.DownloadAndPrepareUpdate(checkUpdateResponse, token, false);
            }
        }

        public bool CheckUpdateIsDownloaded()
        {
            _logger.Info("{message}", "Checking update availability");

            var versionConfig = VersionConfig.GetConfig(RootPath);

            if (versionConfig.NewVersionInfo == null)
            {
                return false;
            }

            // System.Version compares numerically by component, so 1.10.0 > 1.4.2, which a string
            // comparison would get wrong; a malformed version string throws.
            var version = new Version(versionConfig.ApplicationVersion);
            if (new Version(versionConfig.NewVersionInfo.NewVersionNumber) > version)
            {
                // A newer version counts as downloaded only if its folder exists under RootPath.
                if (Directory.Exists(Path.Combine(RootPath, versionConfig.NewVersionInfo.NewVersionNumber)))
                {
                    _logger.Info("{message}", "Update is available");
                    return true;
                }
                _logger.Warn("{message}", "Folder with update not exist");
            }
            return false;
        }
    }
}
