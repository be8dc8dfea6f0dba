/*
 * Gives access to a locally mounted Windows drive through System.IO. Most public operations run
 * inside TranslateExceptions, which wraps any failure in a SourceAccessException tagged with the
 * path. GetFileStream is the main read path. It checks encryption with GetAttributes, impersonates
 * the user's session for encrypted files, chooses a VSS mode, then tries an ordinary read-only
 * open and falls back to a shadow-copy working copy. The shadow manager and the shared file-system
 * info cache hold the VSS state. A provider failure records the drive as unsupported in that
 * cache, and DetermineFinalUsageMode consults that cache on later calls.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Alphaleonis.Win32.Vss;
using BackupManagement.SourceAccess.VSS;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.FunctionalSubsystems.WorkingCopies;
using CoreStructure.FunctionalSubsystems.WorkingCopies.Exceptions;
using CoreStructure.ServiceModels.FileBackup;
using CoreStructure.TransferTasksManagement;
using Helpers.Paths;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;
using NLog;
using CoreStructure.WindowsServices;
using Microsoft.Win32.SafeHandles;

namespace BackupManagement.SourceAccess.MountedDriveConnection
{
	public class MountedDriveConnection : MarshalByRefObject, ISourceConnection
	{
		/// <summary>
		/// This is null when the parameterless constructor is used. DetermineFinalUsageMode then
		/// yields DontUse, and Force mode is refused in GetWorkingCopyFromVSS.
		/// </summary>
		private readonly ShadowCopyManager _shadowManager;
		private readonly IFileSystemInfoCache _fileSystemInfoCache;
		/// <summary>
		/// This is null with the parameterless constructor, so most log calls use the
		/// null-conditional operator.
		/// </summary>
		private readonly ILogger _logger;
		/// <summary>
		/// Used only for encrypted files, in RunImpersonatedIfNeeded; the parameterless constructor
		/// leaves it null.
		/// </summary>
		private readonly IWindowsTokensService _windowsTokensService;

		/// <summary>
		/// When its case-sensitivity flag is set, GetStatus asks this cache instead of File.Exists
		/// and Directory.Exists.
		/// </summary>
		private PathExistenceCheckCache _pathExistenceCheckCache;

		/// <summary>
		/// Turns any exception into SourceAccessException with the path. Nested calls, such as
		/// IsDirectory calling GetStatus, wrap an already wrapped exception a second time.
		/// </summary>
		private T TranslateExceptions<T>(IBardLocalPath localPath, Func<T> a)
		{
			try
			{
				return a();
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
				a();
			}
			catch (Exception e)
			{
				throw new SourceAccessException(localPath, e);
			}
		}


		public MountedDriveConnection()
		{
            _shadowManager = null;
            _fileSystemInfoCache = new FileSystemInfoCache();
            _pathExistenceCheckCache = new PathExistenceCheckCache(false);
		}

        public MountedDriveConnection(ShadowCopyManager manager, IFileSystemInfoCache fileSystemInfoCache, ILogger logger, IWindowsTokensService windowsTokensService)
		{
			_shadowManager = manager;
			_fileSystemInfoCache = fileSystemInfoCache; 
			_logger = logger;
            this._windowsTokensService = windowsTokensService;
            _pathExistenceCheckCache = new PathExistenceCheckCache(false);
		}

        public MountedDriveConnection(ShadowCopyManager manager, IFileSystemInfoCache fileSystemInfoCache, ILogger logger, IWindowsTokensService windowsTokensService, PathExistenceCheckCache pathExistenceCheckCache)
		{
			_shadowManager = manager;
			_fileSystemInfoCache = fileSystemInfoCache;
			_logger = logger;
			this._windowsTokensService = windowsTokensService;
			// A null cache argument becomes a fresh cache with the flag off, the same as in the
			// other constructors.
			_pathExistenceCheckCache = pathExistenceCheckCache ?? new PathExistenceCheckCache(false);
		}

		public LocalElementStatus GetStatus(IBardLocalPath element)
		{
			return TranslateExceptions(element, () =>
			{
                string path = PathPrefixer.AddLongPathPrefixIfNeeded(element.FullPath);
				// File is tested before directory, so a path that is neither reports NotExisting
				// rather than throwing.
				if (_pathExistenceCheckCache.enableBackupCaseSensitivity)
				{
					if (_pathExistenceCheckCache.FileExists(path))
						return LocalElementStatus.LocalFile;
					else
						return _pathExistenceCheckCache.DirectoryExists(path) ? LocalElementStatus.LocalDirectory : LocalElementStatus.NotExisting;
				}
                else
                {
                    if (File.Exists(path))
                        return LocalElementStatus.LocalFile;
                    else
                        return Directory.Exists(path) ? LocalElementStatus.LocalDirectory : LocalElementStatus.NotExisting;
                }
			});
		}

        public void Delete(IBardLocalPath element)
		{
			TranslateExceptions(element, () =>
			{
                // A path that is neither a file nor a directory is a no-op. A file has its
                // read-only bit cleared because FileInfo.Delete refuses read-only files, and a
                // directory is removed recursively with its contents.
                if (File.Exists(element.FullPath))
                {
                    FileInfo fInfo = new FileInfo(element.FullPath);
                    fInfo.Attributes &= ~FileAttributes.ReadOnly;
                    fInfo.Delete();
                }
                else if (Directory.Exists(element.FullPath))
                    Directory.Delete(element.FullPath, true);
            });

        }

        public bool IsDirectory(IBardLocalPath element)
		{
			return TranslateExceptions(element, () => GetStatus(element) == LocalElementStatus.LocalDirectory);
		}

        public bool Exists(IBardLocalPath element)
		{
			return TranslateExceptions(element, () => GetStatus(element) != LocalElementStatus.NotExisting);
		}

        public DateTime GetLastWriteTime(IBardLocalPath element)
		{
			// File.GetLastWriteTime returns a fixed sentinel time for a missing path instead of
			// throwing, so callers cannot rely on an exception here.
			return TranslateExceptions(element, () => File.GetLastWriteTime(element.FullPath));
		}

		/// <summary>
		/// Opens the file read-only with FileShare.Read. A missing file or an unexpected error
		/// throws NotVSSRelatedFileStreamException, and access denied propagates unchanged. Any
		/// other IOException, such as a sharing violation on a locked file or a
		/// DirectoryNotFoundException, returns false with a null stream and MinValue time, which
		/// tells callers to try VSS. The FileNotFoundException catch must stay above the
		/// IOException catch, since it derives from IOException.
		/// </summary>
		private bool TryGetOrdinaryFileStream(string filePath, out FileStream fileStream, out DateTime streamModificationTime)
		{
			try
			{
				streamModificationTime = File.GetLastWriteTime(filePath);
                FileStream _fileStream =  File.Open(PathPrefixer.AddLongPathPrefixIfNeeded(filePath), FileMode.Open, FileAccess.Read, FileShare.Read);
                fileStream = _fileStream;
				return true;
			}
			catch (System.IO.FileNotFoundException e)
			{
				throw new NotVSSRelatedFileStreamException(filePath, e);
			}
			catch (UnauthorizedAccessException)
			{
				throw;
			}
			catch(IOException)
			{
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
            // This is not wrapped in TranslateExceptions, so failures surface as raw System.IO
            // exceptions; an existing folder is left as is.
            Directory.CreateDirectory(localPath.FullPath);
		}

		public WorkingCopyHandle GetFileStream(IBardLocalPath filePath, VssUsageMode vssUsage, Guid transferId, ITransferGroup transferGroup, ITransferToken token)
		{
			// The encryption check runs before the logging try block, so a failure here is thrown
			// without being logged. The result decides whether the open runs under the user's
			// session token.
			bool isNotEncrypted = (GetAttributes(filePath) & FileAttributes.Encrypted) == 0;
			WorkingCopyHandle res;
			try
			{
				res = RunImpersonatedIfNeeded(() =>
				{
					// Every path passed here must also implement IDriveName; otherwise the
					// InvalidCastException is logged and rethrown.
					var castedFilePath = (IDriveName)filePath;
					var finalUsageMode = DetermineFinalUsageMode(castedFilePath, vssUsage);
					if (finalUsageMode == VssUsageMode.DontUse)
					{
						return GetOrdinaryFileStream(filePath);
                    }
                    // In IfNeeded mode the direct open is tried first; only a locked file goes on
                    // to a shadow copy.
                    if (finalUsageMode == VssUsageMode.IfNeeded && (TryGetOrdinaryFileStream(filePath.FullPath, out FileStream stream, out DateTime modTime)))
                    {
                        return new WorkingCopyHandle(stream, modTime);
                    }

                    // Reached in Force mode, or in IfNeeded mode when the direct open returned
                    // false. For example, a file locked by another process gives a
                    // sharing-violation IOException, so the open returns false and execution ends
                    // up here.
                    return GetWorkingCopyFromVSS(filePath, castedFilePath, transferId, transferGroup, token, isNotEncrypted);
                }, isNotEncrypted);
			}
			catch (Exception e)
			{
				// Logs the path and the encryption flag, then rethrows the original exception
				// unchanged.
				_logger?.Error("{message} {filePath} {isNotEncrypted} {ex}","Error while getting file stream", filePath.ToString(), isNotEncrypted, e);
				throw;
			}

			return res;
		}

		/// <summary>
		/// For encrypted files, this sets the system token on the service and runs the action
		/// impersonating the user's session token. If no session token is stored yet, it creates
		/// one first.
		/// </summary>
		private T RunImpersonatedIfNeeded<T>(Func<T> action, bool isNotEncrypted)
		{
			if (isNotEncrypted) return action.Invoke();
			_windowsTokensService.SetSystemToken();
            SafeAccessTokenHandle tokenHandle = _windowsTokensService.GetUserWindowsSessionToken();
            if (tokenHandle != null)
                return System.Security.Principal.WindowsIdentity.RunImpersonated(tokenHandle, action);
            else
            {
                _windowsTokensService.SetUserWindowsSessionToken();
                return System.Security.Principal.WindowsIdentity.RunImpersonated(_windowsTokensService.GetUserWindowsSessionToken(), action);
            }
		}

		/// <summary>
		/// Force skips all support checks. Any missing VSS support, a NeverDoWorkingCopy policy for locked
		/// files or an explicit DontUse yields DontUse; everything else becomes IfNeeded.
		/// </summary>
		private VssUsageMode DetermineFinalUsageMode(IDriveName castedFilePath, VssUsageMode vssUsage)
		{
			if (vssUsage == VssUsageMode.Force)
			{
				return vssUsage;
			}

			if (_shadowManager == null || !_shadowManager.IsVssSupported || !_fileSystemInfoCache.IsVssSupported(castedFilePath) ||
			    _shadowManager.Configuration.WhenFileLockedAction == LockedFilesAction.NeverDoWorkingCopy ||
			    vssUsage == VssUsageMode.DontUse)
			{
				_logger?.Info("{message}", $"VSS is not supported setting VssUsageMode to DontUse was {vssUsage}");
				return VssUsageMode.DontUse;
			}

			return VssUsageMode.IfNeeded;
		}

        private WorkingCopyHandle GetWorkingCopyFromVSS(IBardLocalPath filePath, IDriveName castedFilePath, Guid transferId, ITransferGroup transferGroup, ITransferToken token, bool isNotEncrypted)
		{
			// Force mode arrives here without any support checks, so a missing manager or missing
			// VSS support is rejected at this point.
			if(_shadowManager == null || !_shadowManager.IsVssSupported)
			{
				throw new NotVSSRelatedFileStreamException(filePath.FullPath, "No way to access file"); 
			}
			try
			{
				return _shadowManager.RenewOrCreateNewWorkingCopy(filePath.FullPath, transferId, transferGroup, token, isNotEncrypted);
			}
			catch (VssUnexpectedProviderErrorException e)
			{
				// The drive is marked as lacking VSS, and this call falls back to a direct open.
				// That open still throws if the file is locked.
				_logger.Error("{message}{exception}", "Error while creating working copy via VSS", e);
				_fileSystemInfoCache.SetVssNotSupported(castedFilePath);
				return GetOrdinaryFileStream(filePath);
			}
		}

		/// <summary>
		/// Converts a false from TryGetOrdinaryFileStream into NotVSSRelatedFileStreamException, so
		/// this path either returns a stream or throws.
		/// </summary>
		private WorkingCopyHandle GetOrdinaryFileStream(IBardLocalPath filePath)
		{
            if (!TryGetOrdinaryFileStream(filePath.FullPath, out FileStream stream, out DateTime modTime))
            {
                throw new NotVSSRelatedFileStreamException(filePath.FullPath, "No way to access file");
            }

            return new WorkingCopyHandle(stream, modTime);
        }

		/// <summary>
		/// Holds nothing of its own to release; the injected manager and cache are not disposed
		/// here.
		/// </summary>
		public void Dispose()
		{
		}

		public string GetMimeType(IBardLocalPath element)
		{
			return TranslateExceptions(element, () => Helpers.Extensions.GetMimeType(element.FullPath));
        }

		public FileAttributes GetAttributes(IBardLocalPath element)
		{
            return TranslateExceptions(element, () => File.GetAttributes(PathPrefixer.AddLongPathPrefixIfNeeded(element.FullPath)));
		}

        /// <summary>
        /// Returns null for an NotExisting path instead of throwing.
        /// </summary>
        public IFSInfo GetInfo(IBardLocalPath element)
		{
			return TranslateExceptions(element, () =>
			{
				LocalElementStatus status = GetStatus(element);
				if (status == LocalElementStatus.LocalFile)
				{
					return new MountedFileInfo(element, status, new FileInfo(PathPrefixer.AddLongPathPrefixIfNeeded(element.FullPath)), this);
				}
                if (status == LocalElementStatus.LocalDirectory)
                {
                    return new MountedDirectoryInfo(element, status, new DirectoryInfo(PathPrefixer.AddLongPathPrefixIfNeeded(element.FullPath)), this);
                }
                return null;
			});
		}

        public IFSInfo[] GetFiles(IBardLocalPath element)
		{
			return TranslateExceptions(element, () =>
			{
				// Each child path is rebuilt from the parent plus the bare name and passed through
				// GetInfo, so every entry costs one more status check. An entry that vanishes
				// between the listing and the check leaves a null in the array.
				return Directory.GetFiles(PathPrefixer.AddLongPathPrefixIfNeeded(element.FullPath)).Select(f =>
				{
					var path = element.Combine(Path.GetFileName(f)) as IDriveName;
					Debug.Assert(path != null, "element.Combine(Path.GetFileName(f)) as IDriveName != null");
					return GetInfo((IBardLocalPath)path);
				}).ToArray();
			});
        }

        public IFSDirectoryInfo[] GetDirectories(IBardLocalPath element)
		{
			return TranslateExceptions(element, () =>
			{
				return Directory.GetDirectories(PathPrefixer.AddLongPathPrefixIfNeeded(element.FullPath)).Select(f =>
				{
					var path = element.Combine(Path.GetFileName(f)) as IDriveName;
					Debug.Assert(path != null, "element.Combine(Path.GetFileName(f)) as IDriveName != null");
					// A subdirectory removed between the listing and the check yields null here
					// rather than an exception.
					return (IFSDirectoryInfo)GetInfo((IBardLocalPath)path);
				}).ToArray();
			});
		}

		/// <summary>
		/// Does nothing when the source is NotExisting. Errors are reported against the old path.
		/// </summary>
		public void Move(IBardLocalPath oldElement, IBardLocalPath newElement)
		{
			TranslateExceptions(oldElement, () =>
			{
				LocalElementStatus status = GetStatus(oldElement);
				if (status == LocalElementStatus.LocalDirectory)
					Directory.Move(oldElement.FullPath, newElement.FullPath);
				else if (status == LocalElementStatus.LocalFile)
					File.Move(oldElement.FullPath, newElement.FullPath);
			});
		}

        public bool IsEmpty(IBardLocalPath localPath)
        {
            // Passes the unprefixed full path to the native PathIsDirectoryEmpty declared with the
            // network-connection code.
            return TranslateExceptions(localPath, () => BackupManagement.SourceAccess.WindowsNetworkConnection.NativeMethods.PathIsDirectoryEmpty(localPath.FullPath));
        }
    }
}
