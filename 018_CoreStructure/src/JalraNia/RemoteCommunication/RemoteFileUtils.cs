/*
 * Converts between the single-letter codes and bit-packed integers used in remote file data and
 * the local enum and FileAttributes types. Each direction pairs with a reverse method, and each
 * pair must stay in step so that a value written one way reads back the same. Special file types
 * are lenient: unknown codes read as Other, and unknown types write as "XXX". Recovery states and
 * cache statuses are strict and throw ArgumentException on anything unlisted. Attribute conversion
 * keeps only four flags, mapped to fixed bit positions.
 */
using System;
using System.IO;

namespace JalraNia.RemoteCommunication
{
    public static class RemoteFileUtils
    {
        #region ConstantValues
            /// <summary>
            /// Both directions of the recovery-state conversion use these constants, so changing a
            /// letter here changes reading and writing together.
            /// </summary>
            private const string NotApplicableRecoveryStateString = "N";
            private const string CorrectRecoveryStateString = "C";
            private const string MainDamagedRecoveryStateString = "M";
            private const string PartDamagedRecoveryStateString = "P";
            private const string PartDamagedWithOldVersionRecoveryString = "Q";
            private const string AbsentRecoveryStateString = "A";

            /// <summary>
            /// Bit positions in the packed attribute integer, giving masks of 1 for archive, 2 for
            /// hidden, 4 for read-only and 8 for system.
            /// </summary>
            private const byte ArchiveAttributeBitNumber = 0;
            private const byte HiddenAttributeBitNumber = 1;
            private const byte ReadOnlyAttributeBitNumber = 2;
            private const byte SystemAttributeBitNumber = 3;
        #endregion

        /// <summary>
        /// Null or empty maps to NotApplicable, which matches FromSpecialFileType writing
        /// NotApplicable as an empty string. Any other unknown text, including lower case, becomes
        /// Other rather than throwing.
        /// </summary>
        public static SpecialFileType FromStringToSpecialFileType(string rawString)
        {
            if (string.IsNullOrEmpty(rawString))
            {
                return SpecialFileType.NotApplicable;
            }

            switch (rawString)
            {
                case "A": return SpecialFileType.AppDataDir;
                case "R": return SpecialFileType.RootDir;
                case "H": return SpecialFileType.HomeDir;
                case "S": return SpecialFileType.SyncDir;
                case "M": return SpecialFileType.MobileDir;
                default: return SpecialFileType.Other;
            }
        }

        /// <summary>
        /// Unlisted types, such as Other, are written as "XXX". That code reads back as Other
        /// through the default branch of the reverse method.
        /// </summary>
        public static string FromSpecialFileType(SpecialFileType type)
        {
            switch (type)
            {
                case SpecialFileType.HomeDir:
                    return "H";

                case SpecialFileType.MobileDir:
                    return "M";

                case SpecialFileType.SyncDir:
                    return "S";

                case SpecialFileType.RootDir:
                    return "R";

                case SpecialFileType.NotApplicable:
                    return String.Empty;

                case SpecialFileType.AppDataDir:
                    return "A";

                default:
                    return "XXX";
            }
        }

        /// <summary>
        /// Matching is exact and case-sensitive. Null, empty or any unlisted code throws
        /// ArgumentException, unlike the lenient special-file-type reader. Here "A" means Absent,
        /// while for special file types it means AppDataDir, so the two code sets must not be
        /// mixed.
        /// </summary>
        public static DatabaseFileRecoveryState FromStringToRecoveryState(string recoveryStateString)
        {
            switch (recoveryStateString)
            {
                case NotApplicableRecoveryStateString:
                    return DatabaseFileRecoveryState.NotApplicable;

                case CorrectRecoveryStateString:
                    return DatabaseFileRecoveryState.Correct;

                case MainDamagedRecoveryStateString:
                    return DatabaseFileRecoveryState.MainDamaged;

                case PartDamagedRecoveryStateString:
                    return DatabaseFileRecoveryState.PartDamaged;

                case PartDamagedWithOldVersionRecoveryString:
                    return DatabaseFileRecoveryState.PartDamagedWithOldVersion;

                case AbsentRecoveryStateString:
                    return DatabaseFileRecoveryState.Absent;

                default:
                    throw new ArgumentException("Unknown file status ");
            }
        }

