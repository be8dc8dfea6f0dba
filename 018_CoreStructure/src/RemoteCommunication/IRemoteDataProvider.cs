/*
 * Contract for reading the remote file tree and account data: files, directory children, remote
 * paths, shared and synchronized roots, file versions, users, groups and subusers, plus logout and
 * a regulations check. It extends IProfileDataProvider, so the same object also manages the
 * avatar. It also extends IDisposable, so whoever holds an instance is expected to dispose of it.
 * Two events report a forcibly closed session and a change in the remote connection state.
 */
using System;
using System.Collections.Generic;
using JalraNia.RemoteCommunication;
using GarraNia.Paths;

namespace CoreStructure.RemoteCommunication
{
	public interface IRemoteDataProvider : IProfileDataProvider, IDisposable
	{
		event EventHandler<EventArgs> SessionForciblyClosed;

		ICollection<IUser> FindUsers(string login, string name, string surname, string city);
		ICollection<long> GetDirectoryChildIds(long dirId);
		DateTime GetDirectoryLastChildRemovalDate(long dirId);
		
		IRemoteFileData GetFile(long fileId);
		IBardVisualRemotePath GetFileRemotePath(long fileId);

		bool IsSynchronizationRoot(long fileId);
		bool IsSharedWithWritePrivilege(long fileId);

		string GetNewestLangVersion();

		DirectoryData GetDirectoryChildren(long dirId);
		/// <summary>
		/// The overload with two arguments returns PartialDirectoryData instead of DirectoryData
		/// and takes a nullable lastFileId. Callers therefore get a different result type depending
		/// on which overload they pick.
		/// </summary>
		PartialDirectoryData GetDirectoryChildren(long dirId, long? lastFileId);
		DirectoryData GetRecentlyModifiedDirectoryChildren(long dirId, DateTime modificationDate);

        IRemoteFileData GetRootDirectory();
		/// <summary>
		/// throwOnNotExists lets the caller choose whether a missing child with that name makes the
		/// call throw.
		/// </summary>
		IRemoteFileData GetChild(long fileId, string fileName, bool throwOnNotExists);
		IRemoteFileData GetRootSharedByUser(string userName, string rootName);
		ICollection<IRemoteFileData> GetRootsSharedByUser(string userLogin);
		ICollection<IRemoteFileData> GetRootsSharedWithUser(string userLogin);
		ICollection<IRemoteSynchronizedFileData> GetSynchronizedRoots();
		ICollection<string> GetUsersSharingBy();
		ICollection<string> GetUsersSharingWith();

		ICollection<string> GetAccountGroups();
		void RefreshAccountGroups();

		ICollection<string> GetAccountSubusers();
		
		ICollection<IRemoteFileVersionData> GetFileVersions(long fileId);

		bool IsCorporateAccount(string userLogin);
		bool IsDatabaseFile(long fileId);

		event EventHandler<RemoteConnectionStateChangedEventArgs> RemoteConnectionStateChanged;
		bool HasSynchronizedDescendant(IBardVisualRemotePath remotePath);
		IEnumerable<IBardVisualRemotePath> GetDescendantSynchronizationRoots(IBardVisualRemotePath overwrittenElementRemotePath);
		void Logout();
		bool IsTwoWaySynchronizationRoot(long fileId);
		ICollection<IRemoteFileData> FindFilesIncluding(long[] parentIds, string query);
		IRemoteFileData GetSpecialFolder(SpecialFileType specialFile, string parameter);
		string CheckRegulations();
	}
}
