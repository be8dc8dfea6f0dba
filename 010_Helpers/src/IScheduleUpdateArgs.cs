/*
 * Schedule id and name with file and database id lists, plus read-only string forms of both.
 */
using System.Collections.Generic;

namespace Helpers
{
	public interface IScheduleUpdateArgs
	{
		IList<long> FileIdsList { get; set; }
		IList<long> DatabaseIdsList { get; set; }
		string FileIds { get; }
		string DatabaseIds { get; }
		long ScheduleId { get; set; }
		string ScheduleName { get; set; }
	}
}
