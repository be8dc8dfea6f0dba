/*
 * Pairs a numeric identifier with a trigger object in one holder.
 */
using Schedules.AppTriggers;
using Schedules.TimeSettings;

namespace SynchDb.NewSchedulesRepositories
{
	public class TriggerWrapper
	{
		public long Id { get; set; }
		public Trigger Trigger { get; set; }
	}
}
