/*
 * Factory for remote action objects. It builds actions that remove, migrate, attach, add and
 * update synchronization roots, act on and fulfil SSN for file and database transfer groups, add
 * folders and files, overwrite files, and run two-way sync updates and commits. It also builds
 * transfer-progress actions and computer-level settings actions. Every method returns an interface
 * type, so callers depend on no concrete action class.
 */
using System;
using System.IO;
using CoreStructure.RemoteCommunication;
using CoreStructure.RemoteCommunication.Actions;
using CoreStructure.TransferTasksManagement;
using CoreStructure.RemoteCommunication.Actions.Synchronize;
using CoreStructure.RemoteCommunication.Actions.Upload;
using CoreStructure.RemoteCommunication.Actions.Modify;
using CoreStructure.RemoteCommunication.Rsync;
using GarraNia.Paths;
using CoreStructure.RemoteCommunication.Actions.Remove;
using CoreStructure.FunctionalSubsystems.Crypt;
using GarraNia.Models;

namespace CoreStructure.RemoteCommunication.Actions
{
	public interface IActionsAbstractFactory
	{

		/// <summary>
		/// Takes the element id plus a sid string.
		/// </summary>
		IRemoveSynchronizationRootAction CreateRemoveSynchronizationRootAction(long elementId, string sid);

		IUpdateSynchronizationRootAction CreateMigrateSynchronizationRootAction(string remotePath, string scheduleName);

		/// <summary>
		/// The file and database variants share a shape. The long is a file id in one and a backup
		/// id in the other, and both carry the transfer group, its detailed status and the
		/// occurrence Guid.
		/// </summary>
		ISSNActRemoteAction CreateFilesSSNActRemoteAction(Guid transferGroup, long fileId, TransferGroupDetailedStatus detailedStatus, Guid occurrenceId);
		ISSNActRemoteAction CreateDbSSNActRemoteAction(Guid transferGroup, long backupId, TransferGroupDetailedStatus detailedStatus, Guid occurrenceId);
		/// <summary>
		/// Only the file fulfillment takes a nullable multi-database occurrence id; the database
		/// variant has none.
		/// </summary>
		ISSNFulfillmentRemoteAction CreateFilesSSNFulfillmentRemoteAction(Guid transferGroup, long fileId, ITransferLogSummary transferLogSummary, Guid? multiDbBackupTaskOccurrenceApiId);
		ISSNFulfillmentRemoteAction CreateDbSSNFulfillmentRemoteAction(Guid transferGroup, long backupId, ITransferLogSummary transferLogSummary);

		/// <summary>
		/// The folder and damaged-file actions need only the parent, name and encryption type. The
		/// regular-file add also carries dates, attributes, content type, a stream and a remote
		/// description.
		/// </summary>
		IAddRemoteAction CreateAddNewFolderAction(long parentId, string fileName, EncryptionType encryptionType);
		IAddRemoteAction CreateEmptyDamagedFileAction(long parentId, string fileName, EncryptionType encryptionType);
		/// <summary>
		/// attributes is a single byte, and the local data arrives as a Stream that the caller
		/// passes in.
		/// </summary>
		IAddRemoteAction CreateAddRegularFileRemoteAction(long parentId, string fileName,
			DateTime localModificationDate, byte attributes, bool folder,
			string contentType, Stream localStream, RemoteFileDescription remoteFileDescription);
		/// <summary>
		/// Overwrite names its target by file id instead of by parent and name.
		/// </summary>
		IUploadRemoteAction CreateOverwriteFileRemoteAction(long overwrittenFileId,
			DateTime newFileLocalModificationDate, byte newFileAttributes, bool newFileIsFolder,
			string newFileContentType, Stream newFileLocalStream, RemoteFileDescription remoteFileDescription);

		IRemoteAction AttachTwoWaySynchronizationRootAction(long elementId);

		IRemoteAction CreateAddTwoWaySynchronizationRootAction(long elementId);

		/// <summary>
		/// Takes both the target and temporary local paths, plus the date of the last transfer
		/// modification.
		/// </summary>
		ITwoWaySynchronizationAction CreateUpdateAction(long elementId,string targetLocalPath, string tmpLocalPath, DateTime lastTransferModificationDate);

		/// <summary>
		/// md5 is a raw byte array, and an MD5 digest is 16 bytes long. The revision and last local
		/// modification date travel with it.
		/// </summary>
		ICommitAction CreateCommitAction(long elementId, IBardLocalPath sourceLocalPath, long revision, DateTime lastLocalModificationDate, byte[] md5);
		/// <summary>
		/// transferredDataAmount measured against transferGroupSize gives the share done; for
		/// example, 250 of 1000 is 25 percent.
		/// </summary>
		ITransferProgressRemoteAction CreateFilesTransferProgressAction(long backupId, long transferGroupSize, long transferredDataAmount);
		ITransferProgressRemoteAction CreateDbsTransferProgressAction(long backupId, long transferGroupSize, long transferredDataAmount);
		/// <summary>
		/// Takes no arguments, unlike the other progress factories.
		/// </summary>
		ITransferProgressRemoteAction CreateGetTransferProgressIntervalAction();
		/// <summary>
		/// Settings actions: a computer name tied to a sid, and the remote-logout flag.
		/// </summary>
		IRemoteAction CreateSetComputerName(string sid, string computerName);
		IRemoteAction CreateSetAllowRemoteLogout(bool allowRemoteLogout);
		/// <summary>
		/// Each pairs a local task id with a schedule Guid, one for file tasks and one for database
		/// tasks.
		/// </summary>
		IRemoteAction CreateUpdateSynchronizationRootAction(long fileTaskId, Guid scheduleGuid);
		IRemoteAction CreateUpdateDatabaseRootAction(long dbTaskId, Guid scheduleGuid);
	}
}
