/*
 * Win32 CreateFile creation dispositions as unsigned values; New corresponds to CREATE_NEW.
 */
namespace Synchronization.PassiveObservers.UsnReader;

internal enum CreationDisposition : uint
{
    New = 0x01,
    CreateAlways = 0x02,
    OpenExisting = 0x03,
    OpenAlways = 0x04,
    TruncateExisting = 0x05
}
