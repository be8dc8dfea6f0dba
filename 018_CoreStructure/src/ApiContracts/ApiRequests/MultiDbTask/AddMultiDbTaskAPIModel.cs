/*
 * Request model for creating or updating a multi-database backup task, validated through
 * IbardValidatableModelBase. The sealed DoValidate checks Authentication first, then Server,
 * Scope, ScheduleSettings and Retention, and collects every failure. Subclasses can replace only
 * the authentication check. Name, Filter and PostgresConfig are not validated here.
 */
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Enums;
using Newtonsoft.Json;

namespace CoreStructure.ApiContracts.ApiRequests.MultiDbTask
{
    public class AddMultiDbTaskAPIModel : IbardValidatableModelBase
    {
        public string Name { get; set; }
        public ServerInfo Server { get; set; }
        public AuthAPIModel Authentication { get; set; }
        public ScopeAPIModel Scope { get; set; }
        public bool Encrypted { get; set; }
        public int BackupsNb { get; set; }
        public string LocalBackupPath { get; set; }
        public bool DeleteMissingDatabasesFromTask { get; set; }
        public bool DbIntegrityCheck { get; set; }
        public bool DbIsZeroCheck { get; set; }
        public ScheduleAPIModel ScheduleSettings { get; set; }
        public RetentionApiModel Retention { get; set; }

        /// <summary>
        /// Json.NET skips this property, so JSON input cannot set it and it keeps its IBARD
        /// default.
        /// </summary>
        [JsonIgnore]
        public TaskSource TaskSource { get; set; } = TaskSource.IBARD;

        public string Description { get; set; }

        public DatabaseFilterApiModel Filter { get; set; }
        public PostgresConfigApiModel PostgresConfig { get; set; }

        public NotificationsSettings Notifications { get; set; }

        /// <summary>
        /// Validate does not call this, and a null Name stays null.
        /// </summary>
        public void TrimWhitespaceCharacters()
        {
            Name = Name?.Trim();
        }

        /// <summary>
        /// Virtual so that a subclass can replace the authentication rule while the sealed
        /// DoValidate keeps the order of checks.
        /// </summary>
        protected virtual void ValidateAuthentication()
        {
            ValidateNotNullAndAddErrors(Authentication, nameof(Authentication));
        }

        protected void ValidateAllButAuthentication()
        {
            ValidateNotNullAndAddErrors(Server, nameof(Server));
            ValidateNotNullAndAddErrors(Scope, nameof(Scope));
            ValidateNotNullAndAddErrors(ScheduleSettings, nameof(ScheduleSettings));
            ValidateNotNullAndAddErrors(Retention, nameof(Retention));
        }

        protected sealed override void DoValidate()
        {
            ValidateAuthentication();
            ValidateAllButAuthentication();
        }
    }

    public class UpdateMultiDbTaskAPIModel : AddMultiDbTaskAPIModel { }
}
