/*
 * Paths or entire location; the member order is the reverse of FileScopeType's.
 */
namespace Helpers.Enums
{
	public enum ScopeType
	{
		Paths,
		EntireLocation
	}
}
