/*
 * Entity row for a synchronized folder. Paths, status and transfer state are stored as plain
 * columns and exposed through explicit interface members that convert them to sync domain types.
 * Paths are wrapped when read and stored as their FullPath when written. Status is stored as "S"
 * or "I" through SynchronizedElementUtils, and a null transfer status reads as Initial. Folders
 * nest through Parent and InverseParent and hold their Files.
 */
using System;
using System.Collections.Generic;
using BaseStructures;
using Helpers.Logging;
using GarraNia.Paths;

namespace SynchDb.Models
{
    public class IbardDirectory : SoftDeleteEntity, IMutableSynchronizedFolder
    {
        public IbardDirectory()
        {
            Files = new HashSet<IbardFile>();
            InverseParent = new HashSet<IbardDirectory>();
        }

        public long Id { get; set; }
        public long? ParentId { get; set; }
        public string LocalPath { get; set; }
        public string RemotePath { get; set; }
        public string Status { get; set; }
        public long? DatabaseId { get; set; }
        public DateTime ModificationDate { get; set; }
        public DateTime? LastChildRemovalDate { get; set; }
        public long? LastTransferStatus { get; set; }
        public long Revision { get; set; }

        /// <summary>
        /// Any value other than zero counts as modified, including null, because a null long? does
        /// not equal 0.
        /// </summary>
        public bool IsModified => LastTransferStatus != 0;

        public virtual IbardDirectory Parent { get; set; }
        public virtual ICollection<IbardFile> Files { get; set; }
        public virtual ICollection<IbardDirectory> InverseParent { get; set; }

        /// <summary>
        /// Returns null rather than an empty sequence, so callers must check it before enumerating.
        /// Child folders and files are reached through InverseParent and Files.
        /// </summary>
        public IEnumerable<IMutableSynchronizedElement> Children => null;

        #region Explicitly implemented IMutableSynchronizedElement

        IBardLocalPath IMutableSynchronizedElement.LocalPath
        {
            get => IBardLocalPath.Wrap(LocalPath, IbardLogManager.ApplicationWideLogger);
            set => LocalPath = value.FullPath;
        }

        /// <summary>
        /// The read-only interface views delegate to the mutable ones, so both apply the same
        /// wrapping.
        /// </summary>
        IBardLocalPath ISynchronizedElement.LocalPath => ((IMutableSynchronizedElement)this).LocalPath;

        IBardVisualRemotePath IMutableSynchronizedElement.RemotePath
        {
            get => IBardVisualRemotePath.Wrap(RemotePath);
            set => RemotePath = value.FullPath;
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
            // TranslateTransferStatus makes a null column read as Initial. The setter stores the
            // enum's numeric value.
            get => SynchronizedElementUtils.TranslateTransferStatus(LastTransferStatus);
            set => LastTransferStatus = (long)value;
        }

        LastTransferStatus IRemoteElement.LastTransferStatus
            => SynchronizedElementUtils.TranslateTransferStatus(LastTransferStatus);

        SynchronizationStatus IMutableSynchronizedElement.Status
        {
            // TranslateStatus throws if the Status column is null or blank, so the row needs a
            // status before this is read. Only "S" in either case reads as Synchronized; any other
            // value reads as Ignored.
            get => SynchronizedElementUtils.TranslateStatus(Status);
            set => Status = SynchronizedElementUtils.TranslateStatus(value);
        }

        SynchronizationStatus ISynchronizedElement.Status =>
            SynchronizedElementUtils.TranslateStatus(Status);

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
        /// The name is the last segment of the local path, not of the remote path.
        /// </summary>
        string IRemoteElement.Name => ((IMutableSynchronizedElement)this).LocalPath.GetFileName();

        #endregion
    }
}
