/*
 * Carries a transfer group's totals, outcome and action type into the base class, either from raw
 * values or read from an ITransferGroup. The group's detailed status is mapped to an action type
 * by BackupAction.ConvertFromTransferGroupDetailedStatus. GetActionParams builds the parameter
 * object for each action type and falls back to the base class for the rest.
 */
using System;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
  public class TransferInfoFromTransferGroup: DatabaseBackupTransferInfoBase
  {
    public TransferInfoFromTransferGroup(long totalBytesB, long sentByteB, TransferTasksManagement.TransferGroupOutcome outcome,
      BackupAction.ActionType.TypeName actionTypeName, Guid id)
    {
      TotalBytesB = totalBytesB;
      SentBytesB = sentByteB;
      Outcome = outcome;
      ActionType = actionTypeName;
      Id = id;
    }
        public TransferInfoFromTransferGroup(TransferTasksManagement.ITransferGroup transferGroup):this(transferGroup.TransferGroupTotalBytes,transferGroup.TransferGroupSentBytes
          ,transferGroup.Outcome,Model.BackupAction.ConvertFromTransferGroupDetailedStatus(transferGroup.DetailedStatus), transferGroup.TransferGroupId)
        {
        }

    protected override object GetActionParams( ExtendedBackupUpdatableProcessedInfo state )
    {
      switch (ActionType)
      {
        case BackupAction.ActionType.TypeName.Analysis:
          return new { Database = state.DatabaseName };
        case BackupAction.ActionType.TypeName.DatabaseServerConnection:
          // Database server connections carry no parameters, and this null is returned without
          // consulting the base class.
          return null;
        case BackupAction.ActionType.TypeName.DatabaseBackup:
        case BackupAction.ActionType.TypeName.BackupVerification:
          return new { DatabaseName = state.DatabaseName };
        case BackupAction.ActionType.TypeName.FileUpload:
          // The file name comes from the item's ExtraData under "uploadedFileName"; when that key
          // is absent, the base parameters are used.
          if (state.ExtraData.TryGetValue( "uploadedFileName", out string fileName ))
          {
            return new { FileName = fileName };
          }
          break;
        case BackupAction.ActionType.TypeName.FileDownload:
          break;
        case BackupAction.ActionType.TypeName.LocalBackup:
          break;
        case BackupAction.ActionType.TypeName.Unknown:
          break;
      }
      return base.GetActionParams( state );
    }
  }
}
