/*
 * Selects which of five folder kinds IGalraRixV2.GetSpecialFolder looks up.
 */
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    [ComVisible(true)]
    [Guid("06F68DCF-79DE-48F5-8292-3927108A71DA")]
    public enum SpecialFileType
    {
        RootDir,
        HomeDir,
        SyncDir,
        MobileDir,
        AppDataDir,
    }
}
