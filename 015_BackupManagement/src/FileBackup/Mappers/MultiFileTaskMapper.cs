/*
 * Builds an add-backup request model from a fetched file backup model by copying its settings
 * property by property.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using JetBrains.Annotations;

namespace FileBackup.Mappers
{
    /// <summary>
    /// Maps DTO from dotNet stack to mulitplatform DTOs struct
    /// </summary>
    public static class MultiFileTaskMapper
    {
        [Pure]
        public static AddFileBackupApiModel GetAddFileBackupApiModelFrom(
            [NotNull] FileBackupApiGetModel fileBackupApiGetModel)
        {
            // Only these seven properties are set; anything else on the new model keeps its
            // default value, and the source is not modified.
            return new AddFileBackupApiModel
            {
                Name = fileBackupApiGetModel.Name,
                Scope = fileBackupApiGetModel.Scope,
                Encrypted = fileBackupApiGetModel.Encrypted,
                ScheduleSettings = fileBackupApiGetModel.ScheduleSettings,
                Retention = fileBackupApiGetModel.Retention,
                Filter = fileBackupApiGetModel.Filter,
                Description = fileBackupApiGetModel.Description
            };
        }
    }
}
