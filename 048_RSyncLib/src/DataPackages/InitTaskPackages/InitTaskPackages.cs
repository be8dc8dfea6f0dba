/*
 * Small enums with fixed backing types: CompressionType and DetailedBackupState are stored in one
 * byte, and SSNOutcome in two bytes holding letter codes.
 */
using System.Runtime.Serialization.Formatters.Binary;
using RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed;

namespace RSyncLib.DataPackages.InitTaskPackages
{
    public enum CompressionType : byte
    {
        Uncompressed = 0,
        Deflect = 1
    }
}

namespace RSyncLib.DataPackages.InitTaskPackages.SynchronizationSatisfactionNeed
{
    public enum SSNOutcome : ushort
    {
        /// <summary>
        /// A char constant converts to the ushort code of its letter, so the raw values read as S,
        /// W, E and N.
        /// </summary>
        Success = 'S',
        Warning = 'W',
        Error = 'E',
        None = 'N'
    }
    public enum DetailedBackupState : byte
    {
        None,
        Analyzing,
        ConnectingToSQLServer,
        MakingDump,
        Compresion,
        WaitingForTransfer,
        Transfering
    }
}
