/*
 * Holds mutable settings for a database backup: server name, login mode and credentials, remote
 * and local paths, and the names of the databases to back up.
 */
using System;
using System.Collections.Generic;
using CoreStructure.FunctionalSubsystems.DatabaseBackup.Interfaces;
using GarraNia.Paths;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup.Data
{
    [Serializable]
    public class DBBackupData
    {
        /// <summary>
        /// Created with the object and exposed only through a getter, so callers add names to this
        /// same list rather than replacing it.
        /// </summary>
        private List<string> _database = new List<string>();

        public string RemotePath { get; set; }

        public IBardLocalPath LocalPath { get; set; }
        public string ServerName { get; set; }
        public bool UserLoginAuthorization { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public List<string> Database
        {
            get { return _database; }
        }
    }
}
