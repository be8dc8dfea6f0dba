/*
 * Reads and manages files on a locally mounted drive for the source-connection interface, and
 * turns most failures into a SourceAccessException tagged with the path involved. GetFileStream
 * chooses between opening the live file directly and asking the ShadowCopyManager for a Volume
 * Shadow Copy working copy. It consults a per-drive cache of VSS support and marks a drive
 * unsupported when the provider fails. Listing and info calls build MountedFileInfo and
 * MountedDirectoryInfo objects that hold a reference back to this connection and call it to
 * refresh themselves or list children.
 */
using System;
using System.Linq;

using System.IO;
using Helpers;

using GarraNia.Paths;
using CoreStructure.TransferTasksManagement;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.FunctionalSubsystems;
using BackupManagement.SourceAccess.VSS;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using CoreStructure.SourceAccess.Exceptions;
using Alphaleonis.Win32.Vss;
using CoreStructure.FunctionalSubsystems.WorkingCopies.WorkingCopyPresenters;
using CoreStructure.Communication.ParsedStreams;
using CoreStructure.FunctionalSubsystems.Meta;

using BackupManagement.SourceAccess.WindowsNetworkConnection;
using GarraNia.Paths.LocalPaths;

namespace BackupManagement.SourceAccess.MountedDriveConnection
{
    public class MountedDriveConnection : MarshalByRefObject, ISourceConnection
    {
        /// <summary>
        /// May be null; then GetFileStream always reads the live file directly.
        /// </summary>
        private readonly ShadowCopyManager _shadowManager;
        /// <summary>
        /// Remembers per drive whether VSS works; GetFileStream reads it before choosing a mode and
        /// writes to it after a provider error.
        /// </summary>
        private readonly IFileSystemInfoCache _fileSystemInfoCache;

        #region Exceptions handling

        /// <summary>
        /// Every Exception is caught, so a SourceAccessException raised by a nested wrapped call,
        /// such as GetStatus inside IsFile, is wrapped a second time by the outer call.
        /// </summary>
        private T TranslateExceptions<T>(IBardLocalPath localPath, Func<T> a)
        {
            try
            {
                return (a.Invoke());
            }
            catch (Exception e)
            {
                throw new SourceAccessException(localPath, e);
            }
        }

        private void TranslateExceptions(IBardLocalPath localPath, Action a)
        {
            try
            {
                a.Invoke();
            }
            catch (Exception e)
            {
                throw new SourceAccessException(localPath, e);
            }
        }

        #endregion

        #region ConstructorDispose

        /// <summary>
        /// Without a shadow manager no shadow copies are ever made, and the connection gets its own
        /// fresh cache.
        /// </summary>
        public MountedDriveConnection()
        {
            _shadowManager = null;
            _fileSystemInfoCache = new FileSystemInfoCache();
        }

        /// <param name="manager">May be null.</param>
        public MountedDriveConnection(ShadowCopyManager manager, IFileSystemInfoCache fileSystemInfoCache)
        {
            _shadowManager = manager;
            _fileSystemInfoCache = fileSystemInfoCache;
        }

        #endregion

        #region FileOperations

        public LocalElementStatus GetStatus(IBardLocalPath element)
        {
            return TranslateExceptions(element, () =>
                {
                    // File.Exists is false for a directory path, so directories fall through to
                    // the second check. A path that neither call reports, including one that
                    // cannot be accessed, yields Nonexistent instead of throwing.
                    if (File.Exists(element.FullPath))
                        return LocalElementStatus.File;
                    if (Directory.Exists(element.FullPath))
                        return LocalElementStatus.Directory;

                    return LocalElementStatus.Nonexistent;
                });
        }

        public void Delete(IBardLocalPath element)
        {
            TranslateExceptions(element, () =>
                {
                    if (File.Exists(element.FullPath))
                    {
                        FileInfo inf = new FileInfo(element.FullPath);
                        // FileInfo.Delete refuses read-only files, so the ReadOnly bit is cleared
                        // first while the other attributes are kept.
                        inf.Attributes = inf.Attributes & (~System.IO.FileAttributes.ReadOnly);
                        inf.Delete();
                        return;
                    }
                    if (Directory.Exists(element.FullPath))
                    {
                        // The recursive delete removes the contents too; a non-recursive call
                        // would throw on a non-empty directory. A path that does not exist is left
                        // alone without error.
                        Directory.Delete(element.FullPath, true);
                    }
                }
            );
        }

        public bool IsFile(IBardLocalPath element)
        {
            return TranslateExceptions(element, () => GetStatus(element) == LocalElementStatus.File);
        }

        public bool IsDirectory(IBardLocalPath element)
        {
            return TranslateExceptions(element, () => GetStatus(element) == LocalElementStatus.Directory);
        }

        public bool Exists(IBardLocalPath element)
        {
            return TranslateExceptions(element, () => GetStatus(element) != LocalElementStatus.Nonexistent);
        }

