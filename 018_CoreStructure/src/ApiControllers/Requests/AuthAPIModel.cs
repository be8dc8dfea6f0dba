/*
 * Defines the reason codes reported for invalid request fields, and a credentials model whose
 * Validate collects every missing field before failing once. Checks apply only to SQL Server and
 * Postgres authentication; any other type passes with no checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace ApiControllers.Requests
{
    /// <summary>
    /// Reason codes placed in ValidationInfo.Reason; Validate below uses NOT_PROVIDED.
    /// </summary>
    public static class JsonErrorCodes
    {
        public static readonly string NOT_PROVIDED = "notProvided";
        public static readonly string WHITESPACE_VALUE = "whitespaceValue";
        public static readonly string NOT_SUPPORTED = "notSupported";
        public static readonly string INVALID_VALUE = "invalidValue";
        public static readonly string NOT_ABSOLUTE_PATH = "notAbsolutePath";
    }

    public class AuthAPIModel : IIBardValidate
    {
        public AuthenticationType Type { get; set; }

        public string Login { get; set; }
        public string Password { get; set; }

        /// <summary>
        /// Both fields are checked before throwing, so one exception reports every problem under
        /// componentName. For example, Postgres with Login "  " and Password "" yields two entries:
        /// Login, then Password.
        /// </summary>
        public void Validate(string componentName)
        {
            var validationInfos = new List<ValidationInfo>();

            if (Type == AuthenticationType.SqlServer || Type == AuthenticationType.Postgres)
            {
                if (string.IsNullOrWhiteSpace(Login))
                {
                    validationInfos.Add(new ValidationInfo { FieldName = nameof(Login), Reason = JsonErrorCodes.NOT_PROVIDED });
                }

                // Password only has to be non-empty, so a value made of spaces is accepted, unlike
                // Login.
                if (string.IsNullOrEmpty(Password))
                {
                    validationInfos.Add(new ValidationInfo { FieldName = nameof(Password), Reason = JsonErrorCodes.NOT_PROVIDED });
                }
            }

            if (validationInfos.Any())
            {
                throw new ValidationException(componentName, validationInfos);
            }
        }
    }
}
