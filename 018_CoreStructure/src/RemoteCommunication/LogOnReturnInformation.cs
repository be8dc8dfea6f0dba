/*
 * Serializable value type holding what a log-on returns: identity hashes, session id, role flags,
 * server address lists, home path, and feature flags and limits.
 */
using GarraNia.Paths;
using System;

namespace CoreStructure.RemoteCommunication
{
    [Serializable]
    public struct LogOnReturnInformation
    {
        public string SystemLogin;
        public string UserEmail;
        public string SSOUserHash;
        public string AccountHash;
        public string ProfileHash;
        public bool IsCorporate;
        public bool IsAdmin;
        public bool VersioningAvailable;
        public bool DatabaseBackupAvailable;
        public bool CompressionAvaliable;
        public string SessionId;
        /// <summary>
        /// The address arrays are references, so copies of this struct share the same arrays, and a
        /// change to one element shows in every copy.
        /// </summary>
        public string[] RSyncAddresses;
        public string[] WSAddresses;
        public string[] QSAddresses;

        public IBardVisualRemotePath homeDirPath;
        public bool EncryptionAvailable;
        public bool TwowaySyncAvailable;
        public bool BackupAvailable;
        public bool NetworkLocationAvailable;
        public bool APIAvailable;
        public long MaxFilesize;
        public int MaxScheduleAmount;
        public short VersionLimit;
        /// <summary>
        /// IsPartner is the only property; every other member is a public field.
        /// </summary>
        public bool IsPartner { get; set; }
        public string GroupHash;
    }
}
