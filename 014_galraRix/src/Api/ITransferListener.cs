/*
 * Listener contract passed to IGalraRix.AddUploadListener and AddDownloadListener; its one method
 * takes a TransferModifiedEventArgs.
 */
using System;
using System.Runtime.InteropServices;

namespace galraRix.Api
{
    /// <summary>
    /// The transfer listener interface
    /// </summary>
    [ComVisible(true)]
    [Guid("F692013D-BFD8-4930-ADE9-B017035F9664")]
    public interface ITransferListener
    {
        void TransferModified(TransferModifiedEventArgs transferEventArgs);
    }
}
