/*
 * Declares a mapper that turns a DatabaseBackupTask and a schedule's API Guid into an
 * AddMultiDbTaskAPIModel creation request.
 */
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.ApiContracts.ApiRequests.MultiDbTask;
using Schedules;
using System;

namespace galraRix.Api.ModelMapping
{
    public interface IMultiDbTaskMapper
    {
        AddMultiDbTaskAPIModel BuildMultiDbTaskCreationRequest(DatabaseBackupTask erpModel,
                                                               Guid scheduleApiId); 
    }
}
