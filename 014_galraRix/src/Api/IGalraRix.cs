using System.Runtime.InteropServices;
using galraRix.Api.Structures;

namespace galraRix.Api
{
    /// <summary>
    /// Base COM contract; its GUID is fixed, so members here must never change or move, since later
    /// versions extend it by inheritance.
    /// </summary>
    [ComVisible(true)]
    [Guid("E3C5CB32-8712-4606-8153-8F1454CC097D")]
    public interface IGalraRix
    {
        /// <summary>
        /// Returns false when logon does not succeed rather than throwing.
        /// </summary>
        bool LogOn(string user);
        /// <summary>
        /// Password is a char array so the caller can clear it after the call; forceGUI defaults to
        /// false, but COM clients may have to pass it explicitly.
        /// </summary>
        bool LogOnEx(string user, char[] password, bool forceGUI = false);

        /// <summary>
        /// After this, IsLogged reports false.
        /// </summary>
        void LogOff();

        /// <summary>
        /// Listeners are added, with no matching remove on this interface.
        /// </summary>
        void AddUploadListener(ITransferListener listener);
        void AddDownloadListener(ITransferListener listener);

        /// <summary>
        /// Gets the account information.
        /// </summary>
        /// <value>
        /// The account information.
        /// </value>
        AccountInfo AccountInformation { get; }
        /// <summary>
        /// The first argument is a remote path, the second the local destination.
        /// </summary>
        void Download(string iBardPath, string localPath);
        /// <summary>
        /// Uploads a file.
        /// </summary>
        /// <param name="localPath">The local path.</param>
        /// <param name="remotePath">The remote path.</param>
        /// <param name="encrypt">if set to <c>true</c> [encrypt].</param>
        /// <param name="compressPackages">if set to <c>true</c> [compress packages].</param>
        /// <param name="forceVSS">if set to <c>true</c> [force VSS].</param>
        void UploadFile(string localPath, string remotePath, bool encrypt, bool compressPackages, bool forceVSS);
        /// <summary>
        /// Gets the net folder.
        /// </summary>
        /// <param name="path">The path.</param>
        NetFolderInfo GetNetFolder(string path);
        /// <summary>
        /// Adds the files backup task.
        /// </summary>
        /// <param name="task">The task.</param>
        void AddFilesBackupTask(FilesBackupTask task);
        /// <summary>
        /// Adds the database backup task.
        /// </summary>
        /// <param name="task">The task.</param>
        void AddDatabaseBackupTask(DatabaseBackupTask task);
        /// <summary>
        /// Lists the files backup tasks.
        /// </summary>
        FilesBackupTask[] ListFilesBackupTasks();
        /// <summary>
        /// Lists the database backup task.
        /// </summary>
        DatabaseBackupTask[] ListDatabaseBackupTask();
        /// <summary>
        /// Creates the folder.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        NetFolderInfo CreateFolder(NetFolderInfo parent, string name);
        /// <summary>
        /// Creates the folder with a default encryption setting.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="name">The name.</param>
        /// <param name="defaultEncrypt">if set to <c>true</c> [default encrypt].</param>
        NetFolderInfo CreateFolderEx(NetFolderInfo parent, string name, bool defaultEncrypt);
        /// <summary>
        /// Deletes the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        void Delete(string path);
        /// <summary>
        /// Synchronizes the now.
        /// </summary>
        /// <param name="localPath">The local path.</param>
        void SynchronizeNow(string localPath);
        /// <summary>
        /// Synchronizes the database now.
        /// </summary>
        /// <param name="instanceName">Name of the instance.</param>
        /// <param name="databaseName">Name of the database.</param>
        void SynchronizeDatabaseNow(string instanceName, string databaseName);

        /// <summary>
        /// Gets the root net folder.
        /// </summary>
        /// <value>
        /// The root net folder.
        /// </value>
        NetFolderInfo RootNetFolder { get; }
        /// <summary>
        /// Lists the sub net files.
        /// </summary>
        /// <param name="folderParent">The folder parent.</param>
        NetFileInfo[] ListSubNetFiles(NetFolderInfo folderParent);
        /// <summary>
        /// Lists the sub net folders.
        /// </summary>
        /// <param name="folderParent">The folder parent.</param>
        NetFolderInfo[] ListSubNetFolders(NetFolderInfo folderParent);
        /// <summary>
        /// Lists the sub net folder items.
        /// </summary>
        /// <param name="folderParent">The folder parent.</param>
        INetItemInfo[] ListSubNetFolderItems(NetFolderInfo folderParent);


        /// <summary>
        /// Gets a value indicating whether this instance is logged.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is logged; otherwise, <c>false</c>.
        /// </value>
        bool IsLogged { get; }

        /// <summary>
        /// Turns file versioning on or off for a single remote path.
        /// </summary>
        void SetVersionControl(string remotePath, bool enabled);

        /// <summary>
        /// Lists every stored version; the main version is flagged by IsMainVersion.
        /// </summary>
        IFileVersion[] ListFileVersions(string remotePath);

        /// <summary>
        /// The version argument is a version Id taken from ListFileVersions.
        /// </summary>
        void DownloadFileVersion(string remotePath, long version, string localLocation);

        /// <summary>
        /// Returns the Id of the current version of the remote file.
        /// </summary>
        long GetCurrentFileVersion(string remotePath);

        /// <summary>
        /// Lists details of database backups that already exist.
        /// </summary>
        DBBackupDetail[] ListExistingDatabaseBackupDetails();

        /// <summary>
        /// Downloads a file in background (asynchronously)
        /// </summary>
        /// <param name="remotePath">The remote file to download</param>
        /// <param name="localPath">The local file to write</param>
        /// <remarks>Do not download a large number of files at once to avoid resource problems</remarks>
        void DownloadAsync(string remotePath, string localPath);
    }
}
