/*
 * Holds the strings placed in the SpecificType field of an error body, which refine the broader
 * Type taken from ApiResponseTypes; SpecificErrorResponse pairs, for example, ItemNotFound with
 * ScheduleNotFound, BackupTaskNotFound or DatabaseNotFoundOrAccessDenied. The values are sent as
 * they stand in JSON replies, so renaming a field only changes code, while changing a value
 * changes what callers receive.
 */
namespace ApiControllers.ExceptionFilterStuff.ExceptionTypes
{
    static class ApiResponseSubtypes
    {
        public static readonly string BackupTaskActive = "backupTaskActive";
        public static readonly string DeletingActiveBackupTask = "deletingActiveBackupTask";
        public static readonly string BackupTaskNotActive = "backupTaskNotActive";
        public static readonly string ScheduleNotFound = "scheduleNotFound";
        public static readonly string DuplicateScheduleName = "duplicateScheduleName";
        public static readonly string BackupTaskNotFound = "backupTaskNotFound";
        public static readonly string DatabaseLocked = "databaseLocked";
        /// <summary>
        /// The sent value says "Directory" where the field name says "Folder";
        /// SpecificErrorResponse.FileOrDirectoryNotFound sends this value.
        /// </summary>
        public static readonly string FileOrFolderDoesNotExist = "fileOrDirectoryDoesNotExist";
        public static readonly string ItemExistsInCloud = "itemExistsInCloud";
        public static readonly string InvalidUri = "invalidUri";
        public static readonly string ConnectToPathError = "connectToPathError";
        /// <summary>
        /// Same string as the literal subtype in
        /// SpecificErrorResponse.ConnectionErrorInvalidCredentials, which does not reference this
        /// field.
        /// </summary>
        public static readonly string Auth = "invalidAuthentication";
        public static readonly string SmbError = "smbError";
        public static readonly string FolderContainsBackedUpItem = "folderContainsBackedUpItem";
        /// <summary>
        /// This entry and the three after it are the subtypes of the Postgres responses in
        /// SpecificErrorResponse.
        /// </summary>
        public static readonly string PostgresLocalInstallNotFound = "postgresLocalInstallNotFound";
        public static readonly string PostgresNoCompatibleDumpToolsVersion = "postgresNoCompatibleDumpToolsVersion";
        public static readonly string PostgresDumpToolsInUse = "postgresDumpToolsInUse";
        public static readonly string PostgresDumpToolsCopyFailed = "postgresDumpToolsCopyFailed";
        public static readonly string DatabaseNotFoundOrAccessDenied = "databaseNotFoundOrAccessDenied";
    }
}
