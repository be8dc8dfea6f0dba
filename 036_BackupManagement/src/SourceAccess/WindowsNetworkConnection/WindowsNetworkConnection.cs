/*
 * Exposes files and folders on an SMB share through ISourceConnection by running its filesystem
 * work on a WindowsNetworkQueue. Each public operation wraps the work in a lambda and passes it to
 * DoWindowsNetworkTyped. That method enqueues the lambda with this connection's credentials,
 * blocks until the task finishes and rethrows any failure as SourceAccessException. The static
 * *Internal helpers do raw System.IO checks without queuing, so they are called from inside
 * passages that are already running. Info objects built here get this connection as their
 * Connection.
 */
using System;
using System.IO;
using BackupManagement.SourceAccess.Abstract;
using CoreStructure.FunctionalSubsystems;
using CoreStructure.FunctionalSubsystems.CredentialsStore;
using CoreStructure.SourceAccess.Exceptions;
using CoreStructure.TransferTasksManagement;
using Helpers;
using GarraNia.Paths.LocalPaths;
using LorvaRex.SourceAccess.WindowsNetworkConnections;
using SchedulerHelper;

namespace BackupManagement.SourceAccess.WindowsNetworkConnection
{
	/// <summary>
	/// Inherits MarshalByRefObject so callers in another AppDomain reach this instance by reference
	/// rather than by copy.
	/// </summary>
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
		/// Runs passage on the queue and blocks the caller until it completes. The path must be an
		/// SmbLocalPath, or the cast throws before anything is queued. Credentials that are not
		/// OrdinaryCredentials reach the queue as null.
		/// </summary>
		internal static T DoWindowsNetworkTyped<T>(Func<SmbLocalPath, T> passage, GarraNia.Paths.IBardLocalPath localPath, WindowsNetworkQueue queue, Credentials credentials, bool retry = false)
		{
			var castedPath = (SmbLocalPath) localPath;
			var task = queue.EnqueueTask(castedPath, a => passage(castedPath), retry, credentials as OrdinaryCredentials);
			task.AsyncWaitHandle.WaitOne(); // should never timeout
			// The task records failures instead of throwing, so the error is rethrown here,
			// wrapped with the accessed path.
			if (task.Error != null)
			{
				throw new SourceAccessException(localPath, task.Error.Message, task.Error);
			}

			// A null result, such as GetInfo on a missing path, makes the passage run a second
			// time directly on this thread, outside the queue. Value-type results are boxed, so
			// they never take this branch.
			if (task.AsyncState == null)
			{
				return passage(castedPath);
			}

			return (T)task.AsyncState;
		}

