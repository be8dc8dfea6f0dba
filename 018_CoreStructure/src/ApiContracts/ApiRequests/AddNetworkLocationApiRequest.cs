/*
 * Holds an incoming network-location backup request and checks it through
 * IbardValidatableModelBase. DoValidate records errors for a missing Scope or ScheduleSettings, a
 * blank Name and a blank network address in the shared error list, and the base Validate then
 * throws them all together. NetworkAuthentication carries a login and password or another
 * authentication type, and AddNetworkLocationBackupRequest reads it when building the backup
 * request.
 */
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;
using ApiControllers;
using ApiControllers.Requests;
using Helpers.Enums;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class AddNetworkLocationApiRequest : IbardValidatableModelBase
    {
        public string Name { get; set; }
        public FilesScopeApiModel Scope { get; set; }
        public bool Encrypted { get; set; }


        public ApiContracts.ApiRequests.MultiDbTask.ScheduleAPIModel ScheduleSettings { get; set; }

        public NetworkAuthentication Authentication { get; set; }

        public FileFilterApiModel Filter { get; set; }

        public FileBackupTarget Target { get; set; }


        public RetentionApiModel Retention { get; set; }

        public CoreStructure.ApiContracts.ApiRequests.Settings.NotificationsSettings Notifications { get; set; }

        public string Description { get; set; }
        public bool? Vss { get; set; }

        protected override void DoValidate()
        {
            ValidateNotNullAndAddErrors(Scope, nameof(Scope));
            ValidateNotNullAndAddErrors(ScheduleSettings, nameof(ScheduleSettings));

            // A ValidationException is built here only to reuse its error list, and nothing is
            // thrown.
            if (string.IsNullOrWhiteSpace(Name)) errorList.AddRange(new ValidationException(string.Empty, nameof(Name), JsonErrorCodes.NOT_PROVIDED)._validationErrors);
            // This check can add a second error for the same scope. A Paths scope whose paths are
            // valid still fails here on a blank NetworkAddress. A non-Paths scope missing both
            // protocol and address gives a Protocol error from Scope.Validate plus this one.
            if (Scope != null && string.IsNullOrWhiteSpace(Scope.NetworkAddress)) errorList.AddRange(new ValidationException(string.Empty, nameof(Scope.NetworkAddress), JsonErrorCodes.NOT_PROVIDED)._validationErrors);
        }
    }

    public class NetworkAuthentication
    {
        public NetworkAuthenticationType Type { get; set; }

        public string Login { get; set; }

        public string Password { get; set; }

        public NetworkAuthentication() { }

        /// <summary>
        /// Sets Type to Credentials. The parameterless constructor leaves Type at its enum default.
        /// </summary>
        public NetworkAuthentication(string login, string password)
        {
            Type = NetworkAuthenticationType.Credentials;
            Login = login;
            Password = password;
        }
    }

    public class NetworkLocationScope
    {
        public ScopeType Type { get; set; }
    }
}
