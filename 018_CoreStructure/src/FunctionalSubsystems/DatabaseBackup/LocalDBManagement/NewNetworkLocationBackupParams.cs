/*
 * Extends the file backup options with the network-share settings: a user name, password, a flag
 * for whether to use them, and an optional stored-credentials id.
 */
using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.Crypt;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    [Serializable]
    public class NewNetworkLocationBackupParams : NewFilesBackupParams
    {
        public string UserName { get; private set; }
        public string Password { get; private set; }
        public bool UseCredentials { get; private set; }

        public int? CredentialsId { get; private set; }

        /// <summary>
        /// scheduleId is a required long here and widens to the base's nullable ScheduleId.
        /// credentialsId is optional and defaults to null.
        /// </summary>
        public NewNetworkLocationBackupParams(EncryptionType encryption, bool compressPackages, bool forceVss, long scheduleId, long? filterId, bool synchronizeNow, bool useCredentials, string userName, string password, Dictionary<long, string> syncFiles, int? credentialsId = null) : base(encryption, compressPackages, forceVss, scheduleId, filterId, synchronizeNow, syncFiles)
        {
            UserName = userName;
            Password = password;
            UseCredentials = useCredentials;
            CredentialsId = credentialsId;
        }
    }
}
