/*
 * Holds the groups returned for an account, each with an id and name.
 */
namespace Communication.SpringApi.Responses
{
	public class GroupResponse
	{
		public Group[] Groups { get; set; }
	}
	public class Group
	{
		public long GroupId { get; set; }

		public string Name { get; set; }
	}
}
