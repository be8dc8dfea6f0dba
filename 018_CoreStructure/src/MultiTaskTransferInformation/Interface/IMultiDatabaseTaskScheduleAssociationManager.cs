/*
 * Runs, asynchronously, the multi-database tasks tied to a schedule id and trigger id.
 */
using System.Threading.Tasks;

namespace CoreStructure.MultiTaskTransferInformation.Interface
{
	public interface IMultiDatabaseTaskScheduleAssociationManager
	{
		Task RunMultiTasksFroScheduleId(long scheduleId, long triggerId);
	}
}
