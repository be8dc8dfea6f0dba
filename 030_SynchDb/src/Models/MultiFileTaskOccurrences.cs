/*
 * Records one run of a file backup task, with its outcome text and an end time that may be unset.
 */
using System;

namespace SynchDb.Models {
  public class MultiFileTaskOccurrences {
    public long Id { get; set; }

    public long MultiFileTaskId { get; set; }

    public DateTime StartTime { get; set; }

    public DateTime? EndTime { get; set; }

    public string Outcome { get; set; }

    public MultiFileTask MultiFileTask { get; set; }
  }
}
