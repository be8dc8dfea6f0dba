/*
 * Generic read-write Id property, the settable counterpart of IHasId.
 */
namespace CoreStructure.MultiBackupTask.State
{
	public interface IHasGetSetId<IdType>
	{
		IdType Id { get; set; }
	}
}
