/*
 * Request model for creating a file backup: name, file scope, schedule, retention, filter, target,
 * notifications and options. It is checked through the DoValidate hook of
 * IbardValidatableModelBase.
 */
using System.Collections.Generic;
using ApiControllers;
using ApiControllers.Requests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.MultiDatabaseBackup.ExceptionsAndErrorHandling;

namespace CoreStructure.ApiContracts.ApiRequests
{
    public class AddFileBackupApiModel : IbardValidatableModelBase
    {
        public string Name { get; set; }
        public FilesScopeApiModel Scope { get; set; }
        public bool Encrypted { get; set; }
        public ScheduleAPIModel ScheduleSettings { get; set; }
        public RetentionApiModel Retention { get; set; }
        public FileFilterApiModel Filter { get; set; }
        public FileBackupTarget Target { get; set; }
        public NotificationsSettings Notifications { get; set; }
        public string Description { get; set; }
        public bool? Vss { get; set; }

        /// <summary>
        /// Adds errors to errorList instead of throwing: Scope and ScheduleSettings must be
        /// non-null, and Name must not be blank. The ValidationException in the Name check is built
        /// only to take its error entries, and its component name is empty. DoValidate checks no
        /// other property, including the nullable Vss.
        /// </summary>
        protected override void DoValidate()
        {
            ValidateNotNullAndAddErrors(Scope, "Scope");
            ValidateNotNullAndAddErrors(ScheduleSettings, "ScheduleSettings");

            if (string.IsNullOrWhiteSpace(Name)) errorList.AddRange(new ValidationException(string.Empty, nameof(Name), JsonErrorCodes.NOT_PROVIDED)._validationErrors);
        }
    }
}
