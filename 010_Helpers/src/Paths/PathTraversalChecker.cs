/*
 * An extension method that tells whether inputPath, resolved against basePath, ends up outside it.
 * Any exception while resolving counts as traversal.
 */
namespace Helpers.Paths
{
    using System;
    using System.IO;

    public static class PathTraversalChecker
    {
        public static bool IsPathTraversal(this string basePath, string inputPath)
        {
            try
            {
                var baseFullPath = Path.GetFullPath(basePath);
                var resultFullPath = Path.GetFullPath(Path.Combine(baseFullPath, inputPath));
                // The trailing separator stops C:\data from accepting C:\data2\f, which shares the
                // text prefix. An absolute inputPath replaces the base in Path.Combine and is
                // checked the same way.
                var basePrefix = baseFullPath.EndsWith(Path.DirectorySeparatorChar.ToString())
                    ? baseFullPath
                    : baseFullPath + Path.DirectorySeparatorChar;

                return !(resultFullPath.Equals(baseFullPath, StringComparison.OrdinalIgnoreCase)
                    || resultFullPath.StartsWith(basePrefix, StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
                return true;
            }
        }
    }
}
