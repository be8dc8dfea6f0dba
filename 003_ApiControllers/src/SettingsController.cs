/*
 * Exposes the agent's local settings under the api route. Each action reads or writes through one
 * or two injected services and returns either 200 with no body or a small JSON object. Exceptions
 * that escape an action go to SettingsExceptionFilter. The encryptor and update actions catch
 * exceptions themselves and turn them into 404, 500 or a null encryptor. The controller keeps no
 * state beyond the injected references, so the order of calls depends only on what the services
 * store.
 */
using System;
using System.Net;
using System.Threading.Tasks;
using ApiControllers.ExceptionFilterStuff.ExceptionsFilters;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.Configuration;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevelLogic.Settings;
using EncryptionStreams.Crypt;
using EncryptionStreams.Pin;
using Helpers;
using Microsoft.AspNetCore.Mvc;
using Profiles.Interfaces;
using Synchronization;
using UpdaterClient;
using SetPinRequest = CoreStructure.ApiContracts.ApiRequests.Settings.SetPinRequest;
using EnableBackupCaseSensitivityRequest =
    CoreStructure.ApiContracts.ApiRequests.EnableBackupCaseSensitivityRequest;
using VssSettingsAPIModel = CoreStructure.ApiContracts.ApiRequests.Settings.VssSettingsAPIModel;

namespace ApiControllers
{
    [Microsoft.AspNetCore.Mvc.Route("api")]
    [SettingsExceptionFilter]
    public class SettingsController : ApiController
    {
        /// <summary>
        /// Each field is assigned once in the constructor and read only by the actions that use it.
        /// </summary>
        private readonly IComputerNameManager                              _computerNameManager;
        private readonly IRemoteLogoutManager                              _remoteLogoutManager;
        private readonly IAutoStartManager                                 _autoStartManager;
        private readonly ILoggedUserContext                                _loggedUser;
        private readonly ITempDirPathSetting                               _tempDirPathSetting;
        private readonly IVssSetting                                       _vssSetting;
        private readonly IUpdateInvoker                                    _updateInvoker;
        private readonly IIB24Profiles                                     _profiles;
        private readonly ITransferLimitSettings                            _transfersLimitSettings;
        private readonly CryptingProperties                                _cryptingProperties;
        private readonly ProfileConfiguration                              _profileConfiguration;
        private readonly ISynchronizationManager                           _synchronizationManager;
        private readonly IProfileConfigurationService                      _profileConfigurationService;
        private readonly ISynchronizationDatabase                          _synchronizationDatabase;
        private readonly IPinService                                       _pinService;

