/*
 * Identifies actions by local file path, so one item can keep separate actions per file. Paths
 * compare ignoring case, and the hash uses the same comparer.
 */
using System;

namespace CoreStructure.MultiBackupTask.State.Model.TransferInfo
{
    public class LocalFIlePathActionIdentifier : IActionIdentifier
    {
        private readonly string _filePath;

        public LocalFIlePathActionIdentifier(string filePath)
        {
            _filePath = filePath;
        }

        public override bool Equals(object obj)
        {
            // Only another path identifier can match; paths differing just in letter case are
            // equal.
            var o = obj as LocalFIlePathActionIdentifier;
            if (o != null)
            {
                return string.Equals(_filePath, o._filePath, StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        public override int GetHashCode()
        {
            return StringComparer.OrdinalIgnoreCase.GetHashCode(_filePath);
        }
    }
}
