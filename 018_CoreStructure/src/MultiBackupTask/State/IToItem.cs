/*
 * Converts the implementing object into the shared Item model.
 */
using CoreStructure.MultiBackupTask.State.Model;

namespace CoreStructure.MultiBackupTask.State
{
	public interface IToItem
	{
		Item ToItem();
	}
}
