using CoreStructure.FunctionalSubsystems.FileBackup.Managers.CreatedNodeStructure.CreationRelatedStructure;
using CoreStructure.FunctionalSubsystems.FileBackup.Managers.CreatedNodeStructure.NodeProccesingActions;
using CoreStructure.FunctionalSubsystems.FileBackup.Managers.CreatedNodeStructure.NodeProccesingActions.Interfaces;
using CoreStructure.MultiTaskTransferInformation;
using Helpers;
using System;

namespace CoreStructure.TransferTasksManagement
{
    /// <summary>
    /// Carries no data; subscribers only learn that the session changed.
    /// </summary>
    [Serializable]
    public class SessionUpdatedEventArgs : EventArgs
    {
    }
}
