/*
 * Adds or removes the Windows long-path prefix. A path is made absolute and gets the prefix if it
 * is longer than 248 characters; anything that throws while resolving returns the input unchanged.
 */
using System;
using System.IO;

namespace Helpers.Paths
{
    public class PathPrefixer
    {
        private const string LongPathPrefix = @"\\?\";
        private const int MaxWindowsPathLength = 248;
        public static string AddLongPathPrefixIfNeeded(string path)
        {            
            // A null path throws here, before the try that guards the rest.
            if (path.StartsWith(LongPathPrefix))         
                return path;        
            
            try
            {
                return AddLongPathPrefix(path);
            }
            catch (Exception)
            {
                return path;
            }
        }

        private static string AddLongPathPrefix(string path)
        {
            var absolutePath = GetFullPath(path);

            // Example: a 300-character absolute path becomes the prefix plus that path. A
            // 100-character path is returned absolute but without the prefix.
            if (absolutePath.Length > MaxWindowsPathLength)            
                return LongPathPrefix + absolutePath;            

            return absolutePath;
        }
 
        private static string GetFullPath(string path)
        {
            // Existing directories and files resolve through their info objects; anything else is
            // resolved against the current directory.
            if (Directory.Exists(path))            
                return new DirectoryInfo(path).FullName;            

            if (File.Exists(path))            
                return new FileInfo(path).FullName;            

            // Probably this is an input like "path + \ + fileName"
            return Path.GetFullPath(path);
        }

        public static string RemoveLongPathPrefixIfNeeded(string path)
        {
            if (path.StartsWith(LongPathPrefix))            
                return path.Substring(LongPathPrefix.Length);
                    
            return path;            
        }
    }
}
