/*
 * Contract for an asynchronous update followed by an asynchronous setup step.
 */
using System.Threading.Tasks;

namespace Helpers.ExecutionSync
{
	public interface IResource
	{
		Task UpdateResource();
		Task SetupAfterUpdate();
	}
}
