/*
 * Bit flags giving why a change-journal record was written, matching the Windows USN_REASON
 * values. One record's Reason can combine several flags, so test them with bitwise AND or HasFlag.
 * UsnReasonAll sets every bit, so as a read mask it asks for records of any reason.
 */
using System;

namespace JalvoMex.PassiveObservers.UsnReader
{
    [Flags]
    internal enum UsnReason : uint
    {
        UsnReasonClose = 0x80000000,
        UsnReasonBasicInfoChange = 0x00008000,
        UsnReasonDataExtend = 0x00000002,
        UsnReasonDataOverwrite = 0x00000001,
        UsnReasonDataTruncation = 0x00000004,
        UsnReasonEAChange = 0x00000400,
        UsnReasonEncryptionChange = 0x00040000,
        UsnReasonFileCreate = 0x00000100,
        UsnReasonFileDelete = 0x00000200,
        UsnReasonHardLinkChange = 0x00010000,
        UsnReasonIndexableChange = 0x00004000,
        UsnReasonNamedDataExtend = 0x00000020,
        UsnReasonNamedDataOverwrite = 0x00000010,
        UsnReasonNamedDataTruncation = 0x00000040,
        UsnReasonObjectIdChange = 0x00080000,
        UsnReasonRenameNewName = 0x00002000,
        UsnReasonRenameOldName = 0x00001000,
        UsnReasonReparsePointChange = 0x00100000,
        UsnReasonSecurityChange = 0x00000800,
        UsnReasonStreamChange = 0x00200000,
        UsnReasonAll = 0xFFFFFFFF,
    }
}
