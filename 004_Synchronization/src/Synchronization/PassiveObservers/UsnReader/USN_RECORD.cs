/*
 * Packed fixed header of a version-2 change journal record. The file name follows in the same
 * buffer at FileNameOffset and is FileNameLength bytes long, and RecordLength is the step to the
 * next record.
 */
using System.Runtime.InteropServices;

namespace Synchronization.PassiveObservers.UsnReader;

[StructLayout(LayoutKind.Sequential, Pack = 1)]
internal struct USN_RECORD
{
    public uint RecordLength;
    public ushort MajorVersion;
    public ushort MinorVersion;
    public ulong FileReferenceNumber;
    public ulong ParentFileReferenceNumber;
    public long Usn;
    public long TimeStamp;
    public uint Reason;
    public uint SourceInfo;
    public uint SecurityId;
    public uint FileAttributes;
    public ushort FileNameLength;
    public ushort FileNameOffset;
}
