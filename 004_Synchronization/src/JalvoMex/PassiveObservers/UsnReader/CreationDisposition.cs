/*
 * Native file-open dispositions. Values start at 1 and count up, matching CreateFile's CREATE_NEW
 * through TRUNCATE_EXISTING.
 */
namespace JalvoMex.PassiveObservers.UsnReader
{
    internal enum CreationDisposition : uint
    {
        New = 1,
        CreateAlways,
        OpenExisting,
        OpenAlways,
        TruncateExisting
    }
}
