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
        /// The names that the synchronization and the database backup give a file's upload.
        /// </summary>
        New = FileUpload, Upload = FileUpload
    }
}
