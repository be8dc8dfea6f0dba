/*
 * Declares an obsolete time check for schedules, and a descriptor that adds a schedule type to a
 * profiled item.
 */
using System;
using CoreStructure.TaskScheduler;

namespace CoreStructure.FunctionalSubsystems.LocalDBManagement.DataElements
{
	[Obsolete]
	public interface ISchedule
	{        
		bool CanSynchronize(DateTime time);
	}

    public interface IScheduleDescriptor : IProfiledItem
	{
		ScheduleType Type { get; }
	}
}
