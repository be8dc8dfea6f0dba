/*
 * Pairs a trigger with a numeric id in a plain, settable data holder.
 */
using Schedules.TimeSettings;
using Schedules.AppTriggers;
using System.Collections.Immutable;

namespace SynchDb.DomainReposities.Schedules
{
    public class TriggerWrapper
    {
        public long Id { get; set; }
        public Trigger Trigger { get; set; }
    }
}
