/*
 * Records one database name together with whether a backup of it is available and, when it is not,
 * a message explaining why.
 */
using System;

namespace CoreStructure.FunctionalSubsystems.DatabaseBackup
{
    [Serializable]
    public class DatabaseEntry
    {
        private string _msg;

        /// <summary>
        /// Leaves DatabaseName and Message null and IsBackupAvailable false.
        /// </summary>
        public DatabaseEntry()
        {
        }

        public DatabaseEntry(string databaseName)
        {
            DatabaseName = databaseName;
            IsBackupAvailable = true;
        }

        /// <summary>
        /// Chains to the name constructor, which sets availability to true, then overrides it to
        /// false and stores the exception's message.
        /// </summary>
        public DatabaseEntry(string databaseName, Exception exception) : this(databaseName)
        {
            Message = exception.Message;
            IsBackupAvailable = false;
        }

        public DatabaseEntry(string databaseName, string message) : this(databaseName)
        {
            Message = message;
            IsBackupAvailable = false;
        }

        public string DatabaseName { get; set; }
        public string Message
        {
            get { return _msg; }
            set { _msg = value; }
        }
        public bool IsBackupAvailable { get; set; }
    }
}
