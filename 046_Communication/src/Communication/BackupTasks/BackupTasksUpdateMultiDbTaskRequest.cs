/*
 * Update request that reuses the add-request fields and adds the id of the task being changed.
 */
using ApiControllers;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using System;

namespace Communication.BackupTasks
{
  internal class BackupTasksUpdateMultiDbTaskRequest : BackupTasksAddMultiDbTaskRequest
  {
    public readonly Guid Id;

    /// <summary>
    /// The base constructor copies the model first, then the id is stored.
    /// </summary>
    public BackupTasksUpdateMultiDbTaskRequest(Guid id, AddMultiDbTaskAPIModel model) : base(model)
    {
      Id = id;
    }
  }
}
