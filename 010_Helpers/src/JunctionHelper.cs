/*
 * True only when both ReparsePoint and System are set; either flag alone gives false.
 */
using System.IO;

namespace Helpers
{
	public static class JunctionHelper
	{
		public static bool IsOsCompatibilityJunction(FileAttributes attributes)
		{
			return (attributes & (FileAttributes.ReparsePoint | FileAttributes.System)) == (FileAttributes.ReparsePoint | FileAttributes.System);
		}
	}
}
