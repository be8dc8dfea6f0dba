using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Helpers
{
    public static class PathUtil
    {
        /// <summary>
        /// Takes 2 absolute paths and calculates the relative path traversing from
        /// <paramref name="relativeTo" /> to <paramref name="path" />, e.g. "../path".
        /// This is the inverse of <see cref="Path.GetFullPath(string)" />.
        /// </summary>
        /// <param name="relativeTo">The 1st (absolute) path</param>
        /// <param name="path">The 2nd (absolute) path</param>
        /// <returns>The relative path.</returns>
        /// <exception cref="InvalidOperationException"><paramref name="relativeTo" /> and
        /// <paramref name="path" /> have different roots.</exception>
        /// <exception cref="ArgumentNullException"></exception>
        public static string GetFileRelativePath(string relativeTo, string path)
        {
            return GetRelativePathPolyfill(relativeTo, path);
        }

        private static string GetRelativePathPolyfill(string relativeTo, string path)
        {
            // Normalize both paths first to resolve any '..' or '.' segments
            path = Path.GetFullPath(path);
            relativeTo = Path.GetFullPath(relativeTo);

            char[] separators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
            // Empty entries are kept here so a trailing separator produces an empty last part,
            // handled below.
            IReadOnlyList<string> pathParts = path.Split(separators);
            IReadOnlyList<string> relativeToParts = relativeTo.TrimEnd(separators).Split(separators);

            StringComparison strComp = StringComparison;
            int minParts = Math.Min(pathParts.Count, relativeToParts.Count);
            int commonIndex = 0;
            for (; commonIndex < minParts; commonIndex++)
                if (!string.Equals(pathParts[commonIndex], relativeToParts[commonIndex], strComp))
                    break;
            
            // No shared root means no relative form exists, so the absolute path is returned.
            if (commonIndex == 0 || !string.Equals(Path.GetPathRoot(path), Path.GetPathRoot(relativeTo), strComp))
                return path;

            pathParts = pathParts.Skip(commonIndex).Take(pathParts.Count - commonIndex).ToList();
            // Equal paths apart from a trailing separator leave one empty part, which would
            // otherwise add a stray separator.
            if (pathParts.Count == 1 && pathParts[0].Length == 0)
                pathParts = Array.Empty<string>();

            // One ".." per remaining base segment; for example from C:\a\b to C:\a\c gives "..\c".
            string result = string.Join(new string(Path.DirectorySeparatorChar, 1),
                Enumerable.Repeat("..", relativeToParts.Count - commonIndex).Concat(pathParts));
            if (result.Length == 0)
                result = ".";
            return result;
        }

        private static StringComparison StringComparison => IsCaseSensitive
            ? StringComparison.Ordinal
            : StringComparison.OrdinalIgnoreCase;

        /// <summary>
        /// Windows and macOS are treated as case-insensitive, everything else as case-sensitive.
        /// </summary>
        private static bool IsCaseSensitive => !RuntimeInformation.IsOSPlatform(OSPlatform.Windows) &&
                                               !RuntimeInformation.IsOSPlatform(OSPlatform.OSX);

        public static string GetFtpSmbRelativePath(string absolutePath, string toPath)
        {
            // folders must end in a slash
            // URIs always use '/' as a directory separator

            var fromUri = new Uri($"{absolutePath}{Path.AltDirectorySeparatorChar}");

            Uri toUri = new Uri(toPath);

            if (fromUri.Scheme != toUri.Scheme)
            {
                return toPath; // path can't be made relative.
            }

            Uri relativeUri = fromUri.MakeRelativeUri(toUri);

            // Unescaping turns sequences such as %20 back into the original characters.
            string relativePath = Uri.UnescapeDataString(relativeUri.ToString());

            if (toUri.Scheme.Equals("file", StringComparison.InvariantCultureIgnoreCase))
            {
                relativePath = relativePath.Replace(Path.AltDirectorySeparatorChar, Path.DirectorySeparatorChar);
            }

            return relativePath;
        }

        public static bool ArePathsEqual(string path1, string path2)
        {
            // Otestování rovnosti cest
            string normalizedPath1 = Path.GetFullPath(path1).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string normalizedPath2 = Path.GetFullPath(path2).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);

            // Always compares case-insensitively, whatever the platform.
            return string.Equals(normalizedPath1, normalizedPath2, StringComparison.OrdinalIgnoreCase);
        }
    }
}