        /// <summary>
        /// Inverse of FromStringToRecoveryState, using the same constants. An enum value outside
        /// the six listed ones throws.
        /// </summary>
        public static string FromRecoveryState(DatabaseFileRecoveryState recoveryState)
        {
            switch (recoveryState)
            {
                case DatabaseFileRecoveryState.NotApplicable:
                    return NotApplicableRecoveryStateString;

                case DatabaseFileRecoveryState.Correct:
                    return CorrectRecoveryStateString ;

                case DatabaseFileRecoveryState.MainDamaged:
                    return MainDamagedRecoveryStateString;

                case DatabaseFileRecoveryState.PartDamaged:
                    return PartDamagedRecoveryStateString;

                case DatabaseFileRecoveryState.PartDamagedWithOldVersion:
                    return PartDamagedWithOldVersionRecoveryString;

                case DatabaseFileRecoveryState.Absent:
                    return AbsentRecoveryStateString;

                default:
                    throw new ArgumentException("Unknown file status");
            }
        }

        /// <summary>
        /// Reads only bits 0 to 3 and ignores the rest. For example, 5 (archive and read-only bits)
        /// gives Archive | ReadOnly, and 0 gives no flags.
        /// </summary>
        public static FileAttributes IntToFileAttributes(int attributes)
        {
            // Starts from no flags, so each set bit adds exactly one attribute.
            var returnAttributes = (FileAttributes) 0;
            if ( ( attributes & (1 << ArchiveAttributeBitNumber) ) != 0 )
            {
                returnAttributes |= FileAttributes.Archive;
            }

            if ((attributes & (1 << SystemAttributeBitNumber) )  != 0)
            {
                returnAttributes |= FileAttributes.System;
            }

            if ((attributes & (1 << HiddenAttributeBitNumber) )  != 0)
            {
                returnAttributes |= FileAttributes.Hidden;
            }

            if ((attributes & (1 << ReadOnlyAttributeBitNumber))  != 0)
            {
                returnAttributes |= FileAttributes.ReadOnly;
            }

            return returnAttributes;
        }

        /// <summary>
        /// Keeps only Archive, System, Hidden and ReadOnly and drops every other flag, such as
        /// Directory. For example, Hidden | System gives 2 + 8 = 10.
        /// </summary>
        public static int FromFileAttributesToInt(FileAttributes attributes)
        {
            int returnAttributes = 0;

            if ((attributes & FileAttributes.Archive) == FileAttributes.Archive)
            {
                returnAttributes |= 1 << ArchiveAttributeBitNumber ;
            }

            if ((attributes & FileAttributes.System) == FileAttributes.System)
            {
                returnAttributes |= (1 << SystemAttributeBitNumber) ;
            }

            if ((attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
            {
                returnAttributes |= (1 << HiddenAttributeBitNumber) ;
            }

            if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                returnAttributes |= (1 << ReadOnlyAttributeBitNumber);
            }

            return returnAttributes;
        }

        /// <summary>
        /// Only the two listed statuses have codes. Any other value falls out of the switch and
        /// throws.
        /// </summary>
        public static string FromCacheStatus(RemoteFileCacheStatus status)
        {
            switch (status)
            {
                case RemoteFileCacheStatus.SubdirsValid:
                    return "V";

                case RemoteFileCacheStatus.SubdirsInvalid:
                    return "I";
            }

            throw new ArgumentException("Unhandled error: unsupported element status ");
        }

        /// <summary>
        /// Accepts exactly "I" and "V"; null or any other text throws ArgumentException.
        /// </summary>
        public static RemoteFileCacheStatus FromStringToRemoteCacheStatus(string status)
        {
            switch (status)
            {
                case "I":
                    return RemoteFileCacheStatus.SubdirsInvalid;

                case "V":
                    return RemoteFileCacheStatus.SubdirsValid;
            }

            throw new ArgumentException("Unhandled error: unsupported element status");
        }
    }
}
