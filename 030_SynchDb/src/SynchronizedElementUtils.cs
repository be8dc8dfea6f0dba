using BaseStructures;
using System;

namespace SynchDb
{
    public static class SynchronizedElementUtils
    {
        public static SynchronizationStatus TranslateStatus(this string status)
        {
            // Only the first letter counts after upper-casing: "S" or "s" maps to Synchronized and
            // any other non-blank value maps to Ignored. Null, empty or whitespace throws instead
            // of defaulting.
            if (string.IsNullOrWhiteSpace(status)) { throw new ArgumentException("status is null or empty"); }
            return status.ToUpper().Equals("S") ? SynchronizationStatus.Synchronized : SynchronizationStatus.Ignored;
        }

        /// <summary>
        /// Inverse of the string overload: anything other than Synchronized is stored as "I".
        /// </summary>
        public static string TranslateStatus(SynchronizationStatus status)
        {
            return status == SynchronizationStatus.Synchronized ? "S" : "I";
        }

        /// <summary>
        /// A null column means no transfer has been recorded yet and maps to Initial. Other values
        /// are cast as stored, without a range check.
        /// </summary>
        public static LastTransferStatus TranslateTransferStatus(long? status)
        {
            return status == null ? LastTransferStatus.Initial : (LastTransferStatus)status.Value;
        }
    }
}
