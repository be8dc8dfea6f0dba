using System.IO;

namespace Helpers
{
    /// <summary>
    /// The system's temporary folder, where temporary files go when no usable folder is set.
    /// </summary>
    public static class TempPathHelper
    {
        public static string GetTempPath()
        {
            return Path.GetTempPath();
        }
    }
}
