/*
 * Holds a read-only list of task ids, built from a list or a single id.
 */
using System;
using System.Collections.Generic;

namespace Communication.BackupTasks
{
  internal class TaskListParameters
  {
    public readonly IReadOnlyList<Guid> TaskIds;

    public TaskListParameters(List<Guid> taskIds)
    {
      // AsReadOnly wraps the given list, so later changes to it remain visible here. A null list
      // throws.
      TaskIds = taskIds.AsReadOnly();
    }

    /// <summary>
    /// Wraps the single id in a one-element list.
    /// </summary>
    public TaskListParameters(Guid guid) : this(new List<Guid>() { guid })
    {
    }
  }
}
