/*
 * Declares disposable remote actions that set up, update and remove a database backup on the
 * server. Setup carries the server and database names and a limit on how many backups are kept.
 */
using CoreStructure.RemoteCommunication.Rsync;
using System;

namespace MSSqlServerBackup.Remote.Actions
{

    public partial interface ISetUpDatabaseBackupRemoteAction : IRemoteAction, IDisposable
    {
        string ServerName { get; }
        string DatabaseName { get; }
        uint MaxBackupsAmountOnServer { get; }
        /// <summary>
        /// This id is signed, unlike the unsigned ids of the update and remove actions.
        /// </summary>
        long DatabaseBackupId { get; }
    }

    public interface IUpdateDatabaseBackupRemoteAction : IRemoteAction, IDisposable
    {
        ulong DatabaseBackupId { get; }
        uint MaxBackupLimit { get; }
    }
    public partial interface IRemoveDatabaseBackupRemoteAction : IRemoteAction, IDisposable
    {
        ulong DatabaseBackupId { get; }
    }
}
