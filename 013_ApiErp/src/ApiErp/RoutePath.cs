/*
 * Route templates used by the controllers' Route attributes. A {id} segment binds to the action's
 * id parameter. Each constant ending in Path repeats a template with a leading slash, giving the
 * form a request path takes.
 */
namespace ApiErp
{
    public static class RoutePath
    {
        public const string GetSchedules = "backups/schedules";

        /// <summary>
        /// This template differs from DeleteDatabaseBackupTasks only by the trailing status
        /// segment.
        /// </summary>
        public const string GetDatabaseBackupStatus = "backups/database-tasks/{id}/status";
        public const string GetDatabaseBackupStatusWithQueryParams = "backups/database-tasks/status";

        public const string PostToken = "token";
        public const string PostTokenPath = "/token";

        public const string DatabaseBackupTasks = "backups/database-tasks";
        
        public const string MultipleDatabaseBackupTasks = "backups/multiple-database-tasks";

        public const string DeleteDatabaseBackupTasks = "backups/database-tasks/{id}";

        public const string ConnectionTest = "connection-test";
        public const string ConnectionTestPath = "/connection-test";

        public const string WindowsToken = "windows-token";
        public const string WindowsTokenPath = "/windows-token";

        public const string LoginPath = "/login";
        public const string Login = "login";
    }
}
