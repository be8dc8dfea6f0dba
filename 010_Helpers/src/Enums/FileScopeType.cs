/*
 * Whether a file scope covers the entire location or listed paths.
 */
namespace Helpers.Enums
{
	public enum FileScopeType
	{
		EntireLocation,
		Paths,
	}
}
