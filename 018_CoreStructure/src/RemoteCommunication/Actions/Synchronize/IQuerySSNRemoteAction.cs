/*
 * Remote action that also carries the pending file and database backup identifier arrays.
 */
using System;
using CoreStructure.RemoteCommunication.Rsync;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    public interface IQuerySSNRemoteAction : IRemoteAction, IQSSNResponse
    {
        Guid[] PendingFileBackups { get; }
        Guid[] PendingDbBackups { get; }
    }
}
