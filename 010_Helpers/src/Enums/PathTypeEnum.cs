/*
 * Tells whether a path is local or remote.
 */
namespace Helpers.Enums
{
	public enum PathTypeEnum
	{
		Local,
		Remote
	}
}
