using System;

namespace galraRix.Api
{
    /// <summary>
    /// A database backup task as the remoting API hands it over: the server instance and database,
    /// how to sign in to it, the schedule (0: the default database schedule) and the retention.
    /// </summary>
    [Serializable]
    public class DatabaseBackupTask
    {
        public string InstanceName { get; set; }
        public string DatabaseName { get; set; }
        public AuthenticationType AuthenticationType { get; set; }
        public string User { get; set; }
        public char[] Password { get; set; }
        public long ScheduleId { get; set; }
        public bool Encrypted { get; set; }
        public bool Compression { get; set; }
        public int MaxFiles { get; set; }
        public int MaxIncrementalBackupsAmount { get; set; }
        public INetItemInfo TargetRemotePath { get; set; }
    }

    /// <summary>What a transfer listener is told when an upload or download changes.</summary>
    [Serializable]
    public class TransferModifiedEventArgs : EventArgs
    {
    }

    [Serializable]
    public class DailySchedule
    {
    }

    [Serializable]
    public class WeeklySchedule
    {
    }
}

namespace galraRix.Api.Structures
{
    /// <summary>A file backup task of the remoting API: one local file into a remote folder.</summary>
    [Serializable]
    public class FilesBackupTask
    {
        public enum BackupTypeEnum
        {
            Online
        }

        public string LocalPath { get; set; }
        public INetItemInfo TargetRemotePath { get; set; }
        public BackupTypeEnum BackupType { get; set; }
        public bool Encrypted { get; set; }
    }

    /// <summary>A database backed up from this computer, with its backup files.</summary>
    [Serializable]
    public class DBBackupDetail
    {
        public string Database { get; set; }
        public string Server { get; set; }
        public DBBackupFile[] BackupFiles { get; set; }
        public string ComputerName { get; set; }
        public string ComputerSid { get; set; }
    }

    [Serializable]
    public class DBBackupFile
    {
    }

    [Serializable]
    public struct AccountInfo
    {
    }

    [Serializable]
    public class AccountInfoV2
    {
    }

    [Serializable]
    public class GroupInfo
    {
        public string GroupName { get; set; }
    }
}