        public DateTime GetLastWriteTime(IBardLocalPath element)
        {
            return TranslateExceptions(element, () =>
                {
                    return (File.GetLastWriteTime(element.FullPath));
                });
        }

        private bool TryGetOrdinaryFileStream(string filePath, out FileStream fileStream, out DateTime streamModificationTime)
        {
            try
            {
                streamModificationTime = File.GetLastWriteTime(filePath);

                // FileShare.Read admits other readers. The open fails with an IOException when
                // another process holds the file open for writing, which is the locked case a
                // caller can answer with a shadow copy.
                fileStream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                return true;
            }
            catch (FileNotFoundException fne)
            {
                // FileNotFoundException derives from IOException, so this clause must stay above
                // the IOException one; otherwise a missing file would return false and be retried
                // through VSS.
                throw new NotVSSRelatedFileStreamException(filePath, fne);
            }
            catch (IOException)
            {
                // Any other IOException, including a sharing violation or a missing directory,
                // reports failure with a null stream and DateTime.MinValue instead of throwing.
                fileStream = null;
                streamModificationTime = DateTime.MinValue;
                return false;
            }
            catch (Exception e)
            {
                throw new NotVSSRelatedFileStreamException(filePath, e);
            }
        }

        public void CreateFolder(IBardLocalPath localPath)
        {
            // Creates any missing parent folders and does nothing if the folder exists. This call
            // is not wrapped, so its exceptions reach the caller unchanged.
            Directory.CreateDirectory(localPath.FullPath);
        }

        public WorkingCopyHandle GetFileStream(IBardLocalPath filePath, VssUsageMode vssUsage, Guid transferId, ITransferGroup transferGroup, ITransferToken token)
        {
            // When the path is not an IDriveName, the cast throws InvalidCastException outside any
            // translation.
            IDriveName localPath = (IDriveName)filePath;
            VssUsageMode vssUsageFinal = VssUsageMode.PreferVss;
            // Any of these conditions forces direct access whatever was requested. Otherwise a
            // ForceUse or PreferVss request is kept, and any other value leaves the PreferVss
            // default. Example: a supported drive and a VSS-capable manager with a ForceUse
            // request skip the direct open and go straight to a working copy.
            if (_shadowManager == null
                || !_shadowManager.IsVssSupported
                || _shadowManager.Configuration.WhenFileLockedAction == LockedFilesAction.TryIgnoreFail
                || vssUsage == VssUsageMode.NeverUse
                || !_fileSystemInfoCache.IsVssSupported(localPath)
               )
            {
                vssUsageFinal = VssUsageMode.NeverUse;
            }
            else if (vssUsage == VssUsageMode.ForceUse)
            {
                vssUsageFinal = VssUsageMode.ForceUse;
            }
            else if (vssUsage == VssUsageMode.PreferVss)
            {
                vssUsageFinal = VssUsageMode.PreferVss;
            }


            if (vssUsageFinal == VssUsageMode.NeverUse)
            {
                return GetOrdinaryFileStream(filePath);
            }

            // PreferVss tries the live file first and falls through to a shadow copy only when
            // TryGetOrdinaryFileStream returns false, as it does for a locked file.
            if (vssUsageFinal == VssUsageMode.PreferVss)
            {
                FileStream fileStream;
                DateTime streamModificationTime;
                if (TryGetOrdinaryFileStream(filePath.FullPath, out fileStream, out streamModificationTime))
                {
                    return (new WorkingCopyHandle(fileStream, streamModificationTime));
                }
            }

            if (_shadowManager == null || !_shadowManager.IsVssSupported)
            {
                throw new NotVSSRelatedFileStreamException(filePath.FullPath, "No way to access file");
            }

            try
            {
                return _shadowManager.RenewOrCreateNewWorkingCopy(filePath.FullPath, transferId, transferGroup, token);
            }
            catch (VssUnexpectedProviderErrorException)
            {
                // A provider error marks the drive as lacking VSS in the cache, so later calls for
                // that drive take the direct path at the first check. This call then retries
                // directly and throws if the file still cannot be opened.
                _fileSystemInfoCache.SetVssNotSupported(localPath);
                return GetOrdinaryFileStream(filePath);
            }

        }

        /// <summary>
        /// Used when VSS is ruled out: a false result from TryGetOrdinaryFileStream, such as for a
        /// locked file, becomes an exception because no shadow copy will be tried.
        /// </summary>
        private WorkingCopyHandle GetOrdinaryFileStream(IBardLocalPath filePath)
        {
            FileStream fileStream;
            DateTime streamModificationTime;
            if (!TryGetOrdinaryFileStream(filePath.FullPath, out fileStream, out streamModificationTime))
            {
                throw new NotVSSRelatedFileStreamException(filePath.FullPath, "No way to access file");
            }
            return (new WorkingCopyHandle(fileStream, streamModificationTime));
        }

