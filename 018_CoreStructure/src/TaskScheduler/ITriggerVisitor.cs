/*
 * Visitor with one Visit overload per trigger class, five in all, matching TriggerType's five
 * values.
 */
namespace CoreStructure.TaskScheduler
{
	public interface ITriggerVisitor
	{
		void Visit(DailyTrigger trigger);
		void Visit(WeeklyTrigger trigger);
		void Visit(OnIdleTrigger trigger);
		void Visit(MonthlyTrigger trigger);
		void Visit(MonthlyDaysOfWeekTrigger trigger);
	}
}
