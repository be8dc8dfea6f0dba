/*
 * API model for a database backup schedule. It holds an id, a name,
 * AlternatingBackupDifferentialCopies, and separate trigger lists for full, differential,
 * alternating and transactional backups.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CoreStructure.HighLevelLogic.Schedules
{
  public class DatabaseScheduleAPI
  {
    public Guid Id { get; set; }
    public string Name { get; set; }
    public int AlternatingBackupDifferentialCopies { get; set; }
    public List<ScheduleTrigger> FullBackupTriggers { get; set; }
    public List<ScheduleTrigger> DifferentialBackupTriggers { get; set; }
    public List<ScheduleTrigger> AlternatingBackupTriggers { get; set; }
    public List<ScheduleTrigger> TransactionalBackupTriggers { get; set; }
  }
}
