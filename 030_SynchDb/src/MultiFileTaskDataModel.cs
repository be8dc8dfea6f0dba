/*
 * Flat model of a multi-file backup task. It is filled from a server task response together with
 * either the request that created the task, or a migration request and a stored root node. The add
 * constructors prefer the response's Name and Retention and fall back to the request's. Scope,
 * description, filter and parent folder come only from the request. The parameterless constructor
 * leaves every property at its default.
 */
using System;
using ApiControllers;
using Communication.BackupTasks.Models;
using Communication.BackupTasks.Models.MultiFileTask;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiResponses;
using SynchDb.Models;

namespace SynchDb;

public class MultiFileTaskDataModel {
    public Guid Id { get; set; }
    public string Name { get; set; }
    public bool Encrypted { get; set; }
    public BackupTypeEnum Type { get; set; }
    public RetentionApiModel Retention { get; set; }
    public FileTaskTypeEnum SpecificType { get; set; }
    public FilesScopeApiModel Scope { get; set; }
    public FileFilterApiModel Filter { get; set; }
    public bool? Vss { get; set; }
    public string Description { get; set; }
    public long? Port { get; set; }
    public long? ScheduleId { get; set; }
    public long? FilterId { get; set; }
    public long? ParentFolderCloudId { get; set; }
    public int? CredentialId { get; set; }

    public MultiFileTaskDataModel() {
    }

    /// <summary>
    /// Example: a response Name of null and a request Name of Docs gives Name Docs, while a
    /// non-null response Name wins. Port and CredentialId stay null here.
    /// </summary>
    public MultiFileTaskDataModel(MultiFileTaskResponse multiFileTaskResponse, AddFileBackupApiModel addFileBackupApiModel, long? scheduleId = default, long? filterId = default) {
        Id = multiFileTaskResponse.Id;
        Name = multiFileTaskResponse.Name ?? addFileBackupApiModel.Name;
        Encrypted = multiFileTaskResponse.Encrypted;
        Type = multiFileTaskResponse.Type;
        ScheduleId = scheduleId;
        Retention = multiFileTaskResponse.Retention ?? addFileBackupApiModel.Retention;
        SpecificType = multiFileTaskResponse.SpecificType;
        Scope = addFileBackupApiModel.Scope;
        Vss = multiFileTaskResponse.Vss;
        Description = addFileBackupApiModel.Description;
        // Null when the request has no Target; otherwise the file id of its Parent.
        ParentFolderCloudId = addFileBackupApiModel.Target?.Parent.FileId;
        FilterId = filterId;
        Filter = addFileBackupApiModel.Filter;
    }

    /// <summary>
    /// Same mapping as the file-backup constructor, plus Port and CredentialId. The port arrives as
    /// int? and is stored in the long? Port property.
    /// </summary>
    public MultiFileTaskDataModel(MultiFileTaskResponse           multiFileTaskResponse,
                                  AddNetworkLocationApiRequest    addNetworkLocationApiRequest,
                                  long?                           scheduleId   = default,
                                  long?                           filterId     = default,
                                  int?                            port         = default,
                                  int?                            credentialId = default) {
        Id = multiFileTaskResponse.Id;
        Name = multiFileTaskResponse.Name ?? addNetworkLocationApiRequest.Name;
        Encrypted = multiFileTaskResponse.Encrypted;
        Type = multiFileTaskResponse.Type;
        ScheduleId = scheduleId;
        Retention = multiFileTaskResponse.Retention ?? addNetworkLocationApiRequest.Retention;
        SpecificType = multiFileTaskResponse.SpecificType;
        Scope = addNetworkLocationApiRequest.Scope;
        Vss = multiFileTaskResponse.Vss;
        Description = addNetworkLocationApiRequest.Description;
        ParentFolderCloudId = addNetworkLocationApiRequest.Target?.Parent.FileId;
        FilterId = filterId;
        Port = port;
        Filter = addNetworkLocationApiRequest.Filter;
        CredentialId = credentialId;
    }

    /// <summary>
    /// Only Id comes from the response. Task settings come from the migration request, and
    /// schedule, filter, VSS, port, parent folder and credentials come from the stored root node.
    /// </summary>
    public MultiFileTaskDataModel(MultiFileTaskResponse multiFileTaskResponse, FileTaskMigrationRequest fileTaskMigrationRequest, RootNode rootNode) {
        Id = multiFileTaskResponse.Id;
        Name = fileTaskMigrationRequest.Name;
        Encrypted = fileTaskMigrationRequest.Encrypted;
        Type = fileTaskMigrationRequest.Type;
        Retention = fileTaskMigrationRequest.Retention;
        SpecificType = fileTaskMigrationRequest.SpecificType;
        Scope = fileTaskMigrationRequest.Scope;
        Filter = fileTaskMigrationRequest.Filter;
        Description = fileTaskMigrationRequest.Description;

        FilterId = rootNode.FilterId;
        // ForceVss maps to Vss, and IdSchedule to ScheduleId.
        Vss = rootNode.ForceVss;
        Port = rootNode.Port;
        ScheduleId = rootNode.IdSchedule;
        ParentFolderCloudId = rootNode.ParentFolderCloudId;
        CredentialId = rootNode.CredentialsId;
    }
}