		public string GetMimeType(GarraNia.Paths.IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a => global::Helpers.Extensions.GetMimeType(element.FullPath), element, _queue, _credentials);
		}

		public FileAttributes GetAttributes(GarraNia.Paths.IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a => File.GetAttributes(element.FullPath), element, _queue, _credentials);
		}

		public string GetName(GarraNia.Paths.IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a => new FileInfo(element.FullPath).Name, element, _queue, _credentials);
		}

		/// <summary>
		/// Files are checked before folders. Anything that is neither, including a path that
		/// File.Exists and Directory.Exists cannot reach, reports Deleted.
		/// </summary>
		internal static LocalElementStatus GetStatusInternal(GarraNia.Paths.IBardLocalPath element)
		{
			if (File.Exists(element.FullPath))
			{
				return LocalElementStatus.File;
			}
			if (Directory.Exists(element.FullPath))
			{
				return LocalElementStatus.Folder;
			}
			return LocalElementStatus.Deleted;
		}

		public LocalElementStatus GetStatus(GarraNia.Paths.IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a => GetStatusInternal(element), element, _queue, _credentials);
		}

		public void Delete(GarraNia.Paths.IBardLocalPath element)
		{
			// Deleting a missing path does nothing and still returns true. Directory.Delete is
			// non-recursive, so a non-empty folder fails and surfaces as SourceAccessException.
			DoWindowsNetworkTyped(a =>
			{
				if (GetStatusInternal(element) == LocalElementStatus.File)
				{
					File.Delete(element.FullPath);
				}
				else if (GetStatusInternal(element) == LocalElementStatus.Folder)
				{
					Directory.Delete(element.FullPath);
				}

				return true;
				}, element, _queue, _credentials);
		}

		/// <summary>
		/// IsFile, IsDirectory and Exists each queue their own GetStatus task.
		/// </summary>
		public bool IsFile(GarraNia.Paths.IBardLocalPath element)
		{
			return GetStatus(element) == LocalElementStatus.File;
		}

		public bool IsDirectory(GarraNia.Paths.IBardLocalPath element)
		{
			return GetStatus(element) == LocalElementStatus.Folder;
		}

		public bool Exists(GarraNia.Paths.IBardLocalPath element)
		{
			return GetStatus(element) != LocalElementStatus.Deleted;
		}

		/// <summary>
		/// GetInfo gives null for a path that is neither file nor folder, so this needs an existing
		/// element.
		/// </summary>
		public DateTime GetLastWriteTime(GarraNia.Paths.IBardLocalPath element)
		{
			return GetInfo(element).LastWriteTime;
		}

		internal static NetworkFileSystemInfo GetInfoInternal(SmbLocalPath element)
		{
			var status = GetStatusInternal(element);
			if (status == LocalElementStatus.File)
			{
				return new NetworkFileSystemInfo(element, new FileInfo(element.FullPath), status);
			}
			if (status == LocalElementStatus.Folder)
			{
				return new NetworkDirectoryInfo(element, new DirectoryInfo(element.FullPath), status);
			}

			return null;
		}

		public IFSInfo GetInfo(GarraNia.Paths.IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				var retVal = GetInfoInternal((SmbLocalPath)element);
				// Casting null gives the lambda a single return type, so T is inferred as
				// AbstractFileInfo.
				if(retVal == null) return(AbstractFileInfo)null;

				retVal.Connection = this;
				return (AbstractFileInfo)retVal;
			}, element, _queue, _credentials);
		}

		internal FileSystemInfo GetRawInfo(SmbLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				var status = GetStatusInternal(element);
				if (status == LocalElementStatus.File)
				{
					return (FileSystemInfo)new FileInfo(element.FullPath);
				}
				if (status == LocalElementStatus.Folder)
				{
					return new DirectoryInfo(element.FullPath);
				}

				return null;
			}, element, _queue, _credentials);
		}

		/// <summary>
		/// Always throws; folders cannot be created through this connection.
		/// </summary>
		public void CreateFolder(GarraNia.Paths.IBardLocalPath localPath)
		{
			throw new NotSupportedException();
		}

		public WorkingCopyHandle GetFileStream(GarraNia.Paths.IBardLocalPath filePath, VssUsageMode forceVSS, Guid transferId, ITransferGroup transferGroup, ITransferToken token)
		{
			return DoWindowsNetworkTyped(path =>
			{
				// For a missing path GetInfoInternal returns null, so this line throws inside the
				// passage and the caller gets a SourceAccessException.
				var remoteFileInfo = GetInfoInternal(path);
				return new WorkingCopyHandle(new WindowsNetworkStream(this, _queue, path, FileMode.Open, FileAccess.Read, FileShare.Read), remoteFileInfo.LastWriteTime);
			}, filePath, _queue, _credentials);
		}

		public void Dispose()
		{
			_queue.DisposeConnection(this);
		}

		public IFSInfo[] GetFiles(GarraNia.Paths.IBardLocalPath element)
		{
			// Passing retry lets an UnauthorizedAccessException trigger a reconnect and one more
			// run. An empty folder gives an empty, non-null array, so it is not rerun.
			return DoWindowsNetworkTyped(a =>
			{
				var rawInfo = new DirectoryInfo(element.FullPath).GetFiles();
				var retVal = new IFSInfo[rawInfo.Length];
				for (int i = 0; i < rawInfo.Length; i++)
				{
					var item = rawInfo[i];
					// Every entry is marked File without a further status check, and its path is
					// the folder path combined with the entry name.
					var conv = new NetworkFileSystemInfo((SmbLocalPath)element.Combine(item.Name), item, LocalElementStatus.File);
					retVal[i] = conv;
					conv.Connection = this;
				}

				return retVal;
			}, element, _queue, _credentials, true);
		}

		public IFSDirectoryInfo[] GetDirectories(GarraNia.Paths.IBardLocalPath element)
		{
			return DoWindowsNetworkTyped(a =>
			{
				var rawInfo = new DirectoryInfo(element.FullPath).GetDirectories();
				var retVal = new IFSDirectoryInfo[rawInfo.Length];
				for (int i = 0; i < rawInfo.Length; i++)
				{
					var item = rawInfo[i];
					var conv = new NetworkDirectoryInfo((SmbLocalPath)element.Combine(item.Name), item, LocalElementStatus.Folder);
					retVal[i] = conv;
					conv.Connection = this;
				}

				return retVal;
			}, element, _queue, _credentials, true);
		}

		public void Move(GarraNia.Paths.IBardLocalPath oldElement, GarraNia.Paths.IBardLocalPath newElement)
		{
			// Only oldElement's share is connected for this passage. A source that is neither file
			// nor folder is left alone without error.
			DoWindowsNetworkTyped(a =>
			{
				// Status is read directly, as this already runs inside a queued passage.
				var status = GetStatusInternal(oldElement);
				if (status == LocalElementStatus.Folder)
				{
					Directory.Move(oldElement.FullPath, newElement.FullPath);
				}
				else if (status == LocalElementStatus.File)
				{
					File.Move(oldElement.FullPath, newElement.FullPath);
				}

				return true;
			}, oldElement, _queue, _credentials);
		}

		public bool IsEmpty(GarraNia.Paths.IBardLocalPath localPath)
		{
			return DoWindowsNetworkTyped(path => NativeMethods.PathIsDirectoryEmpty(path.FullPath), localPath, _queue, _credentials);
		}
	}
}
