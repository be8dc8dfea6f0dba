namespace MSSqlServerBackup {
    /// <summary>
    /// How the request to run one backup task ended.
    /// </summary>
    public enum TRunResult {
        Success,
        Error,
        TaskSuccessfulRunTriggered,
        TaskRunFailed,
        FailedBackupConflictOccuredTaskAlreadyRunning,
        TaskNotExistsOnCloudAnymore,
        TASK_NOT_FOUND_ERROR,
        SQLITE_EXEC_ERROR
    }
}
