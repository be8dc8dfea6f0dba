/*
 * Expands caller-given paths: a directory yields its top-level files, a file yields itself, and a
 * path that does not exist is skipped. A null list yields an empty result, and duplicates are
 * kept.
 */
using System.Collections.Generic;
using System.IO;

namespace Helpers
{
    public class ExternalLogProvider : IExternalLogProvider
    {
        public IList<string> GetLogs(IList<string> paths)
        {
            if (paths == null)
            {
                return new List<string>();
            }

            var logs = new List<string>();
            foreach (var path in paths)
            {
                if (Directory.Exists(path))
                {
                    logs.AddRange(Directory.GetFiles(path));
                }
                else if (File.Exists(path))
                {
                    logs.Add(path);
                }
            }

            return logs;
        }
    }
}
