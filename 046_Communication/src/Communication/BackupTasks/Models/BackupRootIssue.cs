/*
 * Errors and warnings reported for one backup root, identified by its numeric id.
 */
using static CoreStructure.MultiTaskTransferInformation.Model.StateEvent;
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class BackupRootIssue
  {
    public long BackupRootId { get; set; }
    public List<IssueReason>? Errors { get; set; }
    public List<IssueReason>? Warnings { get; set; }
  }
}
