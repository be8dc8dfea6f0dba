/*
 * State object that dispatches itself to an ExtendedTTStateVisitor through Accept.
 */
namespace CoreStructure.TransferTasksManagement
{
	public interface ExtendedTTState
	{

        void Accept(ExtendedTTStateVisitor visitor);
	}
}
