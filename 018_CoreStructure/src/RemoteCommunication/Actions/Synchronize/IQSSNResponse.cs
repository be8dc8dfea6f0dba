/*
 * Two arrays of identifiers: pending file backups and pending database backups.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Synchronize
{
    public interface IQSSNResponse
    {
        Guid[] PendingFileBackups { get; }
        Guid[] PendingDbBackups { get; }
    }
}
