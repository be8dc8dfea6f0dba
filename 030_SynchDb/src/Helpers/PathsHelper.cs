/*
 * Static helpers for path lookups. One throws a not-found exception for a missing row. One checks
 * whether a set of stored paths has an entry one level below a path's parent. The rest build
 * Entity Framework predicate expressions that compare an IbardFile or IbardDirectory local or
 * remote path string with a path's FullPath.
 */
using CoreStructure.FunctionalSubsystems.LocalDBManagement.Exceptions;
using GarraNia.Paths;
using System;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using SynchDb.Models;

namespace SynchDb.Helpers
{
    public static class PathsHelper
    {
        private const string NoElementWithPathMsg = "There is no element in database under path: {0}";

        /// <summary>
        /// The element is taken as object so any entity type can be checked. The message and the
        /// exception both carry path.FullPath.
        /// </summary>
        public static void ThrowNotFoundForPathIfIsNull(object elementData, ElementNotFoundException.DBTable table, IBardPath path)
        {
            if (elementData == null)
                throw new ElementNotFoundException(table, path.FullPath, string.Format(NoElementWithPathMsg, path.FullPath));
        }

        /// <summary>
        /// With a backslash separator, "C:\a\b" splits into "C:", "a" and "b". The prefix is built
        /// as "C:\a" and lastDirectory is "b". A stored path "C:\a\b\c" then loses its first four
        /// characters and becomes "\b\c", whose first non-empty part "b" matches, so the result is
        /// true. Null or empty input returns false.
        /// </summary>
        public static bool PathContainsElement(string path, IQueryable<string> elementPaths)
        {
            if (elementPaths == null || !elementPaths.Any())
            {
                return false;
            }

            // first I get path parts, and then try to assemble paths, which I look for, they have to be substrings of path parameter
            var pathPartsByDirectories = path.Split(Path.DirectorySeparatorChar);
            string foundPathPart = "";
            string lastDirectory = "";
            for (int i = 0; i < pathPartsByDirectories.Length; i++)
            {
                if (i == pathPartsByDirectories.Length - 1)
                {
                    lastDirectory = pathPartsByDirectories[i];
                    break;
                }
                foundPathPart = Path.Combine(foundPathPart, pathPartsByDirectories[i]);
                if (i == 0)
                {
                    // Path.Combine with the drive part alone gives "C:", so the separator is added
                    // to make the prefix "C:\".
                    foundPathPart = foundPathPart + Path.DirectorySeparatorChar;
                }
            }
            //traverse found paths
            foreach (var elementPath in elementPaths)
            {
                string[] pathNameParts;
                if (!string.IsNullOrEmpty(lastDirectory))
                {
                    // The prefix length is removed without comparing the text, and an element path
                    // shorter than the prefix makes Remove throw.
                    var relativePath = elementPath.Remove(0, foundPathPart.Length);
                    pathNameParts = relativePath.Split(Path.DirectorySeparatorChar);
                }
                else
                {
                    // A path ending in a separator has an empty last part, so its first part is
                    // compared instead. This assignment makes lastDirectory non-empty, so later
                    // elements take the branch above.
                    lastDirectory = pathPartsByDirectories[0];
                    pathNameParts = elementPath.Split(Path.DirectorySeparatorChar);
                }

                var pathName = string.IsNullOrWhiteSpace(pathNameParts[0]) && pathNameParts.Length > 1 ? pathNameParts[1] : pathNameParts[0];

                if (pathName.Equals(lastDirectory))
                {
                    return true;
                }
            }
            return false;
        }

        public static Expression<Func<IbardFile, bool>> File(IBardLocalPath localPath)
        {
            return x => x.LocalPath == localPath.FullPath;
        }

        public static Expression<Func<IbardFile, bool>> File(IBardVisualRemotePath remotePath)
        {
            return x => x.RemotePath == remotePath.FullPath;
        }

        /// <summary>
        /// Any path that is not an IBardLocalPath is cast to IBardVisualRemotePath, and another
        /// path type throws InvalidCastException at that cast. The same holds for Directory below.
        /// </summary>
        public static Expression<Func<IbardFile, bool>> File(IBardPath path)
        {
            if (path is IBardLocalPath)
                return File((IBardLocalPath)path);
            else
                return File((IBardVisualRemotePath)path);
        }

        public static Expression<Func<IbardDirectory, bool>> Directory(IBardLocalPath localPath)
        {
            return x => x.LocalPath == localPath.FullPath;
        }

        public static Expression<Func<IbardDirectory, bool>> Directory(IBardVisualRemotePath remotePath)
        {
            return x => x.RemotePath == remotePath.FullPath;
        }

        public static Expression<Func<IbardDirectory, bool>> Directory(IBardPath path)
        {
            if (path is IBardLocalPath)
                return Directory((IBardLocalPath)path);
            else
                return Directory((IBardVisualRemotePath)path);
        }
    }
}
