/*
 * Builds the entries of a folder picker. These are the user's special folders read from the
 * registry, the ready drives when no path is given, and the files and subfolders of a local path
 * or of an SMB or FTP location reached through a source connection. When details are requested,
 * each entry also gets a locked flag (the item or its parent is already tracked in the
 * synchronization database or a backup), a flag for tracked items beneath it, and an encryption
 * flag. Within one listing, files are added before folders. The public methods log any failure and
 * rethrow it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.SystemManagers;
using CoreStructure.SystemManagers.ApiRequests;
using CoreStructure.SystemManagers.ApiResponses;
using Helpers;
using Helpers.Paths;

using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;

using Microsoft.Win32;

using NLog;

using Unity;

namespace HighLevel.Managers.SystemServices
{
    public class DirectoriesService : IDirectoriesService
    {
        private readonly ILogger _logger;
        private readonly ILoggedUserContext _loggedUserContext;
        private readonly ISynchronizationDatabase _syncDb;
        private readonly IDbOptionsProvider _dbOptionsProvider;
        private readonly ISourceAccessManager _sourceAccess;

        /// <summary>
        /// The options provider comes from the container under the registration name shown. Each
        /// CreateOptions result is passed to the sync-database queries, and a single result is
        /// reused for all children of one listing.
        /// </summary>
        public DirectoriesService(
            ILogger logger, 
            ILoggedUserContext loggedUserContext,
            ISynchronizationDatabase syncDb,
            [Dependency("NewEachTimeNoTransaction")] IDbOptionsProvider dbOptionsProvider, 
            ISourceAccessManager sourceAccess)
        {
            _logger = logger;
            _loggedUserContext = loggedUserContext;
            _syncDb = syncDb;
            _dbOptionsProvider = dbOptionsProvider;
            _sourceAccess = sourceAccess;
        }



        /// <summary>
        /// Starts with a MyComputer entry that has an empty path and HasLockedDescendants fixed to
        /// true. It then adds Desktop, Documents and Pictures, in that order, for each value
        /// present under the logged user's Shell Folders key. IsLocked here only asks whether the
        /// folder itself is in the sync database; it does not make the backup check that
        /// IsFolderLocked also makes.
        /// </summary>
        public SpecialDirectoryResponse GetSpecialDirectories()
        {
            try
            {
                var sidUsers = _loggedUserContext.UserSid;
                var specialDirectories = new SpecialDirectoryResponse();
                // Each value under this key holds the absolute path of one shell folder, which is
                // read as a plain string.
                const string shellFoldersKeyMonitoredByRegMon = @"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders";
                specialDirectories.SpecialDirectories.Add(new DirectoryChild
                {
                    Folder = true,
                    SpecialType = SpecialDirectoryEnum.MyComputer,
                    Name = "MyComputer",
                    Path = "",
                    IsLocked = false,
                    HasLockedDescendants = true
                });
                var key = $"{sidUsers}\\{shellFoldersKeyMonitoredByRegMon}";
                using (var subKey = Registry.Users.OpenSubKey(key))
                {
                    var options = _dbOptionsProvider.CreateOptions();

                    // When this SID has no Shell Folders key, the result holds only the MyComputer
                    // entry. A missing single value just skips that folder.
                    if (subKey == null) return specialDirectories;
                    var result = subKey.GetValue("Desktop");
                    if (result != null)
                    {
                        specialDirectories.SpecialDirectories.Add(new DirectoryChild
                        {
                            Folder = true,
                            SpecialType = SpecialDirectoryEnum.Desktop,
                            Name = "Desktop",
                            Path = result.ToString(),
                            IsLocked = _syncDb.FolderExistsInDatabase(result.ToString(), options),
                            HasLockedDescendants = CheckIfHasLockedElements(result.ToString())
                        });
                    }

                    // The Documents folder is stored under the value name Personal, and Pictures
                    // under My Pictures.
                    result = subKey.GetValue("Personal");
                    if (result != null)
                    {
                        specialDirectories.SpecialDirectories.Add(new DirectoryChild
                        {
                            Folder = true,
                            SpecialType = SpecialDirectoryEnum.Documents,
                            Name = "Documents",
                            Path = result.ToString(),
                            IsLocked = _syncDb.FolderExistsInDatabase(result.ToString(), options),
                            HasLockedDescendants = CheckIfHasLockedElements(result.ToString())
                        });
                    }

                    result = subKey.GetValue("My Pictures");
                    if (result != null)
                    {
                        specialDirectories.SpecialDirectories.Add(new DirectoryChild
                        {
                            Folder = true,
                            SpecialType = SpecialDirectoryEnum.Pictures,
                            Name = "Pictures",
                            Path = result.ToString(),
                            IsLocked = _syncDb.FolderExistsInDatabase(result.ToString(), options),
                            HasLockedDescendants = CheckIfHasLockedElements(result.ToString())
                        });
                    }
                }
                
                return specialDirectories;
            }
            catch (Exception error)
            {
                // The error is logged and rethrown, so callers see the original exception and
                // never get a partial list.
                _logger.Error("{message}, {error}", "Error during getting special folders paths", error);
                throw;
            }
        }

        /// <summary>
        /// A null, empty or whitespace path means the top level, which is answered with the ready
        /// drives. Any other path is listed as files, then subfolders. On failure the partly filled
        /// list is dropped, and the exception is logged and rethrown.
        /// </summary>
        public List<DirectoryChild> GetDirectoryChildren(DirectoryChildrenRequest directoryChildrenRequest)
        {
            List<DirectoryChild> directoryChildren = new List<DirectoryChild>();
            try
            {
                if (string.IsNullOrWhiteSpace(directoryChildrenRequest.Path))
                {
                    // The path is empty, it means that we want all possible drives to be congregated
                    AddAnyDriveChildren(directoryChildrenRequest, directoryChildren);
                }
                else
                {
                    AddAnyFileChildren(directoryChildrenRequest,  directoryChildren);
                }

                return directoryChildren;
            }
            catch (Exception ex)
            {
                _logger.Error("{message}, {error}", @"Error during getting folder children", ex);
                throw;
            }
        }

        /// <summary>
        /// The parent's lock state is computed once and handed down to every child. It stays null
        /// when details are off, and the child builders treat null as "no details". The path is
        /// wrapped once to pick the route: SMB or FTP wrappers go through a source connection, and
        /// anything else is read with System.IO after a long-path prefix is added where needed.
        /// </summary>
        private void AddAnyFileChildren(DirectoryChildrenRequest directoryChildrenRequest, List<DirectoryChild> directoryChildren)
        {
                IDbAccessOptions dbOptions = _dbOptionsProvider.CreateOptions();
                bool? isParentLocked = null;
                if (directoryChildrenRequest.IncludeDetails)
                    isParentLocked = IsFolderLocked(directoryChildrenRequest.Path, dbOptions);
                IBardLocalPath iBardLocalPath = IBardLocalPath.Wrap(directoryChildrenRequest.Path, _logger);
                if (IsNetworkLocationPath(iBardLocalPath))
                {
                    AddAnyNetworkConnectionChildren(directoryChildrenRequest, iBardLocalPath,
                        isParentLocked, dbOptions, directoryChildren);
                }
                else
                {
                    // Child paths are built from this possibly prefixed path, so when a prefix is
                    // added it also appears in each returned Path.
                    AddAnyLocalChildrenForPath(directoryChildrenRequest,
                        PathPrefixer.AddLongPathPrefixIfNeeded(directoryChildrenRequest.Path),
                        isParentLocked, dbOptions, directoryChildren);
                }
        }

        /// <summary>
        /// Only drives reporting IsReady are listed, so, for example, a removable drive with no
        /// media is left out. The name drops its backslashes while the path keeps the root: C:\
        /// gives Name C: and Path C:\. With details on, the parent lock is passed as false, so a
        /// drive counts as locked only when its root is itself in the sync database; fresh options
        /// are created for each drive.
        /// </summary>
        private void AddAnyDriveChildren(DirectoryChildrenRequest directoryChildrenRequest, List<DirectoryChild> directoryChildren)
        {
            foreach (var driveInfo in DriveInfo.GetDrives().Where(d=>d.IsReady))
            {
                var driveDirectory = new DirectoryChild
                {
                    Folder = true,
                    SpecialType = SpecialDirectoryEnum.Drive,
                    Name = driveInfo.Name.Trim('\\'),
                    Path = driveInfo.RootDirectory.FullName
                };
                if(directoryChildrenRequest.IncludeDetails)
                    UpdateDirectoryProperties(driveDirectory,  driveInfo.RootDirectory.FullName, 
                        false, _dbOptionsProvider.CreateOptions());
                directoryChildren.Add(driveDirectory);
            }
        }

        /// <summary>
        /// A folder counts as locked when it is tracked as a sync folder or lies inside a backup.
        /// The backup query runs only when the first query returns false.
        /// </summary>
        private bool IsFolderLocked(string path, IDbAccessOptions dbOptions) =>
            _syncDb.FolderExistsInDatabase(path, dbOptions) || 
            _syncDb.DirectoryIsPartOfBackup(path, dbOptions);

        /// <summary>
        /// Only these two wrapper types count as network locations; every other wrapped path is
        /// read as local.
        /// </summary>
        private static bool IsNetworkLocationPath(IBardLocalPath iBardLocalPath) =>
            iBardLocalPath is SmbLocalPath || iBardLocalPath is FtpLocalPath;

        private void AddAnyNetworkConnectionChildren(DirectoryChildrenRequest directoryChildrenRequest,
            IBardLocalPath iBardLocalPath,
            bool? parentDirLocked, IDbAccessOptions dbOptions,
             List<DirectoryChild> directoryChildren)
        {
            ISourceConnection sourceConnection = CreateNetworkLocationSourceConnection(directoryChildrenRequest, iBardLocalPath);
            AddChildrenForAllFiles(iBardLocalPath,
                parentDirLocked, dbOptions, directoryChildren, sourceConnection, 
                directoryChildrenRequest.IncludeDetails);
            AddChildrenForAllDirectories(iBardLocalPath,
                parentDirLocked, dbOptions, directoryChildren, sourceConnection,
                directoryChildrenRequest.IncludeDetails);
        }

        /// <summary>
        /// When the request carries network authentication, its login and password are wrapped as
        /// ordinary credentials for the connection. Otherwise the two-argument overload is used and
        /// no credentials are passed.
        /// </summary>
        private ISourceConnection CreateNetworkLocationSourceConnection(DirectoryChildrenRequest directoryChildrenRequest,
            IBardLocalPath iBardLocalPath) =>
            directoryChildrenRequest.NetworkAuthentication != null ?
                _sourceAccess.CreateConnection(iBardLocalPath, 
                    new OrdinaryCredentials(directoryChildrenRequest.NetworkAuthentication.Login,
                        directoryChildrenRequest.NetworkAuthentication.Password), null) :
                _sourceAccess.CreateConnection(iBardLocalPath, null);

        private void AddAnyLocalChildrenForPath(DirectoryChildrenRequest directoryChildrenRequest,
            string path,
            bool? parentDirLocked, IDbAccessOptions dbOptions,
            List<DirectoryChild> directoryChildren)
        {
            AddChildrenForAllFiles(path,
                parentDirLocked, dbOptions, directoryChildren, directoryChildrenRequest.IncludeDetails);
            AddChildrenForAllDirectories(path,
                parentDirLocked, dbOptions, directoryChildren, directoryChildrenRequest.IncludeDetails);
        }

        /// <summary>
        /// Lists a network location's files through the source connection. Each child takes its
        /// name from the connection's file info and its path from LocalPath.ToString().
        /// </summary>
        private void AddChildrenForAllFiles(IBardLocalPath iBardLocalPath,
            bool? parentDirLocked, IDbAccessOptions dbOptions, List<DirectoryChild> directoryChildren,
            ISourceConnection sourceConnection, bool includeDetails)
        {
            foreach (IFSInfo file in sourceConnection.GetFiles(iBardLocalPath))
            {
                var fileChild = CreateFileChild(parentDirLocked, dbOptions, file, includeDetails);
                directoryChildren.Add(fileChild);
            }
        }

        private DirectoryChild CreateFileChild(bool? parentDirLocked, IDbAccessOptions dbOptions, IFSInfo file, bool includeDetails)
        {
            var fileChild = new DirectoryChild
            {
                Folder = false,
                Name = file.Name,
                Path = file.LocalPath.ToString()
            };
            // Details are filled only when they were requested and a parent lock exists.
            // AddAnyFileChildren sets the two together, so from there both conditions are true or
            // both are false.
            if (includeDetails && parentDirLocked != null)
                UpdateFileProperties(fileChild, file.LocalPath.ToString(), parentDirLocked.Value, dbOptions);
            return fileChild;
        }

        private void AddChildrenForAllDirectories(IBardLocalPath iBardLocalPath,
            bool? parentDirLocked, IDbAccessOptions dbOptions,
            List<DirectoryChild> directoryChildren, ISourceConnection sourceConnection, bool includeDetails)
        {
            foreach (var directory in sourceConnection.GetDirectories(iBardLocalPath))
            {
                // Junction detection here reads the attributes reported by the connection. A
                // junction is logged and skipped, so it is not offered in the picker.
                if (Helpers.JunctionHelper.IsOsCompatibilityJunction(directory.Attributes))
                {
                    _logger.Info("{message} {folderPath}", "Skipping OS compatibility junction in folder picker", directory.LocalPath.FullPath);
                    continue;
                }

                var directoryChild = CreateDirectoryChild(parentDirLocked, dbOptions, directory, includeDetails);
                directoryChildren.Add(directoryChild);
            }
        }

        private DirectoryChild CreateDirectoryChild(bool? parentDirLocked, IDbAccessOptions dbOptions, IFSDirectoryInfo directory,
            bool includeDetails)
        {
            var dirPath = directory.LocalPath.ToString();
            var directoryChild = new DirectoryChild
            {
                Folder = true,
                Name = directory.Name,
                Path = dirPath
            };
            if (includeDetails && parentDirLocked != null)
                UpdateDirectoryProperties(directoryChild, dirPath, parentDirLocked.Value, dbOptions);
            return directoryChild;
        }

        /// <summary>
        /// Directory.GetFiles returns full paths, so each file arrives rooted and Path.Combine
        /// returns it unchanged. For example, path C:\Data and file C:\Data\a.txt give
        /// C:\Data\a.txt both here and in CreateFileChild, where Name becomes a.txt.
        /// </summary>
        private void AddChildrenForAllFiles(string path,
            bool? parentDirLocked, IDbAccessOptions dbOptions, List<DirectoryChild> directoryChildren,
            bool includeDetails)
        {
            foreach (var file in Directory.GetFiles(path))
            {
                var fileChild = CreateFileChild(Path.Combine(path, file), parentDirLocked, dbOptions, file, includeDetails);
                directoryChildren.Add(fileChild);
            }
        }

        private DirectoryChild CreateFileChild(string path, bool? parentDirLocked, IDbAccessOptions dbOptions,
            string file,
            bool includeDetails)
        {
            var filePath = Path.Combine(path, file);
            var fileChild = new DirectoryChild
            {
                Folder = false,
                Name = Path.GetFileName(file),
                Path = filePath
            };
            if (includeDetails && parentDirLocked != null)
                UpdateFileProperties(fileChild, filePath, parentDirLocked.Value, dbOptions);
            return fileChild;
        }

        private void AddChildrenForAllDirectories(string path,
            bool? parentDirLocked, IDbAccessOptions dbOptions,
            List<DirectoryChild> directoryChildren, bool includeDetails)
        {
            foreach (var directory in Directory.GetDirectories(path))
            {
                // A junction check that throws is logged and counted as "not a junction", so that
                // folder is still listed.
                if (IsOsCompatibilityJunction(directory))
                {
                    _logger.Info("{message} {folderPath}", "Skipping OS compatibility junction in folder picker", directory);
                    continue;
                }

                var directoryChild = CreateDirectoryChild(path, parentDirLocked, dbOptions, directory, includeDetails);
                // Compares with the Desktop folder of the account running this process, using an
                // exact, case-sensitive string match. Only a child whose path string is identical
                // to that folder path gets the Desktop type.
                if (directoryChild.Path == Environment.GetFolderPath(Environment.SpecialFolder.Desktop))
                {
                    directoryChild.SpecialType = SpecialDirectoryEnum.Desktop;
                }
                directoryChildren.Add(directoryChild);
            }
        }

        private DirectoryChild CreateDirectoryChild(string path, bool? parentDirLocked, IDbAccessOptions dbOptions, string directory,
            bool includeDetails)
        {
            var dirPath = Path.Combine(path, directory);
            var directoryChild = new DirectoryChild
            {
                Folder = true,
                Name = Path.GetFileName(directory),
                Path = dirPath
            };
            if (includeDetails && parentDirLocked != null)
                UpdateDirectoryProperties(directoryChild, dirPath, parentDirLocked.Value, dbOptions);
            return directoryChild;
        }

        /// <summary>
        /// Reports whether the sync database tracks any directory, or failing that any file, under
        /// the given path. The file query runs only when the directory query finds nothing. This
        /// method creates its own options instead of using the listing's.
        /// </summary>
        private bool CheckIfHasLockedElements(string path)
        {
            var options = _dbOptionsProvider.CreateOptions();
            var containsLockedElements = false;
            if (_syncDb.PathContainsDirectory(path, options))
            {
                containsLockedElements = true;
            }
            else if (_syncDb.PathContainsFile(path, options))
            {
                containsLockedElements = true;
            }

            return containsLockedElements;
        }

        /// <summary>
        /// Reads the Encrypted file attribute. Any failure, such as a file that has vanished or
        /// denied access, is logged and reported as not encrypted, so one bad entry does not stop
        /// the listing.
        /// </summary>
        private bool IsFileEncrypted(string filePath)
        {
            try
            {
                return new FileInfo(filePath).Attributes.HasFlag(FileAttributes.Encrypted);
            }
            catch (Exception ex)
            {
                LogEncryptionReadError(filePath, ex);
                return false;
            }
        }

        private void LogEncryptionReadError(string filePath, Exception ex) => 
            _logger.Error("{message} {filePath} {exception}", "Error checking encryption status", filePath, ex);

        private bool IsFolderEncrypted(string folderPath)
        {
            try
            {
                return new DirectoryInfo(folderPath).Attributes.HasFlag(FileAttributes.Encrypted);
            }
            catch (Exception ex)
            {
                LogEncryptionReadError(folderPath, ex);
                return false;
            }
        }

        private bool IsOsCompatibilityJunction(string folderPath)
        {
            try
            {
                return Helpers.JunctionHelper.IsOsCompatibilityJunction(new DirectoryInfo(folderPath).Attributes);
            }
            catch (Exception ex)
            {
                _logger.Error("{message} {folderPath} {exception}", "Error checking junction status", folderPath, ex);
                return false;
            }
        }

        /// <summary>
        /// A locked parent makes the child locked without a database query, because || stops at the
        /// first true: a parent value of true skips FolderExistsInDatabase. Locked descendants are
        /// looked up for every folder regardless of the parent, each time with fresh options.
        /// </summary>
        private void UpdateDirectoryProperties(DirectoryChild newDirectoryChild, string pathToSubDir, bool parentDirLocked,
            IDbAccessOptions dbOptions)
        {
            newDirectoryChild.HasLockedDescendants = CheckIfHasLockedElements(pathToSubDir);
            newDirectoryChild.IsLocked = parentDirLocked || _syncDb.FolderExistsInDatabase(pathToSubDir,
                dbOptions);
            newDirectoryChild.IsEncrypted = IsFolderEncrypted(pathToSubDir);
        }

        /// <summary>
        /// A file has no descendants, so that flag is always false. IsLocked follows the same
        /// parent-first rule as for folders but asks FileExistsInDatabase instead.
        /// </summary>
        private void UpdateFileProperties(DirectoryChild newDirectoryChild, string pathToFile, bool parentDirLocked,
            IDbAccessOptions dbOptions)
        {
            newDirectoryChild.HasLockedDescendants = false;
            newDirectoryChild.IsLocked = parentDirLocked || _syncDb.FileExistsInDatabase(pathToFile,
                dbOptions);
            newDirectoryChild.IsEncrypted = IsFileEncrypted(pathToFile);
        }
    }
}
