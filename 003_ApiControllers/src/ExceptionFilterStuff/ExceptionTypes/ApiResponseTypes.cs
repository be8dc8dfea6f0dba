/*
 * Holds the strings placed in the Type field of an error body, the broad category that
 * ApiResponseSubtypes values refine. SpecificErrorResponse uses ItemNotFound, OperationConflict
 * and InvalidRequest from here, while its connection and internal errors use literal strings
 * instead. Like the subtypes, these values appear in JSON replies exactly as written.
 */
namespace ApiControllers.ExceptionFilterStuff.ExceptionTypes
{
    static class ApiResponseTypes
    {
        public static readonly string LocalBackupPathNotFound = "localBackupPathNotFound";
        public static readonly string LocalBackupAccessDenied = "localBackupAccessDenied";
        public static readonly string LocalBackupDiskFull = "localBackupDiskFull";
        public static readonly string LocalBackupMoveError = "localBackupMoveError";
        public static readonly string CorruptedPinFlag = "corruptedPinFlag";
        public static readonly string PinNotSet = "pinNotSet";
        public static readonly string PinSetNotAllowed = "pinSetNotAllowed";
        public static readonly string IncorrectCurrentPin = "incorrectCurrentPin";
        public static readonly string MissingCurrentPin = "missingCurrentPin";
        public static readonly string MissingInactivityTime = "missingInactivityTime";
        /// <summary>
        /// Type used by the Postgres dump-tools conflict responses in SpecificErrorResponse.
        /// </summary>
        public static readonly string OperationConflict = "operationConflict";
        public static readonly string ItemNotFound = "itemNotFound";
        /// <summary>
        /// Type of the validation-failure body that SpecificErrorResponse.InvalidRequestData
        /// builds.
        /// </summary>
        public static readonly string InvalidRequest = "invalidRequest";
        public static readonly string ItemAlreadyExists = "itemAlreadyExists";
        public static readonly string CloudCommunicationError = "cloudCommunicationError";
        /// <summary>
        /// Same value as the literal that SpecificErrorResponse.ConnectionError uses.
        /// </summary>
        public static readonly string ConnectionError = "connectionError";
        public static readonly string FeatureLimitReached = "featureLimitReached";
        public static readonly string FeatureRestricted = "featureRestricted";
        public static readonly string TasksCleanupFailed = "tasksCleanupFailed";
        /// <summary>
        /// Unlike the other values, this one ends in "Exception".
        /// </summary>
        public static readonly string VssIsDisabled = "vssIsDisabledException";
        public static readonly string ElementIsAlreadySynchronized = "elementIsAlreadySynchronized";
        public static readonly string Forbidden = "forbidden";
    }
}
