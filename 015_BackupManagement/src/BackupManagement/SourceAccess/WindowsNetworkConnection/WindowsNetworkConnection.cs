/*
 * Runs filesystem operations on SMB paths by packing each one into a lambda that is queued on a
 * WindowsNetworkQueue with this connection's credentials, then blocking the caller until the
 * queued task signals completion. DoWindowsNetworkTyped is the shared funnel: it casts the path,
 * enqueues, waits, turns a recorded error into SourceAccessException and returns the task's stored
 * result. GetStatusInternal and GetInfoInternal do the actual existence and metadata checks inside
 * the running task. IsDirectory, Exists and GetLastWriteTime reuse GetStatus or GetInfo, and
 * Dispose hands the connection back to the queue.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Authentication;
using BackupManagement.SourceAccess.Abstract;


using CoreStructure;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using Helpers;
using GarraNia.Paths;
using GarraNia.Paths.LocalPaths;

using CoreStructure.Configuration;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.TransferTasksManagement;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
	internal class WindowsNetworkConnection : MarshalByRefObject, ISourceConnection, IDisposable
	{
		private readonly WindowsNetworkQueue _queue;
		private readonly Credentials _credentials;

		internal Credentials ConnectionCredentials => _credentials;

		public WindowsNetworkConnection(WindowsNetworkQueue queue, Credentials credentials)
		{
			_queue = queue;
			_credentials = credentials;
		}

		/// <summary>
		/// The path must be an SmbLocalPath or the cast throws InvalidCastException, and
		/// credentials that are not OrdinaryCredentials reach the queue as null. When retry is
		/// true, GetFiles and GetDirectories let the task reconnect and rerun once after an
		/// UnauthorizedAccessException.
		/// </summary>
		internal static T DoWindowsNetworkTyped<T>(Func<SmbLocalPath, T> passage, IBardLocalPath localPath, WindowsNetworkQueue queue, Credentials credentials, bool retry = false)
		{
			var castedPath = (SmbLocalPath) localPath;

			var t = queue.EnqueueTask(castedPath, a =>
			{
				var result = passage(castedPath); // so that the result doesn't have to be {out}

				return result;
			}, retry,  credentials as OrdinaryCredentials);

			// Blocks the calling thread until Execute has run and set the handle.
			t.AsyncWaitHandle.WaitOne();

			// The original exception is kept as the inner exception so callers see both the path
			// and the cause.
			if (t.Error != null)
				throw new SourceAccessException(localPath, t.Error.Message, t.Error);


			// A null result makes the passage run a second time directly on the calling thread,
			// outside the queue; a missing path in GetInfo takes this route.
			if (t.AsyncState == null)
				return passage(castedPath);

			// Value types such as bool arrive boxed in AsyncState and are unboxed by this cast.
			return (T) t.AsyncState;
		}

		public string GetMimeType(IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a => Helpers.Extensions.GetMimeType(element.FullPath), element, _queue, _credentials);
		}

		/// <summary>
		/// A null configuration or a false flag takes the File/Directory.Exists branch. The
		/// case-sensitive branch returns without probing directory contents.
		/// </summary>
		internal static LocalElementStatus GetStatusInternal(IBardLocalPath element, ProfileConfiguration profileConfiguration)
		{
			

			if (profileConfiguration?.EnableBackupCaseSensitivity == true)
			{
				if (CaseSensitiveCheck.FileExistsCaseSensitive(element.FullPath)) return LocalElementStatus.LocalFile;
				if (CaseSensitiveCheck.DirectoryExistsCaseSensitive(element.FullPath)) return LocalElementStatus.LocalDirectory;
			}
			else
			{
				if (File.Exists(element.FullPath))
					return LocalElementStatus.LocalFile;

				if (Directory.Exists(element.FullPath))
				{
					// Listing the directory forces an access check, so a directory that is visible
					// but unreadable is reported as a credential problem instead of as
					// LocalDirectory.
					try
					{
						var info = new DirectoryInfo(element.FullPath);
						if (info.Exists)
						{
							var _ = info.GetFiles();
							var __ = info.GetDirectories();
						}
					}
					catch (UnauthorizedAccessException _)
					{
						// InvalidCredentialException is not an UnauthorizedAccessException, so the
						// task's retry path skips it and it surfaces as a SourceAccessException.
						throw new InvalidCredentialException();
					}

					return LocalElementStatus.LocalDirectory;
				}
			}

			return LocalElementStatus.NotExisting;
		}

		public LocalElementStatus GetStatus(IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				return GetStatusInternal(element, _queue.configuration);
			}, element, _queue, _credentials);
		}

		/// <summary>
		/// Only a file or a directory is removed and a missing path is a no-op. Directory.Delete is
		/// non-recursive, so a non-empty directory throws and is reported as a
		/// SourceAccessException.
		/// </summary>
		public void Delete(IBardLocalPath element)
		{
			DoWindowsNetworkTyped(a =>
			{
				if (GetStatusInternal(element, _queue.configuration) == LocalElementStatus.LocalFile)
				{
					File.Delete(element.FullPath);
				}
				else if (GetStatusInternal(element, _queue.configuration) == LocalElementStatus.LocalDirectory)
				{
					Directory.Delete(element.FullPath);
				}

				// A non-null result keeps DoWindowsNetworkTyped from running the passage again.
				return true;
			}, element, _queue, _credentials);
		}

		public bool IsDirectory(IBardLocalPath element)
		{
			return GetStatus(element) == LocalElementStatus.LocalDirectory;
		}

		public bool Exists(IBardLocalPath element)
		{
			return GetStatus(element) != LocalElementStatus.NotExisting;
		}

		/// <summary>
		/// For a missing path GetInfo returns null, so this throws NullReferenceException.
		/// </summary>
		public DateTime GetLastWriteTime(IBardLocalPath element)
		{
			return GetInfo(element).LastWriteTime;
		}

		/// <summary>
		/// Returns null when the path is neither a file nor a directory.
		/// </summary>
		internal static LorvaRex.SourceAccess.WindowsNetworkConnections.NetworkFileSystemInfo GetInfoInternal(SmbLocalPath element, ProfileConfiguration profileConfiguration)
		{
	
			var status = GetStatusInternal(element, profileConfiguration);
			if (status == LocalElementStatus.LocalFile)
			{
				return new LorvaRex.SourceAccess.WindowsNetworkConnections.NetworkFileSystemInfo(element, new FileInfo(element.FullPath), status);
			}
			else if (status == LocalElementStatus.LocalDirectory)
			{
				return new LorvaRex.SourceAccess.WindowsNetworkConnections.NetworkDirectoryInfo(element, new DirectoryInfo(element.FullPath), status);
			}

			return null;
		}

		public IFSInfo GetInfo(IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				var info = GetInfoInternal((SmbLocalPath)element, _queue.configuration);
				if (info == null) return null;
				// Attaching this connection lets the returned info object issue further calls
				// through the same queue and credentials.
				info.Connection = this;
				return (AbstractFileInfo) info;
			}, element, _queue, _credentials);
		}


		public void CreateFolder(IBardLocalPath localPath)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// A missing file leaves info null. The resulting NullReferenceException inside the task is
		/// reported as a SourceAccessException. The returned handle carries the last write time
		/// read when the stream was opened.
		/// </summary>
		public WorkingCopyHandle GetFileStream(IBardLocalPath filePath, VssUsageMode forceVSS, Guid transferId, ITransferGroup transferGroup, ITransferToken token)
		{
			return DoWindowsNetworkTyped(path =>
			{
				var info = GetInfoInternal(path, _queue.configuration);
				return new WorkingCopyHandle(new WindowsNetworkStream(this, _queue, path, FileMode.Open, FileAccess.Read, FileShare.Read), info.LastWriteTime);
			}, filePath, _queue, _credentials);
		}

		public void Dispose()
		{
			_queue.DisposeConnection(this);
		}


		/// <summary>
		/// Each child path is built with Combine from the listed name and is linked back to this
		/// connection. An empty directory yields an empty array, which is non-null, so there is no
		/// second run.
		/// </summary>
		public IFSInfo[] GetFiles(IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				var files = new DirectoryInfo(element.FullPath).GetFiles();
				var fsinfos = new IFSInfo[files.Length];

				for (var i = 0; i < files.Length; i++)
				{
					var file = files[i];
					var npath = new LorvaRex.SourceAccess.WindowsNetworkConnections.NetworkFileSystemInfo((SmbLocalPath) element.Combine(file.Name), file, LocalElementStatus.LocalFile);
					fsinfos[i] = npath;
					npath.Connection = this;
				}

				return fsinfos;
			}, element, _queue, _credentials, true);
		}

		public IFSDirectoryInfo[] GetDirectories(IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				var dirs = new DirectoryInfo(element.FullPath).GetDirectories();
				var fsinfos = new IFSDirectoryInfo[dirs.Length];

				for (var i = 0; i < dirs.Length; i++)
				{
					var dir = dirs[i];
					var npath = new LorvaRex.SourceAccess.WindowsNetworkConnections.NetworkDirectoryInfo((SmbLocalPath) element.Combine(dir.Name), dir, LocalElementStatus.LocalDirectory);
					fsinfos[i] = npath;
					npath.Connection = this;
				}

				return fsinfos;
			}, element, _queue, _credentials, true);
		}

		/// <summary>
		/// The share used for the connection is taken from oldElement only, and a source that does
		/// not exist is left untouched without error.
		/// </summary>
		public void Move(IBardLocalPath oldElement, IBardLocalPath newElement)
		{
			DoWindowsNetworkTyped(a =>
			{
				// The status is read directly inside the running task.
				var info = GetStatusInternal(oldElement, _queue.configuration);
				if (info == LocalElementStatus.LocalDirectory)
					Directory.Move(oldElement.FullPath, newElement.FullPath);
				else if (info == LocalElementStatus.LocalFile)
					File.Move(oldElement.FullPath, newElement.FullPath);
				return true;
			}, oldElement, _queue, _credentials);
		}

		public bool IsEmpty(IBardLocalPath localPath)
		{
			// The boxed bool is never null, so the passage is not rerun.
			return DoWindowsNetworkTyped(path => NativeMethods.PathIsDirectoryEmpty(path.FullPath), localPath, _queue, _credentials);
		}


	}
}
