/*
 * Carries the parameters of an immediate synchronization: a trigger id, the database backup type
 * and whether a full backup may be used when needed.
 */
using System;
using CoreStructure.FunctionalSubsystems.DatabaseBackup;


namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	[Serializable]
    public class CLISynchronizeNowParameters
    {
        public long TriggerID { get; set; }
        public DBBackupType DBBackupType { get; set; }
        public bool DBUseFullIfNeeded { get; set; }

        /// <summary>
        /// The parameterless constructor leaves all three properties at their defaults, so callers
        /// set them afterwards.
        /// </summary>
        public CLISynchronizeNowParameters()
        { }
    }
}
