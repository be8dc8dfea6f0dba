/*
 * Sets one specific file task type for a list of task ids.
 */
using System.Collections.Generic;

namespace Communication.BackupTasks.Models
{
  public class SetFileTaskTypeRequest
  {
    public FileTaskTypeEnum SpecificType { get; set; }
    public List<string> TaskIds { get; set; }
  }
}
