/*
 * Serializable event arguments that carry no data; raising the event is the whole signal.
 */
using CoreStructure.MultiTaskTransferInformation;
using Helpers;
using System;

namespace CoreStructure.TransferTasksManagement
{
    [Serializable]
    public class SessionUpdatedEventArgs : EventArgs
    {
    }
}
