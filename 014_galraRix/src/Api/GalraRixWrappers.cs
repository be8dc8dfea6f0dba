/*
 * Wraps one service API object for clients of every version. The V2 and V3 classes are the V4
 * wrapper under other names and add only pass-through constructors. Each member forwards its
 * arguments and result unchanged, with no checks, conversion or exception handling of its own. Any
 * exception or null from the underlying object therefore reaches the caller as is.
 */
using galraRix.Api.Structures;

namespace galraRix.Api
{
    /// <summary>
    /// What the API factories hand to a client: the service's API object behind the client's
    /// callback, which the wrapper keeps alive for as long as the client holds the API. Every
    /// call goes to the service's object.
    /// </summary>
    public class IGalraRixWrapperV4 : IGalraRixV4
    {
        private readonly IGalraRixV4 _api;
        /// <summary>
        /// The callback is stored and never read in this class. Holding the reference is what keeps
        /// the callback alive for as long as the wrapper lives.
        /// </summary>
        private readonly IApiCallback _callback;

        /// <summary>
        /// Neither argument is checked. A null api shows up only at the first forwarded call, as a
        /// NullReferenceException.
        /// </summary>
        public IGalraRixWrapperV4(IGalraRixV4 api, IApiCallback callback)
        {
            _api = api;
            _callback = callback;
        }

