/*
 * Sets the user's avatar from raw bytes, or deletes it.
 */
namespace CoreStructure.RemoteCommunication
{
	public interface IProfileDataProvider
	{
		void SetUserAvatar(byte[] avatar);
		void DeleteUserAvatar();
	}
}
