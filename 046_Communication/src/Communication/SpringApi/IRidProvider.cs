using System.Threading.Tasks;

namespace Communication.SpringApi
{
	/// <summary>
	/// Asynchronously yields one string value with no arguments.
	/// </summary>
	public interface IRidProvider
	{
		Task<string> GetRid();
	}
}
