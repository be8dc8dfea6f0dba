using System;

namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// Represents the type of user operation that invoked the tasks.
    /// </summary>
    public enum TransferAction
    {
        /// <summary>
        /// The attribute marks only Archivization as obsolete.
        /// </summary>
        [Obsolete("W nowym kliencie do wywalenia - pozostalosc po starej funkcjonalnosci")]
        Archivization, Synchronization, Copy, Recover,
        ExecuteLocally,
        FileUpload, FolderUpload, FilesUpdate, FolderUpdate, SynchronizedBackup,
        /// <summary>
        /// The synchronization's name for the tasks of a root's backup, whose uploads the local
        /// database records, and the database backup's name for the upload of its dump.
        /// </summary>
        New = SynchronizedBackup, Upload = FileUpload
    }
}
