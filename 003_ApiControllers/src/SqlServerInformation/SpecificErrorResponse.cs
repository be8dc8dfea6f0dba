/*
 * Builds the error body that the exception filters serialize: one Error object holding a broad
 * Type, an optional SpecificType, a new GUID Id and optional Params. Every static property and
 * factory creates a new instance, so every reply gets its own Id, which AgentExceptionFilterBase
 * also writes to the log. Types come from ApiResponseTypes or literal strings, and subtypes from
 * ApiResponseSubtypes or literals. Null SpecificType and Params are dropped because the filter
 * serializes with NullValueHandling.Ignore.
 */
using ApiControllers.ExceptionFilterStuff;
using ApiControllers.ExceptionFilterStuff.ExceptionTypes;
using ApiControllers.Responses;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ApiControllers.SqlServerInformation
{
    public sealed class SpecificErrorResponse
    {
        public class ErrorInfo
        {
            public string Type { get; set; }
            public string SpecificType { get; set; }
            /// <summary>
            /// Format "D" gives 32 hex digits in hyphenated groups, 36 characters in all.
            /// </summary>
            public string Id { get; set; }

            /// <summary>
            /// Usually an anonymous object, serialized by its runtime shape.
            /// </summary>
            public object Params { get; set; }
        }

        public ErrorInfo Error { get; set; }

        public SpecificErrorResponse(string type, string specificType = null, object parameters = null)
        {
            Error = new ErrorInfo()
            {
                Type = type,
                SpecificType = specificType,
                Id = Guid.NewGuid().ToString("D"),
                Params = parameters
            };
        }

        /// <summary>
        /// Expression-bodied, so each read builds a new response with a new Id; caching it in a
        /// field would make every reply share one Id.
        /// </summary>
        public static SpecificErrorResponse ConnectionErrorInvalidCredentials => new SpecificErrorResponse("connectionError", "invalidAuthentication");
        public static SpecificErrorResponse ConnectionError => new SpecificErrorResponse("connectionError");
        public static SpecificErrorResponse InternalError => new SpecificErrorResponse("internalError");
        public static SpecificErrorResponse SmoNotFound => new SpecificErrorResponse("smoNotFoundError");
        public static SpecificErrorResponse SynchDatabaseIsLocked => new SpecificErrorResponse("synchDatabaseIsLocked");
        public static SpecificErrorResponse SynchDatabaseError => new SpecificErrorResponse("synchDatabaseError");
        public static SpecificErrorResponse PostgresLocalInstallNotFound => new SpecificErrorResponse(ApiResponseTypes.ItemNotFound, ApiResponseSubtypes.PostgresLocalInstallNotFound);
        public static SpecificErrorResponse PostgresNoCompatibleDumpToolsVersion => new SpecificErrorResponse(ApiResponseTypes.OperationConflict, ApiResponseSubtypes.PostgresNoCompatibleDumpToolsVersion);
        public static SpecificErrorResponse PostgresDumpToolsInUse => new SpecificErrorResponse(ApiResponseTypes.OperationConflict, ApiResponseSubtypes.PostgresDumpToolsInUse);
        /// <summary>
        /// Uses the literal "internalError" type together with a Postgres subtype.
        /// </summary>
        public static SpecificErrorResponse PostgresDumpToolsCopyFailed => new SpecificErrorResponse("internalError", ApiResponseSubtypes.PostgresDumpToolsCopyFailed);

        public static SpecificErrorResponse FileOrDirectoryNotFound(string filePath) => new SpecificErrorResponse(ApiResponseTypes.ItemNotFound, ApiResponseSubtypes.FileOrFolderDoesNotExist, new { Path = filePath });

        /// <summary>
        /// When the id equals default(Guid), Params is an empty object instead of one holding Id;
        /// the task variant below does the same.
        /// </summary>
        public static SpecificErrorResponse ScheduleNotFound(Guid scheduleApiId) => new SpecificErrorResponse(ApiResponseTypes.ItemNotFound, ApiResponseSubtypes.ScheduleNotFound, scheduleApiId == default(Guid) ? new { } : new { Id = scheduleApiId });

        public static SpecificErrorResponse MultiDbTaskNotFound(Guid apiId) => new SpecificErrorResponse(ApiResponseTypes.ItemNotFound, ApiResponseSubtypes.BackupTaskNotFound, apiId == default(Guid) ? new { } : new { Id = apiId });

        public static SpecificErrorResponse DatabaseNotFound(string databaseName) => new SpecificErrorResponse(ApiResponseTypes.ItemNotFound, ApiResponseSubtypes.DatabaseNotFoundOrAccessDenied, new { Name = databaseName });

        /// <summary>
        /// Lists each validation error as a Field and Reason pair under invalidOptions, with no
        /// subtype. Select runs lazily during serialization, and a null list throws
        /// ArgumentNullException here, which OnException's catch turns into a 500.
        /// </summary>
        public static SpecificErrorResponse InvalidRequestData(IList<ValidationInfo> validationInfos)
        {
            return new SpecificErrorResponse(ApiResponseTypes.InvalidRequest, parameters: new
            {
                invalidOptions = validationInfos
                .Select(vi => new { Field = vi.FieldName, Reason = vi.Reason })
            });
        }
    }

}
