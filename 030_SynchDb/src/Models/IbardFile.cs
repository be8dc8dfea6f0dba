/*
 * Entity row for a synchronized file. It maps its columns to the sync interfaces the same way
 * IbardDirectory does, and also stores a hash sum and a nonce, which is exposed as
 * EncryptionNonce. Paths are wrapped when read and stored as FullPath when written, and status is
 * stored as "S" or "I". The containing folder is linked through ParentId and Parent.
 */
using System;
using System.Collections.Generic;

using BaseStructures;
using Newtonsoft.Json;
using GarraNia.Paths;
using Helpers.Logging;

namespace SynchDb.Models
{
    public class IbardFile : SoftDeleteEntity, IMutableSynchronizedFile
    {
        public long Id { get; set; }
        public long? ParentId { get; set; }
        public string LocalPath { get; set; }
        public string RemotePath { get; set; }
        public string Status { get; set; }
        public DateTime ModificationDate { get; set; }
        public long? LastTransferStatus { get; set; }
        public long Revision { get; set; }
        public string HashSum { get; set; }
        public byte[] Nonce { get; set; }
        public long? DatabaseId { get; set; }

        public virtual IbardDirectory Parent { get; set; }

        #region Explicitly implemented IMutableSynchronizedFile

        IBardLocalPath IMutableSynchronizedElement.LocalPath
        {
            get { return IBardLocalPath.Wrap(LocalPath, IbardLogManager.ApplicationWideLogger); }
            set { LocalPath = value.FullPath; }
        }

        IBardLocalPath ISynchronizedElement.LocalPath => ((IMutableSynchronizedElement)this).LocalPath;

        IBardVisualRemotePath IMutableSynchronizedElement.RemotePath
        {
            get { return IBardVisualRemotePath.Wrap(RemotePath); }
            set { RemotePath = value.FullPath; }
        }

        IBardVisualRemotePath IRemoteElement.RemotePath => ((IMutableSynchronizedElement)this).RemotePath;

        DateTime IMutableSynchronizedElement.ModificationDate
        {
            get => ModificationDate;
            set => ModificationDate = value;
        }

        DateTime IRemoteElement.ModificationDate => ModificationDate;

        LastTransferStatus IMutableSynchronizedElement.LastTransferStatus
        {
            // Here a null column reads as the enum value 0. The IRemoteElement view below uses
            // TranslateTransferStatus instead, which maps null to Initial.
            get => (LastTransferStatus)LastTransferStatus.GetValueOrDefault();
            set => LastTransferStatus = (long)value;
        }

        LastTransferStatus IRemoteElement.LastTransferStatus 
            => SynchronizedElementUtils.TranslateTransferStatus(LastTransferStatus);

        SynchronizationStatus IMutableSynchronizedElement.Status
        {
            // Throws through TranslateStatus if Status is null or blank. Only "S" in either case
            // reads as Synchronized.
            get => SynchronizedElementUtils.TranslateStatus(Status);
            set => Status = SynchronizedElementUtils.TranslateStatus(value);
        }

        /// <summary>
        /// Delegates to the mutable view, so both views share one conversion.
        /// </summary>
        SynchronizationStatus ISynchronizedElement.Status => ((IMutableSynchronizedElement)this).Status;

        long IMutableSynchronizedElement.Revision
        {
            get => Revision;
            set => Revision = value;
        }

        long IRemoteElement.Revision => Revision;

        IbardDirectory IMutableSynchronizedElement.Parent
        {
            get => Parent;
            set => Parent = value;
        }

        /// <summary>
        /// Taken from the local path's file name, not from the remote path.
        /// </summary>
        string IRemoteElement.Name => ((IMutableSynchronizedElement)this).LocalPath.GetFileName();

        /// <summary>
        /// Returns the stored Nonce column unchanged.
        /// </summary>
        byte[] ISynchronizedFile.EncryptionNonce => Nonce;

        #endregion
    }
}
