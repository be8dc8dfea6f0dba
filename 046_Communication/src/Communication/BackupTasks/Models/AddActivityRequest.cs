/*
 * Request body carrying only an activity's outcome, fixed at construction.
 */
using static ApiControllers.Status;

namespace Communication.BackupTasks.Models
{
  public class AddActivityRequest
  {
    public StatusOutcome Outcome { get; }
    public AddActivityRequest(StatusOutcome outcome)
    {
      Outcome = outcome;
    }
  }

}
