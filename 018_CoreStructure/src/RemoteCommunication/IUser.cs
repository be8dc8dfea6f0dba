/*
 * Read-only user profile fields: name, login and city.
 */
namespace CoreStructure.RemoteCommunication
{
	public interface IUser
	{
		string Name { get; }
		string Login { get; }
		string City { get; }
	}
}
