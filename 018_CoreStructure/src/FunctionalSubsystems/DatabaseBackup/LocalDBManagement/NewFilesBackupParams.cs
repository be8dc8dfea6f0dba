/*
 * Carries the options for a new file backup: encryption type, package compression, the VSS flag,
 * whether to synchronise now, an optional schedule and filter, and a map from long keys to strings
 * for files to sync. Some options are public fields and others are properties.
 */
using System;
using System.Collections.Generic;
using CoreStructure.ApiContracts.ApiRequests;
using CoreStructure.FunctionalSubsystems.Crypt;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.LocalDBManagement
{
    [Serializable]
    public class NewFilesBackupParams
    {
        public long? ScheduleId { get; set; }

        public EncryptionType EncryptionType;
        public bool CompressPackages;
        public bool ForceVSS;
        public bool SynchronizeNow;
        public long? FilterId = null;

        public FileFilterApiModel Filter { get; set; }
        
        public Dictionary<long, string> SyncFiles { get; set; }

        /// <summary>
        /// Leaves every option at its default: nulls for schedule, filter and file map, false
        /// flags, and the default EncryptionType.
        /// </summary>
        public NewFilesBackupParams()
        {
            
        }
        /// <summary>
        /// Sets everything except FilterId, which stays null, and Filter, which is left unset.
        /// </summary>
        public NewFilesBackupParams(EncryptionType encryptionType, bool compressPackages, bool forceVSS, long? scheduleId, bool synchronizeNow, Dictionary<long, string> syncFiles)
        {
            EncryptionType = encryptionType;
            CompressPackages = compressPackages;
            ForceVSS = forceVSS;
            ScheduleId = scheduleId;
            SynchronizeNow = synchronizeNow;
            SyncFiles = syncFiles;
        }

        /// <summary>
        /// Chains to the constructor above and then sets FilterId.
        /// </summary>
        public NewFilesBackupParams(EncryptionType encryptionType, bool compressPackages, bool forceVSS, long? scheduleId, long? filterId, bool synchronizeNow, Dictionary<long, string> syncFiles) : this(encryptionType, compressPackages, forceVSS, scheduleId, synchronizeNow, syncFiles)
        {
            FilterId = filterId;
        }
    }
}