        public bool LogOn(string user) => _api.LogOn(user);
        /// <summary>
        /// The password char array is handed on as the same reference, and the wrapper neither
        /// copies nor clears it. The default for forceGUI declared here applies to calls made
        /// through the wrapper type; calls through the interface use the interface's own default.
        /// </summary>
        public bool LogOnEx(string user, char[] password, bool forceGUI = false) => _api.LogOnEx(user, password, forceGUI);
        public void LogOff() => _api.LogOff();
        /// <summary>
        /// The listener is registered directly on the underlying object; the wrapper keeps no list
        /// of its own.
        /// </summary>
        public void AddUploadListener(ITransferListener listener) => _api.AddUploadListener(listener);
        public void AddDownloadListener(ITransferListener listener) => _api.AddDownloadListener(listener);
        /// <summary>
        /// Properties are read from the underlying object on every access, not cached.
        /// </summary>
        public AccountInfo AccountInformation => _api.AccountInformation;
        public void Download(string iBardPath, string localPath) => _api.Download(iBardPath, localPath);
        public void UploadFile(string localPath, string remotePath, bool encrypt, bool compressPackages, bool forceVSS) => _api.UploadFile(localPath, remotePath, encrypt, compressPackages, forceVSS);
        public NetFolderInfo GetNetFolder(string path) => _api.GetNetFolder(path);
        public void AddFilesBackupTask(FilesBackupTask task) => _api.AddFilesBackupTask(task);
        public void AddDatabaseBackupTask(DatabaseBackupTask task) => _api.AddDatabaseBackupTask(task);
        public FilesBackupTask[] ListFilesBackupTasks() => _api.ListFilesBackupTasks();
        public DatabaseBackupTask[] ListDatabaseBackupTask() => _api.ListDatabaseBackupTask();
        public NetFolderInfo CreateFolder(NetFolderInfo parent, string name) => _api.CreateFolder(parent, name);
        public NetFolderInfo CreateFolderEx(NetFolderInfo parent, string name, bool defaultEncrypt) => _api.CreateFolderEx(parent, name, defaultEncrypt);
        public void Delete(string path) => _api.Delete(path);
        public void SynchronizeNow(string localPath) => _api.SynchronizeNow(localPath);
        public void SynchronizeDatabaseNow(string instanceName, string databaseName) => _api.SynchronizeDatabaseNow(instanceName, databaseName);
        public NetFolderInfo RootNetFolder => _api.RootNetFolder;
        public NetFileInfo[] ListSubNetFiles(NetFolderInfo folderParent) => _api.ListSubNetFiles(folderParent);
        public NetFolderInfo[] ListSubNetFolders(NetFolderInfo folderParent) => _api.ListSubNetFolders(folderParent);
        public INetItemInfo[] ListSubNetFolderItems(NetFolderInfo folderParent) => _api.ListSubNetFolderItems(folderParent);
        public bool IsLogged => _api.IsLogged;
        public void SetVersionControl(string remotePath, bool enabled) => _api.SetVersionControl(remotePath, enabled);
        public IFileVersion[] ListFileVersions(string remotePath) => _api.ListFileVersions(remotePath);
        public void DownloadFileVersion(string remotePath, long version, string localLocation) => _api.DownloadFileVersion(remotePath, version, localLocation);
        public long GetCurrentFileVersion(string remotePath) => _api.GetCurrentFileVersion(remotePath);
        public DBBackupDetail[] ListExistingDatabaseBackupDetails() => _api.ListExistingDatabaseBackupDetails();
        public void DownloadAsync(string remotePath, string localPath) => _api.DownloadAsync(remotePath, localPath);
        public string[] FindFilesIncluding(string[] parentFiles, string query) => _api.FindFilesIncluding(parentFiles, query);
        public void UploadFileEx(string localPath, string remotePath, bool encrypt, bool compressPackages, bool forceVss, bool indexFile) => _api.UploadFileEx(localPath, remotePath, encrypt, compressPackages, forceVss, indexFile);
        public string GetSpecialFolder(SpecialFileType type, string parameter) => _api.GetSpecialFolder(type, parameter);
        public AccountInfoV2 AccountInformationV2 => _api.AccountInformationV2;
        public string ShareFile(long fileId, string userLogin, bool write, bool read, bool sendEmail) => _api.ShareFile(fileId, userLogin, write, read, sendEmail);
        public void UnshareFile(long fileId, string userLogin) => _api.UnshareFile(fileId, userLogin);
        /// <summary>
        /// The expiration date string and the sharing password array are passed on unchanged, with
        /// no format check here.
        /// </summary>
        public string ShareFileOutside(long fileId, string expirationDate, char[] sharingPassword) => _api.ShareFileOutside(fileId, expirationDate, sharingPassword);
        public void UnshareFileOutside(long fileId) => _api.UnshareFileOutside(fileId);
        /// <summary>
        /// Unlike UploadFileEx, this overload targets the parent folder by id and returns the
        /// underlying object's long result.
        /// </summary>
        public long UploadFileEx2(string localPath, long parentId, string remoteFileName, bool encrypt, bool compressPackages, bool forceVss, bool indexFile) => _api.UploadFileEx2(localPath, parentId, remoteFileName, encrypt, compressPackages, forceVss, indexFile);
        public void Download2(long fileId, string localPath) => _api.Download2(fileId, localPath);
        public long GetFileId(string localPath) => _api.GetFileId(localPath);
        public string GetFilePath(long fileId) => _api.GetFilePath(fileId);
        public bool LogOn(string user, string groupHash) => _api.LogOn(user, groupHash);
        public GroupInfo[] GetGroups(string user, char[] password) => _api.GetGroups(user, password);
        public bool LogOnEx(string user, char[] password, string groupHash, bool forceGUI = false) => _api.LogOnEx(user, password, groupHash, forceGUI);
        public void DownloadFileOrFolder(string iBardPath, string localPath) => _api.DownloadFileOrFolder(iBardPath, localPath);
        /// <summary>
        /// The LogOn overloads differ only by parameters: user alone, user with a group hash, or
        /// user with a password and a flag for saving credentials. Overload resolution picks one by
        /// argument types, and each forwards to the matching member.
        /// </summary>
        public bool LogOn(string user, char[] password, bool saveCredentials) => _api.LogOn(user, password, saveCredentials);
        public void DeleteDatabaseTask(long taskId) => _api.DeleteDatabaseTask(taskId);
        /// <summary>
        /// Returns the underlying object's long result, whereas AddDatabaseBackupTask returns
        /// nothing.
        /// </summary>
        public long AddDatabaseBackupTaskv2(DatabaseBackupTask task) => _api.AddDatabaseBackupTaskv2(task);
        public long AddDailySchedule(DailySchedule dailySchedule) => _api.AddDailySchedule(dailySchedule);
        public long AddWeeklySchedule(WeeklySchedule weeklySchedule) => _api.AddWeeklySchedule(weeklySchedule);
    }

    /// <summary>
    /// Behaves exactly as the V4 wrapper; only the type name differs. A client given this type
    /// still reaches the full V4 member set.
    /// </summary>
    public class IGalraRixWrapperV3 : IGalraRixWrapperV4
    {
        public IGalraRixWrapperV3(IGalraRixV4 api, IApiCallback callback) : base(api, callback)
        {
        }
    }

    /// <summary>
    /// Same as the V3 class: the V4 wrapper under another name.
    /// </summary>
    public class IGalraRixWrapperV2 : IGalraRixWrapperV4
    {
        public IGalraRixWrapperV2(IGalraRixV4 api, IApiCallback callback) : base(api, callback)
        {
        }
    }
}
