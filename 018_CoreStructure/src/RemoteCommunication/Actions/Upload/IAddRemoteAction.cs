/*
 * Upload remote action that adds an IdAssigned event for subscribers.
 */
using System;

namespace CoreStructure.RemoteCommunication.Actions.Upload
{
    public interface IAddRemoteAction : IUploadRemoteAction
    {
        event EventHandler<IdAssignedEventArgs> IdAssigned;
    }
}
