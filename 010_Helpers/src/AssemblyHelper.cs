/*
 * Checks that both paths are non-empty, then builds a relative path from the first to the second,
 * using file-system rules or URI rules depending on isFilePath.
 */
using System;
using System.IO;

namespace Helpers
{
    public static class AssemblyHelper
    {
        public static string GetRelativePath(string absolutePath, string toPath, bool isFilePath)
        {
            if (string.IsNullOrEmpty(absolutePath))
                throw new ArgumentNullException("absolutePath");
            if (string.IsNullOrEmpty(toPath))
                throw new ArgumentNullException("toPath");

            // Identical inputs return only the last segment, so C:\a\b.txt gives b.txt.
            if(absolutePath == toPath)
				return Path.GetFileName(absolutePath);

			return isFilePath ? PathUtil.GetFileRelativePath(absolutePath, toPath) : PathUtil.GetFtpSmbRelativePath(absolutePath, toPath);
        }
    }
}
