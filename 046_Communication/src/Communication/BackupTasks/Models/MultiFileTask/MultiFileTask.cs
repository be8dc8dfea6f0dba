/*
 * Holds the request and response models for multi-file backup tasks, built from either a
 * local-file or a network-location API model. Each request constructor copies the same nine fields
 * from that model, and the edit request adds the task Guid on top. The response goes the other
 * way: each ToApiGetModel overload merges the response's stored fields with the caller's original
 * API model into a get model, and the overload chosen sets the subtype.
 */
using System;
using System.Collections.Generic;
using ApiControllers;
using CoreStructure.ApiContracts.ApiResponses;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using CoreStructure.ApiContracts.ApiRequests.Settings;
using CoreStructure.MultiBackupTask.State.Model;

namespace Communication.BackupTasks.Models.MultiFileTask
{
	/// <summary>
	/// Reuses the base copying and only adds Id, so new and edit requests always carry identical
	/// field sets apart from Id.
	/// </summary>
	public class EditMultiFileTaskRequest : NewMultiFileTaskRequest
	{
		public Guid Id { get; set; }

		/// <summary>
		/// The Guid goes into the body as Id, apart from the copied fields.
		/// </summary>
		public EditMultiFileTaskRequest(Guid id, AddNetworkLocationApiRequest addNetworkLocationApiRequest) : base(addNetworkLocationApiRequest)
		{
			Id = id;
		}

		public EditMultiFileTaskRequest(Guid id, AddFileBackupApiModel addFileBackupApiModel) : base(addFileBackupApiModel)
		{
			Id = id;
		}
	}

	public class MultiFileTaskResponse
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public bool Encrypted { get; set; }
		/// <summary>
		/// This must be fully qualified. Otherwise name lookup inside Communication.BackupTasks
		/// would find Communication.BackupTasks.BackupTypeEnum before the imported CoreStructure
		/// enum of the same name.
		/// </summary>
		public CoreStructure.ApiContracts.ApiResponses.BackupTypeEnum Type { get; set; }
		public ScheduleAPIModel ScheduleSettings { get; set; }
		public RetentionApiModel Retention { get; set; }
		public MajorState State { get; set; }
		
		public FileTaskTypeEnum SpecificType { get; set; }

		public FilesScopeApiModel Scope { get; set; }

		public bool? Vss { get; set; }
		public Dictionary<long, string> SyncFiles { get; set; }
		public FileFilterApiModel Filter { get; set; }

		/// <summary>
		/// Filter and Description come from apiRequest, not from this response, and Vss, SyncFiles,
		/// SpecificType and Type are not carried over. The subtype is fixed to LocalFile by the
		/// overload chosen.
		/// </summary>
		public FileBackupApiGetModel ToApiGetModel(AddFileBackupApiModel apiRequest) => new(BackupSubtypeEnum.LocalFile)
		{
			Id = Id,
			Name = Name,
			Scope = Scope,
			ScheduleSettings = ScheduleSettings,
			Retention = Retention,
			Encrypted = Encrypted,
			State = State,
			Filter = apiRequest.Filter,
			Description = apiRequest.Description
		};

		/// <summary>
		/// This matches the local overload, except that it sets the NetworkLocation subtype and
		/// also copies Authentication from the request.
		/// </summary>
		public FileBackupApiGetModel ToApiGetModel(AddNetworkLocationApiRequest apiRequest) => new(BackupSubtypeEnum.NetworkLocation)
		{
			Id = Id,
			Name = Name,
			Scope = Scope,
			ScheduleSettings = ScheduleSettings,
			Retention = Retention,
			Encrypted = Encrypted,
			State = State,
			Filter = apiRequest.Filter,
			Description = apiRequest.Description,
			Authentication = apiRequest.Authentication
		};

	}


	/// <summary>
	/// Both constructors read every field from the argument, so passing null throws
	/// NullReferenceException.
	/// </summary>
	public class NewMultiFileTaskRequest
	{
		public FilesScopeApiModel Scope { get; set; }
		public ScheduleAPIModel ScheduleSettings { get; set; }
		public RetentionApiModel Retention { get; set; }
		public FileFilterApiModel Filter { get; set; }
		public NotificationsSettings Notifications { get; set; }
		public string Name { get; set; }
		public bool Encrypted { get; set; }
		public bool? Vss { get; set; }
		public string Description { get; set; }

		public NewMultiFileTaskRequest(AddNetworkLocationApiRequest addNetworkLocationApiRequest)
		{
			Scope = addNetworkLocationApiRequest.Scope;
			ScheduleSettings = addNetworkLocationApiRequest.ScheduleSettings;
			Retention = addNetworkLocationApiRequest.Retention;
			Name = addNetworkLocationApiRequest.Name;
			Encrypted = addNetworkLocationApiRequest.Encrypted;
			// A null Vss becomes false, so a constructed request never holds null here. For
			// example, null gives false and true stays true.
			Vss = addNetworkLocationApiRequest.Vss ?? false;
			Description = addNetworkLocationApiRequest.Description;
			Filter = addNetworkLocationApiRequest.Filter;
			Notifications = addNetworkLocationApiRequest.Notifications;
		}

		public NewMultiFileTaskRequest(AddFileBackupApiModel addFileBackupApiModel)
		{
			Scope = addFileBackupApiModel.Scope;
			ScheduleSettings = addFileBackupApiModel.ScheduleSettings;
			Retention = addFileBackupApiModel.Retention;
			Name = addFileBackupApiModel.Name;
			Encrypted = addFileBackupApiModel.Encrypted;
			Vss = addFileBackupApiModel.Vss ?? false;
			Description = addFileBackupApiModel.Description;
			Filter = addFileBackupApiModel.Filter;
			Notifications = addFileBackupApiModel.Notifications;
		}
	}
}
