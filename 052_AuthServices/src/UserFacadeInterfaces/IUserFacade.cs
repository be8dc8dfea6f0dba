/*
 * Per-user facade exposing the services a logged-in user works with: backup, schedule,
 * multi-database, restore, download, upload, synchronization and PostgreSQL dump-tool services,
 * plus the dependency container and API clients. It has two setup calls, one without arguments and
 * one taking the logged user context, and a DisconnectEvents call. It is IDisposable, so its owner
 * must dispose it when done.
 */
using System;
using ApiControllers;
using AuthServices.BackupService;
using Communication;
using Communication.PublicApi;
using Communication.SpringApi;
using CoreStructure.FileDownloader;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement;
using CoreStructure.HighLevel.BGSynchronizationManagement;
using CoreStructure.HighLevelLogic;
using CoreStructure.HighLevelLogic.RestoreFiles;
using CoreStructure.HighLevelLogic.Schedules;
using CoreStructure.MSSqlServerBackup;
using CoreStructure.MultiDatabaseBackup;
using CoreStructure.MultiTaskTransferInformation.Interface;
using CoreStructure.PostgreSQLBackup;
using CoreStructure.ProtocolndependentControllers;
using CoreStructure.RestoreServices;
using CoreStructure.SystemManagers;
using FileUpload;
using Helpers;
using MSSqlServerBackup;
using NLog;
using Unity;

namespace AuthServices.UserFacadeInterfaces
{
    public interface IUserFacade : IDisposable
    {
        void PrepareObjectsNeededForAuthentication();

        IBackupsManager BackupsManager { get; }
        ISingleDbBackupService DatabaseBackupManager { get; }
        ILoggedUserContext LoggedUserContext { get; }
        IScheduleService ScheduleService { get; }
        IScheduleActionsManager ScheduleActionsManager { get; }
        IMultiDbTaskService MultiDbTaskService { get; }
        IServerInformationService ServerInformationService { get; }
        ITransferGroupsChecker TransferGroupsChecker { get; }
        ISQLServerInfo ServerInfo { get; }
        IRestoreDbServiceRunner RestoreDbServiceRunner { get; }
        IFilesRestoreManager FilesRestoreManager { get; }
        IFilesDownloadManager FilesDownloadManager { get; }
        IMultiDbTaskGuidMapper MultiDbTaskGuidMapper { get; }
        IDirectoriesService DirectoriesService { get; }
        IDbRestoreManager DbRestoreManager { get; }
        IFilesRestoreMapper FilesRestoreMapper { get; }
        IMultiDbRunnerProvider MultiDbRunnerProvider { get; }
        IFileBackupIdMapper FileIdMapper { get; }
        CoreStructure.ApiContracts.ApiResponses.IBackupIdConverter BackupIdConverter { get; }
        ISynchronizationDatabase SynchronizationDatabase { get; }
        IRunTasksController RunTasksController { get; }
        IDatabaseOnlineSwitcher DatabaseOnlineSwitcher { get; }
        IFiltersManager FiltersManager { get; }

        /// <summary>
        /// Exposes the IUnityContainer itself, so callers can resolve types beyond the listed
        /// properties.
        /// </summary>
        IUnityContainer Container { get; }
        IUserSessionMaintainer SessionMaintaineer { get; }
        PublicApiClient PublicApiClient { get; }
        SpringApiClient SpringApiClient { get; }

        Communication.FilesMicroService.RemoteServiceClient RemoteServiceClient { get; }
        IFileDownloader FileDownloader { get; }
        IFileUploader FileUploader { get; }
        ISynchronizationManager SynchronizationManagerInt { get; }
        /// <summary>
        /// The only settable member; every other property here is get-only.
        /// </summary>
        IFilesRestoreHelper FilesRestoreHelper { get; set; }
        /// <summary>
        /// Its DatabaseBackupTasksServiceApiErp implementation depends on IScheduleService,
        /// ISingleDbBackupService and IMultiDbTaskService, the same types exposed here as
        /// ScheduleService, DatabaseBackupManager and MultiDbTaskService.
        /// </summary>
        IDatabaseBackupTasksServiceApiErp BackupService { get; }

        IPostgresDumpToolsRepairer PostgresDumpToolsRepairer { get; }
        IPostgresDumpToolsVersionResolver PostgresDumpToolsVersionResolver { get; }

        /// <summary>
        /// Receives an ILoggedUserContext, the type that IAuthorizationService.Authorize returns
        /// and LoggedUserContext exposes.
        /// </summary>
        void RegisterDependenciesAfterAuthorization(ILoggedUserContext userContext);
        void DisconnectEvents();
    }
}
