using System.Runtime.InteropServices;

namespace galraRix.Api
{
    /// <summary>
    /// The transfer state enumeration
    /// </summary>
    [ComVisible(true)]
    [Guid("12716D78-55F8-4A66-A2DB-8A46A94C24BC")]
    public enum TransferState
    {
        /// <summary>
        /// Succeeded and Failed are final states; the others describe a transfer still pending.
        /// </summary>
        Succeeded, Failed, Paused, Waiting, Transferring
    }
}