        /// <summary>
        /// Every dependency comes from dependency injection, while SystemController pulls its
        /// service from the user facade on the current HttpContext.
        /// </summary>
        public SettingsController(
            IComputerNameManager computerNameManager,
            IRemoteLogoutManager remoteLogoutManager,
            IAutoStartManager autoStartManager,
            ILoggedUserContext loggedUser,
            ITempDirPathSetting tempDirPathSetting,
            IVssSetting vssSetting,
            IUpdateInvoker updateInvoker,
            IIB24Profiles profiles,
            CryptingProperties cryptingProperties,
            ITransferLimitSettings transfersLimitSettings,
            ProfileConfiguration profileConfiguration,
            ISynchronizationManager synchronizationManager,
            IProfileConfigurationService profileConfigurationService,
            ISynchronizationDatabase synchronizationDatabase,
            IPinService    pinService)
        {
            _computerNameManager = computerNameManager;
            _remoteLogoutManager = remoteLogoutManager;
            _autoStartManager = autoStartManager;
            _loggedUser = loggedUser;
            _tempDirPathSetting = tempDirPathSetting;
            _vssSetting = vssSetting;
            _profiles = profiles;
            _cryptingProperties = cryptingProperties;
            _transfersLimitSettings = transfersLimitSettings;
            _updateInvoker = updateInvoker;
            _profileConfiguration = profileConfiguration;
            _synchronizationManager = synchronizationManager;
            _profileConfigurationService = profileConfigurationService;
            _synchronizationDatabase = synchronizationDatabase;
            _pinService = pinService;
        }
        [Microsoft.AspNetCore.Mvc.HttpPost("settings/computerName")]
        public IActionResult ChangeComputerName([Microsoft.AspNetCore.Mvc.FromBody] ComputerNameRequest request)
        {
            // The name is passed on unchanged; no check of the request is done here.
            _computerNameManager.ChangeComputerName(request.ComputerName);

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/twowaysync")]
        public IActionResult GetTwoWaySyncState()
        {
            // The setting is a nullable bool, and "== true" treats both null and false as
            // disabled. For example, a stored null gives the response { isTwoWaySyncEnabled: null
            // } with no path.
            bool? isTwoWaySyncEnabled = _profileConfiguration.TwoWaySync;
            // The sync directory is looked up only when sync is enabled. If GetSyncDirectoryPath
            // returns null, the null-conditional yields a null path instead of throwing.
            string path = isTwoWaySyncEnabled == true
                ? _synchronizationDatabase.GetSyncDirectoryPath()?.LocalPath.FullPath
                : null;

            // The path key appears in the JSON only when sync is enabled, so clients see two
            // different response shapes.
            var response = isTwoWaySyncEnabled == true
                ? new JsonResult(new { isTwoWaySyncEnabled, path })
                : new JsonResult(new { isTwoWaySyncEnabled });

            return response;
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("settings/twowaysync")]
        public IActionResult ChangeTwoWaySyncState([Microsoft.AspNetCore.Mvc.FromBody] TwoWaySyncRequest request)
        {
            try
            {
                // If the stored value already equals the requested one, nothing changes and 400 is
                // returned. A stored null differs from any non-null request value, so the first
                // explicit setting always goes through.
                if (_profileConfiguration.TwoWaySync != request.Enable)
                {
                    // The sync manager is switched before the flag is saved. If TwoWaySyncSwitch
                    // throws, the stored flag keeps its old value.
                    _synchronizationManager.TwoWaySyncSwitch(request.Enable);

                    _profileConfiguration.TwoWaySync = request.Enable;
                    return Ok();
                }

                return BadRequest();
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/useTrustServerCertificate")]
        public IActionResult GetUseTrustServerCertificate()
        {
            // Returns the service's current value under the key UseTrustServerCertificate.
            return new JsonResult(new
            {
                UseTrustServerCertificate = _profileConfigurationService.GetUseTrustServerCertificate()
            });
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("settings/useTrustServerCertificate")]
        public IActionResult ChangeUseTrustServerCertificate([Microsoft.AspNetCore.Mvc.FromBody] UseTrustServerCertificateRequest request)
        {
            // The flag is written through the service; the response doesn't echo it back.
            _profileConfigurationService.SetUseTrustServerCertificate(request.UseTrustServerCertificate);
            return Ok();
        }

        /// <summary>
        /// Sets a pin.
        /// </summary>
        /// <param name="request">Request object with pin.</param>
        /// <returns>Result object with status code.</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost("settings/set-pin")]
        public IActionResult SetPin([Microsoft.AspNetCore.Mvc.FromBody] SetPinRequest request)
        {
            // The whole request object goes to the pin service, and the pin itself is not examined
            // here.
            _pinService.SetPin(request);
            return Ok();
        }

        /// <summary>
        /// Verifies a pin.
        /// </summary>
        /// <param name="request">Request object with pin.</param>
        /// <returns>Result object with status code.</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost("settings/verify-pin")]
        public IActionResult VerifyPin([Microsoft.AspNetCore.Mvc.FromBody] VerifyPinRequest request)
        {
            // The result of the check is not used here, so this action returns 200 whenever
            // VerifyPin returns. A failed check can reach the client only as an exception handled
            // by the exception filter.
            _pinService.VerifyPin(request.Pin);
            return Ok();
        }
        /// <summary>
        /// Gets pin settings.
        /// </summary>
        /// <returns>Result object with flag exists and canChange.</returns>
        [Microsoft.AspNetCore.Mvc.HttpGet("settings/app-lock-settings")]
        public IActionResult GetAppLockSettings()
        {
            // The service's settings object is returned as it is, with no mapping in between.
            return Ok(this._pinService.GetAppLockSettings());
        }

        /// <summary>
        /// Disables a pin change.
        /// </summary>
        /// <returns>Result object with status code.</returns>
        [Microsoft.AspNetCore.Mvc.HttpPost("settings/disable-pin-change")]
        public IActionResult DisablePinChange()
        {
            // Takes no body; the change is made entirely inside the pin service.
            _pinService.DisablePinChange();
            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/computerName")]
        public IActionResult GetComputerName()
        {
            // The name is wrapped under the JSON key "name".
            return new JsonResult(new { name = _computerNameManager.GetComputerName() });
        }

        /// <summary>
        /// This is an overload of the computer-name action with a different parameter type and its
        /// own route. It writes transfer limits, not the computer name.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpPost("settings/transferLimits")]
        public IActionResult ChangeComputerName([Microsoft.AspNetCore.Mvc.FromBody] LimitInfoRequest request)
        {
            // The two limits are set one after the other. If SetUploadLimit throws, the download
            // limit has already been changed.
            _transfersLimitSettings.SetDownloadLimit(request.DownloadLimit);
            _transfersLimitSettings.SetUploadLimit(request.UploadLimit);

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/transferLimits")]
        public IActionResult GetTransferLimits()
        {
            // Returns the service's limit information as it is.
            return new JsonResult(_transfersLimitSettings.GetAllLimitInfo());
        }
        [Microsoft.AspNetCore.Mvc.HttpPost("settings/remoteLogout")]
        public IActionResult SetRemoteLogout([Microsoft.AspNetCore.Mvc.FromBody] RemoteLogoutRequest request)
        {
            // The flag is passed on unchanged; GetRemoteLogout reads it back under the key
            // remoteLogout.
            _remoteLogoutManager.ChangeRemoteLogout(request.RemoteLogout);

            return Ok();
        }
        [Microsoft.AspNetCore.Mvc.HttpGet("settings/remoteLogout")]
        public IActionResult GetRemoteLogout()
        {
            return new JsonResult(new { remoteLogout = _remoteLogoutManager.GetRemoteLogout() });
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/auto-start")]
        public IActionResult GetRunSettings()
        {
            // Reads the auto-start state for the logged-in user's SID. The setter below passes
            // only the flag and no SID.
            RunOptionsResponse response = new RunOptionsResponse {RunAsStartup = _autoStartManager.IsStartup(_loggedUser.UserSid)};

            return new JsonResult(response);
        }


        [Microsoft.AspNetCore.Mvc.HttpPost("settings/auto-start")]
        public IActionResult SetStartup([Microsoft.AspNetCore.Mvc.FromBody] RunOptionsRequest request)
        {
            _autoStartManager.ManageStartup(request.RunAsStartup);

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/temporary-directory")]
        public IActionResult GetTempPath()
        {
            // GET returns the path under the key "path"; the change action uses PUT with a path in
            // the body.
            return new JsonResult(new { path = _tempDirPathSetting.GetTempDirPath() });
        }

        [Microsoft.AspNetCore.Mvc.HttpPut("settings/temporary-directory")]
        public IActionResult ChangeTempPath([Microsoft.AspNetCore.Mvc.FromBody] TmpPathRequest request)
        {
            // The path is passed on unchanged, with no check here that it exists.
            _tempDirPathSetting.ChangeTempDirPath( request.Path );

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/vss")]
        public IActionResult GetVssOption()
        {
            // The same model type serves as this response and as the PUT body, so both sides share
            // field names.
            VssSettingsAPIModel vss = new VssSettingsAPIModel
            {
                UseVss = _vssSetting.GetVssUsage(),
                ForceVss = _vssSetting.GetForceVSS()
            };

            return new JsonResult(vss);
        }

        [Microsoft.AspNetCore.Mvc.HttpPut("settings/vss")]
        public IActionResult SetVssOption([Microsoft.AspNetCore.Mvc.FromBody] VssSettingsAPIModel request)
        {
            // The two options are written separately. If SetForceVSS throws, UseVss has already
            // been changed.
            _vssSetting.SetVssUsage(request.UseVss);
            _vssSetting.SetForceVSS(request.ForceVss);

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/updates")]
        public IActionResult GetAutoUpdateOption()
        {
            // The value is read from the update invoker, but SetAutoUpdateOption writes to two
            // places.
            return new JsonResult(new { autoUpdateOnShutdown = _updateInvoker.GetAutoUpdateOption() });
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("settings/updates")]
        public IActionResult SetAutoUpdateOption([Microsoft.AspNetCore.Mvc.FromBody] AutoUpdateRequest request)
        {
            // The profile store is written before the invoker. If SetAutoUpdate throws, the
            // profile already holds the new value.
            _profiles.SetAutoUpdateOption(request.AllowAutomaticUpdates);
            _updateInvoker.SetAutoUpdate(request.AllowAutomaticUpdates);
            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("settings/encryption/save-encryptor")]
        public IActionResult SaveEncryptor([Microsoft.AspNetCore.Mvc.FromBody] EncryptorConfig request)
        {
            // The whole config goes to SaveEncryptor, while the import action passes only its Path
            // and a true flag.
            _cryptingProperties.SaveEncryptor(request);
            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("settings/encryption/import-encryptor")]
        public IActionResult ImportEncryptor([Microsoft.AspNetCore.Mvc.FromBody] EncryptorConfig request)
        {
            _cryptingProperties.ImportEncryptor(request.Path, true);

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/encryption/encryptor")]
        public IActionResult GetEncryptor()
        {
            // Any exception while reading the encryptor becomes a bare 404, so a missing encryptor
            // and a failed read look the same to the client.
            try
            {
                EncryptorConfigResponse info = _cryptingProperties.GetEncryptor();
                return Ok(info);
            }
            catch (System.Exception)
            {
                return NotFound();
            }
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/encryption")]
        public IActionResult CheckEncryptor()
        {
            // Failures never change the status code here. Any exception returns 200 with a null
            // Encryptor, so clients must check that field.
            try
            {
                string encryptorPath = _cryptingProperties.CheckEncryptor();
                return Ok(new EncryptionResponse { Encryptor = new EncryptorConfig { Path = encryptorPath } });
            }
            catch (Exception)
            {
                return Ok(new EncryptionResponse { Encryptor = null });
            }
        }

        [Microsoft.AspNetCore.Mvc.HttpDelete("settings/encryption/encryptor")]
        public IActionResult DeleteEncryptor()
        {
            // Reset runs first. If it throws, DeletePathToAESKeyFile is not reached and the stored
            // path stays.
            _cryptingProperties.Reset();
            _cryptingProperties.DeletePathToAESKeyFile();
            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("update")]
        public async Task<IActionResult> Update()
        {
            // The update is awaited, so its exceptions are caught here and turned into a bare 500
            // instead of reaching the exception filter.
            try
            {
                await _updateInvoker.Update();
            }
            catch (Exception)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);
            }

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpPost("update-inactive")]
        public async Task<IActionResult> UpdateWhenInactive()
        {
            // Any exception thrown by the call becomes a 500 with no body; otherwise the result is
            // 200.
            try
            {
                _updateInvoker.UpdateWhenInactive();
            }
            catch (Exception)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);
            }

            return Ok();
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("update")]
        public async Task<IActionResult> CheckUpdate()
        {
            try
            {
                // Reports only whether an update has been downloaded; it does not start one.
                return Ok( new { isUpdateDownloaded = _updateInvoker.CheckIsUpdateDownloaded() } );
            }
            catch (Exception)
            {
                return StatusCode((int)HttpStatusCode.InternalServerError);
            }
        }

        [Microsoft.AspNetCore.Mvc.HttpGet("settings/enable-backup-case-sensitivity")]
        public IActionResult GetEnableBackupCaseSensitivity()
        {
            // The value is wrapped under the key enableBackupCaseSensitivity.
            return Ok(new { enableBackupCaseSensitivity = _profileConfigurationService.GetEnableBackupCaseSensitivity() });
        }


        [Microsoft.AspNetCore.Mvc.HttpPost("settings/enable-backup-case-sensitivity")]
        public IActionResult SetEnableBackupCaseSensitivity([Microsoft.AspNetCore.Mvc.FromBody] EnableBackupCaseSensitivityRequest request)
        {
            // After writing, the value is read back from the service, so the response shows what
            // was stored rather than an echo of the request.
            _profileConfigurationService.SetEnableBackupCaseSensitivity(request.EnableBackupCaseSensitivity);

            return Ok(new { enableBackupCaseSensitivity = _profileConfigurationService.GetEnableBackupCaseSensitivity() });
        }
    }
}
