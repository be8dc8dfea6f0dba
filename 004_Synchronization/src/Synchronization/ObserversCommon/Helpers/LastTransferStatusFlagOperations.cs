/*
 * Extension methods that treat LastTransferStatus as a bit-flag set. They return a new value with
 * flags set, cleared or tested, and leave the passed value untouched.
 */
using BaseStructures;
using static BaseStructures.LastTransferStatus;

namespace Synchronization.ObserversCommon.Helpers
{
    public static class LastTransferStatusFlagOperations
    {
        public static LastTransferStatus ApplyLTSFlag(this LastTransferStatus existingFlags, LastTransferStatus additionalFlag)
        {
            return existingFlags | additionalFlag;
        }

        public static LastTransferStatus RemoveLTSFlag(this LastTransferStatus existingFlags, LastTransferStatus flagToRemove)
        {
            return existingFlags & ~flagToRemove;
        }

        public static bool ContainsLTSFlag(this LastTransferStatus existingFlags, LastTransferStatus flagToCheck)
        {
            // Requires every bit of flagToCheck to be present. For example, A checked against A|B
            // gives false, and a zero flagToCheck always gives true.
            return (existingFlags & flagToCheck) == flagToCheck;
        }
    }
}
