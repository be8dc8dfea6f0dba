/*
 * Read-only Id that is covariant through out, so IHasId<string> converts to IHasId<object>.
 */
namespace CoreStructure.MultiBackupTask.State
{
	public interface IHasId<out IdType>
	{
		IdType Id { get; }
	}
}