        public void Dispose()
        {
        }

        public string GetMimeType(IBardLocalPath element)
        {
            return (TranslateExceptions(element, () => Extensions.GetMimeType(element.FullPath)));
        }

        public FileAttributes GetAttributes(IBardLocalPath element)
        {
            return (TranslateExceptions(element, () => File.GetAttributes(element.FullPath)));
        }

        public string GetName(IBardLocalPath element)
        {
            return TranslateExceptions(element, () => element.GetFileName());
        }

        public IFSInfo GetInfo(IBardLocalPath element)
        {
            return TranslateExceptions(element, () =>
                {
                    // The status is read once and picks the wrapper type; a nonexistent path gives
                    // null rather than an exception.
                    LocalElementStatus status = GetStatus(element);
                    if (status == LocalElementStatus.File)
                        return new MountedFileInfo(element, status, new FileInfo(element.FullPath), this);
                    if (status == LocalElementStatus.Directory)
                        return new MountedDirectoryInfo(element, status, new DirectoryInfo(element.FullPath), this);
                    return null;
                });
        }

        public IFSInfo[] GetFiles(IBardLocalPath element)
        {
            return TranslateExceptions(element, () =>
                {
                    // ToArray forces the enumeration inside the wrapper, so errors during listing
                    // are translated; a lazy query would raise them later, outside the try. Each
                    // child gets a new DriveName built from its full path.
                    return ((from f in (new DirectoryInfo(element.FullPath)).GetFiles()
                             select new MountedFileInfo(new DriveName(f.FullName), LocalElementStatus.File, f, this)).Cast<IFSInfo>()).ToArray();
                });
        }

        public IFSDirectoryInfo[] GetDirectories(IBardLocalPath element)
        {
            return TranslateExceptions(element, () =>
                {
                    return ((from f in (new DirectoryInfo(element.FullPath)).GetDirectories()
                             select new MountedDirectoryInfo(new DriveName(f.FullName), LocalElementStatus.Directory, f, this)).Cast<IFSDirectoryInfo>()).ToArray();
                });
        }

        public void Move(IBardLocalPath oldElement, IBardLocalPath newElement)
        {
            TranslateExceptions(oldElement, () =>
                {
                    // The status of the source picks the move call. A nonexistent source is
                    // silently ignored, and any failure, including an already existing target, is
                    // reported against the old path.
                    LocalElementStatus status = GetStatus(oldElement);
                    if (status == LocalElementStatus.Directory)
                        Directory.Move(oldElement.FullPath, newElement.FullPath);
                    else if (status == LocalElementStatus.File)
                        File.Move(
                            oldElement.FullPath,
                            newElement.FullPath);
                }
            );
        }

        #endregion

        #region ySpecial

        public bool IsEmpty(IBardLocalPath localPath)
        {
            return TranslateExceptions(localPath, () => NativeMethods.PathIsDirectoryEmpty(localPath.FullPath));
        }

        #endregion

    }

    [Serializable]
    class MountedDirectoryInfo : MountedFileInfo, IFSDirectoryInfo
    {
        public MountedDirectoryInfo(IBardLocalPath localPath, LocalElementStatus status, FileSystemInfo info, MountedDriveConnection connection)
            : base(localPath, status, info, connection) { }

        #region MyRegion

        /// <summary>
        /// Asked of the connection on each read, so it reflects the disk at that moment, not the
        /// moment this object was built.
        /// </summary>
        public bool IsEmpty
        {
            get { return _connection.IsEmpty(_localPath); }
        }

        public override void Refresh()
        {
            // When the path has vanished, only the status is updated; the other fields keep their
            // previous values.
            _status = _connection.GetStatus(_localPath);
            if (_status != LocalElementStatus.Nonexistent)
            {
                FileInfo fileInfo = new FileInfo(_fullPath);
                InitFromRaw(fileInfo, _status);
            }
        }

        public IFSDirectoryInfo[] GetDirectories()
        {
            return (_connection.GetDirectories(_localPath));
        }

        public IFSInfo[] GetFiles()
        {
            return (_connection.GetFiles(_localPath));
        }

        #endregion
    }

    [Serializable]
    class MountedFileInfo : Abstract.AbstractFileInfo
    {
        protected MountedDriveConnection _connection;

        public MountedFileInfo(IBardLocalPath localPath, LocalElementStatus status, FileSystemInfo info, MountedDriveConnection connection)
        {
            _connection = connection;
            _localPath = localPath;
            InitFromRaw(info, status);
        }

        public override void Refresh()
        {
            // The status is re-read from the connection first, and only an existing path reloads
            // the other fields from a fresh FileInfo.
            _status = _connection.GetStatus(_localPath);
            if (_status != LocalElementStatus.Nonexistent)
            {
                FileInfo fileInfo = new FileInfo(_fullPath);
                InitFromRaw(fileInfo, _status);
            }
        }

    }
}
