/*
 * Target kinds; Cloud is the only member.
 */
namespace Helpers.Enums
{
	public enum TargetType
	{
		Cloud
	}
}
