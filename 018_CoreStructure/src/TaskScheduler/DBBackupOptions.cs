/*
 * Holds the backup options a trigger carries: the backup type, what to do when a differential
 * backup cannot be made, and a differential backup count. Clone copies all three into a new
 * instance. Equals compares the same three values through EqualityHelper, and GetHashCode hashes
 * them, so two option sets with matching values count as equal and hash alike.
 */
using System;
using System.Xml.Serialization;
using Helpers;

namespace CoreStructure.TaskScheduler
{
    [Serializable]
    public class DBBackupOptions : IDBBackupOptions, ICloneable
    {
        /// <summary>
        /// Apart from Alternate at 0 and ControlRun_DoNotUse at 1, each value is a distinct power
        /// of two.
        /// </summary>
        public enum DBBackupType
        {
            Alternate = 0,
            ControlRun_DoNotUse = 1,
            Differential = 2,
            Full = 4,
            TransactionLog = 8,
            Deactivate = 16,
            MultiDb = 32,
            CopyOnly = 64
        }

        public enum DBBackupDifferentialBackupNotPossibleAction
        {
            DoFull,
            Skip
        }
        private DBBackupType _type;
        public DBBackupType Type
        {
            get { return _type; }
            set { _type = value; }
        }

        private DBBackupDifferentialBackupNotPossibleAction _differentialBackupNotPossibleAction;
        public DBBackupDifferentialBackupNotPossibleAction DifferentialBackupNotPossibleAction
        {
            get { return _differentialBackupNotPossibleAction; }
            set { _differentialBackupNotPossibleAction = value; }
        }

        /// <summary>
        /// NonSerialized here and XmlIgnore on the property keep the count out of both binary and
        /// XML output. The initializer of 3 applies only to objects built through the constructor.
        /// </summary>
        [NonSerialized]
        private int _differentialBackupsCount = 3;

        [XmlIgnore]
        public int DifferentialBackupsCount
        {
            get { return _differentialBackupsCount; }
            set { _differentialBackupsCount = value; }
        }

        public object Clone()
        {
            // All three copied values are enums or ints, so the copy shares no state with the
            // source.
            return new DBBackupOptions
            {
                Type = this.Type,
                DifferentialBackupNotPossibleAction = this.DifferentialBackupNotPossibleAction,
                DifferentialBackupsCount = this.DifferentialBackupsCount
            };
        }

        public override bool Equals(object obj)
        {
            // The delegate compares the same three values that Clone copies and GetHashCode
            // hashes.
            var ret = EqualityHelper<DBBackupOptions>.Equals(this, obj, (dt1, dt2) =>
            {
                return
                    dt1.DifferentialBackupNotPossibleAction == dt2.DifferentialBackupNotPossibleAction &&
                                                           dt1.DifferentialBackupsCount == dt2.DifferentialBackupsCount &&
                                                           dt1.Type == dt2.Type;
            });

            return ret;
        }


        public override int GetHashCode()
        {
            return EqualityHelper<DBBackupOptions>.GetHashCode(DifferentialBackupNotPossibleAction, DifferentialBackupsCount, Type);
        }
    }
}
