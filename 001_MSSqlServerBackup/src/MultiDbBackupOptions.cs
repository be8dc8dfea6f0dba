/*
 * Holds concurrency limits for multi-database backups and workflows, each derived from the
 * processor count, plus a runner flag. The values are computed once per process, and the static
 * constructor logs each of them on first use of the class.
 */
namespace MSSqlServerBackup
{
    using System;
    using Helpers.Logging;

    public static class MultiDbBackupOptions
    {
        /// <summary>
        /// Static field initializers run before the static constructor body, so the fields declared
        /// below already hold their values when they are logged here.
        /// </summary>
        static MultiDbBackupOptions()
        {
            IbardLogManager.ApplicationWideLogger.Info(
                "{message} {name} {value}",
                "Multi db backup option value logs",
                nameof(USER_WIDE_MAX_CONCURRENT_DB_DUMPS),
                USER_WIDE_MAX_CONCURRENT_DB_DUMPS);

            IbardLogManager.ApplicationWideLogger.Info(
                "{message} {name} {value}",
                "Multi db backup option value logs",
                nameof(USER_WIDE_MAX_CONCURRENT_DB_BACKUP_SENDINGS),
                USER_WIDE_MAX_CONCURRENT_DB_BACKUP_SENDINGS);

            IbardLogManager.ApplicationWideLogger.Info(
                "{message} {name} {value}",
                "Multi db backup option value logs",
                nameof(MULTI_DB_TASK_MAX_CONCURRENT_DB_BACKUP_TASKS),
                MULTI_DB_TASK_MAX_CONCURRENT_DB_BACKUP_TASKS);

            IbardLogManager.ApplicationWideLogger.Info(
                "{message} {name} {value}",
                "Multi db backup option value logs",
                nameof(WORKFLOW_SERVER_MAX_WORKFLOWS),
                WORKFLOW_SERVER_MAX_WORKFLOWS);

            IbardLogManager.ApplicationWideLogger.Info(
                "{message} {name} {value}",
                "Multi db backup option value logs",
                nameof(RUN_USING_SYNC_RUNNER),
                RUN_USING_SYNC_RUNNER);
        }

        /// <summary>
        /// Uses integer division with a floor of 2. For example, 8 cores give 4, and 3 cores give
        /// 3/2 = 1, raised to 2. One core also gives 2. The next two limits use the same formula.
        /// </summary>
        public static readonly int USER_WIDE_MAX_CONCURRENT_DB_DUMPS = Math.Max(2, Environment.ProcessorCount / 2);

        public static readonly int USER_WIDE_MAX_CONCURRENT_DB_BACKUP_SENDINGS = Math.Max(2, Environment.ProcessorCount / 2);

        public static readonly int MULTI_DB_TASK_MAX_CONCURRENT_DB_BACKUP_TASKS = Math.Max(2, Environment.ProcessorCount / 2);

        /// <summary>
        /// Twice the per-user limit, for example 8 for 8 cores and never below 4.
        /// </summary>
        internal static readonly int WORKFLOW_SERVER_MAX_WORKFLOWS = (Math.Max(2, Environment.ProcessorCount / 2) * 2);

        internal static readonly bool RUN_USING_SYNC_RUNNER = true;
    }
}
