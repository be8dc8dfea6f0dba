/*
 * Refines the base filter's mapping for the SQL Server information endpoints: authentication
 * failures give 401, server connection failures and SQLite errors give 503, missing SMO gives 400,
 * a locked synch database gives 409, and a missing database gives 404 with its name. Any other
 * exception goes to the base mapping, which gives 400 for validation errors and 500 otherwise.
 * Type patterns also match subclasses, and the first matching case wins.
 */
using ApiControllers.ExceptionFilterStuff;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using CoreStructure.Serialization;
using Helpers.Logging;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using MSSqlServerBackup;
using MSSqlServerBackup.Exceptions;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace ApiControllers.SqlServerInformation
{
    class SqlServerInformationExceptionFilter : AgentExceptionFilterBase
    {
        protected override ErrorResponseInformation ProcessException(ExceptionContext context)
        {
            var ex = context.Exception;
            switch (ex)
            {
                case DatabaseAuthenticationException _:
                case SqlServerAuthenticationException _:
                    return new ErrorResponseInformation(401, SpecificErrorResponse.ConnectionErrorInvalidCredentials);

                case ServerConectionFailedException _:
                    return new ErrorResponseInformation(503, SpecificErrorResponse.ConnectionError);

                case SMONotFoundException _:
                    return new ErrorResponseInformation(400, SpecificErrorResponse.SmoNotFound);

                case SynchDatabaseIsLockedException _:
                    return new ErrorResponseInformation(409, SpecificErrorResponse.SynchDatabaseIsLocked);

                // Any exception from System.Data.SQLite is reported as a synch database error.
                case System.Data.SQLite.SQLiteException _:
                    return new ErrorResponseInformation(503, SpecificErrorResponse.SynchDatabaseError);

                case DatabaseNotFoundException databaseNotFound:
                    // The database name from the exception goes into Params as Name.
                    return new ErrorResponseInformation(404, SpecificErrorResponse.DatabaseNotFound(databaseNotFound.DatabaseName));
            }
            // Unmatched exceptions get the base mapping.
            return base.ProcessException(context);
        }
    }
}
