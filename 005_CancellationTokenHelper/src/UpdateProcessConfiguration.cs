using System.Threading;

namespace CancellationTokenHelper
{
    /// <summary>
    /// conatain the Cancellation Token Source for Autoupdate and ask to update
    /// </summary>
    public static class UpdateProcessConfiguration
    {
        /// <summary>
        /// Cancellation Token Source for autoupdate task
        /// </summary>
        public static CancellationTokenSource CtsAutoUpdate = new CancellationTokenSource();

        /// <summary>
        /// Cancellation Token Source for asking about an update task running in background
        /// </summary>
        public static CancellationTokenSource CtsUpdate = new CancellationTokenSource();
    }
}
