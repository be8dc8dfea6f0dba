/*
 * Exposes a logged-on user's cloud files, sharing, version control, database and file backup tasks
 * and schedules through one remoting-capable object that implements several versions of the
 * IGalraRix interface. LogOnEx asks a static IServiceAdministrator for an IUserFacade and stores
 * it in a write-once property. Most public methods then call ThrowOnBadState, check their
 * arguments, forward to a service on that facade, block on the returned task with Result or Wait,
 * and log and rethrow any failure. Caller paths are turned into backend path strings by
 * ConvertToRemotePath or ConvertToAppDataPath and resolved to numeric ids by GetFileId, and
 * GetFilePath maps ids back to paths. UploadFileEx creates missing parent folders before uploading
 * with retries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Activation;
using System.Runtime.Remoting.Lifetime;
using System.Security.Permissions;
using AuthServices.Services.Interfaces;
using AuthServices.UserFacadeInterfaces;
using Communication.FilesJavaMicroService.Responses;
using Communication.FilesMicroService.Responses;
using Communication.PublicApi.Responses;
using Communication.SpringApi.Responses;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using static CoreStructure.ApiContracts.ApiRequests.SingleDbBackupServiceModel;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.Communication;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.HighLevel.BGSynchronizationManagement.Enums;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.ProtocolndependentControllers.Models;
using CoreStructure.TaskScheduler;
using CoreStructure.TaskScheduler.Enums;
using GarraNia.Paths;
using galraRix.Api;
using galraRix.Api.ModelMapping;
using galraRix.Api.Remoting;
using galraRix.Api.Structures;
using NLog;
using Helpers.Logging;
using GetSystemInformation;
using Polly;
using DummyAuthenticationHandle = galraRix.Api.Remoting.DummyAuthenticationHandle;
using ConversionHelper = galraRix.Api.Helpers.ConversionHelper;
using FileVersion = galraRix.Api.FileVersion;

namespace galraRix.ApiServices
{
    [Serializable]
	public class IbardComUserFacade : MarshalByRefObject, IGalraRixSecured, IGalraRixV4, IGalraRixV3, IGalraRixV2, IGalraRix
	{
		/// <summary>
		/// Filled once per instance when the object is built; ListExistingDatabaseBackupDetails
		/// copies DeviceName and DeviceId from it into every detail it returns, so replacing it
		/// changes the machine identity reported there.
		/// </summary>
		public SystemInformation SystemInformation { get; set; } = new InformationsOS().GetInformations();

        /// <summary>
        /// Thrown only by the UserFacade setter; LogOnEx catches it by type so that a refused
        /// second logon returns false without writing an error to the log.
        /// </summary>
        private class UserAlreadyLoggedInException : Exception
        {
            public UserAlreadyLoggedInException() : base("User facade has been already set")
            {
            }
        }

        #region static methods of administrator
        /// <summary>
        /// Fixed marker that opens every AppData path. GetFileId and UploadFileEx route paths
        /// starting with it through ConvertToAppDataPath, and GetSpecialFolder, GetPathToDirectory
        /// and CreateAppDataPath produce it, so all of them must use this same constant for round
        /// trips to work.
        /// </summary>
        private const string AppDataId = "e020fad8-93f8-40ed-8f09-c01cc019b795";
        /// <summary>
        /// Guards only SetServiceAdministrator; the field below is static, so one administrator is
        /// shared by every instance of this class.
        /// </summary>
        private static readonly object _serviceAdministratorLock = new object();
        private static IServiceAdministrator _serviceAdministrator;
        #endregion

        #region locks
        /// <summary>
        /// Serialises the Contains-then-Add sequence in AddListener, so two callers adding the same
        /// listener at once cannot both pass the duplicate check.
        /// </summary>
        private readonly object _collectionLock = new object();
        /// <summary>
        /// Shared by the UserFacade setter and the Logger getter, so a logger is never picked while
        /// the facade is halfway through being replaced.
        /// </summary>
        private readonly object _userFacadeLock = new object();
        #endregion
        /// <summary>
        /// Target of StartAuthentication, ProcessAuthentication and FinalizeAuthentication; none of
        /// those three checks for a logged-on user.
        /// </summary>
        private readonly IApiAuthenticationHandle _authenticationHandle = new DummyAuthenticationHandle();
        /// <summary>
        /// Filled by AddUploadListener and AddDownloadListener through AddListener, which skips a
        /// listener that is already in the list.
        /// </summary>
        private readonly List<ITransferListener> _uploadListeners = new List<ITransferListener>();
        private readonly List<ITransferListener> _downloadListeners = new List<ITransferListener>();

        /// <summary>
        /// Builds the AddMultiDbTaskAPIModel from a public DatabaseBackupTask plus a schedule api
        /// id; both AddDatabaseBackupTask and AddDatabaseBackupTaskv2 go through it.
        /// </summary>
        private readonly IMultiDbTaskMapper _multiDbTaskMapper = new MultiDbTaskMapper();

        /// <summary>
        /// Null means no user is logged on; IsLogged and ThrowOnBadState rest on that, and LogOff
        /// returns to that state by writing null here directly.
        /// </summary>
        private IUserFacade _userFacade;


		/// <summary>
		/// Writes the static administrator without taking _serviceAdministratorLock, so building an
		/// instance replaces the administrator seen by every other instance.
		/// </summary>
		public IbardComUserFacade(IServiceAdministrator serviceAdministrator)
        {
            _serviceAdministrator = serviceAdministrator;
        }

        /// <summary>
        /// Write-once under the static lock: a second call throws. Because the constructor also
        /// stores its argument, calling this after an instance was built with a non-null
        /// administrator throws as well.
        /// </summary>
        public static void SetServiceAdministrator(IServiceAdministrator serviceAdministrator)
        {
            lock (_serviceAdministratorLock)
            {
                if (_serviceAdministrator != null)
                {
                    throw new Exception("Service administrator already set");
                }
                _serviceAdministrator = serviceAdministrator;
            }
        }

        /// <summary>
        /// Picks the logged-on user's logger when one exists and otherwise the application-wide
        /// logger; a logged-on user whose context yields no logger also gets the application-wide
        /// one, after a warning.
        /// </summary>
        private NLog.ILogger Logger
        {
            get
            {
                lock (_userFacadeLock)
                {
                    if (UserFacade == null)
                    {
                        return IbardLogManager.ApplicationWideLogger;
                    }
                   
                	// The null-conditional chain yields null both when LoggedUserContext is
                	// missing and when GetLogger returns null, and both cases reach the fallback
                	// below.
                	var log = UserFacade?.LoggedUserContext?.GetLogger();
                    if(log == null)
                    {
                        IbardLogManager.ApplicationWideLogger.Warn("{message}", "could not get user logger, using application wide logger");
                        return IbardLogManager.ApplicationWideLogger;
                    }
                    return log;
				}
            }
        }

        /// <summary>
        /// The setter is write-once. Setting the facade already held again is allowed; another user's
        /// facade throws UserAlreadyLoggedInException, which LogOnEx reports as a failed logon.
        /// LogOff clears the backing field directly, which gets around this guard.
        /// </summary>
        private IUserFacade UserFacade
        {
            get => _userFacade;
            set
            {
                lock (_userFacadeLock)
                {
                    // Interface references are compared by identity, so only the very object
                    // already held passes. Assigning null while a user is logged on throws too,
                    // which is why LogOff writes the backing field instead of using this setter.
                    if (_userFacade != null && _userFacade != value)
                    {
                        throw new UserAlreadyLoggedInException();
                    }
                    _userFacade = value;
                }
            }
        }

        /// <summary>
        /// Returns default(AccountInfo) and queries no service.
        /// </summary>
        public AccountInfo AccountInformation => default(AccountInfo);

        /// <summary>
        /// Resolves the root folder (RootDir) through GetSpecialFolder, so it requires a logged-on user.
        /// </summary>
        public NetFolderInfo RootNetFolder => GetNetFolder(GetSpecialFolder(SpecialFileType.RootDir, ""));

        /// <summary>
        /// Reads the field without _userFacadeLock, so the answer can already be out of date when a
        /// concurrent LogOnEx or LogOff runs.
        /// </summary>
        public bool IsLogged => _userFacade != null;

        /// <summary>
        /// Get-only with no initialiser and not set in the constructor, so it keeps its default
        /// value.
        /// </summary>
        public AccountInfoV2 AccountInformationV2 { get; }

        /// <summary>
        /// Guard called at the start of nearly every operation; it throws InvalidOperationException
        /// rather than returning a value, so callers get an exception when no user is logged on.
        /// </summary>
        private void ThrowOnBadState()
        {
            if (!IsLogged)
            {
                throw new InvalidOperationException("Unable to perform operation. Log on first");
            }
        }

        /// <summary>
        /// Maps the public enum to the backup subsystem's enum: UserPassword becomes SqlServer and
        /// every other value becomes WindowsNT. ConvertAuthType performs the reverse mapping.
        /// </summary>
        private CoreStructure.ApiContracts.ApiRequests.SingleDbBackupServiceModel.AuthenticationInfo AddAuthenticationType(galraRix.Api.DatabaseBackupTask task)
        {
            var authInfo = new CoreStructure.ApiContracts.ApiRequests.SingleDbBackupServiceModel.AuthenticationInfo();
            if (task.AuthenticationType == galraRix.Api.AuthenticationType.UserPassword)
                authInfo.AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer;
            else
                authInfo.AuthenticationType = CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.WindowsNT;

            return authInfo;
        }

        /// <summary>
        /// Argument checks run before ThrowOnBadState, so a null TargetRemotePath or InstanceName
        /// raises ArgumentNullException even when no user is logged on. The id of the created task
        /// is dropped; AddDatabaseBackupTaskv2 returns it.
        /// </summary>
        public void AddDatabaseBackupTask(galraRix.Api.DatabaseBackupTask task)
        {
            if (task.TargetRemotePath == null)
            {
                throw new ArgumentNullException("task.TargetRemotePath");
            }

            if (task.InstanceName == null)
            {
                throw new ArgumentNullException("task.InstanceName");
            }
            
            ThrowOnBadState();
            try
            {
                Guid scheduleApiId;
                // ScheduleId 0 selects the predefined api schedule, which GetDefaultDbSchedule
                // creates on first use; any other value is turned into that schedule's api id by
                // the schedule service.
                if (task.ScheduleId == 0)
                {
                    scheduleApiId = GetDefaultDbSchedule().ScheduleId.Value;
                }
                else
                {
                    scheduleApiId = UserFacade.ScheduleService.GetDbScheduleApiId(task.ScheduleId);
                }

                AddMultiDbTaskAPIModel request = _multiDbTaskMapper.BuildMultiDbTaskCreationRequest(task, scheduleApiId);
                // Result blocks until the backend answers; a failed call arrives as an
                // AggregateException, which the catch below logs and rethrows unchanged.
                long multiDbTaskResponse = UserFacade.MultiDbTaskService.AddMultiTask(request, System.Threading.CancellationToken.None).Result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during AddDatabaseBackupTask execution");
                throw;
            }
        }

        /// <summary>
        /// Null is refused before the logon check; a listener that is already registered is kept
        /// only once.
        /// </summary>
        public void AddDownloadListener(ITransferListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            ThrowOnBadState();
            try
            {
                AddListener(listener, _downloadListeners);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during AddDownloadListener execution");
                throw;
            }
        }

        /// <summary>
        /// LocalPath must name an existing file, since File.Exists is false for a directory. The
        /// backup is named after that file's full path, covers only that file, uses the default
        /// file schedule, targets the cloud folder at TargetRemotePath and keeps 5 backups.
        /// </summary>
        public void AddFilesBackupTask(FilesBackupTask task)
        {
            if (task.LocalPath == null)
            {
                throw new ArgumentNullException("task.LocalPath");
            }

            if (!System.IO.File.Exists(task.LocalPath))
            {
                throw new ArgumentException("task.LocalPath was not found on disk");
            }

            if (task.TargetRemotePath == null)
            {
                throw new ArgumentNullException("task.TargetRemotePath");
            }

            ThrowOnBadState();
            try
            {
                // Only the Online backup type is accepted. The NotSupportedException is thrown
                // inside the try, so it is logged like a backend failure before it reaches the
                // caller.
                if (task.BackupType != FilesBackupTask.BackupTypeEnum.Online)
                {
                    throw new NotSupportedException("Not yet");
                }

                // Converts the string to the local path type the backup manager expects; the
                // argument name and logger are handed over for its error reporting.
                var localPath = ConversionHelper.ToLocalPath(
                     task.LocalPath, 
                     "task.LocalPath", 
                      Logger);

                UserFacade.BackupsManager.AddFileBackup(new AddFileBackupApiModel
                {
                    Name = localPath.FullPath,
                    Encrypted = task.Encrypted,
                    Scope = new FilesScopeApiModel(new List<string> { localPath.FullPath }),
                    ScheduleSettings = GetDefaultFileSchedule(),
                    Target = GetTarget(task),
                    Retention = new ApiControllers.RetentionApiModel{ NumberOfBackups = 5}
                    
                });
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during AddFilesBackupTask execution");
                throw;
            }
        }


        /// <summary>
        /// Resolves the remote folder through GetFileId, so a folder that does not exist surfaces
        /// as FileNotFoundException while the backup request is being built.
        /// </summary>
        private FileBackupTarget GetTarget(FilesBackupTask task)
        {
            return new FileBackupTarget()
            {
                Parent = new ParentFolderIdHolder
                {
                    FileId = GetFileId(task.TargetRemotePath.FullPath)
                },
                Type = FileBackupTarget.TargetType.Cloud
            };
        }

        public void AddUploadListener(ITransferListener listener)
        {
            if (listener == null)
            {
                throw new ArgumentNullException("listener");
            }

            ThrowOnBadState();
            try
            {
                AddListener(listener, _uploadListeners);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during AddUploadListener execution");
                throw;
            }
        }

        /// <summary>
        /// The lock covers both the check and the add; without it two threads could both see the
        /// listener as missing and add it twice.
        /// </summary>
        private void AddListener(ITransferListener listener, List<ITransferListener> usedList)
        {
            lock (_collectionLock)
            {
                if (!usedList.Contains(listener))
                {
                    usedList.Add(listener);
                }
            }
        }

        /// <summary>
        /// Same as CreateFolderEx with defaultEncrypt set to false.
        /// </summary>
        public NetFolderInfo CreateFolder(NetFolderInfo parent, string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(name);
            }

            ThrowOnBadState();
            try
            {
                return CreateFolderEx(parent, name, false);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during CreateFolder execution");
                throw;
            }
        }


        /// <summary>
        /// Creates the folder under the id resolved from parent.FullPath, then makes a second
        /// backend call to read its versioning flag. defaultEncrypt is not sent to AddNewFolder; it
        /// only sets the flag on the returned NetFolderInfo, whose path is the parent path plus "/"
        /// plus name.
        /// </summary>
        public NetFolderInfo CreateFolderEx(NetFolderInfo parent, string name, bool defaultEncrypt)
        {
            if (String.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException("name");
            }

            ThrowOnBadState();
            try
            {
                FolderCreated folder = UserFacade.PublicApiClient.AddNewFolder(name, GetFileId(parent.FullPath), false, true, 0).Result;
                return new NetFolderInfo(parent.FullPath + "/" + name, System.IO.FileAttributes.Directory, folder.Adddate, true, IsFileVersioned(folder.FileId), defaultEncrypt);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during CreateFolderEx execution");
                throw;
            }
        }

        /// <summary>
        /// Resolves the path to one id and deletes it through the public API, waiting for
        /// completion; a missing item surfaces as FileNotFoundException from GetFileId.
        /// </summary>
        public void Delete(string path)
        {
            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            ThrowOnBadState();
            try
            {
                UserFacade.PublicApiClient.DeleteFilesOrFolders(new[] { GetFileId(path) }, false).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during Delete execution");
                throw;
            }
        }

        /// <summary>
        /// Refuses to overwrite an existing local file. The file details are fetched first because
        /// the downloader needs the Encrypted flag to handle the content, and the method returns
        /// only when the download has finished.
        /// </summary>
        public void Download(string iBardPath, string localPath)
        {
            if (String.IsNullOrEmpty(iBardPath))
            {
                throw new ArgumentNullException("iBardPath");
            }

            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException("localPath");
            }

            if (System.IO.File.Exists(localPath))
            {
                throw new InvalidOperationException("Podjęto próbę nadpisania istniejącego pliku. Usuń go i spróbuj ponownie.");
            }

            ThrowOnBadState();
            try
            {
                FilePropertiesResponse res = UserFacade.PublicApiClient.GetFileDetails(GetFileId(iBardPath)).Result;
                UserFacade.FileDownloader.GetFileAsync(res.FileId, new System.Threading.CancellationToken(false), localPath, res.Encrypted).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during Download execution");
                throw;
            }
        }

        /// <summary>
        /// The detail lookup still blocks, but the download task is neither awaited nor stored, so
        /// the method returns once the transfer has been started. Failures before that point are
        /// logged and not rethrown, unlike Download.
        /// </summary>
        public void DownloadAsync(string remotePath, string localPath)
        {
            if (String.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentNullException("iBardPath");
            }

            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException("localPath");
            }

            if (System.IO.File.Exists(localPath))
            {
                throw new InvalidOperationException("Podjęto próbę nadpisania istniejącego pliku. Usuń go i spróbuj ponownie.");
            }

            ThrowOnBadState();
            try
            {
                FilePropertiesResponse res = UserFacade.PublicApiClient.GetFileDetails(GetFileId(remotePath)).Result;
                UserFacade.FileDownloader.GetFileAsync(res.FileId, new System.Threading.CancellationToken(false), localPath, res.Encrypted);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during DownloadAsync execution");
            }
        }

        /// <summary>
        /// Not supported: throws NotSupportedException for any input, logged on or not.
        /// </summary>
        public void DownloadFileVersion(string remotePath, long version, string localLocation)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Returns the highest version id, or 0 when the file has no versions; for versions with
        /// ids 3, 7 and 5 the result is 7.
        /// </summary>
        public long GetCurrentFileVersion(string remotePath)
        {
            if (string.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentNullException("remotePath is null or empty");
            }
            ThrowOnBadState();
            try
            {
                IFileVersion[] versions = ListFileVersions(remotePath);
                return versions.Length > 0 ? versions.Max(x => x.Id) : 0;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetCurrentFileVersion execution");
                throw;
            }
        }

        /// <summary>
        /// Works only for folders: a path that resolves to a file raises ArgumentException inside
        /// the try, so it is logged before reaching the caller. The versioning flag costs one more
        /// backend call.
        /// </summary>
        public NetFolderInfo GetNetFolder(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentNullException("path");
            }

            ThrowOnBadState();
            try
            {
                FilePropertiesResponse fileInfo = UserFacade.PublicApiClient.GetFileDetails(GetFileId(path)).Result;
                if (!fileInfo.Folder)
                {
                    throw new ArgumentException("File is not folder");
                }

                return new NetFolderInfo(path, System.IO.FileAttributes.Directory, fileInfo.CreationDate, true, IsFileVersioned(fileInfo.FileId), fileInfo.Encrypted);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetNetFolder execution");
                throw;
            }
        }

        /// <summary>
        /// Blocks on the versioning query for one id; callers in this class invoke it while
        /// building each NetFolderInfo they return.
        /// </summary>
        private bool IsFileVersioned(long id)
        {
            return UserFacade.SpringApiClient.IsFileVersioned(id).Result.Versioned;
        }

        /// <summary>
        /// Encrypted is stored as an integer and only 1 maps to true. ScheduleId.Value throws when
        /// a task has no schedule, failing the whole listing. MaxFiles is always -1 and
        /// TargetRemotePath is left at its default, since neither is read from the task.
        /// </summary>
        public DatabaseBackupTask[] ListDatabaseBackupTask()
        {
            ThrowOnBadState();
            try
            {

                var result = new List<DatabaseBackupTask>();
                foreach (IDatabaseBackupTask task in UserFacade.DatabaseBackupManager.GetBackupTasks())
                {
                    result.Add(new DatabaseBackupTask
                    {
                        Encrypted = task.Encrypted == 1,
                        DatabaseName = task.DatabaseName,
                        ScheduleId = task.ScheduleId.Value,
                        AuthenticationType = ConvertAuthType(task.AuthenticationType),
                        Compression = task.Compression,
                        InstanceName = task.Server,
                        MaxFiles = -1,
                        MaxIncrementalBackupsAmount = (int)task.MaxIncrementalBackupsAmount,
                        TargetRemotePath = default(NetFileInfo),
                    });
                }

                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListDatabaseBackupTask execution");
                throw;
            }
        }

        /// <summary>
        /// Inverse of AddAuthenticationType: WindowsNT becomes Integrated and SqlServer becomes
        /// UserPassword; any other value throws ArgumentOutOfRangeException, which aborts
        /// ListDatabaseBackupTask.
        /// </summary>
        private galraRix.Api.AuthenticationType ConvertAuthType(CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType authenticationType)
        {
            switch (authenticationType)
            {
                case CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.WindowsNT:
                    return galraRix.Api.AuthenticationType.Integrated;
                case CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces.AuthenticationType.SqlServer:
                    return galraRix.Api.AuthenticationType.UserPassword;
                default:
                    throw new ArgumentOutOfRangeException(nameof(authenticationType), authenticationType, null);
            }
        }

        /// <summary>
        /// Builds one detail per backup task, stamped with this machine's name and id from
        /// SystemInformation; the backup file lists come from GetBackupFiles.
        /// </summary>
        public DBBackupDetail[] ListExistingDatabaseBackupDetails()
        {
            ThrowOnBadState();
            try
            {
                var result = new List<DBBackupDetail>();
                foreach (IDatabaseBackupTask task in UserFacade.DatabaseBackupManager.GetBackupTasks())
                {
                    result.Add(new DBBackupDetail
                    {
                        Database = task.DatabaseName,
                        Server = task.Server,
                        BackupFiles = GetBackupFiles(task),
                        ComputerName = SystemInformation.DeviceName,
                        ComputerSid = SystemInformation.DeviceId
                    });
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListExistingDatabaseBackupDetails execution");
                throw;
            }
        }

        /// <summary>
        /// Checks the logon and returns an empty array; the task argument is not read.
        /// </summary>
        private galraRix.Api.Structures.DBBackupFile[] GetBackupFiles(IDatabaseBackupTask backupTask)
        {
            ThrowOnBadState();
            var result = new List<DBBackupFile>();
            return result.ToArray();
        }




        /// <summary>
        /// Checks the logon and returns an empty array without querying any service.
        /// </summary>
        public FilesBackupTask[] ListFilesBackupTasks()
        {
            ThrowOnBadState();
            try
            {
                var result = new List<FilesBackupTask>();
                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListFilesBackupTasks execution");
                throw;
            }
        }

        /// <summary>
        /// Converts the list from GetFileVersions to an array; a missing remotePath surfaces as
        /// FileNotFoundException from GetFileId.
        /// </summary>
        public IFileVersion[] ListFileVersions(string remotePath)
        {
            ThrowOnBadState();
            try
            {
                return GetFileVersions(remotePath).ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListFileVersions execution");
                throw;
            }
        }

        /// <summary>
        /// Marks as latest the version whose id equals the highest id in the response; -1 stands
        /// for "no versions" so nothing matches. For ids 4 and 9 only 9 is flagged; if two versions
        /// shared the highest id, both would be flagged.
        /// </summary>
        private List<IFileVersion> GetFileVersions(string remotePath)
        {
            var result = new List<IFileVersion>();
            VersionedResponse response = UserFacade.SpringApiClient.GetFileVersions(GetFileId(remotePath)).Result;
            long latestVersionId = -1;
            if (response.Versions.Length != 0)
            {
                latestVersionId = response.Versions.AsEnumerable().Max(x => x.Id);
            }
            foreach (var version in response.Versions)
            {
                result.Add(new FileVersion(version.Id, version.Id == latestVersionId, version.Size, version.AddDate, version.LastModDate));
            }
            return result;
        }

        /// <summary>
        /// Keeps only non-folder children of the given folder; a missing modification date becomes
        /// default(DateTime).
        /// </summary>
        public NetFileInfo[] ListSubNetFiles(NetFolderInfo folderParent)
        {
            ThrowOnBadState();
            try
            {
                List<NetFileInfo> result = new List<NetFileInfo>();
                foreach (var file in GetSubItems(folderParent).Items)
                {
                    if (!file.Folder)
                    {
                        result.Add(new NetFileInfo(
                            file.FullPath, 
                            System.IO.FileAttributes.Normal, 
                            file.CreationDate, 
                            file.ModificationDate.GetValueOrDefault(), 
                            file.IsVersioned, 
                            file.Size, 
                            file.Encrypted,
                            file.Damaged));
                    }
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListSubNetFiles execution");
                throw;
            }
        }

        /// <summary>
        /// Returns every child in the backend's order, as NetFolderInfo for folders and NetFileInfo
        /// for files, so callers must check the runtime type.
        /// </summary>
        public INetItemInfo[] ListSubNetFolderItems(NetFolderInfo folderParent)
        {
            ThrowOnBadState();
            try
            {
                List<INetItemInfo> result = new List<INetItemInfo>();
                foreach (var file in GetSubItems(folderParent).Items)
                {
                    if (file.Folder)
                    {
                        result.Add(new NetFolderInfo(file.FullPath, System.IO.FileAttributes.Directory, file.CreationDate, true, file.IsVersioned, file.Encrypted));
                    }
                    else
                    {
                        result.Add(new NetFileInfo(file.FullPath, System.IO.FileAttributes.Normal, file.CreationDate, file.ModificationDate.GetValueOrDefault(), file.IsVersioned, file.Size, file.Encrypted, file.Damaged));
                    }
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListSubNetFolderItems execution");
                throw;
            }
        }

        /// <summary>
        /// Keeps only folder children; unlike GetNetFolder it reads the versioning flag from the
        /// listing instead of calling the backend once per folder.
        /// </summary>
        public NetFolderInfo[] ListSubNetFolders(NetFolderInfo folderParent)
        {
            ThrowOnBadState();
            try
            {
                List<NetFolderInfo> result = new List<NetFolderInfo>();
                foreach (var folder in GetSubItems(folderParent).Items)
                {
                    if (folder.Folder)
                    {
                        result.Add(new NetFolderInfo(folder.FullPath, System.IO.FileAttributes.Directory, folder.CreationDate, true, folder.IsVersioned, folder.Encrypted));
                    }
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ListSubNetFolders execution");
                throw;
            }
        }

        /// <summary>
        /// Shared child listing for the three ListSub methods; a failure is logged here and again
        /// in the caller's catch, so it appears in the log twice.
        /// </summary>
        private ErpItemList GetSubItems(NetFolderInfo folderParent)
        {
            ThrowOnBadState();
            try
            {
                return UserFacade.PublicApiClient.GetSubFileInfo(GetFileId(folderParent.FullPath)).Result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetSubItems execution");
                throw;
            }
        }

        /// <summary>
        /// Logging off when no one is logged on does nothing. The field is cleared directly because
        /// the setter throws on null. The message is logged after clearing, so it goes to the
        /// application-wide logger.
        /// </summary>
        public void LogOff()
        {
            if (!IsLogged)
            {
                return;
            }

            _userFacade = null;
            Logger.Info("{message}", "COM API User logged off successfully");
        }

        /// <summary>
        /// Not supported: always throws NotSupportedException, whose message names the two-argument
        /// overload.
        /// </summary>
        public bool LogOn(string user)
        {
            throw new NotSupportedException("LogOn(string user, string groupHash)");
        }

        /// <summary>
        /// Reports every failure as false instead of throwing. A null password is logged and
        /// refused before the administrator is called, and any other failure except
        /// UserAlreadyLoggedInException is logged with the user name.
        /// </summary>
        public bool LogOnEx(string user, char[] password, bool forceGUI = false)
        {
            if (password == null)
            {
                Logger.Error("{message} {user}", "COM API: Null password provided", user);
                return false;
            }

            try
            {
                // The char array is copied into a string for the administrator call. Result blocks
                // until logon finishes, and a failed logon arrives as an AggregateException
                // handled below.
                UserFacade = _serviceAdministrator.LogIn(user, new string(password), false).Result;
            }
            catch (Exception ex)
            {
                // Logging on as another user while one is logged on is refused, and the earlier
                // session is kept. Logging on again as the same user succeeds above.
                if (ex is UserAlreadyLoggedInException)
                {
                    return false;
                }
                Logger.Error(ex, "{message} {user}", "COM API: error during logging user in", user);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the path before the logon; errors from ChangeVersionControl are logged there and
        /// again here.
        /// </summary>
        public void SetVersionControl(string remotePath, bool enabled)
        {
            if (string.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentNullException("remotePath");
            }

            ThrowOnBadState();
            try
            {
                ChangeVersionControl(remotePath, enabled);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during SetVersionControl execution");
                throw;
            }
        }

        /// <summary>
        /// Resolves the path to one id and changes the versioning setting for that id alone,
        /// waiting for the backend.
        /// </summary>
        private void ChangeVersionControl(string remotePath, bool enabled)
        {
            try
            {
                long fileId = GetFileId(remotePath);
                UserFacade.PublicApiClient.ChangeVersionControl(new[] { fileId }, enabled).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Finds the multi-database task whose server name equals instanceName and whose database
        /// list contains databaseName. Single throws when there are no such tasks or more than one,
        /// and that exception is logged and rethrown. The task runs as a CopyOnly backup, switching
        /// to a full backup if a differential one is not possible, with a differential count of 0.
        /// </summary>
        public void SynchronizeDatabaseNow(string instanceName, string databaseName)
        {
            ThrowOnBadState();
            try
            {
                var task = UserFacade.MultiDbTaskService.GetMultiDbTasksRO(null).Result
                    .Where(t => t.Task.Server.Name == instanceName)
                    .Single(t => t.Task.DatabaseNames.Values.Contains(databaseName));

                UserFacade.RunTasksController.RunBackupTasks(new AllTaskIds
                    {
                        TaskIds = new List<string>()
                        {
                            task.Task.ApiID.ToString()
                        }
                    },
                    new DBBackupOptions
                    {
                        Type = DBBackupOptions.DBBackupType.CopyOnly,
                        DifferentialBackupNotPossibleAction = DBBackupOptions.DBBackupDifferentialBackupNotPossibleAction.DoFull,
                        DifferentialBackupsCount = 0
                    });
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during SynchronizeDatabaseNow execution");
                throw;
            }
        }

        /// <summary>
        /// Works only for an existing local file, not a directory; it asks the synchronisation
        /// manager for a Soft sync of that one path.
        /// </summary>
        public void SynchronizeNow(string localPath)
        {
            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException("String is null or empty");
            }

            if (!System.IO.File.Exists(localPath))
            {
                throw new System.IO.FileNotFoundException("File was not found");
            }

            ThrowOnBadState();
            try
            {
                UserFacade.SynchronizationManagerInt.SynchronizeNow(ConversionHelper.ToLocalPath(localPath, nameof(localPath), Logger), SyncNowMode.Soft);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during SynchronizeNow execution");
                throw;
            }
        }

        /// <summary>
        /// The id resolved from remotePath is passed in the position where UploadFileEx2 passes the
        /// parent folder id, so remotePath names the destination folder, which must already exist.
        /// No remote file name is given (null), and the method waits for the upload to finish.
        /// </summary>
        public void UploadFile(string localPath, string remotePath, bool encrypt, bool compressPackages, bool forceVSS)
        {
            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException(localPath);
            }

            if (String.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentNullException(remotePath);
            }

            if (!System.IO.File.Exists(localPath))
            {
                throw new Exception("File does not exist on local path");
            }

            ThrowOnBadState();
            try
            {
                UserFacade.FileUploader.UploadFileAsync(GetFileId(remotePath), System.Threading.CancellationToken.None, localPath, encrypt, forceVSS, null).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during UploadFile execution");
                throw;
            }
        }

        /// <summary>
        /// Not supported: throws NotSupportedException for any input.
        /// </summary>
        public string[] FindFilesIncluding(string[] parentFiles, string query)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// remotePath includes the file name. Conversion with isUploadEx set drops the last segment
        /// so the lookup targets the parent folder, and when that lookup fails the folders are
        /// created and resolved again. The upload then goes into that folder.
        /// </summary>
        public void UploadFileEx(string localPath, string remotePath, bool encrypt, bool compressPackages, bool forceVss, bool indexFile)
        {
            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException(localPath);
            }

            if (String.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentNullException(remotePath);
            }

            if (!System.IO.File.Exists(localPath))
            {
                throw new Exception("File does not exist on local path");
            }

            ThrowOnBadState();

            long fileId;

            try
            {
                // Example: a path made of the home prefix and ?udir/Docs/a.txt splits into ?udir,
                // Docs and a.txt; ?udir becomes the name of item 0 and a.txt is dropped, giving
                // that name followed by /Docs/. A path starting with AppDataId becomes AppData
                // plus the folder segments.
                remotePath = remotePath.StartsWith(AppDataId) ? ConvertToAppDataPath(remotePath, true) : ConvertToRemotePath(remotePath, true);
                fileId = UserFacade.PublicApiClient.GetFileId(remotePath).Result;
                
            }
            catch (System.IO.FileNotFoundException)
            {
                // If the conversion above finished before the lookup failed, remotePath already
                // holds the converted form, and an AppData target then starts with "AppData/",
                // which selects CreateAppDataPath.
                if(remotePath.StartsWith("AppData/"))
                {
                    CreateAppDataPath(remotePath);
                }
                else
                {
                    CreatePath(remotePath);
                }
                fileId = GetFileId(ConvertToRemotePath(remotePath, true));
            }
            catch (Exception)
            {
                // Any other failure is handled like a missing folder: the folders are created and
                // the id resolved again, and an error from that second attempt leaves the method
                // uncaught.
                if(remotePath.StartsWith("AppData/"))
                {
                    CreateAppDataPath(remotePath);
                }
                else
                {
                    CreatePath(remotePath);
                }
                fileId = GetFileId(ConvertToRemotePath(remotePath, true));

            }

            try
            {
                // An upload failure reaches Wait as an AggregateException, which triggers up to 5
                // retries 5 seconds apart, at most 6 attempts in all. The last failure comes out
                // of the outer Wait, is logged and rethrown.
                Polly.Policy.Handle<AggregateException>()
                    .WaitAndRetryAsync(5, i => TimeSpan.FromSeconds(5))
                    .ExecuteAsync(async () =>
                    {
                        
                        UserFacade.FileUploader.UploadFileAsync(fileId, System.Threading.CancellationToken.None, localPath, encrypt, forceVss, null).Wait();
                    }).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during UploadFileEx execution");
                throw;
            }
        }

        /// <summary>
        /// Strips either scheme prefix, then fixes the first segment: ?udir becomes the name of
        /// item 0; otherwise the logged user's email is put in front unless it is already first
        /// (compared case-insensitively). Each segment gets a trailing slash. With email E,
        /// docs/a.txt gives E/docs/a.txt/, or E/docs/ when isUploadEx drops the last segment.
        /// </summary>
        private string ConvertToRemotePath(string path, bool isUploadEx = false)
        {
            var homeDir = "IBARD://";
            var websiteAddr = "galraRix://";
            try
            {
                if (path.StartsWith(homeDir))
                {
                    path = path.Remove(0, homeDir.Length);
                }
                else if (path.StartsWith(websiteAddr))
                {
                    path = path.Remove(0, websiteAddr.Length);
                }
                string[] split = path.Split('/');
                if (split[0] == "?udir")
                {
                    // Item 0 is read from the backend to get the root's name; GetPathToDirectory
                    // uses the same ?udir marker when building paths.
                    split[0] = UserFacade.PublicApiClient.GetFileDetails(0).Result.Name;
                }
                else if (split[0].ToLower() != UserFacade.LoggedUserContext.Email.ToLower())
                {
                    var temp = new List<string>();
                    temp.Add(UserFacade.LoggedUserContext.Email);
                    temp.AddRange(split);
                    split = temp.ToArray();
                }
                var userPath = "";
                if (isUploadEx)
                {
                    for (var i = 0; i < split.Length - 1; i++)
                        userPath = userPath + split[i] + "/";
                }
                else userPath = split.Aggregate(userPath, (current, t) => current + t + "/");
                return userPath;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds an AppData path under the literal AppData: the marker is removed and the
        /// remaining segments are appended with trailing slashes. For the marker followed by
        /// /sub/f.txt the segments are empty, sub and f.txt, giving AppData/sub/f.txt/, or
        /// AppData/sub/ when isUploadEx drops the last segment.
        /// </summary>
        private string ConvertToAppDataPath(string path, bool isUploadEx = false)
        {
            try
            {
                // Defensive check; the callers in this class only route paths that start with the
                // marker here.
                if (!path.StartsWith(AppDataId))
                    throw new Exception("Wrong AppData path start");
                path = path.Remove(0, AppDataId.Length);
                string[] split = path.Split('/');
                var userPath = "AppData";
                if (isUploadEx)
                {
                    for (var i = 0; i < split.Length - 1; i++)
                        userPath = userPath + split[i] + "/";
                }
                else userPath = split.Aggregate(userPath, (current, t) => current + t + "/");
                return userPath;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        //Creates empty folders if path does not exist
        private void CreatePath(string remotePath)
        {
            // Walks every prefix of the path except the first segment and the last one; index 0 is
            // the root, so folderId starts at 0. For E/Docs/Sub/ the segments are E, Docs, Sub and
            // empty, so E/Docs/ and E/Docs/Sub/ are checked in turn.
            var homeDir = "IBARD://";
            var websiteAddr = "galraRix://";
            try
            {
                if (remotePath.StartsWith(homeDir))
                {
                    remotePath = remotePath.Remove(0, homeDir.Length);
                }
                else if (remotePath.StartsWith(websiteAddr))
                {
                    remotePath = remotePath.Remove(0, websiteAddr.Length);
                }
                string[] split = remotePath.Split('/');
                if (split[0] == "?udir")
                {
                    // Here ?udir is replaced with the logged user's email, while
                    // ConvertToRemotePath replaces it with the name of item 0.
                    split[0] = UserFacade.LoggedUserContext.Email;
                }
                var temp = "";
                var folderId = 0L;
                for (var i = 0; i < split.Length - 1; i++)
                {
                    temp = temp + split[i] + "/";
                    if (i != 0)
					{
						try{
							// Each existing folder's id becomes the parent for the next step.
							// Creation happens only on FileNotFoundException, which GetFileId
							// raises only for a NotFound reply, so any other error stops the walk.
							folderId = GetFileId(temp);
						} catch (System.IO.FileNotFoundException) {
							// The new folder's id is carried forward so deeper missing folders are
							// created beneath it.
							var newFolder = UserFacade.PublicApiClient.AddNewFolder(split[i], folderId, false, true, 0).Result;
							folderId = newFolder.FileId;
						}
					}
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        //Creates empty folders if path does not exist
        private void CreateAppDataPath(string remotePath)
        {
            // Starts from the AppData folder's id. AppData is swapped back to AppDataId so each
            // prefix passed to GetFileId goes through ConvertToAppDataPath. Unlike CreatePath, any
            // lookup error leads to folder creation, not only a not-found one.
            try
            {
                string[] split = remotePath.Split('/');
                var temp = "";
                var folderId = UserFacade.RemoteServiceClient.GetAppDataFolderId().Result.Id;
                if (split[0] == "AppData")
                {
                    split[0] = AppDataId;
                }
                for (var i = 0; i < split.Length - 1; i++)
                {
                    temp = temp + split[i] + "/";
                    if (i != 0)
                    {
                        try
                        {
                            folderId = GetFileId(temp);
                        }
                        catch (System.IO.FileNotFoundException)
                        {
                            var newFolder = UserFacade.PublicApiClient.AddNewFolder(split[i], folderId, false, true, 0).Result;
                            folderId = newFolder.FileId;
                        }
                        catch (Exception)
                        {
                            // Same creation as the not-found branch, so a failed lookup of any
                            // kind is treated as a missing folder.
                            var newFolder = UserFacade.PublicApiClient.AddNewFolder(split[i], folderId, false, true, 0).Result;
                            folderId = newFolder.FileId;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Reuses the database schedule tagged as the predefined api schedule. If there is none, it
        /// creates a weekly schedule named ComApiWeeklySchedule that starts at 7:00 every week on
        /// the day at index 3 of WeekDays, then reloads it by the new id to read its api id.
        /// </summary>
        private CoreStructure.ApiContracts.ApiRequests.MultiDbTask.ScheduleAPIModel GetDefaultDbSchedule()
        {
            var schedule = UserFacade.ScheduleService.GetDbSchedules().FirstOrDefault(x => x.PredefinedScheduleTag == DefaultScheduleApiType.ApiService);

            if (schedule == null)
            {
                var triggers = new List<Schedules.AppTriggers.Trigger>();
                Schedules.AppTriggers.WeeklyTrigger weeklyTrigger = new Schedules.AppTriggers.WeeklyTrigger();
                // TimeSpan(7, 0, 0) is seven o'clock.
                weeklyTrigger.TimeSettings = new Schedules.TimeSettings.BeginTimeOption() { BeginTime = new TimeSpan(7, 0, 0) };
                weeklyTrigger.WeekDays = new bool[] { false, false, false, true, false, false, false };
                weeklyTrigger.WeeksInterval = 1;
                triggers.Add(weeklyTrigger);

                // The triggers built above are attached to this database schedule, as in the
                // file schedule in GetDefaultFileSchedule.
                Schedules.Schedules.DatabaseSchedule weeklySchedule = new Schedules.Schedules.DatabaseSchedule { Name = "ComApiWeeklySchedule", FullBackupTriggers = triggers };

                // Result blocks until the schedule exists, so the GetDbSchedule call on the next
                // line can find the id it returns.
                long scheduleId = UserFacade.ScheduleService.AddDbSchedule(weeklySchedule, NewScheduleType.DbSchedule, CoreStructure.TaskScheduler.ScheduleType.Normal).Result;
                schedule = UserFacade.ScheduleService.GetDbSchedule(scheduleId);
            }

            return new ScheduleAPIModel(schedule.ApiId);
        }

        /// <summary>
        /// Same lookup and fallback as GetDefaultDbSchedule, but for file schedules: the weekly
        /// trigger goes into Triggers rather than FullBackupTriggers, and the new schedule is added
        /// without a NewScheduleType argument.
        /// </summary>
        private ScheduleAPIModel GetDefaultFileSchedule()
        {
            var schedule = UserFacade.ScheduleService.GetFileSchedules().FirstOrDefault(x => x.PredefinedScheduleTag == DefaultScheduleApiType.ApiService);

            if (schedule == null)
            {
                var triggers = new List<Schedules.AppTriggers.Trigger>();
                Schedules.AppTriggers.WeeklyTrigger weeklyTrigger = new Schedules.AppTriggers.WeeklyTrigger();
                weeklyTrigger.TimeSettings = new Schedules.TimeSettings.BeginTimeOption() { BeginTime = new TimeSpan(7, 0, 0) };
                weeklyTrigger.WeekDays = new bool[] { false, false, false, true, false, false, false };
                weeklyTrigger.WeeksInterval = 1;
                triggers.Add(weeklyTrigger);

                Schedules.Schedules.FileSchedule weeklySchedule = new Schedules.Schedules.FileSchedule { Name = "ComApiWeeklySchedule", Triggers = triggers };

                long scheduleId = UserFacade.ScheduleService.AddFileSchedule(weeklySchedule, CoreStructure.TaskScheduler.ScheduleType.Normal).Result;
                schedule = UserFacade.ScheduleService.GetFileScheduleModel(scheduleId);
            }

            return new ScheduleAPIModel(schedule.ApiId);
        }

        /// <summary>
        /// Fetches all special folder ids in one call and picks one by type; an unknown type throws
        /// ArgumentOutOfRangeException. Most types are returned as a path built by GetFilePath.
        /// </summary>
        public string GetSpecialFolder(SpecialFileType type, string parameter)
        {
            ThrowOnBadState();
            try
            {
                SpecialFoldersResponse specialFolders = UserFacade.RemoteServiceClient.GetSpecialFolders().Result;
                long id;
                switch (type)
                {
                    case SpecialFileType.RootDir:
                        id = specialFolders.SpecialFolders.RootDirectoryId;
                        break;
                    case SpecialFileType.HomeDir:
                        id = specialFolders.SpecialFolders.HomeDirectoryId;
                        break;
                    case SpecialFileType.SyncDir:
                        id = specialFolders.SpecialFolders.SyncDirectoryId;
                        break;
                    case SpecialFileType.MobileDir:
                        id = specialFolders.SpecialFolders.MobileDirectoryId;
                        break;
                    case SpecialFileType.AppDataDir:
                        id = specialFolders.SpecialFolders.AppDataDirectoryId;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("type", type, null);
                }
                // AppData is answered with the AppDataId marker, or the marker plus one fixed
                // subfolder name when parameter equals that name, so callers get a path that
                // GetFileId routes through ConvertToAppDataPath.
                if (type == SpecialFileType.AppDataDir)
                {
                    UserFacade.RemoteServiceClient.GetAppDataFolderId().Wait();
                    if (parameter == "Dalnerix ERP Optima") return AppDataId + "/Dalnerix ERP Optima";
                    else return AppDataId;
                }
                else return GetFilePath(id);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetSpecialFolder execution");
                throw;
            }
        }

        /// <summary>
        /// Shares the file with one user login, granting write access when write is true, and
        /// returns a link made from the scheme, host and port of the WWWApi address followed by
        /// /app#/shared-with-me/ and the file id twice; file 42 ends in shared-with-me/42/42.
        /// </summary>
        public string ShareFile(long fileId, string userLogin, bool write, bool read, bool sendEmail)
        {
            ThrowOnBadState();
            try
            {
                InternalShareResponse shareResult = UserFacade.PublicApiClient.ShareFileInternal(fileId, write, "File shared using Dalnerix ERP system", true, new[] { userLogin }).Result;
                var address = UserFacade.PublicApiClient.GetServerAddressing();
                var url = address.GetCurrentAddress(Communication.Communication.AddressName.WWWApi);
                var adress = new Uri(url);
                return adress.GetLeftPart(UriPartial.Authority) + "/app#/shared-with-me/" + fileId + "/" + fileId;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ShareFile execution");
                throw;
            }
        }

        /// <summary>
        /// The unshare result is stored but not waited on, so the method returns before the backend
        /// has finished, and errors inside that work do not reach the catch below.
        /// </summary>
        public void UnshareFile(long fileId, string userLogin)
        {
            ThrowOnBadState();
            try
            {
                var response = UserFacade.PublicApiClient.UnshareFileInternal(fileId, userLogin);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during UnshareFile execution");
                throw;
            }
        }

        /// <summary>
        /// First tries to update an existing outside share and return its link; any error there,
        /// such as no share existing yet, falls through to create the share and then apply the
        /// expiration date and password. The password array is copied into a string for each call.
        /// </summary>
        public string ShareFileOutside(long fileId, string expirationDate, char[] sharingPassword)
        {
            ThrowOnBadState();
            try
            {
                try
                {
                    UserFacade.PublicApiClient.ModifySharedFileOutside(fileId, expirationDate, new string(sharingPassword));
                    return UserFacade.PublicApiClient.GetSharedFileOutside(fileId).Result.SharingLink;
                }
                catch (Exception) { }
                var link = UserFacade.PublicApiClient.ShareFileOutside(fileId).Result;
                UserFacade.PublicApiClient.ModifySharedFileOutside(fileId, expirationDate, new string(sharingPassword));
                return link;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during ShareFileOutside execution");
                throw;
            }
        }

        /// <summary>
        /// The delete call is not waited on, so the method returns before the backend confirms the
        /// link was removed.
        /// </summary>
        public void UnshareFileOutside(long fileId)
        {
            ThrowOnBadState();
            try
            {
                UserFacade.PublicApiClient.DeleteSharedLinkOutside(fileId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during UnshareFileOutside execution");
                throw;
            }
        }

        /// <summary>
        /// Uploads under an existing parent id with an explicit remote name, then finds the new
        /// file's id by resolving the parent path plus "/" plus that name. With a parent path
        /// ending in ?udir/Docs and the name a.txt, the lookup is for ?udir/Docs/a.txt under the
        /// home prefix.
        /// </summary>
        public long UploadFileEx2(string localPath, long parentId, string remoteFileName, bool encrypt, bool compressPackages, bool forceVss, bool indexFile)
        {
            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException(localPath);
            }

            if (!System.IO.File.Exists(localPath))
            {
                throw new Exception("File does not exist on local path");
            }

            ThrowOnBadState();
            try
            {
                UserFacade.FileUploader.UploadFileAsync(parentId, System.Threading.CancellationToken.None, localPath, encrypt, forceVss, remoteFileName).Wait();
                return GetFileId(GetFilePath(parentId) + "/" + remoteFileName);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during UploadFileEx2 execution");
                throw;
            }
        }

        /// <summary>
        /// Same as Download but takes the file id directly, so no path conversion takes place.
        /// </summary>
        public void Download2(long fileId, string localPath)
        {
            if (String.IsNullOrEmpty(localPath))
            {
                throw new ArgumentNullException("localPath");
            }

            if (System.IO.File.Exists(localPath))
            {
                throw new InvalidOperationException("Podjęto próbę nadpisania istniejącego pliku. Usuń go i spróbuj ponownie.");
            }

            ThrowOnBadState();
            try
            {
                FilePropertiesResponse res = UserFacade.PublicApiClient.GetFileDetails(fileId).Result;
                UserFacade.FileDownloader.GetFileAsync(res.FileId, new System.Threading.CancellationToken(false), localPath, res.Encrypted).Wait();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during Download2 execution");
                throw;
            }
        }

        /// <summary>
        /// Despite the parameter name, localPath is a remote path in either the scheme or the
        /// AppData form. The conversion runs before the try, so its errors are logged by the
        /// converter. An empty conversion result throws ArgumentNullException.
        /// </summary>
        public long GetFileId(string localPath)
        {
            ThrowOnBadState();
            var remotePath = localPath;
            remotePath = remotePath.StartsWith(AppDataId) ? ConvertToAppDataPath(remotePath) : ConvertToRemotePath(remotePath);
            if (string.IsNullOrEmpty(remotePath))
            {
                throw new ArgumentNullException("remotePath");
            }

            try
            {
                return UserFacade.PublicApiClient.GetFileId(remotePath).Result;
            }
            catch (AggregateException ae)
            {
                // Only a failure whose inner message contains "Status Code: NotFound" becomes
                // FileNotFoundException; CreatePath, CreateAppDataPath and UploadFileEx rely on
                // that type to decide when to create folders. Other aggregate failures are
                // rethrown without logging.
                if (ae.InnerException.Message.Contains("Status Code: NotFound"))
                {
                    throw new System.IO.FileNotFoundException(localPath);
                }
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetFileId execution");
                throw;
            }
        }

        /// <summary>
        /// Treats the id as a folder first; when the backend rejects that with a
        /// BackendCommunicationException, it rebuilds the path as a file inside its parent. Other
        /// aggregate failures are rethrown without logging, and any other exception type is logged.
        /// </summary>
        public string GetFilePath(long fileId)
        {
            ThrowOnBadState();
            try
            {
                return GetPathToDirectory(fileId);
            }
            catch (AggregateException ex)
            {
                if (ex.InnerException is BackendCommunicationException)
                {
                    return GetPathToFile(fileId);
                }
                throw;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetFilePath execution");
                throw;
            }
        }

        /// <summary>
        /// Returns AppDataId for the AppData folder itself. Otherwise it skips the root element,
        /// writes ?udir in its place and removes the trailing slash: the chain root, Docs, Sub
        /// gives the home prefix and ?udir/Docs/Sub. For id 0 with an empty chain the result is the
        /// home prefix plus ?udir.
        /// </summary>
        private string GetPathToDirectory(long fileId)
        {
            var descendants = UserFacade.PublicApiClient.GetFilePath(fileId).Result;
            if (UserFacade.RemoteServiceClient.GetAppDataFolderId().Result.Id == fileId) return AppDataId;
            // An empty chain is accepted only for id 0; any other id with no elements throws,
            // which GetFilePath passes on and logs.
            if (descendants.Length == 0 && fileId != 0)
                throw new Exception("Path does not contain any element");
           
            
            var path = "IBARD://?udir/";
            for (var i = 1; i < descendants.Length; i++)
            {
                path = path + descendants[i].Name + "/";
            }
            path = path.Remove(path.LastIndexOf('/'));
            return path;
        }
        /// <summary>
        /// Used when the id is a file: the parent's chain gives the folder part, again with the
        /// root skipped, and the file name is appended without a trailing slash. A file with no
        /// parent ends up directly under ?udir.
        /// </summary>
        private string GetPathToFile(long fileId)
        {
            var path = "IBARD://?udir/";
            FilePropertiesResponse fileInfo = UserFacade.PublicApiClient.GetFileDetails(fileId).Result;
            if (fileInfo.ParentId != null)
            {
                var parentDesc = UserFacade.PublicApiClient.GetFilePath((long)fileInfo.ParentId).Result;
                for (var i = 1; i < parentDesc.Length; i++)
                {
                    path = path + parentDesc[i].Name + "/";
                }
            }
            path = path + fileInfo.Name;
            
            return path;
        }

        /// <summary>
        /// Not supported: throws NotSupportedException for any input.
        /// </summary>
        public bool LogOn(string user, string groupHash)
        {
            throw new NotSupportedException("LogOn(string user, string groupHash)");
        }

        /// <summary>
        /// Requires an existing logon even though it takes its own credentials, which go straight
        /// to the group query; only the group names are returned.
        /// </summary>
        public GroupInfo[] GetGroups(string user, char[] password)
        {
            ThrowOnBadState();
            try
            {
                GroupResponse answer = UserFacade.SpringApiClient.GetUserGroups(user, password).Result;
                List<GroupInfo> result = new List<GroupInfo>();
                foreach (Group g in answer.Groups)
                {
                    result.Add(new GroupInfo { GroupName = g.Name });
                }
                return result.ToArray();
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during GetGroups execution");
                throw;
            }
        }

        /// <summary>
        /// Unlike the three-argument overload, a null user or password throws ArgumentNullException
        /// here instead of returning false; otherwise the call goes to that overload, which reports
        /// its own failures as false.
        /// </summary>
        public bool LogOnEx(string user, char[] password, string groupHash, bool forceGUI = false)
        {
            if (user == null)
            {
                throw new System.ArgumentNullException("user");
            }

            if (password == null)
            {
                throw new System.ArgumentNullException("password");
            }
            
            try
            {
                return LogOnEx(user, password, forceGUI);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during LogOnEx execution");
                throw;
            }
        }

        public void DownloadFileOrFolder(string iBardPath, string localPath)
        {
            ThrowOnBadState();
            try
            {
                // Only a single-file download is done. Download rethrows backend failures, and
                // this catch logs them again.
                Download(iBardPath, localPath);
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "{message}", "Error during DownloadFileOrFolder execution");
                throw;
            }
        }

        /// <summary>
        /// Delegates to LogOnEx with forceGUI false, so it returns false rather than throwing on a
        /// failed logon.
        /// </summary>
        public bool LogOn(string user, char[] password, bool saveCredentials)
        {
            return LogOnEx(user, password);
        }

        /// <summary>
        /// Removes the task by id through the database backup manager; errors are logged without a
        /// message text and rethrown.
        /// </summary>
        public void DeleteDatabaseTask(long taskId)
        {
            ThrowOnBadState();
            try
            {
                UserFacade.DatabaseBackupManager.RemoveBackupTask(taskId);
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike AddDatabaseBackupTask, a ScheduleId of 0 does not select the default schedule:
        /// every non-negative id goes straight to GetDbScheduleApiId. Negative ids are refused
        /// before the logon check, and the new task's id is returned.
        /// </summary>
        public long AddDatabaseBackupTaskv2(DatabaseBackupTask task)
        {
            if (task.ScheduleId < 0)
            {
                throw new ArgumentException("task.ScheduleId");
            }
            
            if (task.TargetRemotePath == null)
            {
                throw new ArgumentNullException("task.TargetRemotePath");
            }

            if (task.InstanceName == null)
            {
                throw new ArgumentNullException("task.InstanceName");
            }

            ThrowOnBadState();
            try
            {
                var scheduleApiId = UserFacade.ScheduleService.GetDbScheduleApiId(task.ScheduleId);

                AddMultiDbTaskAPIModel request = _multiDbTaskMapper.BuildMultiDbTaskCreationRequest(task, scheduleApiId);
                return UserFacade.MultiDbTaskService.AddMultiTask(request, System.Threading.CancellationToken.None).Result;
            }
            catch (Exception ex)
            {
                Logger.Error(ex);
                throw;
            }
        }

        /// <summary>
        /// Not supported: throws NotSupportedException for any input.
        /// </summary>
        public long AddDailySchedule(DailySchedule dailySchedule)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Not supported: throws NotSupportedException for any input.
        /// </summary>
        public long AddWeeklySchedule(WeeklySchedule weeklySchedule)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Runs the handle's start step inside TranslateExceptions; none of the three
        /// authentication methods calls ThrowOnBadState, so they work before LogOnEx.
        /// </summary>
        public void StartAuthentication(int processId)
        {
            ConversionHelper.TranslateExceptions(() =>
            {
                _authenticationHandle.StartAuthentication(processId);
            });
        }

        public void ProcessAuthentication(int handleId)
        {
            ConversionHelper.TranslateExceptions(() =>
            {
                _authenticationHandle.ProcessAuthentication(handleId);
            });
        }

        public void FinalizeAuthentication()
        {
            ConversionHelper.TranslateExceptions(() =>
            {
                _authenticationHandle.EndAuthentication();
            });
        }
    }
}
