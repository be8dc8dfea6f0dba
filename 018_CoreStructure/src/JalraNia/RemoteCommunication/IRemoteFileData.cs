/*
 * Read-only contracts for describing a remote file or folder: identity and parent, timestamps,
 * size and attributes, synchronization and sharing flags, recovery state, encryption and
 * special-folder kind. ICachedRemoteFileData adds a cache status to the same record. ISharedTo,
 * ISharedByLink and ISharingInfo hold the sharing details that the record refers to. The enums
 * give the fixed sets of values that some of these properties take.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CoreStructure.FunctionalSubsystems.Crypt;

namespace JalraNia.RemoteCommunication
{
	public enum RemoteFileCacheStatus
	{
		SubdirsValid,
		SubdirsInvalid,
	}
	
	public enum FileInfoType
	{
		/// <summary>
		/// Values are numbered implicitly, so IsSynchronized is 0 and None is 3, the last member. A
		/// default-initialized FileInfoType therefore reads as IsSynchronized, not None.
		/// </summary>
		IsSynchronized, IsSynchronizationRoot, IsSynchronizedAndIsSynchronizationRoot, None
	}

	/// <summary>
	/// Backed by a byte, so every value must fit in 0 to 255. NotApplicable is pinned to 0, and the
	/// others follow as 1 to 5 in declaration order.
	/// </summary>
	public enum DatabaseFileRecoveryState : byte
	{
		NotApplicable			= 0,
		Correct,
		MainDamaged,
		PartDamaged,
		Absent,
		PartDamagedWithOldVersion
	}

	public enum SpecialFileType
	{
		NotApplicable,
		RootDir,
		HomeDir,
		MobileDir,
		SyncDir,
		AppDataDir,
		Other
	}

	public interface ICachedRemoteFileData : IRemoteFileData
	{
		RemoteFileCacheStatus CacheStatus { get; }
	}

	public interface IRawSharedTo
	{
		List<long> UserIds { get; set; }
		List<string> Emails { get; set; }
	}

	public interface IRemoteFileData
	{
		long Id { get; }
		long? ParentId { get; }
		bool IsParentSpecified { get; }
		DateTime? LastChildRemovalDate { get; }
		string Name { get; }
		DateTime? AdditionDate { get; }
		DateTime? DeleteDate { get; }
		DateTime LastModificationDate { get; }
		DateTime? LocalModificationDate { get; }
		bool IsDamaged { get; }
		FileAttributes Attributes { get; }
		long Size { get; }
		bool IsFolder { get; }
		bool IsSynchronized { get; }
		bool IsSynchronizationRoot { get; }
		bool HasWritePrivilege { get; }
		bool IsSharingRoot { get; }
		bool IsVersioned { get; }
		long Revision { get; }
		ISharingInfo SharedBy { get; }
		DatabaseFileRecoveryState RecoveryState { get; }
		EncryptionType Encryption { get; }
		SpecialFileType SpecialType { get; }

		ISharedTo SharedTo { get; }
		ISharedByLink SharedByLink { get; }
		bool SharedViaFtp { get; }
	}

	public interface ISharedByLink
	{
		long SharedId { get; set; }
		string UrlHash { get; set; }
		bool HasPassword { get; set; }
		DateTime ExpirationDate { get; set; }
	}

	public interface ISharedTo
	{
		List<ISharingInfo> SharedToInfos { get; set; }
		List<string> Emails { get; set; }
	}

	public interface ISharingInfo
	{
		string Email { get; set; }
		string SSOUserHash { get; set; }
		long UserId { get; set; }
	}
}
