/*
 * Payload holding one Rid string, which RidProvider reads from the envelope's Params.
 */
namespace Communication.SpringApi.Responses
{
	public class RidResponse
	{
		public string Rid { get; set; }
	}
}
