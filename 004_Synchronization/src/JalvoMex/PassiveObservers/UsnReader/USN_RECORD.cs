using System;
using System.Runtime.InteropServices;

namespace JalvoMex.PassiveObservers.UsnReader
{
    /// <summary>
    /// A record is followed by its file name; use RecordLength to step to the next record, since
    /// the name makes records vary in size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    internal struct USN_RECORD
    {
        /// <summary>
        ///   Total size of this record.
        /// </summary>
        public UInt32 RecordLength;

        /// <summary>
        ///   Backward-compatible USN record structure version.
        /// </summary>
        public UInt16 MajorVersion;

        /// <summary>
        ///   Forward Compatibility support.
        /// </summary>
        public UInt16 MinorVersion;

        /// <summary>
        ///   Unique identifier for a file to be retrieved.
        /// </summary>
        public UInt64 FileReferenceNumber;

        /// <summary>
        ///   Unique identifier for this file's parent directory.
        /// </summary>
        public UInt64 ParentFileReferenceNumber;

        /// <summary>
        ///   Unique identifier for this change-journal record
        /// </summary>
        public Int64 Usn;

        /// <summary>
        ///   System time at which this record was created. Time measured
        ///   in 100 nanosecond intervals since January 1, 1601.
        /// </summary>
        public Int64 TimeStamp;

        /// <summary>
        ///   Reason that the file has been altered.
        /// </summary>
        public UInt32 Reason;

        /// <summary>
        ///   Source of the change for this record. When a change
        ///   occurs to save the allocated size of a file after an
        ///   application has modified the extended attributes, the
        ///   USN_SOURCE_EXTENDED_ATTRIBUTE_CHANGE value is set.
        /// </summary>
        public UInt32 SourceInfo;

        /// <summary>
        ///   Security descriptor that is associated with the
        ///   file at the time of the change.
        /// </summary>
        public UInt32 SecurityId;

        /// <summary>
        ///   File attributes associated with this file. Valid
        ///   attributes can be found in Winnt.h and include
        ///   FILE_ATTRIBUTE_DIRECTORY, for example.
        /// </summary>
        public UInt32 FileAttributes;

        /// <summary>
        ///   Length, in bytes, of the FileName member.
        /// </summary>
        public UInt16 FileNameLength;

        /// <summary>
        ///   Offset in bytes, from the start of this structure,
        ///   of the file name.
        /// </summary>
        public UInt16 FileNameOffset;
    }
}
