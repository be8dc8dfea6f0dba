/*
 * Visitor over seven transfer task state classes, Waiting through Completed. Each state class
 * needs its own Visit overload here.
 */
namespace CoreStructure.TransferTasksManagement
{
	public interface ExtendedTTStateVisitor
	{
		void Visit(Waiting stoppedState);
		void Visit(Connecting stoppedState);
		void Visit(WaitingForStream stoppedState);
		void Visit(EvaluatingStreamSize stoppedState);
		void Visit(Transfering stoppedState);
		void Visit(Stopped stoppedState);
		void Visit(Completed stoppedState);
	}
}
